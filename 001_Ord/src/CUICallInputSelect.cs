/*
 * On click, selects an NGUI input field, taking the parent's UIInput when no target is assigned.
 */
using UnityEngine;

public class CUICallInputSelect : MonoBehaviour 
{
	[SerializeField]
	private UIInput target;


	void Start()
	{
		if( target == null )
		{
			target = transform.parent.GetComponent<UIInput>();
		}
	}


	public void OnClick()
	{
		if( target != null )
		{
			UICamera.selectedObject = target.gameObject;
		}
	}
}
