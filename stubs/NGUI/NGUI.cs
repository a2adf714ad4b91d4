// Stand-in for NGUI (the UI plug-in): widgets hold their values, buttons, toggles and sliders call their
// EventDelegates (target + method name), tweens and springs advance with the frames and fire onFinished.
// Nothing is drawn. Written from how src calls it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();
	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;
	[NonSerialized] Callback callback;

	public EventDelegate(Callback call) { callback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public bool Execute()
	{
		if (callback != null) { callback(); return true; }
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		MethodInfo m = null;
		for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
			m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
		if (m == null) { Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name); return false; }
		try { m.Invoke(target, null); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			d.Execute();
			if (d.oneShot) list.Remove(d);
		}
	}
	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		var d = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(d);
		return d;
	}
	public static void Set(List<EventDelegate> list, Callback callback) { list.Clear(); Add(list, callback); }
}

public class UIRect : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIWidget : UIRect
{
	public enum Pivot { Top, Center, BottomLeft, Bottom, BottomRight }
	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public int width = 100;
	public int height = 100;
	/// <summary>
	/// Empty here: NGUI's MakePixelPerfect resizes the widget to the native size of what it shows,
	/// and its MarkAsChanged schedules a geometry rebuild.
	/// </summary>
	public void MakePixelPerfect() { }
	public void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
	public string spriteName = "";
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
}

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}

public class UIPanel : UIRect
{
	public Vector2 clipOffset;
	/// <summary>
	/// Fixed here: NGUI's GetViewSize works the size out from the panel's clipping region or from
	/// the screen, but this stub returns this field.
	/// </summary>
	public Vector2 viewSize = new Vector2(1280, 720);
	public GameObject cachedGameObject { get { return gameObject; } }
	public Vector2 GetViewSize() { return viewSize; }
	/// <summary>
	/// Empty here: NGUI's Refresh rebuilds the panel's draw calls.
	/// </summary>
	public void Refresh() { }
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// Empty here: NGUI's ResetPosition moves the scrolled content back to its start.
	/// </summary>
	public void ResetPosition() { }
}

// Places its active children in a row (cellWidth apart) or, with maxPerLine, in rows.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool repositionNow;

	public void Reposition()
	{
		repositionNow = false;
		int i = 0;
		for (int c = 0; c < transform.childCount; ++c)
		{
			Transform t = transform.GetChild(c);
			if (!t.gameObject.activeSelf) continue;
			int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
			t.localPosition = new Vector3(x * cellWidth, -y * cellHeight, 0);
			++i;
		}
	}
	void Update() { if (repositionNow) Reposition(); }
}

// UICamera sends OnPress/OnClick to the object under the finger; the tests call them the same way.
public class UIButtonColor : MonoBehaviour
{
	public bool isEnabled = true;
	protected virtual void OnPress(bool isPressed) { }
}

public class UIButton : UIButtonColor
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public virtual void OnClick()
	{
		if (current != null || !isEnabled || !enabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public int group;
	public bool startsActive;
	bool mValue;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mValue : startsActive; }
		set
		{
			if (!mStarted) { startsActive = value; return; }
			if (mValue == value) return;
			if (value && group != 0)
				foreach (UIToggle t in FindObjectsOfType<UIToggle>())
					if (t != this && t.group == group && t.value) t.value = false;
			mValue = value;
			UIToggle previous = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = previous; }
		}
	}

	void Start() { if (!mStarted) { mStarted = true; mValue = startsActive; } }
	void Awake() { Start(); }
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public UIWidget foregroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			// Only value and onChange change here: NGUI also fills or resizes foregroundWidget to
			// show the value, but this stub never touches foregroundWidget.
			mValue = v;
			UIProgressBar previous = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = previous; }
		}
	}
}

public class UISlider : UIProgressBar { }

public class UISpriteAnimation : MonoBehaviour
{
	public int frameIndex;
	public void ResetToBeginning() { frameIndex = 0; }
}

