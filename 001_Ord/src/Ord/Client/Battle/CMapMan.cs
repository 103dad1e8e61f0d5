/*
 * Runs one battle on the client as a singleton behaviour. Awake publishes the instance, GameInit
 * or GameInitSceneLoad prepare the scene and start Co_MapMan, and GameStop or GameEnd tear the
 * battle down. Co_MapMan waits for the map and for game time to reach zero, then spawns the
 * parties. After that it steps once per fixed tick while the connection reports the game ready: it
 * applies received ownership changes, rebuilds a k-d tree of party and creature positions, and
 * checks for the end of the match. The fight gauge arrays decide game over and the victory team,
 * which the countdown, the result and the player-data counters read, while Update handles the
 * per-frame gauge display, stamp and emotion input and the scoreboard.
 */
namespace Ord.Client.Battle
{
  using Ord.Client.Menu;
  using Ord.Client.Network;
  using Ord.Client.PlayerData;
  using Ord.Client.Render;
  using Ord.Client.Render.UI;
  using Ord.Client.Sound;
  using Ord.Common;
  using Ord.Common.Enum;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.IO;
  using System.Text;
  using UnityEngine;

  public partial class CMapMan : CFixBehaviour
  {
    /// <summary>
    /// Gauge value at which either team's gauge ends a non-quest match (see IsGameOver);
    /// AllPartiesSpawn picks it from CGameParam by team size.
    /// </summary>
    private double m_fOverScorePoint;
    /// <summary>
    /// Minimum gap between the two gauges for GetVictoryType to return PERFECT; it is chosen
    /// together with m_fOverScorePoint.
    /// </summary>
    private double m_fOverScoreDiff;
    /// <summary>
    /// Set by SetVictoryTeam after each counted gauge change and reset to NULL_TEAM by
    /// InitFightGauge; compared with the joined team ID to count wins.
    /// </summary>
    private eTEAMID m_eVictoryTeam;
    private bool m_bInGameStarted;
    /// <summary>
    /// Latches so the ten-second end countdown starts once per match; cleared in
    /// GamePreparationMapLoadBefore.
    /// </summary>
    private bool m_bEndCountDown;
    /// <summary>
    /// Set once the end of the match has been handled, so Co_MapMan and Play_EndResult each run the
    /// result path a single time.
    /// </summary>
    private bool m_bEndResult;
    private bool m_bWinLocalTeam;
    /// <summary>
    /// Set at the end of Co_EndResult or Co_EndNetworkError; read through IsShutdownGame and
    /// IsEndPlayResultEffect.
    /// </summary>
    private bool m_bShutdownGame;
    /// <summary>
    /// Counts NPC parties taken over by a player in Co_MapMan; Co_WaitJoinLocalPlayer holds the
    /// start countdown while it is zero, unless NoJoinPlayerAgent is set.
    /// </summary>
    private int m_iJoinAgents;
    private eNOWBGM m_eNowPlayingBGM;
    /// <summary>
    /// One list reused by both notify builders: each call clears it and returns the same instance,
    /// so a caller must copy it before the next call.
    /// </summary>
    private List<COneNotify> m_lsSendNotify = new List<COneNotify>();
    /// <summary>
    /// Per-team gauges indexed by (int)eTEAMID; the end-of-match logic reads slots 2 and 3, and
    /// InitFightGauge replaces both arrays.
    /// </summary>
    public double[] m_pfFightGauge = new double[6];
    public double[] m_pfLastFightGauge = new double[6];
    /// <summary>
    /// AbsTime of the latest counted add to each slot's gauge; the end-of-match tie break compares
    /// slots 2 and 3.
    /// </summary>
    private int[] m_piLastAddFightGaugeAT = new int[6];
    /// <summary>
    /// Next gauge value at which UpdateFightGaugeDamage plays the over-point telop; it advances by
    /// ReachBP each time it fires.
    /// </summary>
    private int[] m_piReachFightGauge = new int[6];
    private bool m_bUseStamp;
    private bool m_bDispStamp;
    /// <summary>
    /// Screen position where the stamp selector was opened; the same point is ray-cast into the
    /// world when the stamp is released.
    /// </summary>
    private Vector3d m_vStampPos;
    /// <summary>
    /// Seconds since the last stamp, grown each frame in UpdateStamp; a new stamp needs at least
    /// Stamp.IntervalTime.
    /// </summary>
    private double m_fStampTime;
    private bool m_bUseEmotion;
    private int m_iEmotionNo;
    /// <summary>
    /// Seconds since the last emotion, grown each frame in UpdateEmotion; a new emotion needs at
    /// least Emotion.IntervalTime.
    /// </summary>
    private double m_fEmotionTime;
    /// <summary>
    /// The 3D camera may move only while all four flags are true and the pause menu is closed; see
    /// ManageCameraMoveFlag.
    /// </summary>
    private bool m_bCameraMoveFlag_Base = true;
    private bool m_bCameraMoveFlag_Action = true;
    private bool m_bCameraMoveFlag_Stamp = true;
    private bool m_bCameraMoveFlag_Battle = true;
    /// <summary>
    /// Handles of the running BGM and ambient cues, kept so CSoundMan.Stop can end them.
    /// </summary>
    private CriAtomExPlayback m_cBGMPlayback = new CriAtomExPlayback(0u);
    private CriAtomExPlayback m_cAmbPlayback = new CriAtomExPlayback(0u);
    /// <summary>
    /// Stamp choices offered in the selector, replaced from CDebugParam in ResetStamp; the
    /// selector's 1-based choice indexes this array.
    /// </summary>
    private eSTAMP_NAME[] m_eStampName = new eSTAMP_NAME[3] { eSTAMP_NAME.EXCLAMATION_MARK, eSTAMP_NAME.QUESTION_MARK, eSTAMP_NAME.GOD_GAMES_MARK };
    /// <summary>
    /// Emotion choices; ResetEmotion replaces them from the profile only when its first emotion is
    /// above 1, otherwise these values stay.
    /// </summary>
    private eEMOTION[] m_eEmotionName = new eEMOTION[4] { eEMOTION.OK, eEMOTION.GOOD, eEMOTION.GG, eEMOTION.OK };
    private static CMapMan s_instance;
    /// <summary>
    /// Whole-match log and a scratch buffer, created only in GamePreparationMapLoadBefore when
    /// WriteGameLog is on.
    /// </summary>
    private static StringBuilder s_cLogAll;
    private static StringBuilder s_cLogOne;
    /// <summary>
    /// Every tree built by CalcKDTree, keyed by the build counter s_iMaxKDTree; only the newest is
    /// read, through KDTreeRoot, and InitKDTree empties the dictionary.
    /// </summary>
    private static Dictionary<int, KDTree> s_dtKDTree;
    private static int s_iMaxKDTree;
    /// <summary>
    /// Parallel 33-slot arrays: a slot's ground position (y forced to 0) and its encoded actor ID,
    /// a party ID below 30 or a creature Index plus 30. Agents and creatures together must fit in
    /// 33 slots, or the writes in CalcKDTree go out of range.
    /// </summary>
    private static Vector3d[] s_pvTreePoints = new Vector3d[33];
    private static int[] s_piTreeIndexs = new int[33];
    /// <summary>
    /// Incremented on each GetAssignedPartiesNotify call.
    /// </summary>
    private static int s_iNotify = 1;

    /// <summary>
    /// Maps each collider under the collision root to the topographic effects on it, filled by
    /// ResetTopographic; colliders without effects have no entry.
    /// </summary>
    public Dictionary<Collider, CTopographicEffect[]> m_dtTopograph;

    /// <summary>
    /// Set in Awake; null until a CMapMan has woken.
    /// </summary>
    public static CMapMan Instance
    {
      get
      {
        return CMapMan.s_instance;
      }
    }

    /// <summary>
    /// Clears and returns the shared scratch buffer, so text written after one read is lost at the
    /// next. The buffer exists only after a preparation with WriteGameLog on.
    /// </summary>
    public static StringBuilder LogBuf
    {
      get
      {
        CMapMan.s_cLogOne.Length = 0;
        return CMapMan.s_cLogOne;
      }
    }

    public double OverScorePoint
    {
      get
      {
        return this.m_fOverScorePoint;
      }
    }

    public bool InGameStarted
    {
      get
      {
        return this.m_bInGameStarted;
      }
    }

    public bool WinLocalTeam
    {
      get
      {
        return this.m_bWinLocalTeam;
      }
    }

    /// <summary>
    /// Enables camera control only when the pause menu is closed and the base, action, stamp and
    /// battle flags are all true; any other state disables it. In the battle branch the menu is
    /// already known to be closed, so the argument evaluates to true.
    /// </summary>
    private void ManageCameraMoveFlag()
    {
      if (CUIPauseMenu.IsOpenMenu)
      {
        CMenuMan.Instance.Set3DCameraControl(false);
      }
      else if (!this.m_bCameraMoveFlag_Base)
      {
        CMenuMan.Instance.Set3DCameraControl(false);
      }
      else if (!this.m_bCameraMoveFlag_Action)
      {
        CMenuMan.Instance.Set3DCameraControl(false);
      }
      else if (!this.m_bCameraMoveFlag_Stamp)
      {
        CMenuMan.Instance.Set3DCameraControl(false);
      }
      else if (this.m_bCameraMoveFlag_Battle)
        CMenuMan.Instance.Set3DCameraControl(!CUIPauseMenu.IsOpenMenu);
      else
        CMenuMan.Instance.Set3DCameraControl(false);
    }

    /// <summary>
    /// Sets the base flag and puts the other three back to true, so a new base state also clears
    /// any lock left by actions, stamps or battle.
    /// </summary>
    public void SetCameraMoveFlagBase(bool b)
    {
      this.m_bCameraMoveFlag_Base = b;
      this.m_bCameraMoveFlag_Action = true;
      this.m_bCameraMoveFlag_Stamp = true;
      this.m_bCameraMoveFlag_Battle = true;
      this.ManageCameraMoveFlag();
    }

    /// <summary>
    /// Each of these setters changes one flag and reapplies the combined state at once.
    /// </summary>
    public void SetCameraMoveFlagAction(bool b)
    {
      this.m_bCameraMoveFlag_Action = b;
      this.ManageCameraMoveFlag();
    }

    public void SetCameraMoveFlagStamp(bool b)
    {
      this.m_bCameraMoveFlag_Stamp = b;
      this.ManageCameraMoveFlag();
    }

