// Stand-in for PlayMaker (the FSM plug-in): states holding action lists, transitions by event name
// (FINISHED when every action of the state has called Finish), named variables, Fsm.Event that switches
// once the running action returns (IsSwitchingState is true meanwhile), and OnUpdate/OnFixedUpdate for the
// active state's actions each frame. FSM graphs are prefab data; the tests build the graphs they need.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// The category string is dropped in this stub, while PlayMaker's attribute keeps it as its
	/// Category, which the editor uses to group actions.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute { public ActionCategoryAttribute(string category) { } }

	[Serializable] public abstract class NamedVariable { public string Name; }
	[Serializable] public class FsmGameObject : NamedVariable { public GameObject Value; }
	[Serializable] public class FsmVector2 : NamedVariable { public Vector2 Value; }
	[Serializable] public class FsmObject : NamedVariable { public UnityEngine.Object Value; }

	[Serializable]
	public class FsmVariables
	{
		public List<NamedVariable> variables = new List<NamedVariable>();
		T find<T>(string name) where T : NamedVariable, new()
		{
			T v = variables.OfType<T>().FirstOrDefault(x => x.Name == name);
			if (v == null) { v = new T { Name = name }; variables.Add(v); }
			return v;
		}
		public FsmObject FindFsmObject(string name) { return find<FsmObject>(name); }
		public FsmGameObject GetFsmGameObject(string name) { return find<FsmGameObject>(name); }
		public FsmVector2 GetFsmVector2(string name) { return find<FsmVector2>(name); }
	}

	public class FsmLog
	{
		public static bool LoggingEnabled;
		public void Log(string text) { if (LoggingEnabled) Debug.Log(text); }
	}

	[Serializable]
	public class FsmTransition
	{
		public string EventName;
		public string ToState;
	}

	[Serializable]
	public class FsmState
	{
		public string Name;
		public FsmStateAction[] Actions = new FsmStateAction[0];
		public List<FsmTransition> Transitions = new List<FsmTransition>();
		public FsmState(string name, params FsmStateAction[] actions) { Name = name; Actions = actions; }
		public FsmState On(string eventName, string toState) { Transitions.Add(new FsmTransition { EventName = eventName, ToState = toState }); return this; }
		internal string target(string eventName) { return Transitions.Where(t => t.EventName == eventName).Select(t => t.ToState).FirstOrDefault(); }
	}

	[Serializable]
	public class FsmStateAction
	{
		public Fsm Fsm { get; internal set; }
		public bool Finished { get; private set; }
		internal void reset() { Finished = false; }
		public virtual void OnEnter() { }
		public virtual void OnExit() { }
		public virtual void OnUpdate() { }
		public virtual void OnFixedUpdate() { }
		public void Finish()
		{
			Finished = true;
			if (Fsm.ActiveState != null && Fsm.ActiveState.Actions.All(a => a.Finished)) Fsm.Event("FINISHED");
		}
	}

	[Serializable]
	public class Fsm
	{
		public string Name = "FSM";
		public List<FsmState> States = new List<FsmState>();
		public List<FsmTransition> GlobalTransitions = new List<FsmTransition>();
		public string StartState;
		public FsmVariables Variables = new FsmVariables();
		[NonSerialized] public FsmLog MyLog = new FsmLog();
		public GameObject GameObject { get; internal set; }
		public FsmState ActiveState { get; private set; }
		public string ActiveStateName { get { return ActiveState == null ? null : ActiveState.Name; } }
		FsmState pending;
		int busy;

		public bool IsSwitchingState { get { return pending != null; } }
		public FsmVector2 GetFsmVector2(string name) { return Variables.GetFsmVector2(name); }
		public FsmState GetState(string name) { return States.FirstOrDefault(s => s.Name == name); }

		public void AddState(FsmState state)
		{
			States.Add(state);
			foreach (FsmStateAction a in state.Actions) a.Fsm = this;
		}

		// The first event that finds a transition wins; later ones wait for the switch to be over.
		public void Event(string eventName)
		{
			if (pending != null) return;
			string target = ActiveState == null ? null : ActiveState.target(eventName);
			if (target == null) target = GlobalTransitions.Where(t => t.EventName == eventName).Select(t => t.ToState).FirstOrDefault();
			FsmState to = target == null ? null : GetState(target);
			if (to == null) return;
			pending = to;
			if (busy == 0) switchStates();
		}

		internal void Start()
		{
			if (ActiveState == null && StartState != null) { pending = GetState(StartState); switchStates(); }
		}

		// PlayMaker stops a graph that switches endlessly within one call.
		const int MaxLoops = 1000;

		void switchStates()
		{
			int loops = 0;
			while (pending != null)
			{
				if (++loops > MaxLoops)
				{
					Debug.LogError("Fsm " + Name + ": loop count exceeded at " + pending.Name);
					pending = null;
					return;
				}
				busy++;
				if (ActiveState != null) foreach (FsmStateAction a in ActiveState.Actions) a.OnExit();
				ActiveState = pending;
				pending = null;
				foreach (FsmStateAction a in ActiveState.Actions) { a.Fsm = this; a.reset(); }
				foreach (FsmStateAction a in ActiveState.Actions)
				{
					a.OnEnter();
					if (pending != null) break;
				}
				busy--;
			}
		}

		internal void run(Action<FsmStateAction> step)
		{
			if (ActiveState == null) return;
			busy++;
			FsmState state = ActiveState;
			foreach (FsmStateAction a in state.Actions)
			{
				if (!a.Finished) step(a);
				if (pending != null || ActiveState != state) break;
			}
			busy--;
			if (busy == 0) switchStates();
		}
	}
}

// The component that runs an Fsm on its GameObject.
public class PlayMakerFSM : MonoBehaviour
{
	[SerializeField] HutongGames.PlayMaker.Fsm fsm = new HutongGames.PlayMaker.Fsm();
	public HutongGames.PlayMaker.Fsm Fsm { get { fsm.GameObject = gameObject; return fsm; } set { fsm = value; } }
	public HutongGames.PlayMaker.FsmVariables FsmVariables { get { return Fsm.Variables; } }
	public void SendEvent(string eventName) { Fsm.Event(eventName); }
	void Start() { Fsm.Start(); }
	void Update() { Fsm.run(a => a.OnUpdate()); }
	void FixedUpdate() { Fsm.run(a => a.OnFixedUpdate()); }
}
