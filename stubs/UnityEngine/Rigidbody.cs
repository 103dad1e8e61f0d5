// Stands in for Unity's rigid bodies and their contacts: a body is not moved by the stand-in (no forces,
// no gravity); at each physics step a box collider on a body that comes to overlap another active box
// collider (world boxes, rotation left out) tells both objects through OnCollisionEnter, as Unity reports a
// new contact.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A rigid body: the stand-in moves nothing.</summary>
	public class Rigidbody : Component
	{
	}

	/// <summary>The contacts of the last physics step, and the new ones reported.</summary>
	internal static class Contacts
	{
		static HashSet<(Collider, Collider)> s_hsTouching = new HashSet<(Collider, Collider)>();

		/// <summary>Reports each new overlap of a body's box collider with another box collider.</summary>
		internal static void Step()
		{
			var lBoxes = new List<BoxCollider>();
			foreach (GameObject o in FrameLoop.s_lGameObjects)
			{
				if (!o.m_bActive || o.m_bDestroyed) continue;
				foreach (Component c in o.m_lComponents)
				{
					if (c is BoxCollider b && !b.m_bDestroyed && b.enabled) lBoxes.Add(b);
				}
			}
			var hsNow = new HashSet<(Collider, Collider)>();
			foreach (BoxCollider cBody in lBoxes)
			{
				if (cBody.GetComponent<Rigidbody>() == null) continue;
				Bounds a = cBody.bounds;
				foreach (BoxCollider cOther in lBoxes)
				{
					if (cOther.gameObject == cBody.gameObject) continue;
					Bounds b = cOther.bounds;
					if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z) continue;
					hsNow.Add((cBody, cOther));
					if (s_hsTouching.Contains((cBody, cOther))) continue;
					cBody.gameObject.SendMessage("OnCollisionEnter", new Collision { transform = cOther.transform }, SendMessageOptions.DontRequireReceiver);
					cOther.gameObject.SendMessage("OnCollisionEnter", new Collision { transform = cBody.transform }, SendMessageOptions.DontRequireReceiver);
				}
			}
			s_hsTouching = hsNow;
		}
	}
}
