/*
 * Runs the traps window, which has a list of trap rows built once from trapsDB, three level icons
 * for the selected trap, a details panel and the inventory slots. Selecting a row in onTrapToggle
 * picks the level icon that matches the owned level and fills the panel. Selecting a level icon in
 * onUpgradeIconToggle refills the panel. The single action button buys, upgrades or equips
 * according to bttnState, which fillUpgradeInfo sets, and forwards the action to PTrapsState.
 * PlayerManager inventory events update the slots and refill the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrapsWindow : MonoBehaviour
{
	/// <summary>
	/// Action of the upgrade button, stored in bttnState by fillUpgradeInfo.
	/// </summary>
	public enum ButtonState
	{
		Buy,
		Upgrade,
		Set
	}

	public string[] atlases;

	public AnimatedWindow window;
	public GameObject trapBttnPrfb;
	public int trapsCount;
	public Transform grid;

	public UIButton upgradeBttn;
	public UILabel upgradeBttnText;
	public UILabel title;
	public UILabel level;
	public UILabel description;
	public UILabel attack;
	public UILabel radius;
	public UILabel cooldown;
	public UILabel duration;
	public GameObject durationGO;
	
	public UILabel unavailableLable;
	
	public UISprite cost2Icon;
	public UILabel cost2Label;
	public UISprite cost3Icon;	
	public UILabel cost3Label;

	public TrapProgressIcon progressIcon1;
	public TrapProgressIcon progressIcon2;
	public TrapProgressIcon progressIcon3;

	public List<TrapWindowInventotyItem> inventory;

	private List<TrapWindowListItem>  trapBttns;	
	private TrapWindowListItem currenTrapBttn;
	private TrapProgressIcon currentTrapLvlBttn;

	private TrapData currentData;
	private TrapSave currentSave;

	private string upgradeText = string.Empty;	
	private string buyText = string.Empty;	
	private string setText = string.Empty;	
	
	private ButtonState bttnState;

	/// <summary>
	/// Set once a row toggle has turned on, which is the point where both a row and a level icon
	/// are chosen.
	/// </summary>
	private bool _inited;

	private void Awake()
	{
		upgradeText = LocDB.Get("#bttn_upgrade");
		buyText = LocDB.Get("#bttn_buy");
		setText = LocDB.Get("#bttn_set");
	}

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
	
	public void show(TrapData openAtTrap)
	{
		// The row list is built on the first show and kept for later shows.
		if (trapBttns == null)
		{
			createList();
		}

		window.show();


		if (openAtTrap == null)
		{
			trapBttns[0].gameObject.GetComponent<UIToggle>().value = true;
		}
		else
		{
			bool isFinded = false;

			foreach( TrapWindowListItem item in trapBttns)
			{
				if (item.data == openAtTrap)
				{
					item.gameObject.GetComponent<UIToggle>().value = true;
					isFinded = true;
					break;
				}
			}

			// A requested trap that is not in the list falls back to the first row, the same as a
			// null request.
			if (!isFinded)
			{
				trapBttns[0].gameObject.GetComponent<UIToggle>().value = true;
			}

		}

		setInventory();


		// fillUpgradeInfo needs currenTrapBttn and currentTrapLvlBttn, and both are set only after
		// a row toggle has fired.
		if (_inited)
		{
			fillUpgradeInfo();
		}
	}

	public void hide()
	{
		window.hide();
	}

	public void onUpgradeClick ()
	{
		// Buy and Upgrade first ask PTrapsState to upgrade the trap. Every state then goes on to
		// try equipping the selected level.
		if( bttnState == ButtonState.Buy || bttnState == ButtonState.Upgrade)
		{	
			States.State<PTrapsState>().upgradeTrap(currentData);
		}

		// If a slot already holds this trap type, its level is changed. Otherwise the first empty
		// slot takes the trap. If no slot is empty, every slot shows its occupied feedback.
		TrapWindowInventotyItem item = inventory.Find(item1 => item1.type == currentData.type);
		if (item != null)
		{
			States.State<PTrapsState>().changeTrapInInventory(currentSave, currentTrapLvlBttn.level);
		}
		else
		{
			item = inventory.Find(item1 => item1.isEmpty);

			if (item != null)
			{				
				States.State<PTrapsState>().setTrapToInventory(currentSave, currentTrapLvlBttn.level);
			}
			else
			{
				foreach(TrapWindowInventotyItem item2 in inventory)
				{
					item2.showOccupied();
				}
			}
		}
	}

	public void onTrapToggle()
	{
		UIToggle tgl = UIToggle.current;
		
		// Only a toggle that has just turned on is handled.
		if (tgl.value)
		{
			_inited = true;
			currenTrapBttn = UIToggle.current.gameObject.GetComponent<TrapWindowListItem>();
			autoselectProgressIcon();
			fillUpgradeInfo();
		}		
	}

	public void onUpgradeIconToggle()
	{
		UIToggle tgl = UIToggle.current;
		
		if (tgl.value)
		{
			currentTrapLvlBttn = UIToggle.current.gameObject.GetComponent<TrapProgressIcon>();
			fillUpgradeInfo();
		}
	}

	public void updateTrap(TrapData data, int maxLvl)
	{
		TrapWindowListItem item = trapBttns.Find(item1 => item1.data.type == data.type);

		// Re-inits the matching row so it rereads its saves, then refills the panel and reselects
		// the level icon.
		if (item != null)
		{
			item.init(currentData);
			fillUpgradeInfo();
			autoselectProgressIcon();
		}
		else
		{
			Debug.LogError("Something is wrong!");
		}
	}

	private void createList ()
	{
		trapBttns = new List<TrapWindowListItem>();
		List<TrapData>  traps = Global.instance.trapsDB;
		
		for (int i = 0; i < traps.Count; i++)
		{
			// Each row is a prefab instance parented to the grid and named by its index, with its
			// toggle wired to onTrapToggle.
			GameObject go = Instantiate(trapBttnPrfb) as GameObject;
			go.transform.parent = grid;
			// Setting transform.parent keeps the world scale, so the local scale is reset to one.
			go.transform.localScale = Vector3.one;
			go.name = i.ToString();
			UIToggle uiTgl = go.GetComponent<UIToggle>();
			EventDelegate eventD = new EventDelegate(this, "onTrapToggle");
			uiTgl.onChange.Add(eventD);


			TrapData data = traps[i];
			go.GetComponent<TrapWindowListItem>().init(data);
			trapBttns.Add(go.GetComponent<TrapWindowListItem>());
			
			
		}

		UIGrid g = grid.GetComponent<UIGrid>();
		g.Reposition();
	}


	/// <summary>
	/// Fills the panel for the selected row and level icon. For an unowned trap it shows the
	/// unavailable text, hides both costs and disables the button in the Buy state. For an owned
	/// trap it shows the cost of each level not yet reached. The button is then Set for owned
	/// levels, disabled when that level is already equipped; Upgrade for the next level, enabled
	/// when the player can afford it; and disabled for any other level.
	/// </summary>
	private void fillUpgradeInfo()
	{
		currentData = currenTrapBttn.data;
		currentSave = currenTrapBttn.saveData;
		
		//UPGRADE
		progressIcon1.init(currentData, 1);
		progressIcon2.init(currentData, 2);
		progressIcon3.init(currentData, 3);

		PlayerManager pm = Global.instance.playerManager;

		if (currentSave == null || currentSave.level == 0)
		{
			unavailableLable.gameObject.SetActive(true);
			unavailableLable.text = currentData.getUnavaiableString();

			cost2Icon.gameObject.SetActive(false);
			cost2Label.gameObject.SetActive(false);
			cost2Label.text =	currentData.level2GoldCost.ToString();
			cost3Icon.gameObject.SetActive(false);
			cost3Label.gameObject.SetActive(false);
			cost3Label.text =	currentData.level3GoldCost.ToString();

			upgradeBttn.isEnabled = false;
			upgradeBttnText.text = buyText;
			bttnState = ButtonState.Buy;
		}
		else
		{
			unavailableLable.gameObject.SetActive(false);
			// For example, owned level 1 shows both costs, level 2 shows only the level 3 cost,
			// and level 3 shows none.
			bool isActive = currentSave.level < 2;
			cost2Icon.gameObject.SetActive(isActive);
			cost2Label.gameObject.SetActive(isActive);
			cost2Label.text = currentData.level2GoldCost.ToString();
			isActive = currentSave.level < 3;
			cost3Icon.gameObject.SetActive(isActive);
			cost3Label.gameObject.SetActive(isActive);
			cost3Label.text = currentData.level3GoldCost.ToString();
			

			//Tower level
			if (currentTrapLvlBttn.level <= currentSave.level)
			{			
				TrapInInventorySave invSave = pm.findTrapInInventorySave(currentData.type);

				upgradeBttn.isEnabled = (invSave == null || invSave.level != currentTrapLvlBttn.level);
				upgradeBttnText.text = setText;
				bttnState = ButtonState.Set;
			}
			else if (currentTrapLvlBttn.level == currentSave.level + 1)
			{
				upgradeBttn.isEnabled = currentTrapLvlBttn.canBuy;
				upgradeBttnText.text = upgradeText;
				bttnState = ButtonState.Upgrade;
			}
			else
			{
				upgradeBttn.isEnabled = false;
				upgradeBttnText.text = upgradeText;
			}
					

		}

		// Clamping keeps the index within 0 to 2, so level 1 reads traps[0].
		TrapLevelData tprodData = currentData.traps[Mathf.Clamp(currentTrapLvlBttn.level - 1,0,2)];
		title.text = LocDB.Get("#" + tprodData.type);
		description.text = LocDB.Get("#" + tprodData.type + "_desc");

		attack.text = currentTrapLvlBttn.levelData.damage.ToString();
		cooldown.text = currentTrapLvlBttn.levelData.cooldown.ToString();
		duration.text = currentTrapLvlBttn.levelData.duration.ToString();
		radius.text = currentTrapLvlBttn.levelData.radius.ToString();
		durationGO.SetActive(currentTrapLvlBttn.levelData.duration != 0);
	}

	/// <summary>
	/// Selects the level icon equal to the owned level, or level 1 when nothing is owned. An owned
	/// level outside 1 to 3 leaves currentTrapLvlBttn as it was.
	/// </summary>
	private void autoselectProgressIcon ()
	{		
		currentData = currenTrapBttn.data;
		currentSave = currenTrapBttn.saveData;

		if (currentSave == null || currentSave.level == 0)
		{
			progressIcon1.GetComponent<UIToggle>().value = true;
			currentTrapLvlBttn= progressIcon1;
		}
		else
		{
			switch (currentSave.level)
			{
				case 1:
					progressIcon1.GetComponent<UIToggle>().value = true;
					currentTrapLvlBttn= progressIcon1;
					break;
				case 2:
					progressIcon2.GetComponent<UIToggle>().value = true;
					currentTrapLvlBttn= progressIcon2;
					break;
				case 3:
					progressIcon3.GetComponent<UIToggle>().value = true;
					currentTrapLvlBttn= progressIcon3;
					break;
			}
		}
	}

	private void setInventory ()
	{
		// Slots are filled by index from the player's list, so inventory must have at least as
		// many entries as that list. Null entries, and slots past the list's length, are left as
		// they are.
		List<TrapInInventorySave> inv = Global.instance.playerManager.getTrapsInventory();
		
		for(int i = 0; i < inv.Count; i++)
		{
			TrapInInventorySave save = inv[i];
			if (save != null)
			{
				inventory[i].init(save);
			}
		}
	}

	/// <summary>
	/// On an add, the first empty slot takes the trap. On a remove, only the panel is refilled, and
	/// the slot is left as it is.
	/// </summary>
	public void addToInventory(TrapInInventorySave save, bool state) {
		if (state)
		{
			TrapWindowInventotyItem item = inventory.Find (item1 => item1.isEmpty);
			item.init(save);
		}

		fillUpgradeInfo ();
		
	}

	public void changeInInventory(TrapInInventorySave save) {

		// The slot holding this trap type is re-inited with the save's new level.
		TrapWindowInventotyItem item = inventory.Find (item1 => item1.type == save.type);
		item.init(save);

		fillUpgradeInfo ();
		
		
	}
}
