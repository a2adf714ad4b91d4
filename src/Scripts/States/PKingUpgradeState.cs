/*
 * King upgrade screen. Entering shows the window on tabType and builds preview copies of the king
 * and fence at the window's placeholders, which it then hides. Previews are rebuilt when the
 * player manager reports a newly used skill or when the window selects another armor, sword or
 * fence level. Purchases go through the player manager and equip the item only when they succeed.
 * The skill event is subscribed on enter; on exit it is removed and both previews are destroyed.
 */
using UnityEngine;

public class PKingUpgradeState : BaseState
{
	public KingUpgradesWindow.SkillType tabType;


	private KingUpgradesWindow kingWindow;
	private GameObject _king;
	private GameObject _fence;

	public override void  OnEnter ()
	{
		if(kingWindow == null)
			kingWindow = GameObject.FindGameObjectWithTag("MainObject").GetComponent<KingUpgradesWindow>();

		// Paired with the removal in OnExit.
		PlayerManager.onUseNewSkill += onUseNewSkill;
		kingWindow.show(tabType);
		// Reset after use, so the next entry opens the sword tab unless a caller sets it again.
		tabType = KingUpgradesWindow.SkillType.Sword;
		createKing();
		createFence();
	}

	public override void OnEntered ()
	{
		base.OnEntered ();
		if(Global.instance.playerManager.tutorial.tutorIsActive)
		{
			kingWindow.gameObject.GetComponent<AnthillController>().anthillTutorail.onSkillsOpened();
		}
	}

	public override void  OnExit ()
	{
		kingWindow.hide();
		kingWindow = null;

		GameObject.Destroy(_king);
		GameObject.Destroy(_fence);
		PlayerManager.onUseNewSkill -= onUseNewSkill; 
	}

	private void onUseNewSkill(KingUpgradesWindow.SkillType skillType)
	{
		// Armor and sword both redraw the king; every other skill type redraws the fence.
		if(skillType == KingUpgradesWindow.SkillType.Armor || skillType == KingUpgradesWindow.SkillType.Sword)
		{
			GameObject.Destroy(_king);
			createKing();
		}
		else
		{
			GameObject.Destroy(_fence);
			createFence();
		}
	}

	/// <summary>
	/// Previews the chosen armor with the currently used sword, without calling useSkill.
	/// </summary>
	public void onSelectNewArmor(KingArmorData armorData)
	{
		GameObject.Destroy(_king);

		string swordId = Global.instance.playerManager.getUsedSwordSkill();
		KingSwordData swordData = Global.instance.findKingSwordData(swordId);

		createKing(armorData, swordData);

	}

	public void onSelectNewSword(KingSwordData swordData)
	{
		GameObject.Destroy(_king);

		string aroorId = Global.instance.playerManager.getUsedArmorSkill();
		KingArmorData armorData = Global.instance.findKingArmorData(aroorId);

		createKing(armorData, swordData);
	}

	/// <summary>
	/// level indexes fenceData.levels and must lie within it.
	/// </summary>
	public void onSelectNewFence(KingFenceData fenceData, int level)
	{
		GameObject.Destroy(_fence);

		createFence(fenceData.levels[level]);
	}


	private void createKing()
	{
		if(_king != null)
		{
			GameObject.Destroy(_king);
			_king = null;
		}

		string swordId = Global.instance.playerManager.getUsedSwordSkill();
		KingSwordData swordData = Global.instance.findKingSwordData(swordId);

		string armorId = Global.instance.playerManager.getUsedArmorSkill();
		KingArmorData armorData = Global.instance.findKingArmorData(armorId);


		createKing(armorData, swordData);
	}


	private void createKing(KingArmorData armorData, KingSwordData swordData)
	{
		// The copy is created at kingPlace and moved under its parent, so it sits beside the
		// placeholder that gets hidden below.
		_king = Utils.createKingExample(kingWindow.kingPlace,swordData, armorData);
		_king.transform.parent = kingWindow.kingPlace.transform.parent;
		Vector3 scale = _king.transform.localScale;
		// Scales by 1.5 and mirrors horizontally through the negative x factor, e.g. an x scale of
		// 1 becomes -1.5.
		scale.x *= -1.5f;
		scale.y *= 1.5f;
		_king.transform.localScale = scale;
		// Any child health bar is removed from the preview.
		UnitHPProgressBar hp = _king.gameObject.GetComponentInChildren<UnitHPProgressBar>();
		if(hp != null)
		{
			GameObject.Destroy(hp.gameObject);
		}

		// Expects a child named view with a SpriteRenderer and sets its sorting order to 3.
		SpriteRenderer render = _king.transform.FindChild("view").gameObject.GetComponent<SpriteRenderer>();
		render.sortingOrder = 3;

		kingWindow.kingPlace.gameObject.SetActive(false);
	}
	
	private void createFence()
	{
		if(_fence != null)
		{
			GameObject.Destroy(_fence);
			_fence = null;
		}
		
	
		KingFenceLevelData fenceLevel = Global.instance.playerManager.getUsedFenceLevelData();
		createFence(fenceLevel);
	}
	
	
	private void createFence(KingFenceLevelData fenceLevel)
	{
		_fence = Utils.createFenceExample(kingWindow.fencePlace,fenceLevel);
		_fence.transform.parent = kingWindow.fencePlace.transform.parent;
		Vector3 scale = _fence.transform.localScale;
		// Same 1.5 scale as the king, but not mirrored.
		scale.x *= 1.5f;
		scale.y *= 1.5f;
		_fence.transform.localScale = scale;
		UnitHPProgressBar hp = _fence.gameObject.GetComponentInChildren<UnitHPProgressBar>();
		if(hp != null)
		{
			GameObject.Destroy(hp.gameObject);
		}
		
		SpriteRenderer render = _fence.transform.FindChild("view").gameObject.GetComponent<SpriteRenderer>();
		render.sortingOrder = 3;

		kingWindow.fencePlace.gameObject.SetActive(false);
	}

	/// <summary>
	/// useSkill runs only when upgradeSkill returns true, so a failed purchase equips nothing.
	/// </summary>
	public void buySkill(KingSwordData data)
	{
		bool result = Global.instance.playerManager.upgradeSkill(data);
		if(result)
		{
			useSkill(data);
		}
		
	}
	
	
	public void buySkill(KingArmorData data)
	{
		bool result = Global.instance.playerManager.upgradeSkill(data);
		if(result)
		{
			useSkill(data);
		}	
	}

	public void buySkill(KingFenceData data)
	{
		bool result = Global.instance.playerManager.upgradeSkill(data);
		if(result)
		{
			useSkill(data);
		}	
	}
	
	public void useSkill(KingSwordData data)
	{
		Global.instance.playerManager.useSkill(data);
	}
	
	public void useSkill(KingArmorData data)
	{
		Global.instance.playerManager.useSkill(data);
	}

	public void useSkill(KingFenceData data)
	{
		Global.instance.playerManager.useSkill(data);
	}


}
