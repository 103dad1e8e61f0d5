/*
 * Loads the StampName icons into the stamp UI on Start. Update then turns Inspector booleans and
 * the A and S keys into calls on CRenderManager.Stamp. A opens the selector at UIStampPos. S
 * closes it and creates the chosen stamp at CreateStampPos.
 */
using UnityEngine;
using Ord.Client.Render;
using Ord.Common.Enum;

public class CRenderTestStampView : MonoBehaviour
{
	public Vector2 UIStampPos;
	public Vector3 CreateStampPos;


	public bool SetStampIcon = false;
	public bool ViewStampSelectOn = false;
	public bool ViewStampSelectOff = false;
	public eSTAMP_NAME[] StampName = new eSTAMP_NAME[3];


	// Use this for initialization
	void Start () 
	{
		CRenderManager.Stamp.SetNGUIStampIcon( StampName );

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (ViewStampSelectOn || Input.GetKeyDown (KeyCode.A))
        {
            ViewStampSelectOn = false;
            CRenderManager.Stamp.OnRenderStampSelect(UIStampPos);
		}
		if( ViewStampSelectOff )
		{
			ViewStampSelectOff = false;
			CRenderManager.Stamp.OffRenderStampSelect();
		}
		if( SetStampIcon )
		{
			SetStampIcon = false;
			CRenderManager.Stamp.SetNGUIStampIcon( StampName );
		}
		if (Input.GetKeyDown (KeyCode.S)) 
		{
			int stampNo = CRenderManager.Stamp.OffRenderStampSelect();
			// The post-decrement tests the returned value before lowering it. A result of 0 or
			// below aborts, and a returned 2 passes the test and then indexes StampName[1].
			if( stampNo-- <= 0)
			{
				return;
			}
			CRenderManager.Stamp.CreateStampObject( StampName[stampNo], CreateStampPos );
		}
	}
}
