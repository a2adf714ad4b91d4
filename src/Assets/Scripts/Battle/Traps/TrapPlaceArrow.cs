/*
 * Placement marker that shows the green arrow when placement is allowed and the red one otherwise;
 * activating with a view also moves that sprite to viewPlace.
 */
using UnityEngine;

public class TrapPlaceArrow : MonoBehaviour {
	
	public Transform viewPlace;
	
	public SpriteRenderer greenArrow;
	public SpriteRenderer redArrow;

	public void activate() {
		activate(null);
	}

	public void activate(SpriteRenderer view) {
		greenArrow.gameObject.SetActive(true);
		redArrow.gameObject.SetActive(false);
		
		if(view != null) {
			view.transform.position = viewPlace.position;
		}
	}

	public void deactivate() {
		greenArrow.gameObject.SetActive(false);
		redArrow.gameObject.SetActive(true);
	}
}
