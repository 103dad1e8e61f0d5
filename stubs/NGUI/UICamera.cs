// Stand-in for NGUI's UICamera: the statics that describe the current UI event (touch, hovered
// and selected objects, camera, position) and the sending of event messages (OnClick, OnPress,
// OnDrag...) to objects. It reads Unity's touches: a touch presses the object under it (the box
// collider its event cameras show there) or, over none, fallThrough; its end clicks it. Whoever
// drives the UI may also call Notify.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme
	{
		Touch = 1,
		Controller,
	}

	/// <summary>
	/// The objects one touch is over, was over, pressed and is dragging.
	/// </summary>
	public class MouseOrTouch
	{
		public GameObject current;
		public GameObject last;
		public GameObject pressed;
		public GameObject dragged;
	}

	static readonly List<UICamera> s_lsCameras = new List<UICamera>();
	static GameObject s_oSelected;

	public static Vector2 lastTouchPosition;
	public static Camera currentCamera;
	public static ControlScheme currentScheme = ControlScheme.Touch;
	public static MouseOrTouch currentTouch;
	public static List<MouseOrTouch> activeTouches = new List<MouseOrTouch>();
	public static GameObject hoveredObject;
	public static RaycastHit lastHit;

	/// <summary>
	/// Receives the events that hit no object.
	/// </summary>
	public static GameObject fallThrough;

	/// <summary>
	/// The camera of the first active UICamera.
	/// </summary>
	public static Camera mainCamera
	{
		get { return s_lsCameras.Count > 0 ? s_lsCameras[0].GetComponent<Camera>() : null; }
	}

	/// <summary>
	/// Setting it sends OnSelect(false) to the old object and OnSelect(true) to the new one.
	/// </summary>
	public static GameObject selectedObject
	{
		get { return s_oSelected; }
		set
		{
			if (s_oSelected == value)
			{
				return;
			}
			GameObject old = s_oSelected;
			s_oSelected = value;
			if (old != null)
			{
				Notify(old, "OnSelect", false);
			}
			if (value != null)
			{
				Notify(value, "OnSelect", true);
			}
		}
	}

	void OnEnable()
	{
		s_lsCameras.Add(this);
	}

	void OnDisable()
	{
		s_lsCameras.Remove(this);
	}

	/// <summary>
	/// Finds the object under the screen point: there are no physics shapes, so it is the enabled box
	/// collider on an active object under an event camera's root whose box holds the point inside on that
	/// camera's screen (a flat box holds none), the one of the deepest widget if several do. The hit is kept in lastHit.
	/// </summary>
	public static bool Raycast(Vector3 inPos)
	{
		Collider cBest = null;
		int iBestDepth = 0;
		foreach (UICamera ui in s_lsCameras)
		{
			Camera cam = ui.GetComponent<Camera>();
			if (cam == null || !cam.enabled)
			{
				continue;
			}
			foreach (BoxCollider col in ui.transform.root.GetComponentsInChildren<BoxCollider>())
			{
				Vector3 vMin = cam.WorldToScreenPoint(col.bounds.min);
				Vector3 vMax = cam.WorldToScreenPoint(col.bounds.max);
				if (!col.enabled || inPos.x <= Mathf.Min(vMin.x, vMax.x) || inPos.x >= Mathf.Max(vMin.x, vMax.x)
					|| inPos.y <= Mathf.Min(vMin.y, vMax.y) || inPos.y >= Mathf.Max(vMin.y, vMax.y))
				{
					continue;
				}
				UIWidget w = col.GetComponent<UIWidget>();
				int iDepth = (w != null) ? w.depth : 0;
				if (cBest == null || iDepth > iBestDepth)
				{
					cBest = col;
					iBestDepth = iDepth;
				}
			}
		}
		if (cBest == null)
		{
			return false;
		}
		lastHit = new RaycastHit { collider = cBest, point = cBest.bounds.center };
		hoveredObject = cBest.gameObject;
		return true;
	}

	/// <summary>
	/// The first event camera handles every touch: press on its start, release and click on its end.
	/// </summary>
	void Update()
	{
		if (s_lsCameras[0] != this)
		{
			return;
		}
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch t = Input.GetTouch(i);
			lastTouchPosition = t.position;
			if (t.phase == TouchPhase.Began)
			{
				currentTouch = new MouseOrTouch();
				currentTouch.current = Raycast(t.position) ? hoveredObject : null;
				currentTouch.pressed = currentTouch.current;
				activeTouches.Add(currentTouch);
				Notify(currentTouch.pressed, "OnPress", true);
			}
			else if (t.phase == TouchPhase.Ended && activeTouches.Count > 0)
			{
				currentTouch = activeTouches[0];
				activeTouches.RemoveAt(0);
				Notify(currentTouch.pressed, "OnPress", false);
				Notify(currentTouch.pressed, "OnClick", null);
				currentTouch.last = currentTouch.pressed;
			}
		}
	}

	/// <summary>
	/// Sends an event message to the object (or to fallThrough when there is none), with the
	/// UI camera as currentCamera while it runs.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null)
		{
			go = fallThrough;
		}
		if (go == null || !go.activeInHierarchy)
		{
			return;
		}
		if (currentCamera == null)
		{
			currentCamera = mainCamera;
		}
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
