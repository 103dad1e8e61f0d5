// Stands in for Unity's UnityEngine.GameObject: components, active state, find by name/path/tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An object in the scene: a Transform plus components.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_lComponents = new List<Component>();
		internal Transform m_cTransform;
		internal bool m_bActiveSelf = true;
		/// <summary>Active in the hierarchy (kept up to date by FrameLoop.RefreshActive).</summary>
		internal bool m_bActive;
		internal bool m_bDontDestroy;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}

		/// <summary>A root object; an inactive one runs nothing until it is activated.</summary>
		internal GameObject(string sName, bool bActive)
		{
			this.name = sName;
			m_bActiveSelf = bActive;
			m_bActive = bActive;
			m_cTransform = (Transform)CreateComponent(typeof(Transform));
			FrameLoop.s_lGameObjects.Add(this);
		}

		public Transform transform { get { return m_cTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_bActiveSelf; } }
		public bool activeInHierarchy { get { return m_bActive; } }

		/// <summary>Activates or deactivates; OnEnable/OnDisable (and a first Awake) run in the hierarchy below.</summary>
		public void SetActive(bool value)
		{
			if (m_bDestroyed || m_bActiveSelf == value) return;
			m_bActiveSelf = value;
			FrameLoop.RefreshActive(this);
		}

		/// <summary>Makes the component without running anything on it.</summary>
		internal Component CreateComponent(Type t)
		{
			Component c;
			Component.s_oCreating = this;
			try { c = (Component)Activator.CreateInstance(t, true); }
			finally { Component.s_oCreating = null; }
			c.m_oGameObject = this;
			m_lComponents.Add(c);
			if (c is MonoBehaviour mb) FrameLoop.s_lBehaviours.Add(mb);
			return c;
		}

		/// <summary>Adds the component (and those it requires); Awake and OnEnable run now if the object is active.</summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.m_oType) == null) AddComponent(r.m_oType);
			}
			Component c = CreateComponent(componentType);
			if (c is MonoBehaviour mb && m_bActive) FrameLoop.Activate(mb);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_lComponents) if (!c.m_bDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		/// <summary>The first component whose class has this name.</summary>
		public Component GetComponent(string type)
		{
			foreach (Component c in m_lComponents) if (!c.m_bDestroyed && c.GetType().Name == type) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var l = new List<T>();
			GetComponents(l);
			return l.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in m_lComponents) if (!c.m_bDestroyed && c is T t) results.Add(t);
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] a = GetComponentsInChildren<T>(includeInactive);
			return a.Length > 0 ? a[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		/// <summary>This object's and its children's components, depth first; inactive ones only if asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var l = new List<T>();
			Collect(m_cTransform, includeInactive, l);
			return l.ToArray();
		}

		static void Collect<T>(Transform t, bool bInactive, List<T> l)
		{
			GameObject o = t.gameObject;
			if (!bInactive && !o.m_bActive) return;
			foreach (Component c in o.m_lComponents) if (!c.m_bDestroyed && c is T x) l.Add(x);
			for (int i = 0; i < t.m_lChildren.Count; i++) Collect(t.m_lChildren[i], bInactive, l);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		/// <summary>Calls the named method on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!FrameLoop.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>The first active object with that name; a name with '/' is a path (a leading '/' starts at a root).</summary>
		public static GameObject Find(string name)
		{
			bool bRooted = name.StartsWith("/");
			string sPath = bRooted ? name.Substring(1) : name;
			int iSlash = sPath.IndexOf('/');
			string sFirst = iSlash < 0 ? sPath : sPath.Substring(0, iSlash);
			foreach (GameObject o in FrameLoop.s_lGameObjects)
			{
				if (!o.m_bActive || o.name != sFirst || (bRooted && o.m_cTransform.m_cParent != null)) continue;
				if (iSlash < 0) return o;
				Transform t = o.m_cTransform.Find(sPath.Substring(iSlash + 1));
				if (t != null && t.gameObject.m_bActive) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject o in FrameLoop.s_lGameObjects) if (o.m_bActive && o.tag == tag) return o;
			return null;
		}

		/// <summary>An object with a mesh filter, renderer and collider (nothing is drawn).</summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var o = new GameObject(type.ToString());
			o.AddComponent<MeshFilter>();
			o.AddComponent<MeshRenderer>();
			o.AddComponent<BoxCollider>();
			return o;
		}
	}
}
