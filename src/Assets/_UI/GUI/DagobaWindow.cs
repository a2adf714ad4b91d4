/*
 * An animated window that holds at most one instantiated prefab as its child. createFromPrefab
 * destroys any earlier instance first and localizes the new instance's labels, and the instance is
 * destroyed when the hide animation ends.
 */
using UnityEngine;

public class DagobaWindow : AnimatedWindow
{
    public UILabel cancelLabel;

    protected GameObject _instantiated;
    
    public void onHiderClick() {
		// Clicks are ignored unless the current state is a PDagobaState.
		PDagobaState state = States.Current as PDagobaState;
		if (state != null) {
			state.onCancelClick();
		}
    }

	public void createFromPrefab(GameObject prefab) {
		if (_instantiated != null) {
			Object.Destroy(_instantiated);
		}
		_instantiated = Object.Instantiate( prefab ) as GameObject;
		_instantiated.transform.SetParent( transform, false );
		NGUILocalizator.LocalizeUILabels(_instantiated);
    }

	public override void onHideAnimationEnded () {
		base.onHideAnimationEnded();
		if (_instantiated != null) {
			Object.Destroy(_instantiated);
		}
	}

	public GameObject instantiated {
		get {
			return _instantiated;
		}
	}
}
