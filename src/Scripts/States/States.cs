using UnityEngine;
using System.Collections.Generic;

// The game's state machine: the current state with the popups pushed over it. One instance of each state,
// on one object kept across scenes; the states' settings come from the Resources prefab "States".
public static class States
{
	private static GameObject _holder;
	private static readonly List<BaseState> _stack = new List<BaseState>();

	public static BaseState Current
	{
		get { return _stack.Count > 0 ? _stack[_stack.Count - 1] : null; }
	}

	public static bool IsInited()
	{
		return _holder != null;
	}

	public static bool IsLogEnabled()
	{
		return Debug.isDebugBuild;
	}

	private static GameObject holder
	{
		get
		{
			if (_holder == null)
			{
				_stack.Clear();
				GameObject prefab = Resources.Load("States", typeof(GameObject)) as GameObject;
				_holder = prefab != null ? Object.Instantiate(prefab) as GameObject : new GameObject();
				_holder.name = "States";
				Object.DontDestroyOnLoad(_holder);
			}
			return _holder;
		}
	}

	public static T State<T>() where T : BaseState
	{
		T state = holder.GetComponent<T>();
		return state != null ? state : holder.AddComponent<T>();
	}

	public static void Change<T>() where T : BaseState
	{
		Change(State<T>(), false);
	}

	public static void Change<T>(bool reload) where T : BaseState
	{
		Change(State<T>(), reload);
	}

	public static void Change(BaseState state)
	{
		Change(state, false);
	}

	// Leaves the whole stack and enters the state; a state of another scene (or a reload) goes through
	// its loading state, which comes back here once the scene is loaded.
	private static void Change(BaseState state, bool reload)
	{
		if (IsLogEnabled())
			Debug.Log("[States] Change to " + state.GetType().Name);

		LoadSceneState from = Current as LoadSceneState;
		while (_stack.Count > 0)
		{
			exit();
		}

		bool arriving = from != null && from.stateToLoad == state;
		bool needsLoading = !string.IsNullOrEmpty(state.stateScene) && (reload || state.stateScene != Application.loadedLevelName);
		if (needsLoading && !arriving)
		{
			LoadSceneState loader = state.needCustomLoading ? (LoadSceneState)State<BattleLoadingState>() : State<SimpleLoadingState>();
			loader.stateToLoad = state;
			state.loader = loader;
			enter(loader);
			return;
		}
		if (!arriving)
		{
			state.loader = null;
		}
		enter(state);
	}

	public static void Push<T>() where T : BaseState
	{
		Push(State<T>());
	}

	public static void Push(BaseState state)
	{
		if (IsLogEnabled())
			Debug.Log("[States] Push " + state.GetType().Name);

		BaseState below = Current;
		if (below != null)
		{
			below.OnPaused();
		}
		enter(state);
	}

	public static void Pop()
	{
		BaseState top = Current;
		if (top == null)
		{
			return;
		}
		if (IsLogEnabled())
			Debug.Log("[States] Pop " + top.GetType().Name);

		exit();
		if (Current != null)
		{
			Current.OnResume();
		}
	}

	// The top state leaves while it is still the current one.
	private static void exit()
	{
		BaseState top = Current;
		try
		{
			top.OnExit();
		}
		finally
		{
			_stack.Remove(top);
		}
	}

	private static void enter(BaseState state)
	{
		_stack.Add(state);
		state.OnEnter();
		if (Current == state)
		{
			state.OnEntered();
		}
	}
}
