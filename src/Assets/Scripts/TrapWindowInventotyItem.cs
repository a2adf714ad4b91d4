/*
 * Shows one trap inventory slot: either the sprite of the equipped trap with a marker for its
 * level, or an empty slot. Clicking the icon or the remove button asks PTrapsState to remove the
 * trap, then clears the slot locally.
 */
using UnityEngine;

public class TrapWindowInventotyItem : MonoBehaviour {
	public UISprite icon;
	public GameObject l1;
	public GameObject l2;
	public GameObject l3;

	private TrapInInventorySave save;
	private TrapLevelData trap;
	
	public bool isEmpty
	{
		get {return save == null; } 
	}

	public void init (TrapInInventorySave save_)
	{		
		if (save_ != null)
		{
			save = save_;
			TrapData	data = Global.instance.trapsDB.Find(item => item.type == save.type);
			// save.level is 1-based, so level 1 reads traps[0].
			trap = data.traps[save.level-1];
		}
		else
		{
			save = null;
			trap = null;
		}
		

		setView();
	}

	public string type
	{
		get { 
			if (save == null)
			{
				return string.Empty;
			}
			else
			{
				return save.type; 
			}
		}
	} 

	public void onIconClick ()
	{
		onRemoveClick();
	}

	public void onRemoveClick ()
	{
		if (save == null)
		{
			return;
		}

		States.State<PTrapsState>().removeTrapFromInventory(save);
		// Both fields are cleared right after the request, so that setView draws an empty slot.
		trap = null;
		save = null;
		setView();		
	}

	private void setView()
	{
		if (trap != null)
		{
			icon.gameObject.SetActive(true);
			icon.spriteName = trap.spriteName;
			setLevel(save.level);
		}
		else
		{
			icon.gameObject.SetActive(false);
			setLevel(0);
		}
	}

	public void showOccupied ()
	{
		Debug.Log("OCCUPIED");
	}

	/// <summary>
	/// Turns on exactly one of the three markers for levels 1 to 3 and none for 0. Any other value
	/// leaves the markers as they were.
	/// </summary>
	private void setLevel(int lvl)
	{
		switch (lvl)
		{
			case 0:
				l1.SetActive(false);
				l2.SetActive(false);
				l3.SetActive(false);
				break;
			case 1:
				l1.SetActive(true);
				l2.SetActive(false);
				l3.SetActive(false);
				break;
			case 2:
				l1.SetActive(false);
				l2.SetActive(true);
				l3.SetActive(false);
				break;
			case 3:
			l1.SetActive(false);
			l2.SetActive(false);
			l3.SetActive(true);
			break;
		}
	}
}
