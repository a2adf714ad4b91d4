/*
 * Forwards both of its button clicks to the PDagobaTipsState returned by States.
 */
using UnityEngine;

public class DagobaTipsWindow : MonoBehaviour
{
	public UILabel text;

	public void onFBClick() {
		States.State< PDagobaTipsState >().onFBClick();
	}

	public void onVKClick() {
		States.State< PDagobaTipsState >().onVKClick();
	}
}