    public void SetCameraMoveFlagBattle(bool b)
    {
      this.m_bCameraMoveFlag_Battle = b;
      this.ManageCameraMoveFlag();
    }

    /// <summary>
    /// Resets the tree history and the build counter, and fills all 33 slots with ID 0 at 251 plus
    /// a RandRange(0, 100) offset on x and z, so the arrays hold defined values before the first
    /// CalcKDTree.
    /// </summary>
    public static void InitKDTree()
    {
      if (CMapMan.s_dtKDTree == null)
      {
        CMapMan.s_dtKDTree = new Dictionary<int, KDTree>();
      }
      else
      {
        CMapMan.s_dtKDTree.Clear();
      }

      for (int index = 0; index < 33; ++index)
      {
        CMapMan.s_pvTreePoints[index] = new Vector3d(251.0 + CMath.RandRange(0.0, 100.0), 0.0, 251.0 + CMath.RandRange(0.0, 100.0));
        CMapMan.s_piTreeIndexs[index] = 0;
      }
      CMapMan.s_iMaxKDTree = 0;
    }

     public static void CalcKDTree()
    {
      // No tree is built when GetPartyNumber(NULL_TEAM) is zero or less; KDTreeRoot then keeps
      // returning the previous tree, or throws if none was built since InitKDTree.
      if (CPartyAgent.GetPartyNumber(eTEAMID.NULL_TEAM) <= 0)
        return;
      int iSlot = 0;
      // Slots are filled in the dictionary's enumeration order. A party with fighting units stores
      // its party ID and x,z; one without stores ID 0 at (250, 0, 250).
      foreach (KeyValuePair<string, CPartyAgent> kvAgent in CPartyAgent.s_dtAgentsAll)
      {
        string key = kvAgent.Key;
        CPartyAgent agent = kvAgent.Value;
        if (agent.GetFightingUnits(false) > 0)
        {
          CMapMan.s_piTreeIndexs[iSlot] = CPartyAgent.s_dtAgentsAll[key].m_iPartyID;
          CMapMan.s_pvTreePoints[iSlot] = new Vector3d(CPartyAgent.s_dtAgentsAll[key].m_vPositiond.x, 0.0, CPartyAgent.s_dtAgentsAll[key].m_vPositiond.z);
        }
        else
        {
          CMapMan.s_piTreeIndexs[iSlot] = 0;
          CMapMan.s_pvTreePoints[iSlot] = new Vector3d(250.0, 0.0, 250.0);
        }
        ++iSlot;
      }
      // Creatures follow the parties, each stored as Index plus 30; the query methods subtract 30
      // again and index s_pcCreatureAll with the result, so Index 2 is stored as 32 and read back
      // as s_pcCreatureAll[2].
      for (int iCreature = 0; iCreature < CCreature.s_iCreatureNum; ++iCreature)
      {
        CMapMan.s_piTreeIndexs[iSlot] = CCreature.s_pcCreatureAll[iCreature].Index + 30;
        CMapMan.s_pvTreePoints[iSlot] = new Vector3d(CCreature.s_pcCreatureAll[iCreature].m_vPositiond.x, 0.0, CCreature.s_pcCreatureAll[iCreature].m_vPositiond.z);
        ++iSlot;
      }
      // The ID array is handed to HeapSort along with the points; queries return slot indexes that
      // are decoded through s_piTreeIndexs, so the two arrays must stay aligned.
      KDTree.HeapSort(CMapMan.s_pvTreePoints, CMapMan.s_piTreeIndexs);
      // The tree is built over all 33 points and stored under the current counter, which then
      // moves on, so KDTreeRoot finds it at s_iMaxKDTree - 1.
      CMapMan.s_dtKDTree[CMapMan.s_iMaxKDTree] = KDTree.MakeFromPoints(CMapMan.s_pvTreePoints);
      ++CMapMan.s_iMaxKDTree;
    }

    public static KDTree KDTreeRoot()
    {
      // Throws KeyNotFoundException when no tree has been built since InitKDTree, because key -1
      // is then missing.
      return CMapMan.s_dtKDTree[CMapMan.s_iMaxKDTree - 1];
    }

    /// <summary>
    /// Returns how many actors in the masked slots lie within fDist of vPos, writing them nearest
    /// first into pcAgents and their squared distances into pfSqDists from index 0. Both arrays
    /// must be long enough for every hit.
    /// </summary>
    public static int FindInnerCircle(Vector3d vPos, double fDist, BitArray bitMaskParty, ref CBaseActor[] pcAgents, ref double[] pfSqDists)
    {
      int iHitCount = 0;
      List<CNeighbor> innerCircle = CMapMan.KDTreeRoot().FindInners(vPos, fDist, CMapMan.BitMask_Party2Index(bitMaskParty));
      // Ascending squared distance; ties have no defined order.
      innerCircle.Sort((Comparison<CNeighbor>)((a, b) =>
      {
        if (a.m_fSqDistance < b.m_fSqDistance)
          return -1;
        return 1;
      }));
      
      foreach (CNeighbor cNeighbor in innerCircle)
      {
        // Decodes the slot's ID: below 30 it is a party ID looked up in s_dtAgentsAll, otherwise a
        // creature Index plus 30.
        if (CMapMan.s_piTreeIndexs[cNeighbor.m_iPivotIndex] < 30)
          pcAgents[iHitCount] = (CBaseActor) CPartyAgent.s_dtAgentsAll[CDef.PartyID_ItoS(CMapMan.s_piTreeIndexs[cNeighbor.m_iPivotIndex])];
        else
          pcAgents[iHitCount] = (CBaseActor) CCreature.s_pcCreatureAll[CMapMan.s_piTreeIndexs[cNeighbor.m_iPivotIndex] - 30];
        pfSqDists[iHitCount] = cNeighbor.m_fSqDistance;
        ++iHitCount;
      }
      return iHitCount;
    }

    /// <summary>
    /// Turns a mask over actor IDs into a mask over the 33 tree slots: slot i is set when bit
    /// s_piTreeIndexs[i] is set. bitMaskParty must be longer than the largest stored ID or
    /// BitArray.Get throws; for example a creature with Index 2 needs bit 32.
    /// </summary>
    public static BitArray BitMask_Party2Index(BitArray bitMaskParty)
    {
      BitArray bitMaskIndex = new BitArray(33);
      for (int index = 0; index < CMapMan.s_piTreeIndexs.Length; ++index)
      {
        if (bitMaskParty.Get(CMapMan.s_piTreeIndexs[index]))
          bitMaskIndex.Set(index, true);
      }
      return bitMaskIndex;
    }

    /// <summary>
    /// Nearest actor in a masked slot. fSqDist starts at infinity and goes by reference into
    /// FindNearest; on a hit it holds the squared distance, and when FindNearest returns a negative
    /// slot the result is null with fSqDist at infinity.
    /// </summary>
    public static CBaseActor FindNearestInTree(Vector3d vPos, BitArray bitMaskParty, out double fSqDist)
    {
      fSqDist = double.PositiveInfinity;
      int iPivotIndex = CMapMan.KDTreeRoot().FindNearest(vPos, CMapMan.BitMask_Party2Index(bitMaskParty), ref fSqDist);
      if (iPivotIndex >= 0)
      {
        CNeighbor cNeighbor = new CNeighbor(iPivotIndex, fSqDist);
        fSqDist = cNeighbor.m_fSqDistance;
        if (CMapMan.s_piTreeIndexs[cNeighbor.m_iPivotIndex] < 30)
          return (CBaseActor) CPartyAgent.s_dtAgentsAll[CDef.PartyID_ItoS(CMapMan.s_piTreeIndexs[cNeighbor.m_iPivotIndex])];
        return (CBaseActor) CCreature.s_pcCreatureAll[CMapMan.s_piTreeIndexs[cNeighbor.m_iPivotIndex] - 30];
      }
      fSqDist = double.PositiveInfinity;
      return (CBaseActor) null;
    }

    /// <summary>
    /// Publishes this object as Instance; the last CMapMan to wake replaces any earlier one.
    /// </summary>
    public override void Awake()
    {
      base.Awake();
      CMapMan.s_instance = this;
    }

    public override void Start()
    {
      base.Start();
    }

    /// <summary>
    /// Per-frame work: gauge display and local win flag, stamp input, emotion input, then a
    /// scoreboard refresh. The fixed-step match logic runs in Co_MapMan, while FixedUpdate does
    /// nothing.
    /// </summary>
    public override void Update()
    {
      base.Update();
      this.UpdateFightGaugeDamage();
      this.UpdateStamp();
      this.UpdateEmotion();
      CPartyAgent.SetScoreBoardAll(true);
    }

    public override void FixedUpdate()
    {
    }

    public override void OnDestroy()
    {
      base.OnDestroy();
    }

    /// <summary>
    /// Forwards to the base only when CMenuMan.BootSection() is true; OnDisable uses the same
    /// check.
    /// </summary>
    public override void OnEnable()
    {
      if (!CMenuMan.BootSection())
        return;
      base.OnEnable();
    }

    public override void OnDisable()
    {
      if (!CMenuMan.BootSection())
        return;
      base.OnDisable();
    }

    /// <summary>
    /// Prepares the scene and the map before starting Co_MapMan. For non-quest, non-training
    /// battles Co_MapMan calls GamePreparationMapLoadAfter a second time after the map load.
    /// </summary>
    public void GameInit()
    {
      this.GamePreparationMapLoadBefore();
      this.GamePreparationMapLoadAfter();
      this.StartCoroutine("Co_MapMan");
    }

    /// <summary>
    /// Resets per-match state ahead of the map: log buffers when WriteGameLog is on, UI roots,
    /// render data, stamp and emotion off, unit counters, gauges, game time and the end flags.
    /// NoFade skips the instant fade-out.
    /// </summary>
    public void GamePreparationMapLoadBefore()
    {
      if (CDebugParam.Instance.WriteGameLog)
      {
        CMapMan.s_cLogAll = new StringBuilder(1000000);
        CMapMan.s_cLogOne = new StringBuilder(1024);
      }
      CMenuMan.Header.RootObj.SetActive(false);
      CMenuMan.Instance.RootGUI3DText.SetActive(true);
      CMenuMan.Instance.GameRoot.SetActive(true);
      CSoundSuppress.SetSuppress(CDebugParam.Instance.SoundSuppress);
      CRenderManager.ResetRenderData();
      this.InitStamp();
      this.InitEmotion();
      CUnitBase.ResetCounter();
      this.InitFightGauge();
      CFixBehaviour.ResetGameTime();
      // Clears every end-of-match latch so the countdown, result and shutdown of a previous match
      // do not carry over.
      this.m_bEndCountDown = this.m_bEndResult = this.m_bWinLocalTeam = this.m_bShutdownGame = false;
      this.m_bInGameStarted = false;
      if (!CDebugParam.Instance.NoFade)
        CFadeManager.FadeOut(0.0f);
    }

