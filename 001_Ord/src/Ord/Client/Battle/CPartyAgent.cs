/*
 * Runs one battle party as a Unity component: four unit seats, a mana cost pool, battle point
 * bookkeeping, movement and display, plus static tables that register every live party by party ID
 * and by object name. Birth or ReBirth call OnBirth, which resets state, registers the party,
 * picks its deck data and sets starting mana; OnDespawned reverses the counts and registrations.
 * Each FixedUpdate charges mana, lets NPCs summon, checks occupation, searches for an enemy,
 * applies damage and picks a destination. It then takes position and angle from the networked
 * record for the tick and runs the unit commands that record carries. Coroutines pass the
 * behaviour between free, attack and knockback phases.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client;
using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Client.Render;
using Ord.Client.PlayerData;
using Ord.Client.Network;
using Ord.Client.Sound;
using Ord.Component;

namespace Ord.Client.Battle
{

	public partial class CPartyAgent : CBaseActor
	{
		/// <summary>
		/// Insertion-ordered registry of live parties keyed by string party ID; OnBirth adds and
		/// OnDespawned removes. Its order decides which party GetTeamParty returns, and which of
		/// two parties with equal points and an equal last-gain tick stays ace in DecideAceParty
		/// (the one met first).
		/// </summary>
		static public OrderedDictionary<string, CPartyAgent> s_dtAgentsAll = new OrderedDictionary<string, CPartyAgent>();				// Key: PartyID. パーティ全部格納
		/// <summary>
		/// Same parties keyed by game-object name, which OnBirth builds as PC_ or NPC_ plus the
		/// party ID, followed by _ and the user ID when that is non-empty. Dictionary.Add throws on
		/// a repeated key, so a party must be despawned before another object with the same name is
		/// born.
		/// </summary>
		static public Dictionary<string, CPartyAgent> s_dtPartyName = new Dictionary<string, CPartyAgent>();							// Key: PartyName. パーティ全部格納(Unity用)

		/// <summary>
		/// Indexed by (int)eTEAMID; OnBirth increments and OnDespawned decrements the slot of the
		/// party's team. GetPartyNumber reads only the WEST and EAST slots.
		/// </summary>
		static protected int[] s_piPartyNum = new int[] {0, 0, 0, 0, 0, 0};															// チームごとのパーティ数
		static public int s_iPartyNum = 0;																								// 総パーティ数
		static protected int s_iPlayerNum = 0;																							// プレイヤー数
		/// <summary>
		/// Party ID of each team's ace, indexed by (int)eTEAMID. DecideAceParty writes -1 when a
		/// team has no ace, which no party ID equals, so IsAce is then false for every party of
		/// that team.
		/// </summary>
		static protected int[] s_piPartyAce = new int[] {0, 0, 0, 0, 0, 0};															// チームごとのエーストップ

		/// <summary>
		/// Set while the local player's Co_BackToPortal waits for revival; clearing it through
		/// ClearBackToPortal ends that wait at its next check.
		/// </summary>
		static protected bool s_bIsBackToPortal = false;																				// ポータルに戻る
		public string m_sPartyID;																										// パーティID
		/// <summary>
		/// Numeric form of m_sPartyID: -1 from OnSpawned until OnBirth, and the sprite, gauge and
		/// HP-bar methods return early on a negative value. It indexes the 30-slot per-party arrays
		/// and the ignore bit array, where creatures start at bit 30, so IDs lie in 0..29; GetTeam
		/// counts 15 and up as east.
		/// </summary>
		public int m_iPartyID;																											// 正規化されたパーティID
		public string m_sUserID;																										// プレイヤーID
		public int m_iUserID;																											// 正規化されたプレイヤーID
		public string m_sDispName;																										// プレイヤーネーム
		public ePARTYCATEGORY m_ePartyCategory;																							// パーティカテゴリ
		public eGOD_RANK_NAME m_eGodRank;
		/// <summary>
		/// Taken from this party's battle data in OnBirth; AddBattlePoint adds to it and
		/// DecideAceParty ranks parties by its total.
		/// </summary>
		protected CBattlePoint m_cBattlePoint;																							// 取得しているバトルポイント
		/// <summary>
		/// m_iAppearanceTime counts every FixedUpdate since birth; the survivor counters below
		/// count only steps with a fighting unit and restart at zero when the party is destroyed.
		/// </summary>
		public int m_iAppearanceTime;																									// 生存ターン数
		public int m_iMaxSurvivorTime;																									// 生存中ターン最長記録
		public int m_iSurvivorTime;																										// 生存中ターン数
		public int m_iMaxEnemyDefeatContinuity;																							// 格ユニット撃破連続最大記録
		/// <summary>
		/// Raised once per ENEMY_PARTY_DESTROY and reset to zero in OnDeadUnit whenever this party
		/// loses a unit, so it counts party kills made without losing a unit in between.
		/// </summary>
		public int m_iEnemyDefeatContinuity;																							// 格ユニット撃破連続数

		/// <summary>
		/// Each pool/used pair below works the same way in AddBP: input accumulates in the pool,
		/// and once the pool reaches its threshold that threshold moves to the used total and one
		/// award is granted. Only one award is granted per call, so a pool holding several
		/// thresholds pays the rest on later calls; with a threshold of 100, a pool of 80 plus 150
		/// becomes 130 after one award.
		/// </summary>
		public int m_iPoolBuffedUnits;																									// 加算された強化対象数
		public int m_iUsedBuffedUnits;																									// 使われた強化対象数
		public int m_iPoolDebuffedUnits;																								// 加算された弱化対象数
		public int m_iUsedDebuffedUnits;																								// 使われた弱化対象数
		public double m_fPoolHealHP;																									// 加算された回復量
		public double m_fUsedHealHP;																									// 使われた回復量
		public double m_fPoolSkillStorage;																								// 加算されたスキル貯蓄量
		public double m_fUsedSkillStorage;																								// 使われたスキル貯蓄量

		/// <summary>
		/// Tick of the last positive battle point gain; on equal totals DecideAceParty prefers the
		/// party whose tick is earlier.
		/// </summary>
		public int m_iAddLastBPTime;																									// 最後にバトルポイントを獲得したターン
		/// <summary>
		/// Counts the DecideAceParty calls that chose this party as ace, raised through
		/// AddAceCount.
		/// </summary>
		public int m_iAceTime;																											// エーストップになったターン数
		/// <summary>
		/// Counts FixedUpdate steps in which the party fought while IsElite was true, raised
		/// through AddEliteCount.
		/// </summary>
		public int m_iEliteTime;																										// エーストップが出現したターン数で自身が撃破対象条件を満たしていた時
		/// <summary>
		/// Counters per battle point name and per category, bumped in AddBattlePoint even when the
		/// limit cut the award to zero. OnBirth clears them from index 2 upward only.
		/// </summary>
		public int[] m_piBPIncrementCount;																								// バトルポイント詳細獲得回数
		public int[] m_piBPCategoryCount;																								// バトルポイントカテゴリ別獲得回数

		public double m_fPoolOccupiedPower_Area;																						// 加算された占領エリア外評価値
		public double m_fUsedOccupiedPower_Area;																						// 使われた占領エリア外評価値
		public double m_fPoolOccupiedPower_Weapon;																						// 加算された占領エリア外評価値
		public double m_fUsedOccupiedPower_Weapon;																						// 使われた占領エリア外評価値

		public double m_fPoolHPDamage_Creature;																							// 加算されたクリーチャーゴールドへのダメージ
		public double m_fUsedHPDamage_Creature;																							// 使われたクリーチャーゴールドへのダメージ

		/// <summary>
		/// Set by Suicide; the next FixedUpdate despawns the whole object through Death and skips
		/// the rest of its work.
		/// </summary>
		protected bool m_bSuicide;																										// 自害中
		/// <summary>
		/// Granted in FixedUpdate while the party is outside its own territory and its portal is
		/// displayed, spent by SupplyAll on coming back inside, so each trip out allows one full
		/// refill.
		/// </summary>
		public bool m_bHaveRightSuppply;																								// 補給権
		public int m_iRefleshCount;																										// 補給回数
		public int m_iDefeatedCount;																									// 撃破回数
		/// <summary>
		/// Per-party quest settings taken in OnBirth during quests and null otherwise; most readers
		/// fall back to CGameParam values when it is null. The NPC deck setup and the deck sheet
		/// count in OnBirth read it whenever a quest is running.
		/// </summary>
		public CPartySetting m_cQuestSet;																								// Set数値
		/// <summary>
		/// Forced visibility: m_bForceInvisible wins over m_bForceVisible in IsVisible and
		/// GetLightIntensity, and m_fForceViewRange replaces the computed sight only when it is
		/// above zero.
		/// </summary>
		protected bool m_bForceVisible;																									// 強制透明化テスト用
		protected double m_fForceViewRange;																								// 強制透明化テスト用
		protected bool m_bForceInvisible;																								// 強制不可視化テスト用
		protected bool m_bIsViewSprite;																									// 画面に表示されているか

		/// <summary>
		/// Damage and heal amounts gathered by AddDispDamage and AddDispRecover during a step;
		/// FixedUpdate turns each into at most one floating label per step and clears them.
		/// </summary>
		private bool m_bAccumDamageChange;
		private double m_fAccumDamageOneFC;
		private bool m_bAccumDamageIncludeSkill;
		private int m_iAccumDamageLastDisp;
		private bool m_bAccumDamageRelationMe;
		private bool m_bAccumRecoverChange;
		private double m_fAccumRecoverOneFC;

		/// <summary>
		/// Behaviour phase written by the coroutines: FREE in Co_Free_Think, PREATTACK, ATTACKING
		/// and POSTATTACK in Co_Attack_Think, DAMAGE in Co_Damage_Think; OnSpawned sets NONE.
		/// DAMAGE makes IsValidTarget false.
		/// </summary>
		public eMOVESTAT m_eMoveStat;																									// 移動の状態

		protected CPathMove m_cPathMove;																								// 移動を担当
		protected GameObject m_oNaviControl;																							// ナビ用、Unity用Agentを保持
		/// <summary>
		/// First child of the party transform; units are spawned under it at the s_pvUnitPos
		/// offsets, and FixedUpdate tilts it to the ground normal without turning the party
		/// transform itself.
		/// </summary>
		protected Transform m_tUnitCoodinate;																							// 各ユニットの、移動する邪魔にならない回転

		protected Vector3d m_vTargetPos;																								// 次にいくべき場所
		/// <summary>
		/// True while ForceMoveDestination picked the destination; GetCurrentInput then turns an
		/// NPC by CircularSpeedPerFC per call instead of 25 degrees.
		/// </summary>
		protected bool m_bForceTarget;																									// 次にいくべき場所

		public CObjTower m_cOccupationTower;																							// 占領している塔
		public CObjTower m_cTerritoryTower;																								// 陣地化した塔
		public CObjTower m_cTargetTower;																								// 目指している塔
		public CObjTower m_cLastOccupationTower;																						// 最後に占領した塔
		public CObjTower m_cInsideTower;																								// 中に入っているギミック
		/// <summary>
		/// Tick at which the party entered a tower different from the one it occupied before;
		/// Update_Player shows the occupying marker 0.3 seconds after it.
		/// </summary>
		public int m_iOccupationStartTime;																								// 占領塔内に入ったターン
		public int m_iOccupationLastTime;																								// 占領塔内にいるターン数
		/// <summary>
		/// Compared in AddPartyDestroyedScore: if this party is destroyed within 20 ticks after
		/// this value, its killer gains TOWER_GUARD for the last tower this party occupied.
		/// </summary>
		public int m_iOccupationEnemyLastTime;																							// 最後に敵パーティがいた占領塔内にいた時
		public int m_iNextSetTowerTime;																									// 次に塔に入っていいターン

		/// <summary>
		/// Chosen by Co_Free_Think from m_cMinDistEnemy and kept through Co_Attack_Think;
		/// SetMoveDestination and GetCurrentInput steer toward it.
		/// </summary>
		public CBaseActor m_cTargetEnemy;																								// 射程範囲内にいる自分を狙っている敵
		/// <summary>
		/// Set when an attack starts and cleared by FixedUpdate once AttackLockonTime has passed
		/// since m_iLockonStartTime; Update_Player shows the locked party's units.
		/// </summary>
		public CBaseActor m_cLockonEnemy;																								// 現在ロックオン中の敵
		public int m_iLockonStartTime;																									// ロックオン開始時間
		public CBaseActor m_cMinDistEnemy;																								// 攻撃可能な中で一番近い敵
		/// <summary>
		/// Written only when SearchEnemy finds a target, so it can hold an old distance;
		/// Co_Free_Think reads it only after checking m_cMinDistEnemy, which SearchEnemy resets to
		/// null every step.
		/// </summary>
		protected double m_fMinSqDistEnemy;																								// 攻撃可能な敵の範囲を調べるための距離（二乗したもの）

		/// <summary>
		/// Keyed by the attacking party's object name, which is also the s_dtPartyName key, so
		/// GetParty(string) maps it back. OnDeadUnit adds one count per injury entry made by that
		/// party's units; AddPartyDestroyedScore pays assists from it and then clears it.
		/// </summary>
		public Dictionary<string, CDefeatedMemory> m_dtDefeated;																		// 今、自分を攻撃しているパーティ達
		/// <summary>
		/// Earliest tick at which the local multi-unit-defeat statistic may be counted again; AddBP
		/// sets it one second ahead after counting.
		/// </summary>
		public int m_iNextMultiUnitAT;																									// 次に複数ユニット撃破BPを獲得できるターン
		public int m_iLastUnitDefeatAT;																									// 最後の撃破した時間
		/// <summary>
		/// Indexed by the defeated party's ID: OnDeadUnit stores on the killer the tick it
		/// destroyed that party with skill damage involved, and two or more entries inside
		/// RememberDefeatPartyTime earn PLURAL_BLOW.
		/// </summary>
		public int[] m_piPartyDefeatBySkillAT;																							// 最後にスキルで撃破したターン
		/// <summary>
		/// Indexed by attacker party ID: OnPreAttack stores when each party started an attack on
		/// this one, and GetTargetingNum counts the entries still inside RememberGrudgeTime.
		/// </summary>
		public int[] m_piPartyRememberGrudgeAT;																							// 最後に攻撃したターン

		/// <summary>
		/// Tick at which UpdateSeriousInjury saw the average HP drop by more than the threshold
		/// within one step; m_fLastAvarageHPPercent holds the previous step's value for that
		/// comparison.
		/// </summary>
		public int m_iSeriousInjuryAT;																									// 最後に重体にした時刻
		public double m_fLastAvarageHPPercent;																							// 前ターンの平均体力

		public CBoids m_cBoids;																											// Boids
		public CWander m_cWander;																										// CWander

		// 自パーティモードnSealMode
		protected Vector3d m_vVelocity;																									// すくう速さ
		/// <summary>
		/// m_vVelocity is the extra push added to the next path step: ForwardPath1 adds flocking
		/// and avoidance, AddOutForce adds outside forces, ForwardPath2 applies it and damps it by
		/// Dumper, and Warp zeroes it. m_iTapStateInput is the bit set sent with the next input:
		/// Tap and Warp OR bits into it, and GetCurrentInput sends and clears it.
		/// </summary>
		protected int m_iTapStateInput;																									// コンソール入力
		protected Vector3d m_vWarpTargetPos;																							// ワープする場所
		protected double m_vWarpTargetRot;																								// 向き
		/// <summary>
		/// Party yaw in degrees times 65536, stored by OnRequestSkill and sent once by
		/// GetCurrentInput, which then resets it to zero.
		/// </summary>
		protected int m_iSkillInputDeg;																									// ボタンを押した方向
		protected int m_iLastMoveAT;																									// 最後に移動したターン
		protected Vector3d m_vLastStep;																									// 最後に移動した歩数
		protected double m_fLastSendDeg;																								// 最後に送信した移動方向
		/// <summary>
		/// Counts ForwardPath1 calls since birth; at zero a non-local party first snaps its path
		/// mover to its current transform.
		/// </summary>
		protected int m_iForwardPath;																									// 移動計算をしたターン
		/// <summary>
		/// Ground heights for smoothing: Src is the previous sample and Dst the newest raycast hit,
		/// and UpdateYPos blends from Src to Dst as m_fYLerp goes from 0 to 1.
		/// </summary>
		protected double m_fYPositionSrc;																								// 線形補間の到着地
		protected double m_fYPositionDst;																								// 線形補間の出足
		protected double m_fYLerp;																										// 線形補間の比率（0.0〜1.0）
		protected int m_iSkillRequestedAT;																								// スキル発動入力したターン
		/// <summary>
		/// Point the path mover produced for this step; ForwardPath2 adds the velocity to it before
		/// asking for a new path.
		/// </summary>
		private Vector3d m_vNowNaviPos;																									// この移動で向かう場所

		/// <summary>
		/// Buffers filled by CMapMan.FindInnerCircle in SearchEnemy; only the first m_iFindAgents
		/// entries are valid for the current step.
		/// </summary>
		protected CBaseActor[] m_pcFindAgents;																							// 検索中に発見したエージェント[CPartyAgent+CCreature]
		protected double[] m_pfFindDistsSq;																								// 検索中に発見したエージェントの距離（二乗）[CPartyAgent+CCreature]
		protected int m_iFindAgents;																									// 検索中に発見したエージェントの数[CPartyAgent+CCreature]
		/// <summary>
		/// Scratch for GetRandOne, one slot per unit seat.
		/// </summary>
		protected CUnitBase[] m_pcTargetUnits;

		/// <summary>
		/// Result of the latest raycast by CalcYPos, shared by UpdateYPos, Warp, ForwardPath1,
		/// SetMoveDestination, the terrain tilt and UpdateTopographicEffect, so each reads
		/// whichever raycast ran last.
		/// </summary>
		protected RaycastHit m_cRayHit;																									// レイ テレインないの高さを求める用
		public Collider m_cLastCollider;																								// 最後に取得したんコライダー
		/// <summary>
		/// Counts consecutive UpdateTopographicEffect calls on the same collider;
		/// ApplyTopographicEffect resets it to repeat timed status effects.
		/// </summary>
		public int m_iCheckColliderAT;																									// 連続してそこにいるターン数
		/// <summary>
		/// Terrain contributions rebuilt every step by UpdateTopographicEffect: a speed bonus added
		/// in NormalMoveSpeed and a flow vector pushed into the path in ForwardPath2.
		/// </summary>
		public double m_fNowColliderSpeed;																								// 地形の影響を受けた今の移動速度
		public Vector3d m_vNowColliderVector;																							// 地形の影響を受けた今の移動ベクトル

		/// <summary>
		/// Reused by every GetCurrentInput call, which reinitialises and returns this same object.
		/// </summary>
		protected COneNotify m_cOneNotify;

		// コスト関連
		protected double m_fCostGauge;																									// コストゲージ。（aqmin単位）
		/// <summary>
		/// m_fCostGauge holds progress toward the next cost point in seconds; FixedUpdate turns
		/// each full ManaPerSecond worth into one point. m_fNowCost is the spendable cost, kept
		/// between 0 and the maximum by AddCost.
		/// </summary>
		protected double m_fNowCost;																									// 今のコスト
		/// <summary>
		/// Cost held back for pending actions, changed only for the local player; ProvisionalCost
		/// subtracts it.
		/// </summary>
		private double m_fReservedCost;																									// （予約されているコスト

		/// <summary>
		/// NPC summoning: the tick of the next check and a round-robin counter that picks the seat
		/// to summon.
		/// </summary>
		private int m_iNPCNextSummonCheckTime;																							// （NPCのみ）行動を起こした時間
		private int m_iNPCLastSummonStone;																								// （NPCのみ）ルーレット式

		// ユニット関連
		public CDeck m_cDeck;																											// デッキ
		/// <summary>
		/// Four seats allocated in Awake and filled by UnitCreate; most methods here call into
		/// every seat, so they expect AllUnitCreate to have run.
		/// </summary>
		public CUnitBase[] m_pUnits;																									// 戦っているユニット

		// 表示関連
		protected GameObject m_oGauge;																									// ゲージ
		/// <summary>
		/// m_fGaugeDispTime and m_fSkillMarkDispTime are realtime deadlines: the HP bar and skill
		/// mark show while Time.realtimeSinceStartup is below them.
		/// </summary>
		protected CHUDMarker m_cGaugeMarker;																							// ゲージ マーカー
		protected UISlider m_cGaugeSlider;																								// ゲージ スライダー
		protected double m_fGaugeDispTime;																								// ゲージを表示する時間（表示を止めるRealtimeTime）
		protected double m_fSkillMarkDispTime;																							// スキルマークを表示する時間（表示を止めるRealtimeTime）

		public CNPCHandicap m_cHandicap;																								// NPCのハンデ
		/// <summary>
		/// Handle of the target line from CreateTargetLine, -1 when none exists; m_vTLControllEnd
		/// keeps the last target position for the LOST label.
		/// </summary>
		protected int m_iTLControllNo;																									// ターゲットラインのコントロールNo
		private Vector3d m_vTLControllEnd;																								// ターゲットラインの終点

		// バトル関連
		protected int m_iLastFightAT;																									// 最後に戦闘したターン数
		/// <summary>
		/// m_iLastFightAT is one second past the latest attack-phase step, and m_bIsAttacking stays
		/// true until FixedUpdate sees that tick reached in FREE or DAMAGE. m_bIsCooldown is set at
		/// attack start and cleared once m_iCooldownAT is reached; IsAttackingNow and
		/// IsScrambleReady read it.
		/// </summary>
		protected bool m_bIsAttacking;																									// 戦闘中
		protected int m_iCooldownAT;																									// クールダウン開始時間
		protected bool m_bIsCooldown;																									// クールダウン中

		// プレイヤー関連
		public static CPartyAgent s_pLocalPlayer;																						// ローカルプレイヤー
		/// <summary>
		/// Input seals for the local player, all reset to false when the local party is born.
		/// </summary>
		public static bool s_bSealInputFlag;																							// フラグ入力禁止
		public static bool s_bSealUnit0;
		public static bool s_bSealUnit1;
		public static bool s_bSealUnit2;
		public static bool s_bSealUnit3;
		/// <summary>
		/// Pending tap: SetFlag stores a screen position and SetMoveDestination_Player consumes it
		/// once, turning it into m_vFlagPos when the navmesh accepts the point.
		/// </summary>
		private bool m_bTapped;																											// タップされた
		private Vector3d m_vTapPos;																										// タップされた位置
		private Vector3d m_vFlagPos;																									// 移動フラグの位置
		private bool m_bChangeFlag;																										// 移動フラグが変わった
		public double m_fFlagSendTime;																									// 移動フラグ送信時刻
		public double m_fFlagRecvTime;																									// 移動フラグ受信時刻
		public int m_iFlagRenderLevel;																									// 移動フラグ表示レベル
		public int m_iFlagRenderMax;																									// 移動フラグ表示最大
		private bool m_bIsPlayer;																										// プレイヤーか
		private bool m_bOccupationingTower;																								// 占領中
		private CObjTower m_cOccupationingTower;																						// 占領中の塔

		// 撃破された時の情報
		private string m_sLastAttackerPartyName;
		/// <summary>
		/// Killer details written by OnDeadUnit for the local player and shown by the respawn telop
		/// in Co_BackToPortal; an empty party name leads to the plain telop.
		/// </summary>
		private string m_sLastAttackerMessage;
		private int m_iLastAttackerIconNo;
		private string m_sLastAttackerIconNo;
		private eTEAMID m_eLastAttackerTeam;
		private string m_sKillerUnitMessage;
		private string m_sKillerUnitIcon;
		private string m_sKillerUnitName;
		
		/////////////////////////////////////////////////
		// Static

		public CPartyAgent ()	// ★本来コンストラクタは必要ない。
		{
			// Defaults for the killer details; icon number 2 is also the floor OnDeadUnit applies
			// to attacker icons.
			m_sLastAttackerPartyName = string.Empty;
			m_sLastAttackerMessage = string.Empty;
			m_iLastAttackerIconNo = 2;
			m_sLastAttackerIconNo = string.Empty;
			m_eLastAttackerTeam = eTEAMID.NULL_TEAM;
			m_sKillerUnitMessage = string.Empty;
			m_sKillerUnitIcon = string.Empty;
			m_sKillerUnitName = string.Empty;
			// Sized 37 and 6 to match the checks in OnBirth, which reallocate only when a shorter
			// array is found.
			m_piBPIncrementCount = new int[37];
			m_piBPCategoryCount = new int[6];
			m_dtDefeated = new Dictionary<string, CDefeatedMemory>();
			// Both are indexed by another party's m_iPartyID.
			m_piPartyDefeatBySkillAT = new int[30];															// 30個固定
			m_piPartyRememberGrudgeAT = new int[30];														// 30個固定
			m_pcFindAgents = new CBaseActor[30];														   	// なんで30個なの？？！
			m_pfFindDistsSq = new double[30];																// なんで30個なの？？！
			m_pcTargetUnits = new CUnitBase[4];
			m_cRayHit = new RaycastHit();
			m_vNowColliderVector = Vector3d.zero;
			
			m_cOneNotify = new COneNotify();
		}

		/// <summary>
		/// Fills every empty seat of every registered party; UnitCreate skips occupied seats, so a
		/// second call only refills seats emptied in between.
		/// </summary>
		static public void AllUnitsCreate ()
		{
			foreach (CPartyAgent partyAgent in s_dtAgentsAll.Values) {
				partyAgent.AllUnitCreate();
			}
		}

		/// <summary>
		/// Seat offsets under m_tUnitCoodinate: seats 0 and 1 at z = +2.5, seats 2 and 3 at z =
		/// -2.5, each at x = ±2.5, forming a 5 by 5 square lifted 0.1 above the party origin.
		/// </summary>
		static public Vector3d[] s_pvUnitPos = new Vector3d[] {												// 各ユニットの土台位置
			new Vector3d(-2.5, 0.1, +2.5),
			new Vector3d(+2.5, 0.1, +2.5),
			new Vector3d(-2.5, 0.1, -2.5),
			new Vector3d(+2.5, 0.1, -2.5),
		};

		//**************************************************
		// インスタンス探し（パーティID）
		//**************************************************
		static public CPartyAgent GetParty (int iPartyID)
		{
			// A negative ID stands for the local player, which is null when none is registered.
			if (iPartyID < 0) {
				return GetLocalPlayer();
			}
			string sPartyID = CDef.PartyID_ItoS(iPartyID);
			if (s_dtAgentsAll.ContainsKey(sPartyID) == true)
				return s_dtAgentsAll[sPartyID];
			else
				return null;
		}

		//**************************************************
		// インスタンス探し（パーティ名）
		//**************************************************
		static public CPartyAgent GetParty (string sPartyName)
		{
			if (s_dtPartyName.ContainsKey(sPartyName) == true)
				return s_dtPartyName[sPartyName];
			else
				return null;
		}

		//**************************************************
		// チーム取得（パーティID）
		//**************************************************
		static public eTEAMID GetTeam (int iPartyID)
		{
			// IDs from 15 up belong to the east team and everything below to the west; no upper
			// bound is checked.
			if (iPartyID >= 15) {
				return eTEAMID.EAST_TEAM;
			} else {
				return eTEAMID.WEST_TEAM;
			}
		}

		//**************************************************
		// インスタンス探し（CDeck）
		//**************************************************
		static public CPartyAgent GetTeamParty (eTEAMID eTeam)
		{
			// Returns the first party of the team in registration order, or null.
			foreach (CPartyAgent cAgent in s_dtAgentsAll.Values) {
				if (cAgent.m_eTeam == eTeam) {
					return cAgent;
				}
			}
			return null;
		}
		
		//**************************************************
		// パーティ数取得
		//**************************************************
		static public int GetPartyNumber (eTEAMID eTeam=eTEAMID.NULL_TEAM)
		{
			// NULL_TEAM or any other value gives the count of registered parties from the table.
			if (eTeam == eTEAMID.WEST_TEAM || eTeam == eTEAMID.EAST_TEAM) {
				return (CPartyAgent.s_piPartyNum[(int)eTeam]);
			} else {
				return (CPartyAgent.s_dtAgentsAll.Count);
			}
		}

		//**************************************************
		// プレイヤー数取得
		//**************************************************
		static public int GetPlayerNumber ()
		{
			return (CPartyAgent.s_iPlayerNum);
		}

		//**************************************************
		// パーティ撃破数の取得
		//**************************************************
		static public int GetDefeatedParties (eTEAMID eTeam)
		{
			int iParties = 0;
			// Counts parties of the team destroyed at least once, not the number of defeats.
			foreach (CPartyAgent party in s_dtAgentsAll.Values) {
				if (party.m_eTeam == eTeam && party.m_iDefeatedCount > 0) {
					iParties++;
				}
			}
			return iParties;
		}

		//**************************************************
		// プレイヤールートでの視点から見たパーティの種類
		//**************************************************
		static public eBELONGPARTY GetLocalBelong (eTEAMID eTeam)
		{
			// With a joined local party, teams are judged against its team; during replays
			// everything is FRIEND; otherwise against JoinTeamID. A team that is neither the
			// reference team nor its opposite is UNKNOWN.
			if (CCLConnect.Listener.IsInJoinPlayer == true && GetLocalPlayer() != null) {
				if (GetLocalPlayer().m_eTeam == eTeam) {
					return (eBELONGPARTY.FRIEND);
				} else if (GetLocalPlayer().m_eTeam == CDef.OPPOSITETEAM[(int)eTeam]) {
					return (eBELONGPARTY.ENEMY);
				} else {
					return (eBELONGPARTY.UNKNOWN);
				}
			} else {
				if (CCLConnect.Instance.IsReplaying() == true) {
					return (eBELONGPARTY.FRIEND);
				} else {
					if (CCLConnect.Listener.JoinTeamID == eTeam) {
						return (eBELONGPARTY.FRIEND);
					} else if (CCLConnect.Listener.JoinTeamID == CDef.OPPOSITETEAM[(int)eTeam]) {
						return (eBELONGPARTY.ENEMY);
					} else {
						return (eBELONGPARTY.UNKNOWN);
					}
				}
			}
		}

		//**************************************************
		// 産まれる（オフライン用）
		//**************************************************
		static public GameObject Birth (string sPartyID, string sUserID, Transform tParent, eTEAMID eTeam, Vector3d vBirthPos, Quaternion qBirthRot, bool bIsPlayer)
		{
			// Takes the frame from the prefab pool; a failed spawn returns null without
			// registering anything.
			GameObject oPartyAgent = CPrefabLoader.Instance.Spawn("NPC_Party_Frame", Vector3d.ToF(vBirthPos), qBirthRot, tParent);
			if (oPartyAgent == null) {
				return null;
			}
			CPartyAgent cPartyAgent = oPartyAgent.GetComponent<CPartyAgent>();
			cPartyAgent.m_bIsPlayer = bIsPlayer;
			cPartyAgent.m_tTransform.localScale = new Vector3(1, 1, 1);
			// Zeroing localPosition and then writing the world position leaves the object at
			// vBirthPos whatever its parent is.
			cPartyAgent.m_tTransform.localPosition = Vector3.zero;
			cPartyAgent.m_tTransform.position = Vector3d.ToF(vBirthPos);
			cPartyAgent.m_tTransform.rotation = qBirthRot;

			// The PC_ or NPC_ prefix becomes part of the object name and so of the s_dtPartyName
			// key; quest settings are always taken here.
			cPartyAgent.OnBirth((bIsPlayer ? "PC" : "NPC") + "_" + sPartyID, sPartyID, sUserID, eTeam, true);
			
			return (oPartyAgent);
		}

		// 同じ場所に今のパーティを生成
		public void ReStart () {
			// Moves the party to the spawn point CMapMan gives for it now, through Warp, so the
			// move goes out as a warp with the next input.
			Vector3d vPos;
			double	dRot;
			CMapMan.Instance.GetNowPartyPos(this, out vPos, out dRot);
			Warp(vPos, dRot);
		}

		//**************************************************
		// 産まれる（オンライン用）
		//**************************************************
		static public GameObject ReBirth (GameObject oParty, string sPartyID, string sUserID, Transform tParent, eTEAMID eTeam, bool bIsPlayer, bool bQuestWrite)
		{
			CPartyAgent cPartyAgent = oParty.GetComponent<CPartyAgent>();
			Vector3d	vBirthPos;
			double		dBirthAngle;
			// The spawn point is read first, while the agent still has its old registration.
			CMapMan.Instance.GetNowPartyPos(cPartyAgent, out vBirthPos, out dBirthAngle);

			// Cleanup and reset run in place on the same object instead of through the pool:
			// OnDespawned drops the old counts and table entries, so the Add calls in OnBirth do
			// not meet existing keys, and OnSpawned clears the identity fields.
			cPartyAgent.OnDespawned();

			cPartyAgent.m_bIsPlayer = bIsPlayer;

			cPartyAgent.OnSpawned();
			cPartyAgent.m_tTransform.localScale = new Vector3(1, 1, 1);
			cPartyAgent.m_tTransform.localPosition = Vector3.zero;
			cPartyAgent.m_tTransform.position = Vector3d.ToF(vBirthPos);
			cPartyAgent.m_tTransform.rotation = CMath.DegtoQuat(dBirthAngle);
			// Forced raycast so the party starts on the ground instead of blending from an old
			// height.
			cPartyAgent.UpdateYPos(true);
			
			cPartyAgent.OnBirth((bIsPlayer ? "PC" : "NPC") + "_" + sPartyID, sPartyID, sUserID, eTeam, bQuestWrite);
			
			// OnBirth has to come before Warp and FirstStep: Warp calls WarpFlag, which checks
			// IsLocalPlayer against the s_pLocalPlayer set during OnBirth, and FirstStep starts
			// the coroutine that reads the freshly reset state.
			cPartyAgent.Warp(vBirthPos, dBirthAngle);
			
			cPartyAgent.FirstStep();

			// ユニット
			cPartyAgent.AllUnitCreate();
			// AllUnitCreate has filled all four seats, so every entry is started.
			for (int iU=0; iU<cPartyAgent.m_pUnits.Length; iU++) {
				cPartyAgent.m_pUnits[iU].FirstStep();
			}

			return (oParty);
		}

		//**************************************************
		// 死ぬ
		//**************************************************
		static public void Death (GameObject oObject)
		{
			// Returns the object to the prefab pool; the static tables are not touched here.
			CPrefabLoader.Instance.Despawn(oObject.transform);
		}

		//**************************************************
		// 血吐いて死ぬ
		//**************************************************
		static public void AllClear ()
		{
			// Keys are copied first so that despawning does not happen while s_dtAgentsAll itself
			// is being enumerated.
			List<string> pcList = new List<string>();												// 死ぬリスト
			foreach (string sPartyID in s_dtAgentsAll.Keys) {
				pcList.Add(sPartyID);
			}
			foreach (string sPartyID in pcList) {
				// Unity's overloaded equality treats destroyed objects as null, so entries whose
				// object is already destroyed are skipped.
				if( s_dtAgentsAll[sPartyID] != null && s_dtAgentsAll[sPartyID].gameObject != null )
				    Death(s_dtAgentsAll[sPartyID].gameObject);
			}
			// Both tables are emptied afterwards, so entries whose object was already gone are
			// dropped too.
			s_dtAgentsAll.Clear();
			s_dtPartyName.Clear();
		}

		//**************************************************
		// スコアボード設定すべて
		//**************************************************
		static public void SetScoreBoardAll (bool bSendName=false)
		{
			foreach (CPartyAgent cAgent in s_dtAgentsAll.Values) {
				cAgent.SetScoreBoard(bSendName);
			}
		}

		//**************************************************
		// エーストップ決める
		//**************************************************
		static public void DecideAceParty ()
		{
			// Both teams start with no ace; the early return below leaves them that way.
			s_piPartyAce[(int)eTEAMID.EAST_TEAM] = -1;
			s_piPartyAce[(int)eTEAMID.WEST_TEAM] = -1;

			// AbsTime × SPAN is elapsed battle seconds. Before AceTime seconds, or in quests that
			// hide the crown, crowns are hidden and no party is ace.
			if (CFixTime.AbsTime * CFixTime.SPAN < CGameParam.Instance.Party.AceTime ||
				CMenuMan.Instance.IsQuest() == true && CMenuMan.Instance.QuestSetting.m_bNoDrawAceCrown == true)
			{
				CRenderManager.FieldObject.SetAceCrownRender(false, false, eTEAMID.NULL_TEAM);
				return;
			}

			CPartyAgent cRedAce = null, cBlueAce = null;
			int iRedAceBP = 0, iBlueAceBP = 0;
			int iBp;

			// Per team the highest positive total wins; totals of 0 or less never qualify. On
			// equal totals the party whose last gain came earlier wins: A and B at 50 points with
			// last gains at ticks 300 and 200 give B, in either visiting order. Every team other
			// than EAST is ranked into the WEST slot.
			foreach (CPartyAgent cParty in s_dtAgentsAll.Values) {
				iBp = cParty.m_cBattlePoint.GetTotalPoint();
				if (iBp <= 0) {
					continue;
				}
				if (cParty.m_eTeam == eTEAMID.EAST_TEAM) {
					if (iRedAceBP > iBp) {
						continue;
					}
					if (iRedAceBP == iBp && cRedAce != null && cRedAce.m_iAddLastBPTime <= cParty.m_iAddLastBPTime) {
						continue;
					}
					cRedAce = cParty;
					s_piPartyAce[(int)eTEAMID.EAST_TEAM] = cParty.m_iPartyID;
					iRedAceBP = iBp;
				} else {
					if (iBlueAceBP > iBp) {
						continue;
					}
					if (iBlueAceBP == iBp && cBlueAce != null && cBlueAce.m_iAddLastBPTime <= cParty.m_iAddLastBPTime) {
						continue;
					}
					cBlueAce = cParty;
					s_piPartyAce[(int)eTEAMID.WEST_TEAM] = cParty.m_iPartyID;
					iBlueAceBP = iBp;
				}
			}

			bool bIsRedAce = false, bIsBlueAce = false;
			int iRedPartyIconNo = 0, iBluePartyIconNo = 0;
			if (cRedAce != null) {
				// Each call adds one to the winners' m_iAceTime.
				cRedAce.AddAceCount();
				bIsRedAce = true;
				iRedPartyIconNo = s_piPartyAce[(int)eTEAMID.EAST_TEAM];
			}
			if (cBlueAce != null) {
				cBlueAce.AddAceCount();
				bIsBlueAce = true;
				iBluePartyIconNo = s_piPartyAce[(int)eTEAMID.WEST_TEAM];
			}
			// Crowns are drawn only from the local player's team viewpoint; without a local player
			// they are hidden.
			if (CPartyAgent.GetLocalPlayer() != null) {
				CRenderManager.FieldObject.SetAceCrownRender(bIsBlueAce, bIsRedAce, CPartyAgent.GetLocalPlayer().m_eTeam);
				CRenderManager.FieldObject.UpdateAceCrownParty(iBluePartyIconNo, iRedPartyIconNo);
			} else {
				CRenderManager.FieldObject.SetAceCrownRender(false, false, eTEAMID.NULL_TEAM);
			}
		}

		//////////////////////////////////////////////////////////////////
		// Accessor
		//////////////////////////////////////////////////////////////////

		public CBattlePoint BattlePoint		{ get { return m_cBattlePoint; } }

		public bool IsViewSprite			{ get { return m_bIsViewSprite; } }

		//**************************************************
		// ボスかどうか
		//**************************************************
		public bool IsBoss ()
		{
			if (m_cQuestSet != null && m_cQuestSet.m_bIsBoss == true) {
				return true;
			}
			return false;
		}

		public Vector3d TargetPos			{ get { return m_vTargetPos; } }

		public Vector3d LastStep			{ get { return m_vLastStep; } }

		//**************************************************
		// 今のコスト
		//**************************************************
		public double NowCost ()
		{
			return m_fNowCost;
		}

		//**************************************************
		// 予約分を引いたコスト
		//**************************************************
		public double ProvisionalCost ()
		{
			// Reserved cost is non-zero only for the local player, so for other parties this
			// equals NowCost.
			return m_fNowCost - ReservedCost();
		}

		//**************************************************
		// コスト1つ分が貯まる秒数
		//**************************************************
		public double ManaPerSecond ()
		{
			// Seconds needed for one cost point, chosen by how many unit types the deck holds; any
			// count other than 2 and 3 uses the type-1 rate.
			switch (m_cDeck.UnitTypes()) {
				case 1:
				default:
					return CGameParam.Instance.Mana.UpdateOneSecondType1;
				case 2:
					return CGameParam.Instance.Mana.UpdateOneSecondType2;
				case 3:
					return CGameParam.Instance.Mana.UpdateOneSecondType3;
			}
		}

		//**************************************************
		// コストゲージの割合
		//**************************************************
		public double PerCostGauge ()
		{
			// Fraction of the next point already charged, kept within 0..1: 1.5 seconds of gauge
			// at 3 seconds per point gives 0.5.
			return Mathd.Clamp(m_fCostGauge / ManaPerSecond(), 0, 1);
		}

		//**************************************************
		// コストを使う
		//**************************************************
		public double UseCost (int iValue)
		{
			// In training without default mana nothing is spent and the cost stays as it is.
			if (CMenuMan.Instance.BattleMode == eBATTLEMODE.TRAINING && CDeckEdit.s_bManaDefault == false) {
				return m_fNowCost;
			}
			// Spending is all or nothing: with too little cost nothing changes and no event is
			// logged, and the remaining cost is returned in every case, so a refusal shows only as
			// an unchanged value.
			if (m_fNowCost >= iValue) {
				m_fNowCost -= iValue;
				CCLConnect.BattleLog.AddEvent(new EBMana((byte)m_iPartyID, (byte)m_fNowCost));
			}
			return m_fNowCost;
		}

		//**************************************************
		// コストを設定
		//**************************************************
		public void SetCost (double fValue)
		{
			m_fNowCost = fValue;
			m_fCostGauge = 0;
		}

		//**************************************************
		// コスト加算（端数はゲージに加算）
		//**************************************************
		public void AddCost (double fValue, bool bByTime=false, eMANA_UP_ACTION eAction=eMANA_UP_ACTION.GIMMICK)
		{
			// In quests that disable crystal mana, gimmick gains that are not time-based are
			// ignored. OnBirth adds the deck's starting mana with the default arguments, so that
			// is ignored in this case as well.
			if (bByTime == false && eAction == eMANA_UP_ACTION.GIMMICK && m_cQuestSet != null && m_cQuestSet.m_bManaCrystalAdd == false) {
				return;
			}
			// The whole part goes straight into the cost and the fraction into the gauge as
			// seconds: adding 2.4 with 3 seconds per point adds 2 points and 1.2 seconds of gauge.
			double dInteger = Math.Truncate(fValue);
			double dFraction = fValue % 1.0;
			m_fNowCost += dInteger;
			double dMaxMana = CGameParam.Instance.Mana.MaxMana;
			if (m_cQuestSet != null) {
				dMaxMana = m_cQuestSet.m_fManaMax;
			}
			// Only the whole part is clamped to the maximum; the fraction still reaches the gauge.
			m_fNowCost = Mathd.Clamp(m_fNowCost, 0, dMaxMana);
			m_fCostGauge += dFraction * ManaPerSecond();
			// Timed ticks log the absolute cost; other gains log the whole-number increase and its
			// cause.
			if (bByTime == true) {
				CCLConnect.BattleLog.AddEvent(new EBMana((byte)m_iPartyID, (byte)m_fNowCost));
			} else {
				CCLConnect.BattleLog.AddEvent(new EBManaUp((byte)m_iPartyID, (byte)dInteger, eAction));
			}
			if (IsLocalPlayer() == true) {
				CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.COST_ADD, (int)dInteger);
				// The pop-up animation shows only for non-timed gains of at least one point.
				if (bByTime == false && fValue >= 1.0) {
					CRenderManager.PlayCostUpAnim((int)fValue);
				}
			}
		}

		//**************************************************
		// 予約されているコスト
		//**************************************************
		public double ReservedCost ()
		{
			return m_fReservedCost;
		}

		/// <summary>
		/// Reservations are tracked only for the local player; for other parties these leave the
		/// value at zero and return it.
		/// </summary>
		public double AddReserveCost (double fReserve)
		{
			if (IsLocalPlayer() == true) {
				m_fReservedCost += fReserve;
			}
			return m_fReservedCost;
		}

		public double SubReserveCost (double fReserve)
		{
			if (IsLocalPlayer() == true) {
				m_fReservedCost -= fReserve;
			}
			return m_fReservedCost;
		}

		public bool IsAttackingAnim
		{
			get {
				if (COfflineField.IsPaused() == true) {
					return false;
				}
				return m_bIsAttacking;
			}
		}

		//**************************************************
		// エリートか（一定時間生存している）
		//**************************************************
		public bool IsElite ()
		{
			// m_iSurvivorTime counts fixed steps, so multiplying by SPAN gives seconds alive in
			// this life; with SPAN 0.1 and EliteTime 60 the party would turn elite after 600
			// steps.
			if (m_iSurvivorTime * CFixTime.SPAN >= CGameParam.Instance.Party.EliteTime) {
				return true;
			}
			return false;
		}

		//**************************************************
		// エーストップか
		//**************************************************
		public bool IsAce ()
		{
			if (m_iPartyID == s_piPartyAce[(int)m_eTeam]) {
				return true;
			}
			return false;
		}

		//////////////////////////////////////////////////////////////////
		// Monobehaviour
		//////////////////////////////////////////////////////////////////

		//**************************************************
		// 初め
		//**************************************************
		public override void Awake ()
		{
			base.Awake ();

			// Objects made once per component and reused by every later birth, including the
			// four-slot unit array.
			m_cPathMove = new CPathMove();
			m_pUnits = new CUnitBase[4];															// 4つ固定
			m_cBoids = new CBoids();
			m_cWander = new CWander();
		}

		//**************************************************
		// 産まれた直後
		//**************************************************
		public override void OnSpawned ()
		{
			base.OnSpawned ();

			// SpriteRemap
			m_sPartyID = string.Empty;
			// Identity is cleared to empty and -1 so the display methods return early until
			// OnBirth sets it again.
			m_sUserID = string.Empty;
			m_iUserID = -1;
			m_iPartyID = -1;
			m_iTLControllNo = -1;
			m_ePartyCategory = ePARTYCATEGORY.UNKNOWN;
			m_eGodRank = eGOD_RANK_NAME.IRON_1;
			m_oGauge = null;
			m_cGaugeMarker = null;
			m_cGaugeSlider = null;
			m_fGaugeDispTime = 0;
			m_fSkillMarkDispTime = 0;
			m_iTapStateInput = 0;
			m_iSkillInputDeg = 0;
			m_bSuicide = false;
			m_bIsViewSprite = false;
			m_bHaveRightSuppply = false;
			m_iRefleshCount = 0;
			m_iDefeatedCount = 0;
			m_bForceVisible = false;
			m_fForceViewRange = 0f;
			m_bForceInvisible = false;

			m_eMoveStat = eMOVESTAT.NONE;

			// フラグギミック
			m_bAccumDamageChange = false;
			// Pending damage and heal labels are dropped so nothing from a previous life is shown.
			m_fAccumDamageOneFC = 0;
			m_bAccumDamageIncludeSkill = false;
			m_iAccumDamageLastDisp = 0;
			m_bAccumDamageRelationMe = false;
			m_bAccumRecoverChange = false;
			m_fAccumRecoverOneFC = 0;

			CMapMan.AddLog("PARTY ONSPAWNED");
		}

		//**************************************************
		// 産まれた
		//**************************************************
		private void OnBirth (string sName, string sPartyID, string sUserID, eTEAMID eTeam, bool bQuestWrite)
		{
			// The object name becomes the s_dtPartyName key and the key other parties use for this
			// party in m_dtDefeated.
			gameObject.name = sName;
			if( sUserID.Length > 0 )
				gameObject.name += "_" + sUserID;

			m_sPartyID = sPartyID;
			m_iPartyID = CDef.PartyID_StoI(m_sPartyID);
			m_eGodRank = eGOD_RANK_NAME.IRON_1;

			// With bQuestWrite false the quest settings already held are kept.
			if (bQuestWrite == true) {
				if (CMenuMan.Instance.IsQuest() == true) {
					// The settings entry is looked up by numeric party ID, so the quest table
					// needs an entry for every ID in use.
					m_cQuestSet = CMenuMan.Instance.QuestSetting.m_peParties[m_iPartyID].Clone();
				} else {
					m_cQuestSet = null;
				}
			}

			m_sUserID = sUserID;
			m_iUserID = CDef.UserID_StoI(m_sUserID);
			m_eTeam = eTeam;
			// Target starts at the current position so the party does not set off before a
			// destination is chosen.
			m_vTargetPos = m_vPositiond;
			m_bForceTarget = false;

			m_tUnitCoodinate = m_tTransform.GetChild(0);

			// Staggers the first ground raycast by party ID: UpdateYPos adds 0.1 per step and
			// raycasts on reaching 1, so ID 0 starts at 0.9 and samples on its first step while ID
			// 3 starts at 0.6 and samples on its fourth.
			m_fYLerp = 1f - m_iPartyID * 0.1f - 0.1f;
			m_fYPositionSrc = m_tTransform.position.y;
			m_fYPositionDst = m_tTransform.position.y;

			// ターゲット情報
			m_cTargetTower = null;
			m_cOccupationTower = null;
			m_cTerritoryTower = null;
			m_cLastOccupationTower = null;
			m_cInsideTower = null;
			m_iOccupationStartTime = 0;
			m_iOccupationLastTime = 0;
			m_iOccupationEnemyLastTime = 0;

			// 予約されている分のデッキコスト
			m_fReservedCost = 0;
			m_iSkillRequestedAT = 0;

			// 敵情報
			m_cTargetEnemy = null;
			m_cLockonEnemy = null;
			m_iLockonStartTime = 0;

			m_iNextSetTowerTime = 0;
			m_cMinDistEnemy = null;
			// Infinity makes any later distance smaller.
			m_fMinSqDistEnemy = float.PositiveInfinity;

			// 自分を攻撃したパーティとそのダメージ量
			m_dtDefeated.Clear();
			m_iNextMultiUnitAT = 0;

			// 撃破情報
			m_iLastUnitDefeatAT = 0;
			for (int i=0; i<m_piPartyDefeatBySkillAT.Length; i++) {
				m_piPartyDefeatBySkillAT[i] = 0;
			}

			// 攻撃を受けた情報
			for (int i=0; i<m_piPartyRememberGrudgeAT.Length; i++) {
				m_piPartyRememberGrudgeAT[i] = 0;
			}

			// 重体情報
			m_iSeriousInjuryAT = 0;
			m_fLastAvarageHPPercent = 1f;

			// 移動に使用
			m_cBoids.Init(m_vPositiond, this);
			m_cWander.Init(m_tTransform);

			// コスト
			m_fCostGauge = 0;
			m_iNPCNextSummonCheckTime = 0;
			m_iNPCLastSummonStone = 0;

			// バトル関連
			m_bIsAttacking = m_bIsCooldown = false;
			// Fight, move and cooldown ticks start at now, so the cooldown counts as already
			// reached.
			m_iLastFightAT = m_iLastMoveAT = m_iCooldownAT = CFixTime.AbsTime;

			// Dictionary保持
			m_fLastSendDeg = m_tTransform.rotation.eulerAngles.y;
			CMapMan.AddLog(string.Format("ONBIRTH PARTYID {0}", m_sPartyID));
			// Registration comes after the name and IDs are set; OnDespawned undoes it.
			s_dtAgentsAll.Add(m_sPartyID, this);
			s_dtPartyName.Add(gameObject.name, this);

			s_piPartyNum[(int)eTeam]++;
			s_iPartyNum++;

			// OnBirth_Player sets s_pLocalPlayer, so it must run before the IsLocalPlayer checks
			// below for this party to be categorised and handled as local.
			if (IsPlayer() == true) {
				OnBirth_Player();
				s_iPlayerNum++;
			}

			// Category: local party PLAYER, other players USER, plain NPCs NPC_GHOST; ghosts
			// become USER_GHOST when they are players and NPC_GHOST otherwise.
			if (IsGhost() == false) {
				if (IsLocalPlayer() == true) {
					m_ePartyCategory = ePARTYCATEGORY.PLAYER;
				} else if (IsPlayer() == true) {
					m_ePartyCategory = ePARTYCATEGORY.USER;
				} else {
					m_ePartyCategory = ePARTYCATEGORY.NPC_GHOST;
				}
			} else {
				if (IsPlayer() == true) {
					m_ePartyCategory = ePARTYCATEGORY.USER_GHOST;
				} else {
					m_ePartyCategory = ePARTYCATEGORY.NPC_GHOST;
				}
			}
			// Players and ghosts take their shown name from BattleMember by user ID; plain NPCs
			// show none unless training sets one below.
			if (IsPlayer() == true || IsGhost() == true) {
				m_sDispName = CCLConnect.Listener.BattleMember[m_sUserID].playerName;
			} else {
				m_sDispName = string.Empty;
			}

			// ナビメッシュ
			m_oNaviControl = CPrefabLoader.Instance.Spawn("PartyNavi", Vector3.zero, Quaternion.identity, CMenuMan.Instance.RootNavi.transform);
			m_oNaviControl.name = "PartyNavi_" + m_sPartyID;
			m_cPathMove.Init(m_oNaviControl.GetComponent<NavMeshAgent>(), m_vPositiond, CMath.VecXZtoDeg(new Vector3d(m_tTransform.forward)));
			// Zero makes ForwardPath1 snap a non-local party's path mover to its position on the
			// next call.
			m_iForwardPath = 0;

			// デッキ構築
			if (IsPlayer() == true || IsGhost() == true) {
				// プレイヤー
				if (m_cQuestSet != null && m_cQuestSet.m_bUseMasterDataDeck == false) {
					// Player deck data, first match wins: quest parties with their own unit list,
					// then members found in BattleMember; a missing member reports a crash-class
					// error and puts the client into network error.
					CCLConnect.Instance.BattleDataMan.SetSpecifyParty(m_sPartyID, m_cQuestSet.m_peUnitID,
																		CCLConnect.Listener.BattleMember[m_sUserID].playerName,
																		CCLConnect.Listener.BattleMember[m_sUserID].nickName,
																		CCLConnect.Listener.BattleMember[m_sUserID].playerIconUnitNo,
																		(int)eGOD_RANK_NAME.MITHRIL_1);
				} else if (CCLConnect.Listener.BattleMember.ContainsKey(m_sUserID) == true){
					// リザルト(battleMemberに入っている/メモリー無い)
					CCLConnect.Instance.BattleDataMan.SetPlayer(m_sPartyID, CCLConnect.Listener.BattleMember[m_sUserID]);
					CCLConnect.Instance.DumpBattleData(m_sPartyID, "Player[" + m_sPartyID + "]Birth:");
				} else {
					ConsoleInput.AddText("BattleMember " + m_sPartyID + " not found!");
					CCLConnect.Instance.ErrorReport(eERROR_CATEGORY.ERROR_WORLD_BATTLE, eERROR_ISSUE_B.CRASH_ERROR, eERROR_PROCESS_B.RESTART);
					CCLConnect.Instance.SetNetworkError();
				}
			} else {
				// NPC
				if (CMenuMan.Instance.IsQuest() == true) {
					// NPC deck data: quests use their own unit list or a referenced master deck,
					// training derives both values from the NPC level (level 3 gives 10 and 17), a
					// debug dummy ID of 2 or more is used directly, and otherwise the debug
					// default deck.
					if (m_cQuestSet.m_bUseMasterDataDeck == false) {
						CCLConnect.Instance.BattleDataMan.SetSpecifyParty(m_sPartyID, m_cQuestSet.m_peUnitID, "NPC-" + m_sPartyID,
																		0, 0, (int)eGOD_RANK_NAME.MITHRIL_1);
					} else {
						CCLConnect.Instance.BattleDataMan.SetNPC(m_sPartyID, m_cQuestSet.m_iRefMasterDataDeck, (int)eGOD_RANK_NAME.MITHRIL_1);
					}
				} else if (CMenuMan.Instance.BattleMode == eBATTLEMODE.TRAINING) {
					CCLConnect.Instance.BattleDataMan.SetNPC(m_sPartyID, CDeckEdit.s_iNPCLevel + 7, CDeckEdit.s_iNPCLevel * 5 + 2);
					COneBattleData cData = CCLConnect.Instance.BattleDataMan.GetBattleData(m_sPartyID);
					m_sDispName = cData.Profile.PlayerName;
				} else if (CDebugParam.Instance.DummyNPCID >= 2) {
					CCLConnect.Instance.BattleDataMan.SetNPC(m_sPartyID, CDebugParam.Instance.DummyNPCID, (int)CDebugParam.Instance.QuickBattleNPCRank);
				} else {
					CCLConnect.Instance.BattleDataMan.SetSpecifyParty(m_sPartyID, CDebugParam.Instance.GetDefaultNPCDeck(), "NPC-" + m_sPartyID,
																		0, 0, (int)CDebugParam.Instance.QuickBattleNPCRank);
				}
				CCLConnect.Instance.DumpBattleData(m_sPartyID, "NPC[" + m_sPartyID + "]Birth:");
			}

			// バトル関連
			COneBattleData cBattleData = CCLConnect.Instance.BattleDataMan.GetBattleData(m_sPartyID);
			m_cBattlePoint = cBattleData.BattlePoint;
			m_eGodRank = (eGOD_RANK_NAME)cBattleData.Profile.GodLevel;
			// Players and quest parties get a handicap built from their rank; other NPCs use the
			// configured one for that rank.
			if (IsPlayer() == true || CMenuMan.Instance.IsQuest() == true) {
				m_cHandicap = new CNPCHandicap(m_eGodRank);
			} else {
				m_cHandicap = CGameParam.Instance.Battle.GetNPCHandicap(m_eGodRank);
			}

			m_iAppearanceTime = 0;
			m_iMaxSurvivorTime = 0;
			m_iSurvivorTime = 0;
			m_iMaxEnemyDefeatContinuity = 0;
			m_iEnemyDefeatContinuity = 0;

			m_fPoolOccupiedPower_Area = 0;
			m_fUsedOccupiedPower_Area = 0;
			m_fPoolOccupiedPower_Weapon = 0;
			m_fUsedOccupiedPower_Weapon = 0;
			m_fPoolHPDamage_Creature = 0;
			m_fUsedHPDamage_Creature = 0;

			m_iPoolBuffedUnits = 0;
			m_iUsedBuffedUnits = 0;
			m_iPoolDebuffedUnits = 0;
			m_iUsedDebuffedUnits = 0;
			m_fPoolHealHP = 0;
			m_fUsedHealHP = 0;
			m_fPoolSkillStorage = 0;
			m_fUsedSkillStorage = 0;

			m_iAddLastBPTime = 0;
			m_iAceTime = 0;
			m_iEliteTime = 0;
			// Arrays are kept when long enough, and the loops clear only from index 2 up.
			if (m_piBPIncrementCount == null || m_piBPIncrementCount.Length < 37) {
				m_piBPIncrementCount = new int[37];
			}
			for (int i=2; i<37; i++) {
				m_piBPIncrementCount[i] = 0;
			}
			if (m_piBPCategoryCount == null || m_piBPCategoryCount.Length < 6) {
				m_piBPCategoryCount = new int[6];
			}
			for (int i=2; i<6; i++) {
				m_piBPCategoryCount[i] = 0;
			}

			// デッキ構築
			int iShuffleStart = CDebugParam.Instance.DeckShuffleStart;
			int iDeckSheets = CDebugParam.Instance.DeckSheets;
			if (CMenuMan.Instance.IsQuest() == true) {
				iDeckSheets = m_cQuestSet.m_iInDeckNum;
				if (m_cQuestSet.m_bDeckFix == true) {
					iShuffleStart = iDeckSheets;
				} else {
					iShuffleStart = 1;
				}
			}
			m_cDeck = new CDeck((int)CMath.GetRandomSeed() + (int)m_iPartyID, iDeckSheets, iShuffleStart, this);

			// コスト初期化
			if (CMenuMan.Instance.BattleMode == eBATTLEMODE.TRAINING && CDeckEdit.s_bManaDefault == false) {
				// Training without default mana starts at the full maximum with an empty gauge.
				m_fNowCost = CGameParam.Instance.Mana.MaxMana;
				m_fCostGauge = 0;
			} else {
				if (m_cQuestSet == null) {
					// Parties born later get extra starting cost: elapsed seconds divided by
					// seconds per point, times Middle, capped at MaxMiddle; 60 seconds at 3
					// seconds per point with Middle 0.5 gives 10 before the cap. Quests use their
					// own initial mana instead.
					double dMiddle = CFixTime.ItoF(CFixTime.AbsTime) / ManaPerSecond() * CGameParam.Instance.Mana.Middle;
					dMiddle = Mathd.Clamp(dMiddle, 0, CGameParam.Instance.Mana.MaxMiddle);
					m_fNowCost = CGameParam.Instance.Mana.Initial + dMiddle;
				} else {
					m_fNowCost = m_cQuestSet.m_fInitialMana;
				}
				// The deck's starting mana goes through AddCost with its default arguments, so it
				// counts as a gimmick gain and is clamped to the maximum.
				AddCost(m_cDeck.InitialMana());
			}


			// The battle guide starts only for the local player in a non-quest world battle, with
			// the guide switched on, a god rank no higher than the display rank, and the guide not
			// already active.
			if (IsLocalPlayer() == true &&
				CMenuMan.Instance.IsQuest() == false && (int)CMenuMan.Instance.BattleMode == (int)eBATTLEMODE.WORLD &&
				CDebugParam.Instance.BattleGuide.GuideOn == true && (int)m_eGodRank <= CDebugParam.Instance.BattleGuide.GuideDispRank &&
				CMenuMan.Instance.BattleGuide.activeInHierarchy == false)
			{
				CMenuMan.Instance.SetQuestWindow(true);
				CQuestMan.Instance.StartQuestFSM(CMenuMan.Instance.BattleGuide);
				ConsoleInput.AddText("godrank=" + m_eGodRank + ". Guide FSM Start!");
			}

			// ログ書いておく
			if (CDebugParam.Instance.WriteGameLog == true) {
				// Logs the deck seed and each unit number of the troop.
				StringBuilder stBuf = CMapMan.LogBuf;
				stBuf.AppendFormat("PARTY BIRTH {0} SEED {1} DECK ", m_sPartyID, (int)CMath.GetRandomSeed() + (int)m_iPartyID);
				COneBattleData cBd = CCLConnect.Instance.BattleDataMan.GetBattleData(m_sPartyID);
				if (cBd != null) {
					for (int iU=0; iU<cBd.Troop.UnitNumber; iU++) {
						stBuf.AppendFormat("{0:00} ", cBd.Troop[iU].UnitNo);
					}
				}
				CMapMan.AddLog(stBuf.ToString());
			}
			
			// プレイヤー情報の記録
			CCLConnect.BattleLog.AddEvent(new EBJoin((byte)m_iPartyID, m_iUserID, CDef.GetPlayerType(m_sUserID)));
		}

		//**************************************************
		// 新ダメージ情報作成
		//**************************************************
		protected override void SetTakeDamageInfo()
		{
			m_cDamageInfo = new CTakeDamageParty(this);
		}

		//**************************************************
		// 最初の移動
		//**************************************************
		public override void FirstStep ()
		{
			base.FirstStep();

			// The thinking loop is started by name; the NoCoroutine debug switch leaves the party
			// without behaviour phases.
			if (CDebugParam.Instance.NoCoroutine == false) {
				StartCoroutine("Co_Free_Think");
			}
		}

		//**************************************************
		// 死ぬ
		//**************************************************
		public override void OnDespawned()
		{
			base.OnDespawned();

			// Cleanup order: follower, then damage, sprite and gauge while m_iPartyID is still
			// valid, then units, then the nav object after the local player's walked distance has
			// been recorded from it.
			if (GetFollower() != null) {
				GetFollower().EndFollow();
			}

			m_cDamageInfo.AllClear();
			ClearSprite();
			ClearHPGauge();

			AllUnitDelete();
			
			if (m_oNaviControl != null) {
				if (IsLocalPlayer() == true) {
					CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.WALKING_DIST, (int)GetWalkingDistGGM());
				}
				CPrefabLoader.Instance.Despawn(m_oNaviControl.transform);
				m_oNaviControl = null;
				m_cPathMove.Clear();
			}

			if (m_oGauge != null) {
				CPrefabLoader.Instance.Despawn(m_oGauge.transform);
				m_oGauge = null;
				m_cGaugeMarker = null;
				m_cGaugeSlider = null;
			}

			// Counts and registrations are reversed here; the removes are guarded, so a party
			// whose entries are already gone is tolerated.
			s_piPartyNum[(int)m_eTeam]--;
			s_iPartyNum--;

			if (IsPlayer() == true) {
				OnDespawned_Player();
				s_iPlayerNum--;
			}

			if (s_dtAgentsAll.ContainsKey(m_sPartyID) == true) {
				s_dtAgentsAll.Remove(m_sPartyID);
			}
			if (s_dtPartyName.ContainsKey(this.gameObject.name) == true) {
				s_dtPartyName.Remove(this.gameObject.name);
			}

			m_cWander.Release();
			CMapMan.AddLog(string.Format("PARTY ONDESPAWNED {0}", m_sPartyID));
		}
		
	public bool ExistDeckUnitNo(eUNIT_NAME eUnitNo)
	{
		// True when any unit in the party's battle-data troop has the given unit number; false
		// without battle data.
		COneBattleData cBattleData = CCLConnect.Instance.BattleDataMan.GetBattleData(m_sPartyID);
		if (cBattleData != null) {
			for (int iUnitIndex = 0; iUnitIndex < (int)cBattleData.Troop.UnitNumber; iUnitIndex++) {
				if (cBattleData.Troop[iUnitIndex].UnitNo == (int)eUnitNo) {
					return true;
				}
			}
		}
		return false;
	}
	
		//**************************************************
		// バトルポイント追加
		//**************************************************
		private int AddBattlePoint (eBATTLEPOINT_NAME eBpName, CBaseActor cTargetActor, Vector3d vTargetPos, int iValue=0)
		{
			// 賞品データを取得
			MBattlepointMasterData cData;
			// Master data gives the default point, the per-name limit, the category and the effect
			// position.
			MBattlepointMaster.Instance.TryGetMasterData((int)eBpName, out cData);

			// 今回の加算値を決める
			int iNextValue;
			// A positive iValue replaces the master point.
			if (iValue > 0) {													// 数量指定
				iNextValue = iValue;
			} else {															// 指定しない
				iNextValue = cData.Point;
			}
			// The award is cut to stay within the per-name limit: limit 100, current 95 and 10 to
			// add gives 5; at the limit it gives 0.
			if (m_cBattlePoint.GetPoint(eBpName) + iNextValue > cData.Limit) {	// リミットを超えたら切る
				iNextValue = cData.Limit - m_cBattlePoint.GetPoint(eBpName);
			}

			// ポイント上限に行く前でも数/Nの記録はとっておく
			m_piBPIncrementCount[(int)eBpName]++;
			// Counters and local statistics are bumped even when the limit cut the award to zero.
			m_piBPCategoryCount[(int)cData.Pt_group]++;
			if (IsLocalPlayer() == true) {
				CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_BATTLE_POINT, (int)eBpName, 1);
				if (cData.Pt_group == (int)eBATTLEPOINT_CATEGORY.SUPPORT_POINT) {
					CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.BP_GOOD_NUM, 1);
				}
				if (eBpName == eBATTLEPOINT_NAME.PLURAL_BLOW) {
					CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.DEFEAT_COUNTER5, 1);
				}
			}

			// 加算する
			if (iNextValue > 0) {
				// Only a positive amount is added, logged and shown.
				if (IsLocalPlayer() == true) {
					CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.BP_NUM, iNextValue);
				}
				m_cBattlePoint.AddPoint(eBpName, iNextValue);

				// もし BPFactor が0より大きければ、加算された BP に対して FightGaugeDamage を適用する
				if (CGameParam.Instance.Gauge.FightDamage_BPFactor > 0) {
					// With a positive factor the points are also applied as damage to the fight
					// gauge for this party's team.
					CMapMan.Instance.FightGaugeDamage(m_eTeam, iNextValue * CGameParam.Instance.Gauge.FightDamage_BPFactor, false);
				}

				// ログ書いておく
				if (CDebugParam.Instance.WriteGameLog == true) {
					// After logging, the tick of this gain is stored for ace tie-breaks and the
					// scoreboard.
					CMapMan.AddLog(string.Format("ADDBP {0} {1} {2} +{3}pt", m_sPartyID, cData.Bp_name, cData.Pt_group, iNextValue));
				}

				// ログ記録する
				CCLConnect.BattleLog.AddEvent(new EBBattlePoint((byte)m_iPartyID, (byte)eBpName, (byte)iNextValue, (short)m_cBattlePoint.GetTotalPoint()));

				// 獲得時刻を求める
				m_iAddLastBPTime = CFixTime.AbsTime;

				// 最後に獲得したAttackMessageがいらないように、最初に演出機能の外部出力ポイント（表示部品を追加する段階で作ればよい）
				if (IsLocalPlayer() == true && CMapMan.Instance.EnableAddBP(m_eTeam) == true)
				{
					// Gimmick awards appear at the given point; every other position appears at
					// cTargetActor, which must then be non-null.
					Vector3d vEffectPos;
					switch((eBATTLEPOINT_POSITION)cData.Position) {
						case eBATTLEPOINT_POSITION.target_unit:
						case eBATTLEPOINT_POSITION.POSITION_PLAYER:
						case eBATTLEPOINT_POSITION.POSITION_ENEMY:
						case eBATTLEPOINT_POSITION.POSITION_SKILL:
						default:
							vEffectPos = cTargetActor.m_vPositiond;
							break;
						case eBATTLEPOINT_POSITION.POSITION_GIMMICK:
							vEffectPos = vTargetPos;
							break;
					}
					CRenderManager.Telop.PlayGetBPTelop(Vector3d.ToF(vEffectPos), (eBATTLEPOINT_CATEGORY)cData.Pt_group, iNextValue);
					CRenderManager.UIBattlePanelManager.BattleLog.AddBattleLog(new Render.UI.CUIBattleLog.LogInfo((eBATTLEPOINT_CATEGORY)cData.Pt_group, Render.UI.CUIBattleLog.eLogColor.BP, 
					                                                                                              string.Format("{0} +{1}pt", TextManager.Instance.GetText(eTEXT.BP_NAME, (int)eBpName), iNextValue)));
				}
			}
			// Returns the amount actually added, which can be 0 after the limit.
			return iNextValue;
		}

		//**************************************************
		// スコアボードに反映
		//**************************************************
		public void SetScoreBoard (bool bSendName=false)
		{
			// Without battle data nothing is sent. With bSendName the whole row goes out with
			// name, title, icon, rank and category; otherwise only the four point categories.
			COneBattleData cBattleData = CCLConnect.Instance.BattleDataMan.GetBattleData(m_sPartyID);
			if (cBattleData == null) {
				return;
			}

			if (bSendName == true) {
				// プレイヤー名＞称号を送る
				MUnitListMasterData cMd;
				MUnitListMaster.Instance.TryGetMasterData(cBattleData.Profile.FaceIcon, out cMd);
				
				CRenderManager.UpdatePartyStatusData(m_iPartyID, m_iUserID, cBattleData.Profile.PlayerName, TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, cBattleData.Profile.NickName),
				                                     cMd.Id_card, cBattleData.Profile.GodLevel,
				                                     cBattleData.BattlePoint.GetPoint(eBATTLEPOINT_CATEGORY.BATTLE_POINT),
				                                     cBattleData.BattlePoint.GetPoint(eBATTLEPOINT_CATEGORY.CAPTURE_POINT),
				                                     cBattleData.BattlePoint.GetPoint(eBATTLEPOINT_CATEGORY.SUPPORT_POINT),
				                                     cBattleData.BattlePoint.GetPoint(eBATTLEPOINT_CATEGORY.ETC_POINT),
				                                     m_iAddLastBPTime,
				                                     GetBelongParty(),
				                                     m_eTeam,
				                                     m_ePartyCategory,
				                                     cBattleData.Profile.Aura);
			} else {
				// バトルポイントの反映
				CRenderManager.UpdatePlayerScorePointData(cBattleData.BattlePoint.GetPoint(eBATTLEPOINT_CATEGORY.BATTLE_POINT),
														  cBattleData.BattlePoint.GetPoint(eBATTLEPOINT_CATEGORY.CAPTURE_POINT),
														  cBattleData.BattlePoint.GetPoint(eBATTLEPOINT_CATEGORY.SUPPORT_POINT),
														  cBattleData.BattlePoint.GetPoint(eBATTLEPOINT_CATEGORY.ETC_POINT));
			}
		}

		//**************************************************
		// ユニットの指定した位置生成
		//**************************************************
		public void UnitCreate (int iUnitSeat)
		{
			// An occupied seat is left as it is; otherwise the next deck index is drawn and the
			// unit is spawned at the seat offset.
			if (m_pUnits[iUnitSeat] != null) {
				return;
			}
			int iDeckIndex = m_cDeck.Draw();
			GameObject oUnit = CUnitBase.Birth(m_sPartyID, iUnitSeat, m_tUnitCoodinate, m_eTeam, s_pvUnitPos[iUnitSeat], m_tTransform.rotation, iDeckIndex, m_cDeck.GetUnitData(iDeckIndex));
			m_pUnits[iUnitSeat] = oUnit.GetComponent<CUnitBase>();
		}

		//**************************************************
		// ユニットの指定した位置削除
		//**************************************************
		public void UnitDelete (int iUnitSeat)
		{
			if (m_pUnits[iUnitSeat] == null) {
				return;
			}
			CUnitBase.Death(m_pUnits[iUnitSeat].gameObject);
			m_pUnits[iUnitSeat] = null;
		}

		//**************************************************
		// 全ユニットを生成
		//**************************************************
		public void AllUnitCreate ()
		{
			// Seats 0 to 3 are filled in order, so units draw deck cards in seat order.
			for (int iU=0; iU<4; iU++) {
				UnitCreate(iU);
			}
		}

		//**************************************************
		// 全ユニット消去
		//**************************************************
		public void AllUnitDelete ()
		{
			// Occupied seats are collected first and deleted afterwards.
			List<int> theList = new List<int>();
			for (int iUnitSeat=0; iUnitSeat<m_pUnits.Length; iUnitSeat++) {
				if (m_pUnits[iUnitSeat] != null) {
					theList.Add(iUnitSeat);
				}
			}
			foreach (int iSeat in theList) {
				UnitDelete(iSeat);
			}
		}

		//**************************************************
		// 体力回復＆負傷クリア
		//**************************************************
		public void SupplyAll ()
		{
			// Refills every seat, clears serious injury, counts the supply and spends the supply
			// right.
			for (int i=0; i<m_pUnits.Length; i++) {
				m_pUnits[i].RecoverHP(1000, this);											// 現在の最大体力以上。メチャ回復する。
			}
			m_iSeriousInjuryAT = 0;
			m_iRefleshCount++;
			m_bHaveRightSuppply = false;
		}

		//**************************************************
		// 味方ユニットを倒したらそのパーティにスコアを加算
		//**************************************************
		private void AddPartyDestroyedScore (CUnitBase cTargetUnit)
		{
			// Runs on the killer party with the unit whose death destroyed the target party.
			CPartyAgent cTargetParty = cTargetUnit.ParentParty();
			if (cTargetParty == null)
				return;
			
			// Local-only effect and kill statistics, split into player and NPC kills.
			if (IsLocalPlayer() == true) {
				cTargetParty.StartEffectSetOne("efc_set_death_Troops", eEFFECTSET.TRIGGER, this, cTargetParty);
				CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.TACTICS_KO, 1);
				if( cTargetParty.IsPlayer() )
					CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.KILL_USER_NUM, 1);

				if( cTargetParty.IsNPC() )
					CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.KILL_NPC_NUM, 1);

				// The death telop also needs a non-empty name and an icon number of at least 2.
				if (cTargetParty.IsPlayer() == true || cTargetParty.IsGhost() == true || CMenuMan.Instance.BattleMode == eBATTLEMODE.TRAINING ||
					CDebugParam.Instance.DispDeathTelop == true) {
					COneBattleData cData = CCLConnect.Instance.BattleDataMan.GetBattleData(cTargetParty.m_sPartyID);
					string sName = cData.Profile.PlayerName;
					int iIconNo = cData.Profile.FaceIcon;
					if (sName != null && sName.Length > 0 && iIconNo >= 2) {
						MUnitListMasterData cIconData;
						MUnitListMaster.Instance.TryGetMasterData(iIconNo, out cIconData);
						CRenderManager.Telop.PlayDeathPartyTelop(sName, cIconData.Id_card,
																 (eUNIT_TYPE)cTargetUnit.m_cUnitMasterData.Type,
																 (eRARITY)cTargetUnit.m_cUnitMasterData.Rarity,
																 cTargetUnit.LastDamage().m_eElement);
					}
				}

				COneBattleData cData2 = CCLConnect.Instance.BattleDataMan.GetBattleData(cTargetParty.m_sPartyID);
				string sDispName = cData2.Profile.PlayerName;
				CBattleResultManager.Instance.MyKillDetailData.AddKillParty(sDispName, cTargetParty.m_ePartyCategory);
			}
			// ENEMY_PARTY_DESTROY also runs the chained awards in AddBP: multiple kills, plural
			// blow, player kill, elite, ace and decoy.
			AddBP(eBATTLEPOINT_NAME.ENEMY_PARTY_DESTROY, cTargetParty);

			// ゴール防衛（Set）
			if (cTargetParty.m_iOccupationEnemyLastTime + 20 >= CFixTime.AbsTime) {
				// Guard bonus when the target's m_iOccupationEnemyLastTime lies within 20 ticks of
				// now.
				AddBP(eBATTLEPOINT_NAME.TOWER_GUARD, cTargetParty.m_cLastOccupationTower);
			}

			// ポイント獲得
			if (cTargetParty.GetFollower() != null && cTargetParty.GetFollower().IsGimmick(eMAP_GIMMICK.PRIORITY_TARGET)) {
				// Bonus when the target had a follower on a PRIORITY_TARGET gimmick.
				AddBP(eBATTLEPOINT_NAME.ORB_BUSTER, cTargetParty);
			}

			// 複数パーティ撃破
			foreach (KeyValuePair<string, CDefeatedMemory> cSub in cTargetParty.m_dtDefeated) {
				// Every other party whose units defeated at least one of the target's units earns
				// an assist, credited to itself; the killer is skipped and names with no live
				// party are ignored.
				CPartyAgent cEnemyParty = GetParty(cSub.Key);
				if (cEnemyParty == null || cSub.Value.m_iUnitDefeated <= 0) {
					continue;
				}
				if (cEnemyParty == this) {								// 同じ
					continue;
				} else {
					cEnemyParty.AddBP(eBATTLEPOINT_NAME.ENEMY_DEFEAT_ASSIST, cEnemyParty);
				}
			}
			// Cleared so the target's next life starts without remembered attackers.
			cTargetParty.m_dtDefeated.Clear();
		}

		//**************************************************
		// ユニット死亡
		//**************************************************
		public bool OnDeadUnit (CUnitBase cDeadUnit)
		{
			// Unitキルをしたら
			m_iEnemyDefeatContinuity = 0;

			// Each injury entry made by a unit adds one count for that unit's party, keyed by its
			// object name.
			if (cDeadUnit.LastAttackerUnit() != null) {
				foreach (CBodyDamage cBody in cDeadUnit.m_lsInjured) {
					if (cBody.m_hAttacker != null && cBody.m_hAttacker.IsUnit() == true) {
						CUnitBase cUnit = (CUnitBase)cBody.m_hAttacker;
						CPartyAgent cParty = cUnit.ParentParty();
						if (m_dtDefeated.ContainsKey(cParty.name) == false) {
							m_dtDefeated.Add(cParty.name, new CDefeatedMemory(cParty));
						}
						m_dtDefeated[cParty.name].UnitDefeat(1);
					}
				}
			}
			
			// パーティ死亡した
			if (GetFightingUnits() == 0 && m_iSurvivorTime > 0) {

				// ユニットが倒された
				if (IsLocalPlayer() == true) {
					CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.DEFEAT_COUNTER, 1);
				}

				// Party defeat is handled once per life: it needs no fighting unit and a positive
				// survivor time, which is set back to 0 below. Credit goes out only when the last
				// attacker belongs to another party.
				if (cDeadUnit.LastAttackerUnit() != null && cDeadUnit.LastAttackerUnit().ParentParty() != this) {
					CPartyAgent cEnemyParty = cDeadUnit.LastAttackerUnit().ParentParty();					
					CBodyDamage cBodyMaxDamage = null;
					// The largest damage entry with an attacker is chosen, starting from the first
					// entry; any entry with skill damage marks on the killer the tick this party
					// was destroyed by skill.
					if (cDeadUnit.m_lsInjured.Count > 0) {
						if (cDeadUnit.m_lsInjured[0].m_hAttacker != null) {
							cBodyMaxDamage = cDeadUnit.m_lsInjured[0];
						}
						foreach (CBodyDamage cBody in cDeadUnit.m_lsInjured) {
							if (cBody.m_hAttacker != null) {
								// 最大ダメージ者決定
								if (cBodyMaxDamage != null && cBodyMaxDamage.m_fDamage < cBody.m_fDamage) {
									cBodyMaxDamage = cBody;
								}
								// スキルで負けたID記録
								if (cBody.m_bIsSkill == true) {
									cEnemyParty.m_piPartyDefeatBySkillAT[m_iPartyID] = CFixTime.AbsTime;
								}
							}
						}
					}
					// Points go to the party of the last attacking unit, not to the one that dealt
					// the most damage.
					cEnemyParty.AddPartyDestroyedScore(cDeadUnit);

					// Killer details for the local player's respawn telop.
					if (IsLocalPlayer() == true) {
						if (cEnemyParty.IsPlayer() == true || cEnemyParty.IsGhost() == true || CMenuMan.Instance.BattleMode == eBATTLEMODE.TRAINING ||
						    CDebugParam.Instance.DispDeathTelop == true) {
							COneBattleData cData = CCLConnect.Instance.BattleDataMan.GetBattleData(cEnemyParty.m_sPartyID);
							m_sLastAttackerPartyName = cData.Profile.PlayerName;
							m_iLastAttackerIconNo = cData.Profile.FaceIcon;

							m_sKillerUnitMessage = string.Empty;
							m_sKillerUnitIcon = string.Empty;
							m_sKillerUnitName = string.Empty;

							// Icons below 2 are raised to 2.
							if (m_iLastAttackerIconNo < 2) {
								m_iLastAttackerIconNo = 2;
							}
							MUnitListMasterData cMd;
							MUnitListMaster.Instance.TryGetMasterData(m_iLastAttackerIconNo, out cMd);

							// Details are filled only when the largest damage came from a unit;
							// the message is the skill name for skill damage, otherwise a text
							// naming the element.
							if (cBodyMaxDamage != null && cBodyMaxDamage.m_hAttacker.IsUnit() == true) {
								MUnitListMasterData cUnitMd;
								CUnitBase cAttackingUnit = (CUnitBase)cBodyMaxDamage.m_hAttacker;
								MUnitListMaster.Instance.TryGetMasterData(cAttackingUnit.m_iUnitNo, out cUnitMd);
								m_sKillerUnitIcon = cUnitMd.Id_card;
								m_sKillerUnitName = cUnitMd.Unit_name;

								m_eLastAttackerTeam = cEnemyParty.m_eTeam;
								if (cBodyMaxDamage.m_bIsSkill == true) {
									m_sKillerUnitMessage = TextManager.Instance.GetText(eTEXT.SKILL_NAME, cAttackingUnit.CurSkillMD.ID);
								} else {
									m_sKillerUnitMessage = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 532), TextManager.Instance.GetText(eTEXT.ELEMENT_S, (int)cBodyMaxDamage.m_eElement));
								}
								m_sLastAttackerMessage = string.Format(TextManager.Instance.GetText(eTEXT.NARRATION, 13), m_sLastAttackerPartyName);
								m_sLastAttackerIconNo = cMd.Id_card;
							} else {
								// Clearing the name makes Co_BackToPortal show the plain respawn
								// telop.
								m_sLastAttackerPartyName = string.Empty;
							}
						}
					}
				}

				if (GetFollower() != null) {
					GetFollower().EndFollow();
				}

				// On defeat: stop, warp back to spawn, end the life, count the defeat and restart
				// behaviour from scratch; StopPlayerCoroutines also ends a running respawn wait
				// before the local player starts a new one.
				m_cPathMove.SetSpeed(0);
				ReStart();
				m_iSurvivorTime = 0;
				m_cLockonEnemy = null;
				m_iDefeatedCount++;
				StopPlayerCoroutines();
				StartCoroutine("Co_Free_Think");
				if (IsLocalPlayer() == true) {
					StartCoroutine("Co_BackToPortal");						
				}
				// True tells the caller the whole party was destroyed.
				return true;
			}
			return false;
		}

		public void Suicide ()
		{
			m_bSuicide = true;
		}

		//**************************************************
		// プレイヤールートでの視点から見たパーティの種類
		//**************************************************
		public eBELONGPARTY GetBelongParty ()
		{
			// Like GetLocalBelong, but the local party is PLAYER, or, without one, the party whose
			// ID matches JoinPartyID.
			if (CCLConnect.Listener.IsInJoinPlayer == true && GetLocalPlayer() != null) {
				if (IsLocalPlayer() == true) {
					return (eBELONGPARTY.PLAYER);
				} else if (GetLocalPlayer().m_eTeam == m_eTeam) {
					return (eBELONGPARTY.FRIEND);
				} else {
					return (eBELONGPARTY.ENEMY);
				}
			} else {
				if (CCLConnect.Instance.IsReplaying() == true) {
					return (eBELONGPARTY.FRIEND);
				} else {
					if (CCLConnect.Listener.JoinPartyID == m_sPartyID) {
						return (eBELONGPARTY.PLAYER);
					} else if (CCLConnect.Listener.JoinTeamID == m_eTeam) {
						return (eBELONGPARTY.FRIEND);
					} else if (CCLConnect.Listener.JoinTeamID == CDef.OPPOSITETEAM[(int)m_eTeam]) {
						return (eBELONGPARTY.ENEMY);
					} else {
						return (eBELONGPARTY.UNKNOWN);
					}
				}
			}
		}

		//**************************************************
		// ターゲットになり得るか
		//**************************************************
		public override bool IsValidTarget ()
		{
			// A party with no fighting unit, inside its safe area, or in knockback cannot be
			// targeted.
			if (GetFightingUnits() == 0 || IsInSafetyArea() == true) {
				return (false);
			}
			switch (m_eMoveStat) {
				case eMOVESTAT.DAMAGE:
					return (false);
				default:
					return (true);
			}
		}

		//**************************************************
		// プレイヤールートではゲームオーバー？
		//**************************************************
		public override bool IsInSafetyArea ()
		{
			// Safe only while the own portal is displayed and the party stands inside its
			// territory.
			if (CObjPortal.GetPortal(m_eTeam).IsDisplay() == true && IsInMyTerritory() == true) {
				return (true);
			} else {
				return (false);
			}
		}

		//**************************************************
		// 自由意思の移動中か
		//**************************************************
		public bool IsMoveFree ()
		{
			if (GetFightingUnits() == 0) {
				return (false);
			}
			switch (m_eMoveStat) {
				case eMOVESTAT.FREE:
					return (true);
				default:
					return (false);
			}
		}

		//**************************************************
		// 近くのいろんなパーティ関連の情報を検索してよいか
		//**************************************************
		public bool IsEnableSearchEnemy ()
		{
			// Debug and quest switches can turn searching off for NPCs, players or a quest party.
			if (IsNPC() == true && CDebugParam.Instance.NPCNoFight == true || IsPlayer() == true && CDebugParam.Instance.PlayerNoFight == true ||
				m_cQuestSet != null && m_cQuestSet.m_bNoNormalAttack == true) {
				return (false);
			}

			if (GetFightingUnits() == 0) {
				return (false);
			}

			// If every seat has movement sealed, the party does not search.
			int iSealed = 0;
			for (int i=0; i<m_pUnits.Length; i++) {
				if (m_pUnits[i].IsStatusSealed(eUNIT_STATUS.MOVE_SPEED)) {
					iSealed++;
				}
			}
			if (iSealed == m_pUnits.Length) {
				return (false);
			}
			return (true);
		}

		//**************************************************
		// まだ戦えるユニット数
		//**************************************************
		public int GetFightingUnits (bool bNotOne=false)
		{
			// With bNotOne false this stops at the first fighting unit, so it returns 0 or 1 and
			// works as a presence test; true counts all seats, up to 4.
			int iUnit = 0;
			for (int i=0; i<m_pUnits.Length; i++) {
				if (m_pUnits[i].IsFighting()) {
					iUnit++;
					if (!bNotOne) {
						return (iUnit);
					}
				}
			}
			return (iUnit);
		}

		//**************************************************
		// 通常攻撃出来そうなユニットがいる
		//**************************************************
		public bool CanNormalAttackUnits ()
		{
			for (int i=0; i<m_pUnits.Length; i++) {
				if (m_pUnits[i].IsFighting() && !m_pUnits[i].IsStatusSealed(eUNIT_STATUS.ATTACK_POWER)) {
					return true;
				}
			}
			return false;
		}

		//**************************************************
		// 効果のかかるユニット数
		//**************************************************
		public override int GetSkillConformBodys (CBaseActor cAttacker, int iFactor, bool bNotOne=false)
		{
			// ユニット数を数える
			int iUnit = 0;
			for (int i=0; i<m_pUnits.Length; i++) {
				if (m_pUnits[i].IsFighting()) {											// 普通に戦えて
					if (m_pUnits[i].IsSkillFactorConform(cAttacker as CBaseCaster, iFactor)) {			// 指定した攻撃因子が共通部分を持っていれば
						iUnit++;
						if (!bNotOne) {													// 1つでよければ
							return (iUnit);												// 抜ける
						}
					}
				}
			}
			return (iUnit);
		}

		//**************************************************
		// 効果のかかるユニットを発見
		//**************************************************
		public override CBaseActor GetConformBodyOne (CBaseActor cAttacker, int iFactor)
		{
			// ユニットがいる限り
			for (int i=0; i<m_pUnits.Length; i++) {
				if (m_pUnits[i].IsFighting()) {											// 普通に戦えて
					if (m_pUnits[i].IsSkillFactorConform(cAttacker as CBaseCaster, iFactor)) {			// 指定した攻撃因子が共通部分を持っていれば
						return (m_pUnits[i]);											// 返す
					}
				}
			}
			return null;
		}

		//**************************************************
		// 戦えるユニットから1つランダムに
		//**************************************************
		public CUnitBase GetFightingUnitOne ()
		{
			// ユニットがいる限り
			for (int i=0; i<m_pUnits.Length; i++) {
				// Returns the lowest-index fighting seat, not a random one.
				if (m_pUnits[i].IsFighting()) {											// 普通に戦えて
					return (m_pUnits[i]);												// 返す
				}
			}
			return null;
		}

		//**************************************************
		// 戦ってるユニットからランダムに1つ
		//**************************************************
		public override CBaseActor GetRandOne ()
		{
			// Fighting units are packed into the scratch array and one of them is picked at
			// random.
			int iSize = 0;
			for (int i=0; i<m_pUnits.Length; i++) {
				if (m_pUnits[i].IsFighting() == true) {
					m_pcTargetUnits[iSize] = m_pUnits[i];
					iSize++;
				}
			}
			if (iSize > 0)
				return m_pcTargetUnits[CMath.RandRange(0, iSize)];
			else
				return null;
		}

		//**************************************************
		// 召喚しているユニット数
		//**************************************************
		public int GetSummonedUnits ()
		{
			int iSummoned = 0;
			for (int i=0; i<m_pUnits.Length; i++) {
				if (m_pUnits[i].IsSummoned()) {
					iSummoned++;
				}
			}
			return (iSummoned);
		}

		//**************************************************
		// 出撃しているユニットの合計コスト
		//**************************************************
		public int GetSummonedUnitsCost ()
		{
			int iTotalCost = 0;
			for (int i=0; i<m_pUnits.Length; i++) {
				if (m_pUnits[i].IsSummoned()) {
					iTotalCost += m_pUnits[i].m_cUnitMasterData.Cost;
				}
			}
			return (iTotalCost);
		}

		//**************************************************
		// 召喚されて生きているユニットの合計コスト
		//**************************************************
		public int GetFightingUnitsCost ()
		{
			int iTotalCost = 0;
			for (int i=0; i<m_pUnits.Length; i++) {
				if (m_pUnits[i].IsSummoned() && m_pUnits[i].IsAlive () == true) {
					iTotalCost += m_pUnits[i].m_cUnitMasterData.Cost;
				}
			}
			return (iTotalCost);
		}
		
		//**************************************************
		// 召喚されて生きているユニットの合計攻撃力
		//**************************************************
		public int GetFightingUnitsAttack ()
		{
			int iTotalPower = 0;
			for (int i = 0; i < m_pUnits.Length; i++) {
				if (m_pUnits[i].IsSummoned() && m_pUnits[i].IsAlive () == true) {
					iTotalPower += (int)m_pUnits[i].GetStrength (null);
				}
			}
			return (iTotalPower);
		}
		
		//**************************************************
		// 召喚されて生きているユニットの合計特性数
		//**************************************************
		public int GetFightingUnitsType ( eUNIT_TYPE eType)
		{
			int iTotalTribe = 0;
			for ( int i = 0; i < m_pUnits.Length; i++ ) {
				if ( m_pUnits[i].IsSummoned() && m_pUnits[i].IsAlive () == true && 
					 m_pUnits[i].m_cUnitMasterData.Type == (int)eType) {
					iTotalTribe++;
				}
			}
			return (iTotalTribe);
		}

		//**************************************************
		// 光度（ユニットの光度を足して効力を乗じる）
		//**************************************************
		public double GetLightIntensity ()
		{
			// Forced invisibility gives 0 and forced visibility with a positive range returns that
			// range; otherwise unit intensities are summed and converted by GetSight.
			if (m_bForceInvisible == true) {
				return 0;
			} else if (m_bForceVisible == true && m_fForceViewRange > 0) {
				return m_fForceViewRange;
			}
			double dIntensity = 0;
			for (int i=0; i<m_pUnits.Length; i++) {
				dIntensity += m_pUnits[i].GetLightIntensity();
			}
			return (CGameParam.Instance.Party.GetSight(dIntensity));
		}

		//**************************************************
		// 指定した種族のパーティ中の数を集計
		//**************************************************
		public int GetRaceUnits (eRACE_B bfRace, CUnitBase cIgnoreUnit = null)
		{
			int iNo = 0;
			for (int i=0; i<m_pUnits.Length; i++) {
				// 除外ユニットの時
				if (cIgnoreUnit != null && cIgnoreUnit == m_pUnits[i]) {
					continue;
				}
				// Counts fighting units whose tribe bits share any bit with bfRace, skipping
				// cIgnoreUnit.
				if ((m_pUnits[i].m_cUnitMasterData.Tribe & (uint)bfRace) != 0 && m_pUnits[i].IsFighting()) {
					iNo++;
				}
			}
			return iNo;
		}

		//**************************************************
		// 出撃中ユニットが指定した種族か
		//**************************************************
		public bool IsSortieRaceUnit (eRACE bRace)
		{
			int iNo = 0;
			for (int i=0; i<m_pUnits.Length; i++) {
				if (!m_pUnits[i].IsFighting()) {
					continue;
				}
				// Each fighting unit has two race slots; any match answers true.
				for (int j=0; j<2; j++) {
					if (m_pUnits[i].m_peRace[j] == bRace) {
						return true;
					}
				}
			}
			return false;
		}

		//**************************************************
		// 出撃OK
		//**************************************************
		public bool IsScrambleReady ()
		{
			// Parameters can forbid sortie during attack cooldown, or outside the own territory
			// unless a territory tower is held.
			if (CGameParam.Instance.Unit.SortieOnlyNoAttacking == true && m_bIsCooldown == true) {
				return (false);
			}
			if (CGameParam.Instance.Unit.SortieOnlyTerritory == true && m_cTerritoryTower == null && IsOutMyTerritory() == true) {
				return (false);
			}
			return (true);
		}

		//**************************************************
		// 現在戦闘中
		//**************************************************
		public bool IsAttackingNow ()
		{
			// Uses the cooldown flag, which stays set until m_iCooldownAT, rather than
			// m_bIsAttacking.
			return (GetFightingUnits() > 0 && m_bIsCooldown == true);
		}

		//**************************************************
		// 表示されている
		//**************************************************
		public bool IsVisible ()
		{
			if (m_bForceInvisible == true) {
				return (false);
			}
			if (m_bForceVisible == true) {
				return (true);
			}
			return CRenderManager.GetFogStatus(m_iPartyID);
		}

		//**************************************************
		// 強制表示設定
		//**************************************************
		public void SetForceVisible (bool bVisible, double fViewRange=0)
		{
			m_bForceVisible = bVisible;
			m_fForceViewRange = fViewRange;
		}

		//**************************************************
		// 強制非表示設定
		//**************************************************
		public void SetForceInvisible (bool bInvisible)
		{
			m_bForceInvisible = bInvisible;
		}

		//**************************************************
		// 強制非表示追加
		//**************************************************
		public bool IsForceInvisible ()
		{
			return (m_bForceInvisible);
		}

		//**************************************************
		// ローカルプレイヤーに関係するか
		//**************************************************
		public override bool IsRelationLocalPlayer ()
		{
			if (IsLocalPlayer() == true) {
				return true;
			}
			return false;
		}

		//**************************************************
		// 歩いた距離
		//**************************************************
		public double GetWalkingDistGGM ()
		{
			return CDef.MtoGGM(m_cPathMove.m_fWalkingDistMeter);
		}

		//**************************************************
		// 指定したユニットを検査する
		// bAllUnit: true なら全て満たすか、false ならどれか1つ満たすか
		//**************************************************
		private bool CheckSelectUnits (eUNITSELECT eUnit, bool bAllUnit, Func<CUnitBase, bool> fnCheck)
		{
			// Bit i of eUnit selects seat i. In all-units mode the first failing seat returns
			// false and otherwise true, even for an empty mask; in any-unit mode the first passing
			// seat returns true and otherwise false. For UNIT0|UNIT2 in all mode with seat 0
			// passing and seat 2 failing the result is false.
			eUNITSELECT[] peSelect = new eUNITSELECT[] { eUNITSELECT.UNIT0, eUNITSELECT.UNIT1, eUNITSELECT.UNIT2, eUNITSELECT.UNIT3 };
			for (int i=0; i<peSelect.Length; i++) {
				if ((eUnit & peSelect[i]) == 0) {
					continue;
				}
				bool bResult = fnCheck(m_pUnits[i]);
				if (bAllUnit == true && bResult == false) {
					return false;
				}
				if (bAllUnit == false && bResult == true) {
					return true;
				}
			}
			return bAllUnit;
		}

		public bool IsSkillAvailable (eUNITSELECT eUnit, bool bAllUnit)
		{
			return CheckSelectUnits(eUnit, bAllUnit, cUnit => cUnit.IsSkillAvailable());
		}

		public bool IsSkillReady (eUNITSELECT eUnit, bool bAllUnit)
		{
			return CheckSelectUnits(eUnit, bAllUnit, cUnit => cUnit.IsSkillReady());
		}

		public bool IsSkillUsed (eUNITSELECT eUnit, bool bAllUnit)
		{
			return CheckSelectUnits(eUnit, bAllUnit, cUnit => cUnit.IsSkillUsed());
		}

		public bool IsSortieReady (eUNITSELECT eUnit, bool bAllUnit)
		{
			return CheckSelectUnits(eUnit, bAllUnit, cUnit => cUnit.IsSummonReady(false));
		}

		public bool IsSelfDefeat (eUNITSELECT eUnit, bool bAllUnit)
		{
			return CheckSelectUnits(eUnit, bAllUnit, cUnit => cUnit.IsSelfDefeated());
		}

		public bool IsFightingUnits (eUNITSELECT eUnit, bool bAllUnit)
		{
			return CheckSelectUnits(eUnit, bAllUnit, cUnit => cUnit.IsFighting());
		}

		//**************************************************
		// 指定したギミックの中にいるか
		//**************************************************
		public bool IsInsideGimmick (eMAP_GIMMICK eInsideGimmickKind, eTEAMID eInsideGimmickCurrentTeam, eTEAMID eInsideGimmickDefaultTeam, bool bInsideGimmickAll)
		{
			// Each team filter that is not NULL_TEAM is one condition; with none the answer is
			// false. Matches come from standing in that team's portal territory (portal kind only)
			// and from the gimmick the party is inside. In all mode matches must equal conditions:
			// with both teams set and only the current-team portal matched, 1 of 2 gives false,
			// while any mode gives true.
			int iConditions = 0;
			int iMatched = 0;
			if (eInsideGimmickCurrentTeam != eTEAMID.NULL_TEAM) {
				iConditions++;
			}
			if (eInsideGimmickDefaultTeam != eTEAMID.NULL_TEAM) {
				iConditions++;
			}
			if (iConditions == 0) {
				return false;
			}

			// ポータル
			if (eInsideGimmickKind == eMAP_GIMMICK.PORTAL) {
				if (CObjPortal.GetPortal(eInsideGimmickCurrentTeam) != null && CObjPortal.GetPortal(eInsideGimmickCurrentTeam).IsInnerTerritory(m_vPositiond) == true) {
					iMatched++;
				}
				if (CObjPortal.GetPortal(eInsideGimmickDefaultTeam) != null && CObjPortal.GetPortal(eInsideGimmickDefaultTeam).IsInnerTerritory(m_vPositiond) == true) {
					iMatched++;
				}
			}

			// 中に入っているギミック
			if (m_cInsideTower != null) {
				if (eInsideGimmickKind == m_cInsideTower.m_eGimmick && eInsideGimmickCurrentTeam == m_cInsideTower.m_eTeam) {
					iMatched++;
				}
				if (eInsideGimmickKind == m_cInsideTower.m_eGimmick && eInsideGimmickDefaultTeam == m_cInsideTower.m_eDefaultTeam) {
					iMatched++;
				}
			}

			if (bInsideGimmickAll == true) {
				return (iMatched == iConditions);
			}
			return (iMatched > 0);
		}

		//**************************************************
		// ギミックの上にいるか
		//**************************************************
		public bool IsOnGimmick ()
		{
			return (m_cInsideTower != null);
		}

		public override CBaseActor Crew (int iIndex = 0)
		{
			return m_pUnits[iIndex];
		}

		public override int CrewNum ()
		{
			return m_pUnits.Length;
		}

		public override bool IsParty ()
		{
			return true;
		}

		//**************************************************
		// 移動量決定関連
		//**************************************************
		public double GetAttackSearch_Dist ()
		{
			return (CGameParam.Instance.Battle.AttackSearch);
		}
		public double GetAttackSearch_SqDist ()
		{
			return (CGameParam.Instance.Battle.AttackSearchSq);
		}
		public double GetNormalMove_Speed ()
		{
			return (1.0);
		}
		public double GetAttackMove_Speed ()
		{
			// Players always move at the base rate; NPCs use the configured rate unless
			// NPCNoTargetEnemy is set.
			if (IsPlayer() == true) {
				return 1f;
			} else {
				if (CGameParam.Instance.Battle.NPCNoTargetEnemy == true) {
					return 1f;
				}
				return (CGameParam.Instance.Battle.AttackMoveSpeed);
			}
		}
		public double GetKnockBack_Speed ()
		{
			if (IsPlayer() == true) {
				return 1f;
			} else {
				if (CGameParam.Instance.Battle.NPCNoTargetEnemy == true) {
					return 1f;
				}
				return (CGameParam.Instance.Battle.KnockBackSpeed);
			}
		}

		//**************************************************
		// 攻撃された数を数える
		//**************************************************
		public int GetTargetingNum ()
		{
			int iTargeting =0;
			// Counts attacker parties whose last attack start lies within RememberGrudgeTime;
			// three or more earn this party DECOY_RETREAT when it is destroyed.
			for (int i=0; i<m_piPartyRememberGrudgeAT.Length; i++) {
				if (m_piPartyRememberGrudgeAT[i] > 0 && m_piPartyRememberGrudgeAT[i] + CFixTime.FtoI(CGameParam.Instance.Party.RememberGrudgeTime) > CFixTime.AbsTime) {
					iTargeting++;
				}
			}
			return (iTargeting);
		}

		//**************************************************
		// かなり負傷してる
		//**************************************************
		public bool IsSeriousInjury ()
		{
			// Uses the same RememberGrudgeTime window, counted from the last sharp HP drop.
			if (m_iSeriousInjuryAT > 0 && m_iSeriousInjuryAT + CFixTime.FtoI(CGameParam.Instance.Party.RememberGrudgeTime) > CFixTime.AbsTime) {
				return (true);
			}
			return (false);
		}

		//**************************************************
		// かなり負傷してるを更新する
		//**************************************************
		public void UpdateSeriousInjury ()
		{
			double dHP = GetAvarageHPPercent();
			// Compares with the previous step: a drop from 0.9 to 0.6 with threshold 0.2 marks
			// injury. The new value is stored either way, so only a drop within one step counts.
			if (m_fLastAvarageHPPercent - dHP > CGameParam.Instance.Party.SeriousInjuryThreshold) {
				m_iSeriousInjuryAT = CFixTime.AbsTime;
			}
			m_fLastAvarageHPPercent = dHP;
		}

		//**************************************************
		// バトルポイント追加（ターゲット指定1）
		//**************************************************
		public void AddBP (eBATTLEPOINT_NAME eName, Vector3d vTargetPos, double fAdd=0)
		{
			// Positional award with no target actor.
			AddBP(eName, null, fAdd, vTargetPos);

		}

		//**************************************************
		// バトルポイント追加（ターゲット指定2）
		//**************************************************
		public void AddBP (eBATTLEPOINT_NAME eName, CBaseActor cTargetActor, double fAdd=0)
		{
			AddBP(eName, cTargetActor, fAdd, Vector3d.zero);
		}

		//**************************************************
		// バトルポイント追加
		//**************************************************
		private void AddBP (eBATTLEPOINT_NAME eName, CBaseActor cTargetActor, double fAdd, Vector3d vTargetPos)
		{
			if (IsLocalPlayer() == true) {
				switch(eName) {
					case eBATTLEPOINT_NAME.ENEMY_UNIT_DEFEAT:
						// Local-only statistic: a unit defeat within RememberDefeatUnitTime of the
						// previous one counts as a multi defeat, after which counting pauses for
						// one second.
						if (m_iNextMultiUnitAT < CFixTime.AbsTime && m_iLastUnitDefeatAT + CFixTime.FtoI(CGameParam.Instance.Party.RememberDefeatUnitTime) >= CFixTime.AbsTime) {
							CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.DEFEAT_COUNTER2, 1);
							m_iNextMultiUnitAT = CFixTime.AbsTime + CFixTime.FtoI(1);
						}
						m_iLastUnitDefeatAT = CFixTime.AbsTime;
						break;
					default:
						break;
				}
			}
			switch (eName) {
				default:
					// Every name without its own case gets the master point.
					AddBattlePoint(eName, cTargetActor, vTargetPos);
					break;

				case eBATTLEPOINT_NAME.MANA_SEAL:
					// The passed amount is truncated to an int and replaces the master point.
					AddBattlePoint(eName, cTargetActor, vTargetPos, (int)fAdd);
					break;

				case eBATTLEPOINT_NAME.CAPTURE_POINT_PER_SEC:			// エリア占領評価値加算
					m_fPoolOccupiedPower_Area += fAdd;
					// The pool fills even without an occupied tower, but points are paid only
					// while one is occupied.
					if (m_cOccupationTower != null && m_fPoolOccupiedPower_Area >= CGameParam.Instance.BP.NeedCapturePer) {
						m_fUsedOccupiedPower_Area += CGameParam.Instance.BP.NeedCapturePer;
						m_fPoolOccupiedPower_Area -= CGameParam.Instance.BP.NeedCapturePer;
						AddBattlePoint(eName, cTargetActor, vTargetPos);
					}
					break;

				case eBATTLEPOINT_NAME.WEAPON_PREPARATION:			// エリア占領評価値加算（所属ユニットでの攻撃）
					m_fPoolOccupiedPower_Weapon += fAdd;
					if (m_cOccupationTower != null && m_fPoolOccupiedPower_Weapon >= CGameParam.Instance.BP.NeedCaptureWeapon) {
						m_fUsedOccupiedPower_Weapon += CGameParam.Instance.BP.NeedCaptureWeapon;
						m_fPoolOccupiedPower_Weapon -= CGameParam.Instance.BP.NeedCaptureWeapon;
						AddBattlePoint(eName, cTargetActor, vTargetPos);
					}
					break;

				// Party kill chain: the base award, then MULTIPLE from the second kill without
				// losing a unit, PLURAL_BLOW when two or more parties were destroyed by skill
				// within the window, then player, elite and ace bonuses for a party target.
				case eBATTLEPOINT_NAME.ENEMY_PARTY_DESTROY: {
						AddBattlePoint(eName, cTargetActor, vTargetPos);
						m_iEnemyDefeatContinuity++;
						m_iMaxEnemyDefeatContinuity = Mathd.Max(m_iEnemyDefeatContinuity, m_iMaxEnemyDefeatContinuity);
						if (m_iEnemyDefeatContinuity >= 2) {
							AddBattlePoint(eBATTLEPOINT_NAME.ENEMY_DEFEAT_MULTIPLE, cTargetActor, vTargetPos);
						}
						int iArmedAgents = 0;
						for (int i=0; i<m_piPartyDefeatBySkillAT.Length; i++) {
							if (m_piPartyDefeatBySkillAT[i] > 0 && m_piPartyDefeatBySkillAT[i] + CFixTime.FtoI(CGameParam.Instance.Party.RememberDefeatPartyTime) > CFixTime.AbsTime) {
								iArmedAgents++;					
							}
						}
						if (iArmedAgents >= 2) {
							AddBattlePoint(eBATTLEPOINT_NAME.PLURAL_BLOW, cTargetActor, vTargetPos);
						}
						if (cTargetActor != null && cTargetActor.IsParty() == true) {
							CPartyAgent cTargetParty = cTargetActor as CPartyAgent;
							if (cTargetParty.IsPlayer() == true) {									// プレイヤー会心する
								AddBattlePoint(eBATTLEPOINT_NAME.PLAYER_KILL, cTargetActor, vTargetPos);
							}
							if (cTargetParty.IsElite() == true) {
								AddBattlePoint(eBATTLEPOINT_NAME.ELITE_BUSTER, cTargetActor, vTargetPos);
								if (IsLocalPlayer() == true) {
									CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.ELITE_ACE0, 1);
									if (cTargetParty.IsPlayer() == true) {
										CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.ELITE_ACE1, 1);
									} else {
										CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.ELITE_ACE2, 1);
									}
								}
							}
							if (cTargetParty.IsAce() == true) {
								AddBattlePoint(eBATTLEPOINT_NAME.ACE_BUSTER, cTargetActor, vTargetPos);
								if (IsLocalPlayer() == true) {
									CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.ACE_KILLER0, 1);
									if (cTargetParty.IsPlayer() == true) {
										CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.ACE_KILLER1, 1);
									} else {
										CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.ACE_KILLER2, 1);
									}
								}
							}
							// DECOY_RETREAT is credited to the destroyed party itself when three
							// or more parties were attacking it.
							if (cTargetParty.GetTargetingNum() >= 3) {
								cTargetParty.AddBattlePoint(eBATTLEPOINT_NAME.DECOY_RETREAT, cTargetActor, vTargetPos);
							}
						}
						break;
					}
				case eBATTLEPOINT_NAME.BUFF_ASSIST:			// 強化支援
					// Buff and debuff counts are truncated to ints before pooling.
					m_iPoolBuffedUnits += (int)fAdd;
					if (m_iPoolBuffedUnits >= CGameParam.Instance.BP.NeedBuffAssist) {
						m_iUsedBuffedUnits += CGameParam.Instance.BP.NeedBuffAssist;
						m_iPoolBuffedUnits -= CGameParam.Instance.BP.NeedBuffAssist;
						AddBattlePoint(eName, cTargetActor, vTargetPos);
					}
					break;

				case eBATTLEPOINT_NAME.DEBUFF_ASSIST:			// 弱化支援
					m_iPoolDebuffedUnits += (int)fAdd;
					if (m_iPoolDebuffedUnits >= CGameParam.Instance.BP.NeedDebuffAssist) {
						m_iUsedDebuffedUnits += CGameParam.Instance.BP.NeedDebuffAssist;
						m_iPoolDebuffedUnits -= CGameParam.Instance.BP.NeedDebuffAssist;
						AddBattlePoint(eName, cTargetActor, vTargetPos);
					}
					break;

				case eBATTLEPOINT_NAME.HEAL_ASSIST:			// 回復支援（メモリー集計用 enableAddBP 参照。）
					m_fPoolHealHP += fAdd;
					if (IsLocalPlayer() == true) {
						// Raw heal amounts also go into the local statistic before pooling.
						CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.HELPER, (int)fAdd);
					}
					if (m_fPoolHealHP >= CGameParam.Instance.BP.NeedHealAssist) {
						m_fUsedHealHP += CGameParam.Instance.BP.NeedHealAssist;
						m_fPoolHealHP -= CGameParam.Instance.BP.NeedHealAssist;
						AddBattlePoint(eName, cTargetActor, vTargetPos);
					}
					break;

				case eBATTLEPOINT_NAME.SKILL_STORAGE:			// スキル命中貯蓄量
					m_fPoolSkillStorage += fAdd;
					if (m_fPoolSkillStorage >= CGameParam.Instance.BP.NeedSkillStorage) {
						m_fUsedSkillStorage += CGameParam.Instance.BP.NeedSkillStorage;
						m_fPoolSkillStorage -= CGameParam.Instance.BP.NeedSkillStorage;
						AddBattlePoint(eName, cTargetActor, vTargetPos);
					}
					break;

				case eBATTLEPOINT_NAME.MONSTER_KILL_POINT:			// クリーチャーゴールドへのダメージ量
					m_fPoolHPDamage_Creature += fAdd;
					if (m_fPoolHPDamage_Creature >= CGameParam.Instance.BP.NeedHPDamageCreature) {
						m_fUsedHPDamage_Creature += CGameParam.Instance.BP.NeedHPDamageCreature;
						m_fPoolHPDamage_Creature -= CGameParam.Instance.BP.NeedHPDamageCreature;
						AddBattlePoint(eName, cTargetActor, vTargetPos);
					}
					break;
			}
		}

		//**************************************************
		// AceなのにAce_killerを獲得できなかった人
		//**************************************************
		public void AddAceCount ()
		{
			// The first ace decision for the local party is recorded as a statistic.
			if (m_iAceTime == 0 && IsLocalPlayer() == true) {
				CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.ACE_NONBP, 1);
			}
			m_iAceTime++;
		}

		//**************************************************
		// EliteなのにElite_Killerを獲得できなかった人
		//**************************************************
		public void AddEliteCount ()
		{
			// Called every fighting step; counts only while elite.
			if (IsElite() == false) {
				return;
			}
			if (m_iEliteTime == 0 && IsLocalPlayer() == true) {
				CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.ELITE_NONBP, 1);
			}
			m_iEliteTime++;
		}

		//**************************************************
		// ダメージ表示更新
		//**************************************************
		public void AddDispDamage (double fAccumDamage, bool bIsSkill, bool bRelationMe)
		{
			// Amounts add up within a step, the relation flag keeps the last call's value, and the
			// skill flag stays once any skill damage arrived.
			m_bAccumDamageChange = true;

			m_fAccumDamageOneFC += fAccumDamage;
			m_bAccumDamageRelationMe = bRelationMe;
			if (bIsSkill == true) {
				m_bAccumDamageIncludeSkill = true;
			}
		}

		//**************************************************
		// 回復表示更新
		//**************************************************
		public void AddDispRecover (double fAccumRecover, double fOrgValue)
		{
			m_fAccumRecoverOneFC += fAccumRecover;
			// A heal of 5 or more shows at once; smaller ones wait until the sum reaches 5, so 2,
			// 2 and 2 show 6 on the third call.
			if (fOrgValue >= 5) {
				m_bAccumRecoverChange = true;
			} else {
				if (m_fAccumRecoverOneFC >= 5) {
					m_bAccumRecoverChange = true;
				}
			}
		}

		//////////////////////////////////////////////////////////////////
		// FrameWork呼び出し
		//////////////////////////////////////////////////////////////////

		//**************************************************
		// Update
		//**************************************************
		public override void Update ()
		{
			// Drawing work: display refreshes and local input, skipped on draw-skip frames and by
			// a debug switch.
			if (CFixTime.IsDrawSkip() == true) {
				return;
			}

			if (CDebugParam.Instance.NoUpdateParty) {
				return;
			}
			base.Update();

			UpdateSprite();
			UpdateHPGauge();
			UpdateTargetLine();

			Update_Player();
		}

		//**************************************************
		// FixedUpdate
		//**************************************************
		public override void FixedUpdate ()
		{
			if (IsStayFixedUpdate()) {
				return;
			}
			base.FixedUpdate();

			// Counts every step, whether or not the party can fight.
			m_iAppearanceTime++;

			// ダメージ表示
			if (m_bAccumDamageChange == true) {
				// Local damage uses its own category; others depend on whether any skill damage
				// was included.
				eATTACK_CATEGORY eCategory;
				if (IsLocalPlayer() == true) {
					eCategory = eATTACK_CATEGORY.MY_DAMAGE;
				} else {
					if (m_bAccumDamageIncludeSkill == false) {
						eCategory = eATTACK_CATEGORY.DAMAGE;
					} else {
						eCategory = eATTACK_CATEGORY.SKILLDAMAGE;
					}
				}
				// The absolute sum is kept as an int for the LOST label shown in other parties'
				// target lines.
				m_iAccumDamageLastDisp = (int)Mathd.Abs(m_fAccumDamageOneFC);
				if (m_bAccumDamageRelationMe == true) {			// バトルマップでは、自分が攻撃したやつを出さないように
					CRenderManager.FieldObject.CreateDamageValueLabel(m_iPartyID, m_iAccumDamageLastDisp, eCategory);
				}
				// Accumulators are reset whether or not a label was created.
				m_fAccumDamageOneFC = 0;
				m_bAccumDamageChange = false;
				m_bAccumDamageIncludeSkill = false;
				m_bAccumDamageRelationMe = false;
			}

			// 回復表示
			if (m_bAccumRecoverChange == true) {
				CRenderManager.FieldObject.CreateDamageValueLabel(m_iPartyID, (int)Mathd.Abs(m_fAccumRecoverOneFC) , eATTACK_CATEGORY.HEAL, true);
				m_fAccumRecoverOneFC = 0;
				m_bAccumRecoverChange = false;
			}

			UpdateSeriousInjury();

			// The lock-on lapses AttackLockonTime seconds after it started.
			if (m_cLockonEnemy != null) {
				if (m_iLockonStartTime + CFixTime.FtoI(CGameParam.Instance.Battle.AttackLockonTime) < CFixTime.AbsTime) {		// ロックオンの有効時間を超えた
					m_cLockonEnemy = null;
				}
			}

			// Suicide despawns the object and skips everything else this step.
			if (m_bSuicide == true) {
				Death(gameObject);
			} else {
				// Quests replace the maximum and scale charging by their mana factor.
				double	dMaxMana = CGameParam.Instance.Mana.MaxMana;
				double	dManaFactor = 1;
				if (m_cQuestSet != null) {
					dMaxMana = m_cQuestSet.m_fManaMax;
					dManaFactor = m_cQuestSet.m_fManaFactor;
				}

				// コストゲージゲージを1/30秒分増加する
				if (m_fNowCost < dMaxMana) {
					// クールタイムが足りない分の数値調整
					if (m_cQuestSet != null && m_cQuestSet.m_fManaAdd > 0) {
						// Quest bonus mana is fed in a bit per step: the smaller of the remaining
						// amount and SPAN × speed, converted to gauge seconds; 0.5 remaining at
						// 0.1 per step takes five steps. When it runs out the gauge is set full,
						// so a point follows right away.
						double dAdd = Mathd.Min(m_cQuestSet.m_fManaAdd, CFixTime.SPAN * m_cQuestSet.m_fManaAddSpeed);
						m_fCostGauge += dAdd * ManaPerSecond();
						m_cQuestSet.m_fManaAdd -= (float)dAdd;
						if (m_cQuestSet.m_fManaAdd <= 0f) {
							m_fCostGauge = ManaPerSecond();		// 1個貰う
						}
					}
					// 通常増加
					m_fCostGauge += CFixTime.SPAN * dManaFactor;
					// One point per step at most; subtracting one period keeps any overflow for
					// the next step.
					if (m_fCostGauge >= ManaPerSecond()) {
						m_fCostGauge -= ManaPerSecond();
						AddCost(1.0f, true);
						if (IsLocalPlayer() == true) {
							CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER.COST, 1);
						}

						// ログ書いておく
						CMapMan.AddLog(string.Format("COSTUP {0} {1}", m_sPartyID, m_fNowCost));
					}
				} else {
					// At the maximum no progress is banked.
					m_fCostGauge = 0;
				}

				if (IsPlayer() == false) {
					NPCSummon_Think();
				}

				// この陣地化しているかどうか求め
				Occupation();

				// 攻撃している敵の取得
				SearchEnemy();

				// これまで貯められてきた攻撃をどばーん
				ApplyDamage();
				
				// ここから移動計算
				SetMoveDestination();

				// The calls above run in this order every step; UpdateTopographicEffect then reads
				// whichever collider the last raycast stored in m_cRayHit.
				UpdateTopographicEffect();

				// Leaving the own territory grants the supply right and coming back spends it on a
				// full refill.
				if (CObjPortal.GetPortal(m_eTeam).IsDisplay() == true) {

					if (IsOutMyTerritory() == true) {
						m_bHaveRightSuppply = true;
					}

					if (IsInMyTerritory() == true && m_bHaveRightSuppply == true) {
						SupplyAll();
						m_bHaveRightSuppply = false;
					}
				}

				// 戦えるパーティ状態反映（緊張感の復活で必要なので、常に最初に計算しておく）
				if (GetFightingUnits() == 0) {
					// Without fighting units both attack flags drop.
					m_bIsAttacking = false;
					m_bIsCooldown = false;
				} else {
					switch (m_eMoveStat) {
						case eMOVESTAT.FREE:
						case eMOVESTAT.DAMAGE:
							// The attack flag holds for one second after the last attack-phase
							// step.
							if (m_iLastFightAT >= CFixTime.AbsTime) {
								m_bIsAttacking = false;
							}
							break;

						case eMOVESTAT.PREATTACK:
						case eMOVESTAT.ATTACKING:
						case eMOVESTAT.POSTATTACK:
							m_iLastFightAT = CFixTime.AbsTime + CFixTime.FtoI(1);
							m_bIsAttacking = true;
							break;
					}

					// 生存中記録
					m_iSurvivorTime ++;
					m_iMaxSurvivorTime = Mathd.Max(m_iSurvivorTime, m_iMaxSurvivorTime);

					// Eliteの取得条件をこの辺で調べる
					AddEliteCount();
					
					// バトル攻撃Coolend
					if (m_iCooldownAT <= CFixTime.AbsTime) {
						m_bIsCooldown = false;
					}
				}

				// AT移動
				COneAT cOneAT = CCLConnect.Listener.GetRecv(CFixTime.AbsTime);
				// Position comes from the networked record for this tick; m_vLastStep is old minus
				// new position, so moving from x 10 to x 12 gives -2. Y is written as 0 here and
				// set again by UpdateYPos.
				m_vLastStep = new Vector3d(m_tTransform.position.x - cOneAT.m_dtParties[m_sPartyID].m_fAbsX, 0, m_tTransform.position.z - cOneAT.m_dtParties[m_sPartyID].m_fAbsZ);
				m_tTransform.position = new Vector3((float)cOneAT.m_dtParties[m_sPartyID].m_fAbsX, 0, (float)cOneAT.m_dtParties[m_sPartyID].m_fAbsZ);

				// 角度補正
				double	dAngle = 0;
				// Other parties take the networked angle. The local party uses it for type 0 or
				// without a current path line; types 2 and 3 turn toward the first or current line
				// angle by at most LerpAnglePerAT per step.
				if (IsLocalPlayer() == false) {
					dAngle = cOneAT.m_dtParties[m_sPartyID].m_fAbsAngle;
				} else {
					switch (CGameParam.Instance.Party.LerpAngleType) {
						case 0: dAngle = cOneAT.m_dtParties[m_sPartyID].m_fAbsAngle;							break;
						case 1:
						case 2:
						case 3:
							if (m_cPathMove.CurLineEnable() == true) {
								if (CGameParam.Instance.Party.LerpAngleType == 0) {
									dAngle = m_cPathMove.CurLineFirstAngle();
								} else if (CGameParam.Instance.Party.LerpAngleType == 2) {
									dAngle = CMath.AngleNormalize(CMath.ApproachAngle(m_cPathMove.CurLineFirstAngle(), m_tTransform.rotation.eulerAngles.y, CGameParam.Instance.Party.LerpAnglePerAT));
								} else if (CGameParam.Instance.Party.LerpAngleType == 3) {
									dAngle = CMath.AngleNormalize(CMath.ApproachAngle(m_cPathMove.CurLineNowAngle(), m_tTransform.rotation.eulerAngles.y, CGameParam.Instance.Party.LerpAnglePerAT));
								}
							} else {
								dAngle = cOneAT.m_dtParties[m_sPartyID].m_fAbsAngle;
							}
							break;
					}
				}
				m_tTransform.rotation = CMath.DegtoQuat(dAngle);

				// Y座標更新
				UpdateYPos();

				// ユニット式（通常移動ランダムの向きだと解釈できない向きは向くが、それが終了したら通常の向きに戻るようにするから。）
				if (CDebugParam.Instance.NoPartyNormalSet == false) {
					// Builds an orthonormal frame: front from the angle, up from the ground normal
					// (world up when the normal is zero), right as front × up, then front again as
					// up × right, so the units tilt with the ground but keep the heading.
					Vector3d vFront, vUp;

					// 前方は角度情報を元に求める
					vFront = CMath.DegtoVec3(dAngle);

					// 上方向の取得、平坦なら回せる
					if (CMath.IsInfiniteZero(m_cRayHit.normal.sqrMagnitude)) {
						vUp = Vector3d.up;
					} else {
						vUp = new Vector3d(m_cRayHit.normal);
					}

					// 前方から上方向にあう右を探す
					Vector3d vRight = Vector3d.Cross(vFront, vUp);
					// 今度は前方を修正するために使う
					vFront = Vector3d.Cross(vUp, vRight);

					// 平坦の回転になった
					m_tUnitCoodinate.rotation = Quaternion.LookRotation(Vector3d.ToF(vFront), Vector3d.ToF(vUp));
				} else {
					// 平坦の回転になった
					m_tUnitCoodinate.localRotation = Quaternion.identity;
				}

				// このフレームでパーティがやったこと
				if (IsPlayer() == true && (cOneAT.m_dtParties[m_sPartyID].m_iTapStateRecv & (int)eTAPSTATEBIT.TAP_NPC) != 0) {
				} else {
					// A player record with TAP_NPC skips unit commands for this tick.
					if (IsLocalPlayer() == true && (cOneAT.m_dtParties[m_sPartyID].m_iTapStateRecv & (int)eTAPSTATEBIT.TAP_FLAG) != 0) {
						m_fFlagRecvTime = Time.realtimeSinceStartup;
					}
					// Per seat, received bits summon, start a skill or self-defeat, and pooled
					// skills are digested every tick; seats are looked up through each unit's
					// m_iUnitSeat.
					for (int iI=0; iI<m_pUnits.Length; iI++) {
						int iUnitSeat = m_pUnits[iI].m_iUnitSeat;
						if ((cOneAT.m_dtParties[m_sPartyID].m_iTapStateRecv & (int)CDef.UNITSUMMONBIT[iUnitSeat]) != 0) {								// 召喚
							m_pUnits[iUnitSeat].ExecSummon();
						}
						if ((cOneAT.m_dtParties[m_sPartyID].m_iTapStateRecv & (int)CDef.UNITSKILLBIT[iUnitSeat]) != 0) {								// スキル発動
							m_pUnits[iUnitSeat].BeginSkill(true);
						}
						if ((cOneAT.m_dtParties[m_sPartyID].m_iTapStateRecv & (int)CDef.UNITSELFDEFEATBIT[iUnitSeat]) != 0) {							// 自滅
							m_pUnits[iUnitSeat].ExecSelfDefeat();
						}

						m_pUnits[iUnitSeat].DigestPoolSkill();				// スキルが予約されているなら消化（出撃中だったらスキル撃つ）
					}
				}
			}
		}

		//**************************************************
		// 待機するルーチン
		//**************************************************
		public IEnumerator Co_Free_Think ()
		{
			// Free phase: normal speed and, for NPCs, a new summon schedule.
			m_eMoveStat = eMOVESTAT.FREE;
			m_cPathMove.SetSpeed(GetNormalMove_Speed());
			if (IsPlayer() == false) {
				NPCSummon_Think_Init();
			}

			for (;;) {
				// ターゲットを探す
				m_cTargetEnemy = null;
				// A target is taken only when the nearest enemy found this step is outside its
				// safe area and within the search distance.
				if (m_cMinDistEnemy != null && m_cMinDistEnemy.IsInSafetyArea() == false && m_fMinSqDistEnemy < GetAttackSearch_SqDist()) {
					m_cTargetEnemy = m_cMinDistEnemy;
				}

				// ターゲットを発見してなければもう1フレーム待つ
				if (m_cTargetEnemy != null && m_cTargetEnemy.IsValidTarget()) {
					// An attack hands off to Co_Attack_Think and this loop ends.
					StartCoroutine("Co_Attack_Think");
					break;
				}

				// Waits FreeTime seconds in fixed steps before checking again.
				int inext = CFixTime.AbsTime + CFixTime.FtoI(CGameParam.Instance.Battle.FreeTime);
				while (CFixTime.IsStay(inext)) {
					yield return new WaitForFixedUpdate();
				}
			}
		}

		//**************************************************
		// 攻撃考えるルーチン
		//**************************************************
		public IEnumerator Co_Attack_Think ()
		{
			// Attack phases in order: PREATTACK, ATTACKING, POSTATTACK, each lasting its
			// configured time, then back to Co_Free_Think.
			m_cPathMove.SetSpeed(GetAttackMove_Speed());

			// 攻撃中を開始する
			DispHPGauge();
			// Shows both HP gauges and starts the cooldown and the lock-on together.
			m_cTargetEnemy.DispHPGauge();
			m_iCooldownAT = CFixTime.AbsTime + CFixTime.FtoI(CGameParam.Instance.Battle.AttackCoolDownTime);
			m_bIsCooldown = true;
			m_cLockonEnemy = m_cTargetEnemy;
			m_iLockonStartTime = CFixTime.AbsTime;

			// まずは攻撃体制に入る
			m_eMoveStat = eMOVESTAT.PREATTACK;
			// Each fighting unit aims its effect at a random unit of the target, and units whose
			// skill triggers on a successful attack request it now; the target then records this
			// party as an attacker.
			if (m_cTargetEnemy != null && m_cTargetEnemy.IsValidTarget()) {
				for (int i=0; i<m_pUnits.Length; i++) {
					if (m_pUnits[i].IsFighting()) {
						CRenderManager.SetAttackEffectAngle(m_pUnits[i].m_iRenderUnitNo, (float)CMath.VecDiffDeg(m_pUnits[i].m_tTransform.rotation.eulerAngles.y,
																											  m_pUnits[i].m_vPositiond, m_cTargetEnemy.GetRandOne().m_vPositiond));
						if (m_pUnits[i].GetSkillTrigger() == eACTIVE.SUCCESS_ATTACK) {					// スキルが直接攻撃の場合
							m_pUnits[i].RequestSkill();													// そのタイミングでスキルを使う
						}
					}
				}
				m_cTargetEnemy.OnPreAttack(this);
			}

			{
				int inext = CFixTime.AbsTime + CFixTime.FtoI(CGameParam.Instance.Battle.PreAttackTime);
				while (CFixTime.IsStay(inext)) {
					yield return new WaitForFixedUpdate();
				}
			}
			
			if (m_cTargetEnemy == null) {
				// どうやってもターゲットがわからんかったので、もう1フレーム待つ処理へ
				StartCoroutine("Co_Free_Think");
			} else {
				// 攻撃中へ
				m_eMoveStat = eMOVESTAT.ATTACKING;
				// The normal attack is reserved on the target's damage info and resolved later by
				// the target's ApplyDamage.
				if (m_cTargetEnemy.IsValidTarget()) {
					m_cTargetEnemy.m_cDamageInfo.ReserveNormalAttack(this);
				}

				{
					int inext = CFixTime.AbsTime + CFixTime.FtoI(CGameParam.Instance.Battle.AttackingTime);
					while (CFixTime.IsStay(inext)) {
						yield return new WaitForFixedUpdate();
					}
				}

				// 後始末へ
				m_eMoveStat = eMOVESTAT.POSTATTACK;
				{
					int inext = CFixTime.AbsTime + CFixTime.FtoI(CGameParam.Instance.Battle.PostAttackTime);
					while (CFixTime.IsStay(inext)) {
						yield return new WaitForFixedUpdate();
					}
				}
				// もう1フレーム待つ処理へ
				StartCoroutine("Co_Free_Think");
			}
		}

		//**************************************************
		// ダメージ受けてのけぞるルーチン
		//**************************************************
		public IEnumerator Co_Damage_Think ()
		{
			// Knockback: DAMAGE state, which makes the party an invalid target, then back to free.
			m_eMoveStat = eMOVESTAT.DAMAGE;
			m_cPathMove.SetSpeed(GetKnockBack_Speed());
			int inext = CFixTime.AbsTime + CFixTime.FtoI(CGameParam.Instance.Battle.DamageTime);
			while (CFixTime.IsStay(inext)) {
				yield return new WaitForFixedUpdate();
			}
			// もう1フレーム待つ処理へ
			StartCoroutine("Co_Free_Think");
		}

		//**************************************************
		// NPC召喚計算初期化
		//**************************************************
		private void NPCSummon_Think_Init ()
		{
			// With the quest no-delay flag the first check waits NPCFirstDelay.
			if (m_cQuestSet != null && m_cQuestSet.m_bNoNPCSummonDelay == true) {
				m_iNPCNextSummonCheckTime = CFixTime.AbsTime + CFixTime.FtoI(CGameParam.Instance.Party.NPCFirstDelay);
			} else {
				// 初召喚はパーティIDごとに0.3秒ずつずらして行う
				if (CFixTime.AbsTime < 30) {
					// In the first 30 ticks the first summon is staggered by 0.3 seconds per ID
					// within the team: ID 17 becomes 2 and waits 0.1 + 0.6 + NPCFirstDelay
					// seconds; quests use 1 second in place of NPCFirstDelay. Later births wait
					// one second.
					int iPartyID = m_iPartyID;
					if (iPartyID >= 15) {
						iPartyID -= 15;
					}
					if (CMenuMan.Instance.IsQuest() == false) {
						m_iNPCNextSummonCheckTime = CFixTime.AbsTime + CFixTime.FtoI(0.1f + iPartyID * 0.3f + CGameParam.Instance.Party.NPCFirstDelay);
					} else {
						m_iNPCNextSummonCheckTime = CFixTime.AbsTime + CFixTime.FtoI(0.1f + iPartyID * 0.3f + 1.0);
					}
				} else {
					m_iNPCNextSummonCheckTime = CFixTime.AbsTime + CFixTime.FtoI(1);
				}
			}
			m_iNPCLastSummonStone = 0;
		}

		//**************************************************
		// NPC召喚計算
		//**************************************************
		private void NPCSummon_Think ()
		{
			if (m_iNPCNextSummonCheckTime > CFixTime.AbsTime) {
				return;
			}

			// 1体ずつ順番に出す
			if (CMenuMan.Instance.IsQuest() == false ||
				CMenuMan.Instance.IsQuest() == true && CMenuMan.Instance.QuestSetting.m_bFullSummon == false) {
				// Round robin over seats: counter 5 picks seat 1. The counter advances whether or
				// not the seat was ready, and the next check is 2.5 seconds away.
				int iTarget = m_iNPCLastSummonStone % m_pUnits.Length ;
				if (m_pUnits[iTarget].IsSummonReady(false)) {
					m_pUnits[iTarget].RequestSummon();
				}
				m_iNPCLastSummonStone++;
				m_iNPCNextSummonCheckTime = CFixTime.AbsTime + CFixTime.FtoI(2.5f);
			} else {
				// 一気にだす
				for (int i=0; i<m_pUnits.Length; i++) {
					// Full-summon quests request every seat each second.
					m_pUnits[i].RequestSummon();
				}
				m_iNPCNextSummonCheckTime = CFixTime.AbsTime + CFixTime.FtoI(1);
			}
		}

		//**************************************************
		// 表示全般
		//**************************************************
		public void UpdateSprite ()
		{
			// Unborn parties draw nothing.
			if (m_iPartyID < 0) {
				return;
			}

			eBELONGPARTY eBelongParty = GetBelongParty();
			m_bIsViewSprite = IsVisible();
			if (IsNPC()) {
				if (CMenuMan.Instance.IsQuest()) {
					// Quest NPCs without fighting units can be hidden.
					if (CMenuMan.Instance.QuestSetting.m_bNoDraw_NPCPartyCircle_NoUnit && GetFightingUnits() == 0) {
						m_bIsViewSprite = false;
					}
				}
			}

			if (m_bIsViewSprite == true && GetFightingUnits () != 0) {
				// While visible with units, the HP bar stays one second past the last visible
				// frame; the skill mark lasts one frame while the selected unit's skill range
				// covers this party.
				m_fGaugeDispTime = Time.realtimeSinceStartup + 1;
				if (IsSkillRangeLocalPlayer() == true) {
					m_fSkillMarkDispTime = Time.realtimeSinceStartup + Time.deltaTime * 1;
				}
			}

			bool bGhostMode = false;
			if (IsBoss() && m_bIsViewSprite && GetFightingUnits () != 0) {
				bGhostMode = true;
			}

			CRenderManager.UpdatePartyData(m_iPartyID, m_tTransform.position, m_tTransform.rotation.eulerAngles.y, (float)(GetLightIntensity() * CDebugParam.Instance.LightFactor),
										   m_bIsViewSprite, eBelongParty, bGhostMode,
										   (GetLocalPlayer() != null && GetLocalPlayer().m_cLockonEnemy == this ? true : false),
										   (m_fSkillMarkDispTime > Time.realtimeSinceStartup ? true : false));
			if (CMenuMan.Instance.IsQuest() && CMenuMan.Instance.QuestSetting.m_bNoDrawName) {
				CRenderManager.FieldObject.SetPartyNameRender(m_iPartyID, false);
				return;
			}
			
			float ratio = 1.0f;
			// Name priority: a visible party with a display name, then a boss with units using the
			// boss name, else hidden.
			if (m_bIsViewSprite && m_sDispName.Length > 0) {
				CRenderManager.FieldObject.SetPartyName(m_iPartyID, m_sDispName, true, ratio);
			} else if (IsBoss() && GetFightingUnits () != 0) {
				CRenderManager.FieldObject.SetPartyName(m_iPartyID, m_cQuestSet.m_sBossName, m_bIsViewSprite, ratio);
			} else {
				CRenderManager.FieldObject.SetPartyNameRender(m_iPartyID, false);
			}

			// Hidden parties drop their deadlines so gauges disappear at once.
			if (m_bIsViewSprite == false) {
				m_fGaugeDispTime = 0;
				m_fSkillMarkDispTime = 0;
			}
		}

		//**************************************************
		// テレインを取得する
		//**************************************************
		private bool CalcYPos (double x, double z)
		{
			// X、Zにレイ 事前に Physics.RaycastMaxY + 5 以下にならないこと！
			Ray ray = new Ray(new Vector3((float)x, CMenuMan.Instance.CollisionMaxY + 5f, (float)z), Vector3.down);
			// Casts straight down from above CollisionMaxY; the hit is left in m_cRayHit for the
			// callers.
			if (Physics.Raycast(ray, out m_cRayHit)) {
				return true;
			}
			return false;
		}

		//**************************************************
		// Y座標の更新
		//**************************************************
		private void UpdateYPos (bool bForce=false)
		{
			if (CDebugParam.Instance.NoRayCastPartyY == true) {
				return;
			}

			// A forced call resets terrain tracking and samples now, setting both heights to the
			// hit.
			if (bForce == true) {
				m_fYLerp = 1f;
				m_cLastCollider = null;
				m_iCheckColliderAT = 0;
			} else {
				// Normal calls advance the blend by 0.1 and sample again on reaching 1.
				m_fYLerp += .1f;
				if (m_fYLerp > 1f) {
					m_fYLerp = 1f;
				}
			}

			if (m_fYLerp >= 1f) {
				if (CalcYPos(m_tTransform.position.x, m_tTransform.position.z)) {
					if (bForce == false) {
						// The previous target height becomes the start of the next blend: from 2
						// to a new hit at 4 the height runs 2, 2.2, 2.4 and on to 4. On a miss the
						// blend stays at 1 and the height holds until a later sample hits.
						m_fYPositionSrc = m_fYPositionDst;
					} else {
						m_fYPositionSrc = m_cRayHit.point.y;
					}
					m_fYPositionDst = m_cRayHit.point.y;
					m_fYLerp = 0f;
				}
			}
			double dY = Mathd.Lerp(m_fYPositionSrc, m_fYPositionDst, m_fYLerp);
			// X and Z come from m_vPositiond; SpriteYOffset lifts the sprite.
			m_tTransform.position = new Vector3((float)m_vPositiond.x, (float)dY + CDebugParam.Instance.SpriteYOffset, (float)m_vPositiond.z);
		}

		//**************************************************
		// 非表示
		//**************************************************
		public void ClearSprite ()
		{
			if (m_iPartyID < 0) {
				return;
			}
			CRenderManager.UpdatePartyData(m_iPartyID, Vector3.zero, 0, 0, false, eBELONGPARTY.UNKNOWN, false, false, false);
			m_fGaugeDispTime = 0;
			m_fSkillMarkDispTime = 0;
		}

		//**************************************************
		// HPゲージ出す
		//**************************************************
		public override void DispHPGauge ()
		{
			// Shows the HP bar for three seconds.
			m_fGaugeDispTime = Time.realtimeSinceStartup + 3;
		}

		//**************************************************
		// ゲージ非表示
		//**************************************************
		public override void ClearHPGauge ()
		{
			if (m_iPartyID < 0) {
				return;
			}
			CRenderManager.FieldObject.SetPartyHPBar(m_iPartyID, 0, false, 4);
			CRenderManager.FieldObject.SetManaValueRender(m_iPartyID, false);
		}

		//**************************************************
		// HPゲージ更新
		//**************************************************
		public void UpdateHPGauge ()
		{
			if (CFixTime.IsDrawSkip() == true) {
				return;
			}

			bool	bIsRender = false;
			if (CMenuMan.Instance.IsQuest() == true && CMenuMan.Instance.QuestSetting.m_bNoDrawHPBar == true) {
				ClearHPGauge();
				return;
			}

			if (IsLocalPlayer() == true) {
				// The local party's bar is always shown; others show until their deadline, and
				// forced invisibility hides any.
				m_fGaugeDispTime = Time.realtimeSinceStartup + 1;
			}
			if (m_bForceInvisible == false && m_fGaugeDispTime > Time.realtimeSinceStartup) {
				bIsRender = true;
			}

			eBELONGPARTY eBelongParty = GetBelongParty();
			// Parties of unknown side get no HP bar.
			if (eBelongParty != eBELONGPARTY.UNKNOWN) {
				CRenderManager.FieldObject.SetPartyHPBar(m_iPartyID, (float)GetHPPercent(), bIsRender, GetFightingUnits(true));
			}
			
			if (IsBoss() == true) {
				// Boss bar: full before any unit is summoned, average HP during the first life, 0
				// once defeated.
				float bossHp = 0;
				if (m_iDefeatedCount == 0) {
					if (GetSummonedUnits () == 0) {
						bossHp = 1.0f;
					} else {
						bossHp = (float)GetAvarageHPPercent();					
					}
				}
				CRenderManager.UpdateBossHpGuageData (bossHp);
			}
			
			// The mana figure is the total cost of living summoned units.
			CRenderManager.FieldObject.SetPartyManaValue(m_iPartyID, GetFightingUnitsCost(), bIsRender, 0);
		}

		//**************************************************
		// ターゲットを向くラインを更新する
		//**************************************************
		public void UpdateTargetLine ()
		{
			bool bIsRender = false;

			// Lines are drawn only when this party or its target is the local player.
			if (CDebugParam.Instance.NoTargetLineParty == true
			    || (IsLocalPlayer() == false && m_cTargetEnemy != null && m_cTargetEnemy.IsLocalPlayer() == false)) {
				// 処理をしない場合
			} else if (CanNormalAttackUnits()) {
				switch (m_eMoveStat) {
					case eMOVESTAT.PREATTACK:
					case eMOVESTAT.ATTACKING:
						if (m_cTargetEnemy != null && m_cTargetEnemy.IsValidTarget()) {
							// Drawn in PREATTACK and ATTACKING while the target is valid and
							// within 3 times the squared search distance, about 1.73 times the
							// search distance.
							if (CMath.sqDistanceXZ(m_cTargetEnemy.m_vPositiond, m_vPositiond) > GetAttackSearch_SqDist()*3) {
								// 遠すぎる
							} else {
								if (m_iTLControllNo < 0) {
									m_iTLControllNo = CRenderManager.FieldObject.CreateTargetLine(m_tTransform.position, m_cTargetEnemy.m_tTransform.position, GetBelongParty());
								}
								CRenderManager.FieldObject.UpdateTargetLine(m_iTLControllNo, m_tTransform.position, m_cTargetEnemy.m_tTransform.position);
								m_vTLControllEnd = m_cTargetEnemy.m_vPositiond;
								bIsRender = true;
							}
						} else if (IsLocalPlayer() == true && m_iTLControllNo >= 0 && CDebugParam.Instance.UseNewBattleUI == true) {
							// After losing the target, the local player sees LOST, or the
							// knocked-back target's last damage, at the line's last end.
							string sTxt = "LOST";
							if (m_cTargetEnemy != null) {
								CPartyAgent cRealPartyAgent = m_cTargetEnemy as CPartyAgent;
								if (cRealPartyAgent != null && cRealPartyAgent.m_eMoveStat == eMOVESTAT.DAMAGE) {
									sTxt = string.Format("{0}", cRealPartyAgent.m_iAccumDamageLastDisp);
								}
							}
							CRenderManager.FieldObject.Field2DObjectMan.CreateDamageValueLabel(Vector3d.ToF(m_vTLControllEnd), sTxt, eATTACK_CATEGORY.INVALID); 
						}
						break;

					default:
						// 処理をしない場合
						break;
				}
			}
			// An unused line is deleted and the handle reset.
			if (bIsRender == false && m_iTLControllNo >= 0) {
				CRenderManager.FieldObject.DeleteTargetLine(m_iTLControllNo);
				m_iTLControllNo = -1;
			}
		}

		//**************************************************
		// 占領
		//**************************************************
		public void Occupation ()
		{
			// NPCは塔を攻めない
			if (IsNPC() == true && CDebugParam.Instance.NPCNoOccupation == true) {
				m_cTargetTower = null;
				return;
			}
			// CheckOcc updates the tower fields; moving into a different non-null tower restarts
			// the occupation clock.
			CObjTower cLastOccupationTower = m_cOccupationTower;
			CObjTower.CheckOcc(this);
			if (m_cOccupationTower !=null && m_cOccupationTower != cLastOccupationTower) {
				m_iOccupationStartTime = CFixTime.AbsTime;
			}
		}

		//**************************************************
		// 指定したポイント
		//**************************************************
		public int GetInRange (ref double[] pfPowers)
		{
			// Packs the occupation power of fighting units to the front and returns their count;
			// pfPowers needs four slots. With seats 0 and 2 fighting the array ends as p0, p2, 0,
			// 0 and 2 is returned.
			int iNum = 0;
			for (int iUnitNo=0; iUnitNo<m_pUnits.Length; iUnitNo++) {
				pfPowers[iUnitNo] = 0;
				if (m_pUnits[iUnitNo].IsFighting()) {
					pfPowers[iNum] = m_pUnits[iUnitNo].GetOccupationPower();
					iNum++;
				}
			}
			return iNum;
		}

		//**************************************************
		// 押されたボタンのデータ送信
		//**************************************************
		public COneNotify GetCurrentInput ()
		{
			// 押されたボタンを確定する
			int iTapState = m_iTapStateInput;
			// Bits are taken and cleared, so each tap is sent once.
			m_iTapStateInput = 0;

			// ランダムに求めたダサイ移動で進んだら、正面をスキル方向にして攻撃する方法に、ブリを入れなければならない。
			double dTargetDeg = m_cPathMove.m_fRotDeg;			// これは、mathfだよ。
			// NPCs in an attack or damage phase with a target face it; otherwise they follow the
			// path heading.
			if (IsNPC() == true) {
				if (m_cTargetEnemy != null) {
					switch (m_eMoveStat) {
						case eMOVESTAT.FREE:
							break;
						case eMOVESTAT.PREATTACK:
						case eMOVESTAT.ATTACKING:
						case eMOVESTAT.POSTATTACK:
						case eMOVESTAT.DAMAGE:
							Vector3d vToTarget = m_cTargetEnemy.m_vPositiond - m_vPositiond;
							vToTarget = CMath.NormalizeXZ(vToTarget);
							dTargetDeg = CMath.Vec3toDeg(vToTarget);			// これは、mathfだよ。
							break;
					}
				}
				// NPC turning is capped at CircularSpeedPerFC degrees per call under a forced
				// destination and 25 otherwise, and TAP_NPC is always set. Players turn at the
				// capped rate for type 0 and jump directly for other types.
				m_fLastSendDeg = CMath.AngleNormalize(CMath.ApproachAngle(dTargetDeg, m_fLastSendDeg, m_bForceTarget ? CGameParam.Instance.Party.CircularSpeedPerFC : 25));
				iTapState |= (int)eTAPSTATEBIT.TAP_NPC;			// NPCは常に FORCE_ROT を送る
			} else if (CGameParam.Instance.Party.LerpAngleType == 0) {
				m_fLastSendDeg = CMath.AngleNormalize(CMath.ApproachAngle(dTargetDeg, m_fLastSendDeg, CGameParam.Instance.Party.CircularSpeedPerFC));
			} else {
				m_fLastSendDeg = dTargetDeg;
			}

			// Skill direction and request tick are sent once and reset.
			m_cOneNotify.Init(m_sPartyID, m_sUserID, m_cPathMove.m_vCurrentPos.x, m_cPathMove.m_vCurrentPos.z, m_fLastSendDeg, iTapState, m_iSkillInputDeg);			// キーデータ準備する
			m_iSkillInputDeg = 0;
			m_iSkillRequestedAT = 0;
			return m_cOneNotify;
		}

		//**************************************************
		// タップされた
		//**************************************************
		public void Tap (int iTapBits)
		{
			m_iTapStateInput |= iTapBits;
		}

		//**************************************************
		// パーティをワープさせる
		//**************************************************
		public void Warp (Vector3d vTargetPos, double fRot)
		{
			// Sets destination, warp point and heading, requests a warp through TAP_INPUTWARP for
			// ForwardPath2, zeroes motion, and grounds the targets by raycast, leaving the blend
			// at 1 so the next UpdateYPos samples again.
			m_vTargetPos = vTargetPos;
			m_vWarpTargetPos = vTargetPos;
			m_vWarpTargetRot = m_fLastSendDeg = fRot;
			m_iTapStateInput |= (int)eTAPSTATEBIT.TAP_INPUTWARP;			// ワープ要求
			m_vVelocity = Vector3d.zero;
			m_vLastStep = Vector3d.zero;
			if (CalcYPos(m_vWarpTargetPos.x, m_vWarpTargetPos.z)) {
				m_vTargetPos.y = m_vWarpTargetPos.y = m_cRayHit.point.y;
				m_fYLerp = 1f;
			}
			WarpFlag(vTargetPos, fRot);
		}

		//**************************************************
		// 通常の歩く速度の計算
		//**************************************************
		public double NormalMoveSpeed ()
		{
			// Debug can stop NPCs entirely, and any seat with movement sealed returns 0; both
			// bypass the clamp below.
			if (IsNPC() == true && CDebugParam.Instance.NPCNoMove == true) {
				// NPCは動かさない
				return 0;
			}
			// Base speed plus terrain bonus, adjusted by the average speed offset of fighting
			// units and kept within 0.2 to 2 times the base: base 100 with offsets +20 and -10
			// gives 105.
			double dBpMove = CGameParam.Instance.Battle.PartyMoveSpeed + m_fNowColliderSpeed;			// 途中で計算してしまわないように値をもらってくる
			double dSpeed = dBpMove;
			double dOfsTotal = 0;
			int iUnits = 0;
			for (int i=0; i<m_pUnits.Length; i++) {
				if (m_pUnits[i].IsStatusSealed(eUNIT_STATUS.MOVE_SPEED)) {
					return 0;																			// スタンバイ状態の時は移動不可能
				}
				if (m_pUnits[i].IsFighting()) {
					dOfsTotal += m_pUnits[i].GetSpeedOfs();												// そのユニットの特性でプラスマイナスする
					iUnits++;
				}
			}
			if (iUnits > 0) {
				dSpeed += dOfsTotal / iUnits;
				dSpeed = Mathd.Clamp(dSpeed, dBpMove * 0.2f, dBpMove * 2.0f);				// おかしくならないように制限
			}
			// For NPCs, or players with BoidsPlayer, flocking scales the speed, and inside an
			// occupied tower speed falls with distance from its centre relative to
			// OccupationRange.
			if (IsPlayer() == false || IsPlayer() == true && CDebugParam.Instance.BoidsPlayer == true) {
				if (CDebugParam.Instance.NoBoids == false) {
					if (m_cQuestSet == null || m_cQuestSet.m_bNoBoids == false) {
						dSpeed *= m_cBoids.GetPerSinking();
						if (m_cOccupationTower != null) {
							double dDist = CMath.DistanceXZ(m_vPositiond, m_cOccupationTower.m_vPositiond);
							double dPer = dDist / m_cOccupationTower.OccupationRange;
							dSpeed *= dPer;
						}
					}
				}
			}
			// Clamped to 10..500; the local march break below then slows the party on sharp turns.
			dSpeed = Mathd.Clamp(dSpeed, 10, 500);
			if (IsLocalPlayer() == true && CGameParam.Instance.Party.MarchBreak == true) {
				// dMBPer is 0 for a straight path (dot 1) and MarchBreakPer for a full reversal
				// (dot -1); that share of the speed is scaled by a bias of the flag fade and the
				// rest is unchanged.
				double dMBPer = (1.0 - (m_cPathMove.m_fLastDot + 1.0) / 2.0) * CGameParam.Instance.Party.MarchBreakPer;
				dSpeed = dSpeed * dMBPer * CMath.Bias(GetFlagRenderPer(), 0.8) + dSpeed * (1.0 - dMBPer);
			}
			return (dSpeed);
		}

		//**************************************************
		// まず初めに　念のためにプレイヤーは先頭だけここで計算する。
		//**************************************************
		public void ForwardPath1 ()
		{
			// On the first call a non-local party snaps its path mover to the transform, using the
			// ground height plus SpriteYOffset.
			if (m_iForwardPath == 0) {
				if (IsLocalPlayer() == false) {							// プレイヤー以外の場合、
					double	dRot;
					dRot = m_tTransform.rotation.eulerAngles.y;
					m_vWarpTargetPos = m_vPositiond;
					m_vWarpTargetRot = dRot;
					CalcYPos(m_vPositiond.x, m_vPositiond.z);
					m_cPathMove.Warp(new Vector3d(m_vPositiond.x, m_cRayHit.point.y + CDebugParam.Instance.SpriteYOffset, m_vPositiond.z), dRot);		// Y位置はゲートで制御する値を入れてしまう
				}
			}
			m_iForwardPath++;

			// While a warp is pending no path step is taken.
			if ((m_iTapStateInput & (int)eTAPSTATEBIT.TAP_INPUTWARP) == 0) {
				// ゲートキーパーが移動量を調整
				m_vNowNaviPos = m_cPathMove.ForwardFCUpdate(NormalMoveSpeed());
				// A non-zero step records the tick of the last movement.
				if ( ! CMath.IsInfiniteZero(CMath.sqLengthXZ(m_cPathMove.LastMoveStep()))) {
					m_iLastMoveAT = CFixTime.AbsTime;
				}

				// 移動予定があるかどうか
				if (m_cPathMove.m_cNaviHit.hit == false || m_cPathMove.m_cNaviHit.hit == true && (m_cPathMove.m_cNaviHit.mask & 8) != 0) {
					// No push is added when the navigation hit is missing or its mask has the
					// value-8 bit set.
					m_vVelocity = Vector3d.zero;
				} else {
					Vector3d vBoidsVector = Vector3d.zero;
					if (IsPlayer() == false || IsPlayer() == true && CDebugParam.Instance.BoidsPlayer == true) {
						if (CDebugParam.Instance.NoBoids == false && GetFightingUnits() > 0) {
							if (m_cQuestSet == null || m_cQuestSet.m_bNoBoids == false) {
								// Boidsの影響を受ける
								vBoidsVector = m_cBoids.FlockIt(m_vPositiond, m_vTargetPos);

								// 攻撃中は強く受ける
								switch (m_eMoveStat) {
									// Flocking is stronger by NPCAttackBoidsFactor in attack and
									// damage phases.
									case eMOVESTAT.FREE: break;
									case eMOVESTAT.PREATTACK:
									case eMOVESTAT.ATTACKING:
									case eMOVESTAT.POSTATTACK:
									case eMOVESTAT.DAMAGE:
										vBoidsVector = vBoidsVector * CGameParam.Instance.Battle.NPCAttackBoidsFactor;
										break;
								}

								m_vVelocity += vBoidsVector;

								// 味方パーティを避ける処理を入れてみる
								if (CGameParam.Instance.Battle.AvoidMatesFactor > 0) {
									// The nearest teammate within 12.5 units (squared distance
									// 156.25) pushes the party back and sideways, scaled by
									// AvoidMatesFactor.
									CPartyAgent cAvoidParty = m_cBoids.NearestMate();
									if (cAvoidParty != null) {
										// 自分と相手の距離
										double dDist = CMath.sqDistanceXZ(cAvoidParty.m_vPositiond, m_vPositiond);
										// 距離が12.5以下
										if (dDist < 156.25f) {
											Vector3d vD = cAvoidParty.m_vPositiond - m_vPositiond;
											Vector3d vFront = CMath.NormalizeXZ(vD);
											Vector3d vRight = new Vector3d(vFront.z, 0, vFront.x);
											double dCos = Vector3d.Dot(vRight, vFront);
											if (dCos >= 0) {
												vRight = -vRight;
											}
											m_vVelocity -= vFront * 0.2 * (5 * CGameParam.Instance.Battle.AvoidMatesFactor);
											m_vVelocity += vRight * (5 * CGameParam.Instance.Battle.AvoidMatesFactor);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		//**************************************************
		// それから2計算する
		//**************************************************
		public bool ForwardPath2 ()
		{
			// Without a pending warp, velocity plus terrain flow is pushed into the mover and the
			// path is recomputed when that push is non-zero; a zero push keeps the path. Velocity
			// is then damped.
			bool bIsForward = false;

			if ((m_iTapStateInput & (int)eTAPSTATEBIT.TAP_INPUTWARP) == 0) {
				Vector3d vAddVec = m_vVelocity + m_vNowColliderVector;
				double dAddSq = CMath.sqLengthXZ(vAddVec);
				if (CMath.IsInfiniteZero(dAddSq) == false) {
					// 通常移動
					m_cPathMove.AddForce(vAddVec);
					m_vNowNaviPos += vAddVec;
					// The destination drifts with the terrain flow.
					m_vTargetPos += m_vNowColliderVector;					// 目的地も変える。
					bIsForward = m_cPathMove.SetPath(m_vNowNaviPos, m_vTargetPos, true, IsLocalPlayer());
				} else {
					// 内容に変化がない場合は、毎フレーム再計算しない
					bIsForward = m_cPathMove.SetPath(m_vNowNaviPos, m_vTargetPos, false, IsLocalPlayer());
				}
				m_vVelocity *= CGameParam.Instance.Battle.Dumper;
			} else {
				// ワープの場合は外れ値が出る可能性が高いので、強制移動する
				m_cPathMove.Warp(m_vWarpTargetPos, m_vWarpTargetRot);
				// A pending warp moves the mover directly and swaps TAP_INPUTWARP for TAP_WARP,
				// which GetCurrentInput sends.
				bIsForward = true;
				m_iTapStateInput &= ~(int)eTAPSTATEBIT.TAP_INPUTWARP;			// ワープ命令を消す
				m_iTapStateInput |= (int)eTAPSTATEBIT.TAP_WARP;			// ワープ中命令を作る
			}

			// 自分が描く（FrameWorkは全ての移動が終わってから書く）
			if (IsLocalPlayer() == true) {
				// The local path is cleared while forced invisible.
				if (IsForceInvisible() == true) {
					m_cPathMove.ClearPath();
				} else if (bIsForward == true) {
					m_cPathMove.DrawPath(false, m_vPositiond);
				}
			}
			return bIsForward;
		}

		//**************************************************
		// 端の影響をうける力を加える
		//**************************************************
		public void AddOutForce (Vector3d vForce)
		{
			m_vVelocity += vForce;
		}

		//**************************************************
		// ナビメッシュ設定
		//**************************************************
		public void SetMoveDestination ()
		{
			// Players use the flag logic; NPCs stop choosing when unable to fight or told not to
			// move.
			if (IsPlayer()) {
				// 移動してよいか検査する(Player)
				SetMoveDestination_Player();
				return;
			}

			// 戦えるユニットがいないなら計算しない
			if (GetFightingUnits() == 0) {
				return;
			}
			if (m_cQuestSet != null && m_cQuestSet.m_bNoAutoMove == true) {
				return;
			}
			
			// ワンダーでうろうろする
			if (CDebugParam.Instance.NPCWander == true) {
				// Debug wander overrides every other choice.
				m_vTargetPos = m_cWander.Wander();
				return;
			}

			// A quest-forced destination is grounded by raycast.
			if (ForceMoveDestination()) {
				if (CalcYPos(m_vTargetPos.x, m_vTargetPos.z)) {
					m_vTargetPos.y = m_cRayHit.point.y;
				}
				m_bForceTarget = true;
				return;
			}
			
			m_bForceTarget = false;
			// 攻撃中だったら、ターゲットの方向を向いて居続ける
			if (m_cTargetEnemy != null && m_cOccupationTower != null) {
				// With a target enemy and an occupied tower, the NPC keeps spacing: closer than 5
				// × NPCAttackSpace it holds, else it heads to a point 5 × (space + plus) from the
				// enemy on the line toward itself. Space 2 and plus 1 give a hold under 10, else a
				// point 15 away.
				Vector3d vToMe = m_vPositiond - m_cTargetEnemy.m_vPositiond;
				double dDist = CMath.NormalizeXZ(ref vToMe);
				switch (m_eMoveStat) {
					case eMOVESTAT.FREE:
					case eMOVESTAT.PREATTACK:
					case eMOVESTAT.ATTACKING:
					case eMOVESTAT.POSTATTACK:
					case eMOVESTAT.DAMAGE:
						if (CGameParam.Instance.Battle.NPCNoTargetEnemy == false) {
							if (dDist < 5 * CGameParam.Instance.Battle.NPCAttackSpace) {
								m_vTargetPos = m_vPositiond;			// 近すぎる時は動く必要なし
							} else {
								m_vTargetPos = m_cTargetEnemy.m_vPositiond + vToMe * (5 * (CGameParam.Instance.Battle.NPCAttackSpace + CGameParam.Instance.Battle.NPCAttackSpacePlus));
							}
						} else {
							// NPCNoTargetEnemy sends it to its target tower instead.
							if (m_cTargetTower != null) {
								m_vTargetPos = m_cTargetTower.TargetPos();
							}
						}
						break;
				}
			} else if (m_cTargetTower != null) {
				m_vTargetPos = m_cTargetTower.TargetPos();
			}
		}

		/// <summary>
		/// 演習用（ターゲットを優先したり、移動させたりを行う）
		/// return	内部で強制移動を行っていれば、それ以降の普通の探索方法は無視する
		/// </summary>
		public bool ForceMoveDestination () {
			// Quest goals: NOGOAL falls through to normal choosing; ANYPOINT always forces, and
			// ANYGIMMICK forces when the gimmick is a GameObject.
			if (m_cQuestSet != null) {
				switch(m_cQuestSet.m_eGoal) {
					case ePARTYSETTINGGOAL.NOGOAL:
						// 特に指定無し
						break;
					case ePARTYSETTINGGOAL.ANYPARTY:
						// パーティが存在しているなら該当するパーティを狙う
						// プレイヤーが存在しているなら該当するプレイヤーを狙う
						CBaseActor	cPriTarget = null;
						// Unless party priority is set, a current target (enemy over tower)
						// returns to normal choosing when the target range is 0 or the target is
						// closer to the centre than that range.
						if (m_cQuestSet.m_bPartyPriority == false) {
							// 現在ターゲットにしている敵
							if (m_cTargetTower != null) {
								cPriTarget = m_cTargetTower;
							}
							if (m_cTargetEnemy != null) {
								cPriTarget = m_cTargetEnemy;
							}
							if (cPriTarget != null) {
								// 指定した中心から動いてはならない
								Vector3d	searchCenter;
								if (m_cQuestSet.m_bPartyMoveCenter == false) {
									searchCenter = m_vPositiond;
								} else {
									searchCenter = new Vector3d(m_cQuestSet.m_vPartyMoveCenter);
								}
								if (cPriTarget != null) {
									if (m_cQuestSet.m_fPartyTargetRange == 0) {
										// ターゲットがゼロなら普通
										return false;
									}
									if (m_cQuestSet.m_fPartyTargetRange > CMath.DistanceXZ(cPriTarget.m_vPositiond, searchCenter)) {
										// 中心とターゲットの間隔以内しか移動できないなら普通
										return false;
									}
								}
							}
						}
						// Goal party: beyond the range from the reference point the destination is
						// forced, with m_vTargetPos changed only when m_bPartyMoveCenter is false;
						// otherwise the party heads to the goal party, or to m_fGoalRadius from it
						// along the line toward itself.
						CPartyAgent cParty = GetParty(m_cQuestSet.m_iGoalParty);
						if (cParty != null) {
							// 目的のパーティが移動
							Vector3d	vTargetPos;
							if (m_cQuestSet.m_bPartyMoveCenter == true) {
								vTargetPos = m_vPositiond;
							} else {
								vTargetPos = new Vector3d(m_cQuestSet.m_vPartyMoveCenter);
							}
							if (m_cQuestSet.m_fPartyTargetRange > 0 &&
								m_cQuestSet.m_fPartyTargetRange < CMath.DistanceXZ(cParty.m_vPositiond, vTargetPos)) {
								if (m_cQuestSet.m_bPartyMoveCenter == false) {
									m_vTargetPos = vTargetPos;
								}
								return true;
							}
							// 他にいけるところがないなら、目的のパーティ位置
							m_vTargetPos = cParty.m_vPositiond;
							if (m_cQuestSet.m_bPartySeparationDist == true) {
								// 目的のパーティから指定距離に移動
								Vector3d	vF = m_vPositiond - cParty.m_vPositiond;
								vF = CMath.NormalizeXZ(vF);
								m_vTargetPos += vF * m_cQuestSet.m_fGoalRadius;
							}
							return true;
						}
						break;
					case ePARTYSETTINGGOAL.ANYGIMMICK:
						// ギミックが存在していたら該当する座標を狙う
						if (m_cQuestSet.m_cGoalGimmick != null) {
							// A gimmick that is not a GameObject forces nothing.
							GameObject	go = m_cQuestSet.m_cGoalGimmick as GameObject;
							if (go != null) {
								m_vTargetPos = new Vector3d(go.transform.position);
								return true;
							}
						}
						break;
					case ePARTYSETTINGGOAL.ANYPOINT:
						// 指定座標を狙う
						m_vTargetPos = new Vector3d(m_cQuestSet.m_vGoalPosition);
						return true;
				}
			}
			return false;
		}

		//**************************************************
		// ユニットがスキル発動
		//**************************************************
		public void OnBeginSkill (CUnitBase cUnit)
		{
		}

		//**************************************************
		// ユニットがスキル攻撃する
		//**************************************************
		public void OnRequestSkill (CUnitBase cUnit)
		{
			// Yaw times 65536 as fixed point: 90 degrees gives 5898240.
			m_iSkillInputDeg = (int)(m_tTransform.rotation.eulerAngles.y * 65536.0);
			m_iSkillRequestedAT = CFixTime.AbsTime;
			if (m_iSkillRequestedAT < 0) {
				m_iSkillRequestedAT = 0;				// 念のためチェック
			}
		}

		//**************************************************
		// 特殊地形効果を適用
		//**************************************************
		private void UpdateTopographicEffect ()
		{
			// Terrain contributions are rebuilt from zero each step; without a collider there are
			// none.
			m_fNowColliderSpeed = 0;
			m_vNowColliderVector = Vector3d.zero;
			if (m_cRayHit.collider == null)
				return;
				
			// A new collider restarts the consecutive-step counter.
			if (m_cRayHit.collider != m_cLastCollider) {
				// 新コライダー
				m_cLastCollider = m_cRayHit.collider;
				m_iCheckColliderAT = 0;
			} else {
				// 連続する
				m_iCheckColliderAT++;
			}

			// Only colliders registered in m_dtTopograph have effects, applied in array order.
			if (CMapMan.Instance.m_dtTopograph.ContainsKey(m_cLastCollider) == false) {
				return;
			}
			CTopographicEffect[] apsT = CMapMan.Instance.m_dtTopograph[m_cLastCollider];
			for (int iI=0; iI<apsT.Length; iI++) {
				ApplyTopographicEffect(apsT[iI]);
			}
		}

		///**************************************************
		// 特殊地形効果を計算（1つ分）
		//**************************************************
		private void ApplyTopographicEffect (CTopographicEffect cT)
		{
			// Skips inactive effects and those meant for the other team.
			if (cT.IsEffective() == false || cT.m_eTeam != eTEAMID.NULL_TEAM && cT.m_eTeam != m_eTeam) {
				return;
			}

			// ユニットの状態を操作
			if (cT.m_bStatusChange == true) {
				// Status effects apply on the first step on a collider and again each time the
				// counter passes m_fEffectiveTime, which restarts it; with 2 seconds they repeat
				// about every 2 seconds while the party stays there.
				if (m_iCheckColliderAT == 0 || CFixTime.ItoF(m_iCheckColliderAT) > cT.m_fEffectiveTime) {
					if (CFixTime.ItoF(m_iCheckColliderAT) > cT.m_fEffectiveTime) {
						m_iCheckColliderAT = 0;
					}
					for (int iI=0; iI<m_pUnits.Length; iI++) {
						m_pUnits[iI].AddSkillStick(null, cT.m_fValue, cT.m_fDuration, cT.m_bfStatusChange, cT.m_sEffectSet);
					}
				}
			}

			// 移動制御を操作
			if (cT.m_bMoveForce == true) {
				if (cT.m_bUseFlow == false) {
					// Speed bonuses add up across effects; flow vectors replace each other, so the
					// last flow effect wins.
					m_fNowColliderSpeed += cT.m_fMoveSpeed;
				} else if (cT.m_iFlowNode == 2) {
					m_vNowColliderVector = cT.m_pvFlowVec[0];
				} else {
					// With more nodes, the flow vector of the segment nearest in XZ is used.
					int iNearest = 0;
					double dNearest = double.PositiveInfinity;
					for (int iI=0; iI<cT.m_iFlowNode-1; iI++) {
						double dDist = CMath.DistPointToSegmentSq(CMath.Vec3to2(m_vPositiond), CMath.Vec3to2(cT.m_pvNodeWorld[iI]), CMath.Vec3to2(cT.m_pvNodeWorld[iI+1]));
						if (dDist < dNearest) {
							iNearest = iI;
							dNearest = dDist;
						}
					}
					m_vNowColliderVector = cT.m_pvFlowVec[iNearest];
				}
			}
		}

		//**************************************************
		// ダメージを検査する
		//**************************************************
		public void ApplyDamage ()
		{
			// 敵が安全地帯内にいるなら全て解決
			if (IsInSafetyArea() == true) {
				// Inside the safe area all pending damage is dropped.
				m_cDamageInfo.AllClear();
				return;
			}

			// ダメージ受けられないなら処理を切る
			if (IsValidTarget() == false) {
				// An untargetable party drops only pending normal damage.
				m_cDamageInfo.ClearNormalDamage();
				return;
			}

			// 今回受けるべきダメージを受ける
			if (m_cDamageInfo.ApplyAttackDamage()) {
				// When damage lands, all coroutines stop, including the respawn wait, and
				// knockback starts.
				StopPlayerCoroutines();									// ポータルに戻る処理リセット
				StartCoroutine("Co_Damage_Think");
			}
		}

		//**************************************************
		// HP割合を求める
		//**************************************************
		public double GetHPPercent ()
		{
			// Each fighting unit contributes a quarter of its HP fraction: 100% and 50% give
			// 0.375; nothing summoned gives 0.
			int iSummoned = GetSummonedUnits();
			if (iSummoned == 0) {
				return 0;
			}
			double dHP = 0;
			for (int i=0; i<m_pUnits.Length; i++) {
				if (m_pUnits[i].IsFighting()) {
					dHP += m_pUnits[i].GetHPPercent() * 0.25f;
				}
			}
			return dHP;
		}

		//**************************************************
		// Avarage値求める。
		// 出撃させていないユニットは戦えていたとしても考慮しない
		//**************************************************
		public double GetAvarageHPPercent ()
		{
			// Sums fighting units but divides by summoned units, so a summoned unit out of the
			// fight counts as 0: three summoned with two fighting at 1.0 and 0.5 give 0.5.
			int iFighting = GetSummonedUnits();
			if (iFighting == 0) {
				return 0;
			}
			double dHP = 0;
			for (int i=0; i<m_pUnits.Length; i++) {
				if (m_pUnits[i].IsFighting()) {
					dHP += m_pUnits[i].GetHPPercent();
				}
			}
			return (dHP / iFighting);
		}

		//**************************************************
		// インナーサークルを検査して、ターゲットを探す
		//**************************************************
		private void SearchEnemy ()
		{
			// Reset every step; then, when searching is allowed and any party exists, nearby
			// actors are gathered with the base class's m_cIgnoreMineFriends mask, and the first
			// other-team valid target in the returned order is kept.
			m_cMinDistEnemy = null;
			m_iFindAgents = 0;

			// 敵を探して処理するかどうか
			if (IsEnableSearchEnemy() && GetPartyNumber(eTEAMID.NULL_TEAM) > 0) {
				// 軽くパーティの数を探しにいく
				m_iFindAgents = CMapMan.FindInnerCircle(m_vPositiond, GetAttackSearch_Dist(), m_cIgnoreMineFriends, ref m_pcFindAgents, ref m_pfFindDistsSq);				// 自分はいらない

				// 攻撃可能な敵で一番近い敵を探す（チーム
				for (int i=0; i<m_iFindAgents; i++) {
					// Same-team entries are skipped here as well.
					if (m_pcFindAgents[i].m_eTeam == m_eTeam) {
						continue;
					}
					if (m_pcFindAgents[i].IsValidTarget()) {
						m_cMinDistEnemy = m_pcFindAgents[i];
						m_fMinSqDistEnemy = m_pfFindDistsSq[i];
						break;
					}
				}
			}
		}

		//**************************************************
		// 自分のターンテリトリーかどうか
		//**************************************************
		public override bool IsInMyTerritory ()
		{
			return (CObjPortal.GetPortal(m_eTeam).IsInnerTerritory(m_vPositiond));
		}

		//**************************************************
		// 相手のターンテリトリーかどうか
		//**************************************************
		public override bool IsInEnemyTerritory ()
		{
			return (CObjPortal.GetPortal(CDef.OPPOSITETEAM[(int)m_eTeam]).IsInnerTerritory(m_vPositiond));
		}

		//**************************************************
		// ターンテリトリー外かどうか
		//**************************************************
		public override bool IsOutMyTerritory ()
		{
			return (CObjPortal.GetPortal(m_eTeam).IsInnerTerritory(m_vPositiond) == false);
		}

		//**************************************************
		// ターゲットしました
		//**************************************************
		public override void OnPreAttack (CBaseActor cAttacker)
		{
			CPartyAgent cAttackerParty = cAttacker as CPartyAgent;
			// Only party attackers are remembered, by attacker ID.
			if (cAttackerParty == null) {
				return;
			}

			// 攻撃したリストに追加
			m_piPartyRememberGrudgeAT[cAttackerParty.m_iPartyID] = CFixTime.AbsTime;
		}

		//**************************************************
		// スキル関連線が自分に描かれているかどうか
		//**************************************************
		public bool IsSkillRangeLocalPlayer ()
		{
			// True when the unit selected in the GUI has this party within its skill target.
			CUnitBase pLocalPlayerSelectedUnit = CGUIMan.Instance.SelectedSortieUnit();
			if (pLocalPlayerSelectedUnit != null && pLocalPlayerSelectedUnit.IsInSkillTarget(this)) {
				return true;
			}
			return false;
		}

		//////////////////////////////////////////////////////////////////
		// Helper Methods
		//////////////////////////////////////////////////////////////////

		//**************************************************
		// iIgnoreマスク を作成
		// idはiPartyID が渡される
		// 再定義すること
		//**************************************************
		protected override BitArray MakeIgnoreBits (eIGNOREBIT eIgnore)
		{
			// Bits 0..29 are parties by ID and bits from 30 are creatures by Index. MINE sets this
			// party's bit, FRIEND sets other same-team parties and same-team creatures, and ENEMY
			// sets other-team parties and creatures.
			BitArray bitArray = base.MakeIgnoreBits(eIgnore);

			if ((eIgnore & eIGNOREBIT.MINE) != 0) {
				bitArray[m_iPartyID] = true;
			}
			if ((eIgnore & eIGNOREBIT.FRIEND) != 0) {
				// 自分パーティ以外で自分のチームでパーティを除去
				foreach (CPartyAgent party in s_dtAgentsAll.Values) {
					if (m_eTeam != party.m_eTeam) {
						continue;
					}
					if (party == this) {
						continue;
					}
					bitArray[party.m_iPartyID] = true;
				}
				foreach (CCreature crea in CCreature.s_pcCreatureAll) {
					if (crea == null)					// 破棄済みのクリーチャーが残っている場合がある
						continue;

					if (m_eTeam != crea.m_eTeam) {
						continue;
					}
					bitArray[30 + crea.Index] = true;
				}
				
			}
			if ((eIgnore & eIGNOREBIT.ENEMY) != 0) {
				// 自分と違うパーティで自分と違うチームのパーティを除去
				foreach (CPartyAgent party in s_dtAgentsAll.Values) {
					if (m_eTeam == party.m_eTeam) {
						continue;
					}
					bitArray[party.m_iPartyID] = true;
				}
				foreach (CCreature crea in CCreature.s_pcCreatureAll) {
					if (crea == null)					// 破棄済みのクリーチャーが残っている場合がある
						continue;

					// This skips creatures of the same team, the reverse of the FRIEND branch.
					if (m_eTeam == crea.m_eTeam) {
						continue;
					}
					bitArray[30+crea.Index] = true;
				}
			}

			return bitArray;
		}

		//////////////////////////////////////////////////////////////////
		// Accessor and others
		//////////////////////////////////////////////////////////////////

		public static CPartyAgent GetLocalPlayer()
		{
			return s_pLocalPlayer;
		}

#region	Unit別の発動を防ぐ
		public static bool SealInputFlag									{ get { return s_bSealInputFlag;	} set { s_bSealInputFlag = value; } }
		public static bool SealUnit0										{ get { return s_bSealUnit0;	} set { s_bSealUnit0 = value; } }
		public static bool SealUnit1										{ get { return s_bSealUnit1;	} set { s_bSealUnit1 = value; } }
		public static bool SealUnit2										{ get { return s_bSealUnit2;	} set { s_bSealUnit2 = value; } }
		public static bool SealUnit3										{ get { return s_bSealUnit3;	} set { s_bSealUnit3 = value; } }
#endregion

#region プレイヤーモード追加

		public bool Tapped		{ get { return m_bTapped; } }

		public Vector3d TapPos	{ get { return m_vTapPos; } }

		public bool ChangeFlag	{ get { return m_bChangeFlag; } }

		public override bool IsPlayer()
		{
			return m_bIsPlayer;
		}

		public bool IsNPC()
		{
			return !IsPlayer();
		}

		public override bool IsLocalPlayer()
		{
			// Reference comparison with s_pLocalPlayer.
			return GetLocalPlayer() == this;
		}

		public bool IsGhost()
		{
			return CDef.IsGhost (m_sUserID);
		}

		//**************************************************
		// プレイヤー初期化
		//**************************************************
		public void OnBirth_Player ()
		{
			// The party whose user ID equals the login user becomes the local player and clears
			// every input seal; others only log.
			if (CCLConnect.Listener.LoginUserID == m_sUserID) {
				s_pLocalPlayer = this;
				SealInputFlag = SealUnit0 = SealUnit1 = SealUnit2 = SealUnit3 = false;
				if( !CMenuMan.Instance.IsQuest() )
					CRenderManager.BattleJoinPlayer();
				ConsoleInput.AddText("Birth LocalPLayer. UserID = " + m_sUserID);
			} else {
				ConsoleInput.AddText("Birth OtherPLayer. UserID = " + m_sUserID);
			}
			// Flag state starts at the current position.
			m_bTapped = false;
			m_vTapPos = m_vFlagPos = m_vPositiond;
			m_bChangeFlag = false;
			m_fFlagSendTime = m_fFlagRecvTime = 0;
			m_iFlagRenderLevel = m_iFlagRenderMax = 0;
			m_bOccupationingTower = false;
			m_cOccupationingTower = null;
		}

		//**************************************************
		// プレイヤー掃除
		//**************************************************
		public void OnDespawned_Player ()
		{
			if (IsLocalPlayer() == true && m_cPathMove != null) {
				m_cPathMove.ClearPath();
			}
			// Clears the local reference only if it points to this party.
			if (this == s_pLocalPlayer) {
				s_pLocalPlayer = null;
			}
		}

		//**************************************************
		// プレイヤー掃除その2
		//**************************************************
		public void StopPlayerCoroutines ()
		{
			// Stops every coroutine on this component, behaviour phases included, so callers start
			// Co_Free_Think again; the flag level is reset because a stopped Co_MoveFlagEffect
			// cannot do it.
			StopAllCoroutines();
			m_iFlagRenderLevel = 0;
		}

		//**************************************************
		// SetMoveDestination処理のうちプレイヤーの処理
		//**************************************************
		public void SetMoveDestination_Player ()
		{
			// The flag-changed marker lasts one step.
			m_bChangeFlag = false;

			// 自分で自分の目印が動くのは演出的に悪そうなので、
			// 相手の移動結果が来るまで自分でも移動しない（演出の話。ロジックでは自分で動いて良い）
			if (IsLocalPlayer() == false) {
				// Only the local party picks destinations here, and not during replays.
				return;
			}
			
			// リプレイ再生中は自分じゃ動かない
			if (CCLConnect.Instance.IsReplaying() == true) {
				return;
			}

			if (ForceMoveDestination()) {
				// 強制的に移動目標を変更
				// ナビメッシュの検索などは他のオブジェクトとの兼ね合いもあり、
				// Updateで行うと負荷が高いので、隠しパラメータ指定時のみの対応としている
				SetFlag(m_vTargetPos);
				// A forced destination is stored as a pending tap position.
				return;
			}

			if (!m_bTapped) {
				// タップされていない場合何もしない
				return;
			}
			// Each tap is consumed once, and ignored without fighting units.
			m_bTapped = false;

			// 戦っているユニットがいないなら動けない
			if (GetFightingUnits() == 0) {
				return;
			}

			bool	bIsOk = false;
			Vector3d vNaviPos = Vector3d.zero;
			// The tap is cast from the main camera and the hit snapped to the navmesh within
			// NaviOutRadius; failure shows a caution.
			Ray ray = Camera.main.ScreenPointToRay(Vector3d.ToF(m_vTapPos));
			RaycastHit	iHit = new RaycastHit();
			if (Physics.Raycast(ray, out iHit)) {
				NavMeshHit	cHit;
				// ここで目標地点が正しいかどうかの検査を行うが、カメラからのRayだと
				// 倒して視点を見上げている場所だと、想定外のものがヒットするのでOUTER
				if (NavMesh.SamplePosition(iHit.point, out cHit, (float)CGameParam.Instance.Party.NaviOutRadius, NavMesh.AllAreas)) {
					bIsOk = true;
					vNaviPos = new Vector3d(cHit.position);
				}
			}
			if (bIsOk == false) {
				CRenderManager.SetCautionMessage(TextManager.Instance.GetText(eTEXT.NOTE, 2));
			} else {
				// Success moves flag and destination, sends TAP_FLAG with the next input and
				// restarts the flag effect.
				m_vFlagPos = m_vTargetPos = vNaviPos;
				m_bChangeFlag = true;
				Tap((int)eTAPSTATEBIT.TAP_FLAG);
				m_fFlagSendTime = Time.realtimeSinceStartup;

				if (!CDebugParam.Instance.NoDispPing)
				{
					StopCoroutine("Co_MoveFlagEffect");
					StartCoroutine("Co_MoveFlagEffect");
				}
			}
		}

		//**************************************************
		// ワープ時のプレイヤーの処理
		//**************************************************
		public void WarpFlag (Vector3d vTargetPos, double fRot)
		{
			// 移動フラグ描く
			if (IsLocalPlayer() == true) {
				m_vFlagPos = m_vTargetPos = vTargetPos;
			}
		}

		//**************************************************
		// Update処理のうちプレイヤーの処理
		//**************************************************
		private void Update_Player ()
		{
			// Local player only: on PC a right-click warps to the flag with the current path
			// heading; then come the occupation marker, lock-on panel, path drawing, new taps,
			// respawn telop and attack range circle.
			if (IsLocalPlayer() == false) {
				return;
			}

			if (CDebugParam.Instance.PathLineInfo) {
				m_cPathMove.DumpPath();
			}

			// 右クリック
			if (CInputMan.Instance.PlatformIsPC() && Input.GetMouseButtonUp(1) == true && GetFightingUnits() > 0) {		// 右クリック
				// 滑走が見えるので、ワープにしている
				Warp(m_vFlagPos, m_cPathMove.m_fRotDeg);
			}

			if (CDebugParam.Instance.NoMapRender == false) {
				// The marker turns on after 0.3 seconds in the same occupied tower while visible,
				// and off when that changes.
				if (m_cOccupationTower && m_cOccupationTower == m_cOccupationingTower && IsViewSprite == true) {
					if (m_bOccupationingTower == false && m_iOccupationStartTime + CFixTime.FtoI(.3f) < CFixTime.AbsTime) {
						m_bOccupationingTower = true;
					}
				} else {
					if (m_bOccupationingTower == true) {
						m_bOccupationingTower = false;
					}
				}
				m_cOccupationingTower = m_cOccupationTower;
			}

			bool bLock = false;
			string sPlayerName = string.Empty;
			// The lock-on panel lists each unit of a locked party, with the player's name for
			// players and ghosts.
			if (m_cLockonEnemy != null && m_cLockonEnemy.IsParty() == true) {
				CPartyAgent cParty = m_cLockonEnemy as CPartyAgent;
				bLock = true;
				for (int i=0; i<cParty.CrewNum(); i++) {
					CUnitBase cUnit = cParty.Crew(i) as CUnitBase;
					CRenderManager.SetLockOnInfoData(i, cUnit.m_cUnitSkinData.Id_card, (float)cUnit.GetHPPercent(), cUnit.IsSummoned());
				}
				if (cParty.IsPlayer() == true || cParty.IsGhost() == true) {
					sPlayerName = CCLConnect.Listener.BattleMember[cParty.m_sUserID].playerName;
				}
			}
			CRenderManager.SetLockOnInfoRender(bLock, sPlayerName);

			// A finished path is cleared.
			if (m_cPathMove.m_fProgress >= 1.0f) {
				m_cPathMove.ClearPath();
			}

			if (IsForceInvisible() == false) {
				m_cPathMove.UpdatePath();
			}

			// A new tap is taken when input is not sealed and none is pending; without fighting
			// units a caution shows but the tap is still stored.
			if (SealInputFlag == false && CInputMan.Instance.IsTap(3) == true && m_bTapped == false) {
				if (IsLocalPlayer() == true && GetFightingUnits() == 0) {
					CRenderManager.SetCautionMessage(TextManager.Instance.GetText(eTEXT.NOTE, 9));
				}
				SetFlag(new Vector3d(CInputMan.Instance.CursorPosition()));
			}

			// Having units again closes the respawn telop.
			if (GetFightingUnits() > 0) {
				CRenderManager.Telop.SetRespawnTelop(false, string.Empty, eTEAMID.EAST_TEAM, string.Empty, string.Empty, string.Empty, string.Empty);
			}
			// The attack range circle shows while units fight and the party is visible, marked as
			// touching while a target exists.
			bool		bShowMove = false;
			bool		bTouchMove = false;
			double		dAttackRange = 1;
			if (GetFightingUnits() > 0 && IsForceInvisible() == false) {
				bShowMove = true;
				dAttackRange = GetAttackSearch_Dist();
				if (m_cTargetEnemy != null) {
					bTouchMove = true;
				}
			}
			CRenderManager.FieldObject.UpdatePlayerAttackRangeCircle((float)dAttackRange, bTouchMove, bShowMove);
		}

		//**************************************************
		// フラグをおく
		//**************************************************
		public void SetFlag (Vector3d vPos)
		{
			m_bTapped = true;
			m_vTapPos = vPos;
		}
	
	public static void ClearBackToPortal()
	{
		s_bIsBackToPortal = false;
	}

		//**************************************************
		// 復活の処理
		//**************************************************
		public IEnumerator Co_BackToPortal ()
		{
			// Only the local party waits here.
			if (IsLocalPlayer() == false) {
				// プレイヤー以外はここへは来ない
			} else {
				// Killer telop when debug asks for it, or outside quests with a known killer;
				// otherwise the plain telop.
				if (CDebugParam.Instance.DispDeathTelop == true || (!CMenuMan.Instance.IsQuest() && m_sLastAttackerPartyName.Length > 0)) {
					CRenderManager.Telop.SetRespawnTelop(true, m_sLastAttackerMessage, m_eLastAttackerTeam, m_sLastAttackerIconNo, m_sKillerUnitMessage, m_sKillerUnitIcon, m_sKillerUnitName);
				} else {
					CRenderManager.Telop.RespawnTelop = true;
				}

				// 復活途中なのでフラグを立てる
				s_bIsBackToPortal = true;
				// 復活しましたに入ったらバックする
				do {		// ChangeStatusNext()を待っていると、m_eStatusNextが変わり
							// 復活処理を続けになり同じ処理が何回も走るかもしれないので、
							// 独自のフラグで復活途中かどうかを判定する
					if (s_bIsBackToPortal == false || CMapMan.Instance.IsGameOver()) {
						// Checked before each one-second wait: an external clear or game over ends
						// the wait, otherwise it repeats until a unit fights.
						break;
					}
					yield return new WaitForSeconds(1);
					// 復帰自体は、最大1秒釣り合ってから復活開始。オンラインの反映速度とかを考慮に入れて。
				} while (GetFightingUnits() == 0);
				if (GetFightingUnits() > 0) {
					// The camera returns to the party once it can fight.
					CMenuMan.Instance.ViewController.MoveCameraCv(m_tTransform.position, 0.1f);
				}
			}
			// 大丈夫なら自由に動いてよい
			s_bIsBackToPortal = false;

			// テロップOFF
			CRenderManager.Telop.SetRespawnTelop(false, string.Empty, eTEAMID.EAST_TEAM, string.Empty, string.Empty, string.Empty, string.Empty);
		}

		//**************************************************
		// 実際にレンダリングされてるならどれくらいの値で線を描くか
		//**************************************************
		public double GetFlagRenderPer ()
		{
			// Remaps m_iFlagRenderLevel from 0..m_iFlagRenderMax onto 1..0: 0 right after a flag
			// is set, rising to 1 as the effect counts down.
			return (CMath.RemapValClamped(m_iFlagRenderLevel, 0, m_iFlagRenderMax, 1, 0));			// 初動で強い効果が効いて、とまっていくように
		}

		//**************************************************
		// 移動フラグの表示
		//**************************************************
		public IEnumerator Co_MoveFlagEffect ()
		{
			CSoundMan.Play("SE_b_0081");
			// Duration of 31 to 40 steps from the tick: tick 123 gives 3 + 30 = 33, and a multiple
			// of 10 gives 40.
			m_iFlagRenderMax = CFixTime.AbsTime % 10;
			if (m_iFlagRenderMax == 0) {
				m_iFlagRenderMax = 10;
			}
			m_iFlagRenderMax += 30;
			for (int i=0; i<m_iFlagRenderMax; i++) {
				// The level counts down from the maximum to 1 over the steps, then ends at 0.
				m_iFlagRenderLevel = m_iFlagRenderMax - i;
				yield return new WaitForFixedUpdate();
			}
			m_iFlagRenderLevel = 0;
		}

		//**************************************************
		// 移動フラグの表示
		//**************************************************
		public void OnRenderObject_Player ()
		{
			// Draws only for the game camera while the flag effect runs.
			if (m_iFlagRenderLevel == 0 || Camera.current == null || Camera.current.name != "GameCamera") {
				return;
			}
			// Radius is the level fraction times 20: 20 when the flag is set, shrinking toward 0.
			float fR = (float)CMath.RemapValClamped(m_iFlagRenderLevel, 0, m_iFlagRenderMax, 0, 1);
			fR *= 20f;
			Material	curMat = CTool.SimpleColorMatNoZ();

			GL.PushMatrix();
			GL.MultMatrix(CMenuMan.Instance.RootTrs.localToWorldMatrix);

			curMat.color = Color.green;
			curMat.SetPass(0);
			GL.Begin(GL.LINES);
			Vector3 ofs = Vector3d.ToF(m_vTargetPos);
			Vector3 b = ofs + Matrix4x4.identity.MultiplyPoint3x4(new Vector3(Mathf.Cos(0 * Mathf.Deg2Rad) * fR, 0,Mathf.Sin(0 * Mathf.Deg2Rad) * fR));
			Vector3 n = Vector3.zero;
			// 37 points at 10-degree steps close a 36-segment green circle around the destination.
			for (int i=0; i<37; i++)
			{
				n.x = Mathf.Cos(i * 10 * Mathf.Deg2Rad) * fR;
				n.z = Mathf.Sin(i * 10 * Mathf.Deg2Rad) * fR;
				n.y = 0;
				n = ofs + Matrix4x4.identity.MultiplyPoint3x4(n);
				GL.Vertex(b);
				GL.Vertex(n);
				b = n;
			}
			GL.End();
			GL.PopMatrix();
		}

#endregion プレイヤーモード追加

	}

}
