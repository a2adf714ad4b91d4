/*
 * One bug cell of the encyclopedia grid. Init shows the bug's icon and makes it clickable only
 * when the player manager does not flag the bug as new; a flagged bug keeps its question mark and
 * its collider stays off.
 */
using UnityEngine;

public class EncyclopediaBugListItem : MonoBehaviour
{
	public string bugType;
	public UILabel question;
	public UISprite icon;
	public UISprite highlight;

	private EncyclopediaBugsWindow _window;

	public void Init(EncyclopediaBugsWindow window_) {
		_window = window_;
		if (!Global.instance.playerManager.isNewMonster(bugType)) {
			showIcon();
			collider.enabled = true;
		} else {
			collider.enabled = false;
		}
	}

	private void showIcon() {
		question.gameObject.SetActive(false);
		icon.gameObject.SetActive(true);
		icon.spriteName = bugType;
		icon.MakePixelPerfect();
	}

	public void showHighlight(bool value) {
		highlight.gameObject.SetActive(value);
	}

	public void onSelected() {
		_window.onBugSelected();
	}
}
