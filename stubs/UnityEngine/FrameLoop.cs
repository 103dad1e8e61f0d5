// Stands in for Unity's player loop. The start (the host program) calls it: Step() runs one frame,
// RunFrames(n) runs n. Order per frame as in Unity: input (touches), scene loads, Start, FixedUpdate steps (then
// new contacts, then WaitForFixedUpdate), Update, coroutines (null, WaitForSeconds, AsyncOperation), LateUpdate,
// WaitForEndOfFrame, then Destroy. Messages are found by name; an exception in one is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The frame loop the start runs.</summary>
	public static class FrameLoop
	{
		internal enum eWAIT { FRAME, SECONDS, FIXED, END, CHILD, ASYNC }

		internal static readonly List<GameObject> s_lGameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_lBehaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_lCoroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_lDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<(string, bool, AsyncOperation)> s_lLoads = new List<(string, bool, AsyncOperation)>();

		internal static float s_fTime;
		internal static int s_iFrame;
		internal static bool s_bInFixed;
		internal static float s_fFixedDeltaTime = 0.02f;
		internal static string s_sScene = "";
		internal static bool s_bQuitRequested;
		static float s_fFixedAccum;
		static int s_iPass;

		/// <summary>Game seconds per frame (default 1/60).</summary>
		public static float DeltaTime { get; set; } = 1f / 60f;

		/// <summary>Raised when a scene load completes (after a single load the old scene's objects are gone); the start may create the scene's objects here.</summary>
		public static event Action<string> SceneLoaded;

		/// <summary>True once the game asked to quit (Application.Quit); OnApplicationQuit has then been sent.</summary>
		public static bool HasQuit { get; private set; }

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Step();
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			s_iFrame++;
			s_fTime += DeltaTime;
			Input.NextFrame();
			foreach (var (sName, bAdditive, op) in s_lLoads.ToArray())
			{
				s_lLoads.RemoveAt(0);
				CompleteLoad(sName, bAdditive, op);
			}

			int n = s_lBehaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour mb = s_lBehaviours[i];
				if (mb.m_bStarted || !mb.m_bAwoken || mb.m_bDestroyed || !mb.isActiveAndEnabled) continue;
				mb.m_bStarted = true;
				if (Call(mb, mb.m_oMessages.m_miStart) is IEnumerator e) StartCoroutine(mb, e, null);
			}

			s_fFixedAccum += DeltaTime;
			while (s_fFixedAccum >= s_fFixedDeltaTime - 1e-6f)
			{
				s_fFixedAccum -= s_fFixedDeltaTime;
				s_bInFixed = true;
				Dispatch(m => m.m_miFixedUpdate);
				Contacts.Step();
				ResumeCoroutines(eWAIT.FIXED);
				s_bInFixed = false;
			}
			Dispatch(m => m.m_miUpdate);
			ResumeCoroutines(eWAIT.FRAME);
			Dispatch(m => m.m_miLateUpdate);
			ResumeCoroutines(eWAIT.END);

			for (int i = 0; i < s_lDestroy.Count;)
			{
				if (s_lDestroy[i].Value > s_fTime) { i++; continue; }
				Object o = s_lDestroy[i].Key;
				s_lDestroy.RemoveAt(i);
				DestroyNow(o);
			}
			s_lBehaviours.RemoveAll(mb => mb.m_bDestroyed);
			s_lCoroutines.RemoveAll(c => c.m_bDone);
			if (s_bQuitRequested && !HasQuit) Quit();
		}

		/// <summary>Sends OnApplicationQuit to every active script.</summary>
		public static void Quit()
		{
			HasQuit = true;
			foreach (MonoBehaviour mb in s_lBehaviours.ToArray())
			{
				if (!mb.m_bDestroyed && mb.gameObject.m_bActive) Call(mb, mb.m_oMessages.m_miOnApplicationQuit);
			}
		}

		/// <summary>For tests: destroys every object (with OnDisable/OnDestroy) and sets time, frames and scene back to the start.</summary>
		public static void Reset()
		{
			foreach (GameObject o in s_lGameObjects.ToArray()) if (o.m_cTransform.m_cParent == null) DestroyNow(o);
			s_lGameObjects.Clear();
			s_lBehaviours.Clear();
			s_lCoroutines.Clear();
			s_lDestroy.Clear();
			s_lLoads.Clear();
			Input.Reset();
			s_fTime = 0f;
			s_iFrame = 0;
			s_fFixedAccum = 0f;
			s_sScene = "";
			s_bQuitRequested = false;
			HasQuit = false;
		}

		// ---------------- scenes ----------------

		internal static AsyncOperation LoadScene(string sName, bool bAdditive)
		{
			var op = new AsyncOperation();
			s_lLoads.Add((sName, bAdditive, op));
			return op;
		}

		/// <summary>No scene files exist: a single load destroys what is not kept and becomes the active scene; nothing is added.</summary>
		static void CompleteLoad(string sName, bool bAdditive, AsyncOperation op)
		{
			if (!bAdditive)
			{
				foreach (GameObject o in s_lGameObjects.ToArray())
				{
					if (o.m_cTransform.m_cParent == null && !o.m_bDontDestroy) DestroyNow(o);
				}
				s_sScene = sName;
			}
			SceneLoaded?.Invoke(sName);
			op.m_bDone = true;
		}

		// ---------------- lifecycle ----------------

		/// <summary>The message methods of one script class, found by name as Unity does.</summary>
		internal sealed class CMessages
		{
			static readonly Dictionary<Type, CMessages> s_dCache = new Dictionary<Type, CMessages>();

			internal MethodInfo m_miAwake, m_miOnEnable, m_miStart, m_miUpdate, m_miLateUpdate, m_miFixedUpdate;
			internal MethodInfo m_miOnDisable, m_miOnDestroy, m_miOnApplicationQuit;

			internal static CMessages Get(Type t)
			{
				lock (s_dCache)
				{
					if (s_dCache.TryGetValue(t, out CMessages m)) return m;
					m = new CMessages
					{
						m_miAwake = Find(t, "Awake"), m_miOnEnable = Find(t, "OnEnable"), m_miStart = Find(t, "Start"),
						m_miUpdate = Find(t, "Update"), m_miLateUpdate = Find(t, "LateUpdate"), m_miFixedUpdate = Find(t, "FixedUpdate"),
						m_miOnDisable = Find(t, "OnDisable"), m_miOnDestroy = Find(t, "OnDestroy"),
						m_miOnApplicationQuit = Find(t, "OnApplicationQuit"),
					};
					s_dCache[t] = m;
					return m;
				}
			}

			static MethodInfo Find(Type t, string sName, params Type[] aParams)
			{
				for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo mi = t.GetMethod(sName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, aParams, null);
					if (mi != null) return mi;
				}
				return null;
			}
		}

		/// <summary>Calls a message; an exception is logged and the caller goes on.</summary>
		internal static object Call(MonoBehaviour mb, MethodInfo mi, object[] aArgs = null)
		{
			if (mi == null) return null;
			try { return mi.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, aArgs, null); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		static void Dispatch(Func<CMessages, MethodInfo> fSelect)
		{
			int n = s_lBehaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour mb = s_lBehaviours[i];
				MethodInfo mi = fSelect(mb.m_oMessages);
				if (mi != null && mb.m_bStarted && !mb.m_bDestroyed && mb.isActiveAndEnabled) Call(mb, mi);
			}
		}

		/// <summary>Awake (once) and OnEnable for a script whose object is active.</summary>
		internal static void Activate(MonoBehaviour mb)
		{
			if (!mb.m_bAwoken)
			{
				mb.m_bAwoken = true;
				Call(mb, mb.m_oMessages.m_miAwake);
			}
			SetOnEnabled(mb, mb.m_bEnabled && !mb.m_bDestroyed && mb.gameObject.m_bActive);
		}

		/// <summary>Sends OnEnable or OnDisable if the script's state changes.</summary>
		internal static void SetOnEnabled(MonoBehaviour mb, bool bOn)
		{
			if (mb.m_bOnEnabled == bOn) return;
			mb.m_bOnEnabled = bOn;
			Call(mb, bOn ? mb.m_oMessages.m_miOnEnable : mb.m_oMessages.m_miOnDisable);
		}

		/// <summary>Brings activeInHierarchy of the object and its children up to date and sends the messages.</summary>
		internal static void RefreshActive(GameObject o)
		{
			Transform cParent = o.m_cTransform.m_cParent;
			var lChanged = new List<GameObject>();
			Mark(o.m_cTransform, cParent == null || cParent.gameObject.m_bActive, lChanged);
			foreach (GameObject c in lChanged)
			{
				foreach (Component cmp in c.m_lComponents.ToArray())
				{
					if (!(cmp is MonoBehaviour mb) || mb.m_bDestroyed) continue;
					if (c.m_bActive) Activate(mb);
					else
					{
						StopCoroutines(mb, x => true);
						SetOnEnabled(mb, false);
					}
				}
			}
		}

		static void Mark(Transform t, bool bParentActive, List<GameObject> lChanged)
		{
			GameObject o = t.gameObject;
			bool bNow = bParentActive && o.m_bActiveSelf && !o.m_bDestroyed;
			if (bNow == o.m_bActive) return;
			o.m_bActive = bNow;
			lChanged.Add(o);
			foreach (Transform c in t.m_lChildren) Mark(c, bNow, lChanged);
		}

		internal static void QueueDestroy(Object o, float fDelay)
		{
			s_lDestroy.Add(new KeyValuePair<Object, float>(o, s_fTime + fDelay));
		}

		/// <summary>Destroys now: OnDisable, OnDestroy, then the object and its children compare equal to null.</summary>
		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_bDestroyed) return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			if (obj is GameObject o)
			{
				var lTree = new List<GameObject>();
				foreach (Transform t in o.GetComponentsInChildren<Transform>(true)) lTree.Add(t.gameObject);
				foreach (GameObject c in lTree) foreach (Component cmp in c.m_lComponents.ToArray()) if (cmp is MonoBehaviour mb) { StopCoroutines(mb, x => true); SetOnEnabled(mb, false); }
				foreach (GameObject c in lTree) foreach (Component cmp in c.m_lComponents.ToArray()) DestroyComponent(cmp);
				foreach (GameObject c in lTree) { c.m_bDestroyed = true; c.m_bActive = false; }
				o.m_cTransform.m_cParent?.m_lChildren.Remove(o.m_cTransform);
				s_lGameObjects.RemoveAll(x => x.m_bDestroyed);
				return;
			}
			if (obj is Component cmpOnly)
			{
				DestroyComponent(cmpOnly);
				cmpOnly.m_oGameObject?.m_lComponents.Remove(cmpOnly);
				return;
			}
			obj.m_bDestroyed = true;
		}

		static void DestroyComponent(Component cmp)
		{
			if (cmp.m_bDestroyed) return;
			if (cmp is MonoBehaviour mb)
			{
				StopCoroutines(mb, x => true);
				SetOnEnabled(mb, false);
				if (mb.m_bAwoken) Call(mb, mb.m_oMessages.m_miOnDestroy);
			}
			cmp.m_bDestroyed = true;
		}

		// ---------------- messages by name ----------------

		static readonly Dictionary<(Type, string), MethodInfo[]> s_dMethods = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>The method of that name (own or inherited, any access) that takes no argument or one that fits the value.</summary>
		internal static MethodInfo FindMethod(Type t, string sName, object oValue)
		{
			MethodInfo[] a;
			lock (s_dMethods)
			{
				if (!s_dMethods.TryGetValue((t, sName), out a))
				{
					var l = new List<MethodInfo>();
					for (Type b = t; b != null && b != typeof(MonoBehaviour); b = b.BaseType)
						foreach (MethodInfo mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (mi.Name == sName && mi.GetParameters().Length <= 1) l.Add(mi);
					s_dMethods[(t, sName)] = a = l.ToArray();
				}
			}
			MethodInfo miNone = null;
			foreach (MethodInfo mi in a)
			{
				ParameterInfo[] p = mi.GetParameters();
				if (p.Length == 0) { if (miNone == null) miNone = mi; if (oValue == null) return mi; }
				else if (oValue == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(oValue)) { if (oValue != null) return mi; }
			}
			if (miNone != null) return miNone;
			foreach (MethodInfo mi in a) if (mi.GetParameters().Length == 1 && oValue == null && !mi.GetParameters()[0].ParameterType.IsValueType) return mi;
			return null;
		}

		/// <summary>Calls the named method on each script of an active object; true if one had it.</summary>
		internal static bool Send(GameObject o, string sMethod, object oValue)
		{
			if (!o.m_bActive) return false;
			bool bAny = false;
			foreach (Component c in o.m_lComponents.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_bDestroyed) continue;
				MethodInfo mi = FindMethod(mb.GetType(), sMethod, oValue);
				if (mi == null) continue;
				bAny = true;
				Call(mb, mi, mi.GetParameters().Length == 0 ? null : new[] { oValue });
			}
			return bAny;
		}

		// ---------------- coroutines ----------------

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator iRoutine, string sName)
		{
			if (iRoutine == null) throw new NullReferenceException("routine is null");
			if (mb.gameObject == null || !mb.gameObject.m_bActive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_cOwner = mb, m_iRoutine = iRoutine, m_sName = sName };
			s_lCoroutines.Add(c);
			Resume(c);
			return c;
		}

		/// <summary>Runs the routine to its next yield and records what it waits for.</summary>
		static void Resume(Coroutine c)
		{
			while (!c.m_bDone)
			{
				object oYield;
				try
				{
					if (!c.m_iRoutine.MoveNext()) { Finish(c); return; }
					oYield = c.m_iRoutine.Current;
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.m_bDone) return;
				if (oYield is IEnumerator iNested)
				{
					c.m_cNested = StartCoroutine(c.m_cOwner, iNested, null);
					oYield = c.m_cNested;
				}
				if (oYield is Coroutine cOther)
				{
					if (cOther.m_bDone) continue;
					(cOther.m_lWaiters ??= new List<Coroutine>()).Add(c);
					c.m_eWait = eWAIT.CHILD;
					return;
				}
				c.m_oWait = oYield;
				c.m_iMark = s_iFrame;
				switch (oYield)
				{
					case WaitForSeconds w: c.m_eWait = eWAIT.SECONDS; c.m_fUntil = s_fTime + w.m_fSeconds; break;
					case WaitForFixedUpdate _: c.m_eWait = eWAIT.FIXED; c.m_iMark = s_iPass; break;
					case WaitForEndOfFrame _: c.m_eWait = eWAIT.END; c.m_iMark = s_iPass; break;
					case AsyncOperation _: c.m_eWait = eWAIT.ASYNC; break;
					default: c.m_eWait = eWAIT.FRAME; break;
				}
				return;
			}
		}

		/// <summary>Ends the coroutine; those waiting for it go on at once.</summary>
		static void Finish(Coroutine c)
		{
			c.m_bDone = true;
			if (c.m_lWaiters == null) return;
			foreach (Coroutine w in c.m_lWaiters) if (!w.m_bDone && w.m_eWait == eWAIT.CHILD) Resume(w);
		}

		static void ResumeCoroutines(eWAIT ePhase)
		{
			int iPass = ++s_iPass;
			int n = s_lCoroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine c = s_lCoroutines[i];
				if (c.m_bDone) continue;
				bool bGo;
				switch (c.m_eWait)
				{
					case eWAIT.FRAME: bGo = ePhase == eWAIT.FRAME && s_iFrame > c.m_iMark; break;
					case eWAIT.SECONDS: bGo = ePhase == eWAIT.FRAME && s_iFrame > c.m_iMark && s_fTime >= c.m_fUntil; break;
					case eWAIT.ASYNC: bGo = ePhase == eWAIT.FRAME && ((AsyncOperation)c.m_oWait).isDone; break;
					case eWAIT.FIXED: bGo = ePhase == eWAIT.FIXED && c.m_iMark < iPass; break;
					case eWAIT.END: bGo = ePhase == eWAIT.END && c.m_iMark < iPass; break;
					default: bGo = false; break;
				}
				if (bGo) Resume(c);
			}
		}

		/// <summary>Stops the script's coroutines that match (and what they yielded directly).</summary>
		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> fMatch)
		{
			for (int i = 0; i < s_lCoroutines.Count; i++)
			{
				Coroutine c = s_lCoroutines[i];
				if (c.m_cOwner == (object)mb && !c.m_bDone && fMatch(c)) Stop(c);
			}
		}

		static void Stop(Coroutine c)
		{
			for (; c != null && !c.m_bDone; c = c.m_cNested) c.m_bDone = true;
		}
	}
}
