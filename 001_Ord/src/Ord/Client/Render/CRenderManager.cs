/*
 * Acts as a static front for the rendering side. Initialize finds the scene's manager components
 * by GameObject name and caches them in static fields. The other methods either forward calls to
 * those components or write values into the shared CRenderData tables that the rendering
 * components read. Two flags, for briefing and battle, track the current presentation mode, and
 * EndBattleMode unwinds whichever of them is set. Apart from the reset paths and a few getters,
 * most methods use the cached references without null checks, so Initialize must have found the
 * matching objects first.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Menu;
using Ord.Client.Render.Effect;
using Ord.Client.Render.Data;
using Ord.Client.Render.Data.RenderClass;
using Ord.Client.Render.Character;
using Ord.Client.Render.UI;


namespace Ord.Client.Render
{
//----------------------------------------------------------------------//
// 
// 描画全般のメッソドを提供する描画側のマネージャ
//
//----------------------------------------------------------------------//
public class CRenderManager
{
	//メニューマネージャインスタンス
	static private CUIBattlePanelManager	s_UIBattlePanelManager;
	/// <summary>
	/// Null until Initialize finds the "BattlePanel" object. Telop, UICameraButton and most UI
	/// calls below reach their targets through this reference.
	/// </summary>
	static public	CUIBattlePanelManager	UIBattlePanelManager{ get{ return s_UIBattlePanelManager; } }
	/// <summary>
	/// Goes through UIBattlePanelManager, so reading it before Initialize has found the battle
	/// panel throws a NullReferenceException.
	/// </summary>
	static public	CUITelop				Telop{ get{ return UIBattlePanelManager.Telop; } }

	static private CStampManager			s_cStampManager;
	/// <summary>
	/// Stays null if Initialize finds no "RenderManager" object. ResetRenderObjectData checks for
	/// that; the other users do not.
	/// </summary>
	static public  CStampManager			Stamp{ get{ return s_cStampManager; } }
	static private CSkillEffectManager		s_cSkillEffectManager;
	/// <summary>
	/// Private, and used only by GetSkillEffectSet.
	/// </summary>
	static private CSkillEffectManager		SkillEffectManager{ get{ return s_cSkillEffectManager; } }
	static private CFieldEffectManager		s_cFieldEffectManager;
	static public  CFieldEffectManager		FieldEffect{ get{ return s_cFieldEffectManager; } }
	static private CCharacterManager		s_cCharacterManager;
	static public  CCharacterManager		CharacterManager{ get{ return s_cCharacterManager; } }
	static private COrdFogOfWarController	s_cOrdFogOfWarController;
	/// <summary>
	/// Unlike the other references, this one is also resolved lazily. While the cached value is
	/// null, each read searches the scene again and caches the component once the object exists. It
	/// returns null while no such object is present.
	/// </summary>
	static public  COrdFogOfWarController	FoW{
		get{
			if( s_cOrdFogOfWarController == null ){
				if( GameObject.Find("OrdFogOfWar") != null ){
					s_cOrdFogOfWarController = GameObject.Find("OrdFogOfWar").GetComponent<COrdFogOfWarController>();
				}
				else {
					return null;
				}
			}
			return s_cOrdFogOfWarController;
		}
	}
	static private CCommonFieldObject       s_cCommonFieldObject;
	/// <summary>
	/// Shares the "RM_CommonFieldObject" lookup done in Initialize. The march-line, destination and
	/// ace-crown methods below call it without a null check.
	/// </summary>
	static public  CCommonFieldObject		FieldObject{ get{ return s_cCommonFieldObject;} }

	static private CMapGimmickManager s_cMapGimmickManager;
	/// <summary>
	/// Lives on the same "RenderManager" object as the stamp manager. Both are assigned together.
	/// </summary>
	static public  CMapGimmickManager MapGimmick { get{ return s_cMapGimmickManager; } }

	//演出中モードON/OFF(ブリーフィング/対戦)
	static private	bool	s_isBriefingMode;
	//演出中モードON/OFF(ブリーフィング/対戦)
	static public	bool	BriefingMode{get{ return s_isBriefingMode; } }

	//対戦中モードON/OFF
	static private	bool	s_isBattleMode;
	//対戦中モードON/OFF
	static public	bool	isBattleMode{get{ return s_isBattleMode; } }

	//カメラ操作ボタン用
	static public	CUICameraControllButton	UICameraButton{ get{ return UIBattlePanelManager.CameraControllButton; } }

	//-- 初期化 --//
	static public void Initialize()
	{
		//フィールドオブジェクトの取得
		if( GameObject.Find("RM_CommonFieldObject") != null ){ 
			// Each lookup is guarded on its own, so a missing object only skips that reference. On
			// a repeated call, a reference whose object is now missing keeps its earlier value
			// instead of being cleared.
			s_cCommonFieldObject = GameObject.Find("RM_CommonFieldObject").GetComponent<CCommonFieldObject>();
		}
		//キャラクターマネージャの取得
		if( GameObject.Find("RM_Character") != null ){ 
			s_cCharacterManager = GameObject.Find("RM_Character").GetComponent<CCharacterManager>();
		}
		//エフェクトマネージャの取得
		if( GameObject.Find("RM_Effect") != null ){ 
			// The field-effect and skill-effect managers are two components on the same
			// "RM_Effect" object.
			s_cFieldEffectManager = GameObject.Find("RM_Effect").GetComponent<CFieldEffectManager>();
			s_cSkillEffectManager = GameObject.Find("RM_Effect").GetComponent<CSkillEffectManager>();
		}
		//FoWの取得
		if( GameObject.Find("OrdFogOfWar") != null ){ 
			// Caches the fog controller right away when it already exists; otherwise the FoW
			// getter retries later.
			s_cOrdFogOfWarController = GameObject.Find("OrdFogOfWar").GetComponent<COrdFogOfWarController>();
		}
		//スタンプマネージャの取得
		if( GameObject.Find("RenderManager") != null ){ 
			s_cStampManager = GameObject.Find("RenderManager").GetComponent<CStampManager>();
			s_cMapGimmickManager = GameObject.Find("RenderManager").GetComponent<CMapGimmickManager>();
		}
		//描画側メニューマネージャの取得
		if( GameObject.Find("BattlePanel") != null ){ 
			s_UIBattlePanelManager = GameObject.Find("BattlePanel").GetComponent<CUIBattlePanelManager>();
		}
	}

	//-- 全リセット --//
	static public void ResetRenderData()
	{
		// Does a full reset. It clears the shared render data and the kill-detail data, clears the
		// map gimmick data, and then resets the scene objects.
		CLogMan.Log("// ResetAllRenderData" ,eLOGCOLOR.o );

		//演出用データのリセット
		CRenderData.ResetAllData();
		// The kill-detail data is reset here and again in BattleJoinPlayer, so both entry points
		// start with empty kill telops.
		CBattleResultManager.Instance.MyKillDetailData.ResetData();

		//マップギミックのリセット
		if( MapGimmick != null )
			MapGimmick.DataClear();

		// Passes true so that the minimap is reset along with everything else.
		ResetRenderObjectData(true);
	}

	//-- オブジェリセット --//
	static public void ResetRenderObjectData( bool minimapReset )
	{
		//フィールドオブジェクトの設定
		if( FieldObject != null )
		{
			// Each component is null-checked, so this reset also works when Initialize found only
			// some of the scene objects.
			FieldObject.ResetData();
		}
		//フィールドエフェクトの設定
		if( FieldEffect != null )
		{
			FieldEffect.ResetData();
		}
		//キャラクターUIの設定
		if( CharacterManager != null )
		{
			CharacterManager.ResetData();
		}
		//ＵＩの設定
		if( UIBattlePanelManager != null )
		{
			// Only the UI manager receives minimapReset. BattleJoinPlayer passes false, so the
			// minimap state survives joining.
			UIBattlePanelManager.ResetData( minimapReset );
		}
		//スタンプ表示OFF
		if( Stamp != null ){ Stamp.OffRenderStampSelect(); }
		//マップギミック
		if( MapGimmick != null ){ MapGimmick.ResetData(); }

		//タワー
		foreach( CTowerData data in CRenderData.TowerData.Values )
		{
			// Iterates every tower entry in CRenderData.TowerData and skips entries that have no
			// controller assigned.
			if( data.m_cTowerController != null )
				data.m_cTowerController.ResetData();
		}
	}
	
	//ゲーム準備時のマップロード後に呼ばれる同期初期化
	static public void GamePreparationMapLoadAfter()
	{
		// The lazy FoW getter may find the fog object here even if it did not exist when
		// Initialize ran.
		if( FoW != null )
		{
			FoW.ResetFog();
		}
	}

	//-- ブリーフィングモード --//
	static public void BriefingRoomMode( bool isOn )
	{
		//演出中ステータスの設定
		s_isBriefingMode = isOn;
		// The flag is stored before any other step, so BriefingMode already reports the new state
		// during the calls that follow.
		CLogMan.Log("// BriefingMode:" + isOn ,eLOGCOLOR.o );

		// Turning on runs these steps in order: object reset, gimmick placement, fog, field-object
		// setup, option-based load settings, then the gauge type. None of these calls checks for
		// null, so the map gimmick, fog, field object and battle panel must all exist.
		if( isOn )
		{
			//オブジェクトのリセットデータ
			ResetRenderObjectData(true);
			//同期しないギミックを同期した位置に持ってくる
			MapGimmick.BriefingStart();
			//ブリーフィング用にフォグを全て解除する
			FoW.SetLightingFogPosition( 0, Vector3.zero, 500 );

			//演出用フィールドオブジェクト設定
			FieldObject.GameStartSetting();
			//オプションの設定を受けて負荷軽減値の設定
			SetOptionSetting();

			//隊員数表記値の初期化
			SetVictoryGuageType( eBATTLECONDITION.TEAMBATTLEPOINT );
		}
		else
		{
			//ブリーフィングモード終了
			FoW.SetLightingFogPosition( 0, Vector3.zero, 0 );
		}
		//UIの表示ステータス調整
		BattleUIRender( isOn );
		//UIの演出用モード切り替え
		UIBattlePanelManager.SetBriefingRoomUIMode( isOn );
	}
	
	//-- 戦闘スタートモード --//
	static public void StartBattleMode()
	{
		// Sets the battle flag that EndBattleMode later checks. The render settings are applied as
		// the last step, after the UI has switched to battle.
		CLogMan.Log("// BattleStart" ,eLOGCOLOR.o );
		s_isBattleMode = true;

		//演出用フィールドオブジェクト設定
		FieldObject.GameStartSetting();

		//ＵＩのステータス切り替え
		UIBattlePanelManager.SetBattleStart();
		//UIの表示ステータス調整
		BattleUIRender( true );

		//描画設定の読み込み
		CRenderSetting.Instance.SetRenderSetting();
	}

	//参加者表示
	static public void BattleJoinPlayer()
	{
		// Shows map gimmicks and both portals. Portals appear only if InitPortalData stored their
		// controllers; otherwise SetRenderPortal just logs.
		CLogMan.Log("// PlayerJoin" ,eLOGCOLOR.o );

		//マップギミック
		MapGimmick.Render = true;

		// The object reset below passes false, so the minimap keeps its state. The short fade-in
		// is the final step.
		SetRenderPortal( true );
		//オブジェクトの初期化
		ResetRenderObjectData(false);
		//キルテロップの初期化
		CBattleResultManager.Instance.MyKillDetailData.ResetData();

		//参加者用ステータスの初期化
		UIBattlePanelManager.BattleJoinPlayer();

		//演出用ロード終了時の演出
		CFadeManager.FadeIn( 0.2f );
	}

	//-- 戦闘終了、ブリーフィング終了 --//
	static public void EndBattleMode()
	{
		// If neither mode is active, only SetOptionSetting runs. Example: briefing on and battle
		// off leads to BriefingRoomMode(false), then the object reset, SetBattleEnd and hiding the
		// battle UI.
		CLogMan.Log("// BattleEnded/ Battle:"+s_isBattleMode + " / Briefing:"+s_isBriefingMode ,eLOGCOLOR.o );

		//戦闘中、ブリーフィング中なら初期化
		if( s_isBattleMode || s_isBriefingMode )
		{
			// BriefingRoomMode(false) clears the briefing flag and restores the fog value. It also
			// calls BattleUIRender(false) and SetBriefingRoomUIMode(false) before the shared steps
			// below.
			if( s_isBriefingMode )
			{
				//ブリーフィングモード終了
				BriefingRoomMode(false);
			}

			if( s_isBattleMode )
			{
				s_isBattleMode = false;
			}

			//オブジェリセット
			ResetRenderObjectData(true);

			//ＵＩのステータス切り替え
			UIBattlePanelManager.SetBattleEnd();
			//UIの表示ステータス調整
			BattleUIRender( false );
		}

		//オプションの設定を受けて負荷軽減値の設定
		SetOptionSetting();
	}

	//-- フォグの可視判定の取得 --//
	static public bool GetFogStatus( int partyNo )
	{
		//味方は視界内
		switch( CRenderData.PartyData[partyNo].m_eBelongParty )
		{
		// Player and friend parties count as visible without asking the fog. The belong value is
		// the one last stored by UpdatePartyData for this party number.
		case eBELONGPARTY.PLAYER:
		case eBELONGPARTY.FRIEND:
			return true;
		case eBELONGPARTY.ENEMY:
			// Enemies are visible only when the fog area reports their stored world position as
			// visible. Any other belong value returns false.
			return FoW.FowArea.CheckFogStatus( CRenderData.PartyData[partyNo].m_WorldPosition );
		}
		
		return false;
	}
	
	//-- フォグの可視判定※座標 --//
	static public bool GetFogStatusPos( Vector3 pos )
	{
		// Uses FoW directly, so this throws if the fog object does not exist yet.
		return FoW.FowArea.CheckFogStatus( pos );
	}
	
	//フォグのエリア設定
	static public void SetFogAreaSize( Bounds navBounds )
	{
		// Uses half the sum of the absolute coordinates, which equals the half extent when the
		// bounds span the origin. Both sizes are then enlarged by five percent. Example: x from
		// -100 to 100 gives (100+100)*0.5 = 100, then 105.
		float width  = ( Mathf.Abs( navBounds.max.x ) + Mathf.Abs( navBounds.min.x ) ) * 0.5f;
		float height = ( Mathf.Abs( navBounds.max.z ) + Mathf.Abs( navBounds.min.z ) ) * 0.5f;
		width  *= 1.05f;
		height *= 1.05f;

		// The center is the midpoint of min and max. Example: x from -80 to 120 gives 20.
		float centerX = ( navBounds.max.x + navBounds.min.x ) * 0.5f;
		float centerZ = ( navBounds.max.z + navBounds.min.z ) * 0.5f;

		// The int casts truncate toward zero, so 105.9 becomes 105 and -12.7 becomes -12.
		FoW.SetFogArea( (int)width, (int)height, (int)centerX, (int)centerZ );
	}

	//-- 必殺技時のフォグ描画状態を検知 --//
	static public void SetSkillPerformanceMode( float time, bool isForceOff = false )
	{
		// Forwards the time and force-off flag to the fog controller unchanged.
		FoW.SetSkillPerformanceFog( time, isForceOff );
	}

	//-- 必殺技演出データの取得 --//
	static public CSkillEffectSet GetSkillEffectSet( string skillName )
	{
		// Looks up effect data by skill name in the skill-effect manager found on "RM_Effect".
		return SkillEffectManager.GetSkillEffectSet( skillName );
	}
	
	//-- 戦闘ＵＩの表示 --//
	static public void BattleUIRender( bool isView, bool isVisible = false )
	{
		// isVisible defaults to false when callers pass only isView.
		UIBattlePanelManager.SetBattleUIRender( isView, isVisible );
	}
	
	//-- 負荷軽減の項目セット --//
	static public void SetOptionSetting()
	{
		//フィルターの負荷軽減
		switch( CLocalSaveData.m_SaveData.Option.Filter )
		{
		// Filter level: high keeps both fast bloom and unit colour change, medium turns off bloom
		// only, and low turns off both. Values outside these three cases leave the settings
		// unchanged.
		case COption.eLEVEL.HIGHLEVEL:
			CRenderSetting.Instance.NoFastBloom       = false;
			CRenderSetting.Instance.NoUnitColorChange = false;
			break;
		case COption.eLEVEL.MIDLEVEL:
			CRenderSetting.Instance.NoFastBloom       = true;
			CRenderSetting.Instance.NoUnitColorChange = false;
			break;
		case COption.eLEVEL.LOWLEVEL:
			CRenderSetting.Instance.NoFastBloom       = true;
			CRenderSetting.Instance.NoUnitColorChange = true;
			break;
		}

		//ユニットの負荷軽減
		switch( CLocalSaveData.m_SaveData.Option.Unit )
		{
		// Unit level: high uses no common sprites, medium sets both flags, and low sets only
		// OnlyCommonSprite. UpdateCharacterData reads these flags when it runs, so a change here
		// affects only later updates.
		case COption.eLEVEL.HIGHLEVEL:
			CRenderSetting.Instance.OnlyCommonSprite   = false;
			CRenderSetting.Instance.NoPlayerCommonSprite = false;
			break;
		case COption.eLEVEL.MIDLEVEL:
			CRenderSetting.Instance.OnlyCommonSprite   = true;
			CRenderSetting.Instance.NoPlayerCommonSprite = true;
			break;
		case COption.eLEVEL.LOWLEVEL:
			CRenderSetting.Instance.OnlyCommonSprite   = true;
			CRenderSetting.Instance.NoPlayerCommonSprite = false;
			break;
		}
	}

	//キャラクターデータの更新
	static public void UpdateCharacterData(
		int             unitNo,
		int             partyNo, 
		int             rankNo, 
		float           hp,
		Vector3         pos, 
		float           degAngle, 
		eUNITANIMATION  anim,
		float           animSpeed,
		bool            isSortie,
		bool			isSelect,
		MUnitMasterData unitStatMasData = null,
		MUnitListMasterData unitListMasData = null,
		string          modelName		= ""
	)
	{
		//キャラクターのデータを取得
		CCharacterData cd = CRenderData.CharacterData[unitNo];

		//PartyNoを格納
		cd.m_BelongPartyNo = partyNo;

		//RankNoの格納
		cd.m_RankNo = rankNo;

		//パーティーデータにRankNoの情報を格納
		CRenderData.PartyData[partyNo].m_BelongUnitNo[rankNo] = unitNo;

		//ユニットのエフェクトを設定する
		if( unitStatMasData != null ){ 
			// The stat master chooses a default model and attack effect by unit type. A type
			// outside the three cases leaves both unchanged, but the type and the rare flag are
			// still stored.
			switch( (eUNIT_TYPE)unitStatMasData.Type )
			{
			case eUNIT_TYPE.ATTACKER:
				cd.m_ModelName = "cha1_90_a";
				cd.m_AttackEffectSetName = "efc_set_0001";
				break;
			case eUNIT_TYPE.RANGE:
				cd.m_ModelName = "cha2_90_a";
				cd.m_AttackEffectSetName = "efc_set_0002";
				break;
			case eUNIT_TYPE.SUPPORT:
				cd.m_ModelName = "cha3_90_a";
				cd.m_AttackEffectSetName = "efc_set_0003";
				break;
			}
			cd.m_eUnitType   = (eUNIT_TYPE)unitStatMasData.Type;
			// A unit counts as rare when Skill_power is above zero. Example: 0 gives false and 3
			// gives true.
			bool bSkillFlg = ( unitStatMasData.Skill_power > 0 ) ? true : false ;
			cd.m_RareUnit	 = bSkillFlg;
		}
		//一時的にリストマスタを使用
		if( unitListMasData != null )
		{	//一時的に倍率データが入っているのを使用
			// When the list master is passed, its effect name always replaces the type-based one
			// from the stat master.
			cd.m_AttackEffectSetName = unitListMasData.Id_normal_atk_effect;

			//3Dモデル名を取得する
			if( !CRenderSetting.Instance.OnlyCommonSprite ){
				// The list model wins unless OnlyCommonSprite is set. Traced with the unit
				// options: at medium level, player-party units still get the list model and others
				// keep the type default. At low level, every unit keeps the type default.
				cd.m_ModelName = unitListMasData.Id_3d_model;
			}
			else if( CRenderSetting.Instance.NoPlayerCommonSprite &&
					 CRenderData.PartyData[cd.m_BelongPartyNo].m_eBelongParty == eBELONGPARTY.PLAYER
			){
				cd.m_ModelName = unitListMasData.Id_3d_model;
			}
		}

		//モデル名のオーバーライド
		if( !string.IsNullOrEmpty(modelName) ){
			// A non-empty modelName overrides every earlier choice. null and "" leave the resolved
			// name in place.
			cd.m_ModelName = modelName;
		}

		//位置の設置
		cd.m_WorldPosition = pos;
		//角度の設置
		cd.m_DegAngle      = degAngle;
		//アニメーション設置
		cd.m_ePlayAnimation = anim;
		//HPの設置
		cd.m_HPNow = hp;
		//アニメーション速度
		cd.m_PlayAnimationSpeed = animSpeed;
		//出撃ステータス
		cd.m_isSortie	   = isSortie;
		//ロックオンステータス
		cd.m_isSelect	   = isSelect;	
	}

	/// <summary>
	/// Same as the overload above, but without isSelect, so the character's m_isSelect keeps
	/// whatever value it already has.
	/// </summary>
	static public void UpdateCharacterData(
		int             unitNo, 
		int             partyNo,
		int             rankNo, 
		float           hp,
		Vector3         pos, 
		float           degAngle, 
		eUNITANIMATION  anim,
		float           animSpeed,
		bool            isSortie,
		MUnitMasterData unitStatMasData = null,
		MUnitListMasterData unitListMasData = null,
		string          modelName		= ""
	)
	{
		//キャラクターのデータを取得
		CCharacterData cd = CRenderData.CharacterData[unitNo];

		//PartyNoを格納
		cd.m_BelongPartyNo = partyNo;
		//RankNoの格納
		cd.m_RankNo = rankNo;
		//パーティーデータにRankNoの情報を格納
		CRenderData.PartyData[partyNo].m_BelongUnitNo[rankNo] = unitNo;

		//ユニットのエフェクトを設定する
		if( unitStatMasData != null ){ 
			switch( (eUNIT_TYPE)unitStatMasData.Type )
			{
			case eUNIT_TYPE.ATTACKER:
				cd.m_ModelName = "cha1_90_a";
				cd.m_AttackEffectSetName = "efc_set_0001";
				break;
			case eUNIT_TYPE.RANGE:
				cd.m_ModelName = "cha2_90_a";
				cd.m_AttackEffectSetName = "efc_set_0002";
				break;
			case eUNIT_TYPE.SUPPORT:
				cd.m_ModelName = "cha3_90_a";
				cd.m_AttackEffectSetName = "efc_set_0003";
				break;
			}
			cd.m_eUnitType   = (eUNIT_TYPE)unitStatMasData.Type;
			bool bSkillFlg = ( unitStatMasData.Skill_power > 0 ) ? true : false ;
			cd.m_RareUnit	 = bSkillFlg;
		}
		//一時的にリストマスタを使用
		if( unitListMasData != null )
		{	//一時的に倍率データが入っているのを使用
			cd.m_AttackEffectSetName = unitListMasData.Id_normal_atk_effect;

			//3Dモデル名を取得する
			if( !CRenderSetting.Instance.OnlyCommonSprite ){
				cd.m_ModelName = unitListMasData.Id_3d_model;
			}
			else if( CRenderSetting.Instance.NoPlayerCommonSprite &&
				CRenderData.PartyData[cd.m_BelongPartyNo].m_eBelongParty == eBELONGPARTY.PLAYER
			){
				cd.m_ModelName = unitListMasData.Id_3d_model;
			}
		}
		//モデル名のオーバーライド
		if( !string.IsNullOrEmpty(modelName) ){
			cd.m_ModelName = modelName;
		}
		//位置・角度の設置
		cd.m_WorldPosition = pos;
		cd.m_DegAngle      = degAngle;
		//アニメーション設置
		cd.m_ePlayAnimation = anim;
		cd.m_HPNow = hp;
		cd.m_PlayAnimationSpeed = animSpeed;
		cd.m_isSortie	   = isSortie;
	}

	//キャラクターをダメージ表示に移行
	static public void PlayDamageAction( int unitNo )
	{
		// Uses the cached character manager field directly, with no null check.
		s_cCharacterManager.PlayDamageAction( unitNo );
	}


	//-- エフェクトの角度を設定 --//
	static public void SetAttackEffectAngle( int unitNo, float attackDegAngle )
	{
		CRenderData.CharacterData[unitNo].m_AttackAngle = attackDegAngle;
	}

	//-- その時使われているスキルエリアを表示する --//
	static public void SetSkillRange( int unitNo, eSHAPE shape, float param1, float param2, Vector3 offVector, bool isTargetEnemy = false )
	{
		// Forwards the shape and both parameters unchanged; how they are read depends on the shape
		// and is decided by the character manager.
		s_cCharacterManager.SetSkillRangeMesh( unitNo, shape, param1, param2, offVector, isTargetEnemy );
	}

	//-- スキルエリア表示のオンオフ --//
	static public void SetSkillRangeRender( bool isRender )
	{
		// The NoSkillArea render setting overrides the caller, so area meshes stay hidden even
		// when isRender is true.
		if( CRenderSetting.Instance.NoSkillArea )
		{
			isRender = false;
		}
		s_cCharacterManager.SetSkillRangeMeshRender( isRender );
	}

	//パーティーデータの更新
	static public void UpdatePartyData(
		int        partyNo,
		Vector3         pos, 
		float           degAngle, 
		float			lightIntensity,
		bool			isView,
		eBELONGPARTY    belongParty,
		bool			isBoss		 = false,
		bool			isLockOn 	 = false,
		bool			isSkillLockOn = false
	)
	{
		// Writes into the shared party entry read by GetFogStatus and UpdateCharacterData.
		Ord.Client.Render.Data.RenderClass.CPartyData pd = CRenderData.PartyData[partyNo];

		pd.m_WorldPosition = pos;
		pd.m_DegAngle      = degAngle;
		pd.m_isView 	   = isView;

		switch( belongParty )
		{
		case eBELONGPARTY.PLAYER:
			pd.m_PartyLightIntensity = lightIntensity;
			break;
		case eBELONGPARTY.FRIEND:
			pd.m_PartyLightIntensity = lightIntensity;
			break;
		case eBELONGPARTY.ENEMY:
			// Enemy parties always get zero light intensity, whatever value was passed in. Values
			// outside the three cases keep their previous intensity.
			pd.m_PartyLightIntensity = 0;
			break;
		}
		//パーティの状態からチーム情報を参照する
		pd.m_eBelongTeam   = CRenderData.PartyStatus[partyNo].m_eTeam;
		pd.m_eBelongParty  = belongParty;
		pd.m_isBoss        = isBoss;
		pd.m_isLockOn      = isLockOn;
		pd.m_isSkillLockOn = isSkillLockOn;
	}

	//目的地の情報の更新
	static public void UpdateDestinationPoint( 
		Vector3[]	fromPos
	)
	{
		//目標地点情報の更新
		CRenderData.DestinationData.m_From2ToPos      = fromPos;
		// The last element is the destination, so an empty array throws IndexOutOfRangeException.
		// The array is stored by reference, not copied.
		CRenderData.DestinationData.m_WorldPosition   = fromPos[fromPos.Length-1];

		//フィールド用目標地点線の更新
		FieldObject.SetDestinationPoint( fromPos, fromPos[fromPos.Length-1] );
		//行軍の距離ステータスをセット
		CRenderData.DestinationData.m_Length = 1.0f;

		//ミニマップ用目標地点線の表示
		UIBattlePanelManager.Minimap.SetDestinationLine( fromPos );
	}

	//目的地情報の更新
	static public void UpdateDestinationLineLength(
		float length
	)
	{
		//行軍の距離ステータスをセット
		CRenderData.DestinationData.m_Length = length;
	}

	//行軍中 : 行軍完了率で設定
	static public void SetMarchLineDoneRate( float rate )
	{
		// Converts a done rate into the remaining length. Example: 0.25 done gives a length of
		// 0.75.
		UpdateDestinationLineLength( 1.0f - rate );
	}

	//行軍中 : サブ行軍ライン設定
	static public void SetSubMarchLinePoint(Vector3[] PosArray)
	{
		// The sub march line is driven through the field object. Its done rate is set below, and
		// the left-rate form converts into a done rate.
		FieldObject.SetSubMarchLinePoint(PosArray);
	}

	//行軍中 : サブ行軍ライン変更(完了率で設定)
	static public void SetSubMarchLineDoneRate( float rate )
	{
		FieldObject.SetSubMarchLineDoneRate( rate );
	}

	//行軍中 : サブ行軍ライン変更(完了率(残っている残存量で設定))
	static public void SetSubMarchLineLeftRate( float rate )
	{
		// Example: 0.3 left gives a done rate of 0.7.
		SetSubMarchLineDoneRate( 1.0f - rate );
	}

	//行軍中 : サブ行軍ライン非表示
	static public void HideSubMarchLine()
	{
		FieldObject.HideSubmarchLine();
	}

	//行軍中 : 行軍ラインの大きさを変更
	static public void SetMarchLineWidth( float width )
	{
		// The main and sub march lines have separate width setters on the field object.
		FieldObject.SetMarchLineWidth( width );
	}

	//行軍中 : サブ行軍ラインの大きさを変更
	static public void SetSubMarchLineWidth( float width )
	{
		FieldObject.SetSubMarchLineWidth( width );
	}
	
	//行軍中 : サブ行軍ラインの色を変更
	static public void SetSubMarchLineColor( Color color )
	{
		FieldObject.SetSubMarchLineColor( color );
	}

	//出撃準備ユニット情報の更新
	static public void UpdateUnitStoneData(
		int                 stoneNo,
		eUNIT_TYPE          unitType,
		eRARITY				rarity,
		float               hpNow,
		float               spNow,
		string              illustName,
		int                 playCost,
		int					hpValue,
		int					atkValue,
		int					lvValue,
		bool                isSkillReady,
		bool                isSelect,
		bool                isSortie,
		bool                isSortieReady,
		bool                isRender,
		float				coolTime = 10.9f,
		string				skillName = ""
	)
	{
		// Every call overwrites all stone fields. Leaving out coolTime or skillName resets them to
		// their defaults instead of keeping the old values.
		CRenderData.StoneData[stoneNo].m_HPNow         = hpNow;
		CRenderData.StoneData[stoneNo].m_SPNow         = spNow;
		CRenderData.StoneData[stoneNo].m_IllustName    = illustName;
		CRenderData.StoneData[stoneNo].m_PlayCost      = playCost;
		CRenderData.StoneData[stoneNo].m_UnitHP		   = hpValue;
		CRenderData.StoneData[stoneNo].m_UnitAtk	   = atkValue;
		CRenderData.StoneData[stoneNo].m_UnitLv		   = lvValue;
		CRenderData.StoneData[stoneNo].m_isSelect      = isSelect;
		CRenderData.StoneData[stoneNo].m_isSkillReady  = isSkillReady;
		CRenderData.StoneData[stoneNo].m_isSortie      = isSortie;
		CRenderData.StoneData[stoneNo].m_isRender      = isRender;
		CRenderData.StoneData[stoneNo].m_isSortieReady = isSortieReady;
		CRenderData.StoneData[stoneNo].m_UnitType      = unitType;
		CRenderData.StoneData[stoneNo].m_eRarity	   = rarity;
		CRenderData.StoneData[stoneNo].m_SkillCoolTime = coolTime;
		// The stored skill name and illustration name feed the skill telop in InvocationSkillReady
		// and InvocationSkill.
		CRenderData.StoneData[stoneNo].m_SkillName     = skillName;
	}

	//脱出ゲージの設定
	static public void SetUnitStoneEscapeGuage( int stoneNo, float value, bool isRender )
	{
		// stoneNo indexes the UI stones just as it indexes CRenderData.StoneData.
		UIBattlePanelManager.UnitSlot.UnitStones[stoneNo].SetEscapeGuage( value, isRender );
	}

	//状態異常アイコンをユニットストーンにつける。
	static public void AddStoneAbnormalStatus( int stoneNo, eCONDITION_ICON icon )
	{
		UIBattlePanelManager.UnitSlot.UnitStones[stoneNo].AddStatusIcon( icon );
	}

	//-- スキル演出入り --//
	static public void InvocationSkillReady( int stoneNo, bool autoSkill = false )
	{
		// With the old UI, the skill animation and telop play already at the ready stage, and
		// InvocationSkill does nothing. With the new UI, the ready stage plays only the ready
		// animation, and the telop waits for InvocationSkill.
		if( CDebugParam.Instance.UseNewBattleUI ){
			UIBattlePanelManager.UnitSlot.UnitStones[stoneNo].PlayInvocationSkillReady();
		}
		else {
			UIBattlePanelManager.UnitSlot.UnitStones[stoneNo].PlayInvocationSkill( autoSkill );
			Telop.PlaySkillUseAction( CRenderData.StoneData[stoneNo].m_IllustName, CRenderData.StoneData[stoneNo].m_SkillName );
		}
	}

	//-- スキル失敗 --//
	static public void InvocationSkillFailed( int stoneNo )
	{
		// Only the new UI has a failure animation.
		if( CDebugParam.Instance.UseNewBattleUI ){
			UIBattlePanelManager.UnitSlot.UnitStones[stoneNo].PlayInvocationSkillFailed();
		}
		else {
			//現行UIでは失敗しても演出は行わない
		}
	}

	//-- スキル確定 --//
	static public void InvocationSkill( int stoneNo, bool autoSkill = false )
	{
		if( CDebugParam.Instance.UseNewBattleUI ){
			UIBattlePanelManager.UnitSlot.UnitStones[stoneNo].PlayInvocationSkill( autoSkill );
			Telop.PlaySkillUseAction( CRenderData.StoneData[stoneNo].m_IllustName, CRenderData.StoneData[stoneNo].m_SkillName );
		}
	}
	//UnitStone破壊
	static public float PlayDeathAnimation( int stoneNo, eELEMENT deathPatern )
	{		
		// Returns whatever float the stone's death animation reports.
		return UIBattlePanelManager.UnitSlot.UnitStones[stoneNo].PlayDeathAnimation( deathPatern );
	}
	//UnitStone露払い開始
	static public void PlaySortieReadyAnimation( int stoneNo )
	{
		// Logging for every stone action is gated by OutLogUnitStoneAction.
		if( CRenderSetting.Instance.OutLogUnitStoneAction ){
			CLogMan.Log("UnitStone PlaySortieReadyAnim:"+stoneNo.ToString());
		}
		//新 UI 
		if( CDebugParam.Instance.UseNewBattleUI )
			UIBattlePanelManager.UnitSlot.UnitStones[stoneNo].PlayUnitSortieReady();
		//旧 UI
		else 
			UIBattlePanelManager.UnitSlot.UnitStones[stoneNo].PlayUnitSortie();
	}
	//UnitStone露払い失敗
	static public void PlaySortieFailedAnimation( int stoneNo )
	{
		if( CRenderSetting.Instance.OutLogUnitStoneAction ){
			CLogMan.Log("UnitStone PlaySortieFailedAnim:"+stoneNo.ToString());
		}
		
		//新 UI 
		if( CDebugParam.Instance.UseNewBattleUI )
			UIBattlePanelManager.UnitSlot.UnitStones[stoneNo].PlayUnitSortieFailed();
		//旧 UI ( 失敗演出がなし )
		else {
		}
	}
	//UnitStone露払い確定
	static public void PlaySortieAnimation( int stoneNo )
	{
		if( CRenderSetting.Instance.OutLogUnitStoneAction ){
			CLogMan.Log("UnitStone PlaySortieAnim:"+stoneNo.ToString());
		}

		//新 UI 
		if( CDebugParam.Instance.UseNewBattleUI )
			UIBattlePanelManager.UnitSlot.UnitStones[stoneNo].PlayUnitSortie();
		//旧 UI ( ここから露払い )
		else {
		}
	}
	/// <summary>
	/// nextType defaults to NONE when no following unit type is given.
	/// </summary>
	static public float PlayReloadAnimation( int stoneNo, eUNIT_TYPE nextType = eUNIT_TYPE.NONE )
	{
		if( CRenderSetting.Instance.OutLogUnitStoneAction ){
			CLogMan.Log("UnitStone PlayReloadAnim:"+stoneNo.ToString());
		}
		
		// Returns the reload call's float result to the caller.
		return UIBattlePanelManager.UnitSlot.UnitStones[stoneNo].PlayReloadUnit( nextType );
	}

	//スキルの説明表示
	static public void UpdateSkillExplanationData(
		string  name,
		string  invocation,
		string  explanation,
		string  skillIconName,
		bool    isView
	)
	{
		// Only fills the shared explanation data; PlaySkillWindowAnimation is a separate call.
		CRenderData.SkillExplanationData.m_Name     = name;
		CRenderData.SkillExplanationData.m_Invocation     = invocation;
		CRenderData.SkillExplanationData.m_Explanation = explanation;
		CRenderData.SkillExplanationData.m_SkillIconSpriteName = skillIconName;
		CRenderData.SkillExplanationData.m_isView       = isView;
	}
	//スキルの説明表示
	static public void ClearSkillExplanationData() {
		// Resets the explanation entry through its own Init.
		CRenderData.SkillExplanationData.Init();
	}

	//スキルウィンドウのアニメーションを再生する
	static public void PlaySkillWindowAnimation() {
		CUISkillExplanation.Instance.PlaySkillWindowAnimation();
	}

	//コストの更新
	static public void UpdateCostData(
		int nowCost,
		float costNowTime
	)
	{
		// Stores the cost and its timer value only; the cost-up animation is started separately by
		// PlayCostUpAnim.
		CRenderData.CostData.m_CostNum     = nowCost;
		CRenderData.CostData.m_CostNowTime = costNowTime;
	}

	//コストアップアニメーションの開始
	static public void PlayCostUpAnim( int num )
	{
		UIBattlePanelManager.Cost.PlayCostUpAnim( num );
	}

	//勝利ゲージの種類を設定
	static public void SetVictoryGuageType( eBATTLECONDITION type )
	{
		// The briefing setup sets TEAMBATTLEPOINT here as the initial gauge type.
		UIBattlePanelManager.VictoryGuage.SetGuageType( type );
	}
	
	//勝利ゲージのデータ情報を更新
	static public void UpdateForceGuageData(
		float blueNow, 
		float redNow
	)
	{
		// Force gauge values and team points are separate fields of the same victory gauge data.
		CRenderData.VictoryGuageData.m_BlueNow = blueNow;
		CRenderData.VictoryGuageData.m_RedNow  = redNow;
	}
	
	//チーム戦ポイント情報を更新
	static public void UpdateTeamBattlePointData(
		int blueNow, 
		int redNow
	)
	{
		CRenderData.VictoryGuageData.m_BluePoint = blueNow;
		CRenderData.VictoryGuageData.m_RedPoint  = redNow;
	}
	
	//ボスHPゲージのデータ情報を更新
	static public void UpdateBossHpGuageData(
		float hp
	)
	{
		CRenderData.VictoryGuageData.m_BossHP = hp;
	}
	
	//ボスHPゲージアイコン設定
	static public void SetBossHpGuageTargetIcon(
		string iconName
	)
	{
		// The icon name is stored and also pushed straight to the gauge UI.
		CRenderData.VictoryGuageData.m_BossIconName = iconName;
		UIBattlePanelManager.VictoryGuage.SetTargetIconName( iconName );
	}
	
	//制圧戦ポイントゲージ情報を更新
	static public void UpdateSubjugationGaugeLeftNum(
		int left
	)
	{
		// Negative counts are ignored. Example: -1 keeps the previous count.
		if( left >= 0 ){
			CRenderData.VictoryGuageData.m_LeftTargetNum = left;
		}
	}

	//制圧戦ポイントゲージマスターデータをセット
	static public void SetSubjugationGaugeMaxNum(
		int max
	)
	{
		// Sets both max and remaining to the same value, so the gauge starts full. Calling it
		// after UpdateSubjugationGaugeLeftNum discards that count.
		CRenderData.VictoryGuageData.m_MaxTargetNum  = max;
		CRenderData.VictoryGuageData.m_LeftTargetNum = max;
		UIBattlePanelManager.VictoryGuage.SetSubjugationGaugeMaxNum( max );
	}
	
	//勝利条件テキストを設定
	static public void SetConditionText(
		string condition
	)
	{
		// Stored and also passed straight to the gauge UI.
		CRenderData.VictoryGuageData.m_ConditionText = condition;
		UIBattlePanelManager.VictoryGuage.SetConditionText( condition );
	}

	//戦闘ログを追加
	static public void AddBattleLog(
		string message
	)
	{
	}

	//注意メッセージのセット
	static public void SetCautionMessage(
		string message
	)
	{
		// Caution messages go to the telop on the battle panel.
		UIBattlePanelManager.Telop.PlayCautionMessage(message);
	}

	//マップギミックのInform
	static public void MinimapWeaponGimmickAction(  byte gimmicNo, Vector3 vDefaultAttackPoint, float fAttackRange )
	{
		// The minimap methods below forward straight to the battle panel's minimap, without a null
		// check.
		UIBattlePanelManager.Minimap.MinimapWeaponAction( gimmicNo, vDefaultAttackPoint, fAttackRange );
	}

	//ミニマップの更新
	static public void ChangeMinimapSize( bool isBigMap )
	{
		UIBattlePanelManager.Minimap.SetMinimapBigFlg( isBigMap );
	}

	//スタンプ設置の同期
	static public void MinimapStampInform( Vector3 SettingPos, eSTAMP_NAME stampName )
	{
		UIBattlePanelManager.Minimap.StampInform( SettingPos, stampName );
	}

	//ミニマップのアイコン表示更新
	static public void ChangeMinimapCameraGraphic( bool flg )
	{
		UIBattlePanelManager.Minimap.ChangeCameraGraphic( flg );
	}

	//パーティ壊滅の同期
	static public void MinimapWipedOutInform( int partyNo )
	{
		UIBattlePanelManager.Minimap.WipedOutInform( partyNo );
	}

	//ミニマップのマップ画像更新
	static public void MinimapChangePicture( string mapName )
	{
		UIBattlePanelManager.Minimap.SetMapGraphic( mapName );
	}

	//プレイヤーの更新
	static public void UpdatePartyStatusData(
		int no,
		int userId,
		string userName,
		string secondName,
		string iconName,
		int godLevel,
		int battlePt,
		int capPt,
		int skillPt,
		int otherPt,
		int lastGetTime,
		eBELONGPARTY		eBelong,
		eTEAMID				eTeam,
		ePARTYCATEGORY      ePartyCate,
		bool				iconAura
	)
	{
		// Writes into the shared status entry that UpdatePartyData later reads for the team.
		CPartyStatusData psd = CRenderData.PartyStatus[no];

		psd.m_UserId = userId;
		psd.m_UserName = userName;
		psd.m_SecondName = secondName;
		psd.m_IconName = iconName;
		psd.m_GodLevel = godLevel;
		psd.SetPointData( battlePt, capPt, skillPt, otherPt );
		psd.m_LastBPGetTime = lastGetTime;
		psd.m_eBelongParty = eBelong;
		psd.m_eTeam = eTeam;
		psd.m_ePartyCategory = ePartyCate;
		psd.m_IconAura = iconAura;

		//プレイヤーはそうとわかるように呼び出し時に記憶する
		switch( eBelong )
		{
		case eBELONGPARTY.PLAYER:
			// Remembers which entry belongs to the player. If several calls pass PLAYER, the last
			// one wins; other belong values change nothing here.
			CRenderData.m_PlayerPartyDataNo = no;
			break;
		case eBELONGPARTY.FRIEND:
			break;
		}
	}
	
	//プレイヤースコアを表示する
	static public void UpdatePlayerScorePointData(
		int battlePt,
		int capPt,
		int skillPt,
		int otherPt
	)
	{
		// Skipped when no player score data exists.
		if( CRenderData.PlayerScoreData != null )
		{
			CRenderData.PlayerScoreData.SetPointData( battlePt, capPt, skillPt, otherPt );
		}
	}


	//感情ボタンが押されているか判定
	static public int CheckEmotionButtonPush()
	{
		// Returns the int reported by the emotion button UI.
		return UIBattlePanelManager.EmotionButton.CheckEmotionButtonPush();
	}

	//感情ボタンにアイコンをセット
	static public void SetEmotionIconList( eEMOTION[] emoList )
	{
		UIBattlePanelManager.EmotionButton.SetEmotionIcon( emoList );
	}

	//ロックオンしたユニット情報を設定
	static public void SetLockOnInfoData( int controllNo, string texName, float hp, bool isRender = true )
	{
		UIBattlePanelManager.LockOnUnitInfo.SetLockOnUnit( controllNo, texName, hp, isRender );
	}

	//ロックオン情報の描画ON/OFF
	static public void SetLockOnInfoRender( bool isRender, string partyName = "" )
	{
		// The party name defaults to an empty string when omitted.
		UIBattlePanelManager.LockOnUnitInfo.Render    = isRender;
		UIBattlePanelManager.LockOnUnitInfo.PartyName = partyName;
	}
	
	//ポータルの更新
	static public void UpdatePortalData(
		Vector3 bluePortalPos,
		Vector3 redPortalPos
	)
	{
		//位置格納
		CRenderData.PortalData.m_BluePosition = bluePortalPos;
		// Updates positions only; the controllers must come from InitPortalData.
		CRenderData.PortalData.m_RedPosition  = redPortalPos;
	}

	//ポータルコントローラの格納
	static public void InitPortalData(
		GameObject bluePortalObject,
		GameObject redPortalObject
	)
	{
		//格納
		CRenderData.PortalData.m_BluePortalController = bluePortalObject.GetComponent<CPortalController>();
		// GetComponent returns null when the object has no CPortalController, and the ChangeColor
		// calls below then throw.
		CRenderData.PortalData.m_RedPortalController  = redPortalObject.GetComponent<CPortalController>();

		//位置格納
		CRenderData.PortalData.m_BluePosition = bluePortalObject.transform.position;
		CRenderData.PortalData.m_RedPosition  = redPortalObject.transform.position;

		//色変更
		CRenderData.PortalData.m_BluePortalController.ChangeColor( eTEAMID.WEST_TEAM );
		// The blue portal gets the west team colour and the red portal gets the east team colour.
		CRenderData.PortalData.m_RedPortalController.ChangeColor( eTEAMID.EAST_TEAM );
	}
	
	//ポータルエフェクトの描画制御
	static public void SetPortalEffectRender( bool isRender )
	{
	}

	//青ポータルの描画制御
	static public void SetRenderBluePortal( bool isBlue )
	{
		// A missing controller is only logged and never throws, so calling this before
		// InitPortalData has no effect.
		if( CRenderData.PortalData.m_BluePortalController != null )
		{
			CRenderData.PortalData.m_BluePortalController.Render = isBlue;
		}
		else {
			Debug.Log("青ポータル情報がないため、描画制御が出来ません：InitPortalData()");
		}
	}

	//赤ポータルの描画制御
	static public void SetRenderRedPortal( bool isRed )
	{
		if( CRenderData.PortalData.m_RedPortalController != null )
		{
			CRenderData.PortalData.m_RedPortalController.Render = isRed;
		}
		else {
			Debug.Log("赤ポータル情報がないため、描画制御が出来ません：InitPortalData()");
		}
	}

	//ポータルの描画制御
	static public void SetRenderPortal( bool isRender )
	{
		// Both controllers must exist; if either is missing, neither portal changes.
		if( CRenderData.PortalData.m_BluePortalController != null &&
			CRenderData.PortalData.m_RedPortalController != null )
		{
			CRenderData.PortalData.m_BluePortalController.Render = isRender;
			CRenderData.PortalData.m_RedPortalController.Render  = isRender;
		}
		else {
			Debug.Log("ポータル情報がないため、描画制御が出来ません：InitPortalData()");
		}
	}

	//カメラデータの更新
	static public void UpdateCameraData( 
		Quaternion rotation,
		Vector3    cv,
		float      hAngle,
		Vector3    moveAreaIn,
		Vector3    moveAreaOut
	)
	{
		// Only stores the camera values in the shared camera data.
		CRenderData.CameraData.m_TransRotation = rotation;
		CRenderData.CameraData.m_CameraCv      = cv;
		CRenderData.CameraData.m_HAngle        = hAngle;
		CRenderData.CameraData.m_MoveCameraIn  = moveAreaIn;
		CRenderData.CameraData.m_MoveCameraOut = moveAreaOut;
	}

	//ゲームのパラメータ群の更新
	static public void UpdateGameParameter(
		int leftTime
	)
	{
		//残り時間
		CRenderData.GameParameter.m_GameTimeCount = leftTime;
		//残り時間60s
		if( leftTime == 60 ) {
			// Fires only when the value is exactly 60, so each call with 60 plays the telop again.
			// A countdown that jumps from 61 to 59 plays no telop.
			UIBattlePanelManager.Telop.PlayLast60SecondTelop();
		}
	}

	//エースの更新
	static public void UpdateAceParty(int westNo, int eastNo, bool westRender, bool eastRender )
	{
		//フィールドに王冠を設定する
		FieldObject.UpdateAceCrownParty( westNo, eastNo );
		// NEUTRAL is passed as the third argument together with both visibility flags.
		FieldObject.SetAceCrownRender( westRender, eastRender, eTEAMID.NEUTRAL );
		//スコアボードに設定する
		UIBattlePanelManager.ScoreBoard.UpdateAceParty( westNo, eastNo, westRender, eastRender );
	}
}
}
