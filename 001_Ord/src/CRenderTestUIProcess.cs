/*
 * Feeds the battle HUD with test data. Awake fills 30 score entries. Start registers TestPush as
 * the camera button callback. Each Update then pushes time, cost, force gauges, team points, skill
 * text and lock-on state, and fires one-shot calls from Inspector flags and the V, B, N, M and C
 * keys. CommonBool is shared between TestPush, which flips it, and the V and N keys, which send
 * it. OnValidate re-sends the condition text and boss icon once Start has run.
 */
using UnityEngine;
using System;
using Ord.Client;
using Ord.Common.Enum;
using Ord.Client.Render;

public class CRenderTestUIProcess : MonoBehaviour 
{
	public float costTimeMax = 3f;
	/// <summary>
	/// Seconds elapsed since the last cost increase.
	/// </summary>
	private float costNowTime;
	public int nowCost;

	public int bluePoint;
	public int redPoint;
	[Range(0, 1)]public float blueGuage;
	[Range(0, 1)]public float redGuage;

	[Range(0, 1)]public float hpGuage;
	public string TargetText;
	public string BossIconName;
	public bool SetInitSubjugationGaugeMax = false;
	[Range(0,15)]public int LeftTargetNum  = 0;
	[Range(1,15)]public int TargetMax  = 0;
	public int leftTime;
	public string battleLog = "TestLog";

	public bool battleLogAction = false;

	public string cautionMessage = "Caution";

	public bool skillWindowRender = false;

	public string skillName = "スピードアップ";
	public string skillInvo = "タップ";
	public string skillExp = "スピードがアップする";
	public string skillIconName = "HP_buff";

	public bool SetVictoryGuageType = false;
	public eBATTLECONDITION VictoryGuageType = eBATTLECONDITION.FIGHTGAUGEFULL;

    public bool LockOnInfoUpdate = false;
    [Range(0, 3)] public int LockOnControllNo = 0;
    public bool LockOnRender = true;
    public string LockOnInfoTexName;
    [Range(0,1)] public float LockOnInfoHp = 0f;
    public string LockOnPartyName;

    public int PartyControllNo = 0;

    public Vector3 CommonPos = Vector3.zero;
    public string CommonString = string.Empty;
    public bool CommonBool = false;


	[SerializeField]
	public ScoreData[] m_ScoreData = new ScoreData[30];
	bool isStart = false;

	[Serializable]
	public class ScoreData
	{
		public string m_UserName;
		public string m_SecondName;
		public string m_Iconname;
		public eGOD_RANK_NAME m_GodRank;
		public int m_BattlePt;
		public int m_CapturePt;
		public int m_SkillPt;
		public int m_OtherPt;
		public bool m_isNpc;
		public eBELONGPARTY    m_eBelongParty = eBELONGPARTY.UNKNOWN; // 所属党
	}
	void Awake()
	{ 

		// This writes into existing elements, so it relies on Unity's serializer having created
		// each ScoreData. The field initializer alone makes an array of 30 nulls.
		for( int i = 0; i < m_ScoreData.Length; i++ )
		{

			m_ScoreData[i].m_UserName = "PC_" + i;
			m_ScoreData[i].m_SecondName = "SecondName";
			m_ScoreData[i].m_Iconname = "IconName";
			// The integer overload excludes 25, so ranks are cast from values 2 to 24.
			m_ScoreData[i].m_GodRank = (eGOD_RANK_NAME)UnityEngine.Random.Range(2,25);
			m_ScoreData[i].m_BattlePt = UnityEngine.Random.Range(0,100);
			m_ScoreData[i].m_CapturePt = UnityEngine.Random.Range(0,100);
			m_ScoreData[i].m_SkillPt = UnityEngine.Random.Range(0,100);
			m_ScoreData[i].m_OtherPt = UnityEngine.Random.Range(0,100);
			m_ScoreData[i].m_isNpc = true;

			// With 30 entries, indexes 0–14 are friends and 15–29 enemies.
			if( i < 15 )
			{
				m_ScoreData[i].m_eBelongParty = eBELONGPARTY.FRIEND;
			}
			else
			{
				m_ScoreData[i].m_eBelongParty = eBELONGPARTY.ENEMY;
			}
		}

		// Range(0, 15) yields 0 to 14, so the player always replaces one of the friend entries and
		// becomes its only non-NPC.
		int rankNO = UnityEngine.Random.Range(0, 15);
		m_ScoreData[rankNO].m_eBelongParty = eBELONGPARTY.PLAYER;
		m_ScoreData[rankNO].m_UserName = "Player";
		m_ScoreData[rankNO].m_isNpc = false;

	}

