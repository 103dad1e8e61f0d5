/*
 * Runs the capture towers of a battle: a static registry holds up to 11 tower instances and
 * per-team counts of held towers, and each tower carries an occupation gauge from -1 to +1. For
 * each party, CheckOcc sorts the towers by XZ distance and, when the party is inside the nearest
 * one's range, DoOccupation queues a COccupation entry for that party's team. On the tower's
 * FixedUpdate, ApplyOccupation sums the queued entries, moves the gauge, lets ChangeColor switch
 * the owner at the extremes and OccupationDamage update counters, narration and HP, and then
 * empties the queues. Parties must therefore be checked before the tower's FixedUpdate in the same
 * tick, and AllReset must come before ResetOuterSettings so the static counts start from zero.
 */
using Ord.Common;
using Ord.Common.Enum;

using Ord.Client.Menu;
using Ord.Client.Render;
using Ord.Client.Common;

using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;


namespace Ord.Client.Battle
{

/// <summary>
/// A tower whose owner follows its gauge: positive values lean toward EAST_TEAM and negative values
/// toward WEST_TEAM. IComparable orders towers by the cached squared distance, so the static sort
/// array lists the nearest tower first.
/// </summary>
public class CObjTower : CBaseCaster, System.IComparable
{
	/// <summary>
	/// Length of m_piMaxHP, and the cap on the table index when HP grows with the capture count.
	/// </summary>
	public const int MAXHPCOUNTMAX = 10;
	/// <summary>
	/// Bound on the level-based HP index; it matches the literal 9 used when the level is clamped.
	/// </summary>
	public const int MAXOCCUPATIONLEVEL = 9;

	/// <summary>
	/// One party's (or one direct source's) contribution to this tower for a single fixed tick.
	/// </summary>
	protected struct COccupation
	{
		public int m_iUnitNum;
		public int m_iPartyID;
		public double m_fOccupationPower;
		public bool m_bDirect;			//直接制圧力をもっている

		/// <summary>
		/// The strongest unit counts in full and every other unit is scaled by UnitFactor, e.g.
		/// powers {10,6,4} with UnitFactor 0.5 give 10+3+2=15. On a tie the first maximum wins
		/// because the test is strict. The log line reads pfPowers[0..3], so the array needs at
		/// least four entries, and iUnits must not exceed its length.
		/// </summary>
		public COccupation(int iUnits, double[] pfPowers, int iPartyID)
		{
			m_bDirect = false;
			m_iUnitNum = iUnits;
			m_iPartyID = iPartyID;
			m_fOccupationPower = 0;

			double fMax = pfPowers[0];
			int iMaxNum = 0;
			for(int i=1;i<m_iUnitNum;i++)
			{
				if(fMax<pfPowers[i])
				{
					fMax = pfPowers[i];
					iMaxNum = i;
				}
			}
			for(int i=0;i<m_iUnitNum;i++)
			{
				if(i==iMaxNum)
				{
					m_fOccupationPower += pfPowers[i];
					continue;
				}
				m_fOccupationPower += pfPowers[i] * CGameParam.Instance.Tower.UnitFactor;
			}

			if(CDebugParam.Instance.WriteGameLog)
			{
				CMapMan.AddLog(string.Format("OCC {0} {1} {2:0.0}={3:0.0} {4:0.0} {5:0.0} {6:0.0}",
					iPartyID,iUnits,m_fOccupationPower,pfPowers[0],pfPowers[1],pfPowers[2],pfPowers[3]));
			}
		}

		/// <summary>
		/// A direct entry skips unit weighting; ApplyOccupation adds it straight to the total,
		/// without the per-tick scale, PartyFactor or team factor.
		/// </summary>
		public COccupation(double fPower, int iPartyID)
		{
			m_bDirect = true;
			m_iUnitNum = 0;
			m_iPartyID = iPartyID;
			m_fOccupationPower = fPower;
		}
	}

	/// <summary>
	/// Only slots 2 and 3 hold lists. The code indexes this array by EAST_TEAM and WEST_TEAM and
	/// loops from EAST_TEAM up to SPECTATOR, so it relies on those ids landing on the non-null
	/// slots.
	/// </summary>
	protected List<COccupation>[] m_plsOccupation =
	{null,null,new List<COccupation>(),new List<COccupation>()};
	/// <summary>
	/// CFixTime.AbsTime of the local player's latest occupation here; AllClear sets int.MinValue so
	/// the recent-occupation check starts false.
	/// </summary>
	protected int m_iLastOccupationByLocalPlayerAT;

	protected int m_iIndex;
	protected double m_fMaxHP;
	/// <summary>
	/// The squared range is compared against sqDistanceXZ in CheckOcc, which avoids a square root.
	/// </summary>
	protected double m_fOccupationRange,m_fSqOccupationRange;
	public bool m_bGrowthHP;								//制圧に応じてHPを変える
	public int m_iOccupationCountAll;							//奪取された回数
	public int m_iOccupationCountAlly;						//味方に奪取された回数
	public int m_iOccupationCountEnemy;						//敵に奪取された回数
	public int m_iOccupationLevel;							//制圧レベル
	public bool m_bUseOccupationLevel;						//奪取レベルを使うか
	public double m_fOccupationGauge;							//制圧ゲージ．+ならTEAM1。-ならTEAM2
	public double m_fCollectOccupationPower;					//蓄積されている攻撃量
	public double m_fCollectOccupationTime;					//攻撃している時間合計
	public double m_fContinueOccupationTime;					//制圧されている時間合計

	public double m_fKickGaugeTime;							//制圧側からゲージを動かされた時間
	public eTEAMID m_eLastKickTeam;							//直前に蹴ったチーム

	public double m_fLastOccupationPower;						//ゲージに最後に与えた制圧量
	/// <summary>
	/// Keyed by "partyID userID" and refilled on each capture with the capturing team's queued
	/// parties.
	/// </summary>
	public Dictionary<string,CPartyAgent> m_dtLastOccupaid = new Dictionary<string, CPartyAgent>();		//前の制圧のpartyid,userid
	/// <summary>
	/// Set in CheckOcc to the XZ squared distance to the party being checked; CompareTo sorts on
	/// it.
	/// </summary>
	protected double m_fTempDistSq;							//カメラから目標の距離属性

	/// <summary>
	/// Scratch buffer filled by GetInRange; the COccupation constructor reads it at once, before
	/// the next party's call overwrites it.
	/// </summary>
	protected double[] m_pfUnitPowers = new double[4];

	protected GameObject m_oSimpleGauge;
	protected CHUDMarker m_cSimpleGaugeMarker;
	protected UISlider m_cSimpleGaugeSlider;
	protected UISprite m_cSimpleGaugeSprite;

	/// <summary>
	/// HP table indexed by capture count or level when m_bGrowthHP is on; Reset fills every entry
	/// with m_fOverrideTowerHP.
	/// </summary>
	public int[] m_piMaxHP = new int[MAXHPCOUNTMAX];
	/// <summary>
	/// Per-team count of NPC parties that chose this tower as their target. ApplyOccupation zeroes
	/// it each tick and CheckOcc increments it.
	/// </summary>
	public int[] m_piTargetParties = new int[6];
	public double m_fOccupationReviveTime;

