using UnityEngine;

namespace Ord.Client
{
	/// <summary>
	/// Keeps the object turned the same way as its target camera (the main camera when none is set), so it always faces the view.
	/// </summary>
	public class CBillboard : MonoBehaviour
	{
		public Camera m_TargetCamera;

		void LateUpdate()
		{
			Camera cCamera = (m_TargetCamera != null) ? m_TargetCamera : Camera.main;
			if (cCamera == null) { return; }
			transform.rotation = cCamera.transform.rotation;
		}
	}
}
