/*
 * Shows and hides the credits panel, opens a localized link for each developer entry, and forwards
 * close and support clicks to PCreditsState.
 */
using UnityEngine;

public class CreditsWindow : MonoBehaviour {

	public void show() {
		gameObject.SetActive (true);
	}
	public void hide() {
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Looks up "#&lt;devKey&gt;_desc", e.g. devKey "art" gives "#art_desc"; the link opens only
	/// when the lookup returns something other than the key itself.
	/// </summary>
	public void onDeveloperClick (string devKey) {
		string keyDesc = string.Format ("#{0}_desc", devKey);
		string desc = LocDB.Get (keyDesc);
		if (keyDesc != desc) {
			Application.OpenURL(desc);
		}
	}

	public void onCloseClick () {
		States.State<PCreditsState> ().onCloseClick ();
	}
	public void onSupportClick () {
		States.State<PCreditsState> ().onSupportClick ();
	}
}
