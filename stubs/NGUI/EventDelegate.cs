// Stand-in for NGUI's EventDelegate: a call to run on an event, made from a Callback or from a
// target and a method name (found by reflection, with parameters the caller fills in).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// One entry of an event list (UIButton.onClick, UITweener.onFinished...).
/// </summary>
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>
	/// One argument of a method called by name; obj is passed to it.
	/// </summary>
	public class Parameter
	{
		public object obj;
		public Type expectedType = typeof(void);
	}

	object m_oTarget;
	string m_sMethodName;
	Callback m_cCallback;
	MethodInfo m_cMethod;
	Parameter[] m_cParameters;

	public EventDelegate(Callback call)
	{
		m_cCallback = call;
		m_oTarget = call != null ? call.Target : null;
		m_sMethodName = call != null ? call.Method.Name : null;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		m_oTarget = target;
		m_sMethodName = methodName;
	}

	/// <summary>
	/// The arguments of the named method, one per parameter it declares.
	/// </summary>
	public Parameter[] parameters
	{
		get
		{
			if (m_cParameters == null)
			{
				MethodInfo method = FindMethod();
				ParameterInfo[] infos = method != null ? method.GetParameters() : new ParameterInfo[0];
				m_cParameters = new Parameter[infos.Length];
				for (int i = 0; i < infos.Length; i++)
				{
					m_cParameters[i] = new Parameter { expectedType = infos[i].ParameterType };
				}
			}
			return m_cParameters;
		}
	}

	MethodInfo FindMethod()
	{
		if (m_cMethod == null && m_oTarget != null && !string.IsNullOrEmpty(m_sMethodName))
		{
			for (Type t = m_oTarget.GetType(); t != null && m_cMethod == null; t = t.BaseType)
			{
				m_cMethod = t.GetMethod(m_sMethodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
					| BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			}
		}
		return m_cMethod;
	}

	/// <summary>
	/// Runs the call; false when its target is gone or has no such method.
	/// </summary>
	public bool Execute()
	{
		if (m_oTarget is UnityEngine.Object o && o == null)
		{
			return false;
		}
		if (m_cCallback != null)
		{
			m_cCallback();
			return true;
		}
		if (m_oTarget == null)
		{
			return false;
		}
		MethodInfo method = FindMethod();
		if (method == null)
		{
			Debug.LogError("EventDelegate: no method " + m_sMethodName + " on " + m_oTarget);
			return false;
		}
		Parameter[] pars = parameters;
		object[] args = new object[pars.Length];
		for (int i = 0; i < pars.Length; i++)
		{
			Type type = pars[i].expectedType;
			args[i] = pars[i].obj ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
		}
		try
		{
			method.Invoke(method.IsStatic ? null : m_oTarget, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj is Callback cb)
		{
			obj = new EventDelegate(cb);
		}
		EventDelegate other = obj as EventDelegate;
		if (other == null)
		{
			return false;
		}
		if (m_cCallback != null && other.m_cCallback != null)
		{
			return m_cCallback.Equals(other.m_cCallback);
		}
		return ReferenceEquals(m_oTarget, other.m_oTarget) && m_sMethodName == other.m_sMethodName;
	}

	public override int GetHashCode()
	{
		return (m_oTarget != null ? m_oTarget.GetHashCode() : 0) ^ (m_sMethodName != null ? m_sMethodName.GetHashCode() : 0);
	}

	/// <summary>
	/// Runs every entry in order; an entry may change the list while it runs.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null)
			{
				list.RemoveAt(i);
				continue;
			}
			del.Execute();
			if (i < list.Count && list[i] != del)
			{
				continue;
			}
			i++;
		}
	}

	/// <summary>
	/// Replaces the list's entries with the callback.
	/// </summary>
	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list != null)
		{
			list.Clear();
			list.Add(new EventDelegate(callback));
		}
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list != null)
		{
			list.Clear();
			list.Add(del);
		}
	}

	/// <summary>
	/// Adds the callback unless an equal entry is already in the list.
	/// </summary>
	public static void Add(List<EventDelegate> list, Callback callback)
	{
		Add(list, new EventDelegate(callback));
	}

	public static void Add(List<EventDelegate> list, EventDelegate del)
	{
		if (list != null && !list.Contains(del))
		{
			list.Add(del);
		}
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		return list != null && list.Remove(new EventDelegate(callback));
	}
}
