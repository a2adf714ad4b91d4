/*
 * Reveals a scroll panel left to right as load progress rises by sliding its clip offset, keeps a
 * sprite at the reveal edge, and hides that sprite once the offset reaches zero.
 */
using UnityEngine;

public class BattleLoadAnimation : MonoBehaviour 
{
	public UIPanel scrollPanel;
	public UISprite scrollSprite;
	
	private float startOffset;
	private Vector2 currentOffset;
	
	private Vector3 scrollPos;
	
	private float progress;
	
	
	void Awake()
	{
		if (startOffset == 0)
		{
			// The start offset is minus the panel's view width, so progress 0 clips the whole
			// view; the zero check computes it only while it is still unset.
			startOffset =  - scrollPanel.GetViewSize().x;
			currentOffset.x = startOffset;
		}
	}
	
	public	void	setProgress(float progress_)
	{
		progress = progress_;

		// This is checked before updating, so progress 1 still applies offset 0, and the sprite is
		// hidden on the following call.
		if (currentOffset.x >= 0)
		{
			if (scrollSprite.gameObject.activeSelf)
				scrollSprite.gameObject.SetActive(false);
			return;
		}

		// With a view width of 800, start is -800; progress 0.25 gives -600, and the sprite x
		// becomes 800 + (-600) = 200.
		currentOffset.x = startOffset * (1 - progress);
			
		scrollPanel.clipOffset = currentOffset;
			
		scrollPos.x = -startOffset + currentOffset.x;
		scrollSprite.transform.localPosition = scrollPos;
	}
}