	public bool m_bOverrideSetting;						//クエストや外部から設定を上書きする場合
	public eOBJECT_NAME m_eObjectName = eOBJECT_NAME.TOWER;
	public eMAP_GIMMICK m_eGimmick = eMAP_GIMMICK.NORMAL;
	public eTEAMID m_eDefaultTeam = eTEAMID.NULL_TEAM;
	public double m_fOverrideOccupationRange = 30.0;
	public double m_fOverrideTowerHP = 500.0;

	/// <summary>
	/// Per-team scaled sums computed in the last ApplyOccupation, before the team factor is
	/// applied.
	/// </summary>
	public double[] m_pfTeamOccupationTotal = new double[6];

	/// <summary>
	/// Registry of live towers, filled in OnEnable order. Its size of 11 matches the ControlIDOfs
	/// multiplier and the ResetSettings loop bound.
	/// </summary>
	public static CObjTower[] s_pcTowerAll = new CObjTower[11];
	/// <summary>
	/// Number of registered towers; OnEnable uses it as the next free index.
	/// </summary>
	public static int s_iTowerNum;

	public static int[] s_piNowOccupiedNum = new int[6];	//支配済み台数
	protected static int[] s_piTeamDefaultNum = new int[6];	//各チームが拠点を所有して始める数
	protected static int[] s_piTeamOccupiedNum = new int[6];	//各チームが拠点を所有して始める数のうち既にとっていない数
	protected static int[] s_piTeamQualifyNum = new int[6];	//各チームが占有資格を持っている拠点
	/// <summary>
	/// Scratch array for CheckOcc; only its first j entries are meaningful after each call.
	/// </summary>
	protected static CObjTower[] s_pcTowerSort = new CObjTower[11];
	protected static CBaseActor[] s_pcTmpBBAgents = new CBaseActor[33];
	protected static double[] s_pfTmpBBDists = new double[33];
	protected static int s_iTmpBBNum;
	public static eTOWERSELECT s_eTowerAll = eTOWERSELECT.ALL;	//HUDで表示する拠点を種類別に管理する
	/// <summary>
	/// Number of registered towers of each gimmick type, kept by OnEnable and OnDisable.
	/// </summary>
	public static int[] s_piGimmickNum = new int[(int)eMAP_GIMMICK.MAX];
	public static int[,] s_ppiGimmickOccupiedNum = new int[6,(int)eMAP_GIMMICK.MAX];			//各陣営の各ギミック占有数

	//各チームの制圧済み拠点数を返す
	public static int GetOccupiedNumber(eTEAMID eTeam)
	{
		return s_piNowOccupiedNum[(int)eTeam];
	}

	//初期値チームの数を返す
	public static int GetTeamDefaultNumber(eTEAMID eTeam)
	{
		return s_piTeamDefaultNum[(int)eTeam];
	}

	//初期値チームのうち占領に成功した数を返す
	public static int GetTeamOccupiedNumber(eTEAMID eTeam)
	{
		return s_piTeamOccupiedNum[(int)eTeam];
	}

	//各チームが奪われている拠点数を返す
	protected static int GetNotOccupationNumber(eTEAMID eTeam)
	{
		// Number of towers not held by the team: the registry count minus that team's held count.
		return s_iTowerNum - s_piNowOccupiedNum[(int)eTeam];
	}

	//各チームの制圧資格を持っている拠点数を返す
	public static int GetQualifyOccupationNumber(eTEAMID eTeam)
	{
		return s_piTeamQualifyNum[(int)eTeam];
	}

	//占領資格を再計算
	public static void RecalcSetting()
	{
		// Zeroes every team's qualify count, then counts for EAST and WEST the towers each team
		// could still take.
		for(int i=0;i<s_piNowOccupiedNum.Length;i++)
		{
			s_piTeamQualifyNum[i] = 0;
		}
		for(int i=0;i<s_iTowerNum;i++)
		{
			CObjTower cWork = s_pcTowerAll[i];

			// A tower qualifies for a team when another side owns it, or when the team owns it but
			// the gauge is not at full.
			if(cWork.CanOccupation(eTEAMID.EAST_TEAM)==true) 	s_piTeamQualifyNum[(int)eTEAMID.EAST_TEAM]++;
			if(cWork.CanOccupation(eTEAMID.WEST_TEAM)==true) 	s_piTeamQualifyNum[(int)eTEAMID.WEST_TEAM]++;
		}

		CObjArea.ApplyMonopoly();
	}

	//再戦処理
	public static void AllReset()
	{
		// Clears only the static counters; the tower registry and each tower's own state are left
		// as they are.
		for(int i=0;i<s_piNowOccupiedNum.Length;i++)
		{
			s_piNowOccupiedNum[i] = 0;
			s_piTeamDefaultNum[i] = 0;
			s_piTeamOccupiedNum[i] = 0;
			s_piTeamQualifyNum[i] = 0;
		}
		for(int i=0;i<(int)eMAP_GIMMICK.MAX;i++)
		{
			s_piGimmickNum[i] = 0;
		}
		for(int i=0;i<6;i++)
		{
			for(int j=0;j<(int)eMAP_GIMMICK.MAX;j++)
			{
			 	s_ppiGimmickOccupiedNum[i,j] = 0;
			}
		}
	}


	//表示データの初期化
	public static void InitRenderData()
	{
		// Registers each tower's first child model with the gimmick renderer under its default
		// team. Towers that can follow are also given their position and yaw.
		for(int i=0;i<s_iTowerNum;i++)
		{
			CObjTower cWork = s_pcTowerAll[i];
			Transform tModel = cWork.m_tTransform.GetChild(0);
			if(tModel!=null)
			{
				CRenderManager.MapGimmick.SetGimmickData(cWork.ControlID(),cWork.m_eGimmick,tModel.gameObject,cWork.m_eDefaultTeam);
				if(cWork.CanFollow()==true)
				{
					CRenderManager.MapGimmick.UpdateGimmick(cWork.ControlID(), cWork.m_tTransform.position, cWork.m_tTransform.rotation.eulerAngles.y, cWork.m_eDefaultTeam,cWork.m_eDefaultTeam,false,true);
				}else{
					CRenderManager.MapGimmick.UpdateGimmick(cWork.ControlID(), cWork.m_eDefaultTeam,cWork.m_eDefaultTeam,false,true);
				}
			}
		}
	}

	public static void ReSetPositionData()
	{
		// Casts a ray straight down from 5 units above CollisionMaxY and snaps each tower onto the
		// first hit; a tower keeps its position if nothing is hit.
		RaycastHit rHit = new RaycastHit();

		for(int i=0;i<s_iTowerNum;i++)
		{
			CObjTower cWork = s_pcTowerAll[i];
			Transform tWork = cWork.m_tTransform;
			if(tWork!=null)
			{
				Vector3d vDest = new Vector3d(tWork.position.x,CMenuMan.Instance.CollisionMaxY+5.0f,tWork.position.z);
				Ray rRay = new Ray(Vector3d.ToF(vDest),Vector3.down);
				if(Physics.Raycast(rRay, out rHit))
				{
					tWork.position = rHit.point;
				}
			}
		}
	}

