/*
 * One turret cell in the encyclopedia. init shows it as unlocked (icon, buy cost, clickable) or as
 * blocked (block overlay only, collider off), depending on the player manager. A click passes the
 * cell's turret type to the window.
 */
using UnityEngine;

public class EncyclopediaTurretButton : MonoBehaviour
{
	public UISprite iconSprite;
	public Turret.Type type;
	public GameObject green;
	public UILabel label;
	public GameObject block;

	private EncyclopediaTurretsWindow _window;

	public void init(EncyclopediaTurretsWindow window_) {
		_window = window_;
		if (Global.instance.playerManager.isUnlockedTurret( type )) {
			showTurret();
		} else {
			showBlock();
		}
	}

	public void showBlock() {
		iconSprite.gameObject.SetActive(false);
		block.SetActive(true);
		green.gameObject.SetActive(false);
		label.gameObject.SetActive(false);
		collider.enabled = false;
	}

	public virtual void showTurret() {
		iconSprite.gameObject.SetActive(true);
		block.SetActive(false);
		label.gameObject.SetActive(true);
		green.gameObject.SetActive(true);
		iconSprite.spriteName = Utils.getIconName(type);
		Turret data = Global.instance.findTurretData(type);
		TurretChars turretChars = data.GetComponent< TurretChars >();
		// The price is the buy cost from the TurretChars on the turret data found by type.
		label.text = turretChars.getBuyCost().ToString();
		collider.enabled = true;
	}

	public void onSelected() {
		_window.onTurretSelected(type);
	}
}
