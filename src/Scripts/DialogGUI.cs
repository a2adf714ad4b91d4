/*
 * Creates the dialog window from a prefab under dialogPanel the first time dialogWindow is read,
 * localizes its labels, and returns the same instance afterwards.
 */
using UnityEngine;

	public class DialogGUI : MonoBehaviour
	{
		public GameObject	dialogPrefab;
		public GameObject	dialogPanel;

		private DialogWindow _dialogWindow;

		public DialogWindow dialogWindow
		{
			get
			{
				if (_dialogWindow == null)
				{
					createDialog();
				}
				return (_dialogWindow);
			}
		}

		private void createDialog()
		{
			GameObject go = Instantiate(dialogPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			go.transform.parent = dialogPanel.transform;
			// Parenting keeps the world transform, so local scale is reset to one.
			go.transform.localScale = Vector3.one;

			_dialogWindow = go.GetComponent<DialogWindow>();
			NGUILocalizator.LocalizeUILabels(go);
		}
	}
