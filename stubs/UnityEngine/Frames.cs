// The frame driver of the Unity stand-in (not a Unity API): the Player and the tests call Frames.Run to
// advance time and run the life cycle (Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame,
// Destroy, LoadLevel) the way the Unity player does each frame. Frames.Reset empties the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Frames
	{
		public const float DefaultDelta = 1f / 30f;
		public static int frameCount { get; private set; }
		// Scenes are not in the repository: whoever runs the game may say what a scene holds, made when it loads.
		public static readonly Dictionary<string, Action> SceneContents = new Dictionary<string, Action>();
		// Errors and exceptions logged through Debug (what Unity's console would show in red).
		public static readonly List<string> Errors = new List<string>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> endOfFrame = new List<Coroutine>();
		static float fixedAccumulator;
		internal static string pendingLevel;
		// Answers of outside services (a store), delivered at the start of the next frame.
		internal static readonly List<Action> later = new List<Action>();
		internal static readonly List<string> additive = new List<string>();
		internal static bool inFixed;

		public static void Run(int count) { for (int i = 0; i < count; ++i) Step(DefaultDelta); }
		public static void RunSeconds(float seconds) { Run(Mathf.CeilToInt(seconds / DefaultDelta)); }

		public static void Step(float unscaledDelta)
		{
			// What was asked between frames belongs to the end of the frame before.
			endFrame();
			frameCount++;
			Time.advance(unscaledDelta);
			foreach (Action answer in later.ToArray()) { later.Remove(answer); answer(); }
			foreach (MonoBehaviour b in live())
				if (!b.started && running(b)) { b.started = true; Lifecycle.call(b, "Start", null); }
			fixedAccumulator += Time.deltaTime;
			inFixed = true;
			// Unity caps a frame's time with Time.maximumDeltaTime, but nothing caps the steps
			// here. A long frame runs FixedUpdate as often as fixedDeltaTime fits into it, about
			// 25 times for a 0.5 s step.
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.timeScale > 0)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				foreach (MonoBehaviour b in live()) if (b.started && running(b)) Lifecycle.call(b, "FixedUpdate", null);
			}
			inFixed = false;
			foreach (MonoBehaviour b in live()) if (b.started && running(b)) Lifecycle.call(b, "Update", null);
			foreach (MonoBehaviour b in live())
				foreach (Coroutine co in b.coroutines.ToArray())
					if (!co.done && ready(co)) step(co, true);
			foreach (MonoBehaviour b in live()) if (b.started && running(b)) Lifecycle.call(b, "LateUpdate", null);
			// OnGUI is called once a frame here. Unity calls OnGUI at least twice a frame (once
			// for layout and once to repaint) and again for each input event.
			foreach (MonoBehaviour b in live()) if (b.started && running(b)) Lifecycle.call(b, "OnGUI", null);
			foreach (Coroutine co in endOfFrame.ToArray()) { endOfFrame.Remove(co); co.waitingFor = null; step(co, true); }
			endFrame();
		}

		static void endFrame()
		{
			foreach (var pair in toDestroy.ToArray())
				if (pair.Value <= Time.time) { toDestroy.Remove(pair); pair.Key.destroyNow(); }
			if (pendingLevel != null) loadLevel();
			foreach (string level in additive.ToArray()) { additive.Remove(level); make(level); }
		}

		static void make(string level)
		{
			Action contents;
			if (SceneContents.TryGetValue(level, out contents)) contents();
		}

		// The player opens its first scene: the objects made next belong to it.
		public static void OpenScene(string name) { Application.loadedLevelName = name; }

		// Empties the scene (objects kept by DontDestroyOnLoad stay, as across a scene change) and sets time
		// back: a fresh start for the next test.
		public static void Reset()
		{
			foreach (var pair in toDestroy.ToArray()) pair.Key.destroyNow();
			toDestroy.Clear(); endOfFrame.Clear();
			pendingLevel = null; additive.Clear(); later.Clear(); fixedAccumulator = 0;
			foreach (GameObject go in GameObject.scene.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad) go.destroyNow();
			Errors.Clear();
			SceneContents.Clear();
			Time.reset();
			Application.loadedLevelName = "";
		}

		static void loadLevel()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in GameObject.scene.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad) go.destroyNow();
			Application.loadedLevelName = level;
			Debug.Log("Scene loaded: " + level);
			make(level);
		}

		static IEnumerable<MonoBehaviour> live()
		{
			return GameObject.scene.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>();
		}
		static bool running(MonoBehaviour b) { return !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy; }

		internal static void destroyLater(Object obj, float at) { toDestroy.Add(new KeyValuePair<Object, float>(obj, at)); }

		static bool ready(Coroutine co)
		{
			object w = co.waitingFor;
			if (w == null || w is WaitForEndOfFrame) return false;
			if (w is FrameWait) return frameCount > ((FrameWait)w).frame;
			if (w is TimeWait) return Time.time >= ((TimeWait)w).at;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		class FrameWait { public int frame; }
		class TimeWait { public float at; }

		internal static void step(Coroutine co, bool resumed)
		{
			MonoBehaviour owner = co.owner;
			while (!co.done)
			{
				if (owner.destroyed || !owner.gameObject.activeInHierarchy) { finish(co); return; }
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); finish(co); return; }
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) co.waitingFor = new TimeWait { at = Time.time + ((WaitForSeconds)y).seconds };
				else if (y is WaitForEndOfFrame) { co.waitingFor = y; endOfFrame.Add(co); }
				else if (y is Coroutine || y is WWW) co.waitingFor = y;
				else co.waitingFor = new FrameWait { frame = frameCount };
				return;
			}
		}

		static void finish(Coroutine co)
		{
			co.done = true;
			co.owner.coroutines.Remove(co);
			endOfFrame.Remove(co);
		}
	}

	static class Lifecycle
	{
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (cache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			cache[key] = m;
			return m;
		}

		// Calls a message method the way Unity does: any visibility, an exception is logged and the frame goes on.
		internal static void call(Component c, string method, object arg)
		{
			MethodInfo m = find(c.GetType(), method);
			if (m == null) return;
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
				// Any message that returns an IEnumerator is started as a coroutine here. Unity
				// does that only for Start and a few event messages, and refuses it for Update,
				// LateUpdate, FixedUpdate and OnGUI.
				if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		internal static void wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			call(b, "Awake", null);
			if (b.enabled && !b.destroyed) call(b, "OnEnable", null);
		}

		internal static void activeChanged(GameObject go, bool now) { visit(go, now, true); }
		static void visit(GameObject go, bool now, bool root)
		{
			if (!root && !go.activeSelf) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				if (now) { if (!b.awoken) wake(b); else if (b.enabled) call(b, "OnEnable", null); }
				else if (b.awoken)
				{
					if (b.enabled) call(b, "OnDisable", null);
					b.StopAllCoroutines();
				}
			}
			foreach (Transform t in go.transform.children.ToArray()) visit(t.gameObject, now, false);
		}

		internal static void destroyed(Component c, bool active)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken)
			{
				if (active && b.enabled) call(b, "OnDisable", null);
				call(b, "OnDestroy", null);
				b.StopAllCoroutines();
			}
			c.destroyed = true;
		}
	}

	static class Cloner
	{
		sealed class Skip { }
		static readonly object skip = new Skip();

		internal static Object clone(Object original, bool wakeUp = true)
		{
			Object result;
			if (original is GameObject || original is Component)
			{
				GameObject src = original as GameObject ?? ((Component)original).gameObject;
				var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				GameObject copy = tree(src, map, null);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform)) copyFields(pair.Key, pair.Value, map);
				copy.name = src.name + "(Clone)";
				result = (Object)map[original];
			}
			else
			{
				result = (Object)Activator.CreateInstance(original.GetType(), true);
				copyFields(original, result, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
				result.name = original.name + "(Clone)";
			}
			if (wakeUp) wake(result);
			return result;
		}

		internal static void wake(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null && go.activeInHierarchy) Lifecycle.activeChanged(go, true);
		}

		static GameObject tree(GameObject src, Dictionary<object, object> map, Transform parent)
		{
			var go = new GameObject(src.name, parent != null && parent.gameObject.isAsset);
			map[src] = go;
			go.tag = src.tag; go.layer = src.layer;
			typeof(GameObject).GetField("_activeSelf", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(go, src.activeSelf);
			Transform t = go.transform, st = src.transform;
			map[st] = t;
			if (parent != null) { parent.children.Add(t); typeof(Transform).GetField("_parent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(t, parent); }
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				if (c is Behaviour) ((Behaviour)n)._enabled = ((Behaviour)c)._enabled;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.children) tree(child.gameObject, map, t);
			return go;
		}

		// Unity's serializer leaves no serialized field of a script empty: a list or array is empty, a string is "",
		// a serializable class is a new instance.
		internal static void defaults(object target, int depth = 0)
		{
			// Filling stops after eight levels of nesting here, where Unity's serializer stops at
			// ten.
			if (depth > 7) return;
			foreach (FieldInfo f in fields(target.GetType()))
			{
				if (f.GetValue(target) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(target, "");
				else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
				else if (!typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && serializable(t) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					object v = Activator.CreateInstance(t);
					f.SetValue(target, v);
					defaults(v, depth + 1);
				}
			}
		}

		internal static bool serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		internal static IEnumerable<FieldInfo> fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && !(t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine"); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (serialized(f)) yield return f;
		}

		static void copyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
		{
			foreach (FieldInfo f in fields(src.GetType()))
			{
				object v = value(f.GetValue(src), f.FieldType, map, depth);
				if (v != skip) f.SetValue(dst, v);
			}
		}

		static object value(object v, Type type, Dictionary<object, object> map, int depth)
		{
			if ((object)v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			// Past eight levels, a nested value is left out. In an array or list it becomes null,
			// and a field keeps the value its new instance was built with.
			if (depth > 7) return skip;
			if (t.IsArray)
			{
				var a = (Array)v;
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; ++i) { object e = value(a.GetValue(i), t.GetElementType(), map, depth + 1); r.SetValue(e == skip ? null : e, i); }
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) { object c = value(e, t.GetGenericArguments()[0], map, depth + 1); list.Add(c == skip ? null : c); }
				return list;
			}
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (!serializable(t) || typeof(Delegate).IsAssignableFrom(t)) return skip;
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			// Registering the copy keeps shared and cyclic references shared in the clone. Unity's
			// serializer instead gives each field that holds a plain serializable object its own
			// copy, and it does not keep cycles.
			map[v] = copy;
			copyFields(v, copy, map, depth + 1);
			return copy;
		}

		// A class marked [Serializable], or derived from one (PlayMaker serializes its actions that way).
		static bool serializable(Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType) if (t.IsDefined(typeof(SerializableAttribute), false)) return true;
			return false;
		}
	}
}
