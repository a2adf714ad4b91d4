/*
 * Drop target on a turret for ant drags; it registers with BattleUI on Start and unregisters on
 * destroy if BattleUI still exists. While armed by highlight, a trigger entering over a turret
 * without an ant previews the turret's alternate prefab and sets antOverTurret.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DragDropAntSurface : MonoBehaviour
{
	[System.NonSerialized]
	[HideInInspector]
	public bool antOverTurret = false;

	public Turret turret;
	public TurretView turretView;

	private bool _activated = false;

	void Start()
	{
		BattleUI.instance.registerAntSurface(this);
	}

	void OnDestroy()
	{
		BattleUI bui = BattleUI.instance;
		if (bui != null)
		{
			bui.unregisterAntSurface(this);
		}
	}

    public void OnClick()
    {
        BattleUI.instance.setTurretPlaceSelection(turret.getTurretPlace());
    }

	public bool canPlaceAnt()
	{
		return (!turret.thereAnt);
	}

	public void highlight()
	{
		_activated = true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (_activated && canPlaceAnt())
		{
			BattleUI.instance.showTurretExample(turret.alterTurretPrefab, turret.getTurretPlace());
			antOverTurret = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (_activated)
		{
			BattleUI.instance.clearTurretPlaceSelection(turret.getTurretPlace());
			antOverTurret = false;
		}
	}

	public void unlight()
	{
		// Runs the exit logic while still armed, so the preview and the flag are cleared before
		// disarming.
		OnTriggerExit(null);
		_activated = false;
	}
}
