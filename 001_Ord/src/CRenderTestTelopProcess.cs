/*
 * Gives an Inspector panel for firing telop effects by hand. In Update, each ticked one-shot flag
 * calls its CRenderManager.Telop method and is cleared, so one tick plays one effect. Persistent
 * states are pushed from OnValidate instead: blood, pinch and attack effects, the last-tower
 * telop, the judging telop, the respawn telop and the attacking telop. OnValidate only acts once
 * Start has set isStart.
 */
using UnityEngine;

using Ord.Client;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render;


public class CRenderTestTelopProcess : MonoBehaviour 
{

	[Header("ゲームスタート")]
	public bool PlayGameStart = false;

	[Header("カウントダウン")]
	public bool PlayTimeCount = false;
	[Range(0,10)]
	public int TimeCount = 10;


	[Header("タワーキャプチャー")]
	public bool PlayTowerCapture = false;
	[Range(0,6)]
	public int TowerNo = 0;
	public eBELONGPARTY TowerGetTeam = eBELONGPARTY.FRIEND;

	CRenderTestUIProcess cRenderTestUI;

	[Header("ラストタワー")]
	public bool RenderLastTower = false;
	public eBELONGPARTY LastTowerTelopTeam = eBELONGPARTY.FRIEND;

	[Header("残り◯◯％テロップ")]
	public bool PlayLeftGuage = false;
	public eTELOP_LEFTGUAGE LeftGuageTelop;

	[Header("ミッション")]
	public bool PlayMissionTelop = false;
	public eTELOP_MISSION MissionType;

	[Header("勝敗テロップ")]
	public bool PlayVictoryTelop = false;
	public eTELOP_VICTORYTYPE victoryType;

	[Header("集計中")]
	public bool RenderJudgeTelop = false;
	public string JudgeTelopString = string.Empty;

	[Header("バトルアワード")]
	public bool PlayBattleAward = false;
	public eBATTLEPOINT_CATEGORY AwardIcon = eBATTLEPOINT_CATEGORY.BATTLE_POINT;
	public int AwardPoint;
	public string AwardMessage = "プレイヤー撃破";
	public string AwardKillName = "テストネーム";
	public string AwardKillText = "撃破";
	public string AwardExplanation = "プレイヤーを全滅したら取得する(NPCを除く)";

	[Header("ナレーション")]
	public bool PlayNarration = false;
	public string NarrationMessage = "ナレーション";
	public string NarrationIcon = "crd2_00001";
	public eTEAMID NarrationTeam = eTEAMID.EAST_TEAM;
	public string NarrationKilledIcon = "crd1_000001";
	public string NarrationKilledMessage = "スラシュ";

	[Header("攻撃中演出")]
	public bool PlayAttackingTelop = false;

	[Header("瀕死")]
	public bool RenderBloodEffect = false;
	public bool RenderPinchEffect = false;
	public bool RenderAtatckEffect = false;

	[Header("リスポーン")]
	public bool RenderRespawn = false;
	public string RespawnMessage = "ナレーション";
	public string RespawnIcon = "crd2_00001";
	public eTEAMID RespawnTeam = eTEAMID.EAST_TEAM;
	public string RespawnKilledIcon = "crd1_000001";
	public string RespawnKilledMessage = "スラシュ";

	[Header("倒された敵テロップ")]
	public bool PlayKillEnemyTelop = false;
	public string KillEnemyName = "Test1";
	public string KillEnemyIconName = "crd1_00001_a";

	[Header("BP突破テロップ")]
	public bool PlayOverBPTelop = false;
	public eTEAMID OverTelopTeam = eTEAMID.EAST_TEAM;
	public int OverCount = 100;

	[Header("デスパーティテロップ")]
	public bool PlayDeathPartyTelop = false;
	public string partyName = "TestParty";
	public string unitIllust = "crd1_000001";
	public eUNIT_TYPE eUnitType = eUNIT_TYPE.RANGE;
	public eRARITY rarity = eRARITY.SUPER_RARE;
	public eELEMENT deathPatern = eELEMENT.BREATH;

