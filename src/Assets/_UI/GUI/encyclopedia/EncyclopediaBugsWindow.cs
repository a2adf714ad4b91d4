/*
 * Shows the bug list and the details of the selected bug. Items are gathered from the scene once.
 * selectFirstBug then re-initializes each item and turns on the toggle of the top-left eligible
 * bug. Toggle changes arrive in onBugSelected, which fills the icon, title, stats, property rows
 * and tutorial button through showBugInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class EncyclopediaBugsWindow : MonoBehaviour
{
	public UIPanel panel;
	public UISprite bugIcon;
	public UILabel bugTitle;
	public UILabel healthLabel;
	public UILabel attackLabel;
	public UILabel speedLabel;
	public UISprite prop1Sprite;
	public UISprite prop2Sprite;
	public UISprite prop3Sprite;
	public UILabel prop1Label;
	public UILabel prop2Label;
	public UILabel prop3Label;
	public UIButton tutorialButton;
	public GameObject bugTutorialPrefab;

    private string _type;
	/// <summary>
	/// Filled lazily on the first show from every active EncyclopediaBugListItem in the scene, and
	/// reused afterwards.
	/// </summary>
	private List< EncyclopediaBugListItem > items;

	public void show() {
		if (items == null) {
			var bugs = FindObjectsOfType< EncyclopediaBugListItem >();
			items = new List< EncyclopediaBugListItem > (bugs);
		}

		selectFirstBug();
	}
	
	public void selectFirstBug() {
		// Starts below and to the right of any position, so the first eligible item always wins.
		// Higher y wins, and on equal y the smaller x wins: (0,5) beats (2,5), and (3,6) beats
		// both.
		Vector3 leftTop = new Vector3(float.PositiveInfinity, float.NegativeInfinity);
		EncyclopediaBugListItem firstBug = null;

		foreach (EncyclopediaBugListItem item in items) {
			item.Init(this);
			if (!Global.instance.playerManager.isNewMonster(item.bugType)) {
                if (item.transform.position.y > leftTop.y ||
					(item.transform.position.y == leftTop.y &&
					 item.transform.position.x < leftTop.x)) {

					leftTop = item.transform.position;
					firstBug = item;
				}
			}
		}

		// If every bug is flagged as new, no toggle is turned on.
		if (firstBug != null) {
			firstBug.GetComponent< UIToggle >().value = true;
		}
	}

	public void showBugInfo(string type_) {
		_type = type_;
        bugIcon.spriteName = _type;
		bugIcon.MakePixelPerfect();
        bugTitle.text = LocDB.Get("#" + _type);

        // When no unit data is found, the stat labels and property rows keep the previous bug's
        // values.
        Unit u = Global.instance.findBugData(_type);
		if (u != null) {
			UnitCharacteristics chars = u.GetComponent< UnitCharacteristics >();
			healthLabel.text = chars.maxHitPoints.ToString();
			attackLabel.text = chars.attack.ToString();
			speedLabel.text = chars.speed.ToString();
			
			fillProp(prop1Sprite, prop1Label, u.propertyPic1);
			fillProp(prop2Sprite, prop2Label, u.propertyPic2);
			fillProp(prop3Sprite, prop3Label, u.propertyPic3);
		}

		if (Global.instance.bugsWithTutorial.IndexOf(_type) != -1) {
			tutorialButton.gameObject.SetActive(true);
		} else {
			tutorialButton.gameObject.SetActive(false);
		}
	}

	private void fillProp(UISprite icon, UILabel label, BugPropertyPic pic) {
		if (pic != BugPropertyPic.unknown) {
			icon.spriteName = pic.ToString();
			icon.MakePixelPerfect();
			label.text = LocDB.Get("#" + pic.ToString());
			
			icon.gameObject.SetActive(true);
			label.gameObject.SetActive(true);
		} else {
			icon.gameObject.SetActive(false);
			label.gameObject.SetActive(false);
		}
	}

	public void onDetailsClick() {
		States.Push<PTutorialState>();
        States.State<PTutorialState>().showBugComix(bugTutorialPrefab, _type);
	}

	/// <summary>
	/// Reads UIToggle.current, so it must run inside a toggle notification. The info is refreshed
	/// only when the toggle turns on, while the highlight follows the value in both directions.
	/// </summary>
	public void onBugSelected() {
		var toggle = UIToggle.current;
		var item = toggle.GetComponent< EncyclopediaBugListItem >(); 
		if (toggle.value) {
			showBugInfo( item.bugType );
		}
		item.showHighlight( toggle.value );
	}
}
