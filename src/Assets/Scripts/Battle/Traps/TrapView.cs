/*
 * Sprite view for a trap's child object: Awake picks the sprite folder and asset bundle from the
 * parent's name before base.Awake runs, and the two handlers relay animation events to the parent
 * Trap's delegates when both exist.
 */
using System;

using UnityEngine;

public class TrapView : SpriteResizable {
	
	private Trap trap;
	
    protected override void Awake() {

		Utils.removeCloneInName(transform.parent.gameObject);
       
		// tr_meteorit is tested first because the tr_meteor test would also match it.
		if(transform.parent.name.IndexOf("tr_meteorit") != -1) {	
			spritesPath = string.Empty;
	        bundleType = AssetBundleType.battle_sprites;
		}else if(transform.parent.name.IndexOf("tr_meteor") != -1){	
			spritesPath = "tr_meteorit/";
			bundleType = AssetBundleType.traps;
		}
		else {
			spritesPath = transform.parent.name + "/";
			bundleType = AssetBundleType.traps;
		}
		
        base.Awake();		
    }
	
	void Start() {
		if(transform.parent != null) {
			trap = transform.parent.GetComponent<Trap>();
		}
	}
	
	public void activatedEventHandler() {
		if(trap != null) {
			if(trap.onActivatedEvent != null) {
				trap.onActivatedEvent();
			}
		}
	}
	
	public void gotoIdleEventHandler() {
		if(trap != null) {
			if(trap.onGotoIdleEvent != null) {
				trap.onGotoIdleEvent();
			}
		}
	}
}