	//タワーを強制的に制圧する
	//@param iIdx  タワーのindex  -1なら全部
	public static void ForceOccupationAll(eTEAMID eTeam,int iIdx)
	{
		// A non-negative index forces a single tower; any negative value forces every registered
		// tower.
		if(iIdx>=0)
		{
			CObjTower cTower = s_pcTowerAll[iIdx];
			if(cTower==null)
			{
				return;
			}
			cTower.ForceOccupation(eTeam);

		}else{
			for(int i=0;i<s_iTowerNum;i++)
			{
				CObjTower cTower = s_pcTowerAll[i];
				if(cTower==null)
				{
					continue;
				}
				cTower.ForceOccupation(eTeam);
			}
		}

	}

	//------------------------------------------------------------------------
	// public
	//------------------------------------------------------------------------
	public double OccupationRange { get{ return m_fOccupationRange;	} }
	public int Index 				{ get{ return m_iIndex;	} }
	public double MaxHP 			{ get{ return m_fMaxHP;	} }

	public virtual string NarrationIconName()
	{
		return string.Empty;
	}

	/// <summary>
	/// Sorts in ascending distance order; a null compares as smaller, so this tower orders after
	/// it.
	/// </summary>
	public int CompareTo(object obj)
	{  
		if( obj == null ){
			return 1;
		}
		CObjTower p = (CObjTower)obj;
		if( p.m_fTempDistSq > m_fTempDistSq ){
			return -1;
		}else if( p.m_fTempDistSq < m_fTempDistSq ){
			return 1;
		}

		return 0;
	}

	//------------------------------------------------------------------------
	// overライド
	//------------------------------------------------------------------------
	public override bool IsGimmick(eMAP_GIMMICK eGimmick)		//指定ギミックか？
	{
		if(m_eGimmick==eGimmick)
		{
			return true;
		}
		return false;
	}
	public override bool IsGimmick() { return true; }

	public override int ControlIDOfs() {
		// Gives each gimmick type its own block of 11 ids, e.g. gimmick 2 with index 3 gives
		// 22+3=25. Ids stay unique while indices remain below 11.
		return (int)m_eGimmick * 11;
	}
	public override int ControlID() {
		return m_iIndex + ControlIDOfs();
	}

	//インスタンス化時（シーン切り替え時）
	public override void Reset()
	{
		// Restores the override defaults, and fills the HP table from m_fOverrideTowerHP before
		// base.Reset runs.
		m_eDefaultTeam = eTEAMID.NULL_TEAM;
		m_eGimmick = eMAP_GIMMICK.NORMAL;
		m_bOverrideSetting = false;
		m_fOverrideTowerHP = 500.0;
		m_fOverrideOccupationRange = 30.0;
		m_bUseOccupationLevel = false;

		for(int i=0;i<MAXHPCOUNTMAX;i++)
		{
			m_piMaxHP[i] = (int)m_fOverrideTowerHP;
		}

		base.Reset();
		return;
	}
	private void AllClear()
	{
		// Clears per-match runtime state. The capture counts and level are reset separately, in
		// SetInitialGauge.
		m_eTeam = m_eDefaultTeam;
		m_fOccupationGauge = 0;
		m_fCollectOccupationPower = 0;
		m_fCollectOccupationTime = 0;
		m_fContinueOccupationTime = 0;
		m_fKickGaugeTime = 0;
		m_eLastKickTeam = eTEAMID.NULL_TEAM;
		m_fLastOccupationPower = 0;
		m_piTargetParties[(int)eTEAMID.EAST_TEAM] = 0;
		m_piTargetParties[(int)eTEAMID.WEST_TEAM] = 0;
		m_plsOccupation[(int)eTEAMID.EAST_TEAM].Clear();
		m_plsOccupation[(int)eTEAMID.WEST_TEAM].Clear();
		m_iLastOccupationByLocalPlayerAT = (int.MinValue);
		m_dtLastOccupaid.Clear();
	}




	//生成時
	public override void OnEnable()
	{
		// Outside the boot section the tower neither registers nor initialises.
		if(!CMenuMan.BootSection())
		{
			return;
		}

		// Takes the next free registry slot and updates the gimmick count before base.OnEnable
		// runs.
		m_iIndex = s_iTowerNum;
		s_pcTowerAll[m_iIndex] = this;
		s_iTowerNum++;
		s_piGimmickNum[(int)m_eGimmick]++;

		base.OnEnable();

		AllClear();

		//着地点再確認
		Vector3d vDest = m_vWorldGroundPos;
		// Recasts from 1 unit above CollisionMaxY so the stored ground position sits on the
		// current collision.
		vDest.y = CMenuMan.Instance.CollisionMaxY + 1;

		Ray rRay = new Ray(Vector3d.ToF(vDest),Vector3.down);
		RaycastHit rHit = new RaycastHit();
		if(Physics.Raycast(rRay, out rHit))
		{
			m_vWorldGroundPos = new Vector3d(rHit.point);
		}

		return;
	}

	//消滅時
	public override void OnDisable()
	{
		if(!CMenuMan.BootSection())
		{
			return;
		}

		// Frees the registry slot and decrements the counts; the transform is moved back to the
		// stored ground position.
		s_pcTowerAll[m_iIndex] = null;
		s_iTowerNum--;
		s_piGimmickNum[(int)m_eGimmick]--;

		if(m_oSimpleGauge!=null)
		{
			CPrefabLoader.Instance.Despawn(m_oSimpleGauge.transform);
			m_oSimpleGauge = null;
			m_cSimpleGaugeMarker = null;
			m_cSimpleGaugeSlider = null;
		}


		m_tTransform.position = Vector3d.ToF(m_vWorldGroundPos);

		base.OnDisable();
	}




	//------------------------------------------------------------------------
	// フェーズ
	//------------------------------------------------------------------------
	// FIELD用フェーズ①　ゲージ更新
	public void UpdateGauge()
	{
		// Skipped on draw-skip frames. The gauge is hidden while the tower is sealed in, and the
		// slider value comes from GetOccupationSlider.
		if(CFixTime.IsDrawSkip()==true)
		{
			return;
		}



		CRenderManager.FieldObject.UpdateGimmickGuage(
			ControlID(),
			(float)m_fOccupationRange,
			(IsSealedIn() ? false : true),
			(float)GetOccupationSlider(),1.0f);
	}

	// FIELD用フェーズ②CPartyAgent.Update()の後
	//push:player
	public override void Update()
	{
		// Visual work only; all gauge changes happen in FixedUpdate.
		base.Update();
		UpdateGauge();
		SetModelColor();		//若干中途半端。制圧中は四捨五入で変わらないのでみなし制圧も反映できず
		DispOccupationText();
	}

