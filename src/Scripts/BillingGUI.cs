/*
 * Billing overlays created lazily from prefabs under transactionFailedPanel: a transaction-failed
 * window, an info window and a waiting hider. Each property instantiates its object on first read,
 * so showError, showHider and showInfo create whatever they touch, while hide acts only on objects
 * already created. The public methods switch between waiting (hider on), failure (hider off,
 * failed window with its code) and info (hider off, info window).
 */
using UnityEngine;

	public class BillingGUI : MonoBehaviour
	{
		public GameObject	transactionFailedPrefab;
		public GameObject	waitingHiderPrefab;
		public GameObject	infoWindowPrefab;
		public GameObject	transactionFailedPanel;

		private TransactionFailedWindow _transactionFailedWindow;
		private TransactionInfoWindow   _transactionInfoWindow;
		private GameObject              _waitingHider;

		private TransactionFailedWindow transactionFailedWindow
		{
			get
			{
				// A null field triggers creation, and this includes an object Unity has destroyed,
				// since destroyed objects compare equal to null.
				if (_transactionFailedWindow == null)
				{
					createTransactionFailedWindow();
				}
				return (_transactionFailedWindow);
			}
		}

	private TransactionInfoWindow transactionInfoWindow
	{
		get
		{
			if (_transactionInfoWindow == null)
			{
				createTransactionInfoWindow();
			}
			return (_transactionInfoWindow);
		}
	}

	private GameObject waitingHider
	{
		get
		{
			if (_waitingHider == null)
			{
				createWaitingHider();
			}
			return (_waitingHider);
		}
	}

	private void createTransactionFailedWindow()
	{
		GameObject go = Instantiate(transactionFailedPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// Assigning parent keeps the world transform, which alters the local scale, so the scale
		// is reset to one right after.
		go.transform.parent = transactionFailedPanel.transform;
		go.transform.localScale = Vector3.one;

		_transactionFailedWindow = go.GetComponent<TransactionFailedWindow>();
		// Labels are localized once, at creation; later reads reuse the same instance.
		NGUILocalizator.LocalizeUILabels(go);
	}

	private void createTransactionInfoWindow()
	{
		GameObject go = Instantiate(infoWindowPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		go.transform.parent = transactionFailedPanel.transform;
		go.transform.localScale = Vector3.one;

		_transactionInfoWindow = go.GetComponent<TransactionInfoWindow>();
		NGUILocalizator.LocalizeUILabels(go);
	}

	private void createWaitingHider()
	{
		GameObject go = Instantiate(waitingHiderPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		go.transform.parent = transactionFailedPanel.transform;
		go.transform.localScale = Vector3.one;
		
		_waitingHider = go;
		NGUILocalizator.LocalizeUILabels(go);
	}

	public void showError(string errorCode)
	{
		waitingHider.SetActive(false);
		transactionFailedWindow.show(errorCode);
	}

	public void showHider()
	{
		// Hiding the failed window through the property creates it first if it never existed.
		transactionFailedWindow.hide();
		waitingHider.SetActive(true);
	}

	public void showInfo()
	{
		waitingHider.SetActive(false);
		transactionInfoWindow.show();
	}
	
	public void hide()
	{
		// Checks the backing fields instead of the properties so that hiding never instantiates
		// anything.
		if (_transactionFailedWindow != null)
		{
			_transactionFailedWindow.hide();
		}
		if (_transactionInfoWindow != null)
		{
			_transactionInfoWindow.hide();
		}
		if (_waitingHider != null)
		{
			_waitingHider.SetActive(false);
		}
	}
}
