// Stand-in for the Unity engine's UnityEvent, UnityEvent<T0> and UnityAction: listeners added in code, and
// persistent calls (what the editor wires: an object and a method name) that Instantiate points at the clones.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public sealed class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;
		public bool hasArgument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> persistentCalls = new List<PersistentCall>();

		// The editor's wiring: target.methodName() on Invoke, with argument when one is given, else with the
		// event's own argument when the method takes one. A property's setter is named "set_Name".
		public void AddPersistentListener(Object target, string methodName)
		{
			Calls.Add(new PersistentCall { target = target, methodName = methodName });
		}

		public void AddPersistentListener(Object target, string methodName, object argument)
		{
			Calls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });
		}

		List<PersistentCall> Calls
		{
			get { return persistentCalls ?? (persistentCalls = new List<PersistentCall>()); }
		}

		protected void InvokePersistent(object[] eventArgs)
		{
			foreach (PersistentCall call in Calls.ToArray())
			{
				if (call.target == null)
				{
					continue;
				}
				object[] args = call.hasArgument ? new[] { call.argument } : eventArgs;
				// The method is found by name and parameter count alone, taking the first match
				// from the target's type up through its base types. With no match, it falls back
				// to a parameterless method and drops the argument. Unity instead resolves a
				// persistent call by the parameter types saved with it.
				MethodInfo method = FindMethod(call.target.GetType(), call.methodName, args.Length);
				if (method == null)
				{
					args = new object[0];
					method = FindMethod(call.target.GetType(), call.methodName, 0);
				}
				if (method == null)
				{
					Debug.LogError("UnityEvent: no method " + call.methodName + " on " + call.target);
					continue;
				}
				try
				{
					method.Invoke(call.target, args);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

		static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == parameters)
					{
						return m;
					}
				}
			}
			return null;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] List<UnityAction> calls;

		public void AddListener(UnityAction call)
		{
			(calls ?? (calls = new List<UnityAction>())).Add(call);
		}

		public void Invoke()
		{
			InvokePersistent(new object[0]);
			if (calls != null)
			{
				foreach (UnityAction call in calls.ToArray())
				{
					call();
				}
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] List<UnityAction<T0>> calls;

		public void AddListener(UnityAction<T0> call)
		{
			(calls ?? (calls = new List<UnityAction<T0>>())).Add(call);
		}

		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
			if (calls != null)
			{
				foreach (UnityAction<T0> call in calls.ToArray())
				{
					call(arg0);
				}
			}
		}
	}
}
