/*
 * Every frame, sends the Inspector's unit fields, the transform's world position and its yaw to
 * CRenderManager.UpdateCharacterData. Two of the arguments are always null.
 */
using UnityEngine;
using Ord.Client;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render;

public class CRenderTestUnit : MonoBehaviour 
{

	public int No;
	public int PartyNo;
	public int RankNo;
	public string ModelName;
	//仮データ
	public float hp;

	public eUNITANIMATION Anim;
	public float AnimSpeed;
	public bool isSortie;
	// Use this for initialization
	void Awake () 
	{		
	}
	
	// Update is called once per frame
	void Update () 
	{
        // eulerAngles.y gives the yaw as 0 to 360 degrees, whatever rotation produced it.
        CRenderManager.UpdateCharacterData ( No, PartyNo, RankNo, hp, transform.position, transform.rotation.eulerAngles.y, Anim, AnimSpeed, isSortie, null, null, ModelName);
	}
}
