/*
 * Aura that gives each ally inside a RegenerationEffect healing hpPerSec, using this animator and
 * the owner's sprite atlas.
 */
using UnityEngine;

[System.Serializable]
public class RegenerationAuraSkill : EffectAuraSkill<RegenerationEffect>
{
	public int hpPerSec = 1;
	
	public RuntimeAnimatorController anim;
	protected override void initEffect(RegenerationEffect effect)
	{
		effect.value = hpPerSec;
		effect.anim = anim;
		effect.changeSpriteAtlas(unit.view);
	}
	
}
