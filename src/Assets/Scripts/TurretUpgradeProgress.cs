/*
 * Shows the three levels of one turret upgrade with two progress bars and selects the next level
 * to buy. setData reads the highest owned level, passes each level's data and that maximum to its
 * item, and then draws. It reruns with the stored class and type whenever crystals change.
 */
using UnityEngine;

public class TurretUpgradeProgress : MonoBehaviour {

	public TurretUpgradeProgressItem lvl1;
	public TurretUpgradeProgressItem lvl2;
	public TurretUpgradeProgressItem lvl3;

	public UIProgressBar to2Progress;
	public UIProgressBar to3Progress;
	
	private TurretUpgradeData.UpgradeType  _type;
	private TurretUpgradeData.UpgradeClass _class;
	
	private int maxLevel;
	
	
	private TurretUpgradeData data1;
	private TurretUpgradeData data2;	
	private TurretUpgradeData data3;
	private TurretUpgradeData selectedData;
	
	
	private void Start()
	{
		PlayerManager.onCrystalsChanged += onCrystalChange;
	}
	
	private void OnDestroy()
	{
		PlayerManager.onCrystalsChanged -= onCrystalChange;
	}
	

	/// <summary>
	/// Returns the level that setView selected: the next unowned level, or level 3 once every level
	/// is owned.
	/// </summary>
	public TurretUpgradeData getSelectedData ()
	{
		return selectedData;
	}
	
	public void setData (TurretUpgradeData.UpgradeClass class_, TurretUpgradeData.UpgradeType type_)
	{
		_class = class_;
		_type = type_;
		
		PlayerManager pm = Global.instance.playerManager;
		TurretUpgradeData data = pm.getMaxTurretUpgrade(class_, type_);
		
		if (data == null)
		{
			// maxLevel 0 means no level is owned.
			maxLevel = 0;			
		}
		else
		{
			maxLevel = data.level;
		}
		
		data1 = Global.instance.findTurretUpgradeData(class_, type_, 1);
		data2 = Global.instance.findTurretUpgradeData(class_, type_, 2);
		data3 = Global.instance.findTurretUpgradeData(class_, type_, 3);
		
		lvl1.setData(data1, maxLevel);
		lvl2.setData(data2, maxLevel);
		lvl3.setData(data3, maxLevel);
		
		setView();
	}
	
	private void setView()
	{
		// Each bar fills halfway toward the next level. For example, maxLevel 1 sets to2Progress
		// to 0.5 and selects level 2, while maxLevel 2 fills to2Progress and half of to3Progress.
		// maxLevel 3 fills both bars and keeps level 3 selected.
		switch (maxLevel)
		{
			case 0:
				to2Progress.value = 0;
				to3Progress.value = 0;
				lvl1.GetComponent<UIToggle>().value = true;
				selectedData = data1;
				break;
			case 1:
				to2Progress.value = 0.5f;
				to3Progress.value = 0;
				lvl2.GetComponent<UIToggle>().value = true;
				selectedData = data2;
				break;
			case 2:
				to2Progress.value = 1;
				to3Progress.value = 0.5f;
				lvl3.GetComponent<UIToggle>().value = true;
				selectedData = data3;
				break;
			case 3:
				to2Progress.value = 1;
				to3Progress.value = 1;
				lvl3.GetComponent<UIToggle>().value = true;
				selectedData = data3;
				break;
		}
		
	}
	
	private void onCrystalChange()
	{
		setData (_class, _type);
	}
}