    /// <summary>
    /// Sets up the loaded map: roots, mesh, navigation bounds, collision, facilities, camera,
    /// topographic table and tower and creature render data. It then applies the quest's telop
    /// switches, or turns all of them back on outside quests.
    /// </summary>
    public void GamePreparationMapLoadAfter()
    {
      CMenuMan.Instance.SetMapRoot(true);
      CMenuMan.Instance.SetMapMesh(!CDebugParam.Instance.NoMap);
      CInfluence.CalcNaviBB();
      CMenuMan.Instance.DispCollision(CDebugParam.Instance.DispCollision);
      CMenuMan.Instance.SetCollision(true);
      CMenuMan.Instance.SetFacilityRoot(false, true);
      CMenuMan.Instance.SetFacilityRoot(true, true);
      CMenuMan.Instance.SetBriefingRoom(false);
      // Also resets the action, stamp and battle camera flags to true.
      this.SetCameraMoveFlagBase(true);
      this.ResetTopographic();
      CObjTower.ReSetPositionData();
      CObjTower.InitRenderData();
      CCreature.InitRenderData();
      if (CMenuMan.Instance.IsQuest())
      {
        CRenderSetting.Instance.NoBattleNarration = CMenuMan.Instance.QuestSetting.m_bNoDrawNarrationTelop;
        CRenderSetting.Instance.NoFieldPointGet = CMenuMan.Instance.QuestSetting.m_bNoDrawUITelop;
        CRenderSetting.Instance.NoVictoryGuage = CMenuMan.Instance.QuestSetting.m_bNoDrawUITelop;
        CRenderSetting.Instance.NoBattleAward = CMenuMan.Instance.QuestSetting.m_bNoDrawUITelop;
        CRenderSetting.Instance.NoScoreBoard = CMenuMan.Instance.QuestSetting.m_bNoDrawUITelop;
        CRenderSetting.Instance.NoBPGetAnimation = CMenuMan.Instance.QuestSetting.m_bNoDrawUITelop;
        // A quest that hides the award telop hides it even when its UI telop flag is false.
        if (CMenuMan.Instance.QuestSetting.m_bNoDrawAwardTelop)
          CRenderSetting.Instance.NoBattleAward = CMenuMan.Instance.QuestSetting.m_bNoDrawAwardTelop;
      }
      else
      {
        CRenderSetting.Instance.NoBattleNarration = false;
        CRenderSetting.Instance.NoFieldPointGet = false;
        CRenderSetting.Instance.NoVictoryGuage = false;
        CRenderSetting.Instance.NoBattleAward = false;
        CRenderSetting.Instance.NoScoreBoard = false;
        CRenderSetting.Instance.NoBPGetAnimation = false;
      }
      CRenderManager.GamePreparationMapLoadAfter();
    }

    /// <summary>
    /// Same as GameInit without GamePreparationMapLoadAfter; Co_MapMan runs that step after the map
    /// load in non-quest, non-training battles.
    /// </summary>
    public void GameInitSceneLoad()
    {
      this.GamePreparationMapLoadBefore();
      this.StartCoroutine("Co_MapMan");
    }

    /// <summary>
    /// Leaves the battle and keeps the menu header hidden; it returns at once when CMenuMan reports
    /// StopPlaymode. With no CMenuMan only the render, coroutine and party cleanup and the field
    /// end run.
    /// </summary>
    public void GameStop()
    {
      if ((UnityEngine.Object) CMenuMan.Instance != (UnityEngine.Object) null)
      {
        if (CMenuMan.Instance.StopPlaymode)
          return;
        CMenuMan.Instance.SetQuestWindow(false);
      }
      CRenderManager.EndBattleMode();
      // Stopping the coroutines ends Co_MapMan and any countdown, BGM or result coroutine still
      // running.
      this.StopAllCoroutines();
      CPartyAgent.AllClear();
      if ((UnityEngine.Object) CMenuMan.Instance != (UnityEngine.Object) null)
      {
        CMenuMan.Instance.GameRoot.SetActive(false);
        CMenuMan.Instance.SetCollision(false);
        CMenuMan.Instance.SetFacilityRoot(false, true);
        CMenuMan.Instance.SetBriefingRoom(false);
        CMenuMan.Instance.SetFogOfWar(false);
        this.SetCameraMoveFlagBase(false);
      }
      // Without a CCLConnect the scoreboard refresh and the field end are skipped.
      if (!((UnityEngine.Object) CCLConnect.Instance != (UnityEngine.Object) null))
        return;
      CPartyAgent.SetScoreBoardAll(true);
      CCLConnect.Instance.EndGameField();
    }

    /// <summary>
    /// Full teardown back to the menu. Unlike GameStop it has no StopPlaymode check; it also stops
    /// the ambient cue, shows the header again and hides the 3D text root and the map mesh,
    /// null-checking the objects it touches.
    /// </summary>
    public void GameEnd()
    {
      CMenuMan.Instance.SetQuestWindow(false);
      CSoundSuppress.SetSuppress(CDebugParam.Instance.SoundSuppress);
      CSoundMan.Stop(this.m_cAmbPlayback, false);
      CRenderManager.EndBattleMode();
      this.StopAllCoroutines();
      CPartyAgent.AllClear();
      if (CMenuMan.Header != null && (UnityEngine.Object) CMenuMan.Header.RootObj != (UnityEngine.Object) null)
        CMenuMan.Header.RootObj.SetActive(true);
      if ((UnityEngine.Object) CMenuMan.Instance != (UnityEngine.Object) null)
      {
        if ((UnityEngine.Object) CMenuMan.Instance.RootGUI3DText != (UnityEngine.Object) null)
          CMenuMan.Instance.RootGUI3DText.SetActive(false);
        if ((UnityEngine.Object) CMenuMan.Instance.GameRoot != (UnityEngine.Object) null)
          CMenuMan.Instance.GameRoot.SetActive(false);
        CMenuMan.Instance.SetMapMesh(false);
        CMenuMan.Instance.SetCollision(false);
        CMenuMan.Instance.SetFacilityRoot(false, true);
        CMenuMan.Instance.SetBriefingRoom(false);
        CMenuMan.Instance.SetFogOfWar(false);
        this.SetCameraMoveFlagBase(false);
      }
      if (!((UnityEngine.Object) CCLConnect.Instance != (UnityEngine.Object) null))
        return;
      CPartyAgent.SetScoreBoardAll(true);
      CCLConnect.Instance.EndGameField();
    }

    public void GamePause(bool bPause)
    {
      COfflineField.SetPause(bPause);
    }

    /// <summary>
    /// In a quest without m_bBattleAutoShutDown this is always false; otherwise it returns the flag
    /// set at the end of Co_EndResult or Co_EndNetworkError.
    /// </summary>
    public bool IsShutdownGame()
    {
      if (CMenuMan.Instance.IsQuest() && !CMenuMan.Instance.QuestSetting.m_bBattleAutoShutDown)
        return false;
      return this.m_bShutdownGame;
    }

    /// <summary>
    /// True only after the result has been handled and the result coroutine has finished.
    /// </summary>
    public bool IsEndPlayResultEffect()
    {
      if (this.m_bEndResult && this.m_bShutdownGame)
        return true;
      return false;
    }