// Tweens advance with the frames (scaled time, or unscaled with ignoreTimeScale), then fire onFinished.
public abstract class UITweener : MonoBehaviour
{
	public static UITweener current;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;
	float delayLeft;
	int direction = 1;

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	public void Play(bool forward)
	{
		direction = forward ? 1 : -1;
		delayLeft = delay;
		enabled = true;
		Update();
	}
	public void ResetToBeginning()
	{
		factor = direction > 0 ? 0f : 1f;
		Sample(factor);
	}
	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delayLeft > 0) { delayLeft -= dt; return; }
		// Linear and played once: NGUI also shapes the factor with the tween's curve and can loop
		// or ping-pong. A 0.5 s tween takes 15 steps of 1/30 s.
		factor = Mathf.Clamp01(factor + direction * (duration > 0 ? dt / duration : 1f));
		Sample(factor);
		if (direction > 0 && factor >= 1f || direction < 0 && factor <= 0f)
		{
			enabled = false;
			UITweener previous = current;
			current = this;
			try { EventDelegate.Execute(onFinished); }
			finally { current = previous; }
		}
	}

	protected abstract void Sample(float f);
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void Sample(float f)
	{
		UIRect r = GetComponent<UIRect>();
		if (r != null) r.alpha = Mathf.Lerp(from, to, f);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

// Plays the tweens of its target (its own object when none is set).
public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		foreach (UITweener t in go.GetComponentsInChildren<UITweener>(true)) { t.ResetToBeginning(); t.Play(forward); }
	}
}

// Moves toward target by the spring's strength each frame; done when it is there.
public class SpringPosition : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;
	public bool worldSpace;
	public bool ignoreTimeScale;

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>() ?? go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		Vector3 cur = worldSpace ? transform.position : transform.localPosition;
		// This is not NGUI's spring formula. Each frame covers strength × dt of the remaining
		// distance, and all of it once that product reaches 1, so strength 10 at 1/30 s covers a
		// third.
		Vector3 next = Vector3.Lerp(cur, target, Mathf.Clamp01(strength * dt));
		if ((next - target).magnitude < 0.01f) { next = target; enabled = false; }
		if (worldSpace) transform.position = next; else transform.localPosition = next;
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();
	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 next = Vector3.Lerp(transform.localPosition, target, Mathf.Clamp01(strength * RealTime.deltaTime));
		bool done = (next - target).magnitude < 0.01f;
		if (done) next = target;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset -= (Vector2)(next - transform.localPosition);
		transform.localPosition = next;
		if (done) { enabled = false; if (onFinished != null) onFinished(); }
	}
}

public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = prefab.transform.localPosition;
			go.transform.localRotation = prefab.transform.localRotation;
			go.transform.localScale = prefab.transform.localScale;
			go.layer = parent.layer;
		}
		return go;
	}
	public static void Destroy(UnityEngine.Object obj)
	{
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		UnityEngine.Object.Destroy(obj);
	}
	public static void MarkParentAsChanged(GameObject go) { }
	public static int RandomRange(int min, int max) { return UnityEngine.Random.Range(min, max + 1); }
}

// A drag: Start remembers the parent; move shifts it; release puts it back on its parent. UICamera's drag
// messages (OnDragStart, OnDrag, OnDragEnd) drive it, and reach it disabled too: a disabled item starts no drag.
// The finger's surface is the object under it, if any.
public class UIDragDropItem : MonoBehaviour
{
	protected Transform mParent;
	public static GameObject hoveredSurface;
	bool mDragging;

	void OnDragStart() { if (mDragging = enabled) OnDragDropStart(); }
	void OnDrag(Vector2 delta) { if (mDragging) OnDragDropMove(delta); }
	void OnDragEnd() { if (mDragging) { mDragging = false; OnDragDropRelease(hoveredSurface); } }

	protected virtual void Start() { mParent = transform.parent; }
	protected virtual void OnDragDropStart() { if (mParent == null) mParent = transform.parent; }
	protected virtual void OnDragDropMove(Vector2 delta) { transform.localPosition += (Vector3)delta; }
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		// The surface is ignored here: NGUI's item moves under a drop container on the surface
		// when there is one. This stub always returns the item to its remembered parent.
		transform.SetParent(mParent, true);
		OnDragDropEnd();
	}
	protected virtual void OnDragDropEnd() { }
}
