/*
 * Shows a number on a label, where playPlus puts "+" in front of positive values, and onFinished
 * destroys the object.
 */
using UnityEngine;

public class HUDText : MonoBehaviour {
    public UILabel text;

	public void play(int number) {
		text.text = number.ToString();
        text.gameObject.SetActive(true);
	}
	
	public void playPlus(int number) {
        if (number > 0) {
            // For example, 5 shows "+5", -3 shows "-3" and 0 shows "0".
            text.text = "+" + number.ToString();
        } else {
            text.text = number.ToString();
        }
        text.gameObject.SetActive(true);
	}
	
	public void onFinished() {
		Destroy(gameObject);
	}
}