	// Use this for initialization
	void Start () 
	{
        isStart = true;

		// Assigned with = rather than +=, so this replaces any callback already set on the button.
		CRenderManager.UICameraButton.PushCallBack = TestPush;
	}


	// Update is called once per frame
	void Update () 
	{

		CRenderManager.UpdateGameParameter (leftTime);

        // With costTimeMax 3, after 1.5 seconds the fraction sent is 0.5. At 3 seconds or more the
        // cost goes up by one and the timer restarts at 0, dropping any overshoot.
        costNowTime += Time.deltaTime;
        if (costNowTime >= costTimeMax)
        {
            nowCost++;
            costNowTime = 0f;
        }

        CRenderManager.UpdateCostData ( nowCost, costNowTime / costTimeMax );


		// Each gauge grows 0.0005 per frame, so from 0 it reaches 1 after 2000 frames (about 33
		// seconds at 60 fps) and is then held at 1.
		blueGuage += 0.0005f;
		redGuage += 0.0005f;
		if(blueGuage >= 1f)
		{
			blueGuage = 1f;
		}
		if(redGuage >= 1f)
		{
			redGuage = 1f;
		}

		CRenderManager.UpdateForceGuageData (blueGuage, redGuage);
		CRenderManager.UpdateTeamBattlePointData (bluePoint, redPoint);


		if(SetVictoryGuageType)
		{
			SetVictoryGuageType = false;
			CRenderManager.SetVictoryGuageType( VictoryGuageType );
		}
		if(SetInitSubjugationGaugeMax)
		{
			SetInitSubjugationGaugeMax = false;
			CRenderManager.SetSubjugationGaugeMaxNum( TargetMax );
		}

		CRenderManager.UpdateSkillExplanationData ( skillName, skillInvo, skillExp, skillIconName, skillWindowRender);
		if( battleLogAction )
		{
			// The Inspector flag labelled for the battle log sends cautionMessage as a caution
			// message.
			battleLogAction = false;
			CRenderManager.SetCautionMessage( cautionMessage );
		}

        if (Input.GetKeyDown(KeyCode.V))
        {
            CRenderManager.BattleUIRender( CommonBool, false );
        }
		if (Input.GetKeyDown(KeyCode.B))
		{
			CRenderManager.MinimapStampInform ( CommonPos, eSTAMP_NAME.ARROR_CHAR );
		}
        if (Input.GetKeyDown(KeyCode.N))
        {
            CRenderManager.ChangeMinimapCameraGraphic(CommonBool);
        }
        if (Input.GetKeyDown(KeyCode.M))
        {
            CRenderManager.MinimapWipedOutInform(PartyControllNo);
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            CRenderManager.MinimapChangePicture( CommonString );
        }
        // While LockOnInfoUpdate is ticked, the lock-on panel is turned on and refilled every
        // frame. Otherwise it is turned off every frame.
        if ( LockOnInfoUpdate )
        {
            CRenderManager.SetLockOnInfoRender( true, LockOnPartyName );
            CRenderManager.SetLockOnInfoData( LockOnControllNo, LockOnInfoTexName, LockOnInfoHp, LockOnRender );
        }
        else
        {
            CRenderManager.SetLockOnInfoRender( false, string.Empty );
        }
    }

	void OnValidate()
	{
		if( isStart )
		{
			CRenderManager.SetConditionText( TargetText );
			CRenderManager.SetBossHpGuageTargetIcon( BossIconName );
		}
	}



    /// <summary>
    /// Each button push flips CommonBool and mirrors it into FollowMode. This also changes what the
    /// V and N keys send afterwards.
    /// </summary>
    public void TestPush ()
    {
        CommonBool = !CommonBool;
        CRenderManager.UICameraButton.FollowMode = CommonBool;
		CLogMan.Log ("Push!!!");
    }

}