    /// <summary>
    /// Main match coroutine. Setup waits one fixed update after entry, then for the map in online
    /// non-quest battles, then for game time to reach zero; the loop after that performs one match
    /// step per fixed tick.
    /// </summary>
    private IEnumerator Co_MapMan()
    {
      // The first round of a group play skips ConnectEntryBattle and clears the flag, so later
      // rounds do connect.
      if ((UnityEngine.Object) CGroupPlayMode.Instance != (UnityEngine.Object) null && CGroupPlayMode.Instance.GroupPlaying && CGroupPlayMode.Instance.GroupPlayFirst)
        CGroupPlayMode.Instance.GroupPlayFirst = false;
      else
        CCLConnect.Instance.ConnectEntryBattle();
      yield return new WaitForFixedUpdate();
      // Quests and training do not wait for a map load here; training only activates the facility
      // root.
      if (CMenuMan.Instance.IsQuest() || CMenuMan.Instance.BattleMode == eBATTLEMODE.TRAINING)
      {
        if (CMenuMan.Instance.BattleMode == eBATTLEMODE.TRAINING)
          CMenuMan.Instance.FacilityRoot.SetActive(true);
      }
      else
      {
        if (!CDebugParam.Instance.OfflineGamerServer)
        {
          // Cleared before waiting, so a completion left from an earlier load is not taken for
          // this one.
          CCLConnect.Instance.m_bMapLoadComp = false;
          if ((UnityEngine.Object) CSceneMerger.Instance == (UnityEngine.Object) null)
          {
            while (!CCLConnect.Instance.m_bMapLoadComp)
              yield return new WaitForFixedUpdate();
            // Without a CSceneMerger the coroutine ends here when the load completed but
            // m_bMapLoad is false, and the match never starts.
            if (!CCLConnect.Instance.m_bMapLoad)
              yield break;
          }
          else
          {
            while (!CCLConnect.Instance.m_bMapLoadComp)
            {
              Debug.Log("MapMan = LoadingMap");
              yield return new WaitForFixedUpdate();
            }
          }
          yield return new WaitForFixedUpdate();
        }
        CMenuMan.Instance.Set3DCamera(CMenuMan.eCAMERATYPE.BATTLEFIELD);
        UnityEngine.Object.Destroy(GameObject.Find("VectorCam"));
        this.GamePreparationMapLoadAfter();
      }
      // Both GetPortal calls must return a portal, for WEST_TEAM and EAST_TEAM, since their
      // display models are read directly.
      CRenderManager.InitPortalData(CObjPortal.GetPortal(eTEAMID.WEST_TEAM).GetDisplayModel(), CObjPortal.GetPortal(eTEAMID.EAST_TEAM).GetDisplayModel());
      if (!CMenuMan.Instance.IsQuest())
      {
        CObjPortal.GetPortal(eTEAMID.EAST_TEAM).SetDisplay(true);
        CObjPortal.GetPortal(eTEAMID.WEST_TEAM).SetDisplay(true);
      }
      else
      {
        // Quest portal entries 2 and 3 control the east and west portals, and the quest's starting
        // values go into both the gauge and the last-gauge slots 2 and 3.
        CObjPortal.GetPortal(eTEAMID.EAST_TEAM).SetDisplay(CMenuMan.Instance.QuestSetting.m_pePortals[2].m_bDisplay);
        CObjPortal.GetPortal(eTEAMID.WEST_TEAM).SetDisplay(CMenuMan.Instance.QuestSetting.m_pePortals[3].m_bDisplay);
        if (CMenuMan.Instance.QuestSetting.m_bBPGaugeInitialSet)
          this.m_pfFightGauge[2] = this.m_pfLastFightGauge[2] = CMenuMan.Instance.QuestSetting.m_iBPGaugeInitialValue;
        if (CMenuMan.Instance.QuestSetting.m_bAllyBPGaugeInitialSet)
          this.m_pfFightGauge[3] = this.m_pfLastFightGauge[3] = CMenuMan.Instance.QuestSetting.m_iAllyBPGaugeInitialValue;
      }
      // When both a CSceneMerger and a CMapInfo exist both ambient cues are played, and only the
      // second handle is kept.
      if ((UnityEngine.Object) CSceneMerger.Instance != (UnityEngine.Object) null)
        this.m_cAmbPlayback = CSoundMan.Play(CSceneMerger.Instance.CurrentMapData.m_AmbCueName);
      if ((UnityEngine.Object) CMapInfo.Instance != (UnityEngine.Object) null)
        this.m_cAmbPlayback = CSoundMan.Play(CMapInfo.Instance.m_MapData.Map_amb_id);
      if (!CMenuMan.Instance.IsQuest())
        this.Play_DefaultBGM();
      CRenderManager.SetFogAreaSize(CInfluence.NaviBB);
      this.ResetStamp();
      if (!CMenuMan.Instance.IsQuest() && CMenuMan.Instance.BattleMode != eBATTLEMODE.TRAINING)
      {
        CMenuMan.Instance.SetBriefingRoom(true);
        CRenderManager.BriefingRoomMode(true);
        if (!CDebugParam.Instance.NoFade)
          CFadeManager.FadeIn(0.2f);
      }
      // Waits until fixed game time is no longer negative; non-quest, non-training battles show
      // the briefing room during this wait.
      while (CFixTime.AbsTime < 0)
        yield return new WaitForFixedUpdate();
      if (!CMenuMan.Instance.IsQuest() && CMenuMan.Instance.BattleMode != eBATTLEMODE.TRAINING)
      {
        CMenuMan.Instance.SetBriefingRoom(false);
        CRenderManager.BriefingRoomMode(false);
      }
      // The tree history is reset before spawning, so CalcKDTree in the loop starts a new sequence
      // of trees.
      CMapMan.InitKDTree();
      this.AllPartiesSpawn();
      CRenderManager.StartBattleMode();
      this.StartCoroutine(this.Co_WaitJoinLocalPlayer());
      if (CMenuMan.Instance.IsQuest())
      {
        CRenderManager.BattleUIRender(false, false);
        CMenuMan.Instance.SetQuestWindow(true);
        CQuestMan.Instance.StartQuestFSM(CMenuMan.Instance.FacilityRoot);
        CRenderManager.SetOptionSetting();
        CRenderSetting.Instance.CC_OnlyCommonSprite(false);
        yield return new WaitForFixedUpdate();
        if (!CDebugParam.Instance.NoFade)
          CFadeManager.FadeIn(0.2f);
      }
      // From here IsGameOver can return true, since it answers false until this flag is set.
      this.m_bInGameStarted = true;
      this.m_iJoinAgents = 0;
      // Each pass is one fixed tick: apply ownership changes from the frame received for this
      // tick, rebuild the spatial and ranking data, check the countdown and the end of the match,
      // then wait for the next tick.
      while (CCLConnect.Instance.IsGameReady())
      {
        // GetRecv may return null for this tick; the party changes are then skipped, but the rest
        // of the step still runs.
        COneAT cOneAt = CCLConnect.Listener.GetRecv(CFixTime.AbsTime);
        if (cOneAt != null)
        {
          foreach (KeyValuePair<string, COneNotify> party in cOneAt.m_dtParties)
          {
            string key = party.Key;
            COneNotify notify = party.Value;
            if (CPartyAgent.s_dtAgentsAll.ContainsKey(key))
            {
              CPartyAgent agent = CPartyAgent.s_dtAgentsAll[key];
              // Only parties whose owner in the frame differs from the agent's user ID are
              // handled, in four cases: player to player is only logged; a player taking over an
              // NPC party is counted as a join; a player party losing its player; anything else is
              // logged as a ghost party. The last three rebuild the agent with ReBirth, passing
              // true only for a player join.
              if (agent.m_sUserID != notify.m_sOwnerUserID)
              {
                if (CDef.IsPlayer(notify.m_sOwnerUserID) && !agent.IsNPC())
                {
                  CMapMan.AddLog(string.Format("Enter PlayerToPlayerParty:{0}:{1}", (object) notify.m_sOwnerUserID, (object) key));
                }
                else if (CDef.IsPlayer(notify.m_sOwnerUserID) && agent.IsNPC())
                {
                  CMapMan.AddLog(string.Format("Enter NPCtoPlayerParty:{0}:{1}", (object) notify.m_sOwnerUserID, (object) key));
                  // With NoJoinPlayerAgent set this leaves the loop over the frame's parties, so
                  // later parties in the same frame are not applied.
                  if (CDebugParam.Instance.NoJoinPlayerAgent)
                    break;
                  CPartyAgent.ReBirth(agent.gameObject, key, notify.m_sOwnerUserID, CMenuMan.Instance.RootTrs, agent.m_eTeam, true, true);
                  ++this.m_iJoinAgents;
                }
                else if (!CDef.IsPlayer(notify.m_sOwnerUserID) && !agent.IsNPC())
                {
                  string leaveLog = string.Format("Leave PlayerParty:{0}:{1}", (object) notify.m_sOwnerUserID, (object) key);
                  CMapMan.AddLog(leaveLog);
                  CPartyAgent.ReBirth(agent.gameObject, key, notify.m_sOwnerUserID, CMenuMan.Instance.RootTrs, agent.m_eTeam, false, true);
                }
                else
                {
                  string ghostLog = string.Format("GhostParty:{0}:{1}", (object) notify.m_sOwnerUserID, (object) key);
                  CMapMan.AddLog(ghostLog);
                  CPartyAgent.ReBirth(agent.gameObject, key, notify.m_sOwnerUserID, CMenuMan.Instance.RootTrs, agent.m_eTeam, false, true);
                }
              }
            }
          }
        }
        // Tree, ace party and tower settings are recomputed every tick, after the ownership
        // changes, so they see the current owners.
        CMapMan.CalcKDTree();
        CPartyAgent.DecideAceParty();
        CObjTower.RecalcSetting();
        // Fires once, on the first tick where truncated AbsTime × 0.033333 equals OneGameTime -
        // 10. With OneGameTime 180 the target is 170, first reached at AbsTime 5101, since 5100
        // gives 169.998, which truncates to 169.
        if (!this.m_bEndCountDown && (int) (CFixTime.AbsTime * 0.033332999795675278) == this.OneGameTime() - 10)
        {
          this.Play_EndCountDown();
          this.m_bEndCountDown = true;
        }
        if (CMenuMan.Instance.IsQuest())
          CMenuMan.Instance.QuestSetting.CheckMission();
        // Runs once per match when IsGameOver or a forced end is reported. m_bEndResult becomes
        // true only inside Play_EndResult, so that call still starts Co_EndResult.
        if (!this.m_bEndResult && (this.IsGameOver() || CCLConnect.Instance.IsForceEnd()))
        {
          if (!CMenuMan.Instance.IsQuest())
          {
            // Non-quest ties are broken by a forced add of 1.0: when slot 2's last add came
            // earlier than slot 3's, EAST_TEAM gets it, otherwise WEST_TEAM, equal times included.
            // The forced add bypasses the game-over check and updates the victory team.
            if (CMath.DiffInfiniteZero(this.m_pfFightGauge[2], this.m_pfFightGauge[3]))
            {
              if (this.m_piLastAddFightGaugeAT[2] < this.m_piLastAddFightGaugeAT[3])
                this.FightGaugeDamage(eTEAMID.EAST_TEAM, 1.0, true);
              else
                this.FightGaugeDamage(eTEAMID.WEST_TEAM, 1.0, true);
            }
            CCLConnect.Instance.EndGameField();
          }
          this.Play_EndResult();
          // Player data counters and result details are recorded only for a normal end, not a
          // forced one.
          if (!CCLConnect.Instance.IsForceEnd())
          {
            // Wins, event wins, perfect wins and losses each add 1 through AddPlayerData under
            // their own ID, which drops any entry whose count category does not match the battle
            // mode.
            if (this.m_eVictoryTeam == CCLConnect.Listener.JoinTeamID)
            {
              this.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 14, 1);
              if (CMenuMan.Instance.BattleMode == eBATTLEMODE.EVENT)
                this.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 45, 1);
              if (this.GetVictoryType() == eVICTORY_TYPE.PERFECT)
              {
                this.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 15, 1);
                if (CMenuMan.Instance.BattleMode == eBATTLEMODE.EVENT)
                  this.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 46, 1);
              }
            }
            else
            {
              this.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 68, 1);
            }
            switch (CMenuMan.Instance.BattleMode)
            {
              case eBATTLEMODE.WORLD:
                // Adds the match length on the OneGameTime scale, truncated: AbsTime 5401 gives
                // 180.
                this.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 27, (int) (CFixTime.AbsTime * 0.033332999795675278));
                break;
              case eBATTLEMODE.EVENT:
                this.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 44, (int) (CFixTime.AbsTime * 0.033332999795675278));
                break;
            }
            if ((UnityEngine.Object) CPartyAgent.GetLocalPlayer() != (UnityEngine.Object) null)
            {
              // Copies the local player's battle point entries 2 to 36 into the result manager,
              // with their category, name, increment count, points and explanation text.
              for (int bpIndex = 2; bpIndex < 37; ++bpIndex)
              {
                MBattlepointMasterData battlepointMasterData;
                MBattlepointMaster.Instance.TryGetMasterData(bpIndex, out battlepointMasterData);
                CBattleResultManager.Instance.BattlePointDetails[bpIndex].SetBPData((eBATTLEPOINT_CATEGORY) battlepointMasterData.Pt_group, TextManager.Instance.GetText(eTEXT.BP_NAME, bpIndex), CPartyAgent.GetLocalPlayer().m_piBPIncrementCount[bpIndex], CPartyAgent.GetLocalPlayer().BattlePoint.GetPoint((eBATTLEPOINT_NAME) bpIndex), TextManager.Instance.GetText(eTEXT.BATTLEPOINT_EXPLAIN, bpIndex));
              }
              CBattleResultManager.Instance.MyKillDetailData.LastKillCount = CPartyAgent.GetLocalPlayer().m_piBPIncrementCount[9];
              CBattleResultManager.Instance.MyKillDetailData.UnitDefeatCount = CPartyAgent.GetLocalPlayer().m_piBPIncrementCount[7];
              CBattleResultManager.Instance.MyKillDetailData.MyPartyDeadCount = CPartyAgent.GetLocalPlayer().m_iDefeatedCount;
            }
          }
          this.m_bEndResult = true;
        }
        // Holds the loop until the next fixed step is due, then schedules the following step one
        // tick later and counts the step.
        while (this.IsStayFixedUpdate())
          yield return new WaitForFixedUpdate();
        this.m_iNextFixGameTime = CFixTime.AbsTime + 1;
        ++this.m_iFixedUpdate;
      }
    }

    /// <summary>
    /// Party cap per team: training uses one cap for both teams, and online non-quest battles can
    /// take half the server's PartyMax (integer division, so 15 gives 7 per team). Otherwise the
    /// game or quest parameter for that team applies.
    /// </summary>
    public int GetPartyNumMax(eTEAMID eTeam)
    {
      if (CMenuMan.Instance.BattleMode == eBATTLEMODE.TRAINING)
        return CGameParam.Instance.Party.MaxTrainingMode;
      if (!CMenuMan.Instance.IsQuest())
      {
        if (CGameParam.Instance.Party.PartyMaxReferServer)
          return CCLConnect.Listener.PartyMax / 2;
        if (eTeam == eTEAMID.EAST_TEAM)
          return CGameParam.Instance.Party.MaxEast;
        return CGameParam.Instance.Party.MaxWest;
      }
      if (eTeam == eTEAMID.EAST_TEAM)
        return CMenuMan.Instance.QuestSetting.m_iMaxPartyEast;
      return CMenuMan.Instance.QuestSetting.m_iMaxPartyWest;
    }

    /// <summary>
    /// Sets the score thresholds, then creates the starting parties from the positions in the frame
    /// received for tick 0 and builds their units.
    /// </summary>
    public void AllPartiesSpawn()
    {
      int iPartyMaxEast = this.GetPartyNumMax(eTEAMID.EAST_TEAM);
      int iPartyMaxWest = this.GetPartyNumMax(eTEAMID.WEST_TEAM);
      if (CMenuMan.Instance.IsQuest())
      {
        this.m_fOverScorePoint = (double) CGameParam.Instance.Gauge.OverScorePoint[0];
        this.m_fOverScoreDiff = (double) CGameParam.Instance.Gauge.OverScoreDiff[0];
      }
      else
      {
        // Thresholds are picked by the west team's cap alone: 0-1 uses entry 0, 2-5 entry 1, 6-10
        // entry 2 and anything else entry 3, so a cap of 8 uses entry 2. Quests always use entry
        // 0.
        switch (iPartyMaxWest)
        {
          case 0:
          case 1:
            this.m_fOverScorePoint = (double) CGameParam.Instance.Gauge.OverScorePoint[0];
            this.m_fOverScoreDiff = (double) CGameParam.Instance.Gauge.OverScoreDiff[0];
            break;
          case 2:
          case 3:
          case 4:
          case 5:
            this.m_fOverScorePoint = (double) CGameParam.Instance.Gauge.OverScorePoint[1];
            this.m_fOverScoreDiff = (double) CGameParam.Instance.Gauge.OverScoreDiff[1];
            break;
          case 6:
          case 7:
          case 8:
          case 9:
          case 10:
            this.m_fOverScorePoint = (double) CGameParam.Instance.Gauge.OverScorePoint[2];
            this.m_fOverScoreDiff = (double) CGameParam.Instance.Gauge.OverScoreDiff[2];
            break;
          default:
            this.m_fOverScorePoint = (double) CGameParam.Instance.Gauge.OverScorePoint[3];
            this.m_fOverScoreDiff = (double) CGameParam.Instance.Gauge.OverScoreDiff[3];
            break;
        }
      }
      // The tick-0 frame must hold an entry for each party ID that passes the caps, since
      // m_dtParties[key] is read without a check.
      COneAT cOneAt = CCLConnect.Listener.GetRecv(0);
      for (int index = 0; index < 30; ++index)
      {
        string key = CDef.PartyID_ItoS(index);
        // Party IDs 0-14 belong to the west team and 15-29 to the east team;
        // GetInitialPartiesNotify uses the same split.
        eTEAMID eTeam = index >= 15 ? eTEAMID.EAST_TEAM : eTEAMID.WEST_TEAM;
        // The team's current party count is compared with its cap before each birth.
        if (eTeam != eTEAMID.EAST_TEAM || CPartyAgent.GetPartyNumber(eTEAMID.EAST_TEAM) < iPartyMaxEast)
        {
          if (eTeam != eTEAMID.WEST_TEAM || CPartyAgent.GetPartyNumber(eTEAMID.WEST_TEAM) < iPartyMaxWest)
          {
            // The spawn height comes from a ray cast straight down from one unit above the highest
            // collision point at the frame's x,z; the party is born at the hit point, facing the
            // frame's angle.
            Vector3d position = new Vector3d((double) cOneAt.m_dtParties[key].m_fAbsX, (double) (CMenuMan.Instance.CollisionMaxY + 1f), (double) cOneAt.m_dtParties[key].m_fAbsZ);
            Ray ray = new Ray(Vector3d.ToF(position), Vector3.down);
            RaycastHit hitInfo = new RaycastHit();
            if (Physics.Raycast(ray, out  hitInfo))
              CPartyAgent.Birth(key, string.Empty, CMenuMan.Instance.RootTrs, eTeam, new Vector3d(hitInfo.point), CMath.DegtoQuat((double) cOneAt.m_dtParties[key].m_fAbsAngle), false);
            else
              CTool.Assert(false, string.Format("birth pos illegal PID{0} X:{1:0.00} Y:{2:0.00} Z:{3:0.00}", (object) key, (object) position.x, (object) position.y, (object) position.z));
          }
        }
      }
      // Units are created after all parties exist, then every actor takes its first step.
      CPartyAgent.AllUnitsCreate();
      CBaseActor.FirstStepAll();
    }

    /// <summary>
    /// Spawn point of a party: the gate of its team's portal for this party ID, facing the portal's direction.
    /// </summary>
    public static void GetInitialPartyPos(int iPartyID, eTEAMID eTeam, out Vector3d vPos, out double dAngle)
    {
      CObjPortal cPortal = CObjPortal.GetPortal(eTeam);
      cPortal.GetVacantGate(iPartyID, out vPos);
      dAngle = cPortal.Direction();
    }

    /// <summary>
    /// Where a party spawns now: the birth position its quest setting gives, else its portal gate.
    /// </summary>
    public void GetNowPartyPos(CPartyAgent cParty, out Vector3d vPos, out double dAngle)
    {
      CMapMan.GetInitialPartyPos(cParty.m_iPartyID, cParty.m_eTeam, out vPos, out dAngle);
      // A quest setting with m_bBirthPortal off replaces the position only; the angle stays the
      // portal's direction.
      if (cParty.m_cQuestSet != null && !cParty.m_cQuestSet.m_bBirthPortal)
        vPos = new Vector3d(cParty.m_cQuestSet.m_vBirthPos);
    }

    /// <summary>
    /// Builds one notify for each party ID 0-29 at its portal gate position and angle, with owner
    /// ID -1 and the last two fields 0.
    /// </summary>
    public List<COneNotify> GetInitialPartiesNotify()
    {
      this.m_lsSendNotify.Clear();
      for (int index1 = 0; index1 < 30; ++index1)
      {
        eTEAMID team = eTEAMID.WEST_TEAM;
        if (index1 >= 15)
          team = eTEAMID.EAST_TEAM;
        Vector3d pos;
        double angle;
        CMapMan.GetInitialPartyPos(index1, team, out pos, out angle);
        this.m_lsSendNotify.Add(new COneNotify(CDef.PartyID_ItoS(index1), CDef.PartyID_ItoS(-1), pos.x, pos.z, angle, 0, 0));
      }
      return this.m_lsSendNotify;
    }

    /// <summary>
    /// With exactly two portals, every assigned party runs ForwardPath1 first; a second pass then
    /// runs ForwardPath2 and collects each party's current input, so the first step has run for all
    /// assigned parties before any second step. Parties missing from s_dtAgentsAll or null are
    /// skipped.
    /// </summary>
    public List<COneNotify> GetAssignedPartiesNotify()
    {
      this.m_lsSendNotify.Clear();
      if (CObjPortal.GetPortalNum() == 2)
      {
        for (int index = 0; index < CCLConnect.Listener.AssignedParties.Count; ++index)
        {
          if (CPartyAgent.s_dtAgentsAll.ContainsKey(CCLConnect.Listener.AssignedParties[index]))
          {
            CPartyAgent cPartyAgent = CPartyAgent.s_dtAgentsAll[CCLConnect.Listener.AssignedParties[index]];
            if (!((UnityEngine.Object) cPartyAgent == (UnityEngine.Object) null))
              cPartyAgent.ForwardPath1();
          }
        }

        for (int index = 0; index < CCLConnect.Listener.AssignedParties.Count; ++index)
        {
          if (CPartyAgent.s_dtAgentsAll.ContainsKey(CCLConnect.Listener.AssignedParties[index]))
          {
            CPartyAgent cPartyAgent = CPartyAgent.s_dtAgentsAll[CCLConnect.Listener.AssignedParties[index]];
            if (!((UnityEngine.Object) cPartyAgent == (UnityEngine.Object) null))
            {
              cPartyAgent.ForwardPath2();
              COneNotify currentInput = cPartyAgent.GetCurrentInput();
              this.m_lsSendNotify.Add(currentInput);
            }
          }
        }
      }
      else
      {
        for (int index = 0; index < CCLConnect.Listener.AssignedParties.Count; ++index)
        {
          string pid = CCLConnect.Listener.AssignedParties[index];
          // Otherwise placeholder notifies are sent: x 0, z 100 + index, angle 200 + index, and
          // CLFC shifted into the upper 16 bits with AbsTime ORed into the lower bits, so CLFC 3
          // and AbsTime 10 give 196618.
          this.m_lsSendNotify.Add(new COneNotify(pid, CDef.PartyID_ItoS(-1), 0.0, (double) (100 + index), (double) (200 + index), (int) CFixTime.CLFC << 16 | (int) CFixTime.AbsTime, 0));
        }
      }
      ++CMapMan.s_iNotify;
      return this.m_lsSendNotify;
    }

    /// <summary>
    /// Adds iValue to a score counter only when the master data maps the category and ID to a refer
    /// status ID above 0, and that status's count category matches the battle mode: 2 for WORLD, 3
    /// for SINGLE, 4 for EVENT. All other combinations are dropped.
    /// </summary>
    public void AddPlayerData(eREFER_CATEGORY eCategory, int iID, int iValue = 1)
    {
      int referStatusId = MasterDataUtility.GetReferStatusID(eCategory, iID);
      if (referStatusId <= 0)
        return;
      MReferStatusMasterData referStatusMasterData;
      MReferStatusMaster.Instance.TryGetMasterData(referStatusId, out referStatusMasterData);
      bool bCount = false;
      if (referStatusMasterData.Refer_count_category == 2 && CMenuMan.Instance.BattleMode == eBATTLEMODE.WORLD)
        bCount = true;
      if (referStatusMasterData.Refer_count_category == 3 && CMenuMan.Instance.BattleMode == eBATTLEMODE.SINGLE)
        bCount = true;
      if (referStatusMasterData.Refer_count_category == 4 && CMenuMan.Instance.BattleMode == eBATTLEMODE.EVENT)
        bCount = true;
      if (!bCount)
        return;
      CCLConnect.Instance.ScoreData.AddScore(eCategory, iID, iValue);
    }

    /// <summary>
    /// Each entry is put after a newline and prefixed with the current AbsTime, so the buffer
    /// starts with a newline. Writing needs s_cLogAll, which exists only after a preparation with
    /// WriteGameLog on.
    /// </summary>
    public static void AddLog(string sText)
    {
      if (CDebugParam.Instance.ConsoleGameLog)
        ConsoleInput.AddText(sText);
      if (!CDebugParam.Instance.WriteGameLog)
        return;
      CMapMan.s_cLogAll.Append("\n").Append(string.Format("{0} {1}", (object) CFixTime.AbsTime, (object) sText));
    }

    /// <summary>
    /// Writes and then empties the whole log; nothing is written when logging is off or the buffer
    /// is empty.
    /// </summary>
    public static void WriteLog(string sPath)
    {
      if (!CDebugParam.Instance.WriteGameLog || CMapMan.s_cLogAll.Length == 0)
        return;
      using (StreamWriter streamWriter = new StreamWriter(sPath))
        streamWriter.WriteLine(CMapMan.s_cLogAll.ToString());
      CMapMan.s_cLogAll.Length = 0;
    }

    /// <summary>
    /// Returns and empties the log, or an empty string when logging is off or nothing was logged.
    /// </summary>
    public static string GetGameLog()
    {
      if (!CDebugParam.Instance.WriteGameLog || CMapMan.s_cLogAll.Length == 0)
        return string.Empty;
      string sLog = CMapMan.s_cLogAll.ToString();
      CMapMan.s_cLogAll.Length = 0;
      return sLog;
    }

    /// <summary>
    /// The gauge arrays are replaced with zeros, while the last-add times and reach thresholds keep
    /// their arrays and only slots 2 and 3 are reset. Both last-add times start at 9000, the same
    /// tick count at which IsGameOver ends any game.
    /// </summary>
    private void InitFightGauge()
    {
      this.m_pfFightGauge = new double[6];
      this.m_pfLastFightGauge = new double[6];
      this.m_pfFightGauge[3] = 0.0;
      this.m_pfFightGauge[2] = 0.0;
      this.m_pfLastFightGauge[3] = 0.0;
      this.m_pfLastFightGauge[2] = 0.0;
      this.m_piLastAddFightGaugeAT[3] = 9000;
      this.m_piLastAddFightGaugeAT[2] = 9000;
      this.m_piReachFightGauge[3] = CGameParam.Instance.Narration.ReachBP;
      this.m_piReachFightGauge[2] = CGameParam.Instance.Narration.ReachBP;
      this.m_eVictoryTeam = eTEAMID.NULL_TEAM;
      CObjTower.AllReset();
    }

    /// <summary>
    /// Reads slot (int)eTeam, so an enum value outside 0-5 throws.
    /// </summary>
    public double GetFightGauge(eTEAMID eTeam)
    {
      if (this.m_pfFightGauge == null)
        return 0.0;
      return this.m_pfFightGauge[(int) eTeam];
    }

    public int LastAddFightGaugeAT(eTEAMID eTeam)
    {
      if (this.m_piLastAddFightGaugeAT == null)
        return 0;
      return this.m_piLastAddFightGaugeAT[(int) eTeam];
    }

    /// <summary>
    /// After a full reset, puts slot 2 at the map's full gauge value and slot 3 at 0.
    /// </summary>
    public void InitDummy()
    {
      this.InitFightGauge();
      this.m_pfFightGauge[2] = CMenuMan.Instance.MapSetting.GetFightGaugeHP();
      this.m_pfFightGauge[3] = 0.0;
    }

    /// <summary>
    /// Quests can freeze either gauge: m_bBPGaugeNoAdd blocks EAST_TEAM and m_bAllyBPGaugeNoAdd
    /// blocks WEST_TEAM.
    /// </summary>
    public bool EnableAddBP(eTEAMID eTeam)
    {
      if (CMenuMan.Instance.IsQuest() && (CMenuMan.Instance.QuestSetting.m_bBPGaugeNoAdd && eTeam == eTEAMID.EAST_TEAM || CMenuMan.Instance.QuestSetting.m_bAllyBPGaugeNoAdd && eTeam == eTEAMID.WEST_TEAM))
        return false;
      return true;
    }

    /// <summary>
    /// Adds fDamage to the team's gauge. Unless bForce is set, adds of 0 or less, teams blocked by
    /// EnableAddBP and adds after game over are ignored. A counted add records the tick for the tie
    /// break and recomputes the victory team.
    /// </summary>
    public void FightGaugeDamage(eTEAMID eTeam, double fDamage, bool bForce = false)
    {
      if (!bForce && (fDamage <= 0.0 || !this.EnableAddBP(eTeam) || this.IsGameOver()))
        return;
      this.m_pfFightGauge[(int) eTeam] += fDamage;
      CMapMan.AddLog(string.Format("GG{0} DAM {1:0.00} NOW{2}", (object) CDef.TEAMSTRINGS[(int) eTeam], (object) fDamage, (object) (int) this.m_pfFightGauge[(int) eTeam]));
      this.m_piLastAddFightGaugeAT[(int) eTeam] = CFixTime.AbsTime;
      this.SetVictoryTeam();
    }

    /// <summary>
    /// Per-frame gauge display. It skips frames when drawing is skipped or no map setting exists,
    /// fires the over-point telop, sends the gauges to the UI and, in non-quest battles, sets the
    /// local win flag.
    /// </summary>
    private void UpdateFightGaugeDamage()
    {
      if (CFixTime.IsDrawSkip())
        return;
      if ((UnityEngine.Object) CMenuMan.Instance.MapSetting == (UnityEngine.Object) null)
        return;
      double fWestGauge = 0.0;
      double fEastGauge = 0.0;
      for (int index = 2; index < 4; ++index)
      {
        eTEAMID team = (eTEAMID) index;
        // fWestGauge and fEastGauge stay 0 when the local player belongs to neither team, so the UI
        // shows 0 to 0 and the local team counts as winning.
        if (CPartyAgent.GetLocalBelong(team) != eBELONGPARTY.UNKNOWN)
        {
          fWestGauge = this.m_pfFightGauge[3];
          fEastGauge = this.m_pfFightGauge[2];
          // One threshold fires per frame: with ReachBP 100, a jump from 50 to 250 plays the 100
          // telop this frame and the 200 telop the next.
          if (this.m_pfFightGauge[index] >= (double) this.m_piReachFightGauge[index])
          {
            CRenderManager.Telop.PlayOverPointTelop(team, this.m_piReachFightGauge[index]);
            this.m_piReachFightGauge[index] += CGameParam.Instance.Narration.ReachBP;
          }
          this.m_pfLastFightGauge[index] = this.m_pfFightGauge[index];
        }
      }
      CRenderManager.UpdateTeamBattlePointData((int) fWestGauge, (int) fEastGauge);
      if (CMenuMan.Instance.IsQuest())
        return;
      // Ties count as a local win. Slot 3 is compared against slot 2, in the same order that
      // UpdateTeamBattlePointData receives them, the other way round when the local team is the east.
      if (CPartyAgent.GetLocalBelong(eTEAMID.WEST_TEAM) == eBELONGPARTY.ENEMY ? fEastGauge >= fWestGauge : fWestGauge >= fEastGauge)
        this.m_bWinLocalTeam = true;
      else
        this.m_bWinLocalTeam = false;
    }

    /// <summary>
    /// Match length on the scale that AbsTime × 0.033333 reaches; quests use their own battle time.
    /// </summary>
    public int OneGameTime()
    {
      if (CMenuMan.Instance.IsQuest())
        return CMenuMan.Instance.QuestSetting.m_iBattleTime;
      return (int) CGameParam.Instance.Time.OneGameTime;
    }

    /// <summary>
    /// With OneGameTime 180 at AbsTime 3000 this gives 180 - 99.999 = 80.001.
    /// </summary>
    public double RemainingGameTime()
    {
      return (double) this.OneGameTime() - (double) CFixTime.AbsTime * 0.033332999795675278;
    }

    /// <summary>
    /// False until Co_MapMan has started the match. Quests end when IsQuestClear reports clear, and
    /// each call first rewrites m_bWinLocalTeam. Other battles end when either gauge slot reaches
    /// the map's full value or OverScorePoint, and any battle can also end on time or at a debug
    /// FakeGameEndAT.
    /// </summary>
    public bool IsGameOver()
    {
      if (!this.m_bInGameStarted)
        return false;
      if (CMenuMan.Instance.IsQuest())
      {
        this.m_bWinLocalTeam = false;
        if (CMenuMan.Instance.QuestSetting.IsQuestClear(ref this.m_bWinLocalTeam))
          return true;
      }
      else if (!CDebugParam.Instance.NoGameOver && (CMenuMan.Instance.MapSetting != (UnityEngine.Object) null && this.m_pfFightGauge[2] >= (double) CMenuMan.Instance.MapSetting.GetFightGaugeHP() || CMenuMan.Instance.MapSetting != (UnityEngine.Object) null && this.m_pfFightGauge[3] >= (double) CMenuMan.Instance.MapSetting.GetFightGaugeHP() || (this.m_pfFightGauge[2] >= (double) this.OverScorePoint || this.m_pfFightGauge[3] >= (double) this.OverScorePoint)))
        return true;
      // Time over starts when the scaled time reaches OneGameTime or AbsTime reaches 9000,
      // whichever comes first: with OneGameTime 180, AbsTime 5400 gives 179.998 and 5401 gives
      // 180.03. NoTimeOver disables both checks.
      if (CFixTime.AbsTime * 0.033332999795675278 >= (double) this.OneGameTime() || CFixTime.AbsTime >= 9000)
      {
        if (!CDebugParam.Instance.NoTimeOver)
          return true;
      }
      if (CDebugParam.Instance.FakeGameEndAT > 0 && CDebugParam.Instance.FakeGameEndAT <= CFixTime.AbsTime)
        return true;
      return false;
    }

    /// <summary>
    /// A gauge at the map's full value decides first, slot 2 before slot 3; otherwise the larger
    /// gauge decides and a tie such as 40 to 40 goes to EAST_TEAM. CMenuMan.MapSetting must be set.
    /// </summary>
    public void SetVictoryTeam()
    {
      if (this.m_pfFightGauge[2] >= (double) CMenuMan.Instance.MapSetting.GetFightGaugeHP())
        this.m_eVictoryTeam = eTEAMID.EAST_TEAM;
      else if (this.m_pfFightGauge[3] >= (double) CMenuMan.Instance.MapSetting.GetFightGaugeHP())
        this.m_eVictoryTeam = eTEAMID.WEST_TEAM;
      else if (this.m_pfFightGauge[2] >= this.m_pfFightGauge[3])
        this.m_eVictoryTeam = eTEAMID.EAST_TEAM;
      else if (this.m_pfFightGauge[3] >= this.m_pfFightGauge[2])
        this.m_eVictoryTeam = eTEAMID.WEST_TEAM;
    }

    public eTEAMID GetVictoryTeam()
    {
      return this.m_eVictoryTeam;
    }

    /// <summary>
    /// PERFECT when the gauges differ by at least m_fOverScoreDiff, for example 120 against 60 with
    /// a diff of 50; the answer does not depend on which team won.
    /// </summary>
    public eVICTORY_TYPE GetVictoryType()
    {
      if (Mathd.Abs(this.m_pfFightGauge[2] - this.m_pfFightGauge[3]) >= this.m_fOverScoreDiff)
        return eVICTORY_TYPE.PERFECT;
      return eVICTORY_TYPE.VICTORY;
    }

    /// <summary>
    /// Quests only start the default BGM. Other battles fade out and wait for the first player join
    /// counted in Co_MapMan, checking NoJoinPlayerAgent after each fixed update, then fade in and
    /// start the countdown.
    /// </summary>
    private IEnumerator Co_WaitJoinLocalPlayer()
    {
      if (CMenuMan.Instance.IsQuest())
      {
        this.Play_DefaultBGM();
      }
      else
      {
        if (!CDebugParam.Instance.NoStartFade)
          CFadeManager.FadeOut(0.5f);
        while (this.m_iJoinAgents == 0)
        {
            yield return new WaitForFixedUpdate();
          if (CDebugParam.Instance.NoJoinPlayerAgent)
            break;
        }
        if (!CDebugParam.Instance.NoStartFade)
          CFadeManager.FadeIn(0.5f);
        if (CDebugParam.Instance.NoMapRender)
          CMenuMan.Instance.SetMapMesh(false);
        this.Play_StartCountDown();
      }
    }

    /// <summary>
    /// Does nothing when drawing is skipped, and the BGM restart is then skipped too.
    /// </summary>
    public void Play_StartCountDown()
    {
      if (CFixTime.IsDrawSkip())
        return;
      CRenderManager.Telop.PlayGameStartEffect(true);
      this.StartCoroutine((IEnumerator) this.Co_StartBGM());
    }

    /// <summary>
    /// Stops the current BGM and plays the map's cue; as with the ambient cue, when both sources
    /// exist the CMapInfo handle is the one kept.
    /// </summary>
    private void Play_DefaultBGM()
    {
      CSoundMan.Stop(this.m_cBGMPlayback, false);
      if ((UnityEngine.Object) CSceneMerger.Instance != (UnityEngine.Object) null)
        this.m_cBGMPlayback = CSoundMan.Play(CSceneMerger.Instance.CurrentMapData.m_BGMCueName);
      if ((UnityEngine.Object) CMapInfo.Instance != (UnityEngine.Object) null)
        this.m_cBGMPlayback = CSoundMan.Play(CMapInfo.Instance.m_MapData.Map_bgm_id);
      this.m_eNowPlayingBGM = eNOWBGM.PLAY_DEFAULT;
      ConsoleInput.AddText("change Default BGM.");
    }

    /// <summary>
    /// After one second the BGM is stopped, and after another 0.1 second the default BGM starts
    /// again; the state reads NOT_PLAY in between.
    /// </summary>
    private IEnumerator Co_StartBGM()
    {
      yield return (object) new WaitForSeconds(1f);
      this.m_eNowPlayingBGM = eNOWBGM.NOT_PLAY;
      CSoundMan.Stop(this.m_cBGMPlayback, false);
      yield return (object) new WaitForSeconds(0.1f);
      this.Play_DefaultBGM();
      this.m_eNowPlayingBGM = eNOWBGM.PLAY_DEFAULT;
    }

    public void Play_EndCountDown()
    {
      if (CFixTime.IsDrawSkip())
        return;
      this.StartCoroutine((IEnumerator) this.Co_EndCountDown());
    }

    /// <summary>
    /// Shows 10 down to 0 on the telop, one fixed-time second (FtoI(1.0) ticks) per step. Before
    /// each new number it checks IsGameOver and ends without reaching 0 when the match is over.
    /// </summary>
    private IEnumerator Co_EndCountDown()
    {
      int iOneSec = CFixTime.FtoI(1.0);
      CRenderManager.Telop.TimeCount = 10;
      int iNext = CFixTime.AbsTime + iOneSec;
      while (CFixTime.IsStay(iNext))
          yield return new WaitForFixedUpdate();
      if (!this.IsGameOver())
      {
        CRenderManager.Telop.TimeCount = 9;
        iNext = CFixTime.AbsTime + iOneSec;
        while (CFixTime.IsStay(iNext))
            yield return new WaitForFixedUpdate();
      }
      else
        yield break;
      if (!this.IsGameOver())
      {
        CRenderManager.Telop.TimeCount = 8;
        iNext = CFixTime.AbsTime + iOneSec;
        while (CFixTime.IsStay(iNext))
            yield return new WaitForFixedUpdate();
      }
      else
        yield break;
      if (!this.IsGameOver())
      {
        CRenderManager.Telop.TimeCount = 7;
        iNext = CFixTime.AbsTime + iOneSec;
        while (CFixTime.IsStay(iNext))
            yield return new WaitForFixedUpdate();
      }
      else
        yield break;
      if (!this.IsGameOver())
      {
        CRenderManager.Telop.TimeCount = 6;
        iNext = CFixTime.AbsTime + iOneSec;
        while (CFixTime.IsStay(iNext))
            yield return new WaitForFixedUpdate();
      }
      else
        yield break;
      if (!this.IsGameOver())
      {
        CRenderManager.Telop.TimeCount = 5;
        iNext = CFixTime.AbsTime + iOneSec;
        while (CFixTime.IsStay(iNext))
            yield return new WaitForFixedUpdate();
      }
      else
        yield break;
      if (!this.IsGameOver())
      {
        CRenderManager.Telop.TimeCount = 4;
        iNext = CFixTime.AbsTime + iOneSec;
        while (CFixTime.IsStay(iNext))
            yield return new WaitForFixedUpdate();
      }
      else
        yield break;
      if (!this.IsGameOver())
      {
        CRenderManager.Telop.TimeCount = 3;
        iNext = CFixTime.AbsTime + iOneSec;
        while (CFixTime.IsStay(iNext))
            yield return new WaitForFixedUpdate();
      }
      else
        yield break;
      if (!this.IsGameOver())
      {
        CRenderManager.Telop.TimeCount = 2;
        iNext = CFixTime.AbsTime + iOneSec;
        while (CFixTime.IsStay(iNext))
            yield return new WaitForFixedUpdate();
      }
      else
        yield break;
      if (!this.IsGameOver())
      {
        CRenderManager.Telop.TimeCount = 1;
        iNext = CFixTime.AbsTime + iOneSec;
        while (CFixTime.IsStay(iNext))
            yield return new WaitForFixedUpdate();
      }
      else
        yield break;
      CRenderManager.Telop.TimeCount = 0;
    }

    /// <summary>
    /// Starts Co_EndResult at most once per match, guarded by m_bEndResult.
    /// </summary>
    public void Play_EndResult()
    {
      if (this.m_bEndResult)
        return;
      this.m_bEndResult = true;
      this.StartCoroutine((IEnumerator) this.Co_EndResult());
    }

    /// <summary>
    /// Stops the BGM, shows the judge-waiting telop in non-quest battles and waits two seconds;
    /// non-quest battles then wait until a restart is awaited or the listener disconnects. When
    /// drawing is skipped the timed waits and all effects are left out. Finally the shutdown flag
    /// is set.
    /// </summary>
    private IEnumerator Co_EndResult()
    {
      CSoundMan.Stop(this.m_cBGMPlayback, false);
      if (!CMenuMan.Instance.IsQuest())
        CRenderManager.Telop.SetJudgeWaitingTelop(true, TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 63));
      if (!CFixTime.IsDrawSkip())
        yield return (object) new WaitForSeconds(2f);
      if (!CMenuMan.Instance.IsQuest())
      {
        while (!CCLConnect.Instance.IsWaitRestart())
        {
          if (CCLConnect.Listener.Disconnected)
            break;
            yield return new WaitForFixedUpdate();
        }
      }
      if (!CFixTime.IsDrawSkip())
      {
        CRenderManager.Telop.BloodEffect = false;
        CRenderManager.Telop.PinchEffect = false;
        CRenderManager.Telop.AttackingTelop = false;
        CRenderManager.Telop.WarningTelop = false;
        CRenderManager.Telop.SetJudgeWaitingTelop(false, string.Empty);
        bool bWin = false;
        // The result effect needs a local player; without one the four-second wait still runs and
        // the effect is turned off with bWin false.
        if (CPartyAgent.GetLocalPlayer() != (UnityEngine.Object) null)
        {
          if (!CMenuMan.Instance.IsQuest())
          {
            // Non-quest wins come from the server's game result, not from the local gauges.
            bWin = CCLConnect.Listener.GameResult.VictoryTeam == CCLConnect.Listener.JoinTeamID;
          }
          else
          {
            bWin = this.m_bWinLocalTeam;
            // CQuestResult gets its own win flag from IsQuestClear, plus the perfect flag and the
            // joined party's total battle points; bWin, used for the effect and for OnWinBattle or
            // OnLoseBattle, comes from m_bWinLocalTeam.
            CMenuMan.Instance.QuestSetting.IsQuestClear(ref CQuestResult.s_bWin);
            if (CQuestResult.s_bWin && CMapMan.Instance.GetVictoryType() == eVICTORY_TYPE.PERFECT)
              CQuestResult.s_bPerfect = true;
            else
              CQuestResult.s_bPerfect = false;
            CQuestResult.s_iBP = CCLConnect.Instance.BattleDataMan.GetBattleData(CCLConnect.Listener.JoinPartyID).BattlePoint.GetTotalPoint();
            if (bWin)
              CQuestMan.Instance.OnWinBattle();
            else
              CQuestMan.Instance.OnLoseBattle();
          }
          ConsoleInput.AddText(string.Format("playresulteffect time:{0}", (object) CFixTime.AbsTime));
          if (bWin)
          {
            bool bPerfect = false;
            if (this.GetVictoryType() == eVICTORY_TYPE.PERFECT)
              bPerfect = true;
            CRenderManager.Telop.PlayResultEffect(bWin, true, bPerfect);
          }
          else
          {
            CRenderManager.Telop.PlayResultEffect(bWin, true, false);
          }
        }
        // The result effect is shown for four seconds and then turned off.
        yield return (object) new WaitForSeconds(4);
        CRenderManager.Telop.PlayResultEffect(bWin, false, false);
      }
      this.m_bShutdownGame = true;
    }

    /// <summary>
    /// Stops the BGM and sets the shutdown flag after two seconds, without a result effect.
    /// </summary>
    private IEnumerator Co_EndNetworkError()
    {
      CSoundMan.Stop(this.m_cBGMPlayback, false);
      yield return (object) new WaitForSeconds(2f);
      this.m_bShutdownGame = true;
    }

    private void OnCompleteCutScene()
    {
    }

    /// <summary>
    /// Turns stamp input off until ResetStamp; the timer in UpdateStamp keeps running.
    /// </summary>
    public void InitStamp()
    {
      this.m_bUseStamp = false;
    }

    /// <summary>
    /// Enables stamps with the timer at IntervalTime, so the first stamp is allowed at once, and
    /// loads the three icons from CDebugParam.
    /// </summary>
    public void ResetStamp()
    {
      this.m_bUseStamp = true;
      this.m_bDispStamp = false;
      this.m_fStampTime = (double) CGameParam.Instance.Stamp.IntervalTime;
      this.m_eStampName[0] = CDebugParam.Instance.DummyStamp1;
      this.m_eStampName[1] = CDebugParam.Instance.DummyStamp2;
      this.m_eStampName[2] = CDebugParam.Instance.DummyStamp3;
      CRenderManager.Stamp.SetNGUIStampIcon(this.m_eStampName);
    }

    /// <summary>
    /// The timer grows by frame time even while stamps are disabled. Holding the stamp action
    /// longer than AppearTime opens the selector at the cursor and locks the camera; before the
    /// interval has passed a caution is shown instead, again on each frame while held.
    /// </summary>
    public void UpdateStamp()
    {
      this.m_fStampTime += 1.0 * (double) Time.deltaTime;
      if (!this.m_bUseStamp)
        return;
      if (!this.m_bDispStamp && (CInputMan.Instance.IsPushing((int)CInputMan.EAct.Stamp) && CInputMan.Instance.PushContinueTime() > (double) CGameParam.Instance.Stamp.AppearTime))
      {
        if (this.m_fStampTime < (double) CGameParam.Instance.Stamp.IntervalTime)
        {
          CRenderManager.SetCautionMessage(TextManager.Instance.GetText(eTEXT.NOTE, 7));
        }
        else
        {
          this.m_vStampPos = new Vector3d(CInputMan.Instance.CursorPosition());
          CRenderManager.Stamp.OnRenderStampSelect((Vector2) Vector3d.ToF(this.m_vStampPos));
          this.SetCameraMoveFlagStamp(false);
          this.m_bDispStamp = true;
        }
      }
      // On release the selector closes and the camera is freed. OffRenderStampSelect returns a
      // 1-based choice, so 0 or less means no stamp, and choice 2 selects m_eStampName[1].
      if (!this.m_bDispStamp || !CInputMan.Instance.IsJustUnPush((int)CInputMan.EAct.Stamp))
        return;
      this.m_bDispStamp = false;
      this.SetCameraMoveFlagStamp(true);
      int iStampIndex = CRenderManager.Stamp.OffRenderStampSelect() - 1;
      if (iStampIndex < 0)
        return;
      // The stamp is placed, sent, counted and its timer reset only where a ray from the saved
      // screen point hits a collider; a miss leaves the timer unchanged, so another stamp is
      // allowed at once.
      Ray ray = Camera.main.ScreenPointToRay(Vector3d.ToF(this.m_vStampPos));
      RaycastHit hitInfo = new RaycastHit();
      if (!Physics.Raycast(ray, out hitInfo))
        return;
      CRenderManager.Stamp.CreateStampObject(this.m_eStampName[iStampIndex], hitInfo.point);
      CCLConnect.Listener.RequestStamp((int) this.m_eStampName[iStampIndex], hitInfo.point.x, hitInfo.point.y, hitInfo.point.z);
      this.AddPlayerData(eREFER_CATEGORY.COUNT_USE_STAMP, (int) this.m_eStampName[iStampIndex], 1);
      this.m_fStampTime = 0.0;
    }

    public void InitEmotion()
    {
      this.m_bUseEmotion = false;
    }

    /// <summary>
    /// Enables emotions with the timer at IntervalTime, so the first one is allowed at once. When
    /// the profile's Emotion1 is above 1, its three emotions fill slots 0-2 and slot 3 becomes OK;
    /// otherwise the current list is kept.
    /// </summary>
    public void ResetEmotion()
    {
      this.m_bUseEmotion = true;
      this.m_fEmotionTime = (double) CGameParam.Instance.Emotion.IntervalTime;
      CProfileDetail cProfileDetail = new CProfileDetail();
      cProfileDetail.SetPacket(CCLConnect.Listener.PlayerData);
      if (cProfileDetail.Emotion1 > 1)
      {
        this.m_eEmotionName[0] = (eEMOTION) cProfileDetail.Emotion1;
        this.m_eEmotionName[1] = (eEMOTION) cProfileDetail.Emotion2;
        this.m_eEmotionName[2] = (eEMOTION) cProfileDetail.Emotion3;
        this.m_eEmotionName[3] = eEMOTION.OK;
      }
      CRenderManager.SetEmotionIconList(this.m_eEmotionName);
    }

    /// <summary>
    /// Emotions turn on in the first frame a local player exists and are sent only while that
    /// player has fighting units. CheckEmotionButtonPush gives the slot pushed, or a negative value
    /// for none; a push before IntervalTime shows a caution and sends nothing.
    /// </summary>
    public void UpdateEmotion()
    {
      this.m_fEmotionTime += 1.0 * (double) Time.deltaTime;
      if (!this.m_bUseEmotion && (UnityEngine.Object) CPartyAgent.GetLocalPlayer() != (UnityEngine.Object) null)
        this.ResetEmotion();
      if (!this.m_bUseEmotion || (UnityEngine.Object) CPartyAgent.GetLocalPlayer() == (UnityEngine.Object) null || CPartyAgent.GetLocalPlayer().GetFightingUnits(false) == 0)
        return;
      this.m_iEmotionNo = CRenderManager.CheckEmotionButtonPush();
      if (this.m_iEmotionNo < 0)
        return;
      if (this.m_fEmotionTime < (double) CGameParam.Instance.Emotion.IntervalTime)
      {
        CRenderManager.SetCautionMessage(TextManager.Instance.GetText(eTEXT.NOTE, 11));
      }
      else
      {
        CRenderManager.FieldObject.CreateEmotionIcon(CPartyAgent.GetLocalPlayer().m_iPartyID, this.m_eEmotionName[this.m_iEmotionNo], true);
        CCLConnect.Listener.RequestEmotion((int) this.m_eEmotionName[this.m_iEmotionNo]);
        this.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 85, 1);
        this.m_fEmotionTime = 0.0;
      }
    }

    /// <summary>
    /// Rebuilt from scratch on each call. Only colliders with at least one CTopographicEffect on
    /// their object or its children get an entry, and GetComponentsInChildren runs without
    /// includeInactive, so inactive objects are not searched.
    /// </summary>
    public void ResetTopographic()
    {
      this.m_dtTopograph = new Dictionary<Collider, CTopographicEffect[]>();
      Collider[] pcColliders = CMenuMan.Instance.Collision.GetComponentsInChildren<Collider>();
      for (int index = 0; index < pcColliders.Length; ++index)
      {
        CTopographicEffect[] pcEffects = pcColliders[index].gameObject.GetComponentsInChildren<CTopographicEffect>();
        if (pcEffects.Length > 0)
          this.m_dtTopograph[pcColliders[index]] = pcEffects;
      }
    }

    public enum eNOWBGM
    {
      NOT_PLAY,
      PLAY_DEFAULT,
      PLAY_CHECKMATE,
      PLAY_PINCH,
    }
  }
}
