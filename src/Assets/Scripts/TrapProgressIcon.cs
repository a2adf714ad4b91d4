/*
 * Draws one level icon, from 1 to 3, of a trap in the traps window, marking whether that level is
 * owned, locked, affordable or equipped. init reads the trap's save and the data for its level,
 * then draws. After that the icon redraws itself when PlayerManager raises inventory add, remove
 * or change events for the same trap type. TrapsWindow reads its level, levelData and canBuy to
 * fill the details panel.
 */
using UnityEngine;

public class TrapProgressIcon : MonoBehaviour
{
	public UISprite icon;
	public GameObject useSign;
	public GameObject lvlSign;
	public GameObject lockSign;

	private TrapData _data;
	private TrapSave _save;
	private TrapLevelData _levelData;
	private string _type;
	private int _level;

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

	public void init (TrapData data_, int lvl)
	{
		_data = data_;
		_save = Global.instance.playerManager.findTrapSave(_data.type);
		// lvl is 1-based, so level 1 reads traps[0].
		_levelData = _data.traps[lvl - 1];
		_type = _data.type;
		_level = lvl;

		setView();
	}

	public TrapLevelData levelData
	{
		get { return _levelData; }
	}

	public TrapData data
	{
		get { return _data; }
	}

	public int level
	{
		get { return _level; }
	}

	public bool canBuy
	{
		get { 
			// Gold costs exist here only for levels 2 and 3, so canBuy is false for level 1.
			if (_level == 2)
			{
				return Global.instance.playerManager.hasGold(_data.level2GoldCost);
			}
			else if (_level == 3)
			{
				return Global.instance.playerManager.hasGold(_data.level3GoldCost);
			}
			

			return false;
		}
	}

	private void setView ()
	{
		bool lvlActive = _save != null &&  _save.level >= _level;
		lvlSign.SetActive(lvlActive);

		// The icon is locked when the trap is not owned, or when the owned level is more than one
		// below this icon's level. For example, owned level 1 locks icon 3 but not icon 2.
		bool lockActive = _save == null || (_save!= null && _save.level < (_level - 1));
		lockSign.SetActive(lockActive);


		// Locked icons, and unowned levels the player cannot afford, use the sprite name with the
		// "_cb" suffix.
		if (lockActive || (!lvlActive && !canBuy))
		{
			icon.spriteName = levelData.spriteName + "_cb";
		}
		else
		{
			icon.spriteName = levelData.spriteName;
		}

		TrapInInventorySave inventorySave = Global.instance.playerManager.findTrapInInventorySave(_data.type);
		bool useActive = (inventorySave != null && inventorySave.level == _level);
		useSign.SetActive(useActive);
	}

	private void addToInventory (TrapInInventorySave save, bool state) {
		
		if (levelData == null ||_data.type != save.type){			
			return;
		}

		// An add or remove event redraws only the icon whose level matches the saved level.
		if (_level == save.level)
		{
			setView();
		}
	}

	private void changeInInventory(TrapInInventorySave save) {

		if (_data == null ||_data.type != save.type) {		
			return;
		}
		
		setView();
		
	}
}