	// FIELD用フェーズ③CPartyAgent.FixedUpdate()の後
	//push:COccupation[]
	public override void FixedUpdate()
	{
		if(IsStayFixedUpdate() == true)
		{
			return;
		}

		base.FixedUpdate();
		// Uses the entries that CheckOcc queued this tick, then clears them; ApplyEffective then
		// adds to the held time.
		ApplyOccupation();
		ApplyEffective();

		//クエストで制圧停止
		if(CMenuMan.Instance.IsQuest()==true)
		{
			if(CMenuMan.Instance.QuestSetting.m_bNoOccupation==true)
			{
				// With quest occupation disabled, the held time added by ApplyEffective is dropped
				// again every tick.
				m_fContinueOccupationTime = 0.0;
			}
		}

		return;
	}

	//------------------------------------------------------------------------
	// クエスト用前処理
	//------------------------------------------------------------------------
	public double GetOccupationSlider()
	{
		// Returns 0.5, a centred slider, when the local side cannot be resolved.
		eBELONGPARTY eP = CPartyAgent.GetLocalBelong(eTEAMID.EAST_TEAM);
		if(eP==eBELONGPARTY.UNKNOWN)
		{
			return 0.5;
		}

		double fSlider;
		if(CGameParam.Instance.Tower.DispGaugeLiner == true)
		{
			// Linear mode maps the gauge from -1..1 onto 0..1.
			fSlider = (m_fOccupationGauge + 1.0) * 0.5;
		}
		else if(GetInitialGauge()==0)
		{
			// For a neutral tower the bias acts on the gauge's magnitude and the sign is put back
			// afterwards, so both sides bend the same way.
			double fWork = CMath.Bias(Mathd.Abs(m_fOccupationGauge),CGameParam.Instance.Tower.DispGaugeBias);
			if(m_fOccupationGauge<0)fWork = -fWork;
			fSlider = (fWork+1.0)*0.5;
		}else{
			double fBias;
			// For an owned tower the bias acts on the 0..1 value, mirrored for EAST
			// (GetInitialGauge is +1) by using 1 minus the bias. GetInitialGauge reads the current
			// owner, not the default team.
			if(GetInitialGauge()==-1)
			{
				fBias = CGameParam.Instance.Tower.DispGaugeBias;
			}else{
				fBias = 1.0 - CGameParam.Instance.Tower.DispGaugeBias;
			}
			fSlider = CMath.Bias((m_fOccupationGauge + 1.0) * 0.5,fBias);
		}

		// The result is inverted; e.g. in linear mode a gauge of 0.5 becomes 0.75 and then 0.25.
		fSlider = 1.0 - fSlider;

		return fSlider;
	}

	//自分に何パーセント相当するか
	public double GetRating(eTEAMID eTeam=eTEAMID.NULL_TEAM)
	{
		// NULL_TEAM gives 1, and a neutral tower gives 0.5. If eTeam owns the tower, the result is
		// (1-g)/2 with g the gauge taken from eTeam's side, so full hold gives 0. Otherwise it is
		// 0.5-(g+1)/4: EAST asking about a WEST tower at gauge 0 gives 0.25.
		if(eTeam==eTEAMID.NULL_TEAM)
		{
			return 1;
		}
		double fRate = m_fOccupationGauge;
		if(eTeam==eTEAMID.WEST_TEAM)
		{
			fRate = -fRate;
		}
		if(m_eTeam==eTEAMID.NULL_TEAM)
		{
			fRate = 0.50d;
		}else if(m_eTeam==eTeam)
		{
			fRate = -fRate;
			fRate = fRate + 1;
			fRate *= 0.50d;
		}else{
			fRate = fRate + 1;
			fRate = -fRate;
			fRate *= 0.25d;
			fRate += 0.50d;
		}

		return fRate;
	}

	/// <summary>
	/// Writes the gauge and max HP directly; ownership and counters are left unchanged.
	/// </summary>
	public void SetOuterSettings(double fOccupationGauge,double fMaxHP)
	{
		m_fOccupationGauge = fOccupationGauge;
		m_fMaxHP = fMaxHP;
	}

	//タワー状態の完全リセット
	public static void ResetSettings()
	{
		// Assumes the first s_iTowerNum registry slots are filled.
		for(int i=0;i<11;i++)
		{
			if(i >= s_iTowerNum) break; // 拠点要素数以内

			CObjTower cTower = s_pcTowerAll[i];
			cTower.ResetOuterSettings();
		}
	}

	//初期ゲージ取得
	protected virtual double GetInitialGauge()
	{
		// Each owner's full gauge value; towers of any other team start at 0.
		switch(m_eTeam)
		{
		case eTEAMID.EAST_TEAM:
			return 1.0;
		case eTEAMID.WEST_TEAM:
			return -1.0;
		default:
			break;
		}
		return 0;
	}

	//初期ゲージ設定
	protected virtual void SetInitialGauge()
	{
		m_fOccupationGauge = GetInitialGauge();
		m_iOccupationCountAll = 0;
		m_iOccupationCountAlly = 0;
		m_iOccupationCountEnemy = 0;
		m_iOccupationLevel = 0;
	}

	//クエストで初期設定反映用
	//チーム変更
	//制圧量設定
	public void ResetOuterSettings()
	{
		// AllClear already sets the owner to the default team. The gauge is then set from that
		// owner.
		AllClear();
		m_eTeam = m_eDefaultTeam;

		SetInitialGauge();

		//各陣営の初期設定数増加
		s_piTeamDefaultNum[(int)m_eTeam]++;
		if(m_eTeam != eTEAMID.NULL_TEAM)
		{
			s_piNowOccupiedNum[(int)m_eTeam]++;
			s_ppiGimmickOccupiedNum[(int)m_eTeam,(int)m_eGimmick]++;
		}

		// Override values come from a quest or other external setup; otherwise the values come
		// from the global tower parameters.
		if(m_bOverrideSetting==true)
		{
			m_fMaxHP = m_fOverrideTowerHP;
			m_fOccupationRange = m_fOverrideOccupationRange;
			m_fSqOccupationRange = m_fOverrideOccupationRange * m_fOverrideOccupationRange;
		}else{
			m_fMaxHP = CGameParam.Instance.Tower.TowerHP;
			m_fOccupationRange = CGameParam.Instance.Tower.GetOccupationRange();
			m_fSqOccupationRange = CGameParam.Instance.Tower.GetSqOccupationRange();
		}
	}

