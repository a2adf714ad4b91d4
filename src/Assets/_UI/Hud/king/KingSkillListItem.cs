/*
 * Base class for king skill list entries. A subclass sets showedLevel (0 when locked, otherwise
 * the saved level) and _inUse, then calls setView or setLockedView. Both set the icon and the
 * level signs, then call the subclass's setProperties.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class KingSkillListItem : MonoBehaviour
{
	public UISprite icon;
	public GameObject vSign;
	public GameObject lvl1Sign;
	public GameObject lvl2Sign;
	public GameObject lvl3Sign;
	
	public List< SkillPropertyView > properties;
	
	protected string type;
	protected string iconName;
	
	protected bool _inUse;
	
	protected int showedLevel;
	
	/// <summary>
	/// A locked item (level 0) reports level 1.
	/// </summary>
	public int currentLevelNum {
		get {
			return showedLevel == 0? 1 : showedLevel;
		}
	}
	
	protected void setView(string spriteName) {
		icon.spriteName = spriteName;
		setLvlSign();
		// Passes a zero-based index: showedLevel 2 gives 1.
		setProperties( showedLevel - 1 );
	}
	
	protected void setLockedView(string spriteName) {
		icon.spriteName = spriteName;
		setLvlSign();
		setProperties( 0 );
	}
	
	public bool inUse {
		get {
			return _inUse;
		}
	}
	
	virtual protected void setProperties(int index) {}
	
	protected void setLvlSign() {
		if (inUse) {
			vSign.SetActive(true);
		} else {
			vSign.SetActive(false);
		}
		// Exactly one sign is shown for levels 1 to 3 and none for level 0; any other value leaves
		// the signs as they were.
		switch (showedLevel) {
		case 0:
			lvl1Sign.SetActive(false);
			lvl2Sign.SetActive(false);
			lvl3Sign.SetActive(false);
			break;
		case 1:
			lvl1Sign.SetActive(true);
			lvl2Sign.SetActive(false);
			lvl3Sign.SetActive(false);
			break;
		case 2:
			lvl1Sign.SetActive(false);
			lvl2Sign.SetActive(true);
			lvl3Sign.SetActive(false);
			break;
		case 3:
			lvl1Sign.SetActive(false);
			lvl2Sign.SetActive(false);
			lvl3Sign.SetActive(true);
			break;
		}
	}
}
