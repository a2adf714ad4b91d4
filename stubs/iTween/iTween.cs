// Stand-in for iTween (the tween plug-in): a small working tween. ValueTo calls its "onupdate" method with
// the value interpolated from "from" to "to" over "time", MoveTo moves the transform to "position"; both
// then call "oncomplete". Stop and StopByName end them.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInOutExpo }

	Hashtable args;
	bool isValue;
	float elapsed, duration;
	Vector3 startPosition;
	public string tweenName;

	public static void ValueTo(GameObject target, Hashtable args) { start(target, args, true); }
	public static void MoveTo(GameObject target, Hashtable args) { start(target, args, false); }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.finish(false);
	}
	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween t in target.GetComponents<iTween>()) if (t.tweenName == name) t.finish(false);
	}

	static void start(GameObject target, Hashtable args, bool value)
	{
		iTween t = target.AddComponent<iTween>();
		t.args = args;
		t.isValue = value;
		t.tweenName = args["name"] as string;
		t.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.startPosition = target.transform.position;
	}

	bool unscaled { get { return args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"]; } }

	void Update()
	{
		if (args == null) return;
		elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		float f = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
		if (isValue)
		{
			float from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]);
			send("onupdate", "onupdatetarget", from + (to - from) * f);
		}
		else transform.position = Vector3.Lerp(startPosition, (Vector3)args["position"], f);
		if (f >= 1f) finish(true);
	}

	void finish(bool completed)
	{
		Hashtable a = args;
		args = null;
		Destroy(this);
		if (completed && a != null)
		{
			args = a;
			send("oncomplete", "oncompletetarget", a["oncompleteparams"]);
			args = null;
		}
	}

	// Calls the named method on the target (this object by default), converting a number to its parameter type.
	void send(string key, string targetKey, object value)
	{
		string method = args[key] as string;
		if (method == null) return;
		GameObject target = args[targetKey] as GameObject ?? gameObject;
		foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) continue;
			ParameterInfo[] ps = m.GetParameters();
			object arg = ps.Length == 0 ? null : value is float && ps[0].ParameterType == typeof(int) ? Mathf.RoundToInt((float)value) : value;
			m.Invoke(b, ps.Length == 0 ? null : new[] { arg });
		}
	}
}