	//-------------------------------------------------------------------------
	//モデルへの反映
	//-------------------------------------------------------------------------
	protected virtual void SetModelColor()
	{
		if(CFixTime.IsDrawSkip()==true)		//描画スキップならなにもしない
		{
			return;
		}



		bool bKickGauge = false;

		//最後に攻撃していたチーム以外から攻撃されているか
		if(m_fKickGaugeTime > Time.realtimeSinceStartup) 	bKickGauge = true;
		eTEAMID eKickTeam = eTEAMID.NULL_TEAM;
		if(bKickGauge==true)
		{
			eKickTeam = m_eLastKickTeam;
		}



		if(this.CanFollow())
		{
			CRenderManager.MapGimmick.UpdateGimmick(ControlID(),Vector3d.ToF(TargetPos()),m_tTransform.rotation.eulerAngles.y,GetBelongTeam(),eKickTeam,LastOccupationByLocalPlayer(),IsSealedIn());
		}
		else
		{
			CRenderManager.MapGimmick.UpdateGimmick(ControlID(),GetBelongTeam(),eKickTeam,LastOccupationByLocalPlayer(),IsSealedIn());
		}
	}

	//所属チーム
	public virtual eTEAMID GetBelongTeam()
	{
		return m_eTeam;
	}

	//------------------------------------------------------------------------
	//制圧関係
	//------------------------------------------------------------------------
	//制圧値最大
	public bool IsOccupationMax()
	{
		// True at full on either side, +1 or -1.
		if(Mathd.Abs(m_fOccupationGauge) < 1.0)
		{
			return false;
		}
		return true;
	}

	//制圧可能か
	protected virtual bool CanOccupation(eTEAMID eTeam)
	{
		// E.g. EAST owns the tower at gauge 0.7: EAST qualifies because the gauge is below full,
		// and WEST qualifies because it is not the owner.
		if(m_eTeam!=eTeam)	//奪う事ができる
		{
			return true;
		}
		if(IsOccupationMax()==false)	//所有してるのに奪われている
		{
			return true;
		}
		return false;
	}

	//制圧可能な相手か
	protected virtual bool IsOccupationTarget(CPartyAgent cParty)
	{
		// Only towers without an owner object take part in CheckOcc.
		if(GetOwner() != null)
		{
			return false;
		}
		return true;
	}

	//封鎖中(客判定では知りえない）
	protected virtual bool IsSealedIn() { return false; }

	//デバッグ表示
	protected virtual void DispOccupationText() {}

	//KeySteeringWhellかとった戦場ポイント
	protected virtual void AddCapturePoint_PerSec(CPartyAgent cParty,double fOccupationOneParty)
	{
	}


	// Party 1体分の制圧力を制圧値にproceddする
	public void ApplyOccupation()
	{
		double fTotalOccu = 0;
		double fTotalOccuDirect = 0;
		m_pfTeamOccupationTotal[(int)eTEAMID.EAST_TEAM] = 0;
		m_pfTeamOccupationTotal[(int)eTEAMID.WEST_TEAM] = 0;

		m_piTargetParties[(int)eTEAMID.EAST_TEAM] = 0;
		m_piTargetParties[(int)eTEAMID.WEST_TEAM] = 0;

		bool bReverse=false;

		for(int i=(int)eTEAMID.EAST_TEAM;i<(int)eTEAMID.SPECTATOR;i++)
		{
			// EAST entries push the gauge up and WEST entries push it down.
			double fOccuMag = (i==(int)eTEAMID.EAST_TEAM) ? 1.0 : -1.0;

			if(bReverse==true)
				fOccuMag = -1.0;

			int iMax = m_plsOccupation[i].Count;

			//制圧力が強い順にするためのソート
			m_plsOccupation[i].Sort((cOccu1,cOccu2)=>
				(int)(cOccu2.m_fOccupationPower - cOccu1.m_fOccupationPower)
			);
			for(int j=0;j<iMax;j++)
			{
				double fOccupationOneParty = 0;
				if(m_plsOccupation[i][j].m_bDirect==false)
				{
					if(j==0)
					{
						// The per-tick scale 0.033333 matches the time step added elsewhere, e.g.
						// EAST powers 30 and 20 with PartyFactor 0.5 give 1.0+0.333.
						fOccupationOneParty = m_plsOccupation[i][j].m_fOccupationPower * fOccuMag * 0.033333f;
					}else{
						//拠点への制圧効果は参加人数に応じて相乗効果で上昇するが、上限値を持つ
						fOccupationOneParty = m_plsOccupation[i][j].m_fOccupationPower * CGameParam.Instance.Tower.PartyFactor * fOccuMag * 0.033333f;
					}
				}else{
					// Direct entries leave fOccupationOneParty at 0 and go only to the direct
					// total.
					fTotalOccuDirect += m_plsOccupation[i][j].m_fOccupationPower * fOccuMag;
				}

				m_pfTeamOccupationTotal[i] += fOccupationOneParty;
			}
		}

		//通常拠点に適用する際には国力補正値を駆ける
		fTotalOccu = (m_pfTeamOccupationTotal[(int)eTEAMID.EAST_TEAM] * OccupationTeamFactor(eTEAMID.EAST_TEAM))+(m_pfTeamOccupationTotal[(int)eTEAMID.WEST_TEAM] * OccupationTeamFactor(eTEAMID.WEST_TEAM));
		fTotalOccu += fTotalOccuDirect;

		//拠点で、一度に動ける制圧値分を越えていなければ適用する
		fTotalOccu = Mathd.Clamp(fTotalOccu,-CGameParam.Instance.Tower.MaxPerFrame,CGameParam.Instance.Tower.MaxPerFrame);

		m_fLastOccupationPower = fTotalOccu;

		if(!CMath.IsInfiniteZero(fTotalOccuDirect) || !CMath.IsInfiniteZero(fTotalOccu))
		{
			if(CDebugParam.Instance.WriteGameLog)
			{
				CMapMan.AddLog(string.Format("TW{0} OC{1:0.00} {2:0.00}",
					m_iIndex,fTotalOccuDirect,fTotalOccu));
			}
		}

		if(!CMath.IsInfiniteZero(m_fLastOccupationPower))	//適用値あり
		{
			//パーティクルのkickは1秒ごとのまとめで送る
			m_fCollectOccupationPower += fTotalOccu;
			m_fCollectOccupationTime += 0.033333f;
			if(m_fCollectOccupationTime>1.0 && !CMath.IsInfiniteZero(m_fCollectOccupationPower))
			{
				if(!this.IsOccupationMax()) //制圧最大まで行ったときはKICK ERROR・・・は出さない
				{
					eBELONGPARTY eP = CPartyAgent.GetLocalBelong(eTEAMID.EAST_TEAM);
					// The sign of the accumulated sum picks the kicking team, whose queued parties
					// each get capture points for the absolute sum.
					if(m_fCollectOccupationPower>0)		//TEAM1に対する効果はプラス
					{
						m_eLastKickTeam = eTEAMID.EAST_TEAM;

					}else{
						m_eLastKickTeam = eTEAMID.WEST_TEAM;
					}

					int iLastKickTeamIdx = (int)m_eLastKickTeam;
					for(int i=0;i<m_plsOccupation[iLastKickTeamIdx].Count;i++)
					{
						CPartyAgent cP = CPartyAgent.GetParty(m_plsOccupation[iLastKickTeamIdx][i].m_iPartyID);
						if(cP)
						{
							//制圧ポイント付与
							AddCapturePoint_PerSec(cP,Mathd.Abs(m_fCollectOccupationPower));
						}
					}

					//デバッグ表示
					if(CDebugParam.Instance.DispOccupation && eP!=eBELONGPARTY.UNKNOWN)
					{
						Color cCol;

						if(m_fCollectOccupationPower>0)		//TEAM1に対する効果はプラス
						{
							if(eP==eBELONGPARTY.FRIEND)
							{
								cCol = new Color(0.3f,0.3f,1,1);
							}else
							{
								cCol = new Color(1,0.5f,0.5f,1);
							}
						}else{
							if(eP==eBELONGPARTY.ENEMY)
							{
								cCol = new Color(0.3f,0.3f,1,1);
							}else
							{
								cCol = new Color(1,0.5f,0.5f,1);
							}
						}

						COneShotText.Birth(string.Format("{0:0.00}",m_fCollectOccupationPower),cCol,2,m_tTransform.position,m_tTransform.position + CMenuMan.Instance.GameCamera.transform.up*10,2);
					}

					if(CDebugParam.Instance.WriteGameLog)
					{
						CMapMan.AddLog(string.Format("TW{0} DAM {1} {2:0.00}",
							m_iIndex,CDef.TEAMSTRINGS[(int)m_eLastKickTeam],m_fCollectOccupationPower));
					}
				}

				//初期化しているのでKICKERRORは出ない
				m_fCollectOccupationTime=0;
				m_fCollectOccupationPower=0;
			}

			//ゲージ表現
			//tPerUpdate:制圧された比率
			double tPerUpdate = m_fLastOccupationPower/m_fMaxHP;
			double fLastGauge = m_fOccupationGauge;
			m_fOccupationGauge += tPerUpdate;
			// ChangeColor sees the unclamped value, so a step that overshoots ±1 still crosses the
			// threshold before the clamp.
			ChangeColor(fLastGauge);

			m_fOccupationGauge = Mathd.Clamp(m_fOccupationGauge,-1.0,1.0);

			//ゲージを変化させた。
			if(!CMath.IsInfiniteZero(fLastGauge-m_fOccupationGauge))
			{
				// Only a real change restarts the one-second kick display; pushing an already full
				// gauge does not.
				m_fKickGaugeTime = Time.realtimeSinceStartup + 1;
			}
		}

		//今フレームの制圧力をクリアする
		for(int i=(int)eTEAMID.EAST_TEAM;i<(int)eTEAMID.SPECTATOR;i++)
		{
			// The queues last one tick; CheckOcc refills them before the next FixedUpdate.
			m_plsOccupation[i].Clear();
		}
	}

