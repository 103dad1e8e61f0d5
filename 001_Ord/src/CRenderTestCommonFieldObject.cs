/*
 * Lets the gimmick gauge, timer, battle-point banner and strength display be driven from inspector
 * fields. While gimmickNo is positive, Update pushes the gauge and time values to the render
 * manager every frame. Two boolean triggers each fire a single call and then clear themselves.
 */
using UnityEngine;
using Ord.Common.Enum;
using Ord.Common;
using Ord.Client.Render;

public class CRenderTestCommonFieldObject : MonoBehaviour {
    public int partyNo = 0;
    public eEMOTION Emo;
    public bool m_SetEmotion = false;
    public eEMOTION[] emoList;

    public bool isEnemyIn = false;

    public float PlayerAttackRange = 10;

    public bool isRender = false;
    public int gimmickNo = 0;
    public float occupationRange;
    public float westValue = 0;
    public float eastValue = 0;

    public float gimmickTime = 0;

    public int gimmickStr;
    public bool gimmickStrRender = false;
    public eTEAMID gimmickTeam;

    public bool playGimmickBPTelop = false;

    public bool setGimmickStrength = false;
    public Ord.Client.Render.CGimmickStatus status;

    public eBATTLEPOINT_CATEGORY     BPIcon;   
    public int                      GetPoint;
    public string                   BPTitle;

    public int   ManaCost   ;
    public bool  ManaRender ;

    public bool TargetArrowRender;
    public int TargetArrowPartyNo;

    // Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {

        //ゲージの長さの更新
        if(gimmickNo > 0)
        {
            // These are sent every frame rather than only on change, so an edited field shows at
            // once. A gimmickNo of 0 or less sends nothing.
            CRenderManager.FieldObject.UpdateGimmickGuage(gimmickNo, occupationRange,isRender, westValue, eastValue);
            CRenderManager.FieldObject.Field2DObjectMan.UpdateGimmickTime(gimmickNo, gimmickTime,isRender);
        }

        if(playGimmickBPTelop)
        {
            // The flag is cleared before the call, so the banner plays once per tick of the box;
            // eTEAMID.MAX is passed as the team.
            playGimmickBPTelop = false;
            CRenderManager.FieldObject.Field2DObjectMan.PlayGimmickBPTelop(gimmickNo,BPIcon,GetPoint,BPTitle,eTEAMID.MAX);
        }

        if(setGimmickStrength)
        {
            setGimmickStrength = false;
            // status must be assigned in the inspector before this trigger is set.
            status.SetGimmickStrength(gimmickStr, gimmickTeam);
            status.isStrengthRender = gimmickStrRender;
        }
    }
}
