/*
 * Forwards the OK click to the PDagobaTurretsState returned by States.
 */
using UnityEngine;

public class DagobaTurretsWindow : MonoBehaviour
{
	public UILabel text;

	public void onOkClick() {
		States.State<PDagobaTurretsState>().onOkClick();
	}
}