	//Party処理外でのタワーの処理（制圧値継続戦場ポイントの加算）
	public virtual void ApplyEffective()
	{
		if(m_eTeam!=eTEAMID.NULL_TEAM) //制圧されている状態
		{
			// Counts held time in 0.033333 steps for every fixed tick a team owns the tower.
			m_fContinueOccupationTime += 0.033333f;
		}
	}

	//fLastOccupationGauge：直前の制圧値
	//bCanNeutral:  false:ゲージ 0 で中立にならない。true:中立になる（未使用）
	protected virtual void ChangeColor(double fLastOccupationGauge,bool bCanNeutral = false)
	{
		// Neutral towers fall to whichever side first reaches ±1. An owned tower changes hands
		// only at the opposite extreme, so crossing 0 keeps the owner.
		if(m_eTeam == eTEAMID.NULL_TEAM && fLastOccupationGauge < 1.0 && m_fOccupationGauge >= 1.0)
		{
			// OccupationDamage runs before m_eTeam changes, so inside it m_eTeam is still the
			// previous owner.
			OccupationDamage(eTEAMID.EAST_TEAM);
			m_eTeam = eTEAMID.EAST_TEAM;
			return;
		}
		if(m_eTeam == eTEAMID.NULL_TEAM && fLastOccupationGauge >-1.0 && m_fOccupationGauge <=-1.0 )
		{
			OccupationDamage(eTEAMID.WEST_TEAM);
			m_eTeam = eTEAMID.WEST_TEAM;
			return;
		}
		if(m_eTeam == eTEAMID.EAST_TEAM && fLastOccupationGauge >-1.0 && m_fOccupationGauge <=-1.0 )
		{
			// The losing owner's held counts drop here, and OccupationDamage adds them to the new
			// owner.
			s_piNowOccupiedNum[(int)m_eTeam]--;
			s_ppiGimmickOccupiedNum[(int)m_eTeam,(int)m_eGimmick]--;
			//奪われるとき。初期TEAMと一致しているものは元に戻る（HUD）
			if(m_eDefaultTeam == eTEAMID.EAST_TEAM)
			{
				// Counts towers that their default team has lost.
				s_piTeamOccupiedNum[(int)m_eTeam]++;
			}
			OccupationDamage(eTEAMID.WEST_TEAM);
			m_eTeam = eTEAMID.WEST_TEAM;
			return;
		}
		if(m_eTeam == eTEAMID.WEST_TEAM&& fLastOccupationGauge <1.0  && m_fOccupationGauge >= 1.0 )
		{
			s_piNowOccupiedNum[(int)m_eTeam]--;
			s_ppiGimmickOccupiedNum[(int)m_eTeam,(int)m_eGimmick]--;
			//奪われるとき。初期TEAMと一致しているものは元に戻る（HUD）
			if(m_eDefaultTeam == eTEAMID.WEST_TEAM)
			{
				s_piTeamOccupiedNum[(int)m_eTeam]++;
			}
			OccupationDamage(eTEAMID.EAST_TEAM);
			m_eTeam = eTEAMID.EAST_TEAM;
			return;
		}
		if(bCanNeutral == true && CMath.IsInfiniteZero(fLastOccupationGauge))				//飛行機能になるタイプの拠点ではここでチームを変える
		{
			s_piNowOccupiedNum[(int)m_eTeam]--;
			s_ppiGimmickOccupiedNum[(int)m_eTeam,(int)m_eGimmick]--;
			OccupationDamage(eTEAMID.NULL_TEAM);
			m_eTeam = eTEAMID.NULL_TEAM;
			return;
		}
	}

	//戦場ポイントのテロップ文章
	protected virtual string GetOcccpaidNarrationText(eBELONGPARTY eBelong,eTEAMID eNewTeam,out int iAddTotalBp,out eBATTLEPOINT_NAME eBpName)
	{
		MBattlepointMasterData cBpMd;
		MBattlepointMaster.Instance.TryGetMasterData((int)CapturedBattlePointName(),out cBpMd);

		// The points scale with the new team's queued parties this tick. Called from
		// ForceOccupation, that list is normally empty and the total is 0.
		iAddTotalBp = cBpMd.Point*m_plsOccupation[(int)eNewTeam].Count;
		eBpName = (eBATTLEPOINT_NAME)cBpMd.Bp_name;

		return TextManager.Instance.GetText(eTEXT.BP_NAME,(int)eBpName);
	}


