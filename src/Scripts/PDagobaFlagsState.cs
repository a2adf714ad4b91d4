/*
 * Dagoba popup that builds the flags window from a Resources prefab, sets its localized
 * description, then localizes every label under the window object.
 */
using UnityEngine;

public class PDagobaFlagsState : PDagobaState
{
	public override void OnEntered()
	{
		base.OnEntered();

	GameObject prefab = Resources.Load<GameObject>("dagoba/dagoba_flags");
			_gui.window.createFromPrefab(prefab);

		DagobaFlagsWindow wnd = _gui.window.instantiated.GetComponent<DagobaFlagsWindow>();

		wnd.text.text = LocDB.Get("#dagoba_flags_desc");

		NGUILocalizator.LocalizeUILabels(_gui.window.gameObject);
	}

	public override void OnExit()
	{
		base.OnExit();
	}
}
