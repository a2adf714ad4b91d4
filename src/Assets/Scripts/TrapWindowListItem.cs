/*
 * Draws one trap row in the traps window list, with its attack, cooldown, sprite, level marker,
 * lock and equipped mark. init chooses which level to show. If nothing is owned, the row shows
 * level 1 data greyed and locked. Otherwise it shows the equipped level when the trap is in the
 * inventory, and the owned level when it is not. PlayerManager inventory events for the same trap
 * type switch the row between the equipped level and the owned level.
 */
using UnityEngine;

public class TrapWindowListItem : MonoBehaviour {

	public UISprite icon;
	public GameObject vSign;
	public GameObject lvl1Sign;
	public GameObject lvl2Sign;
	public GameObject lvl3Sign;
	public UILabel attack;
	public UILabel cooldown;
	public UISprite lockSprite;

	private TrapData _trap;
	private TrapSave _saveData;
	private TrapInInventorySave _inventoryData;

	public void Start()
	{
		PlayerManager.onTrapInInventoryAddOrRemove += addToInventory;
		PlayerManager.onTrapInInventoruChange += changeInInventory;
	}

	public void OnDestroy()
	{
		PlayerManager.onTrapInInventoryAddOrRemove -= addToInventory;		
		PlayerManager.onTrapInInventoruChange -= changeInInventory;
	}

	public void init (TrapData trap_)
	{		
		_trap = trap_;
		_saveData = Global.instance.playerManager.findTrapSave(_trap.type);

		// A save whose level is 0 counts as not owned, the same as having no save.
		if (_saveData == null || _saveData.level == 0)
		{
			setDefaultState();
		}
		else
		{
			_inventoryData = Global.instance.playerManager.findTrapInInventorySave(_trap.type);
			if (_inventoryData == null)
			{
				setSavedState(_saveData.level);
			}
			else
			{
				setSavedState(_inventoryData.level);
			}
		}
	}

	public TrapData data
	{
		get { return _trap; }
	}

	public TrapSave saveData
	{
		get { return _saveData; }
	}

	private void setDefaultState ()
	{
		TrapLevelData td = _trap.traps[0];
		attack.text = td.damage.ToString();
		cooldown.text = td.cooldown.ToString();
		// Unowned traps use the sprite with the "_cb" suffix and show the lock sprite.
		icon.spriteName = td.spriteName + "_cb";
		lockSprite.gameObject.SetActive(true);
	}

	private void setSavedState(int lvl)
	{
		lockSprite.gameObject.SetActive(false);
		TrapLevelData td = null;
		// All three markers are cleared first, so only the marker for lvl stays on.
		lvl1Sign.SetActive(false);
		lvl2Sign.SetActive(false);
		lvl3Sign.SetActive(false);

		switch (lvl)
		{
			case 1:
				td = _trap.traps[0];
				lvl1Sign.SetActive(true);
				break;
			case 2:
				td = _trap.traps[1];
				lvl2Sign.SetActive(true);
				break;
			case 3:
				td = _trap.traps[2];
				lvl3Sign.SetActive(true);
				break;
		}
		
		attack.text = td.damage.ToString();
		cooldown.text = td.cooldown.ToString();
		icon.spriteName = td.spriteName;
		// The v sign is shown whenever this trap has an inventory entry.
		vSign.SetActive(_inventoryData != null);
	}

	private void addToInventory (TrapInInventorySave save, bool state) {
		//return for not equal traps
		if (save.type != _trap.type){
			return;
		}

		// state true means the trap was added to the inventory. False means it was removed, so the
		// row falls back to the owned level held in _saveData.
		if (state){
			_inventoryData = save;
			setSavedState(_inventoryData.level);
		}else{
			_inventoryData = null;
			setSavedState(_saveData.level);
		}
	}

	private void changeInInventory(TrapInInventorySave save) {
		//return for not equal traps
		if (save.type != _trap.type) {
			return;
		}
		
		// A level change in the inventory shows the newly equipped level.
		_inventoryData = save;
		setSavedState(_inventoryData.level);
	}
}
