// Stands in for Unity's UnityEngine.Component: a part of a game object.
using System;

namespace UnityEngine
{
	/// <summary>Base of everything attached to a game object.</summary>
	public class Component : Object
	{
		[ThreadStatic] internal static GameObject s_oCreating;

		internal GameObject m_oGameObject;

		public Component() { m_oGameObject = s_oCreating; }

		internal override string GetName() { return m_oGameObject != null ? m_oGameObject.name : base.GetName(); }
		internal override void SetName(string sName) { if (m_oGameObject != null) m_oGameObject.name = sName; else base.SetName(sName); }

		public GameObject gameObject { get { return m_oGameObject; } }
		public Transform transform { get { return m_oGameObject?.m_cTransform; } }

		public string tag
		{
			get { return m_oGameObject.tag; }
			set { m_oGameObject.tag = value; }
		}

		public Component GetComponent(Type type) { return m_oGameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_oGameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_oGameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_oGameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_oGameObject.GetComponentInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>() { return m_oGameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_oGameObject.GetComponentsInChildren<T>(includeInactive); }
	}
}
