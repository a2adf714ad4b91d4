/*
 * Dagoba popup offering ants. After the base state shows the GUI, it builds the ants window from a
 * Resources prefab and sets up two ant offers and a pack with their store ids; the OK click goes
 * to the anthill with the bank popup queued.
 */
using UnityEngine;

public class PDagobaAntsState : PDagobaState
{
	private GameObject go;

	public override void OnEntered()
	{
		base.OnEntered();

	GameObject prefab = Resources.Load<GameObject>("dagoba/dagoba_ants");
			_gui.window.createFromPrefab(prefab);

		DagobaAntsWindow wnd = _gui.window.instantiated.GetComponent<DagobaAntsWindow>();

		wnd.ants2.init(BankItem.PurchaseType.AntWorker, 2, "com.garrator.kob.ant1");
		wnd.ants5.init(BankItem.PurchaseType.AntWorker, 5, "com.garrator.kob.ant2");
		wnd.pack.init(BankItem.PurchaseType.Pack, 0, "com.garrator.kob.pack1");

		wnd.text.text = LocDB.Get("#dagoba_ants_desc");

		NGUILocalizator.LocalizeUILabels(_gui.window.gameObject);
	}

	public override void OnExit()
	{
		base.OnExit();
	}

	public void onOkClick()
	{
		// popupOnEnter is set before the change so AnthillState already holds the bank state when
		// it is entered.
		States.State<AnthillState>().popupOnEnter = States.State<PBankState>();
		States.Change<AnthillState>();
	}
}
