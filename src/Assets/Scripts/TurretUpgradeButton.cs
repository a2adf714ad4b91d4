/*
 * Shows the next purchasable upgrade for one turret class and upgrade type: the icon for that
 * level, in colour or grey, and its crystal cost. setData picks the level after the highest one
 * owned, or level 3 marked as bought once every level is owned, and setView draws the result. The
 * button redraws on PlayerManager buy and reset events.
 */
using UnityEngine;


public class TurretUpgradeButton : MonoBehaviour {
	
	public GameObject icon1Color;
	public GameObject icon1BW;

	public GameObject icon2Color;
	public GameObject icon2BW;

	public GameObject icon3Color;
	public GameObject icon3BW;
	
	public GameObject costPanel;
	public UILabel upgradeCost;

	public GameObject lockIcon;

	private TurretUpgradeData _data;
	private int showedLevel;
	private string uniqueType;

	private TurretUpgradeData.UpgradeClass _turretClass;
	private TurretUpgradeData.UpgradeType _upgradeType;
	
	private bool isBought;
	private bool isActive;
	

	private void Start()
	{
		PlayerManager.onBuyTurretUpgrade += onBuyUpgrade;
		PlayerManager.onResetTuretUpgrades += onResetTuretUpgrades;
	}
	
	private void OnDestroy()
	{
		PlayerManager.onBuyTurretUpgrade -= onBuyUpgrade;
		PlayerManager.onResetTuretUpgrades -= onResetTuretUpgrades;
	}

	public TurretUpgradeData.UpgradeClass turretClass
	{
		get { return _turretClass; }
	}
	
	public TurretUpgradeData data
	{
		get { return _data; }
	}
		
	public void init (TurretUpgradeData.UpgradeClass class_, TurretUpgradeData.UpgradeType type_)
	{
		_upgradeType = type_;
		_turretClass = class_;
		setData();	
		setView();
	}
	
	public void onBuyUpgrade ( string type, string nextType)
	{
		// When the bought upgrade is the one this button shows, the button moves on to the next
		// level. Otherwise it only rechecks whether its shown upgrade can be bought.
		if (uniqueType == type)
		{
			setData();
			setView();
		}
		else
		{			
			isActive = Global.instance.playerManager.canBuyTurretUpgrade(_data.type);
			setView();
		}
	}
	
	private void onResetTuretUpgrades()
	{
		setData();
		// A reset always returns the button to level 1, unbought.
		_data = Global.instance.findTurretUpgradeData(_turretClass, _upgradeType, 1);
		showedLevel = 1;
		isBought = false;
		isActive = Global.instance.playerManager.canBuyTurretUpgrade(_data.type);
		setView();
	}

	private void setView ()
	{
		icon1Color.SetActive(false);
		icon1BW.SetActive(false);
		icon2Color.SetActive(false);
		icon2BW.SetActive(false);
		icon3Color.SetActive(false);
		icon3BW.SetActive(false);
		costPanel.SetActive(true);

		switch (showedLevel)
		{
			case 1:
				if (isActive)
				{	
					icon1Color.SetActive(true);
				}
				else
				{					
					icon1BW.SetActive(true);
				}
			break;
			case 2:
				if (isActive)
				{
					icon2Color.SetActive(true);
				}
				else
				{
					icon2BW.SetActive(true);
				}
				break;
			case 3:
				// A bought level 3 hides the cost panel. The colour icon shows whenever the level
				// is bought or can be bought.
				if (isBought)
				{
					costPanel.SetActive(false);
					icon3Color.SetActive(true);
				}
					else if (isActive)
				{	
					icon3Color.SetActive(true);
				}
				else
				{
					icon3BW.SetActive(true);
				}
				break;
		}	

		upgradeCost.text = _data.crystals.ToString();
	}

	private void setData()
	{
		PlayerManager pm = Global.instance.playerManager;
		_data = pm.getMaxTurretUpgrade(_turretClass, _upgradeType);

		if (_data == null)
		{
			// With no upgrade owned, level 1 is shown.
			_data = Global.instance.findTurretUpgradeData(_turretClass, _upgradeType, 1);
			showedLevel = 1;
			isBought = false;
			isActive = pm.canBuyTurretUpgrade(_data.type);
		}
		else
		{			
			if ( _data.level == 3)
			{	
				showedLevel = 3;
				isBought = true;
				isActive = true;
			}
			else
			{
				// For example, with level 1 owned, the button shows the level 2 data and
				// showedLevel becomes 2.
				_data = Global.instance.findTurretUpgradeData(_turretClass, _upgradeType, _data.level + 1);
				showedLevel = _data.level;
				isBought = false;
			}
		}

		// isActive is recomputed here on every branch, including a fully bought level 3.
		isActive = pm.canBuyTurretUpgrade(_data.type);

		// uniqueType is the type of the shown upgrade, and onBuyUpgrade matches events against it.
		uniqueType = _data.type;
	}
}
