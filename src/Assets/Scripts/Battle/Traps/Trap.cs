/*
 * Base of all traps. Instantiation runs Awake, which wraps the child Animator; init must follow
 * before Start, which finds the "collider" child, binds it to the faction and sizes it by
 * data.radius. Once it is bound, each enemy entering or leaving calls the subclass's checkEnemies,
 * and the TrapView child forwards animation events to onActivatedEvent and onGotoIdleEvent.
 * Preview copies made through showExample set isFake, which skips Start and Update.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Trap : MonoBehaviour {
	
	public delegate void onAnimationEventDelegate();
	
	public onAnimationEventDelegate onGotoIdleEvent;
	public onAnimationEventDelegate onActivatedEvent;
	
	[HideInInspector]
	public CustomAnimator animator;
	
	[HideInInspector]
	public string faction;
	
	[HideInInspector]
	public bool isFake = false;	
	
	public AudioClip soundOnPlace;
	
	public List<AudioClip> soundsOnUse;	
	
	protected TrapLevelData data;
	
	protected ColliderTrigger _sightTrigger;
	
	public void setAlpha(float a) {
		SpriteRenderer sr = GetComponentInChildren<TrapView>().gameObject.GetComponent<SpriteRenderer>();		
		Color c = sr.color;
		c.a = a;		
		sr.color = c;
	}	
	
	public virtual void showExample(TrapLevelData ld) {
		data = ld;
		setAlpha(0.75f);
		isFake = true;
	}
	
	public virtual void init(string faction_, TrapLevelData data_) {
		faction = faction_;
		data = data_;

		BattleUI.instance.playSound(soundOnPlace);
	}
	
	public virtual void deinit() {
		_sightTrigger.deinit();
	}
	
	protected virtual void Awake() {
		animator = new CustomAnimator(GetComponentInChildren<Animator>());
	}
	
	void OnDestroy() {
	}
	
	protected virtual void Start() {		
		if(isFake) {
			return;
		}
		
		Transform sightArea = transform.FindChild("collider");
		
		if(sightArea != null) {		
			_sightTrigger = sightArea.GetComponent<ColliderTrigger>();
			_sightTrigger.faction = faction;
			_sightTrigger.onEnemyInZone += enemyInSight;
			_sightTrigger.onEnemyOutZone += enemyOutSight;
			// Without init, data is null and the zone radius is left unset.
			if(data != null) {
				_sightTrigger.setRadiusInPixels(data.radius);
			}else {
				Debug.LogError("init not called");
			}
		}
	}
	
	void Update() {
		if(isFake) {
			return;
		}
		
		animator.update();
	}
	
	private void enemyInSight(GameObject enemy) {
		checkEnemies();
	}
		
	private void enemyOutSight(GameObject enemy)
	{
		checkEnemies();
	}
	
	protected void playRandomUseSound()
	{
		// Random.Range with int bounds excludes Count, so the index covers the whole list; an
		// empty list makes the indexer throw.
		BattleUI.instance.playSound(soundsOnUse[UnityEngine.Random.Range(0,soundsOnUse.Count)] );
	}
	
	protected abstract void checkEnemies();
}
