// Stands in for Unity's UnityEngine.Object: name, instance id, "destroyed equals null", Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>Base of everything the engine holds.</summary>
	public class Object
	{
		static int s_iNextID;

		internal int m_iInstanceID = ++s_iNextID;
		internal bool m_bDestroyed;
		string m_sName = "";

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_sName; }
		internal virtual void SetName(string sName) { m_sName = sName; }

		public int GetInstanceID() { return m_iInstanceID; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object oObj ? this == oObj : (o == null && m_bDestroyed); }
		public override int GetHashCode() { return m_iInstanceID; }

		/// <summary>A destroyed object compares equal to null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool bANull = (object)a == null || a.m_bDestroyed;
			bool bBNull = (object)b == null || b.m_bDestroyed;
			if (bANull || bBNull) return bANull && bBNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		// ---------------- Instantiate ----------------

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }

		/// <summary>Clones a game object tree (or the tree of a component, returning the clone's component) or a plain asset.</summary>
		static Object Clone(Object oOriginal, Vector3? vPosition, Quaternion? qRotation)
		{
			if (oOriginal == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject oSource = oOriginal as GameObject ?? (oOriginal as Component)?.gameObject;
			if (oSource == null)
			{
				// A plain asset is copied memberwise here, so its arrays and other reference
				// fields stay shared with the original, unlike Unity, which copies the asset's
				// serialized data.
				Object oCopy = (Object)oOriginal.MemberwiseClone();
				oCopy.m_iInstanceID = ++s_iNextID;
				oCopy.m_sName = oOriginal.name + "(Clone)";
				return oCopy;
			}
			var dMap = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject oRoot = Shell(oSource, null, dMap);
			oRoot.name = oSource.name + "(Clone)";
			foreach (var kv in dMap)
			{
				if (kv.Key is Component cSource && !(kv.Key is Transform)) CopyFields(cSource, kv.Value, dMap, 0);
			}
			if (vPosition.HasValue) oRoot.transform.position = vPosition.Value;
			if (qRotation.HasValue) oRoot.transform.rotation = qRotation.Value;
			oRoot.m_bActiveSelf = oSource.m_bActiveSelf;
			FrameLoop.RefreshActive(oRoot);
			return dMap[oOriginal];
		}

		/// <summary>Builds the inactive copy of one object and its children, components without field values.</summary>
		static GameObject Shell(GameObject oSource, Transform cParent, Dictionary<Object, Object> dMap)
		{
			var oCopy = new GameObject(oSource.name, false);
			oCopy.layer = oSource.layer;
			oCopy.tag = oSource.tag;
			oCopy.m_bActiveSelf = cParent != null && oSource.m_bActiveSelf;
			dMap[oSource] = oCopy;
			Transform cSrc = oSource.transform, cDst = oCopy.transform;
			dMap[cSrc] = cDst;
			cDst.m_vLocalPosition = cSrc.m_vLocalPosition;
			cDst.m_qLocalRotation = cSrc.m_qLocalRotation;
			cDst.m_vLocalScale = cSrc.m_vLocalScale;
			if (cParent != null)
			{
				cDst.m_cParent = cParent;
				cParent.m_lChildren.Add(cDst);
			}
			foreach (Component c in oSource.m_lComponents)
			{
				if (c is Transform) continue;
				Component cNew = oCopy.CreateComponent(c.GetType());
				if (c is Behaviour b) ((Behaviour)cNew).m_bEnabled = b.m_bEnabled;
				dMap[c] = cNew;
			}
			foreach (Transform cChild in cSrc.m_lChildren) Shell(cChild.gameObject, cDst, dMap);
			return oCopy;
		}

		/// <summary>Copies the fields Unity would serialize (public or [SerializeField]; all fields of the engine's own types).</summary>
		static void CopyFields(object oSource, object oDest, Dictionary<Object, Object> dMap, int iDepth)
		{
			for (Type t = oSource.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool bEngine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!bEngine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (TryCloneValue(f.GetValue(oSource), dMap, iDepth, bEngine, out object oValue)) f.SetValue(oDest, oValue);
				}
			}
		}

		static bool TryCloneValue(object oValue, Dictionary<Object, Object> dMap, int iDepth, bool bAny, out object oResult)
		{
			oResult = oValue;
			if (oValue == null || oValue is string || oValue.GetType().IsValueType) return true;
			if (oValue is Object oObj)
			{
				if (dMap.TryGetValue(oObj, out Object oMapped)) oResult = oMapped;
				return true;
			}
			Type t = oValue.GetType();
			if (oValue is Array aSource && t.GetArrayRank() == 1)
			{
				Array aCopy = Array.CreateInstance(t.GetElementType(), aSource.Length);
				for (int i = 0; i < aSource.Length; i++)
				{
					if (TryCloneValue(aSource.GetValue(i), dMap, iDepth + 1, bAny, out object o)) aCopy.SetValue(o, i);
				}
				oResult = aCopy;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var lCopy = (IList)Activator.CreateInstance(t);
				foreach (object oItem in (IList)oValue)
				{
					TryCloneValue(oItem, dMap, iDepth + 1, bAny, out object o);
					lCopy.Add(o);
				}
				oResult = lCopy;
				return true;
			}
			if (bAny) return true;
			if (!t.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(t) || iDepth > 7) return false;
			object oCopy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(oValue, oCopy, dMap, iDepth + 1);
			oResult = oCopy;
			return true;
		}

		// ---------------- Destroy ----------------

		/// <summary>Destroys the object at the end of the frame (or t seconds later).</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj != null) FrameLoop.QueueDestroy(obj, t); }
		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, unlike Unity, which refuses to destroy an
		/// asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { FrameLoop.DestroyNow(obj); }

		/// <summary>Keeps the object's root through scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject o = target as GameObject ?? (target as Component)?.gameObject;
			if (o != null) o.transform.root.gameObject.m_bDontDestroy = true;
		}

		/// <summary>All active objects of the type (game objects or components of active game objects).</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var l = new List<Object>();
			foreach (GameObject o in FrameLoop.s_lGameObjects)
			{
				if (!o.m_bActive) continue;
				if (type.IsInstanceOfType(o)) l.Add(o);
				foreach (Component c in o.m_lComponents) if (type.IsInstanceOfType(c)) l.Add(c);
			}
			Array a = Array.CreateInstance(type, l.Count);
			for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
			return (Object[])a;
		}
	}
}
