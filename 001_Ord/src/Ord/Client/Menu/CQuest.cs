/*
 * Runs the quest screen shown over the world map, moving between the chapter list, story selection
 * on the map, the quest detail panels, battle loading and the clear presentation. Awake builds
 * static lookup tables from master data: easy-to-hard quest IDs, first stories, and per-quest
 * material and unit rewards. The detail panels and the static helpers read these tables. Taps in
 * Update and button callbacks either call ChangeState or start coroutines that glide the camera by
 * halving the remaining offset for six frames before snapping. Static fields carry the chosen
 * quest, its difficulty, the earlier score and the success flag across the battle, so that
 * re-entering QUESTBATTLE branches to QUESTCLEAR or back to story selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ord.Client.PlayerData;
using Ord.Client.Sound;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Common;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.Render.UI.ShareParts;
using Ord.Client.Render.UI.SystemPanel;
using Ord.Client.Battle;

namespace Ord.Client.Menu
{
	/// <summary>
	/// CQuest
	/// クエストシーン
	/// </summary>
	public class CQuest : MonoBehaviour
	{
		/// <summary>
		/// States that ChangeState switches on. QUESTIN and QUESTSEND have no case there, so
		/// passing them only records the value in m_eQuestState.
		/// </summary>
		public enum eQUESTSTATE
		{
			QUESTIN = 0,
			CHAPTERSELECT,//クエストのチャプター選択画面
			CHAPTERFROMSTORY,
			STORYSELECT,//各ステージのクエスト選択画面
			STORYDETAIL,
			QUESTSEND,
			QUESTBATTLE,//クエスト挑戦中画面
			QUESTCLEAR,//クエストクリア画面
		}
		CUIQuestChoiceColor m_cQuestChoiceColor;
		public static int s_ChallengeQuestID;//挑戦中のクエストID
		/// <summary>
		/// Easy quest ID picked on the map. s_ChallengeQuestID may be swapped for its hard partner
		/// through s_dicHardQuest, and ChangeDifficulty uses this value to switch back and forth.
		/// </summary>
		public static int s_ChallengeQuestNormalID;//挑戦中のクエストの通常難易度ID
		public static int s_QuestDifficulty;
		/// <summary>
		/// Saved score of the challenged quest, taken in GoBattle before the battle starts and
		/// handed to ClearQuest in CoClearAction.
		/// </summary>
		public static int s_QuestScore;
		/// <summary>
		/// Read once by the QUESTBATTLE case of ChangeState, which resets it to false before
		/// branching; a retreat through FadeCompQuestExit also sets it false.
		/// </summary>
		public static bool s_bQuestSuccess;
		/// <summary>
		/// True when the challenged quest had not been cleared at GoBattle time; CoClearAction only
		/// runs the unlock and all-clear presentation when it is set.
		/// </summary>
		public static bool s_bQuestFirst;
		CQuestMap m_cQuestMap;//ワールドマップの管理クラス
		CViewerCameraCore m_cCameraCore;//カメラの管理クラス
		/// <summary>
		/// Captured once in Awake so the zoom coroutines can restore the map's default limits after
		/// a chapter narrows them.
		/// </summary>
		float m_fCameraDistanceMax, m_fCameraDistanceMin;//カメラ移動限界値保持
		/// <summary>
		/// The name of m_oHitStory is turned into a quest ID in SetQuestDetailsFirst, and its
		/// position is the camera target in CoStoryDetail and CoClearAction.
		/// </summary>
		GameObject m_oHitChapter, m_oHitStory;//クエスト画面で触ったオブジェクトを保持
		[System.NonSerialized]public eQUESTSTATE m_eQuestState;//クエスト画面の状態管理
		/// <summary>
		/// Set true when a camera glide or back action finishes, and cleared again in OnEnable.
		/// </summary>
		[System.NonSerialized]public bool m_bJumpSect;//ワールドマップに戻る時用フラグ
		[System.NonSerialized]public bool m_bBackHome;//クエスト画面から戻る時用フラグ
		[System.NonSerialized]public bool m_bGoQuestBattle = false;//クエストバトルに遷移する際用フラグ
		/// <summary>
		/// OnEnable fades in only while this is true. BackChapter and BackStory clear it, and
		/// FadeComp sets it again.
		/// </summary>
		[System.NonSerialized]public bool m_bFade;//Quest画面からのフェード用フラグ
		[System.NonSerialized]public eAGE m_eSelectAge;//世界観管理
		[System.NonSerialized]public string m_sSelectAge;//世界観名称管理
		/// <summary>
		/// Chapter title set in CoChapterFromStoryAct and shown by the era button each time
		/// CHAPTERSELECT is entered.
		/// </summary>
		[System.NonSerialized]public static string s_sSelectChapter;//選択しているChapter名称管理
		[System.NonSerialized]public bool m_bBackButton;//承認ウィンドウ選択用フラグ
		/// <summary>
		/// While true, Update ignores taps, so a second tap cannot start another transition. It is
		/// cleared on entering STORYSELECT, in OnEnable and in OnDisable.
		/// </summary>
		[System.NonSerialized]public bool m_bButtonAct = false; //ボタンがアクトしてる時
		/// <summary>
		/// OnEnable copies the inspector value m_QuestOpen into this static field so other screens
		/// can read it without a reference to this component.
		/// </summary>
		public static bool s_QuestOpen = false;//トップ画面でクエスト支援可能か
		public bool m_QuestOpen = false;//クエスト支援可能状態をstaticに渡す
		//ストーリー選択時のタップしてクエスト挑戦時の飛ぶUI
		GameObject m_oStoryDetailsMaterial;
		/// <summary>
		/// Detail panel parts are looked up lazily on the first SetQuestDetailsFirst call; a null
		/// title label marks that the lookup has not run yet.
		/// </summary>
		UILabel m_lStoryDetailsMaterialTitle;
		UILabel m_lStoryDetailsMaterialStoryNo;
		UILabel m_lStoryDetailsMaterialScore;
		UISprite m_spStoryDetailsMaterialRank;
		GameObject m_oStoryDetailsMaterialReward;
		GameObject m_oStoryDetailsMaterialRewardClear;
		UILabel m_lStoryDetailsMaterialMaterial1;
		UILabel m_lStoryDetailsMaterialMaterial2;
		UILabel m_lStoryDetailsMaterialMaterial3;
		
		//ストーリー選択時のタップしてクエスト挑戦時の飛ぶUI			
		//Unit素材情報
		GameObject m_oStoryDetailsUnit;
		UILabel m_lStoryDetailsUnitTitle;
		UILabel m_lStoryDetailsUnitStoryNo;
		UILabel m_lStoryDetailsUnitScore;
		UISprite m_spStoryDetailsUnitRank;
		GameObject m_oStoryDetailsUnitReward;
		GameObject m_oStoryDetailsUnitRewardClear;
		CUIUnitDisp m_cStoryDetailsUnitDisp;
		UILabel m_lStoryDetailsUnitRewardName;
		GameObject m_oStoryDetailsUnitNeedMaterial;
		GameObject m_oStoryDetailsUnitNeedEnergyBottole;
		GameObject m_oStoryDetailsUnitNeedDismantling;
		UILabel m_lStoryDetailsUnitNeedMaterial1;
		UILabel m_lStoryDetailsUnitNeedMaterial2;
		UILabel m_lStoryDetailsUnitNeedMaterial3;
		GameObject m_oStoryDetailsUnitNeedGodPower;
		UILabel m_lStoryDetailsUnitNeedGodPower;
		GameObject m_oStoryDetailsUnitSortie;
		/// <summary>
		/// Reloaded from the listener packet on entering STORYSELECT and after a bottle purchase;
		/// SetQuestDetails compares its counts with the energy prices.
		/// </summary>
		CItemData m_cItemData;//素材数管理
		/// <summary>
		/// While true, OnEnable returns at once and OnDisable skips its connect-error recovery.
		/// OnDisable resets it at the end.
		/// </summary>
		bool m_bQuestExit;//退却ボタンを押したか
		GameObject m_oAllClearTelop;
		GameObject m_oStoryClear;
		CQuestTelopWait m_cUnlockTelop;
		GameObject m_oUnlockTelop;
		GameObject m_oQuestChoice;
		UIScrollView m_viewQuestChoice;
		GameObject m_oSelectChapter;
		/// <summary>
		/// Copy of the chosen chapter card placed in the SelectChapter header. It is destroyed
		/// before a new copy is made.
		/// </summary>
		GameObject m_oCreateSelectChapter;//選択したチャプターオブジェクト用
		/// <summary>
		/// Makes the first CHAPTERSELECT load the quest packet and own troop. FadeComp sets it back
		/// to true so the next entry reloads them.
		/// </summary>
		bool m_bFirstIn = true;//初期化処理用フラグ
		/// <summary>
		/// Chapter cards keyed by Chapter_no. Each card's object name is the same number, which
		/// OnClickChapter parses back into a key.
		/// </summary>
		Dictionary<int, GameObject> m_dicChapter;//選択可能なチャプター用ディクショナリ
		/// <summary>
		/// True for chapters whose Quest_commodity is RECOMMEND. Those chapters use the unit-reward
		/// detail panel and the player's own troop.
		/// </summary>
		Dictionary<int, bool> m_dicCommodityChapter;//通常Chapterリスト
		/// <summary>
		/// Master IDs of the player's own troop units, filled on the first CHAPTERSELECT.
		/// </summary>
		List<int> m_BattleMember;

		/// <summary>
		/// Hard quests store Sub_title_id as the story number plus this offset, so subtracting it
		/// gives the matching easy story number; for example, hard Sub_title_id 33 pairs with easy
		/// story 3 of the same episode.
		/// </summary>
		public static int STORYHARD = 30; // 難易度が幾つ増えても動くように通常+30を難(スタート番号を割り出すため)
		/// <summary>
		/// Local position given to the title label of the header copy of the selected chapter.
		/// </summary>
		static Vector3 SELECTCHAPTER 			= new Vector3(-192f,  56f, 0f);//選択したチャプター位置
		//------------------------------------------
		// クエストリスト用データ
		//------------------------------------------
		public static CQuestData s_cQuestData;
		/// <summary>
		/// Easy quest ID mapped to the hard quest ID with the same episode and story number.
		/// </summary>
		public static Dictionary<int,int> s_dicHardQuest;// 難しいモードのクエストID一覧
		/// <summary>
		/// Three counts per quest in fixed order: FRIENDSHIP_MAX, GOD_LOTTERY_MAX,
		/// DISMANTLING_POT_MAX. A missing material is stored as 0, and SetQuestDetails reads
		/// indexes 0 to 2.
		/// </summary>
		static Dictionary<int,List<int>> s_dicQuestRewardMaterial;// StoryID, materialINT 
		/// <summary>
		/// Unit reward (unit number and count) keyed by quest ID.
		/// </summary>
		static Dictionary<int,tagRewardUnit> s_dicQuestRewardUnit;//StoryID ユニット報酬リスト
		/// <summary>
		/// Recommended flag of the chapter last clicked. It picks the detail panel, the troop shown
		/// and the next-quest rule in CoClearAction.
		/// </summary>
		bool m_bCommodityChapter;
		/// <summary>
		/// Easy quests with Sub_title_id 1 mapped to the subtitle text of Episode_id + 1.
		/// </summary>
		public static Dictionary<int, string> s_dicQuestFirstStory;//最初のストーリー
		/// <summary>
		/// Makes the first Update after each enable save the relay point and restart the BGM.
		/// </summary>
		private bool m_bFirstRoop = true;
		#region WorldMap<-Quest BGMコントロール
		/// <summary>
		/// Handle of the world map BGM, so WorldMapBGMOff can stop that exact playback.
		/// </summary>
		static CriAtomExPlayback s_cPlayback;
		/// <summary>
		/// WorldMapBGMOn plays only while this is set and then clears it, so repeated calls do not
		/// start the track twice.
		/// </summary>
		static bool s_bReplayBGM = false;
		/// <summary>
		/// Stops the map BGM and arms WorldMapBGMOn to play it again later.
		/// </summary>
		public static void WorldMapBGMOff()
		{
			CSoundMan.Stop( s_cPlayback );
			s_bReplayBGM = true;
		}
		
		/// <summary>
		/// Starts the map BGM only if an earlier Off or Awake armed it; the flag is cleared either
		/// way.
		/// </summary>
		public static void WorldMapBGMOn()
		{
			if( s_bReplayBGM )
				s_cPlayback = CSoundMan.Play("BGM_worldmap_01");
			s_bReplayBGM = false;
		}
		#endregion
		/// <summary>
		/// 初期化処理
		/// </summary>
		void Awake() 
		{
			// Caches the world map controller and the camera controller that every state change
			// and glide below works through.
			m_cQuestMap = CMenuMan.Instance.WorldMapUI.GetComponent<CQuestMap>();//ワールドマップコントローラー取得用
			m_cCameraCore = CMenuMan.Instance.ViewController;//カメラコントローラー取得用
			m_fCameraDistanceMax = m_cCameraCore.GetCameraDistanceMax();
			m_fCameraDistanceMin = m_cCameraCore.GetCameraDistanceMin();
			// Starting state; OnEnable applies it through ChangeState, which builds the chapter
			// list.
			m_eQuestState = eQUESTSTATE.CHAPTERSELECT;
			m_oHitChapter = null;
			m_oHitStory = null;
			m_bFade = true;
			m_eSelectAge = eAGE.ORDER;
			m_sSelectAge = TextManager.Instance.GetText(eTEXT.TIME,(int)m_eSelectAge);
		
			Transform tf = transform;
		
			m_oAllClearTelop = tf.FindChild("UI_Quest_AllClear_Telop").gameObject;
			m_oStoryClear = m_oAllClearTelop.transform.FindChild("Story_Clear").gameObject;
			// CoClearAction waits for m_oStoryClear to become inactive before sharing; the 6.0
			// value is set on its CAutoActiveController here.
			m_oStoryClear.GetComponent<CAutoActiveController>().m_FalseTime = 6.0f;
		
			m_oUnlockTelop = tf.FindChild("UI_Quest_UNLOCK_NEW_STAGE").gameObject;
			m_cUnlockTelop = m_oUnlockTelop.GetComponent<CQuestTelopWait>();
		
			m_oQuestChoice = tf.FindChild("UI_QuestChoice").gameObject;
			m_cQuestChoiceColor = m_oQuestChoice.GetComponent<CUIQuestChoiceColor>();
			// The chapter list stays hidden until the CHAPTERSELECT case shows it.
			m_oQuestChoice.SetActive( false );
			m_viewQuestChoice = tf.FindChild("UI_QuestChoice/Change_Tree/ScrollView").GetComponent<UIScrollView>();
		
			m_oSelectChapter = tf.FindChild("SelectChapter").gameObject;

			// Empty until the first CHAPTERSELECT fills it from the listener packet. The static
			// helpers at the end read it.
			s_cQuestData = new CQuestData();
			m_BattleMember = new List<int>();
			//------------------------------------------
			// 高難度クエスト一覧登録
			//------------------------------------------
			s_dicHardQuest = new Dictionary<int,int>();
			s_dicQuestFirstStory = new Dictionary<int, string>();
			Dictionary<int, Dictionary<int, int>> hardQuestList = new Dictionary<int,Dictionary<int,int>>();
			// First pass over quest master data groups hard quests by episode, keyed by their easy
			// story number, and records first stories. The master data must hold at most one hard
			// quest per episode and story number, because Add throws on a duplicate key.
			foreach( int id in MQuestMaster.Instance.GetIDs() )
			{
				MQuestMasterData mQuestData;
				MQuestMaster.Instance.TryGetMasterData( id, out mQuestData );
				if( mQuestData.Difficulty == (int)eDIFFICULTY.HARD )
				{
					if( hardQuestList.ContainsKey( mQuestData.Episode_id ) == false )
					{
						Dictionary<int,int> tmpDic2 = new Dictionary<int,int>();
						tmpDic2.Add(mQuestData.Sub_title_id - STORYHARD, mQuestData.ID );
						hardQuestList.Add(mQuestData.Episode_id, tmpDic2);
					}
					else
						hardQuestList[mQuestData.Episode_id].Add(mQuestData.Sub_title_id - STORYHARD, mQuestData.ID );
				}
				if( mQuestData.Sub_title_id == 1 && mQuestData.Difficulty == (int)eDIFFICULTY.EASY )
					s_dicQuestFirstStory.Add(mQuestData.ID, TextManager.Instance.GetText( eTEXT.QUEST_SUBTILTE, mQuestData.Episode_id + 1 ) );	
			}
			
			// Second pass pairs each easy quest with the hard quest of its episode and story
			// number; easy quests with ID 5 or lower are never paired. For instance, easy ID 12
			// (episode 2, story 3) and hard ID 40 (episode 2, Sub_title_id 33) give
			// s_dicHardQuest[12] = 40.
			foreach( int id in MQuestMaster.Instance.GetIDs() )
			{
				MQuestMasterData mQuestData;
				MQuestMaster.Instance.TryGetMasterData( id, out mQuestData );
				if( mQuestData.Difficulty == (int)eDIFFICULTY.EASY && mQuestData.ID > 5 &&
					hardQuestList.ContainsKey(mQuestData.Episode_id ) &&
					hardQuestList[mQuestData.Episode_id].ContainsKey(mQuestData.Sub_title_id  ) )
					s_dicHardQuest.Add(mQuestData.ID, hardQuestList[mQuestData.Episode_id][mQuestData.Sub_title_id]);
			}
			//------------------------------------------
			// クエスト報酬 登録
			//------------------------------------------
			s_dicQuestRewardMaterial = new Dictionary<int,List<int>>();
			s_dicQuestRewardUnit = new Dictionary<int,tagRewardUnit>();
			Dictionary<int, Dictionary<int, int>> materialReward = new Dictionary<int, Dictionary<int, int>>();
			Dictionary<int, tagRewardUnit> unitReward = new Dictionary<int, tagRewardUnit>();
			
			// Reward table pass. Material rows are gathered per Reward_id by Name_reward, and a
			// later row with the same pair overwrites the count. For card rows, only the first row
			// per Reward_id is kept.
			foreach( int tableID in MRewardTableMaster.Instance.GetIDs() )
			{
				MRewardTableMasterData mRewardData;
				MRewardTableMaster.Instance.TryGetMasterData( tableID, out mRewardData );
				//通常素材
				if( mRewardData.Categoly == (int)eREWARD_CATEGORY.EN_GACHA_MATZ )
				{
					if( materialReward.ContainsKey( mRewardData.Reward_id ) )
						materialReward[mRewardData.Reward_id][mRewardData.Name_reward] = mRewardData.Num_rewards;
					else
					{
						Dictionary<int,int> tmpDic = new Dictionary<int,int>();
						tmpDic.Add( mRewardData.Name_reward, mRewardData.Num_rewards );
						materialReward.Add( mRewardData.Reward_id, tmpDic );
					}
				}
				//ユニット素材
				else if( mRewardData.Categoly == (int)eREWARD_CATEGORY.CARD && !unitReward.ContainsKey( mRewardData.Reward_id ) )
				{
					tagRewardUnit rewardUnit;
					rewardUnit.unitNo = mRewardData.Name_reward;
					rewardUnit.num = mRewardData.Num_rewards;
					unitReward.Add( mRewardData.Reward_id, rewardUnit );
				}
			}
			
			// Quest reward pass. Rows with Unlock_condition2 equal to 0 map Unlock_condition1,
			// used later as a quest ID, to a material list or a unit reward. Material wins when
			// Rewarda appears in both tables. A repeated Unlock_condition1 makes Add throw.
			foreach( int rewardID in MQuestRewardMaster.Instance.GetIDs() )
			{
				MQuestRewardMasterData mQuestReward;
				MQuestRewardMaster.Instance.TryGetMasterData(rewardID, out mQuestReward );
				
				if( mQuestReward.Unlock_condition2 == 0 && materialReward.ContainsKey( mQuestReward.Rewarda ) )
				{
					Dictionary<int,int> materials = materialReward[mQuestReward.Rewarda];
					List<int> rewardMaterial = new List<int>();
					// Builds the fixed three-slot list; for example, materials {FRIENDSHIP_MAX: 3,
					// DISMANTLING_POT_MAX: 1} become [3, 0, 1].
					if ( materials.ContainsKey( (int)eMATERIAL.FRIENDSHIP_MAX ) )
						rewardMaterial.Add ( materials[(int)eMATERIAL.FRIENDSHIP_MAX] );
					else
						rewardMaterial.Add ( 0 );
					if ( materials.ContainsKey( (int)eMATERIAL.GOD_LOTTERY_MAX ) )
						rewardMaterial.Add ( materials[(int)eMATERIAL.GOD_LOTTERY_MAX] );
					else
						rewardMaterial.Add ( 0 );
					if ( materials.ContainsKey( (int)eMATERIAL.DISMANTLING_POT_MAX ) )
						rewardMaterial.Add ( materials[(int)eMATERIAL.DISMANTLING_POT_MAX] );
					else
						rewardMaterial.Add ( 0 );
					s_dicQuestRewardMaterial.Add( (int)mQuestReward.Unlock_condition1, rewardMaterial );
				}
				else if( mQuestReward.Unlock_condition2 == 0 && unitReward.ContainsKey( mQuestReward.Rewarda ) )
				{
					s_dicQuestRewardUnit.Add( (int)mQuestReward.Unlock_condition1, unitReward[mQuestReward.Rewarda] );
				}
			}
			// The world map stays off until OnEnable turns it on. The replay flag is armed so the
			// first Update starts the map BGM.
			CMenuMan.Instance.SetWorldMap( false );
			s_bReplayBGM = true;
			m_cTeaterWindow = CMenuMan.Instance.QuestRoot.GetComponent<CTheaterWindow>();
		
			// All detail and telop panels start hidden; later code shows only the one that
			// applies.
			tf.FindChild("UI_QuestRetry").gameObject.SetActive( false );
			tf.FindChild("UI_QuestDetail").gameObject.SetActive( false );
			tf.FindChild("UI_QuestDetail02").gameObject.SetActive( false );
			m_oAllClearTelop.SetActive( false );
			m_oUnlockTelop.SetActive( false );
		
			m_cItemData = new CItemData();
		}
	
		void OnEnable()
		{
			// Nothing runs outside the boot section.
			if( CMenuMan.BootSection() == false )
				return;
		
			// QuestExit activates this object while it fades out, so a pending exit must skip the
			// normal screen setup.
			if( m_bQuestExit)
				return;
		
			s_QuestOpen = m_QuestOpen;
		
			m_bHelpMode = false;
		
			CMenuMan.Instance.SetWorldMap( true );
		
			CMenuMan.Instance.QuestRoot.SetActive( true );
			CMenuMan.Instance.WorldMapUI.transform.FindChild("3DUI_Collection_Unit").gameObject.SetActive(false);
			m_cCameraCore.SetCameraCanMoveFlag(true);
			m_bJumpSect = false;
			m_bBackHome = false;
		
			// NGUI routes presses that hit no widget to this object, where OnPress forwards them
			// to the input manager.
			UICamera.fallThrough = this.gameObject;
		
			// Re-applies the stored state, so returning from battle with QUESTBATTLE set by
			// GoBattle runs that case and decides between clear and retry.
			ChangeState(m_eQuestState);
			CMenuMan.Instance.Set3DCamera(CMenuMan.eCAMERATYPE.WORLDMAP);
			if( m_bFade )
				CFadeManager.FadeIn(0.2f,null,null);
			// Re-arms the first-frame relay save and BGM start in Update.
			m_bFirstRoop = true;
			m_bButtonAct = false;
		}
		/// <summary>
		/// クエスト画面から離れる時の挙動
		/// </summary>
		void OnDisable()
		{
			// Hides the quest root and telops, and releases the fall-through target so presses no
			// longer reach this object.
			if( CMenuMan.BootSection() == false )
				return;
		
			if( CMenuMan.Instance.QuestRoot != null )
				CMenuMan.Instance.QuestRoot.SetActive( false );
		
			UICamera.fallThrough = null;
			if( m_oStoryClear != null )
				m_oStoryClear.SetActive( false );

			if( m_oAllClearTelop != null )
				m_oAllClearTelop.SetActive( false );

			if( m_oUnlockTelop != null )
				m_oUnlockTelop.SetActive( false );

			// After a connection error (and not during a retreat), the camera goes back to the
			// hometown view at maximum distance and default position. FadeComp then resets the
			// quest screen to chapter selection, and only after that is the error flag cleared.
			if( m_bQuestExit == false && CCLConnect.Instance.m_bConnectError )
			{
				CMenuMan.Instance.Set3DCamera(CMenuMan.eCAMERATYPE.HOMETOWN);
				CViewerCameraCore ccc = CMenuMan.Instance.HomeTown.transform.parent.FindChild("TownCamera").GetComponent<CViewerCameraCore>();
				ccc.SetCameraDistance( ccc.GetCameraDistanceMax() );
				Vector3 vecDefaultPos = CMenuMan.Instance.HomeTown.transform.parent.FindChild("DefaultPos").localPosition;
				ccc.SetCameraCv( vecDefaultPos );
			
				FadeComp();
				CCLConnect.Instance.m_bConnectError = false;
			}
	
			m_bQuestExit = false;
			m_bButtonAct = false;
			CTutorial.Instance.DeleteIcon();
			m_cCameraCore.SetCameraCanMoveFlag(true);
		}
	
		/// <summary>
		/// Receives presses that NGUI routed here through UICamera.fallThrough and passes them to
		/// the input manager.
		/// </summary>
		void OnPress(bool pressed)
		{
			CInputMan.Instance.OnPressFallThrough( pressed );
		}
		void Update() 
		{
			// The tutorial owns input while it plays, and the first-frame work also waits for it
			// to end.
			if( CTutorial.Instance.m_bTutorialPlay )
				return;
			if( m_bFirstRoop )
			{
				CLocalSaveData.SaveRelayPoint ("Quest");
				WorldMapBGMOn();
				m_bFirstRoop = false;
			}
			// Taps are ignored while a transition or help mode is active.
			if( m_bButtonAct )
				return;
			if( m_bHelpMode )
				return;
			if( CInputMan.Instance.IsTap(0) )
			{
				//タップされた時からレイを飛ばす
				Ray ray = UnityEngine.Camera.main.ScreenPointToRay(CInputMan.Instance.CursorPosition() - new Vector3( 0, 10f, 0));
				RaycastHit hit = new RaycastHit();
				if (Physics.Raycast(ray, out hit)) 
				{
					CSoundMan.Play( "SE_c_0002" );
					// A chapter hit only counts in CHAPTERSELECT while the chapter section is
					// current. The collider's parent is kept as the chapter object.
					if(m_eQuestState == eQUESTSTATE.CHAPTERSELECT && CMenuMan.Instance.NowSect == "CSect_BattleQuest")//ステート名で条件判定して
					{
						//　当たっていたらオブジェクトを保存しウェイトフラグをfalseに
						m_oHitChapter = hit.collider.transform.parent.gameObject;//衝突オブジェクトを保持
						m_bButtonAct = true;
						ChangeState(eQUESTSTATE.CHAPTERFROMSTORY);
					}
					else if(m_eQuestState == eQUESTSTATE.STORYSELECT && CMenuMan.Instance.NowSect == "CSect_BattleQuest2"){
						// A story hit starts the camera glide to that marker. Taps stay blocked
						// until STORYSELECT is entered again, for example through BackStory.
						m_oHitStory = hit.collider.gameObject;//衝突オブジェクトを保持
						StartCoroutine(CoStoryDetail());
						m_bButtonAct = true;
					}
				}
			}
		}
	
		/// <summary>
		/// クエスト退却ボタンから押された時用
		/// </summary>
		public void QuestExit()
		{
			// The flag is set before the object is activated, so OnEnable returns early.
			// FadeCompQuestExit is named as the callback for when the fade-out ends.
			m_bQuestExit = true;
			CFadeManager.FadeOut(0.2f, gameObject, "FadeCompQuestExit" );
			gameObject.SetActive( true );
		}
	
		/// <summary>
		/// 退却後のフラグ管理
		/// </summary>
		public void FadeCompQuestExit()
		{
			//ロビーでのタイムアウト切断の可能性がある
			CLobiRecController.Instance.ForceQuit();
		
			// Marks the battle as failed and deactivates the screen; OnDisable skips error
			// recovery because m_bQuestExit is still true. It then tears down the battle and
			// returns to story selection in the second quest section.
			s_bQuestSuccess = false;
			gameObject.SetActive( false );
			CCLConnect.Instance.ExitQuest();
			CMenuMan.Instance.SetBattleScene( false );
			CMapMan.Instance.GameStop();
			CMenuMan.Instance.Set3DCamera(CMenuMan.eCAMERATYPE.WORLDMAP);
			ChangeState( eQUESTSTATE.STORYSELECT );
			CFadeManager.FadeIn(0.2f,null,null);
			CMenuMan.Instance.CurrentSect.OnClickJumpSect( "CSect_BattleQuest2" );
			CMenuMan.Instance.SetWorldMap(true);
			m_oQuestChoice.SetActive(false);
		}
	
		/// <summary>
		/// チャプター選択画面用データ挿入
		/// </summary>
		void ChapterSet()
		{
			// The dictionaries are created lazily and kept between calls, so cards built earlier
			// stay in m_dicChapter and are reused.
			if (m_dicChapter == null)
				m_dicChapter = new Dictionary<int,  GameObject >();
			if (m_dicCommodityChapter == null)
				m_dicCommodityChapter = new Dictionary<int,bool>();
			m_oSelectChapter.SetActive( false );
			m_cQuestMap.DispStory( false );
			m_cQuestMap.DispLine( false );
		
			// Hidden template card; it is shown while it is cloned and hidden again after the
			// loop.
			GameObject objChapter = m_oQuestChoice.transform.FindChild("Change_Tree/ScrollView/ChapterChoice/Chapter").gameObject;
			objChapter.SetActive(true);
			GameObject obj;
			Transform objChildTf;
			MQuestChapterMasterData mQuestChapterData;
			Vector3 vecLocalpos = Vector3.zero;
			
			EventDelegate eOnClick = new EventDelegate( this, "OnClickChapter" );
			
			// Player score passed as the God_rank_condition_id threshold for each chapter.
			int i_iLocalScore = CCLConnect.Instance.ScoreData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 41 );
			
			// With the tutorial debug parameter on, a chapter is listed only if the tutorial state
			// and score reach its conditions and its required quest is cleared; a clear condition
			// of 0 means no quest is required.
			foreach(int chapterID in MQuestChapterMaster.Instance.GetIDs() )
			{
				MQuestChapterMaster.Instance.TryGetMasterData(chapterID, out mQuestChapterData );
				if( CDebugParam.Instance.Tutorial.TutorialOn == false ||
										( mQuestChapterData.First_lanch_condition_id <= CCLConnect.Instance.m_iTutorialState && 
											mQuestChapterData.God_rank_condition_id <= i_iLocalScore && 
											( mQuestChapterData.Quest_clear_condition_id == 0 || s_cQuestData.IsClear( mQuestChapterData.Quest_clear_condition_id ) )
									) )
				{
					// Rows with Chapter_no 0 are never listed.
					if (mQuestChapterData.Chapter_no != 0)
					{
						// Several rows can share a Chapter_no, and the recommended flag takes the
						// value of the last row read.
						if(mQuestChapterData.Quest_commodity == (int)eQUEST_COMMODITY.RECOMMEND)
							m_dicCommodityChapter[mQuestChapterData.Chapter_no] = true;
						else
							m_dicCommodityChapter[mQuestChapterData.Chapter_no] = false;
		
						//同じ章のデータがあったら飛ばす
						if ( !  m_dicChapter.ContainsKey( mQuestChapterData.Chapter_no ) )
						{
							obj = Instantiate( objChapter ) as GameObject;
							Transform tf = obj.transform;
							tf.parent = objChapter.transform.parent;
							tf.localScale = Vector3.one;
						
							// Initial height is Chapter_number times 100 (for example 3 gives
							// 300); CoChapterReset later repositions the grid.
							vecLocalpos.y = mQuestChapterData.Chapter_number * 100;
							tf.localPosition = vecLocalpos;
							// The name carries the chapter number so OnClickChapter can parse the
							// clicked button back into a key.
							obj.name = mQuestChapterData.Chapter_no.ToString();
							tf.FindChild("KindLabel").GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.QUEST_CHAPTER_KIND, mQuestChapterData.Chapter_kind );
							UISprite SpriteBg = tf.FindChild("KindLabel/BG").GetComponent<UISprite>();
							// Badge background colour by chapter kind. EVENT uses UnitStudyColor,
							// and unknown kinds use the tutorial colour.
							switch( (eQUEST_KIND)mQuestChapterData.Chapter_kind )
							{
							case eQUEST_KIND.TUTORIAL:
								SpriteBg.color = m_cQuestChoiceColor.TutorialColor;
								break;
							case eQUEST_KIND.EVENT:
								SpriteBg.color = m_cQuestChoiceColor.UnitStudyColor;
								break;
							case eQUEST_KIND.STORY:
								SpriteBg.color = m_cQuestChoiceColor.StoryColor;
								break;
							default:
								SpriteBg.color = m_cQuestChoiceColor.TutorialColor;
								break;
							}
							tf.FindChild("TitleLabel").GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.QUEST_SUBTILTE, mQuestChapterData.Chapter_no +1);
							tf.FindChild("Story").GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.QUEST_CHAPTER_INFO, mQuestChapterData.ID);
							objChildTf = tf.FindChild("Difficulty/Star");
							for ( int i = 0 ; i < objChildTf.childCount; i++ )
							{
								// Star children are named Star01, Star02 and so on, and both
								// prefixes are stripped to leave the number; 99 is the fallback
								// for names that do not parse. With Chapter_difficulty 2, Star01
								// and Star02 are shown and Star03 is hidden.
								if ( Utility.TryParseInt( objChildTf.GetChild( i ).name.Replace( "Star0", string.Empty).Replace( "Star", string.Empty ), 99 ) <= mQuestChapterData.Chapter_difficulty)
									objChildTf.GetChild( i ).gameObject.SetActive(true);
								else
									objChildTf.GetChild( i ).gameObject.SetActive(false);
							}
						
							m_dicChapter[mQuestChapterData.Chapter_no] = obj;
							tf.FindChild("BGIllust").GetComponent<CLoadTexture>().LoadAssetBundle(mQuestChapterData.Chapter_image);
							obj.GetComponent<UIButton>().onClick.Add ( eOnClick );
						}
					
						// Badge choice: ALLS when all normal quests are cleared with chapter rank
						// S, ALLCLEAR when all normal quests are cleared otherwise, and New in any
						// other case. Only the Display child with that name is shown.
						objChildTf = m_dicChapter[mQuestChapterData.Chapter_no].transform;
						string keyName;
						if( m_cQuestMap.CheckAllClearNormal(mQuestChapterData.Chapter_no) == true )
						{
							if ( m_cQuestMap.CheckChapterClearRankS( mQuestChapterData.Chapter_no ) )
								keyName = "ALLS";
							else
								keyName = "ALLCLEAR";
						}
						else
							keyName = "New";
					
						Transform displayTf = objChildTf.FindChild ( "Display" );
						for ( int j = 0 ; j < displayTf.childCount ; j++ )
						{
							if ( displayTf.GetChild( j ).name == keyName )
								displayTf.GetChild( j ).gameObject.SetActive(true);
							else
								displayTf.GetChild( j ).gameObject.SetActive(false);
						}
					}
			
				}
			}
			objChapter.SetActive(false);
			// Soft clipping hides cards that scroll past the panel edge.
			m_viewQuestChoice.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.SoftClip;
	
			// Unity cannot start a coroutine on an inactive object, so the layout reset runs only
			// while the screen is shown.
			if (  gameObject.activeInHierarchy )  	
				StartCoroutine( CoChapterReset( objChapter.transform.parent.GetComponent<UIGrid>() ) );
		}
		/// <summary>
		/// Hides the scroll view for a frame so the new cards exist before the grid repositions. On
		/// the next frame it fixes scrolling: with 4 cards or fewer the scroll view is disabled.
		/// </summary>
		IEnumerator CoChapterReset( UIGrid chapterGrid )
		{
			m_viewQuestChoice.gameObject.SetActive( false );
		
			yield return new WaitForEndOfFrame();
		
			chapterGrid.Reposition();
			m_viewQuestChoice.ResetPosition();
			m_viewQuestChoice.gameObject.SetActive( true );
		
			yield return new WaitForEndOfFrame();
		
			if ( m_dicChapter.Count <= 4 )
				m_viewQuestChoice.enabled = false;
			else
				m_viewQuestChoice.enabled = true;
			
			chapterGrid.enabled = true;
		}
		public void OnClickChapter()
		{
			// The button name is parsed with 1 as the fallback. A key missing from either
			// dictionary throws, so only cards built by ChapterSet should call this.
			m_bCommodityChapter = m_dicCommodityChapter[Utility.TryParseInt(UIButton.current.name,1)];
		
			CSoundMan.Play( "SE_c_0002" );
			m_oHitChapter = m_dicChapter[Utility.TryParseInt(UIButton.current.name,1)];
			// StorySetting runs before ChangeState; the coroutine started there reads
			// m_cQuestMap.m_HitChapterInfo after a 0.3 second wait.
			m_cQuestMap.StorySetting( Utility.TryParseInt( UIButton.current.name, 1 ), m_bCommodityChapter );
			ChangeState( eQUESTSTATE.CHAPTERFROMSTORY );
			m_bButtonAct = true;
		}
		/// <summary>
		/// チャプター選択画面データ削除
		/// </summary>
		void ChapterDelete()
		{
			//ボタン保持しているディクショナリーがヌルでないか
			if ( m_dicChapter != null)
			{
				// Destroys every card object and empties the dictionary, so the next ChapterSet
				// builds all cards again.
				foreach( GameObject i_object in m_dicChapter.Values )//管理箇所解放
					Destroy( i_object );
				m_dicChapter.Clear();
			}
		}
		/// <summary>
		/// クエスト画面の状態から呼び出す
		/// </summary>
		/// <param name="questStatus">Quest status.</param>
		public void ChangeState( eQUESTSTATE questStatus )
		{
			// Counter used only by the QUESTCLEAR case.
			int clearQuestCount = 0;
			m_eQuestState = questStatus;
			switch( m_eQuestState )
			{
			case eQUESTSTATE.CHAPTERSELECT://ChapterSelect 時呼ばれる
				// Quest progress and own troop are loaded from the listener only on the first
				// entry after Awake or FadeComp.
				if( m_bFirstIn )
				{
					m_bFirstIn = false;
				
					s_cQuestData.SetPacket(CCLConnect.Listener.QuestData);
					COneBattleData battleData = new COneBattleData( CCLConnect.Listener.OwnBattleData );
		
					m_BattleMember.Clear();
					for (int i = 0; i < battleData.Troop.UnitNumber; ++i)
						m_BattleMember.Add(battleData.Troop[i].masterdata.ID);
				}
				ChapterSet();
				m_oQuestChoice.SetActive(true);
				m_cCameraCore.SetDisableCameraAutoMove(false);
			
				CTutorial.Instance.CheckIconChapter();
			
				m_cCameraCore.SetCameraCanMoveFlag(false);
				//UI設定
				CUIEraButton.Instance.Open( s_sSelectChapter, string.Format( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 195 ), SumQuestScore().ToString()));
				break;
			
			// Hides the list and starts the zoom to the chapter. That coroutine sets m_eQuestState
			// to STORYSELECT directly at its end, so the STORYSELECT case below does not run at
			// that point.
			case eQUESTSTATE.CHAPTERFROMSTORY:
				CUIEraButton.Instance.Close();
				m_cCameraCore.SetCameraCanMoveFlag(true);
				m_oQuestChoice.SetActive(false);
				m_cCameraCore.SetDisableCameraAutoMove(false);
				StartCoroutine(CoChapterFromStoryAct());
				break;
			
			// Reloads item counts for the energy checks in SetQuestDetails, unblocks taps and
			// shows story markers and lines.
			case eQUESTSTATE.STORYSELECT:
				m_cItemData.SetPacket(CCLConnect.Listener.ItemData);
				CTutorial.Instance.CheckIconStory();
			
				m_bButtonAct = false;
				m_cCameraCore.SetDisableCameraAutoMove(false);
				m_cQuestMap.DispStory( true );
				m_cQuestMap.DispLine( true );
				break;
			
			// Only locks automatic camera movement; the panels are filled through
			// SetQuestDetailsFirst.
			case eQUESTSTATE.STORYDETAIL:
				m_cCameraCore.SetDisableCameraAutoMove(true);
				break;
			
			// Entered through OnEnable after GoBattle set the state directly. It saves the relay
			// point and then re-enters ChangeState with QUESTCLEAR on success or STORYSELECT
			// otherwise.
			case eQUESTSTATE.QUESTBATTLE:
				CLocalSaveData.SaveRelayPoint ("QuestClear");
				CFadeManager.FadeIn(0.2f,null,null);
				m_cQuestMap.DispLine( true );//クエストバトル後にタップするとチャプターセレクトに戻せる様にもとに戻したい
			
				if(s_bQuestSuccess)
				{
					s_bQuestSuccess = false;
					ChangeState( eQUESTSTATE.QUESTCLEAR );
				}else{
							
					MQuestMasterData questData;
					MQuestMaster.Instance.TryGetMasterData(s_ChallengeQuestID, out questData );
					CLobiRecController.Instance.Select_SearchQuest(TextManager.Instance.GetText( eTEXT.QUEST_TITLE, questData.ID ));
					ChangeState( eQUESTSTATE.STORYSELECT );	
				}
				break;
			
			// CoClearAction first yields a frame, so this count runs before ClearQuest records the
			// new clear. That is why 1 is added when the challenged quest is not yet cleared: 7
			// cleared quests plus the new clear stores 8.
			case eQUESTSTATE.QUESTCLEAR:
				StartCoroutine( CoClearAction() );
			
				ICollection<int> questRange = s_cQuestData.GetOpenQuest();
			
				foreach (int quest in questRange)
					if (s_cQuestData.IsClear ( quest ) )
						++ clearQuestCount;
				if (s_cQuestData.IsClear( s_ChallengeQuestID ) == false)
					++ clearQuestCount;
			
				CCLConnect.Instance.ScoreData.SetScore( eREFER_CATEGORY.COUNT_ALL_SUM, (int)eCLEAR_CATEGORY.QUEST, clearQuestCount);
				break;
			}
		}

		public bool CheckAgeButton()
		{
			return false;
		}

		public void ChangeAge()
		{
			// Fades out and lets ChangeAgeNext rebuild the chapter list and fade back in.
			CFadeManager.FadeOut(0.2f, gameObject, "ChangeAgeNext");
		}

		public void ChangeAgeNext()
		{
			ChangeState( eQUESTSTATE.CHAPTERSELECT );
			CFadeManager.FadeIn(0.2f,null,null);
		}

		private IEnumerator CoChapterFromStoryAct()
		{
			// Waits 0.3 seconds, then reads the chapter info that StorySetting set.
			CMenuMan.Header.HelpButton.SetActive(false);
			yield return new WaitForSeconds(0.3f);
			s_sSelectChapter = TextManager.Instance.GetText( eTEXT.QUEST_SUBTILTE, m_cQuestMap.m_HitChapterInfo.ID + 1);
			int cnt = 0;
			Vector3 cameraCv;
			m_cCameraCore.GetCameraCv(out cameraCv);
			Vector3 cameraDistance = m_cQuestMap.GetSelectStoryPos() - cameraCv;
			// A CamDistance of 0 keeps the map's stored minimum; any other value narrows the zoom
			// limit for this chapter.
			if( m_cQuestMap.m_HitChapterInfo.CamDistance == 0 )
				m_cCameraCore.SetCameraDistanceMin(m_fCameraDistanceMin);
			else
				m_cCameraCore.SetCameraDistanceMin(m_cQuestMap.m_HitChapterInfo.CamDistance);
			float lngDistance = m_cCameraCore.GetCameraDistanceMin() - m_cCameraCore.GetCameraDistance();
			// Each of 6 frames halves the remaining offset and adds it, so 63/64 of the way is
			// covered; the final snap closes the rest. For example, an offset of 64 moves 32, 16,
			// 8, 4, 2 and 1, then snaps the last 1. The zoom length is halved the same way.
			while(cnt <= 5)
			{
				m_cCameraCore.GetCameraCv(out cameraCv);
				cameraDistance /= 2;
				cameraCv += cameraDistance;
				m_cCameraCore.SetCameraCv(cameraCv);
				lngDistance /= 2;
				m_cCameraCore.AddLength(lngDistance);
				cnt++;
				yield return 0;
			}
			m_cCameraCore.SetCameraCv(m_cQuestMap.GetSelectStoryPos());
			m_cCameraCore.SetCameraDistance(m_cQuestMap.m_HitChapterInfo.CamDistance);
			m_bJumpSect = true;
		
			CTutorial.Instance.DeleteIcon();
			if ( m_oCreateSelectChapter != null )
			{
				Destroy( m_oCreateSelectChapter );
				m_oCreateSelectChapter = null;
			}
			// Requires the chapter info ID to be a key of m_dicChapter, meaning the card for that
			// chapter number must exist.
			m_oCreateSelectChapter = Instantiate( m_dicChapter[m_cQuestMap.m_HitChapterInfo.ID] ) as GameObject;
			m_oCreateSelectChapter.transform.parent = m_oSelectChapter.transform;
			m_oCreateSelectChapter.transform.localScale = Vector3.one;
			m_oCreateSelectChapter.transform.localPosition = Vector3.zero;
			// The header copy keeps only the title and picture: badge, text and stars are hidden
			// and the button is disabled.
			m_oCreateSelectChapter.transform.FindChild("Display").gameObject.SetActive(false);
			m_oCreateSelectChapter.transform.FindChild("Story").gameObject.SetActive(false);
			m_oCreateSelectChapter.transform.FindChild("Difficulty").gameObject.SetActive(false);
			m_oCreateSelectChapter.GetComponent<UIButton>().enabled = false;
			m_oCreateSelectChapter.transform.FindChild("TitleLabel").localPosition = SELECTCHAPTER;
			// Set directly instead of through ChangeState, so the STORYSELECT case does not run
			// here.
			m_eQuestState = eQUESTSTATE.STORYSELECT;
		}
		/// <summary>
		/// チャプター選択画面へ戻る処理
		/// </summary>
		public void BackChapter()
		{
			// Hides the header and clear telops and the story markers. It then sets the state
			// directly to CHAPTERSELECT while CoBackChapter zooms back out.
			m_oSelectChapter.SetActive( false );
			m_oStoryClear.SetActive( false );
			m_oAllClearTelop.SetActive( false );
			m_bFade = false;
			m_cQuestMap.DispLine( false );
			m_cQuestMap.DispStory( false );
			StartCoroutine(CoBackChapter());
			m_eQuestState = eQUESTSTATE.CHAPTERSELECT;
		}
	
		/// <summary>
		/// Glides the camera to the origin and zooms toward the stored maximum with the same
		/// six-step halving. It then restores the stored minimum, sets the distance to the maximum
		/// and flags m_bJumpSect.
		/// </summary>
		private IEnumerator CoBackChapter()
		{
			int cnt = 0;
			Vector3 cameraCv;
			m_cCameraCore.GetCameraCv(out cameraCv);
			m_cCameraCore.SetCameraDistanceMax(m_fCameraDistanceMax);
			Vector3 cameraDistance = Vector3.zero - cameraCv;
			float lngDistance = m_fCameraDistanceMax - m_cCameraCore.GetCameraDistance();
			while(cnt <= 5)
			{
				m_cCameraCore.GetCameraCv(out cameraCv);
				cameraDistance /= 2;
				cameraCv += cameraDistance;
				m_cCameraCore.SetCameraCv(cameraCv);
				lngDistance /= 2;
				m_cCameraCore.AddLength(lngDistance);
				cnt++;
				yield return 0;
			}
			m_cCameraCore.SetCameraDistanceMin(m_fCameraDistanceMin);
			m_cCameraCore.SetCameraDistance(m_cCameraCore.GetCameraDistanceMax());
			m_bJumpSect = true;
		}
		/// <summary>
		/// ステージ選択画面から挑戦する時、情報セット
		/// </summary>
		/// <returns>The story detail.</returns>
		public IEnumerator CoStoryDetail()
		{
			// Same six-frame halving glide, centred on the tapped marker with no zoom. After 0.1
			// seconds it enters STORYDETAIL.
			int cnt = 0;
			Vector3 cameraCv;
			m_cCameraCore.GetCameraCv(out cameraCv);
			Vector3 cameraDistance = m_oHitStory.transform.position - cameraCv;
			while(cnt <= 5)
			{
				m_cCameraCore.GetCameraCv(out cameraCv);
				cameraDistance /= 2;
				cameraCv += cameraDistance;
				m_cCameraCore.SetCameraCv(cameraCv);
				cnt++;
				yield return 0;
			}
			m_cCameraCore.SetCameraCv(m_oHitStory.transform.position);
			yield return new WaitForSeconds(0.1f);
			m_bGoQuestBattle = true;
			ChangeState(eQUESTSTATE.STORYDETAIL);
		}
	
		
		public  void SetQuestDetailsFirst()
		{
			// The map marker's name is turned into the easy quest ID, and both static IDs start
			// from it.
			s_ChallengeQuestNormalID = m_cQuestMap.GetQuestID( m_oHitStory.name );
			s_ChallengeQuestID = s_ChallengeQuestNormalID;
		
			// Lookups run once; the title label being non-null shows they are done.
			if( m_lStoryDetailsMaterialTitle == null )
			{
				m_oStoryDetailsMaterial = transform.FindChild("UI_QuestDetail").gameObject;
				m_lStoryDetailsMaterialTitle = m_oStoryDetailsMaterial.transform.FindChild( "TitleLabel" ).GetComponent<UILabel>();
				m_lStoryDetailsMaterialStoryNo = m_oStoryDetailsMaterial.transform.FindChild( "StoryNoLabel" ).GetComponent<UILabel>();
				m_lStoryDetailsMaterialScore = m_oStoryDetailsMaterial.transform.FindChild( "ScoreSprite" ).FindChild( "ScoreLabel" ).GetComponent<UILabel>();
				m_spStoryDetailsMaterialRank = m_oStoryDetailsMaterial.transform.FindChild( "ScoreSprite" ).FindChild( "ScoreRankSprite" ).GetComponent<UISprite>();
				m_oStoryDetailsMaterialReward = m_oStoryDetailsMaterial.transform.FindChild( "Reward" ).gameObject;
				m_oStoryDetailsMaterialRewardClear = m_oStoryDetailsMaterial.transform.FindChild( "RewardClear" ).gameObject;
				m_lStoryDetailsMaterialMaterial1 = m_oStoryDetailsMaterialReward.transform.FindChild( "Material1/Number" ).GetComponent<UILabel>();
				m_lStoryDetailsMaterialMaterial2 = m_oStoryDetailsMaterialReward.transform.FindChild( "Material2/Number" ).GetComponent<UILabel>();
				m_lStoryDetailsMaterialMaterial3 = m_oStoryDetailsMaterialReward.transform.FindChild( "Material3/Number" ).GetComponent<UILabel>();
			
				m_oStoryDetailsUnit = transform.FindChild("UI_QuestDetail02").gameObject;
				Transform tf = m_oStoryDetailsUnit.transform;
				m_lStoryDetailsUnitTitle = tf.FindChild("TitleLabel").GetComponent<UILabel>();
				m_lStoryDetailsUnitStoryNo = tf.FindChild("StoryNoLabel").GetComponent<UILabel>();
				m_lStoryDetailsUnitScore = tf.FindChild("ScoreSprite/ScoreLabel").GetComponent<UILabel>();
				m_spStoryDetailsUnitRank = tf.FindChild("ScoreSprite/ScoreRankSprite").GetComponent<UISprite>();
				m_oStoryDetailsUnitReward = tf.FindChild("Reward").gameObject;
				m_oStoryDetailsUnitRewardClear = tf.FindChild("RewardClear").gameObject;
				m_cStoryDetailsUnitDisp = tf.FindChild("Reward/Unit").GetComponent<CUIUnitDisp>();
				m_lStoryDetailsUnitRewardName = tf.FindChild("Reward/Unit/Label_Name").GetComponent<UILabel>();
				m_oStoryDetailsUnitNeedMaterial = tf.FindChild("Material").gameObject;
				m_lStoryDetailsUnitNeedMaterial1 = tf.FindChild("Material/Material/Number1").GetComponent<UILabel>();
				m_lStoryDetailsUnitNeedMaterial2 = tf.FindChild("Material/Material/Number2").GetComponent<UILabel>();
				m_lStoryDetailsUnitNeedMaterial3 = tf.FindChild("Material/Material/Number3").GetComponent<UILabel>();
				m_oStoryDetailsUnitNeedEnergyBottole = tf.FindChild("Material/Energy_Bottle").gameObject;
				m_oStoryDetailsUnitNeedDismantling = tf.FindChild("Material/Dismantling").gameObject;
				m_oStoryDetailsUnitNeedGodPower = tf.FindChild("GP").gameObject;
				m_lStoryDetailsUnitNeedGodPower = tf.FindChild("GP/GP/PointLabel").GetComponent<UILabel>();
				m_oStoryDetailsUnitSortie = tf.FindChild( "SortieSprite" ).gameObject;
			}
		
			MQuestMasterData mQuestData;
		
			MQuestMaster.Instance.TryGetMasterData( s_ChallengeQuestID, out mQuestData );
			
			// When the hard partner of this quest is already open, the panel opens on hard
			// difficulty.
			if( s_dicHardQuest.ContainsKey( mQuestData.ID ) && s_cQuestData.GetOpenQuest().Contains( s_dicHardQuest[mQuestData.ID] ) )
				s_ChallengeQuestID = s_dicHardQuest[ mQuestData.ID ];
			
			// Recommended chapters use the unit panel; all other chapters use the material panel.
			if( m_bCommodityChapter  )
			{
				m_oStoryDetailsMaterial.SetActive(false);
				m_oStoryDetailsUnit.SetActive(true);
			}else{
				m_oStoryDetailsMaterial.SetActive(true);
				m_oStoryDetailsUnit.SetActive(false);
			}
			SetQuestDetails();
		}
		private void SetQuestDetails()
		{
			MQuestMasterData mQuestData;
			MQuestMaster.Instance.TryGetMasterData( s_ChallengeQuestID, out mQuestData );
			// Stored so ChangeDifficulty can step from the shown difficulty.
			s_QuestDifficulty = mQuestData.Difficulty;
			int storyNo = 0;
			int titleID = 0;
			// The story number shown for a hard quest has the offset removed, so Sub_title_id 33
			// shows as story 3. NIGHTMARE leaves both values at 0.
			switch( (eDIFFICULTY)mQuestData.Difficulty )
			{
			case eDIFFICULTY.EASY:
				storyNo = mQuestData.Sub_title_id;
				titleID = mQuestData.ID;
				break;
			case eDIFFICULTY.HARD:
				storyNo = mQuestData.Sub_title_id - STORYHARD;
				titleID = mQuestData.ID;
				break;
			case eDIFFICULTY.NIGHTMARE:
				break;
			}
			m_lStoryDetailsMaterialTitle.text = TextManager.Instance.GetText( eTEXT.QUEST_TITLE, titleID );
			m_lStoryDetailsMaterialStoryNo.text = string.Format( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 40 ), storyNo.ToString() );

			// Rank is the first threshold the score reaches, checked from Line_bp1 down. With
			// thresholds 9000, 7000, 5000 and 3000, a score of 6000 first meets Line_bp3 and gives
			// Evaluation_B. Both panels are updated whichever one is visible.
			if( s_cQuestData.IsClear( s_ChallengeQuestID ) )
			{
				int score = s_cQuestData.GetScore( s_ChallengeQuestID );
				string sprRankName = string.Empty;
				int rankInt = 0;
				if( mQuestData.Line_bp1 <= score )
					rankInt = 0;
				else if( mQuestData.Line_bp2 <= score )
					rankInt = 1;
				else if( mQuestData.Line_bp3 <= score )
					rankInt = 2;
				else if( mQuestData.Line_bp4 <= score )
					rankInt = 3;
				else
					rankInt = 4;
				switch( rankInt )
				{
				case 0:
					sprRankName = "Evaluation_S";
					break;
				case 1:
					sprRankName = "Evaluation_A";
					break;
				case 2:
					sprRankName = "Evaluation_B";
					break;
				case 3:
					sprRankName = "Evaluation_C";
					break;
				case 4:
					sprRankName = "Evaluation_D";
					break;
				}
				m_oStoryDetailsMaterialRewardClear.SetActive( true );
				m_spStoryDetailsMaterialRank.spriteName = sprRankName;
				m_lStoryDetailsMaterialScore.text = string.Format ( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 196 ), score.ToString() );
				m_oStoryDetailsUnitRewardClear.SetActive( true );
				m_spStoryDetailsUnitRank.spriteName = sprRankName;
				m_lStoryDetailsUnitScore.text = string.Format ( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 196 ), score.ToString() );
			}else{
				m_lStoryDetailsMaterialScore.text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 197 );
				m_spStoryDetailsMaterialRank.spriteName = string.Empty;
				m_oStoryDetailsMaterialRewardClear.SetActive( false );
				m_lStoryDetailsUnitScore.text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 197 );
				m_spStoryDetailsUnitRank.spriteName = string.Empty;
				m_oStoryDetailsUnitRewardClear.SetActive( false );
			}
			// Reads the three fixed slots built in Awake; with no entry, the reward block is
			// hidden.
			if( s_dicQuestRewardMaterial.ContainsKey( s_ChallengeQuestID ) )
			{
				m_oStoryDetailsMaterialReward.SetActive( true );
			
				m_lStoryDetailsMaterialMaterial1.text = s_dicQuestRewardMaterial[s_ChallengeQuestID][0].ToString();
				m_lStoryDetailsMaterialMaterial2.text = s_dicQuestRewardMaterial[s_ChallengeQuestID][1].ToString();
				m_lStoryDetailsMaterialMaterial3.text = s_dicQuestRewardMaterial[s_ChallengeQuestID][2].ToString();
			}else{
				m_oStoryDetailsMaterialReward.SetActive( false );
			}
			if( m_bCommodityChapter )
			{
				// A quest not yet open shows its three energy bottle prices, each in red when the
				// player holds fewer than that price. Any shortfall shows the bottle purchase
				// button instead of the dismantling one.
				if( s_cQuestData.GetOpenQuest().Contains( s_ChallengeQuestID ) == false )
				{
					bool needMaterial = false;
					m_oStoryDetailsUnitNeedMaterial.SetActive( true );
					if( m_cItemData.GetItemNumber( eITEM.NORMAL_ENERGY_BOTTLE ) >= mQuestData.Energy_price_n )
						m_lStoryDetailsUnitNeedMaterial1.color = Color.white;
					else
					{
						m_lStoryDetailsUnitNeedMaterial1.color = Color.red;
						needMaterial = true;
					}
				
					if( m_cItemData.GetItemNumber( eITEM.HIGH_ENERGY_BOTTLE ) >= mQuestData.Energy_price_h )
						m_lStoryDetailsUnitNeedMaterial2.color = Color.white;
					else
					{
						m_lStoryDetailsUnitNeedMaterial2.color = Color.red;
						needMaterial = true;
					}
				
					if( m_cItemData.GetItemNumber( eITEM.GOD_ENERGY_BOTTLE ) >= mQuestData.Energy_price_g )
						m_lStoryDetailsUnitNeedMaterial3.color = Color.white;
					else
					{
						m_lStoryDetailsUnitNeedMaterial3.color = Color.red;
						needMaterial = true;
					}
				
					m_lStoryDetailsUnitNeedMaterial1.text = mQuestData.Energy_price_n.ToString();
					m_lStoryDetailsUnitNeedMaterial2.text = mQuestData.Energy_price_h.ToString();
					m_lStoryDetailsUnitNeedMaterial3.text = mQuestData.Energy_price_g.ToString();
				
					if( needMaterial )
					{
						m_oStoryDetailsUnitNeedEnergyBottole.SetActive( true );
						m_oStoryDetailsUnitNeedDismantling.SetActive( false );
					}else{
						m_oStoryDetailsUnitNeedEnergyBottole.SetActive( false );
						m_oStoryDetailsUnitNeedDismantling.SetActive( true );
					}
				
					CWebAPIAccess.COpenQuestItem.COpenQuestItemInfo openQuestParam;
					// TryGetValue leaves the info null when the quest has no open item, and the GP
					// price is then hidden.
					CWebAPIAccess.Instance.m_SingleItem.openQuestItem.m_dicOpenQuestItem.TryGetValue( s_ChallengeQuestID, out openQuestParam );
					if( openQuestParam != null )
					{
						m_oStoryDetailsUnitNeedGodPower.SetActive( true );
						m_lStoryDetailsUnitNeedGodPower.text = openQuestParam.price.ToString();
					}else{
						m_oStoryDetailsUnitNeedGodPower.SetActive( false );
					}
					m_oStoryDetailsUnitSortie.SetActive( false );
				
				}else{
					// An open quest shows the sortie button and no unlock costs.
					m_oStoryDetailsUnitSortie.SetActive( true );
					m_oStoryDetailsUnitNeedMaterial.SetActive( false );
					m_oStoryDetailsUnitNeedGodPower.SetActive( false );				
				}
			}
			// Unit reward label is the unit name followed by "×" and the count.
			if( s_dicQuestRewardUnit.ContainsKey( s_ChallengeQuestID ) )
			{
				m_cStoryDetailsUnitDisp.gameObject.SetActive( true );
				m_cStoryDetailsUnitDisp.SetUnitInfo( s_dicQuestRewardUnit[s_ChallengeQuestID].unitNo, CUIUnitDetails.eDETAILSTYPE.ALLUNIT );
				m_cStoryDetailsUnitDisp.RegistrationButton();
				m_lStoryDetailsUnitRewardName.text = TextManager.Instance.GetText( eTEXT.UNIT_NAME, s_dicQuestRewardUnit[s_ChallengeQuestID].unitNo ) + "×" + s_dicQuestRewardUnit[s_ChallengeQuestID].num;
			}else{
				m_cStoryDetailsUnitDisp.gameObject.SetActive( false );
			}
		}

		public void ChangeDifficulty( bool right )
		{
			// Steps difficulty by one and wraps between EASY and HARD. HARD takes the hard partner
			// only when IsOpenHard confirms it is open; EASY returns to the saved easy ID.
			int localID = s_ChallengeQuestID;
			if( right )
			{
				s_QuestDifficulty++;
				if( s_QuestDifficulty > (int)eDIFFICULTY.HARD )
					s_QuestDifficulty = (int)eDIFFICULTY.EASY;
			}else{
				s_QuestDifficulty--;
				if(  s_QuestDifficulty < (int)eDIFFICULTY.EASY )
					s_QuestDifficulty =  (int)eDIFFICULTY.HARD;
			}
			switch( (eDIFFICULTY)s_QuestDifficulty )
			{
			case eDIFFICULTY.EASY:
				s_ChallengeQuestID = s_ChallengeQuestNormalID;
				break;
			case eDIFFICULTY.HARD:
				if( IsOpenHard( s_ChallengeQuestNormalID ) )
					s_ChallengeQuestID = s_dicHardQuest[s_ChallengeQuestNormalID];
				break;
			}
			// The sound plays and the panel refreshes only when the quest ID actually changed.
			if( s_ChallengeQuestID != localID )
			{
				CSoundMan.Play( "SE_c_0002" );
				SetQuestDetails();
			}
		}
	
		/// <summary>
		/// 難モード開禁処理
		/// </summary>
		public void OpenQuestMaterial()
		{
			// Sends the open request with materials; the coroutine waits for the reply and
			// refreshes the panel.
			CCLConnect.Instance.ConnectOpenQuestPurchaseMaterial( s_ChallengeQuestID );
			StartCoroutine( CoWaitOpenQuestMaterial() );
		}
		private IEnumerator CoWaitOpenQuestMaterial()
		{
			// The screen cover blocks input while the connection is online, and is removed on both
			// the error path and the success path.
			if( CUIScreenCoverCollider.Instance != null )
				CUIScreenCoverCollider.Instance.Enable = true;
		
			while( CCLConnect.Instance.IsOnline ) 
				yield return null;
			
			if( CCLConnect.Instance.m_bConnectError )
			{
				if( CUIScreenCoverCollider.Instance != null )
					CUIScreenCoverCollider.Instance.Enable = false;
				yield break;
			}
			
			CUIYesNoOkWindow.Instance.OpenOk(	TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 607 ),
												string.Format( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 420 ), TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 609 ) )
												,
												null,
												string.Empty
											);
			// Reloads quest progress so the newly opened quest is seen as open when the panel is
			// rebuilt.
			s_cQuestData.SetPacket(CCLConnect.Listener.QuestData);
			SetQuestDetails();
			
			if( CUIScreenCoverCollider.Instance != null )
				CUIScreenCoverCollider.Instance.Enable = false;
		}
		public void OpenQuestGP()
		{
			// The dictionary indexer needs an entry for the current quest; SetQuestDetails shows
			// the GP price only when one exists.
			CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo(	TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 607 ),
				TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 608 ),
				CWebAPIAccess.Instance.m_SingleItem.openQuestItem.m_dicOpenQuestItem[s_ChallengeQuestID].price,
				OnClickOpenQuestItemYesNo,
				string.Empty,
				string.Empty
				);
		}
		public void OnClickOpenQuestItemYesNo( bool bYes )
		{
			
			// Only a yes answer buys the open item, using the product ID stored for the current
			// quest.
			if( bYes == true )
			{
				CWebAPIAccess.Instance.PurchaseQuestOpenItem( CBPurchaseOpenQuestItem, CWebAPIAccess.Instance.m_SingleItem.openQuestItem.m_dicOpenQuestItem[s_ChallengeQuestID].productID );
			}
		}
		private void CBPurchaseOpenQuestItem( CWebAPIAccess.ePURCHASERESULT result )
		{
			// Success reloads quest progress and rebuilds the panel. Shortage opens the GP
			// purchase window, and any other result shows a generic failure message.
			switch ( result )
			{
			case CWebAPIAccess.ePURCHASERESULT.SUCCESS:
				CUIYesNoOkWindow.Instance.OpenOk(	TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 607 ),
					string.Format( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 420 ), TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 609 ) )
					,
					null,
					string.Empty
					);
				s_cQuestData.SetPacket(CCLConnect.Listener.QuestData);
				SetQuestDetails();
				break;
			case CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY:
				CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
				break;
			default:
				CUIYesNoOkWindow.Instance.OpenOk(	TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 607 ),
					TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 428 ),
					null,
					string.Empty
					);
				break;
			}
		}
		/// <summary>
		/// エナジーボトル購入
		/// </summary>
		public void BuyEnergyBottle()
		{
			// Current bottle counts in normal, high, god order are passed to the purchase window.
			int[] itemNum = new int[3];
			itemNum[0] = m_cItemData.GetItemNumber( eITEM.NORMAL_ENERGY_BOTTLE );
			itemNum[1] = m_cItemData.GetItemNumber( eITEM.HIGH_ENERGY_BOTTLE );
			itemNum[2] = m_cItemData.GetItemNumber( eITEM.GOD_ENERGY_BOTTLE );
			CBuyOptionEnergyBottle.Instance.Open( EnergyBottleBuyResult, itemNum);	
		}
		private void EnergyBottleBuyResult( bool bOK )
		{
			// A completed purchase reloads items so the red and white price colours are
			// recomputed. The header is shown again either way.
			if( bOK )
			{
				m_cItemData.SetPacket(CCLConnect.Listener.ItemData);
				SetQuestDetails();
			}
			CMenuMan.Header.RootObj.SetActive( true );
		}
		/// <summary>
		/// Mission案内
		/// </summary>
		public void QuestMissionOpen()
		{
			CUIMissionListView.Instance.Open(null);
			// Missions are looked up by the easy ID, so both difficulties share the same list.
			CUIMissionListView.Instance.SetMissionData( s_ChallengeQuestNormalID );
		}
		/// <summary>
		/// ユニットTroops編成確認
		/// </summary>
		public  void  QuestTroopsOpen()
		{
			MQuestMasterData mQuestData;
			MQuestMaster.Instance.TryGetMasterData( s_ChallengeQuestID, out mQuestData );
		
			if( mQuestData != null )
			{
				// Recommended chapters show the player's own 15 troop slots built from the
				// OwnBattleData arrays, which must hold at least 15 entries. Other chapters show
				// the quest's fixed deck.
				if( m_bCommodityChapter )
				{
					COneUnitData[] troopUnitData = new COneUnitData[15];
					for( int i = 0 ; i < 15 ; i++ )
					{
						int p_idiff = CCLConnect.Listener.OwnBattleData.aryCollectNo[i];
						short p_potential0 = CCLConnect.Listener.OwnBattleData.aryExPotential0[i];
						short p_potential1 = CCLConnect.Listener.OwnBattleData.aryExPotential1[i];
						short p_potential2 = CCLConnect.Listener.OwnBattleData.aryExPotential2[i];
						short p_potential3 = CCLConnect.Listener.OwnBattleData.aryExPotential3[i];
						short[] p_PotentialArray = CCLConnect.Listener.OwnBattleData.aryPotential[i];
						byte p_growth = CCLConnect.Listener.OwnBattleData.aryGrowth[i];
						bool p_isAura = CCLConnect.Listener.OwnBattleData.aryUnitAura[i];
						byte p_exExp = 0;
						troopUnitData[i] = new COneUnitData( p_idiff,p_idiff , p_potential0, p_potential1, p_potential2, p_potential3, p_PotentialArray, p_growth, p_isAura, p_exExp);
					}
					CTroopsUnitDisp.Instance.SetUnitData( troopUnitData ,true );
				
					CTroopsUnitDisp.Instance.DisplayWithTitle( true, TextManager.Instance.GetText ( eTEXT.COMMON_WINDOW, 362 ) );
				}else{
					CTroopsUnitDisp.Instance.SetUnitData( GetTroopsInfo(mQuestData),true );
				
					CTroopsUnitDisp.Instance.DisplayWithTitle( true, TextManager.Instance.GetText ( eTEXT.COMMON_WINDOW, 362 ) );
				}
			}
		}
		/// <summary>
		/// UnitTroops用情報設定
		/// </summary>
		/// <returns>The troops info.</returns>
		/// <param name="mQuestData">M quest data.</param>
		private COneUnitData[] GetTroopsInfo(MQuestMasterData mQuestData)
		{
			// Reads the 15 deck fields in order and skips empty or unknown entries, so the result
			// holds between 0 and 15 units.
			COneUnitData oneUnitData;
			List<COneUnitData> unitList = new List<COneUnitData>();
			//使用できるユニットを追加
			oneUnitData = GetUnitInfo(mQuestData.Quest_deck_1);
			if (oneUnitData != null)
				unitList.Add(oneUnitData);
			oneUnitData = GetUnitInfo(mQuestData.Quest_deck_2);
			if (oneUnitData != null)
				unitList.Add(oneUnitData);
			oneUnitData = GetUnitInfo(mQuestData.Quest_deck_3);
			if (oneUnitData != null)
				unitList.Add(oneUnitData);
			oneUnitData = GetUnitInfo(mQuestData.Quest_deck_4);
			if (oneUnitData != null)
				unitList.Add(oneUnitData);
			oneUnitData = GetUnitInfo(mQuestData.Quest_deck_5);
			if (oneUnitData != null)
				unitList.Add(oneUnitData);
			oneUnitData = GetUnitInfo(mQuestData.Quest_deck_6);
			if (oneUnitData != null)
				unitList.Add(oneUnitData);
			oneUnitData = GetUnitInfo(mQuestData.Quest_deck_7);
			if (oneUnitData != null)
				unitList.Add(oneUnitData);
			oneUnitData = GetUnitInfo(mQuestData.Quest_deck_8);
			if (oneUnitData != null)
				unitList.Add(oneUnitData);
			oneUnitData = GetUnitInfo(mQuestData.Quest_deck_9);
			if (oneUnitData != null)
				unitList.Add(oneUnitData);
			oneUnitData = GetUnitInfo(mQuestData.Quest_deck_10);
			if (oneUnitData != null)
				unitList.Add(oneUnitData);
			oneUnitData = GetUnitInfo(mQuestData.Quest_deck_11);
			if (oneUnitData != null)
				unitList.Add(oneUnitData);
			oneUnitData = GetUnitInfo(mQuestData.Quest_deck_12);
			if (oneUnitData != null)
				unitList.Add(oneUnitData);
			oneUnitData = GetUnitInfo(mQuestData.Quest_deck_13);
			if (oneUnitData != null)
				unitList.Add(oneUnitData);
			oneUnitData = GetUnitInfo(mQuestData.Quest_deck_14);
			if (oneUnitData != null)
				unitList.Add(oneUnitData);
			oneUnitData = GetUnitInfo(mQuestData.Quest_deck_15);
			if (oneUnitData != null)
				unitList.Add(oneUnitData);
			return unitList.ToArray();
		}
		/// <summary>
		/// ユニットTroops用情報設定
		/// </summary>
		/// <returns>The unit info.</returns>
		/// <param name="unitNo">Unit no.</param>
		private COneUnitData GetUnitInfo(int unitNo)
		{
			// Unit number 1 marks an empty deck slot, and an unknown number also yields null.
			// Found units get zero potentials, an 8-slot potential array, no aura and no
			// experience.
			if (unitNo == 1)
				return null;
			
			COneUnitData oneUnitData;
			MUnitListMasterData mUnitListData;
			MUnitListMaster.Instance.TryGetMasterData(unitNo, out mUnitListData);
			if (mUnitListData == null)
				return null;
			
			oneUnitData = new COneUnitData(mUnitListData.Id_from_unit_status, mUnitListData.ID, 0, 0, 0, 0, new short[8], 0, false, 0);
			return oneUnitData;
			}
	
		/// <summary>
		/// ストーリー選択画面へのBackボタン処理
		/// </summary>
		public void BackStory()
		{
			// Hides both detail panels and returns to story selection. This unblocks taps and
			// leaves m_bFade false so the map is not faded in again.
			m_oStoryDetailsMaterial.SetActive( false );
			m_oStoryDetailsUnit.SetActive( false );
			ChangeState( eQUESTSTATE.STORYSELECT );
			m_bFade = false;
			m_bJumpSect = true;
		}
		/// <summary>
		/// 承認用ウィンドウを呼び出す
		/// </summary>
		public void CheckLobiApproval()
		{
			// Records the battle request and opens the approval window. Its callback fades out and
			// then calls GoBattleConnect.
			m_bBackButton = true;
			CLobiRecController.Instance.OpenApprovalWindow( CallBackApprovalWindow );
		}
		public void CallBackApprovalWindow()
		{
			CFadeManager.FadeOut(0.2f, GoBattleConnect );
		}
		/// <summary>
		/// クエストバトルへ遷移
		/// </summary>
		public void GoBattleConnect()
		{
			// Unloads some asset bundles before requesting the battle, and then polls the
			// connection until it goes offline.
			CAssetBundleManager.Instance.PartUnload();
		
			CCLConnect.Instance.ConnectGoQuest( s_ChallengeQuestID );
			StartCoroutine( WaitConnecting() );
		}
		private IEnumerator WaitConnecting()
		{
			while( CCLConnect.Instance.IsOnline ) 
				yield return 0;
			
			// On error the header comes back, the battle flag and the error flag are cleared, and
			// the screen stays on the quest details.
			if( CCLConnect.Instance.m_bConnectError )
			{
				CMenuMan.Header.RootObj.SetActive( true );
				m_bGoBattle = false;
				CCLConnect.Instance.m_bConnectError = false;
				yield break;
			}
			// The 0.2 second wait matches the fade length so GoBattle runs after the screen is
			// dark.
			CFadeManager.FadeOut(0.2f, null, null );
			yield return new WaitForSeconds(0.2f);
			GoBattle();
		}
		public bool m_bGoBattle;
		//バトルに入る時
		public void GoBattle()
		{
			CLoadingScreen.Instance.SetOpekoAdvice(true);
		
			CSoundMan.Play( "SE_c_0002" );
			m_cQuestMap.DispLine(false);
			CMenuMan.Instance.WorldMapUI.SetActive(false);
			CMenuMan.Instance.SetWorldMap(false);
			m_oStoryDetailsMaterial.SetActive(false);
			m_oStoryDetailsUnit.SetActive(false);
			// Saved score and first-clear flag are taken before the battle, while progress still
			// shows the old result.
			s_QuestScore = s_cQuestData.GetScore( s_ChallengeQuestID );
			s_bQuestFirst = ! s_cQuestData.IsClear( s_ChallengeQuestID );
		
			// Set directly so that the next OnEnable's ChangeState runs the QUESTBATTLE case and
			// reads the battle result.
			m_eQuestState = eQUESTSTATE.QUESTBATTLE;
		
			CCLConnect.Instance.ScoreData.AddScore( eREFER_CATEGORY.COUNT_ALL_SUM, 115, 1);
			StartCoroutine( CoWaitLoadingUnit() );
		}
		[System.NonSerialized]public bool m_bLoadQuestMapComp = false;
		private IEnumerator CoWaitLoadingUnit()
		{
			// Waits until the loading screen shows its unit display before loading the map.
			while ( CLoadingScreen.Instance.m_bUnitDisp == false )
				yield return 0;
		
			m_bLoadQuestMapComp = false;
		
			MQuestMasterData quest;
			MQuestMaster.Instance.TryGetMasterData( s_ChallengeQuestID, out quest );
		
			// With a scene merger present, the menu manager reloads the map itself. Otherwise the
			// facility and map scenes are loaded from asset bundles and LoadResult receives the
			// outcome.
			if ( CSceneMerger.Instance != null )
			{
				CMenuMan.Instance.ReloadMap( quest.Id_map, 0.3f, true );
				m_bGoQuestBattle = true;
			}
			else
			{
				CLogMan.Log( "quest.Id_map" + quest.Id_map);
				MMapMaster.Instance.TryGetMasterData( quest.Id_map, out CMapInfo.Instance.m_MapData );
			
				string sFacilitysceneName = CMapInfo.Instance.m_MapData.Id_facility;
				// Keeps only the part after the last slash, so "a/b/name" becomes "name"; a name
				// with no slash is kept as is.
				int iEnd = sFacilitysceneName.LastIndexOf("/");
				if( iEnd != -1)//もし~/の形でスラッシュを持っていたら削る
					sFacilitysceneName = sFacilitysceneName.Remove( 0, iEnd + 1);
			
				CLogMan.Log( "sFacilitysceneName" + sFacilitysceneName);
				string sMapSceneName = CMapInfo.Instance.m_MapData.Id_map;
				iEnd = sMapSceneName.LastIndexOf("/");
				if( iEnd != -1)//もし~/の形でスラッシュを持っていたら削る
					sMapSceneName = sMapSceneName.Remove( 0, iEnd + 1);
			
				CLogMan.Log( "sMapSceneName" + sMapSceneName);
				CMapInfo.Instance.m_MapName = sMapSceneName;
				CAssetBundleManager.Instance.AssetBundleBattleSceneLoad( sFacilitysceneName, sMapSceneName, LoadResult );
			}
		
			CUIEraButton.Instance.Close();
		
			WorldMapBGMOff();
		
		}
		public void LoadResult( bool flg )
		{
			// Success marks the map as loaded and allows the battle to start. Failure sets the
			// connection error flag and shows an error whose process returns to the hometown.
			if( flg )
			{
				CLogMan.Log("LoadResult success");
				m_bGoQuestBattle = true;
				m_bLoadQuestMapComp = true;
			}else{
				CLogMan.Log("LoadResult error2");
				// asset読込に失敗したらプレイ画面には遷移できないので、ここで処理を止める
				CCLConnect.Instance.m_bConnectError = true;
				CLoadingScreen.Instance.SetOpekoAdvice(false);
				CCLConnect.Instance.ErrorDisplay( eERROR_CATEGORY.ERROR_CLIENT, eERROR_ISSUE_B.ASSET_BUNDLE_NONE, eERROR_PROCESS_B.RETURN_HOME_TOWN );
			}
		}
		public IEnumerator CoClearAction()
		{
			// One frame passes so the QUESTCLEAR case counts clears before ClearQuest changes
			// them.
			yield return 0;
		
			bool bOpen = false;
			List<int> list = new List<int>();
			List<int> beforeClear = new List<int>();
			// Open quests are copied before ClearQuest, so quests unlocked by this clear are found
			// by comparing against this list.
			foreach (int quest in s_cQuestData.GetOpenQuest())
				beforeClear.Add( quest );
			s_cQuestData.ClearQuest( s_ChallengeQuestID, s_QuestScore );
			SumQuestScore();
		
			MQuestMasterData clearQuestMaster;
			MQuestMaster.Instance.TryGetMasterData( s_ChallengeQuestID, out clearQuestMaster );
			// The map marks both difficulties on the easy quest's marker, so a hard clear passes
			// the easy ID with HARD.
			switch( (eDIFFICULTY)clearQuestMaster.Difficulty )
			{
			case eDIFFICULTY.EASY:
				m_cQuestMap.SetClearQuest( s_ChallengeQuestID, eDIFFICULTY.EASY );
				break;
			case eDIFFICULTY.HARD:
				m_cQuestMap.SetClearQuest( s_ChallengeQuestNormalID, eDIFFICULTY.HARD );
				break;
			}
			// The unlock and all-clear presentation runs only on a first clear in a chapter that
			// is not fully open; otherwise the camera returns to the tapped marker at minimum
			// distance.
			if(s_bQuestFirst && !m_cQuestMap.m_HitChapterInfo.AllOpen )//New表示用
			{
				if( clearQuestMaster.Difficulty == (int)eDIFFICULTY.EASY)
					m_cQuestMap.m_iClearNum++;
				int iOpenStory = 0;
				bool bStory2field = false;
				bool bFirstallclear = false;
				// When every normal quest is cleared, only the all-clear telop plays and no unlock
				// is searched, so bOpen stays false.
				if( m_cQuestMap.CheckAllClearNormal() )//オールクリア表示用
				{
					bFirstallclear = true;
					CSoundMan.Play( "Jin_Allclear_c" );
					m_oAllClearTelop.SetActive( true );
					m_oStoryClear.SetActive( true );
				}
				else
				{
					foreach (int quest in s_cQuestData.GetOpenQuest())
					{
						// Every newly open quest sets bOpen. A new quest in the current chapter
						// becomes the camera target, and quests from other chapters go to list.
						if (!beforeClear.Contains(quest))
						{
							bOpen = true;
							if( m_cQuestMap.CheckQuestIDInSelectChapter( quest ) )
							{
								bStory2field = true;
								iOpenStory = quest;
							}else{
								list.Add( quest );
							}
						}
					}
					// In recommended chapters, the chapter's next quest after the cleared one
					// becomes the target whenever GetNextQuestNo does not return -1.
					if ( m_bCommodityChapter && m_cQuestMap.m_HitChapterInfo.GetNextQuestNo( s_ChallengeQuestID ) != -1 )
					{
						iOpenStory = m_cQuestMap.m_HitChapterInfo.GetNextQuestNo( s_ChallengeQuestID );
						bOpen = true;
						bStory2field = true;
					}
				}
			
				while( CCLConnect.Instance.IsOnline )
					yield return 0;
			
				if( bFirstallclear )
				{
					// Waits for the all-clear telop to hide, then shares the clear and waits for
					// that operation to finish.
					while( m_oStoryClear.activeInHierarchy )
						yield return 0;
					CFacebookAccess.Instance.FBShare( CFacebookAccess.eFBSHARETYPE.QUESTCLEAR, new object[0] );
					while( CFacebookAccess.Instance.m_bOperation )
						yield return 0;
				}
			
				if( bOpen )
					m_cUnlockTelop.TelopDisp();
			
				if( bStory2field )
				{
					// Plays the map line animation to the new quest first, then glides the camera
					// there with the six-step halving. If the marker is missing, the camera goes
					// to the tapped story.
					yield return StartCoroutine( m_cQuestMap.coLineAct( iOpenStory ) );
					yield return new WaitForSeconds(0.1f);
				
					GameObject openQuestObj = m_cQuestMap.GetQuestPosition( iOpenStory );
					if( openQuestObj != null )
					{
						int cnt = 0;
						Vector3 cameraCv;
						m_cCameraCore.GetCameraCv(out cameraCv);
						Vector3 cameraDistance = openQuestObj.transform.position - cameraCv;
						while(cnt <= 5)
						{
							m_cCameraCore.GetCameraCv(out cameraCv);
							cameraDistance /= 2;
							cameraCv += cameraDistance;
							m_cCameraCore.SetCameraCv(cameraCv);
							cnt++;
							yield return 0;
						}
						m_cCameraCore.SetCameraCv( openQuestObj.transform.position );
					}
					else
						m_cCameraCore.SetCameraCv( m_oHitStory.transform.position );
				}
				else
				{
					m_cCameraCore.SetCameraCv( m_oHitStory.transform.position );
					m_cCameraCore.SetCameraDistance( m_cCameraCore.GetCameraDistanceMin() );
				}
			}
			else
			{
				m_cCameraCore.SetCameraCv( m_oHitStory.transform.position );
				m_cCameraCore.SetCameraDistance( m_cCameraCore.GetCameraDistanceMin() );
			}
		
			// Waits for the unlock telop to finish, then for the story-open check, before
			// returning to story selection.
			if( bOpen )
			{
				GameObject unlockTelop = m_oUnlockTelop.transform.FindChild( "UNLOCK_NEW_STAGE" ).gameObject;
				while( unlockTelop.activeInHierarchy )
					yield return 0;
			}
		
			CUIQuestStoryOpen.Instance.CheckQuestOpen( false );
			yield return 0;
			while( CUIQuestStoryOpen.Instance.m_bOpen )
				yield return 0;
		
			ChangeState( eQUESTSTATE.STORYSELECT );
		}
		#region //クエスト大タイトルへ戻る演出
		/// <summary>
		/// クエストタイトルへ戻る際の呼びだし
		/// </summary>
		public void BackHometown()
		{
			// Fades out and names FadeComp as the callback for when the fade ends.
			CFadeManager.FadeOut(0.2f, gameObject, "FadeComp");
		}
		/// <summary>
		/// 戻った時の挙動をセットしていく
		/// </summary>
		public void FadeComp()
		{
			m_eSelectAge = eAGE.ORDER;
		//カメラの位置戻し
			m_cCameraCore.SetCameraDistance(m_cCameraCore.GetCameraDistanceMax());
			m_cCameraCore.SetCameraCv(Vector3.zero);
			CMenuMan.Instance.SetWorldMap(false);
		//ChapterSelectステートにして最初から
			ChangeState( eQUESTSTATE.CHAPTERSELECT );
			m_cQuestMap.DispLine( false );
			if( m_oStoryDetailsUnit != null )
				m_oStoryDetailsUnit.SetActive( false );
			m_bFade = true;
			m_bBackHome = true;
			m_bFirstIn = true;
			m_bBackButton = false;
			// Stops the BGM and arms it to play again the next time the screen starts.
			WorldMapBGMOff();
			CUIEraButton.Instance.Close();
			if( CStartUpLoad.Instance != null )
				CStartUpLoad.Instance.DeleteQuestPrefabs();
			m_cQuestMap.CleanUp();
		}
		#endregion
		/// <summary>
		/// クエスト周りの集計データの集計
		/// </summary>
		/// <returns>The everytime quest score.</returns>
		private int SumQuestScore()
		{
			// Sums the saved score of every open quest, stores it as the quest score aggregate and
			// returns it; with no open quests it returns 0.
			int sum = 0;
			foreach (int quest in s_cQuestData.GetOpenQuest())
				sum += s_cQuestData.GetScore(quest);
			CCLConnect.Instance.ScoreData.SetScore( eREFER_CATEGORY.COUNT_ALL_SUM, (int)eQUEST_SCORE.ALL, sum );
			return sum;
		}
		//難しいクエストをクリアしているか
		public static bool IsClearHard( int questNormalID )
		{
			// False when the quest has no hard partner, otherwise true only if that hard quest is
			// cleared.
			if( s_dicHardQuest.ContainsKey( questNormalID ) &&
				s_cQuestData.IsClear( s_dicHardQuest[questNormalID] ) )
				return true;
			return false;
		}
		//難しいクエストが解放しているか
		public static bool IsOpenHard( int questNormalID )
		{
			// False when the quest has no hard partner, otherwise true only if that hard quest is
			// open.
			if( s_dicHardQuest.ContainsKey( questNormalID ) &&
			   s_cQuestData.GetOpenQuest().Contains( s_dicHardQuest[questNormalID] ) )
				return true;
			return false;
		}
	
		//指定したチャプター内の難しいクエストすべてをクリアしたか
		public static bool IsHardAllClear( CQuestChapterInfo questInfo )
		{
			// Fails on the first story that has no hard partner or whose hard quest is not
			// cleared; a chapter with no stories counts as cleared.
			foreach( CQuestChapterInfo.cQuestInfo info in questInfo.StoryInfo )
			{
			if( s_dicHardQuest.ContainsKey( info.QuestID ) )
			{
				if( !s_cQuestData.IsClear( s_dicHardQuest[info.QuestID]) )
					return false;
			}
			else
			{
				return false;
			}
		}
			return true;
		}
		//ハードクエストIDから通常クエストIDを取得
		public static int NormalIDFromHardQuestID( int hardQuestID )
		{
			// Reverse lookup that scans all pairs and returns the first easy ID whose hard partner
			// matches, or 0 when none does.
			foreach(int questID in s_dicHardQuest.Keys )
				if( s_dicHardQuest[questID] == hardQuestID )
					return questID;
			return 0;
		}
		string GetMask(eUNIT_TYPE type)
		{
			// Mask sprite name for the three unit types; any other type gets null.
			switch( type )
			{
			case eUNIT_TYPE.ATTACKER:
				return "IllustMask_Attack";
			case eUNIT_TYPE.RANGE:
				return "IllustMask_Range";
			case eUNIT_TYPE.SUPPORT:
				return "IllustMask_Support";
			}
			return null;
		}
	
		bool m_bHelpMode = false;
		CTheaterWindow m_cTeaterWindow;
		/// <summary>
		/// Turning help on disables theater input and blocks Update's taps. Turning it off only
		/// clears the flag and does not restore theater input here.
		/// </summary>
		public void SetHelpMode(bool flg)
		{
			if (flg) 
			{
				m_cTeaterWindow.SetTheaterInput( false, false );
			}
			m_bHelpMode = flg;
		}
		/// <summary>
		/// Unit reward held per quest: the unit number and how many are granted.
		/// </summary>
		private struct tagRewardUnit
		{
			public int unitNo;
			public int num;
		};
	}
}
