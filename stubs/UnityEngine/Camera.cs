// Stands in for Unity's UnityEngine.Camera: draws nothing; its projection maths between screen, viewport and world is real.
namespace UnityEngine
{
	/// <summary>A camera looking along its local +Z.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor;
		public CameraClearFlags clearFlags;
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType(typeof(Camera))) if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>None is rendering, so null.</summary>
		public static Camera current { get { return null; } }

		/// <summary>Width over height: the screen's unless set.</summary>
		public float aspect { get { return m_fAspect > 0f ? m_fAspect : (float)Screen.width / Screen.height; } set { m_fAspect = value; } }
		float m_fAspect;
		public int pixelHeight { get { return Screen.height; } }

		float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Matrix4x4 projectionMatrix
		{
			get
			{
				float n = nearClipPlane, f = farClipPlane, h = HalfHeight(1f);
				var m = new Matrix4x4 { m00 = 1f / (h * aspect), m11 = 1f / h };
				if (orthographic) { m.m22 = -2f / (f - n); m.m23 = -(f + n) / (f - n); m.m33 = 1f; }
				else { m.m22 = -(f + n) / (f - n); m.m23 = -2f * f * n / (f - n); m.m32 = -1f; }
				return m;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(v.z);
			return new Vector3(v.x / (h * aspect) * 0.5f + 0.5f, v.y / h * 0.5f + 0.5f, v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		/// <summary>The world point at the screen position, position.z in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			var v = new Vector3((position.x / Screen.width * 2f - 1f) * h * aspect, (position.y / Screen.height * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * v;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 a = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 b = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(a, b - a);
		}
	}
}
