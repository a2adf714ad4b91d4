/*
 * Dagoba popup for turrets: it builds the window from a Resources prefab and sets its description,
 * and OK switches to the anthill with the tower upgrade popup queued as popupOnEnter.
 */
using UnityEngine;

public class PDagobaTurretsState : PDagobaState
{
	public override void OnEntered()
	{
		base.OnEntered();

	GameObject prefab = Resources.Load<GameObject>("dagoba/dagoba_turrets");
			_gui.window.createFromPrefab(prefab);

		DagobaTurretsWindow wnd = _gui.window.instantiated.GetComponent<DagobaTurretsWindow>();

		wnd.text.text = LocDB.Get("#dagoba_turrets_desc");

		NGUILocalizator.LocalizeUILabels(_gui.window.gameObject);
	}

	public override void OnExit()
	{
		base.OnExit();
	}

	public void onOkClick()
	{
		States.State<AnthillState>().popupOnEnter = States.State<PTowersUpgradeState>();
		States.Change<AnthillState>();
	}
}
