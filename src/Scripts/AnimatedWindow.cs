/*
 * Window shown and hidden through Animator triggers, with a hider object toggled alongside. The
 * GameObject is activated on show but deactivated only when onHideAnimationEnded is called. While
 * the show animation runs, every child UIWidget is marked changed each frame so NGUI redraws it.
 */
using UnityEngine;

public class AnimatedWindow : MonoBehaviour {

	public GameObject hider;
	
	private Animator _animator;
	private bool _isShowing = false;
	
	protected virtual void Awake()
	{
		_animator = GetComponent<Animator>();
	}
	
	public virtual void show()
	{
		gameObject.SetActive(true);
		hider.SetActive(true);
		_animator.SetTrigger("Show");
		_isShowing = true;
	}

	protected virtual void Update()
	{
		if (_isShowing)
		{
			UIWidget[] widgets = transform.GetComponentsInChildren<UIWidget>();
			foreach(UIWidget w in widgets)
			{
				w.MarkAsChanged();
			}
		}
	}
	
	public	void	onShowAnimationEnded()
	{
		_isShowing = false;
	}
	
	public virtual void hide()
	{
		_isShowing = false;
		hider.SetActive(false);
		_animator.SetTrigger("Hide");
	}
	
	public virtual void	onHideAnimationEnded()
	{
		gameObject.SetActive(false);
	}
}
