/*
 * When OnUpdate is ticked, sends the Inspector's party fields to CRenderManager every frame.
 * Ticking CreateSkillRange sends a single skill-range request, which is always for index 0.
 */
using UnityEngine;
using Ord.Client;
using Ord.Client.Render;
using Ord.Common.Enum;
public class CRenderTestPartyAndUnit : MonoBehaviour 
{
	public bool OnUpdate;
	public int partyNo;
	public Vector3 pos;
	public float degAngle;
	public float lightIntensity;
	public bool isView;
	public eBELONGPARTY belongParty;
	public bool isBoss;
	public bool isLockOn;

	[Header("スキル範囲作成")]
	public bool CreateSkillRange = false;
	public eSHAPE eShape;
	public float param1;
	public float param2;
	public Vector2 offSet;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
    {

        if (OnUpdate) CRenderManager.UpdatePartyData(partyNo, pos, degAngle, lightIntensity, isView, belongParty, isBoss, isLockOn, false);

		if( CreateSkillRange )
		{
			// The flag is cleared before the call, so one tick in the Inspector produces exactly
			// one request.
			CreateSkillRange = false;
			CRenderManager.SetSkillRange( 0, eShape, param1, param2, offSet, false);
		}
	}


}
