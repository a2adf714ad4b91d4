using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Builds the objects a scene holds for a job, the way the editor wires them: the component asked for and, for
// each of its scene references still empty, a child named after the field with that component (a bare
// object for a GameObject or Transform), a few levels down, each with an Animator for its clips; then it
// activates the whole, as a loaded scene.
public static class Scene
{
	/// <summary>
	/// Fields of these kinds are never filled with a built child and stay null.
	/// </summary>
	static readonly Type[] notInScene = { typeof(BaseState), typeof(BaseUnit), typeof(Turret), typeof(Trap), typeof(AIController) };

	public static T make<T>(string name = null) where T : Component
	{
		return make<T>(null, name ?? typeof(T).Name);
	}

	public static T make<T>(GameObject parent, string name) where T : Component
	{
		return make<T>(parent, name, true);
	}

	// Built, then set up as the editor left it, then activated.
	public static T make<T>(GameObject parent, string name, Action<T> setup) where T : Component
	{
		T component = make<T>(parent, name, false);
		setup(component);
		component.gameObject.SetActive(true);
		return component;
	}

	static T make<T>(GameObject parent, string name, bool activate) where T : Component
	{
		var go = new GameObject(name);
		// Kept inactive while components are added and wired, so none wakes before its fields are
		// set.
		go.SetActive(false);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		T component = go.AddComponent<T>();
		go.AddComponent<Animator>();
		wire(component, 0, new List<Type> { typeof(T) });
		go.SetActive(activate);
		return component;
	}

	static void wire(Component component, int depth, List<Type> path)
	{
		// The root is wired at depth 0, so children are built at most four levels down.
		if (depth > 3)
		{
			return;
		}
		// Fields come only from classes in Global's assembly, walking up the base types until a
		// class outside it.
		for (Type t = component.GetType(); t != null && t.Assembly == typeof(Global).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
				// Only fields the inspector would serialize, and only those still null.
				if (!serialized || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), false) || f.GetValue(component) != null)
				{
					continue;
				}
				object child = make(component.gameObject, f.Name, f.FieldType, depth, path);
				if (child != null)
				{
					f.SetValue(component, child);
				}
			}
		}
	}

	// One more component of the scene's object (built inactive), wired the same way.
	public static T add<T>(GameObject go) where T : Component
	{
		T component = go.GetComponent<T>() ?? go.AddComponent<T>();
		wire(component, 0, new List<Type> { typeof(T) });
		return component;
	}

	// A list field of the scene: count children built the same way.
	public static List<T> many<T>(Component parent, string name, int count) where T : Component
	{
		var list = new List<T>();
		for (int i = 0; i < count; ++i)
		{
			list.Add(typeof(T) == typeof(Transform) ? (T)(Component)new GameObject(name + i).transform : make<T>(parent.gameObject, name + i));
			list[i].transform.parent = parent.transform;
		}
		return list;
	}

	// A prefab: built the same way, kept out of the scene (it never wakes), as Resources or a prefab field holds it.
	public static T prefab<T>(string name, Action<T> setup = null, string path = null) where T : Component
	{
		T component = make<T>(null, name, false);
		if (setup != null)
		{
			setup(component);
		}
		// The instance ID keeps two prefabs of one name at different paths.
		Resources.Register(path ?? "test-prefabs/" + name + component.GetInstanceID(), component.gameObject);
		component.gameObject.SetActive(true);
		return component;
	}

	static object make(GameObject parent, string name, Type type, int depth, List<Type> path)
	{
		// Transform is handled apart, as every GameObject already has one; abstract types cannot
		// be added.
		bool component = typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform);
		// A type already among the ancestors is not built again, so a field of its own kind ends
		// the recursion.
		if (type != typeof(GameObject) && type != typeof(Transform) && !component || path.Contains(type) || Array.Exists(notInScene, n => n.IsAssignableFrom(type)))
		{
			return null;
		}
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		if (type == typeof(GameObject))
		{
			return go;
		}
		if (type == typeof(Transform))
		{
			return go.transform;
		}
		Component c = go.AddComponent(type);
		if (c is MonoBehaviour)
		{
			go.AddComponent<Animator>();
		}
		path.Add(type);
		wire(c, depth + 1, path);
		// Removed on the way back, so only ancestors block a type and siblings of one kind are
		// each built.
		path.Remove(type);
		return c;
	}
}
