/*
 * Holds debug switches and values that the inspector or the console can change, and publishes the
 * most recently awakened instance through Instance. Field initializers give every field a default,
 * and code in this class reads the fields only in Awake and the Get methods. The first Awake in
 * the process walks the public fields by reflection. It creates a console command for each field
 * whose current value is a bool, int or float. Later instances skip that step because the static
 * flag stays set.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Menu;
using Ord.Client.Common;

namespace Ord.Client
{
	/// <summary>
	/// デバッグ設定(インスペクタ・コンソールで変更する値)
	/// </summary>
	public class CDebugParam : CWrapBehaviour
	{
		/// <summary>
		/// Awake sets this with no check for an existing instance, so it is null until the first
		/// Awake and then refers to whichever instance woke last.
		/// </summary>
		private static CDebugParam s_instance;
		public static CDebugParam Instance { get { return s_instance; } }

		// ==== 起動・接続 ====
		public bool					VersionDebug			= false;
		/// <summary>
		/// An enum field such as this one boxes as its enum type, not as int, so Awake makes no
		/// console command for it.
		/// </summary>
		public eACCESSPOINT			AccessPoint				= eACCESSPOINT.RELEASE;
		/// <summary>自由指定の接続先("ホスト:ポート"、空なら AccessPoint)</summary>
		public string				FreeAccessPoint			= string.Empty;
		public bool					UseKpiRegion			= false;
		public eKpiRegion			KpiRegion				= eKpiRegion.JA;
		/// <summary>起動ごとに新しいユーザ</summary>
		public bool					NoDeviceUniqueUser		= false;
		public bool					DeviceUniqueUser		= false;
		/// <summary>固定ユーザID(空なら使わない)</summary>
		public string				FixedUserID				= string.Empty;
		public bool					OfflineGamerServer		= false;
		public bool					HomeTownText			= false;
		/// <summary>画質設定の初期値(初回起動)</summary>
		public COption.eLEVEL		DefaultSettingLevel		= COption.eLEVEL.MIDLEVEL;

		// ==== 下位設定 ====
		public CTutorialFlow		Tutorial				= new CTutorialFlow();
		/// <summary>
		/// These sub-settings objects are neither bool, int nor float, so Awake registers no
		/// console command for them or for the values inside them.
		/// </summary>
		public CBoidsParam			Boids					= new CBoidsParam();
		public CPhotonParam			Photon					= new CPhotonParam();
		public CBattleGuide			BattleGuide				= new CBattleGuide();

		// ==== ネットワーク ====
		public bool					NoRequestFC				= false;
		public bool					NoFixedUpdateListener	= false;
		public bool					NoLerpAT				= false;
		public int					ReqNewestOfs			= 0;
		public bool					NoRapid					= false;
		public bool					ForceRapid				= false;
		public bool					RapidReplay				= false;
		public bool					NoRapidTimeOut			= false;
		/// <summary>
		/// As a double, this factor gets no console command from Awake, which tests only for bool,
		/// int and float; the same holds for FightGaugeFactor and FakePotencialValue.
		/// </summary>
		public double				FastForwardFactor		= 1.0;
		public bool					NoForceLeave			= false;
		public bool					FakeNetError			= false;
		public bool					FakeConnectionError		= false;
		public bool					FakeMaintenanceError	= false;
		public bool					FakeMatchingFail		= false;
		public int					FakeJoinAT				= 0;
		public int					FakeGameEndAT			= 0;
		public int					NetTestCount			= 0;
		public float				NetTestIntervalMin		= 0.0f;
		public float				NetTestIntervalMax		= 0.0f;
		public string				ReplayFile				= string.Empty;
		public bool					SaveReplay				= false;

		// ==== ゲーム ====
		public eBATTLEMODE			QuickBattleMode			= eBATTLEMODE.WORLD;
		public eGOD_RANK_NAME		QuickBattleNPCRank		= eGOD_RANK_NAME.BRONZE_5;
		public bool					LoopQuickBattle			= false;
		public bool					QuestBattleSkip			= false;
		public int					WorldBattleMapID		= 0;
		public bool					RedTeam					= false;
		public bool					NoGameOver				= false;
		public bool					NoTimeOver				= false;
		public bool					NoLeaveGodRankUp		= false;
		public double				FightGaugeFactor		= 1.0;
		public int					DummyRandomSeed			= 0;
		public bool					NoRandom				= false;
		public bool					UseDummyDeck			= false;
		public int					DeckSheets				= 0;
		public int					DeckShuffleStart		= 0;
		/// <summary>デバッグ用の自軍デッキ(ユニット番号)</summary>
		public int[]				DefaultDeck				= new int[0];
		/// <summary>デバッグ用のNPCデッキ</summary>
		public eUNIT_NAME[]			DefaultNPCDeck			= new eUNIT_NAME[0];
		public int					DummyNPCID				= 0;
		public int					DummyUnitID				= 0;
		public eSUPPORTCONDITION	DummySupport			= eSUPPORTCONDITION.NOTHING;
		public eSTAMP_NAME			DummyStamp1				= eSTAMP_NAME.EXCLAMATION_MARK;
		public eSTAMP_NAME			DummyStamp2				= eSTAMP_NAME.QUESTION_MARK;
		public eSTAMP_NAME			DummyStamp3				= eSTAMP_NAME.GOD_GAMES_MARK;
		public int					FakeBigSwing			= 0;
		public int					FakeCritical			= 0;
		public int					FakePotencialCategory	= 0;
		public int					FakePotencialStatus		= 0;
		public double				FakePotencialValue		= 0.0;
		public bool					ForceRelationMe			= false;
		public bool					NoJoinPlayerAgent		= false;
		public bool					NoPartyNormalSet		= false;
		public bool					NoUpdateParty			= false;
		public bool					NoUpdateUnit			= false;
		public bool					NoBoids					= false;
		public bool					BoidsPlayer				= false;
		public bool					NoNaviMesh				= false;
		public bool					NoRayCastPartyY			= false;
		public bool					NoCoroutine				= false;
		public bool					UnitNoDamage			= false;
		public bool					PlayerNoDamage			= false;
		public bool					PlayerNoFight			= false;
		public bool					NPCNoDamage				= false;
		public bool					NPCNoFight				= false;
		public bool					NPCNoMove				= false;
		public bool					NPCNoOccupation			= false;
		public bool					NPCNoSkill				= false;
		public bool					NPCNoUseSkill_QUEST		= false;
		public bool					NPCNoUseSkill_WB		= false;
		public bool					NPCWander				= false;
		public bool					PlayMakerForceResetOnDisable = false;

		// ==== カメラ ====
		public int					CameraControlMode		= 1;
		public float				CameraControlMargin		= 20.0f;
		public float				CameraPanTime			= 0.5f;
		public bool					CameraMode_LoL			= false;
		public bool					CameraMode_TTM			= false;
		public bool					LoLCamera_Fix			= false;
		public bool					TTMCamera_FollowPlayer	= false;
		public bool					TTMCamera_Pan			= false;
		public bool					TTMCamera_TargetFlag	= false;

		// ==== 描画 ====
		public bool					NoMap					= false;
		public bool					NoMapRender				= false;
		public bool					NoFade					= false;
		public bool					NoStartFade				= false;
		public bool					NoDrawSkip				= false;
		public bool					NoDispPing				= false;
		public bool					NoTargetLineParty		= false;
		public bool					UseNewBattleUI			= false;
		public bool					UseNewMarchLine			= false;
		public float				SpriteYOffset			= 0.0f;
		public float				LightFactor				= 1.0f;
		/// <summary>
		/// Color is a struct that matches none of the type tests in Awake, so colour fields get no
		/// console command.
		/// </summary>
		public Color				SubMarchLineStartColor	= Color.white;
		public Color				SubMarchLineEndColor	= Color.white;
		public float				SubMarchLineStartScale	= 1.0f;
		public float				SubMarchLineEndScale	= 1.0f;
		public float				ResultAutoSkipTime		= 0.0f;

		// ==== 表示 ====
		public bool					DispDebugText			= false;
		public bool					DispConnectStats		= false;
		public bool					DispDebugBattle			= false;
		public bool					Disp3DText				= false;
		public bool					DispCollision			= false;
		public bool					DispDeathTelop			= false;
		public bool					DispEffectNum			= false;
		public bool					DispFPS					= false;
		public bool					DispFsmState			= false;
		public bool					DispOccupation			= false;
		public bool					DispPerfMeter			= false;
		public bool					DispPerfText			= false;
		public bool					DispSkillArea			= false;
		public bool					DispThermoMeter			= false;
		public bool					DispUnitStoneInfo		= false;
		public bool					DispUnitUseInfo			= false;
		public bool					DrawEffectText			= false;
		public bool					DrawSkillRangeMesh		= false;
		public bool					PathLineInfo			= false;
		public float				PerfMeterScale			= 1.0f;
		public bool					NoPerfCPU				= false;
		public bool					NoPerfGPU				= false;
		public bool					NoPerfFIX				= false;
		public bool					NoPerfOTR				= false;

		// ==== サウンド ====
		public bool					NoSound					= false;
		public bool					NoBGM					= false;
		public bool					NoSE					= false;
		public bool					NoVoice					= false;
		public bool					NoJingle				= false;
		public bool					NoAmbientSound			= false;
		public bool					PreloadBGMData			= false;
		/// <summary>抑制するキュー名(空白区切り)</summary>
		public string				SoundSuppress			= string.Empty;

		// ==== ログ ====
		public bool					ConsoleGameLog			= false;
		public bool					ConsolePacketLog		= false;
		public bool					PacketLogNoTime			= false;
		public bool					WriteGameLog			= false;
		public bool					WritePacketLog			= false;
		public bool					WriteATLog				= false;
		public bool					WriteFCLog				= false;
		public bool					WriteConsoleLog			= false;
		public int					WriteConsoleSize		= 0;
		public bool					UploadLog				= false;

		/// <summary>The settings' console commands are made once: they outlive the scene, and a change also goes to the current settings.</summary>
		private static bool s_bConsoleCommand = false;

		/// <summary>
		/// Order matters: the base Awake runs first, then the instance is published and NetSim is
		/// guaranteed, and only then are commands made from the field values, which by then hold
		/// what the inspector set.
		/// </summary>
		public override void Awake()
		{
			base.Awake();
			s_instance = this;
			// The Photon object comes from its initializer, but its NetSim can still be null here,
			// so one is created and later readers can use Photon.NetSim without a null check.
			if( Photon.NetSim == null )
			{
				Photon.NetSim = new CNetSimParam();
			}
			// Every switch and number is a console command: its name, or its name in lower case, and a value.
			if( !s_bConsoleCommand )
			{
				// The flag is set before the loop, so even if a command constructor throws
				// partway, no later Awake repeats the registration.
				s_bConsoleCommand = true;
				// Type.GetFields() with no arguments returns public fields only, so private fields
				// and the Instance property are never visited.
				foreach( System.Reflection.FieldInfo cField in typeof( CDebugParam ).GetFields() )
				{
					// The value is read from this instance and boxed, and the is tests match on
					// the boxed runtime type, so an enum, double, string, array or object field
					// matches none of them and is skipped.
					object oValue = cField.GetValue( this );
					if( oValue is bool )
					{
						// Each command gets the field name, its lower-case form, the name with a
						// CC_ prefix and the starting value; for NoSound that is NoSound, nosound,
						// CC_NoSound and false.
						new ConCommand( this, cField.Name, cField.Name.ToLower(), "CC_" + cField.Name, (bool)oValue );
					}
					else if( oValue is int )
					{
						// Int fields use the int overload; for example, CameraControlMode starts
						// at 1 and ReqNewestOfs at 0.
						new ConCommand( this, cField.Name, cField.Name.ToLower(), "CC_" + cField.Name, (int)oValue );
					}
					else if( oValue is float )
					{
						new ConCommand( this, cField.Name, cField.Name.ToLower(), "CC_" + cField.Name, (float)oValue );
					}
				}
			}
		}

		/// <summary>デバッグ用の自軍デッキ</summary>
		public int[] GetDefaultDeck()
		{
			// Returns the field's own array, not a copy, so a caller that writes into it changes
			// the setting for every later reader; the array is empty unless the inspector filled
			// it.
			return DefaultDeck;
		}

		/// <summary>デバッグ用のNPCデッキ</summary>
		public eUNIT_NAME[] GetDefaultNPCDeck()
		{
			// Like GetDefaultDeck, this returns the stored array itself, which is empty by
			// default.
			return DefaultNPCDeck;
		}

		/// <summary>画質設定の初期値</summary>
		public COption.eLEVEL GetDefalutSettingLevel()
		{
			// Returns the first-start quality level, which is MIDLEVEL unless the inspector
			// changed it.
			return DefaultSettingLevel;
		}
	}
}