	//take iNewTeam
	//奪取　または最小値（０）に落ちた時（HUD）
	protected virtual void OccupationDamage(eTEAMID eNewTeam)
	{
		int iNewTeamIdx = (int)eNewTeam;

		// Held-time points restart from zero for the new owner.
		m_fContinueOccupationTime=0;		//これからの戦場ポイントを0から数える。
										//減った時点で相手の1時間持っているポイントは無効。
		s_piNowOccupiedNum[iNewTeamIdx]++;	//HUD
		s_ppiGimmickOccupiedNum[iNewTeamIdx,(int)m_eGimmick]++;	//各陣営の各ギミック占有数

		//clock record
		CMapMan.AddLog(string.Format("TOWER{0} OCC {1}",
			m_iIndex,
			Ord.Client.CDef.TEAMSTRINGS[iNewTeamIdx]
			)
		);

		//テロップの前にすでにチームがOFFになっている

		eBELONGPARTY eP = CPartyAgent.GetLocalBelong(eNewTeam);			//自陣営に向けて処理
		// Narration and the points telop are shown only when the new team resolves to a local
		// side; the speech bubble also needs the local player to be on that team.
		if(eP != eBELONGPARTY.UNKNOWN)
		{
			int iAddTotalBp;
			eBATTLEPOINT_NAME eBpName;
			string sNarration = GetOcccpaidNarrationText(eP,eNewTeam,out iAddTotalBp,out eBpName);

			//自分が奪ったタワーなら吹き出し
			if( CPartyAgent.GetLocalPlayer() && CPartyAgent.GetLocalPlayer().m_eTeam == eNewTeam )
			{
				CRenderManager.Telop.PlayNarration(
					sNarration,
					eNewTeam,
					NarrationIconName(),
					string.Empty,
					string.Empty);
			}

			//テロップ出力
			CRenderManager.FieldObject.Field2DObjectMan.PlayGimmickBPTelop(ControlID(),
			                                                               eBATTLEPOINT_CATEGORY.CAPTURE_POINT,
			                                                               iAddTotalBp,
			                                                               TextManager.Instance.GetText(eTEXT.BP_NAME,(int)eBpName),
			                                                               eNewTeam);
		}

		//拠点奪取彩色エフェクト
		CRenderManager.MapGimmick.PlayCompleteOccupationAction(ControlID());

		//奪取したPartyIDを保持
		m_dtLastOccupaid.Clear();
		// The capturers are the parties queued for the new team in the same tick, since
		// ApplyOccupation clears the queues only after ChangeColor.
		for(int i=0; i<m_plsOccupation[iNewTeamIdx].Count; i++)
		{
			CPartyAgent cP = CPartyAgent.GetParty(m_plsOccupation[iNewTeamIdx][i].m_iPartyID);
			if( !!cP )
			{
				m_dtLastOccupaid.Add(cP.m_sPartyID+" "+cP.m_sUserID,cP);
				
				if(cP.IsLocalPlayer())
				{
					//奪取した陣営が初期陣営じゃない
					if(IsGimmick(eMAP_GIMMICK.BLACKBOARD)==true && m_eDefaultTeam!=eNewTeam)
					{
						CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ENEMY_GIMMICK_CAPTURE,(int)m_eGimmick);
					}else{
						CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_GIMMICK_CAPTURE,(int)m_eGimmick);
					}
								
					CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM,63);
				}
			}
		}

		//奪われた回数
		{
			int iVal = m_iOccupationLevel;
			m_iOccupationCountAll++;
			// A neutral-default tower gains a level on every capture. Otherwise a capture by the
			// default team raises the level and one by the other team lowers it.
			if(m_eDefaultTeam==eTEAMID.NULL_TEAM)	//声明にニュートラル属性あり
			{
				m_iOccupationLevel++;
			}else
			if(eNewTeam==m_eDefaultTeam)	//基礎の例
			{
				m_iOccupationCountAlly++;
				m_iOccupationLevel++;
			}else{
				m_iOccupationCountEnemy++;
				m_iOccupationLevel--;
			}
			// Kept in 0..9; e.g. an enemy capture at level 0 stays at 0, and ChangeLevel is not
			// called.
			m_iOccupationLevel = Mathd.Clamp(m_iOccupationLevel,0,9);
			if(iVal!=m_iOccupationLevel)
			{
				ChangeLevel(m_iOccupationLevel>iVal ? true : false);
			}
		}
		//HP 1～10段階
		//条件は推奨レベルなどの増減
		//アイテムで強化できない条件はやめておいた方が良さそう・・
		if(m_bGrowthHP==true)
		{
			if(m_bUseOccupationLevel==true)
			{
				// Level mode: level 0 uses the override HP, and level n uses table entry n-1,
				// capped at 8.
				if(m_iOccupationLevel==0)
				{
					m_fMaxHP = m_fOverrideTowerHP;
				}else{
					m_fMaxHP = m_piMaxHP[Mathd.Min(m_iOccupationLevel-1,MAXOCCUPATIONLEVEL-1)];
				}
			}else{
				// The count was just incremented, so it is at least 1 here and entry 0 of the
				// table is not read; the index is capped at 9.
				if(m_iOccupationCountAll==0)
				{
					m_fMaxHP = m_fOverrideTowerHP;
				}else{
					m_fMaxHP = m_piMaxHP[Mathd.Min(m_iOccupationCountAll,MAXHPCOUNTMAX-1)];
				}
			}
		}
	}

	protected virtual void ChangeLevel(bool bPlus)
	{
		// Only a popup text is shown, and only when both level mode and the occupation debug
		// display are on.
		if(m_bUseOccupationLevel!=true)
		{
			return;
		}
		if(CDebugParam.Instance.DispOccupation==false)
		{
			return;
		}
		{
			//デバッグ表示

			Color cCol = Color.white;
			if(m_eDefaultTeam==eTEAMID.NULL_TEAM)
			{
				if(m_eTeam == eTEAMID.WEST_TEAM)
				{
					cCol = new Color(0.4f,0.4f,1,1);
				}else{
					cCol = new Color(1,0.6f,0.6f,1);
				}
			}else if(m_eDefaultTeam == eTEAMID.WEST_TEAM)
			{
				cCol = new Color(0.4f,0.4f,1,1);
			}else{
				cCol = new Color(1,0.6f,0.6f,1);
			}

			COneShotText.Birth(
				bPlus ? "LEVEL UP!!!" : "LEVEL DOWN..",
				cCol,5,m_tTransform.position,
				bPlus ? m_tTransform.position + CMenuMan.Instance.GameCamera.transform.up*12 : m_tTransform.position + -CMenuMan.Instance.GameCamera.transform.up*12,3);
		}
	}

	//チーム特別ボーナス
	protected virtual double OccupationTeamFactor(eTEAMID eTeam)
	{
		// Multiplier on each team's summed power in ApplyOccupation; the base class applies none.
		return 1.0;
	}

	protected virtual eBATTLEPOINT_NAME CapturedBattlePointName()
	{
		return eBATTLEPOINT_NAME.IMPORTANT_CAPTURE_SUCCESS;
	}

	// 1チームなることができる最大人数を返す（制圧中でも可能な人数を返す）
	public static int TargetPartiesMax(eTEAMID eTeam)
	{
		// Integer share of parties per qualifying tower, e.g. 7 parties and 3 towers give 2; 0
		// qualifying towers give 0.
		int iQualify = CObjTower.GetQualifyOccupationNumber(eTeam);
		int iTotal = CPartyAgent.GetPartyNumber(eTeam);
		if(iQualify<=0)
		{
			return 0;
		}
		return iTotal/iQualify;
	}

	protected bool LastOccupationByLocalPlayer()
	{
		// True for 3 AbsTime units after the local player last queued occupation here.
		if(m_iLastOccupationByLocalPlayerAT > CFixTime.AbsTime-3)  //本番値
		{
			return true;
		}
		return false;
	}

	//TowerRange内にPartyがいた場合
	protected CObjTower DoOccupation(CPartyAgent cParty)
	{
		//クエストの一部でPartyはいるが制圧力を得ない設定
		if(CMenuMan.Instance.IsQuest()==true)
		{
			if(CMenuMan.Instance.QuestSetting.m_bNoOccupation==true)
			{
				return null;
			}
		}

		// GetInRange fills m_pfUnitPowers and returns how many units count; with none the party
		// adds nothing.
		int iAlive = cParty.GetInRange(ref m_pfUnitPowers);
		if(iAlive<=0)
		{
			return null;
		}
		// The list is indexed by the party's integer team, so only teams with a list slot can
		// occupy.
		m_plsOccupation[cParty.m_iTeam].Add(new COccupation(iAlive,m_pfUnitPowers,cParty.m_iPartyID));
		//Party最終制圧時間更新
		cParty.m_iOccupationLastTime = CFixTime.AbsTime;
		if(cParty.IsLocalPlayer())
		{
			m_iLastOccupationByLocalPlayerAT = CFixTime.AbsTime;
		}
		// Occupying a tower held by another team also records the engagement time and this tower
		// on the party.
		if(m_eTeam != eTEAMID.NULL_TEAM && m_eTeam!=cParty.m_eTeam)
		{
			//Party最終交戦時間
			cParty.m_iOccupationEnemyLastTime = CFixTime.AbsTime;
			//Party「最後に交戦した拠点」
			cParty.m_cLastOccupationTower = this;
		}
		return this;
	}


	public CObjTower ForceOccupation(eTEAMID eTeam)
	{
		// Refused when the team already owns the tower at full gauge.
		if(CanOccupation(eTeam)==false)
		{
			return null;
		}

		double fLastOccupationGauge = m_fOccupationGauge;

		if(eTeam==eTEAMID.EAST_TEAM)
		{
			m_fOccupationGauge = 1.0;
		}else
		if(eTeam==eTEAMID.WEST_TEAM)
		{
			m_fOccupationGauge = -1.0;
		}else{

			// Any other team sets the gauge to 0, which never changes the owner in ChangeColor
			// with the default arguments.
			m_fOccupationGauge = 0;
		}

		// Ownership and counters change only through the usual ChangeColor transitions.
		ChangeColor(fLastOccupationGauge);

		return this;
	}


	//Party１体分のTowerOccを実行
	public static void CheckOcc(CPartyAgent cParty)
	{
		if(s_iTowerNum<=0)
		{
			return;
		}
		int j = 0;

		//ソート用拠点
		{
			for(int i=0;i<s_iTowerNum;i++)
			{
				CObjTower cTower = s_pcTowerAll[i];
				// Towers with an owner object are left out of both the distance sort and
				// targeting.
				if(cTower.IsOccupationTarget(cParty)==false)
				{
					continue;
				}
				s_pcTowerSort[j] = cTower;
				cTower.m_fTempDistSq = CMath.sqDistanceXZ(cTower.m_vPositiond,cParty.m_vPositiond);
				j++;
			}

			//距離昇順ソート
			System.Array.Sort(s_pcTowerSort,0,j);
		}


		// ＰＡＲＴＹの拠点参加状態を初期化
		cParty.m_cInsideTower = null;
		// Cleared each call, so a party that has left every range ends up with no inside,
		// occupation or territory tower.
		cParty.m_cOccupationTower = null;		//制圧拠点
		cParty.m_cTerritoryTower = null;		//所有拠点

		// Only the nearest tower is tested, and the range check is strict, so a party exactly on
		// the edge is outside.
		if(j>0 && CMath.sqDistanceXZ(s_pcTowerSort[0].m_vPositiond,cParty.m_vPositiond) < s_pcTowerSort[0].m_fSqOccupationRange)
		{
			cParty.m_cInsideTower = s_pcTowerSort[0];

			if(s_pcTowerSort[0].CanOccupation(cParty.m_eTeam))
			{
				//最も近い拠点で制圧する
				cParty.m_cOccupationTower = s_pcTowerSort[0];
				cParty.m_cOccupationTower.DoOccupation(cParty);
			}
			// Territory is set even when the owner's gauge is full and no occupation happens.
			if(s_pcTowerSort[0].m_eTeam==cParty.m_eTeam)
			{
				cParty.m_cTerritoryTower = s_pcTowerSort[0];
			}
		}

		//ターゲット決定が回数が多いので、NPCのみで行う
		if(cParty.IsNPC())
		{
			// 指定の時間を過ぎたら、もう一度目標を決める
			if(cParty.m_iNextSetTowerTime <= CFixTime.AbsTime)
			{
				// 再決定の予定時間を決める
				cParty.m_iNextSetTowerTime = CFixTime.AbsTime + CFixTime.FtoI(CMath.RandRange(CGameParam.Instance.Party.NPCTowerSetInterval_Min,CGameParam.Instance.Party.NPCTowerSetInterval_Max));
				
				// NPCの目標を決める:どこでもいいから制圧されていない拠点を攻撃する
				CObjTower cTargetWork = null;
				// Takes the nearest tower that is not over-subscribed and is capturable; if none
				// qualifies, the previous target is kept.
				for(int i = 0; i < j; ++i)
				{
					// 近い拠点から順に調べる.
					cTargetWork = s_pcTowerSort[i];

					if(cTargetWork.m_piTargetParties[cParty.m_iTeam]<=TargetPartiesMax(cParty.m_eTeam))
					{
						bool can = false;
						
						// 制圧可能か  制圧対象の拠点は単独でも攻撃できる
						if(cTargetWork.CanOccupation(cParty.m_eTeam))
						{
							can = true;
						}

						// 有効なターゲットなら決定する
						if(can)
						{
							cParty.m_cTargetTower = cTargetWork;
							break;
						}
					}
				}
			}

			//目標人数カウント
			if(cParty.m_cTargetTower != null)
			{
				// Incremented on every call, so after a tick's CheckOcc pass it counts this tick's
				// NPCs that target the tower.
				cParty.m_cTargetTower.m_piTargetParties[cParty.m_iTeam]++;
			}
		}
	}
}

} // namespace