	/// <summary>
	/// OnValidate also runs in the editor when the script loads or values change outside play mode.
	/// This gate keeps those calls from reaching CRenderManager before Start has run.
	/// </summary>
	bool isStart = false;

	// Use this for initialization
	void Start () 
	{
        // GetComponent looks only on this GameObject and yields null if no CRenderTestUIProcess is
        // attached there.
        cRenderTestUI = GetComponent<CRenderTestUIProcess>();
        isStart = true;
    }

    // Update is called once per frame
    void Update () 
	{
		if( PlayTimeCount )
		{
			// The countdown is set by assigning a property rather than by a play call. The
			// Inspector slider limits it to 0–10.
			CRenderManager.Telop.TimeCount = TimeCount;
			PlayTimeCount = false;
		}
		if( PlayGameStart )
		{
			// The start effect is always played with true, and the flag is cleared after the call.
			CRenderManager.Telop.PlayGameStartEffect(true);
			PlayGameStart = false;
		}
		


        if (PlayLeftGuage)
        {
            CRenderManager.Telop.CreateOverGuageTelop(LeftGuageTelop);
            PlayLeftGuage = false;
        }


		if( PlayVictoryTelop )
		{
			CRenderManager.Telop.PlayVictoryEffect( victoryType );
			PlayVictoryTelop = false;
		}

		if( PlayMissionTelop )
		{
			CRenderManager.Telop.PlayMissionTelop( MissionType );
			PlayMissionTelop = false;
		}


		if( PlayBattleAward )
		{
			CRenderManager.Telop.PlayBattleAwardTelop( AwardIcon, AwardPoint, AwardMessage, AwardKillName, AwardKillText, AwardExplanation );
			PlayBattleAward = false;
		}

		if(PlayKillEnemyTelop)
		{
			// This flag is cleared before its call, unlike the others. If the call throws, it is
			// not retried, while the other flags would stay set and fire again next frame.
			PlayKillEnemyTelop = false;

			CRenderManager.Telop.PlayKilledEnemyTelop( KillEnemyName, KillEnemyIconName);
		}

        if( PlayNarration )
		{
			CRenderManager.Telop.PlayNarration( NarrationMessage, NarrationTeam, NarrationIcon, NarrationKilledMessage, NarrationKilledIcon );
			PlayNarration = false;
		}

		if (PlayOverBPTelop)
        {
            // OverCount goes to the telop unchanged; no bounds are applied here.
            CRenderManager.Telop.PlayOverPointTelop(OverTelopTeam, OverCount);
            PlayOverBPTelop = false;

        }
        if (PlayDeathPartyTelop)
        {
            CRenderManager.Telop.PlayDeathPartyTelop(partyName, unitIllust, eUnitType, rarity, deathPatern);
            PlayDeathPartyTelop = false;
        }
    }



	/// <summary>
	/// Every change to any field re-sends all of these states, not only the one that changed. A
	/// toggle switched on therefore stays on until it is unticked.
	/// </summary>
	void OnValidate()
	{
		if( isStart )
		{
			CRenderManager.Telop.BloodEffect = RenderBloodEffect;
			CRenderManager.Telop.PinchEffect = RenderPinchEffect;
			CRenderManager.Telop.AttackEffect = RenderAtatckEffect;

			// The last-tower colour is set before its render flag, so the telop is shown with the
			// current team's colour.
			CRenderManager.Telop.SetLastTowerTelopColor ( LastTowerTelopTeam );
			CRenderManager.Telop.SetLastTowerTelopRender( RenderLastTower );
			CRenderManager.Telop.SetJudgeWaitingTelop( RenderJudgeTelop, JudgeTelopString );

			// The final respawn argument is always an empty string here.
			CRenderManager.Telop.SetRespawnTelop ( RenderRespawn, RespawnMessage, RespawnTeam, RespawnIcon, RespawnKilledMessage, RespawnKilledIcon, string.Empty );
			CRenderManager.Telop.AttackingTelop = PlayAttackingTelop;
		}
	}
}
