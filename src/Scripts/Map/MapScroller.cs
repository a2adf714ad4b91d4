/*
 * Scrolls the map panel to a page index by springing it to x = -index * mapWidth. Index 0 shows
 * fog over maps 2 and 3, and index 1 only over map 3. Panel, clip offset and grid are reset to the
 * origin before the spring starts. The finish handler unsubscribes itself, repositions the grid
 * and refreshes the panel.
 */
using UnityEngine;

public class MapScroller : MonoBehaviour
{
	public UIPanel scrollView;

	public UIGrid grid;
	
	public SpringPanel springPanel;

	public float mapWidth;

	public BoxCollider firstMapBC;

	public GameObject fogOfWar2;

	public SpriteResizable map2Sprite;

	public GameObject fogOfWar3;

	public SpriteResizable map3Sprite;

	public void updateFocus (int index)
	{
		if (index == 0)
		{
			fogOfWar2.SetActive (true);
			ResolutionHelper.updateNGUISpriteAtlas (map2Sprite);
		}
		if (index <= 1)
		{
			fogOfWar3.SetActive (true);
			ResolutionHelper.updateNGUISpriteAtlas (map3Sprite);
		}

		scrollView.transform.localPosition = Vector3.zero;
		scrollView.clipOffset = Vector2.zero;
		grid.transform.localPosition = Vector3.zero;

		// Example: with mapWidth 1024, index 2 targets x = -2048.
		Vector3 nextPos = new Vector3 (-index * mapWidth, 0);
		springPanel = SpringPanel.Begin (scrollView.cachedGameObject, nextPos, 6);
		springPanel.onFinished += onFinishSpring;
	}

	private void onFinishSpring ()
	{
		// Removing the handler here stops a later updateFocus from leaving a second subscription
		// on the spring.
		springPanel.onFinished -= onFinishSpring;
		grid.Reposition ();
		scrollView.Refresh ();
	}
}
