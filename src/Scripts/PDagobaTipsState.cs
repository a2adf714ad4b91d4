/*
 * Dagoba popup that builds the tips window from a Resources prefab and sets its description; two
 * click handlers open fixed external pages through Application.OpenURL.
 */
using UnityEngine;

public class PDagobaTipsState : PDagobaState
{
	public override void OnEntered()
	{
		base.OnEntered();

	GameObject prefab = Resources.Load<GameObject>("dagoba/dagoba_tips");
			_gui.window.createFromPrefab(prefab);

		DagobaTipsWindow d = _gui.window.instantiated.GetComponent<DagobaTipsWindow>();
		d.text.text = LocDB.Get("#dagoba_tips_desc");

		NGUILocalizator.LocalizeUILabels(_gui.window.gameObject);
	}

	public override void OnExit()
	{
		base.OnExit();
	}

	public void onFBClick()
	{
		Application.OpenURL("https://m.facebook.com/examplegamepage");
	}

	public void onVKClick()
	{
		Application.OpenURL("https://vk.com/examplegamepage");
	}
}
