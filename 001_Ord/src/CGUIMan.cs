/*
 * Drives the battle HUD's four unit stones, plus the camera and alert telops, for the local
 * player. NGUI callbacks on each stone feed tap, press and release events into a CTapMan.
 * Co_SlotMain turns those events into selection changes and request bits on the COneUnit slots.
 * One Co_UnitSlot coroutine per seat consumes those bits to summon, fire skills or self-defeat,
 * and plays the death and reload animations. Update restarts the coroutines when the local player
 * changes and pushes per-stone data, cost, timer and skill range to CRenderManager, while
 * FixedUpdate sets the telops and Co_ChaseCamera moves the camera.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using Ord;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Component;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.Battle;
using Ord.Client.Render;
using Ord.Client.Sound;

/// <summary>
/// Singleton HUD component that owns the four seat slots and the coroutines that run them.
/// </summary>
public class CGUIMan : CFixBehaviour
{
	/// <summary>
	/// States of the Co_SlotMain selection machine; STATE_MAX is a count and has no name in
	/// m_sSlotStates.
	/// </summary>
	public enum eSlotStat
	{
		UNKNOWN = 0,
		WAIT,
		SELECT_EMPTY,
		SELECT_UNIT,
		STATE_MAX
	};
	/// <summary>
	/// Debug names indexed by (int)eSlotStat, so the entries must stay in the enum's order.
	/// </summary>
	public readonly string[] m_sSlotStates =
	{
		"UNKNOWN", "WAIT", "SELECT_EMPTY", "SELECT_UNIT"
	};
	
	/// <summary>
	/// Flags packed into COneUnit.m_uiStateBit; each is a distinct bit, so several can be set at
	/// once, e.g. SORTIE|SELECTED_UNIT is 12.
	/// </summary>
	public enum eUIStat
	{
		ENABLE		      = 1 << 0,
		EMPTY			  = 1 << 1,
		SORTIE			  = 1 << 2,
		SELECTED_UNIT	  = 1 << 3,
		
		NOTENOUGH		  = 1 << 4,
		REQUESTSKILL	  = 1 << 5,
		REQUESTSUMMON	  = 1 << 6,
		REQUESTSELFDEFEAT = 1 << 7,
		DEAD			  = 1 << 8,
	};
	
	/// <summary>
	/// Assigned in Awake; COneUnit and the coroutines reach this component through Instance.
	/// </summary>
	static CGUIMan s_instance;
	public static CGUIMan Instance { get { return s_instance; } }
	
	/// <summary>
	/// Queue of stone and fall-through input events, filled by the OnClick/OnPress/OnRelease
	/// handlers and read by Co_SlotMain and Update.
	/// </summary>
	public CTapMan  m_cTapMan;
	eSlotStat m_eSlotStat;
	/// <summary>
	/// Index of the selected seat, or -1 for none; set through ChangeCurUnit.
	/// </summary>
	int	m_iCurUnit;
	
	/// <summary>
	/// Seat being long-pressed for self-defeat, or -1 when none; m_fPressingUnitTime counts the
	/// seconds since that press began and is read by COneUnit.Update.
	/// </summary>
	int m_iNowPressingUnit;
	float m_fPressingUnitTime;
	
	/// <summary>
	/// Four slots indexed by seat, rebuilt by ResetData.
	/// </summary>
	public COneUnit[] m_pUnitSlotTbl;
	public int m_iUnitNum;
	
	/// <summary>
	/// The local player the coroutines were started for, and the refresh count seen last; Update
	/// calls ResetAll when either differs from CPartyAgent.
	/// </summary>
	public CPartyAgent	m_pLocalPlayer;
	public int			m_iFlushCount;
	/// <summary>
	/// True while the low-HP blood telop is on; it suppresses the pinch telop in FixedUpdate.
	/// </summary>
	bool	m_bBloodEffect;
	
//	 カメラ追尾フラグ
	bool	m_bCameraFollowMode;
	
	/// <summary>
	/// Breaks Co_ChaseCamera out of its follow loops when set; camera mode 3 clears it on every
	/// pass.
	/// </summary>
	bool	m_bCameraFollowForceQuit;
	public bool CameraFollowForceQuit
	{
		get { return m_bCameraFollowForceQuit; }
		set { m_bCameraFollowForceQuit = value; }
	}
	
	/// <summary>
	/// Layout positions of the four stones, captured in Awake; the wiggle offset is added to these
	/// every frame.
	/// </summary>
	public Vector3[] m_pvStoneInitialPos = new Vector3[4];
	/// <summary>
	/// Optional debug labels, created in OnEnable only when the matching debug flags are on.
	/// </summary>
	public CTextMarker[] m_pcStoneMarker;
	CTextMarker[] m_pcUseMarker;

	/// <summary>
	/// Shared by all four slots' debug text; setting Length to 0 before each build reuses its
	/// buffer.
	/// </summary>
	private static StringBuilder s_Info = new StringBuilder(1024);

	/// <summary>
	/// Per-seat view state: the stone GameObject, the unit shown on it, request and status bits,
	/// and a wiggle offset. Co_SlotMain and the long-press code set request bits, Co_UnitSlot
	/// clears them as it acts, and Update pushes the result to CRenderManager.
	/// </summary>
	public class COneUnit : System.IDisposable
	{
		public int m_iSeat;
		public CUnitBase m_pUnit;
		public uint m_uiStateBit;
		
		string m_sObjName;
		public GameObject m_oGameObject;
		CWiggle m_cWiggle;
		
		// デバッグ用
		public Vector3 m_vDebugTextPos;
		public CTextMarker m_cStoneMarker;
		public UIEventTrigger m_cEventTrigger;
		public float m_fPerformTime;
		
		/// <summary>
		/// Binds the slot to the stone named from seat plus one, so seat 0 finds UI_UnitStone01,
		/// and blanks its rendered data. Handlers are bound by method name (OnClickUnit00 for seat
		/// 0), and only when the stone has no UIEventTrigger yet. Renaming those handlers therefore
		/// breaks input without an error, and a stone that already has a trigger keeps its earlier
		/// bindings.
		/// </summary>
		public void Init(int iSeat)
		{
			m_iSeat = iSeat;
			
			m_sObjName = string.Format("UI_UnitStone{0:00}", m_iSeat + 1);
			m_oGameObject = CGUIMan.Instance.transform.FindChild("Anchor_Bottom/UI_UnitSlot/" + m_sObjName).gameObject;
			Vector3 vInitialPos  = m_oGameObject.GetComponent<Transform>().localPosition;
			
			// The debug label sits 150 units below the stone's layout position.
			m_vDebugTextPos = vInitialPos + new Vector3(0, -150, 0);
			
			m_cWiggle = new CWiggle();
			
			m_uiStateBit = 0;
			m_fPerformTime = 0;
			if (m_cEventTrigger == null) {
				m_cEventTrigger = m_oGameObject.GetComponent<UIEventTrigger>();
				if (m_cEventTrigger == null) {
					m_cEventTrigger = m_oGameObject.AddComponent<UIEventTrigger>();
					EventDelegate.Add(m_cEventTrigger.onClick, new EventDelegate(CGUIMan.Instance, string.Format("OnClickUnit{0:00}", m_iSeat)));
					EventDelegate.Add(m_cEventTrigger.onPress, new EventDelegate(CGUIMan.Instance, string.Format("OnPressUnit{0:00}", m_iSeat)));
					EventDelegate.Add(m_cEventTrigger.onRelease, new EventDelegate(CGUIMan.Instance, string.Format("OnReleaseUnit{0:00}", m_iSeat)));
				}
				// A trigger collider on the raycast UI layer lets NGUI hit-test the stone.
				BoxCollider cCollider = m_oGameObject.GetComponent<BoxCollider>();
				if (cCollider) {
					cCollider.isTrigger = true;
				}
				m_oGameObject.layer = (int)CDef.eLAYER.RAYMASK_UI;
			}
			
			m_cStoneMarker = null;
			
			CRenderManager.UpdateUnitStoneData(m_iSeat, eUNIT_TYPE.NONE, eRARITY.INIT,
											   0, 0,
											   string.Empty, 0, 0, 0, 0,
											   false, false, false, false, false, 10.90f, string.Empty);
		}
		
		/// <summary>
		/// Drops references only; the stone GameObject stays in the scene.
		/// </summary>
		public void Dispose()
		{
			m_cStoneMarker = null;
			if (m_oGameObject != null) {
				m_oGameObject = null;
			}
			System.GC.SuppressFinalize (this);
		}
		
		public void Reset()
		{
		}
		
		/// <summary>
		/// Returns false for every slot, so the selection helpers treat any selected seat as
		/// occupied.
		/// </summary>
		public bool IsEmpty()
		{
			return false;
		}
		
		/// <summary>
		/// True for one second after a touch skill is requested, because Co_UnitSlot sets
		/// m_fPerformTime to Time.time + 1; Update hides the skill range during that window.
		/// </summary>
		public bool IsPerform() {
			if (m_fPerformTime > Time.time) {
				return true;
			}
			return false;
		}
		
		public void BitSet(CGUIMan.eUIStat bits) {
			m_uiStateBit |= (uint)bits;
		}
		public void BitClr(CGUIMan.eUIStat bits) {
			m_uiStateBit &= ~(uint)bits;
		}
		public void BitRev(CGUIMan.eUIStat bits) {
			m_uiStateBit ^= (uint)bits;
		}
		public bool BitChk(CGUIMan.eUIStat bits) {
			if ((m_uiStateBit & (uint)bits) != 0) {
				return true;
			}
			return false;
		}
		/// <summary>
		/// True when the state holds no bits outside the given mask, which is not the same as all
		/// mask bits being set. State SORTIE with mask SORTIE|ENABLE gives true, and state
		/// SORTIE|DEAD with mask SORTIE gives false. An empty state always gives true.
		/// </summary>
		public bool BitAll(CGUIMan.eUIStat bits) {
			return ((m_uiStateBit & (uint)bits) == m_uiStateBit ? true : false);
		}
		
		/// <summary>
		/// Picks magnitudes in the given ranges and flips each axis sign with even odds, so the
		/// kick can go in any diagonal direction.
		/// </summary>
		public virtual void AddWiggle(float xmin, float xmax, float ymin, float ymax) {
			float fx = Random.Range(xmin, xmax);
			float fy = Random.Range(ymin, ymax);
			if (Random.value < 0.5f) fx = -fx;
			if (Random.value < 0.5f) fy = -fy;
			m_cWiggle.AddMagnitude(new Vector3(fx, fy, 0f));
		}
		
		/// <summary>
		/// Called from CGUIMan.Update each frame. Places the stone at its layout point plus the
		/// decaying wiggle. Then sends either blank data (no unit) or the unit's HP, skill, cost
		/// and status to CRenderManager, and drives the long-press self-defeat gauge.
		/// </summary>
		public virtual void Update() {
			m_cWiggle.Update();
			m_oGameObject.GetComponent<Transform>().localPosition = CGUIMan.Instance.m_pvStoneInitialPos[m_iSeat] + m_cWiggle.GetMagnitude();
			
			// The debug label is picked up lazily, once the flag is on and fixed time has started.
			if (CDebugParam.Instance.DispUnitStoneInfo && m_cStoneMarker == null && CFixTime.AbsTime > 0)
			{
				if (CGUIMan.Instance.m_pcStoneMarker != null)
				{
					m_cStoneMarker = CGUIMan.Instance.m_pcStoneMarker[m_iSeat];
				}
			}
			
			if (m_pUnit == null) {
				CRenderManager.UpdateUnitStoneData(m_iSeat, eUNIT_TYPE.NONE, eRARITY.INIT,
												   0, 0,
												   string.Empty, 0, 0, 0, 0,
												   false, false, false, false, false, 10.90f, string.Empty);
				
				if (m_cStoneMarker != null) {
					string sInfo = "NoDisp";
					m_cStoneMarker.ChangePosition2D(m_vDebugTextPos);
					m_cStoneMarker.ChangeLabel(sInfo, 0.7f);
				}
			} else {
				// The skill reads as usable only when no skill request is already pending.
				bool bSkillEnable = false;
				if (!m_pUnit.IsSkillRequestNow())
				{
					bSkillEnable = m_pUnit.IsSkillAvailable();
				}
				// Seconds of charge left: a charge time of 20 at 25% full gives 20 × 0.75 = 15;
				// the result is clamped to 0..99 for display.
				float fSkillTime = (float)(m_pUnit.GetSkillChargeTime() * (1.0 - m_pUnit.GetSkillPercent()));
				fSkillTime = Mathf.Clamp(fSkillTime, 0, 99);
				
				CRenderManager.UpdateUnitStoneData(m_iSeat, (eUNIT_TYPE)m_pUnit.m_cUnitMasterData.Type, (eRARITY)m_pUnit.m_cUnitMasterData.Rarity,
												   (float)m_pUnit.GetHPPercent(), (float)m_pUnit.GetSkillPercent(),
												   m_pUnit.m_cUnitSkinData.Id_card, m_pUnit.m_cUnitMasterData.Cost,
												   (int)m_pUnit.GetHP(), (int)m_pUnit.GetStrength(), m_pUnit.m_cUnitData.Level,
												   bSkillEnable,
												   BitChk(eUIStat.SELECTED_UNIT),
												   m_pUnit.IsSummoned(),
												   (m_pUnit.IsSummonReady(false) && !m_pUnit.IsSummonRequestNow()) ? true : false,
												   true, fSkillTime, TextManager.Instance.GetText(eTEXT.SKILL_NAME, m_pUnit.CurSkillSet.m_iID)
												   );
				
				// 状態異常表示
				for (int i = 2; i < 29; i++)
				{
					// Status icons for condition indices 2 through 28 are added only while the
					// unit is fighting; the damage-over-time icon is skipped while
					// SEAL_NORMAL_ATTACK applies.
					if (i == (int)eCONDITION_ICON.DAMAGE_OVER_TIME_ICON_CONDITION)
					{
						if (m_pUnit.m_cSkillTotal.GetConditionFactor(eCONDITION_ICON.SEAL_NORMAL_ATTACK) > 0)
						{
							// 自爆アクションの時は表示しない
							continue;
						}
					}
					
					if (m_pUnit.IsFighting() && m_pUnit.m_cSkillTotal.GetConditionFactor((eCONDITION_ICON)i) > 0)
					{
						CRenderManager.AddStoneAbnormalStatus(m_iSeat, (eCONDITION_ICON)i);
					}
				}
				
				if (m_cStoneMarker != null) {
					m_cStoneMarker.ChangePosition2D(m_vDebugTextPos);
					
					// Builds a multi-line status dump: names, the skill with its id and percent,
					// the level, every set UI bit, then the unit and input states for this seat.
					s_Info.Length = 0;
					s_Info.Append(m_pUnit.m_cUnitSkinData.Unit_name + "\n" + m_pUnit.m_cUnitSkinData.Id_card + "\n");
					s_Info.Append(TextManager.Instance.GetText(eTEXT.SKILL_NAME, m_pUnit.CurSkillSet.m_iID) + string.Format("({0}:{1:0.0})", m_pUnit.CurSkillSet.m_iID, m_pUnit.GetSkillPercent()) + "\n");
					s_Info.Append(string.Format("レベル {0}\n", m_pUnit.m_cUnitData.Level));
					if (BitChk(eUIStat.ENABLE)) {
						s_Info.Append("ENABLE\n");
					}
					if (BitChk(eUIStat.EMPTY)) {
						s_Info.Append("EMPTY\n");
					}
					if (BitChk(eUIStat.SORTIE)) {
						s_Info.Append("SORTIE\n");
					}
					if (BitChk(eUIStat.SELECTED_UNIT)) {
						s_Info.Append("SELECTED_UNIT\n");
					}
					if (BitChk(eUIStat.NOTENOUGH)) {
						s_Info.Append("NOTENOUGH\n");
					}
					if (BitChk(eUIStat.REQUESTSKILL)) {
						s_Info.Append("REQUESTSKILL\n");
					}
					if (BitChk(eUIStat.REQUESTSUMMON)) {
						s_Info.Append("REQUESTSUMMON\n");
					}
					if (BitChk(eUIStat.REQUESTSELFDEFEAT)) {
						s_Info.Append("REQUESTSELFDEFEAT\n");
					}
					if (m_pUnit.IsAlive()) {
						s_Info.Append("ALIVE\n");
					} else {
						s_Info.Append("DEAD\n");
					}
					if (m_pUnit.IsSummoned()) {
						s_Info.Append("SUMMONED\n");
					} else {
						s_Info.Append("NOSUMMON\n");
					}
					if (m_pUnit.IsSummonReady(false)) {
						s_Info.Append("SUMMONREADY\n");
					}
					if (m_pUnit.IsSummonRequestNow()) {
						s_Info.Append("SUMMONWAIT\n");
					}
					if (m_pUnit.IsSkillRequestNow()) {
						s_Info.Append("SKILLWAIT\n");
					}
					if (m_pUnit.IsEnoughCost()) {
						s_Info.Append("ENOUGHCOST\n");
					}
					
					if (CGUIMan.Instance.m_iNowPressingUnit == m_iSeat) {
						s_Info.Append(string.Format("PRESSING {0:0.00}\n", CGUIMan.Instance.m_fPressingUnitTime));
					}
					if (CGUIMan.Instance.m_cTapMan.GetTrig(eTapKind.TAP_UNIT) && CGUIMan.Instance.m_cTapMan.GetLastTrigNo(eTapKind.TAP_UNIT) == m_iSeat) {
						s_Info.Append("TAP\n");
					}
					if (CGUIMan.Instance.m_cTapMan.GetTrig(eTapKind.PRESS_UNIT) && CGUIMan.Instance.m_cTapMan.GetLastTrigNo(eTapKind.PRESS_UNIT) == m_iSeat) {
						s_Info.Append("PRESS\n");
					}
					if (CGUIMan.Instance.m_cTapMan.GetTrig(eTapKind.RELEASE_UNIT) && CGUIMan.Instance.m_cTapMan.GetLastTrigNo(eTapKind.RELEASE_UNIT) == m_iSeat) {
						s_Info.Append("RELEASE\n");
					}
					m_cStoneMarker.ChangeLabel(s_Info.ToString(), 0.7f);
				}

				// Self-defeat: once the seat has been held past SelfDefeatCountStart with no
				// request pending, a gauge counts down. Reaching zero, or a fast enough swipe,
				// sets REQUESTSELFDEFEAT for Co_UnitSlot and ends the press.
				if (CGameParam.Instance.Unit.UseSelfDefeat) {
					if (!BitChk (eUIStat.REQUESTSELFDEFEAT)
						&& CGUIMan.Instance.m_iNowPressingUnit == m_iSeat
						&& CGUIMan.Instance.m_fPressingUnitTime > CGameParam.Instance.Unit.SelfDefeatCountStart) {

						bool bSelfDefeatable = m_pUnit.CanSelfDefeat ();
						if (!bSelfDefeatable) {
							// Ending the press here shows the caution message once instead of on
							// every frame.
							CGUIMan.Instance.m_iNowPressingUnit = -1;
							CGUIMan.Instance.m_fPressingUnitTime = 0;
					
							CRenderManager.SetCautionMessage (Ord.Common.TextManager.Instance.GetText (eTEXT.NOTE, 10));
						} else {
							// Maps held time from [start, start + CountTime] onto [1, 0]. With
							// start 1 and CountTime 2, holding for 2 s gives 0.5 and holding for 3
							// s or more gives 0.
							float fSD = (float)CMath.RemapValClamped (CGUIMan.Instance.m_fPressingUnitTime, CGameParam.Instance.Unit.SelfDefeatCountStart, CGameParam.Instance.Unit.SelfDefeatCountStart + CGameParam.Instance.Unit.SelfDefeatCountTime, 1, 0);
						
							bool bSwipeDefeat = false;
							int fingerIndex;
							Vector2 fingerPos;
							FingerGestures.SwipeDirection swipeDirection;
							float speed;
							if (CInputMan.Instance.IsSwipe (out fingerIndex, out fingerPos, out swipeDirection, out speed)) {
								// Swipe speed is multiplied by frame time times 30 before
								// comparison with SelfDefeatSwipeSpeed, and counts only when swipe
								// self-defeat is enabled.
								if (CGameParam.Instance.Unit.SelfDefeatSwipeEnable && speed * Time.deltaTime * 30 > CGameParam.Instance.Unit.SelfDefeatSwipeSpeed) {
									bSwipeDefeat = true;
								}
							}
						
							if (fSD <= 0 || bSwipeDefeat) {
								BitSet (eUIStat.REQUESTSELFDEFEAT);
								CGUIMan.Instance.m_iNowPressingUnit = -1;
								CGUIMan.Instance.m_fPressingUnitTime = 0;
							}
						
							CRenderManager.SetUnitStoneEscapeGuage (m_iSeat, fSD, true);
						}
					} else {
						// Hides the gauge whenever the hold condition fails.
						CRenderManager.SetUnitStoneEscapeGuage (m_iSeat, 0, false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the singleton first, because the loop finds the stones through Instance, then records
	/// each stone's layout position for the wiggle code.
	/// </summary>
	public override void Awake()
	{
		s_instance = this;
		
		m_cTapMan = new CTapMan();
		
		for (int i = 0; i < 4; ++i) {
			string sObjName = string.Format("UI_UnitStone{0:00}", i + 1);
			GameObject oGameObject = CGUIMan.Instance.transform.FindChild("Anchor_Bottom/UI_UnitSlot/" + sObjName).gameObject;
			m_pvStoneInitialPos[i] = oGameObject.GetComponent<Transform>().localPosition;
		}
	}
	
	/// <summary>
	/// Does nothing outside the boot section. Spawns four text markers under the 3D text root for
	/// each enabled debug flag, then builds fresh slots through ResetData.
	/// </summary>
	public override void OnEnable()
	{
		if (!CMenuMan.BootSection())
		{
			return;
		}

		base.OnEnable();
		if (CDebugParam.Instance.DispUnitStoneInfo)
		{
			m_pcStoneMarker = new CTextMarker[4];
			for (int i = 0; i < 4; i++)
			{
				m_pcStoneMarker[i] = CPrefabLoader.Instance.Spawn("TextMarker", Vector3.zero, Quaternion.identity, CMenuMan.Instance.TRootGUI3DText).GetComponentInChildren<CTextMarker>();
				m_pcStoneMarker[i].ChangeAlignment(NGUIText.Alignment.Automatic);
				m_pcStoneMarker[i].ChangeOverflow(UILabel.Overflow.ResizeFreely);
			}
		}
		
		if (CDebugParam.Instance.DispUnitUseInfo)
		{
			m_pcUseMarker = new CTextMarker[4];
			for (int i = 0; i < 4; i++)
			{
				m_pcUseMarker[i] = CPrefabLoader.Instance.Spawn("TextMarker", Vector3.zero, Quaternion.identity, CMenuMan.Instance.TRootGUI3DText).GetComponentInChildren<CTextMarker>();
				m_pcUseMarker[i].ChangeAlignment(NGUIText.Alignment.Automatic);
				m_pcUseMarker[i].ChangeOverflow(UILabel.Overflow.ResizeFreely);
			}
		}

		ResetData();
	}
	
	public void ResetRender()
	{
		m_bBloodEffect = false;
	}
	
	/// <summary>
	/// Clears input, press and selection state and recreates the four slots. Setting
	/// UICamera.fallThrough sends presses that hit no widget to OnPress here. m_pLocalPlayer is
	/// nulled, so the next Update that finds a local player calls ResetAll and restarts the
	/// coroutines.
	/// </summary>
	public void ResetData()
	{
		if (!CMenuMan.BootSection())
		{
			return;
		}
		m_cTapMan.Clear();
		m_eSlotStat = eSlotStat.UNKNOWN;
		m_iNowPressingUnit = -1;
		m_fPressingUnitTime = 0;
		
		m_pLocalPlayer = null;
		m_iFlushCount = 0;
		
		ResetRender();
		
		m_pUnitSlotTbl = new COneUnit[4];
		m_iUnitNum = 0;
		UICamera.fallThrough = gameObject;
		for (int i = 0; i < 4; ++i) {
			m_pUnitSlotTbl[i] = new COneUnit();
			m_pUnitSlotTbl[i].Init(i);
			m_iUnitNum++;
		}
	}
	
	/// <summary>
	/// Disposes each slot and detaches the fall-through target; skipped outside the boot section.
	/// </summary>
	public void ResetBattleEnd()
	{
		if (!CMenuMan.BootSection())
		{
			return;
		}
		// CPrefabLoaderにおまかせ
		for (int i = 0; i < 4; i++) {
			if (m_pUnitSlotTbl [i] == null) {
				continue;
			}
			m_pUnitSlotTbl [i].Dispose ();
		}
		UICamera.fallThrough = null;
	}
	
	public override void OnDisable()
	{
		if (!CMenuMan.BootSection())
		{
			return;
		}
		base.OnDisable();
		ResetBattleEnd();
	}
	
	/// <summary>
	/// Per-frame HUD pass: resync with the local player, update each stone, the cost gauge, the
	/// skill range, the timer and the debug text, then track long presses.
	/// </summary>
	public override void Update()
	{
		base.Update();

		// Rebuild when the player object changes, or when the same player's refresh count moves
		// on.
		if ((CPartyAgent.GetLocalPlayer() != m_pLocalPlayer) ||
			(CPartyAgent.GetLocalPlayer() != null && CPartyAgent.GetLocalPlayer().m_iRefleshCount != m_iFlushCount)) {
			ResetAll();
		}

		// Nothing below runs until a local player exists.
		if (m_pLocalPlayer == null) {
			return;
		}

		for (int i = 0; i < 4; ++i)
		{
			if (m_pUnitSlotTbl[i] == null) continue;
			m_pUnitSlotTbl[i].Update();
		}

		// コスト・パーセント談合も
		CRenderManager.UpdateCostData((int)m_pLocalPlayer.NowCost(), (float)m_pLocalPlayer.PerCostGauge());
		
		// The skill range is drawn only when all of these hold: the selected unit is sortied, its
		// gauge is full, the one-second window after a touch skill has passed, and the player is
		// not force-invisible. Otherwise the range render is switched off.
		if ((IsSelectedSortieUnit()) &&
			(m_pUnitSlotTbl[m_iCurUnit] != null) &&
			(m_pUnitSlotTbl[m_iCurUnit].m_pUnit.IsSkillGaugeFull()) &&
			(!m_pUnitSlotTbl[m_iCurUnit].IsPerform()) &&
			(!m_pLocalPlayer.IsForceInvisible()) &&
			true
			)
		{
			m_pUnitSlotTbl[m_iCurUnit].m_pUnit.DrawSkillRange();
		} else {
			CRenderManager.SetSkillRangeRender(false);
		}
		
		// スコアボード
		m_pLocalPlayer.SetScoreBoard(false);
		
		CDebugText.AddText(string.Format("slot:{0}", m_sSlotStates[(int)m_eSlotStat]));
		CDebugText.AddText(string.Format("curunit:{0}", m_iCurUnit));
		CDebugText.AddText(string.Format("press:{0} {1:0.00}", m_iNowPressingUnit, m_fPressingUnitTime));
		
		// Displayed timer: AbsTime scaled by 0.033333 is subtracted from the game length, and
		// adding 0.99 before the int cast rounds a fractional remainder up. For example, 180 -
		// 10.5 = 169.5 becomes 170.
		CRenderManager.UpdateGameParameter((int)((float)CMapMan.Instance.OneGameTime() - CFixTime.AbsTime * 0.033333f + 0.99f));
		
		// 長押しチェック
		if (Instance.m_cTapMan.IsTrig(eTapKind.PRESS_UNIT)) {
			// A press starts a long-press only on a living, summoned unit; any other press clears
			// it. Either way the hold timer restarts from zero.
			int iIdx = Instance.m_cTapMan.GetLastTrigNo(eTapKind.PRESS_UNIT);
			
			CUnitBase pUnit = Instance.m_pLocalPlayer.m_pUnits[iIdx];
			if ((pUnit != null) && pUnit.IsAlive() && pUnit.IsSummoned())
			{
				m_iNowPressingUnit = iIdx;
			} else {
				m_iNowPressingUnit = -1;
			}
			m_fPressingUnitTime = 0;
		}
		
		if (Instance.m_cTapMan.IsTrig(eTapKind.RELEASE_UNIT)) {
			m_iNowPressingUnit = -1;
			m_fPressingUnitTime = 0;
		}
		
		// While a seat is held, hold time accumulates and battle camera movement is switched off;
		// it is switched back on once no seat is held.
		if (m_iNowPressingUnit >= 0) {
			m_fPressingUnitTime += Time.deltaTime;
			CMapMan.Instance.SetCameraMoveFlagBattle(false);
		} else {
			CMapMan.Instance.SetCameraMoveFlagBattle(true);
		}
	}
	
	/// <summary>
	/// Returns early when IsStayFixedUpdate is true or there is no local player; otherwise sets
	/// each telop flag from party state.
	/// </summary>
	public override void FixedUpdate()
	{
		if (IsStayFixedUpdate()) {
			return;
		}

		base.FixedUpdate();
		if (m_pLocalPlayer == null) {
			return;
		}
	
		// 出撃中のユニットが一体で、そのユニットのHPが半分以下ならば
		if (m_pLocalPlayer.GetFightingUnits(true) == 1 &&
			m_pLocalPlayer.GetFightingUnitOne().GetHPPercent() < 0.5) {
			// The blood telop needs exactly one fighting unit below half HP; a single fighter at
			// HP 0.4 turns it on.
			if (!m_bBloodEffect) {
				m_bBloodEffect = true;
			}
			CRenderManager.Telop.BloodEffect = true;
		} else {
			// 戻す処理（戻すタイミングはアニメーション中にってことらしい）
			CRenderManager.Telop.BloodEffect = false;
			m_bBloodEffect = false;
		}
		
		// 集中攻撃されている or 瀕死なら
		if (!m_bBloodEffect && m_pLocalPlayer.GetFightingUnits(false) > 0 &&
			(
				(CGameParam.Instance.Party.AlertConcentratedAttack && m_pLocalPlayer.GetTargetingNum() >= 3) ||
				(CGameParam.Instance.Party.AlertSeriousInjury && m_pLocalPlayer.IsSeriousInjury())
			)
			)
		{
			// The pinch telop is on only while the blood telop is off and some unit is fighting.
			// It also needs either three or more enemies targeting the player or a serious injury,
			// each check gated by its CGameParam flag.
			CRenderManager.Telop.PinchEffect = true;
		} else {
			CRenderManager.Telop.PinchEffect = false;
		}

		// 攻撃エフェクト
		if (m_pLocalPlayer.IsAttackingNow()) {
			CRenderManager.Telop.AttackingTelop = true;
			CRenderManager.Telop.AttackEffect   = true;
		} else {
			CRenderManager.Telop.AttackingTelop = false;
			CRenderManager.Telop.AttackEffect   = false;
		}

		// 敵陣警告
		if (CObjPortal.GetPortal(CDef.OPPOSITETEAM[(int)m_pLocalPlayer.m_eTeam]).IsDisplay() && m_pLocalPlayer.IsInEnemyTerritory()) {
			// The warning needs both the opposing team's portal to be displayed and the player to
			// be inside enemy territory.
			CRenderManager.Telop.WarningTelop = true;
		} else {
			CRenderManager.Telop.WarningTelop = false;
		}
	}

	/// <summary>
	/// Adopts the current local player. With no player, stops the coroutines, hides the portal
	/// effect and increments m_iFlushCount. For the same player only the refresh count is synced; a
	/// new player restarts every coroutine.
	/// </summary>
	void ResetAll()
	{
		bool bNew = false;
		if (m_pLocalPlayer != CPartyAgent.GetLocalPlayer()) {
			bNew = true;
		}
		m_pLocalPlayer = CPartyAgent.GetLocalPlayer();
		
		if (m_pLocalPlayer == null) {
			StopAllCoroutines();
			CRenderManager.SetPortalEffectRender(false);
			m_iFlushCount++;
			return;
		}
		m_iFlushCount = m_pLocalPlayer.m_iRefleshCount;

		if (bNew) {
			StopAllCoroutines();
			StartCoroutine(Co_SlotMain());
			StartCoroutine(Co_ChaseCamera());

			// StartCoroutine runs each coroutine up to its first yield, where it copies m_iUnitNum
			// as its seat. Incrementing after the starts therefore gives seats 0 to 3 in order.
			m_iUnitNum = 0;
			for (int i = 0; i < 4; ++i) {
				StartCoroutine(Co_UnitSlot());
				if (m_pcUseMarker != null) {
					StartCoroutine(Co_UnitUseInfo());
				}
				++m_iUnitNum;
			}
		}
	}

	/// <summary>
	/// Each selection helper checks m_iCurUnit against -1 before indexing the table.
	/// </summary>
	bool IsSelectedEmptyUnit()
	{
		if (m_iCurUnit < 0) {
			return false;
		}

		if (m_pUnitSlotTbl [m_iCurUnit] == null) {
			return false;
		}

		if (m_iCurUnit >= 0 && m_pUnitSlotTbl[m_iCurUnit].IsEmpty()) {
			return true;
		}
		return false;
	}

	
	bool IsSelectedNotEmptyUnit()
	{
		if (m_iCurUnit < 0) {
			return false;
		}

		if (m_pUnitSlotTbl [m_iCurUnit] == null) {
			return false;
		}

		if (m_iCurUnit >= 0 && !m_pUnitSlotTbl[m_iCurUnit].IsEmpty()) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True when the selected slot holds SORTIE, which Co_UnitSlot sets after a summon and clears
	/// after death.
	/// </summary>
	bool IsSelectedSortieUnit()
	{
		if (!IsSelectedNotEmptyUnit()) {
			return false;
		}

		if (m_pUnitSlotTbl [m_iCurUnit] == null) {
			return false;
		}

		if (m_pUnitSlotTbl[m_iCurUnit].BitChk(eUIStat.SORTIE)) {
			return true;
		}
		return false;
	}

	public CUnitBase SelectedSortieUnit()
	{
		if (!IsSelectedSortieUnit()) {
			return null;
		}
		return m_pUnitSlotTbl [m_iCurUnit].m_pUnit;
	}

	public int GetCurUnit()
	{
		return m_iCurUnit;
	}
	
	/// <summary>
	/// Moves the selection and refreshes the skill window. The SKILL_INFO text is formatted with
	/// Ef1_max, Ef2_max and their sum as arguments 0, 1 and 2. Passing -1, or choosing a seat
	/// without a unit, clears the window; the selection voice plays only for summoned units.
	/// </summary>
	public void ChangeCurUnit(int iCur)
	{
		bool bEmpty = true;
		m_iCurUnit = iCur;
		if(IsSelectedNotEmptyUnit())
		{
			CUnitBase pUnit = CGUIMan.Instance.m_pLocalPlayer.m_pUnits[m_iCurUnit];
			if(pUnit != null)
			{
				string sText = TextManager.Instance.GetText(eTEXT.SKILL_NAME, pUnit.CurSkillMD.ID);
				string sName = TextManager.Instance.GetText(eTEXT.ACTIVE_1, (int)pUnit.CurSkillMD.Effect_trigger);
				string sExplain = string.Format(TextManager.Instance.GetText(eTEXT.SKILL_INFO, pUnit.CurSkillMD.ID), 
					pUnit.CurSkillMD.Ef1_max, pUnit.CurSkillMD.Ef2_max, pUnit.CurSkillMD.Ef1_max + pUnit.CurSkillMD.Ef2_max);
				
				CRenderManager.UpdateSkillExplanationData(sText, sName, sExplain, pUnit.CurSkillMD.Skill_icon, true);
				CRenderManager.PlaySkillWindowAnimation();
				if (pUnit.IsSummoned())
				{
					pUnit.SayVoice(eVOICE_CONDITION.CHA_VOICE_SELECTED);
				}
				
				bEmpty = false;
			}
		}
		if(bEmpty)
		{
			CRenderManager.ClearSkillExplanationData();
		}
	}
	
	/// <summary>
	/// Per-seat NGUI handlers, bound by name in COneUnit.Init; a sealed seat drops the event before
	/// it reaches CTapMan.
	/// </summary>
	public void OnClickUnit00()
	{
		if (CPartyAgent.SealUnit0) {
			return;
		}
		m_cTapMan.MessageCallback(eTapKind.TAP_UNIT, 0);
	}
	
	public void OnClickUnit01()
	{
		if (CPartyAgent.SealUnit1) {
			return;
		}
		m_cTapMan.MessageCallback(eTapKind.TAP_UNIT, 1);
	}
	
	public void OnClickUnit02()
	{
		if (CPartyAgent.SealUnit2) {
			return;
		}
		m_cTapMan.MessageCallback(eTapKind.TAP_UNIT, 2);
	}
	
	public void OnClickUnit03()
	{
		if (CPartyAgent.SealUnit3) {
			return;
		}
		m_cTapMan.MessageCallback(eTapKind.TAP_UNIT, 3);
	}
	
	public void OnPressUnit00()
	{
		if (CPartyAgent.SealUnit0) {
			return;
		}
		m_cTapMan.MessageCallback(eTapKind.PRESS_UNIT, 0);
	}
	
	public void OnPressUnit01()
	{
		if (CPartyAgent.SealUnit1) {
			return;
		}
		m_cTapMan.MessageCallback(eTapKind.PRESS_UNIT, 1);
	}
	
	public void OnPressUnit02()
	{
		if (CPartyAgent.SealUnit2) {
			return;
		}
		m_cTapMan.MessageCallback(eTapKind.PRESS_UNIT, 2);
	}
	
	public void OnPressUnit03()
	{
		if (CPartyAgent.SealUnit3) {
			return;
		}
		m_cTapMan.MessageCallback(eTapKind.PRESS_UNIT, 3);
	}
	
	public void OnReleaseUnit00()
	{
		if (CPartyAgent.SealUnit0) {
			return;
		}
		m_cTapMan.MessageCallback(eTapKind.RELEASE_UNIT, 0);
	}
	
	public void OnReleaseUnit01()
	{
		if (CPartyAgent.SealUnit1) {
			return;
		}
		m_cTapMan.MessageCallback(eTapKind.RELEASE_UNIT, 1);
	}
	
	public void OnReleaseUnit02()
	{
		if (CPartyAgent.SealUnit2) {
			return;
		}
		m_cTapMan.MessageCallback(eTapKind.RELEASE_UNIT, 2);
	}
	
	public void OnReleaseUnit03()
	{
		if (CPartyAgent.SealUnit3) {
			return;
		}
		m_cTapMan.MessageCallback(eTapKind.RELEASE_UNIT, 3);
	}
	
	/// <summary>
	/// Receives UICamera fall-through presses for touches that hit no widget, and posts
	/// CANCEL_PRESS or CANCEL_RELEASE, which Co_SlotMain uses to drop back to WAIT.
	/// </summary>
	public void OnPress(bool pressed)
	{
		CInputMan.Instance.OnPressFallThrough(pressed);
		if (pressed) {
			m_cTapMan.MessageCallback(eTapKind.CANCEL_PRESS, 0);
		} else {
			m_cTapMan.MessageCallback(eTapKind.CANCEL_RELEASE, 0);
		}
	}
	
	/// <summary>
	/// Selection state machine, one tick per frame. In WAIT or SELECT_UNIT a background press
	/// returns to WAIT. Tapping the selected seat again requests its skill if the unit is summoned,
	/// tapping another seat selects it, and an unsummoned unit gets REQUESTSUMMON. A seat change
	/// leaves the inner loop, switching to SELECT_UNIT if that unit is summoned.
	/// </summary>
	private IEnumerator Co_SlotMain()
	{
		CUnitBase pUnit = null;
		m_eSlotStat = eSlotStat.WAIT;
		ChangeCurUnit(-1);
		
		// During replay the stone colliders are disabled, so the stones take no taps.
		if (CCLConnect.Instance.IsReplaying()) {
			for (int i = 0; i < 4; i++) {
				if (m_pUnitSlotTbl[i] == null) {
					continue;
				}
				BoxCollider cCollider = m_pUnitSlotTbl[i].m_oGameObject.GetComponent<BoxCollider>();
				if (cCollider) {
					cCollider.enabled = false;
				}
			}
		}
		
		while (true) {
			switch (m_eSlotStat) {
				case eSlotStat.WAIT:
				case eSlotStat.SELECT_UNIT:
					while (true) {
						if (m_cTapMan.IsTrig(eTapKind.CANCEL_PRESS)) {
							m_eSlotStat = eSlotStat.WAIT;
							break;
						}
						if (m_cTapMan.IsTrig(eTapKind.TAP_UNIT)) {
							int iCurUnit = m_cTapMan.GetLastTrigNo(eTapKind.TAP_UNIT);
							bool bUnitChanged = false;
							// pUnit still holds the unit looked up on the previous tap, so the
							// repeat-tap skill check uses that unit.
							if (m_iCurUnit == iCurUnit) {
								if (pUnit != null && pUnit.IsSummoned() && m_pUnitSlotTbl[m_iCurUnit] != null) {
									m_pUnitSlotTbl[m_iCurUnit].BitSet(eUIStat.REQUESTSKILL);
								}
							} else {
								ChangeCurUnit(m_cTapMan.GetLastTrigNo(eTapKind.TAP_UNIT));
								bUnitChanged = true;
							}
							
							// Looked up again after the selection change; Co_UnitSlot consumes the
							// REQUESTSUMMON bit.
							pUnit = Instance.m_pLocalPlayer.m_pUnits[m_iCurUnit];
							if (pUnit != null && !pUnit.IsSummoned() && m_pUnitSlotTbl[m_iCurUnit] != null) {
								m_pUnitSlotTbl[m_iCurUnit].BitSet(eUIStat.REQUESTSUMMON);
							}
							
							if (IsSelectedEmptyUnit()) {
								m_eSlotStat = eSlotStat.SELECT_EMPTY;
							} else if (bUnitChanged) {
								if (pUnit != null && pUnit.IsSummoned()) {
									m_eSlotStat = eSlotStat.SELECT_UNIT;
								}
								break;
							}
						}
						yield return 0;
					}
					break;
				// In SELECT_EMPTY any seat tap reselects; pUnit here is the value kept from the
				// last tap handled in the other states.
				case eSlotStat.SELECT_EMPTY:
					while (true) {
						bool bChange = false;
						if (m_cTapMan.IsTrig(eTapKind.CANCEL_PRESS)) {
							m_eSlotStat = eSlotStat.WAIT;
							break;
						}
						if (m_cTapMan.IsTrig(eTapKind.TAP_UNIT)) {
							ChangeCurUnit(m_cTapMan.GetLastTrigNo(eTapKind.TAP_UNIT));
							bChange = true;
						}
						if (bChange) {
							if (pUnit != null && !pUnit.IsSummoned() && m_pUnitSlotTbl[m_iCurUnit] != null) {
								m_pUnitSlotTbl[m_iCurUnit].BitSet(eUIStat.REQUESTSUMMON);
							}
							if (!IsSelectedEmptyUnit()) {
								m_eSlotStat = eSlotStat.SELECT_UNIT;
							}
						}
						yield return 0;
					}
					break;
				// UNKNOWN does nothing; the outer yield waits a frame before the switch runs
				// again.
				case eSlotStat.UNKNOWN:
					break;
			}
			yield return 0;
		}
	}

	// カメラ追尾技
	private IEnumerator Co_ChaseCamera()
	{
		// Camera driver. Waits for a local player and, on first setup outside quests, centers on
		// the team portal. It then loops forever in one mode: the LoL or TTM debug mode, or
		// control mode 1, 2 or 3. The debug loops never exit, so the follow setup below runs only
		// when both debug modes are off.
		int iCurUnit = -1;
		while (Instance.m_pLocalPlayer == null) {
			yield return 0;
		}

		// Runs only while the flush count is zero and the menu is not in a quest.
		if (m_iFlushCount == 0 && !CMenuMan.Instance.IsQuest()) {
			CMenuMan.Instance.ViewController.InitCamera();
			CMenuMan.Instance.ViewController.SetCameraCv(Vector3d.ToF(CObjPortal.GetPortal(Instance.m_pLocalPlayer.m_eTeam).CenterPos()));
		}

		// 仮
		if (CDebugParam.Instance.CameraMode_LoL) {
			while (true) {
				// LoL mode: after the finger lifts, pan to the player over CameraPanTime and wait
				// that long, then keep the camera pinned to the player.
				if (!CDebugParam.Instance.LoLCamera_Fix && CInputMan.Instance.IsPushing(0)) {
					while (CInputMan.Instance.IsPushing(0)) { // 始点押し間
						yield return 0;
					}
					CMenuMan.Instance.ViewController.MoveCameraCv(Instance.m_pLocalPlayer.m_tTransform.position, CDebugParam.Instance.CameraPanTime);
					yield return new WaitForSeconds(CDebugParam.Instance.CameraPanTime);
				}

				CMenuMan.Instance.ViewController.SetCameraCv(Instance.m_pLocalPlayer.m_tTransform.position);
				yield return 0;
			}
		}

		// 仮
		if (CDebugParam.Instance.CameraMode_TTM) {
			Vector3 vLastPlayerPos = Instance.m_pLocalPlayer.m_tTransform.position;
			bool bFocusParty = false;

			while (true) {
				// プレイヤー追尾
				if (CDebugParam.Instance.TTMCamera_FollowPlayer) {
					// TTM follow: when the player has moved on XZ, shift the camera by the same
					// delta, unless target-flag mode is on and the target changed.
					if (!CMath.IsInfiniteZero(CMath.sqDistanceXZ(Instance.m_pLocalPlayer.m_vPositiond, new Vector3d(vLastPlayerPos)))) {
						if (!CDebugParam.Instance.TTMCamera_TargetFlag || !Instance.m_pLocalPlayer.ChangeFlag) {
							Vector3 vNow;
							CMenuMan.Instance.ViewController.GetCameraCv(out vNow);
							Vector3 vSub = Instance.m_pLocalPlayer.m_tTransform.position - vLastPlayerPos;
							CMenuMan.Instance.ViewController.SetCameraCv(vNow + vSub);
							vLastPlayerPos = Instance.m_pLocalPlayer.m_tTransform.position;
						}
					}
				}

				if (CDebugParam.Instance.TTMCamera_Pan) {
					// タッチしたユニットへパン
					if (!CDebugParam.Instance.TTMCamera_TargetFlag && Instance.m_pLocalPlayer.Tapped) {
						CMenuMan.Instance.ViewController.MoveCameraCv(Instance.m_pLocalPlayer.m_tTransform.position, CDebugParam.Instance.CameraPanTime);
						yield return new WaitForSeconds(CDebugParam.Instance.CameraPanTime);
					}
					if (CDebugParam.Instance.TTMCamera_TargetFlag) {
						if (Instance.m_pLocalPlayer.ChangeFlag) {
							CMenuMan.Instance.ViewController.MoveCameraCv(Vector3d.ToF(Instance.m_pLocalPlayer.TargetPos), CDebugParam.Instance.CameraPanTime);
							yield return new WaitForSeconds(CDebugParam.Instance.CameraPanTime);
						}
						// Pans to the player once per SELECT_UNIT selection; bFocusParty resets
						// when the state or the selected seat changes.
						if (!bFocusParty) {
							if (m_eSlotStat == eSlotStat.SELECT_UNIT) {
								CMenuMan.Instance.ViewController.MoveCameraCv(Instance.m_pLocalPlayer.m_tTransform.position, CDebugParam.Instance.CameraPanTime);
								iCurUnit = m_iCurUnit;
								yield return new WaitForSeconds(CDebugParam.Instance.CameraPanTime);
								bFocusParty = true;
							}
						} else {
							if (m_eSlotStat != eSlotStat.SELECT_UNIT || m_iCurUnit != iCurUnit) {
								bFocusParty = false;
							}
						}
					}
				}
				yield return 0;
			}
		}
		
		// Follow mode starts from the saved option, and the UI camera button toggles it through
		// PressCameraControl.
		m_bCameraFollowMode = CLocalSaveData.m_SaveData.Option.BattleCameraFollow;
		m_bCameraFollowForceQuit = false;
		CRenderManager.UICameraButton.PushCallBack = PressCameraControl;
		CRenderManager.UICameraButton.FollowMode = m_bCameraFollowMode;
		
		switch (CDebugParam.Instance.CameraControlMode) {
			case 1:
			default:
				// Mode 1, also used for any unlisted mode: while follow is on and a unit is
				// selected, move the camera toward the player each frame. The inner loop continues
				// while the state, the selection compared with iCurUnit, follow mode and
				// force-quit all stay as required.
				while (true) {
					if (m_bCameraFollowMode) {
						switch (m_eSlotStat) {
							case eSlotStat.SELECT_UNIT:
							{
								if (IsSelectedNotEmptyUnit()) {
									CMenuMan.Instance.ViewController.MoveCameraCv(
										Instance.m_pLocalPlayer.m_tTransform.position, 
										CDebugParam.Instance.CameraPanTime);
									yield return 0;
								}
								
								while (m_eSlotStat == eSlotStat.SELECT_UNIT &&
									m_iCurUnit == iCurUnit && 
									m_bCameraFollowMode &&
									!m_bCameraFollowForceQuit
									) {
									CMenuMan.Instance.ViewController.MoveCameraCv(
										Instance.m_pLocalPlayer.m_tTransform.position,
										CDebugParam.Instance.CameraPanTime);
									yield return 0;
								}
								break;
							}
							default:
								break;
						}
					}
					yield return 0;
				}
			case 2:
				while (true) {
					// Mode 2: when follow is off, pan to the player, then pin the camera to it
					// until a swipe exceeds CameraControlMargin or force-quit is set; after that,
					// follow turns back on.
					CRenderManager.UICameraButton.FollowMode = true;	// 強制
					if (!m_bCameraFollowMode) {
						CRenderManager.UICameraButton.FollowMode = false;	// 強制
						CMenuMan.Instance.ViewController.MoveCameraCv(
							Instance.m_pLocalPlayer.m_tTransform.position, 
							CDebugParam.Instance.CameraPanTime);
						yield return new WaitForSeconds(CDebugParam.Instance.CameraPanTime);
						
						float fMoveSum = 0.0f;
						while (true) {
							float fMoveNow = CInputMan.Instance.SwipeDist();
							if (fMoveNow > 0.1f) {
								fMoveSum += fMoveNow;
							}
							if (fMoveSum > CDebugParam.Instance.CameraControlMargin || m_bCameraFollowForceQuit) {
								break;
							}
							// The sum decays to a tenth each frame, so the distance must arrive
							// almost at once. With margin 1, swipes of 0.6 on two frames give sums
							// of 0.6 then 0.66, which never exceed it.
							fMoveSum *= 0.1f;
							
							CMenuMan.Instance.ViewController.SetCameraCv(Instance.m_pLocalPlayer.m_tTransform.position);
							yield return 0;
						}
						m_bCameraFollowMode = true;
					}
					yield return 0;
				}
				
			case 3:
				while (true) {
					if (m_bCameraFollowMode) {
						switch (m_eSlotStat) {
							case eSlotStat.SELECT_UNIT:
							{
								if (IsSelectedNotEmptyUnit()) {
									// Mode 3: lerp from the current camera point to the player
									// over CameraPanTime converted to frames, so 4 frames use
									// 0.25, 0.5, 0.75 and 1. Then pin the camera to the player
									// until a swipe passes the margin or force-quit is set, which
									// also drops the selection state to WAIT.
									int iNext = CFixTime.FtoI(CDebugParam.Instance.CameraPanTime);
									Vector3 vStart;
									CMenuMan.Instance.ViewController.GetCameraCv(out vStart);
									for (int i = 0; i < iNext; ++i) {
										if (m_bCameraFollowForceQuit) break;
										float fLerp = (float)(i + 1)/iNext;
										CMenuMan.Instance.ViewController.SetCameraCv(
											Vector3.Lerp(vStart, Instance.m_pLocalPlayer.m_tTransform.position, fLerp)
											);
										yield return 0;
									}
								}
								
								float fMoveSum = 0.0f;
								while (true) {
									float fMoveNow = CInputMan.Instance.SwipeDist();
									if (fMoveNow > 0.1f) {
										fMoveSum += fMoveNow;
									}
									if (fMoveSum > CDebugParam.Instance.CameraControlMargin || m_bCameraFollowForceQuit) {
										m_eSlotStat = eSlotStat.WAIT;
										break;
									}
									
									CMenuMan.Instance.ViewController.SetCameraCv(Instance.m_pLocalPlayer.m_tTransform.position);
									yield return 0;
									fMoveSum *= 0.1f;
								}
								break;
							}
							default:
								break;
						}
					}
					// Mode 3 consumes force-quit on every pass.
					m_bCameraFollowForceQuit = false;
					yield return 0;
				}
		}
	}
	/// <summary>
	/// Camera button callback. Modes 1 and 3 toggle follow and update the button; mode 2 can only
	/// turn follow off, since Co_ChaseCamera turns it back on.
	/// </summary>
	private void PressCameraControl()
	{
		if (Instance.m_pLocalPlayer == null) {
			return;
		}
		
		switch (CDebugParam.Instance.CameraControlMode) {
			case 1:
			case 3:
			default:
				m_bCameraFollowMode = !m_bCameraFollowMode;
				CRenderManager.UICameraButton.FollowMode = m_bCameraFollowMode;
				break;
			case 2:
				if (m_bCameraFollowMode) {
					m_bCameraFollowMode = false;
				}
				break;	
		}
	}
	
	/// <summary>
	/// Repeats one seat's lifecycle forever. It waits for a unit, handles summon requests until the
	/// unit is summoned, then runs the sortie loop while the unit lives. After that it plays the
	/// death animation and waits for a living replacement and its reload animation. It consumes the
	/// request bits that other code sets on the slot.
	/// </summary>
	private IEnumerator Co_UnitSlot()
	{
		// Read before the first yield, before ResetAll increments m_iUnitNum.
		int iIdx = m_iUnitNum;
		COneUnit	pSlot = Instance.m_pUnitSlotTbl[iIdx];
		
		if (pSlot == null) {
			Debug.Log(string.Format("m_pUnitSlotTbl {0} == null! {1}", iIdx, System.Reflection.MethodBase.GetCurrentMethod().Name));
		}

		CUnitBase	pUnit = null;
		float fInitialRatio = 1;
		float fRatio = 0;
		
		while (true)
		{
			// Every bit, including SORTIE and any stale request, is cleared at the start of each
			// life.
			pSlot.m_uiStateBit = 0;

			while (pSlot.m_pUnit == null) {
				pSlot.m_pUnit = Instance.m_pLocalPlayer.m_pUnits[iIdx]; // ユニット切り替え時用
				yield return 0;
			}
			pUnit = pSlot.m_pUnit;
			
			fInitialRatio = 1;
			pSlot.m_fPerformTime = 0;

			while(true)
			{
				pUnit = CGUIMan.Instance.m_pLocalPlayer.m_pUnits[iIdx];
				if(pUnit == null)
				{
					yield return 0;
					continue;
				}
				
				if (pSlot.BitChk(eUIStat.REQUESTSUMMON)) {
					pSlot.BitClr(eUIStat.REQUESTSUMMON);
					// If the unit is ready, request the summon, and on the frame the request
					// registers play the sortie animation and voice. If it is not ready, show
					// caution text 4 when cost is short, otherwise text 3.
					if (pUnit.IsSummonReady(false)) {
						pUnit.RequestSummon();
						
						if (pUnit.IsSummonJustRequest())
						{
							CRenderManager.PlaySortieReadyAnimation(pSlot.m_iSeat);
							pUnit.SayVoice(eVOICE_CONDITION.CHA_VOICE_SUMMON);
						}
					} else if (!pUnit.IsEnoughCost()) {
						CRenderManager.SetCautionMessage(TextManager.Instance.GetText(eTEXT.NOTE, 4));
					} else {
						// サモン条件未満
						CRenderManager.SetCautionMessage(TextManager.Instance.GetText(eTEXT.NOTE, 3));
					}
				}

				if (pUnit.IsSummoned())
				{
					break;
				}
				yield return 0;
			}

			pSlot.BitSet(eUIStat.SORTIE);
			fInitialRatio = 1;

			pUnit = CGUIMan.Instance.m_pLocalPlayer.m_pUnits[iIdx];
			while(true)
			{
				if (pUnit != null && pUnit.IsAlive())
				{
					// Mirror the selection into SELECTED_UNIT for the stone render.
					if (GetCurUnit() == iIdx) {
						pSlot.BitSet(eUIStat.SELECTED_UNIT);
					} else {
						pSlot.BitClr(eUIStat.SELECTED_UNIT);
					}
					
					if (pSlot.BitChk(eUIStat.REQUESTSELFDEFEAT))
					{
						pSlot.BitClr(eUIStat.REQUESTSELFDEFEAT);
						// The self-defeat request set by the long press is acted on once, with a
						// sound and a strong wiggle.
						pUnit.RequestSelfDefeat();
						CSoundMan.Play("SE_b_5016");
						pSlot.AddWiggle(20, 40, 150, 200);
					}
					
					// An unavailable skill on a summoned unit shows caution 6 if the gauge is not
					// full, 5 for a non-touch trigger, and 8 otherwise. An available touch skill
					// is requested and opens the one-second perform window.
					if (pSlot.BitChk(eUIStat.REQUESTSKILL)) {
						if (!pUnit.IsSkillAvailable()) {
							if (pUnit.IsSummoned())
							{
								if (!pUnit.IsSkillGaugeFull()) {
									CRenderManager.SetCautionMessage(TextManager.Instance.GetText(eTEXT.NOTE, 6));
								} else if (pUnit.GetSkillTrigger() != eACTIVE.TOUCH) {
									CRenderManager.SetCautionMessage(TextManager.Instance.GetText(eTEXT.NOTE, 5));
								} else {
									CRenderManager.SetCautionMessage(TextManager.Instance.GetText(eTEXT.NOTE, 8));
								}
							}
						} else {
							eACTIVE eSkillType = pUnit.GetSkillTrigger();
							switch (eSkillType)
							{
							case eACTIVE.TOUCH:
								pUnit.RequestSkill();
								pSlot.m_fPerformTime = Time.time + 1.0f;
								break;
							}
							if (eSkillType != eACTIVE.TOUCH)
							{
								CRenderManager.SetCautionMessage(TextManager.Instance.GetText(eTEXT.NOTE, 5));
							}
						}
					}
					// Cleared every frame, so each skill tap is either acted on once or dropped.
					pSlot.BitClr(eUIStat.REQUESTSKILL);
										
					fRatio = (float)pUnit.GetHPPercent();
					// HP lost since the last frame drives the shake: a drop from 0.8 to 0.6 gives
					// 0.2, so x is in 30..60 and y in 5..11. Healing or no change adds no shake.
					float fWiggle = fInitialRatio - fRatio;
					if (!CMath.IsInfiniteZero(fWiggle) && fWiggle > 0) {
						pSlot.AddWiggle(30, fWiggle * 150 + 30, 5, fWiggle * 30 + 5);
					} else {
					}
					
					// On the frame a skill request registers, play the ready effect and voice, and
					// start performance mode.
					if (pUnit.IsSkillJustRequest())
					{
						CRenderManager.InvocationSkillReady(pSlot.m_iSeat, pUnit.GetSkillTrigger() != eACTIVE.TOUCH);
						pUnit.SayVoice(eVOICE_CONDITION.CHA_VOICE_SKILL);
						StartCoroutine(Co_SkillPerformanceMode(pUnit));
					}
					
					fInitialRatio = fRatio;
				} else {
					break;
				}
				yield return 0;
				pUnit = CGUIMan.Instance.m_pLocalPlayer.m_pUnits[iIdx];
			}

			// 死んだ処理
			pSlot.AddWiggle(20, 40, 150, 200);
			pSlot.m_pUnit.SayVoice(eVOICE_CONDITION.CHA_VOICE_KILLED);

			// The death animation uses the element of the last hit, falling back to BLOW when none
			// is recorded; the coroutine waits for the length it returns.
			eELEMENT eBlow = eELEMENT.BLOW;
			CBodyDamage pDamage = pSlot.m_pUnit.LastDamage();
			if (pDamage != null) {
				eBlow = pDamage.m_eElement;
			} else {
				Debug.Log(string.Format("LastDamage() == null! {0}", System.Reflection.MethodBase.GetCurrentMethod().Name));
			}

			float fTime = CRenderManager.PlayDeathAnimation (pSlot.m_iSeat, eBlow);
			yield return new WaitForSeconds (fTime);

			// Clearing m_pUnit makes the top of the loop wait for, and adopt, the next unit.
			pSlot.m_pUnit = null;
			pSlot.BitClr(eUIStat.SORTIE);
			
			while (true)
			{
				// Waits for a living unit in the seat; the first check happens after a yield.
				pUnit = Ord.Client.Battle.CPartyAgent.GetLocalPlayer().m_pUnits[iIdx];
				yield return 0;
				if (pUnit != null && pUnit.IsAlive()) {
					break;
				}
			}

			// Reselect the seat so the skill window shows the replacement unit.
			if (GetCurUnit () == iIdx) {
				ChangeCurUnit (iIdx);
			}
			float fReloadTime = CRenderManager.PlayReloadAnimation (pSlot.m_iSeat, (eUNIT_TYPE)pUnit.m_cUnitMasterData.Type);
			yield return new WaitForSeconds (fReloadTime);
		}
	}
	
	/// <summary>
	/// Starts the renderer's skill performance mode for the unit's configured time, unless NoFOW is
	/// set.
	/// </summary>
	private IEnumerator Co_SkillPerformanceMode(CUnitBase cUnit)
	{
		if (CRenderSetting.Instance.NoFOW) {
			yield break;
		}
		CRenderManager.SetSkillPerformanceMode(cUnit.GetSkillEffectSet().SkillPerformanceTime, false);
	}

	/// <summary>
	/// Debug floating text for one seat, showing summon and skill-cast progress and outcome below
	/// the stone; the seat is captured the same way as in Co_UnitSlot.
	/// </summary>
	private IEnumerator Co_UnitUseInfo()
	{
		int iIdx = m_iUnitNum;
			COneUnit		pSlot = Instance.m_pUnitSlotTbl[iIdx];
		while (pSlot.m_pUnit == null) {
			pSlot.m_pUnit = Instance.m_pLocalPlayer.m_pUnits[iIdx]; // ユニット切り替え時用
			yield return 0;
		}
		CUnitBase	  cUnit = pSlot.m_pUnit;
		CTextMarker	  cMarker = Instance.m_pcUseMarker[iIdx];
		// The text sits 0.45 screen heights below the stone.
		Vector3		     vTextPos = pSlot.m_oGameObject.GetComponent<Transform>().localPosition + new Vector3(0, -Screen.height * 0.45f, 0);
		
		string sInfo = string.Empty;
		float	fOfs = 0;
		while(true)
		{
			if(cUnit.IsSummonRequestNow())
			{
				fOfs = 0;
				sInfo = "召喚中...";
				cMarker.ChangeColor(Color.yellow);
				// The text rises 0.5 per frame while the request lasts.
				while(cUnit.IsSummonRequestNow())
				{
					fOfs += 0.5f;
					cMarker.ChangePosition2D(vTextPos + new Vector3(0, fOfs, 0));
					cMarker.ChangeLabel(sInfo, 1.5f);
					yield return 0;
				}
				if (cUnit.IsSummoned())
				{
					sInfo = "召喚成功!";
					float fAdd = 3;
					float fScale = 1.5f;
					// Success burst over 8 frames: steps from 3 to 10 lift the text a further 52
					// and grow its scale from 1.5 to 3.9.
					for(int i = 0 ; i < 8; ++i)
					{
						fOfs += fAdd;
						fAdd += 1;
						fScale += 0.3f;
						cMarker.ChangeLabel(sInfo, fScale);
						cMarker.ChangePosition2D(vTextPos + new Vector3(0, fOfs, 0));
						yield return 0;
					}
				}
				else
				{
					sInfo = "召喚失敗...";
					float fAdd = 0;
					float fScale = 1.5f;
					cMarker.ChangeColor(Color.red);
					// Failure over 20 frames: steps of 0, -0.5 and so on to -9.5 drop the text by
					// 95 and shrink its scale from 1.5 to 0.5.
					for(int i = 0 ; i < 20; ++i)
					{
						fOfs += fAdd;
						fAdd -= 0.5f;
						fScale -= 0.05f;
						cMarker.ChangeLabel(sInfo, fScale);
						cMarker.ChangePosition2D(vTextPos + new Vector3(0, fOfs, 0));
						yield return 0;
					}
				}
			}
			
			if (cUnit.IsSkillRequestNow())
			{
				fOfs = 0;
				sInfo = "スキル詠唱...";
				cMarker.ChangeColor(Color.green);
				while(cUnit.IsSkillRequestNow())
				{
					fOfs += 0.5f;
					cMarker.ChangePosition2D(vTextPos + new Vector3(0, fOfs, 0));
					cMarker.ChangeLabel(sInfo, 1.5f);
					yield return 0;
				}
				
				// The cast counts as successful when the gauge is no longer full after the request
				// ends.
				if (!cUnit.IsSkillGaugeFull())
				{
					sInfo = "発動成功!";
					float fAdd = 3;
					float fScale = 1.5f;
					for(int i = 0 ; i < 8; ++i)
					{
						fOfs += fAdd;
						fAdd += 1;
						fScale += 0.3f;
						cMarker.ChangeLabel(sInfo, fScale);
						cMarker.ChangePosition2D(vTextPos + new Vector3(0, fOfs, 0));
						yield return 0;
					}
				}
				else
				{
					sInfo = "発動失敗...";
					float fAdd = 0;
					float fScale = 1.5f;
					cMarker.ChangeColor(Color.red);
					for(int i = 0 ; i < 20; ++i)
					{
						fOfs += fAdd;
						fAdd -= 0.5f;
						fScale -= 0.05f;
						cMarker.ChangeLabel(sInfo, fScale);
						cMarker.ChangePosition2D(vTextPos + new Vector3(0, fOfs, 0));
						yield return 0;
					}
				}
			}
			
			// The label is cleared on each idle frame.
			sInfo = string.Empty;
			cMarker.ChangePosition2D(vTextPos);
			cMarker.ChangeLabel(sInfo, 1);
			yield return 0;
		}
	}
}
