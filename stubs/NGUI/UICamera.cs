// Stand-in for NGUI's UICamera: the statics that describe the current UI event (touch, hovered
// and selected objects, camera, position) and the sending of event messages (OnClick, OnPress,
// OnDrag...) to objects. No input device is read: whoever drives the UI calls Notify.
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
	/// Casts a ray from the screen point through the UI camera; the hit is kept in lastHit.
	/// </summary>
	public static bool Raycast(Vector3 inPos)
	{
		Camera cam = currentCamera != null ? currentCamera : mainCamera;
		if (cam == null)
		{
			return false;
		}
		RaycastHit hit;
		if (Physics.Raycast(cam.ScreenPointToRay(inPos), out hit))
		{
			lastHit = hit;
			hoveredObject = hit.collider.gameObject;
			return true;
		}
		return false;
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
