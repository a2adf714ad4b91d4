/*
 * Popup describing a turret that can be built or upgraded to. init places and shows the window,
 * caches the TurretChars of the current and next turret and the next turret's Turret data, then
 * fillView writes the icon, localized title, stats and up to three property pictograms. Stats that
 * improve on the current turret are tinted green. deinit only hides the window; the cached
 * references stay until the next init.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurretInfoWindow : MonoBehaviour
{
	public UISprite icon;
	public UILabel title;
	public List<UISprite> pictogramms;
	public UILabel attackValue;
	public UILabel cooldownValue;
	public UILabel distanceValue;

	TurretChars _currentTurret;
	TurretChars _nextTurret;
	Turret _turrData;

	/// <summary>
	/// Shows the sprite under the given sprite name when isVis is true, otherwise hides it; a
	/// hidden sprite keeps its old name.
	/// </summary>
	static System.Action<UISprite, string, bool> pg = (UISprite sprt, string name, bool isVis) =>
	{
		if (isVis)
		{
			sprt.spriteName = name;
			sprt.gameObject.SetActive(true);
		}
		else
		{
			sprt.gameObject.SetActive(false);
		}
	};

	public void init(GameObject currentTurr, GameObject nextTurr, Vector3 worldPos)
	{
		gameObject.SetActive(true);
		transform.position = worldPos;
		// A null currentTurr leaves nothing to compare with, so showDiference paints every value
		// white.
		_currentTurret = currentTurr != null ? currentTurr.GetComponent<TurretChars>() : null;
		// nextTurr must not be null and must carry both TurretChars and Turret.
		_nextTurret = nextTurr.GetComponent <TurretChars>();
		_turrData = nextTurr.GetComponent <Turret>();
		fillView(); 
	}
	public void deinit()
	{
		gameObject.SetActive(false);
	}

	void fillView()
	{
		// The next turret's object name is the sprite name and, prefixed with "#", the
		// localization key.
		icon.spriteName = _nextTurret.name; 
		icon.MakePixelPerfect();
		title.text = LocDB.Get("#" + _nextTurret.name);
		fillStats();
		fillPictogramms();
		showDiference();
	}
	void fillStats()
	{
		// Zero single damage shows splash damage instead; e.g. single 0 and splash 12 shows 12.
		if (_nextTurret.stats.singleDamage == 0)
		{
			attackValue.text = _nextTurret.stats.splashDamage.ToString();
		}
		else 
		{
			attackValue.text = _nextTurret.stats.singleDamage.ToString();
		}
		cooldownValue.text = _nextTurret.stats.cooldown.ToString();
		distanceValue.text = _nextTurret.stats.maxRadius.ToString();
	}
	void fillPictogramms()
	{
		// pictogramms needs at least three entries; a None property hides its slot, and any other
		// value uses its enum name as the sprite name.
		pg(pictogramms[0], _turrData.propertyPic1.ToString(), _turrData.propertyPic1 != BugPropertyPic.None);
		pg(pictogramms[1], _turrData.propertyPic2.ToString(), _turrData.propertyPic2 != BugPropertyPic.None);
		pg(pictogramms[2], _turrData.propertyPic3.ToString(), _turrData.propertyPic3 != BugPropertyPic.None);
	}

	void showDiference()
	{
		if(_currentTurret != null)
		{
			// The attack tint compares single damage only, so with single damage 0 on the next
			// turret it stays white.
			attackValue.color = _nextTurret.stats.singleDamage > _currentTurret.stats.singleDamage ? Color.green : Color.white;
			// Here a lower value is the improvement, so the comparison runs the other way.
			cooldownValue.color = _nextTurret.stats.cooldown < _currentTurret.stats.cooldown ? Color.green : Color.white;
			distanceValue.color = _nextTurret.stats.maxRadius > _currentTurret.stats.maxRadius ? Color.green : Color.white;
		}
		else
		{
			attackValue.color = cooldownValue.color = distanceValue.color = Color.white;
		}
	}

}
