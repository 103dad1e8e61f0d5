// Stands in for Unity's UnityEngine.Transform: position, rotation, scale and the parent/child tree.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Position, rotation and scale of an object, and its place in the tree.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_cParent;
		internal readonly List<Transform> m_lChildren = new List<Transform>();
		internal Vector3 m_vLocalPosition;
		internal Quaternion m_qLocalRotation = Quaternion.identity;
		internal Vector3 m_vLocalScale = Vector3.one;

		public Vector3 localPosition { get { return m_vLocalPosition; } set { m_vLocalPosition = value; } }
		public Quaternion localRotation { get { return m_qLocalRotation; } set { m_qLocalRotation = value; } }
		public Vector3 localScale { get { return m_vLocalScale; } set { m_vLocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_qLocalRotation.eulerAngles; } set { m_qLocalRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_cParent != null ? m_cParent.TransformPoint(m_vLocalPosition) : m_vLocalPosition; }
			set { m_vLocalPosition = m_cParent != null ? m_cParent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return m_cParent != null ? m_cParent.rotation * m_qLocalRotation : m_qLocalRotation; }
			set { m_qLocalRotation = m_cParent != null ? Quaternion.Inverse(m_cParent.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>
		/// Private in this stub, unlike Unity's public lossyScale; it multiplies the scales
		/// component by component and leaves out any rotation of the parents.
		/// </summary>
		Vector3 lossyScale { get { return m_cParent != null ? Vector3.Scale(m_cParent.lossyScale, m_vLocalScale) : m_vLocalScale; } }

		public Transform root { get { Transform t = this; while (t.m_cParent != null) t = t.m_cParent; return t; } }

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent { get { return m_cParent; } set { SetParent(value, true); } }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_cParent) return;
			for (Transform t = parent; t != null; t = t.m_cParent)
			{
				if (t == this) { Debug.LogError("Cannot make " + name + " a child of itself"); return; }
			}
			Vector3 vPos = position, vScale = lossyScale;
			Quaternion qRot = rotation;
			m_cParent?.m_lChildren.Remove(this);
			m_cParent = parent;
			parent?.m_lChildren.Add(this);
			if (worldPositionStays)
			{
				position = vPos;
				rotation = qRot;
				Vector3 vParent = parent != null ? parent.lossyScale : Vector3.one;
				m_vLocalScale = new Vector3(Div(vScale.x, vParent.x), Div(vScale.y, vParent.y), Div(vScale.z, vParent.z));
			}
			FrameLoop.RefreshActive(gameObject);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public int childCount { get { return m_lChildren.Count; } }
		public Transform GetChild(int index) { return m_lChildren[index]; }

		/// <summary>The descendant at the path ("A/B/C"), active or not.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string sPart in name.Split('/'))
			{
				if (sPart.Length == 0) continue;
				Transform cFound = null;
				foreach (Transform c in t.m_lChildren) if (c.name == sPart) { cFound = c; break; }
				if (cFound == null) return null;
				t = cFound;
			}
			return t;
		}

		/// <summary>Old name of Find.</summary>
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 v = m_vLocalPosition + m_qLocalRotation * Vector3.Scale(m_vLocalScale, position);
			return m_cParent != null ? m_cParent.TransformPoint(v) : v;
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 v = m_cParent != null ? m_cParent.InverseTransformPoint(position) : position;
			v = Quaternion.Inverse(m_qLocalRotation) * (v - m_vLocalPosition);
			return new Vector3(Div(v.x, m_vLocalScale.x), Div(v.y, m_vLocalScale.y), Div(v.z, m_vLocalScale.z));
		}

		/// <summary>The matrix of TransformPoint.</summary>
		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Vector3 o = TransformPoint(Vector3.zero), x = TransformPoint(Vector3.right) - o, y = TransformPoint(Vector3.up) - o, z = TransformPoint(Vector3.forward) - o;
				return new Matrix4x4 { m00 = x.x, m10 = x.y, m20 = x.z, m01 = y.x, m11 = y.y, m21 = y.z, m02 = z.x, m12 = z.y, m22 = z.z, m03 = o.x, m13 = o.y, m23 = o.z, m33 = 1f };
			}
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(Vector3 translation) { position += TransformDirection(translation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		/// <summary>Turns around the object's own axes (degrees).</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) { m_qLocalRotation = m_qLocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		/// <summary>The children, read by index as the tree is now.</summary>
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < m_lChildren.Count; i++) yield return m_lChildren[i];
		}
	}
}
