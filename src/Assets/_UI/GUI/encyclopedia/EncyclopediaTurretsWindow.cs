/*
 * Shows the turret list together with the stats of the selected turret and of its alternate "ant"
 * variant. Buttons are gathered from the scene once. selectFirstTurret re-initializes each button
 * and selects the A01_1 button, both on init and on hide. Selecting a turret stores the base type
 * and the type returned by getAlterTurret, and the left and right toggles then switch
 * showTurretInfo between the two.
 */
using UnityEngine;
using System.Collections.Generic;

public class EncyclopediaTurretsWindow : MonoBehaviour
{
	public UISprite turretLeftIcon;
	public UISprite turretRightIcon;
	public UISprite turretRightAntIcon;
	public UILabel turretTitle;
	public UILabel attackLabel;
	public UILabel cooldownLabel;
	public UILabel distanceLabel;
	public UISprite prop1Sprite;
	public UISprite prop2Sprite;
	public UISprite prop3Sprite;
	public UILabel prop1Label;
	public UILabel prop2Label;
	public UILabel prop3Label;
	public UIButton tutorialButton;
	public GameObject turretTutorialPrefab;
	public UIToggle leftTurretToggle;
	public UIToggle rightTurretToggle;

	/// <summary>
	/// Filled lazily on the first init from every active EncyclopediaTurretButton in the scene.
	/// </summary>
	private List< EncyclopediaTurretButton > bttns;
	private Turret.Type _type;
	private Turret.Type _typeWithAnt;

	public void init() {
		if (bttns == null) {
			var data = FindObjectsOfType< EncyclopediaTurretButton >();
			bttns = new List<EncyclopediaTurretButton>(data);
		}

		selectFirstTurret();
	}

	public void hide() {
		selectFirstTurret();
	}

	private void selectFirstTurret() {
		EncyclopediaTurretButton firstBttn = null;
		foreach (EncyclopediaTurretButton bttn in bttns) {
			bttn.init(this);
			if (bttn.type == Turret.Type.A01_1) {
				firstBttn = bttn;
			}
		}

		firstBttn.GetComponent< UIToggle >().value = true;
	}

	/// <summary>
	/// Reads UIToggle.current, and does nothing while a toggle is turning off. Picking a new turret
	/// resets the variant toggle to the left, base side.
	/// </summary>
	public void onTurretSelected(Turret.Type type_) {
		var toggle = UIToggle.current;

		if (toggle.value) {
			_type = type_;
			_typeWithAnt = type_.getAlterTurret();
			leftTurretToggle.value = true;
			showTurretInfo(false);
		}
	}

	public void onDetailsClick() {
		States.Push<PTutorialState>();
		States.State< PTutorialState >().showComix(turretTutorialPrefab, -1, "turrets/", "tut_img1_turret_" + _type.ToString());
	}

	public void onAntTurretSelected() {
		var toggle = UIToggle.current;

		if (toggle.value) {
			showTurretInfo(true);
		}
	}

	public void onNoAntTurretSelected() {
		var toggle = UIToggle.current;

		if (toggle.value) {
			showTurretInfo(false);
		}
	}

	private void showTurretInfo(bool withAnt) {
		// Both base icons show the base type; only the ant icon uses the alternate type.
		turretLeftIcon.spriteName = "turret_" + _type.ToString();
		turretLeftIcon.MakePixelPerfect();
		turretRightIcon.spriteName = turretLeftIcon.spriteName;
		turretRightIcon.MakePixelPerfect();
		turretRightAntIcon.spriteName = "turret_" + _typeWithAnt.ToString();
		turretRightAntIcon.MakePixelPerfect();

		if (!withAnt) {
			turretTitle.text = LocDB.Get("#turret_" + _type);
		} else {
			turretTitle.text = LocDB.Get("#turret_" + _typeWithAnt);
		}
		
		Turret turr = Global.instance.findTurretData( withAnt? _typeWithAnt : _type );
		if (turr != null) {
			TurretChars chars = turr.GetComponent< TurretChars >();
			// When singleDamage is 0, the splashDamage value is printed instead: single 0 with
			// splash 12 shows "12", and single 8 shows "8".
			if (chars.singleDamage == 0) {
				attackLabel.text = chars.splashDamage.ToString();
			} else {
				attackLabel.text = chars.singleDamage.ToString();
			}
			cooldownLabel.text = chars.stats.cooldown.ToString();
			distanceLabel.text = chars.stats.maxRadius.ToString();
			
			fillProp(prop1Sprite, prop1Label, turr.propertyPic1);
			fillProp(prop2Sprite, prop2Label, turr.propertyPic2);
			fillProp(prop3Sprite, prop3Label, turr.propertyPic3);
		}
		tutorialButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Works like the bugs window, except that the label key gets a "_turret" suffix: pic X reads
	/// "#X_turret".
	/// </summary>
	private void fillProp(UISprite icon, UILabel label, BugPropertyPic pic) {
		if (pic != BugPropertyPic.unknown) {
			icon.spriteName = pic.ToString();
			icon.MakePixelPerfect();
			label.text = LocDB.Get("#" + pic.ToString() + "_turret");
			
			icon.gameObject.SetActive(true);
			label.gameObject.SetActive(true);
		} else {
			icon.gameObject.SetActive(false);
			label.gameObject.SetActive(false);
		}
	}
}
