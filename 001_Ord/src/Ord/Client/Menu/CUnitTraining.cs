/*
 * Drives a unit training screen with three tabs (TANK, ASSIST, STRIKE), each listing one
 * mission-group panel per unit, cloned from a hidden template and filled from CUnitTrainingData.
 * Initialize must run first: it caches the UI hierarchy once, sets the reward badges, copies the
 * owned unit IDs from CCLConnect and opens the tank tab. The type buttons go through SwitchView,
 * which builds a tab's panels on its first visit and later only refreshes their progress and
 * NoUnit marker. A second, coroutine-based path (ChangeTo*, ViewMissionGroups) refills the shared
 * m_t_ScrollView over several frames, and bCoroutine holds back tab changes until it ends. Each
 * frame, Update opens the reward dialog when CCollectionMission flags a pending reward, then
 * applies at most one queued tab change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Ord.Common;
using Ord.Common.Enum;
using Ord.Component;

using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Menu;

namespace Ord.Client.Menu
{
	//訓練管理クラス
	public class CUnitTraining : MonoBehaviour
	{
		/// <summary>
		/// Picks which tab scroll view and black plate are live; the same value also picks the ID
		/// list in CreateUnitMissionGroups and SetUnitMissionGroups.
		/// </summary>
		enum ViewMode {
			TANK,
			ASSIST,
			STRIKE
		}
		
		/// <summary>
		/// When true, panels come from CPrefabLoader.Spawn and go back through Despawn whenever
		/// CPrefabLoader.Instance exists; otherwise plain Instantiate and Destroy are used.
		/// </summary>
		private bool bOPTION_UsePrefabLoader = true;

		/// <summary>
		/// Number of frames SetUnitMissionGroups yields after each panel it creates; at 0 no frame
		/// is skipped between panels.
		/// </summary>
		private int iOPTION_WaitCreateMission;

		#region インスペクター設集項目

		/// <summary>
		/// Handle of the coroutine started by ViewMissionGroups, kept so FinalizeTraining can stop
		/// it.
		/// </summary>
		private Coroutine coroutine;
		/// <summary>
		/// Checked by SetUnitMissionGroups before every ID it visits; when set, the coroutine
		/// resets it and bCoroutine and ends early.
		/// </summary>
		private bool bForceQuitCoroutine;

		#endregion

		//各UIプレハブ
		private bool m_bCreatedTankView ;
		/// <summary>
		/// Set once a tab's panels have been built by CreateUnitMissionGroups; Initialize and
		/// FinalizeTraining leave these set, so later visits only refresh the existing panels.
		/// </summary>
		private bool m_bCreatedAssistView;
		private bool m_bCreatedStrikeView;
		/// <summary>
		/// Set to true by Initialize and cleared by the tab's Create*View, so the refresh pass over
		/// existing panels runs once per Initialize for each tab.
		/// </summary>
		private bool m_bFirstTank = true;
		private bool m_bFirstAssist = true;
		private bool m_bFirstStrike = true;

		// 項目データ格納
		private Dictionary<int, CMissionView> dicMissionView;

		// ユニット一覧リスト
		private List<int> m_faceList;

		#region UI

		/// <summary>
		/// Cached "UI_Honour" root; while it is non-null GetUIParts returns at once, so the lookups
		/// and handler wiring happen once per component.
		/// </summary>
		private Transform m_tUIRoot;

		//報酬表示->ダイアログ式に変更
		private Transform m_tRewardWindow;
		//スクロールX
		private UIScrollBar m_c_ScrollBar;
		// スクロールY
		private Transform m_t_Scroll;
		// 項目リスト
		private Transform m_t_ScrollView;
		// 専用項目リスト
		private Transform m_t_ScrollViewTank;
		
		private Transform m_t_ScrollViewAssist;
		private Transform m_t_ScrollViewStrike;
		// 項目おおもとクリック時にActive切り替えされるものです
		private GameObject	m_g_MissionOriginal;
		
		// タイプ選択ボタン
		private Transform m_tTypeButtonRoot;

		//タイプ選択中時のグレーアウト
		private GameObject	m_g_TankBlackPlate;
		private GameObject m_g_AssistBlackPlate;
		private GameObject m_g_StrikeBlackPlate;

		/// <summary>
		/// Current tab; the click handlers and ChangeTo* return early when the requested tab equals
		/// it.
		/// </summary>
		private ViewMode m_eViewMode = ViewMode.TANK;

		#endregion

		//コルーチン中
		private bool bCoroutine;
		//タイプ移り変わり中
		private bool bWaitChangeTank ;
		/// <summary>
		/// Queued tab changes that Update applies through ChangeTo* once bCoroutine is false; if
		/// several are set, assist wins over tank and tank over strike.
		/// </summary>
		private bool bWaitChangeAssist;
		private bool bWaitChangeStrike;

		/// <summary>
		/// Badge on each type button, shown when CUnitTrainingData reports a reward can be
		/// collected for that type.
		/// </summary>
		private GameObject m_gNoticeTankReward;
		private GameObject m_gNoticeAssistReward;
		private GameObject m_gNoticeStrikeReward;

		//初期化
		public void Initialize()
		{

			bWaitChangeAssist = false;
			bWaitChangeStrike = false;
			bWaitChangeTank = false;

			m_bFirstTank = true;
			m_bFirstAssist = true;
			m_bFirstStrike = true;

			// The dictionary survives repeated Initialize calls, so panels registered earlier stay
			// reachable for the refresh pass in Create*View.
			if (dicMissionView == null)
				dicMissionView = new Dictionary<int, CMissionView>();

			// Must come before the plate and badge calls below, which use the objects GetUIParts
			// finds.
			GetUIParts();

			m_eViewMode = ViewMode.TANK;

			m_g_TankBlackPlate.SetActive(false);
			m_g_AssistBlackPlate.SetActive(true);
			m_g_StrikeBlackPlate.SetActive(true);

			// Drops any reward request left pending, so UpdateWaitMissionReward does not open the
			// dialog on entry.
			CCollectionMission.s_bWaitMissionReward = false;

			NoticeTankReward(CUnitTrainingData.Instance.CanGetTankReward());
			NoticeAssistReward(CUnitTrainingData.Instance.CanGetAssistReward());
			NoticeStrikeReward(CUnitTrainingData.Instance.CanGetStrikeReward());

			// The face list has to exist before SwitchView, because both the build and the refresh
			// paths test panel IDs against it.
			CreateFaceList();

			//タブは兵科
			m_eViewMode = ViewMode.TANK;
			SwitchView ();
	
		}

		/// <summary>
		/// Copies CCLConnect's FaceIconData into a fresh list on each call; a unit ID absent from
		/// it gets the NoUnit marker on its panel.
		/// </summary>
		private void CreateFaceList()
		{
			m_faceList= new List<int>() ;
			
			for(int cnt =0;cnt<CCLConnect.Instance.FaceIconData.Length;cnt++)
			{
				m_faceList.Add(CCLConnect.Instance.FaceIconData[cnt]);
			}
		}

		//終了処理
		public void FinalizeTraining()
		{
			bWaitChangeAssist = false;
			bWaitChangeStrike = false;
			bWaitChangeTank = false;
			bCoroutine = false;
			
			// Clears any pending force-quit and stops the build coroutine directly through its
			// handle.
			bForceQuitCoroutine = false;
			if (coroutine != null)
				StopCoroutine(coroutine);
			
			// Every child of each tab view is expected to carry CMissionView; the panels are only
			// told to finalize, not removed.
			foreach (Transform child in m_t_ScrollViewTank)
				child.GetComponent<CMissionView>().FinalizeMission();

			foreach (Transform child in m_t_ScrollViewAssist)
				child.GetComponent<CMissionView>().FinalizeMission();
			
			foreach (Transform child in m_t_ScrollViewStrike)
				child.GetComponent<CMissionView>().FinalizeMission();
			
			CCollectionMission.s_bWaitMissionReward = false;
			
			// ClearMission empties only the shared m_t_ScrollView; the tab views keep their
			// panels, which the next Initialize refreshes instead of rebuilding.
			ClearMission();			
		}

		#region UIパーツ取得

		public void GetUIParts() {
			
			if(m_tUIRoot != null) {
				return ;
			}

			// Every path below is relative to this root; if a child is missing, FindChild returns
			// null and the next member access throws.
			m_tUIRoot = this.transform.FindChild( "UI_Honour" );
			m_tRewardWindow 				= m_tUIRoot.FindChild("RemunerationWindow");
			// When the reward window's scale tween finishes, onFinishTweenAction pins the window
			// at full size.
			EventDelegate.Set(m_tRewardWindow.FindChild("Window").GetComponent<TweenScale>().onFinished,onFinishTweenAction);

			m_c_ScrollBar = m_tUIRoot.FindChild("ScrollView/ScrollBarHeight_Base").GetComponent<UIScrollBar> ();
			m_t_Scroll = m_tUIRoot.FindChild("ScrollView/Scroll");
			
			GameObject go_ScrollView 		= m_tUIRoot.FindChild("ScrollView").gameObject;
			go_ScrollView.SetActive(true);
			m_t_ScrollView 					= m_tUIRoot.FindChild("ScrollView/Scroll/ScrollView");
			m_t_ScrollViewTank				= m_tUIRoot.FindChild("ScrollView/Scroll/ScrollViewTank");
			m_t_ScrollViewAssist			= m_tUIRoot.FindChild("ScrollView/Scroll/ScrollViewAssist");
			m_t_ScrollViewStrike			= m_tUIRoot.FindChild("ScrollView/Scroll/ScrollViewStrike");
			// Template that every panel is cloned from; it is hidden here so only its copies
			// appear in the lists.
			m_g_MissionOriginal			 	= m_tUIRoot.Find("ScrollView/MissionUnit").gameObject;
			m_g_MissionOriginal.SetActive(false);
			
			m_tTypeButtonRoot				= m_tUIRoot.FindChild("TypeButtons");
			m_tTypeButtonRoot.gameObject.SetActive(true);
			
			m_g_TankBlackPlate				= m_tTypeButtonRoot.FindChild("TankButton/BlackPlate").gameObject;
			m_g_AssistBlackPlate 			= m_tTypeButtonRoot.FindChild("AssistButton/BlackPlate").gameObject;
			m_g_StrikeBlackPlate 			= m_tTypeButtonRoot.FindChild("StrikeButton/BlackPlate").gameObject;

			m_gNoticeTankReward				= m_tTypeButtonRoot.FindChild("TankButton/NoticeIcon").gameObject;
			m_gNoticeAssistReward			= m_tTypeButtonRoot.FindChild("AssistButton/NoticeIcon").gameObject;
			m_gNoticeStrikeReward			= m_tTypeButtonRoot.FindChild("StrikeButton/NoticeIcon").gameObject;


			// Each type button calls its OnClick handler, which changes tabs through SwitchView.
			EventDelegate.Set(m_tTypeButtonRoot.FindChild("TankButton").				GetComponent<UIButton>().onClick, OnClickTankButton);
			EventDelegate.Set(m_tTypeButtonRoot.FindChild("AssistButton").				GetComponent<UIButton>().onClick, OnClickAssistButton);
			EventDelegate.Set(m_tTypeButtonRoot.FindChild("StrikeButton").				GetComponent<UIButton>().onClick, OnClickStrikeButton);
			m_g_TankBlackPlate.SetActive(false);
			m_g_AssistBlackPlate.SetActive(true);
			m_g_StrikeBlackPlate.SetActive(true);
			m_eViewMode = ViewMode.TANK;


			// Children are collected first because reparenting inside a foreach over the transform
			// would change the collection being walked; each is moved under the root and hidden
			// before Destroy, which Unity defers to the end of the frame, so the grid stops seeing
			// it at once.
			List<GameObject> destroyList = new List<GameObject>();
			foreach(Transform child in m_t_ScrollView)
				destroyList.Add(child.gameObject);
			foreach(GameObject child in destroyList)
			{
				child.transform.parent = m_tUIRoot;
				child.SetActive(false);
				Destroy(child);
			}
			
			
		}
		#endregion

		//ダイアログ式の終了処理
		void onFinishTweenAction()
		{
			//TweenScaleコンポーネント取得
			CLogMan.Log("OnFinishTweenScale");
			// Forcing tweenFactor to 1 and the scale to one keeps the window at its final size
			// after the tween.
			TweenScale tweenScale = m_tRewardWindow.FindChild("Window").GetComponent<TweenScale>();
			tweenScale.tweenFactor = 1f;//tfのサイズの大きさのままにする
			m_tRewardWindow.FindChild("Window").localScale = new Vector3(1f,1f,1f);
			foreach (Transform child in m_tRewardWindow.FindChild("Window"))
			{
                // Turning each visible child off and on runs its OnDisable and OnEnable again with
                // the window at full scale; hidden children stay hidden.
                if (child.gameObject.activeSelf)
				{
					child.gameObject.SetActive(false);
				    child.gameObject.SetActive(true);			
				}
			}
		}

		//スイッチ！
		private void SwitchView()
		{
			//非表示にしてる
			m_g_TankBlackPlate.SetActive(true);
			m_g_AssistBlackPlate.SetActive(true);
			m_g_StrikeBlackPlate.SetActive(true);

			// All three lists start hidden and all plates greyed, then the case below reveals only
			// the current tab, so exactly one list shows.
			m_t_ScrollViewAssist.gameObject.SetActive(false);
			m_t_ScrollViewTank.gameObject.SetActive(false);
			m_t_ScrollViewStrike.gameObject.SetActive(false);

			switch(m_eViewMode)
			{
				case ViewMode.TANK:
					m_t_ScrollViewTank.gameObject.SetActive(true);
					m_g_TankBlackPlate.SetActive(false);
					// Builds the tab on its first visit and otherwise refreshes it; the returned
					// bool is not used here.
					CreateTankView();
					break;
				case ViewMode.ASSIST:
					m_t_ScrollViewAssist.gameObject.SetActive(true);
					m_g_AssistBlackPlate.SetActive(false);
					CreateAssistView();
					break;
				case ViewMode.STRIKE:
					m_t_ScrollViewStrike.gameObject.SetActive(true);
					m_g_StrikeBlackPlate.SetActive(false);
					CreateStrikeView();
					break;
			}

			// Scroll state is reset after the content changes, so the new tab opens at its start
			// with no leftover drag momentum.
			m_c_ScrollBar.value = 0.0f;
			
			var scrollView	= m_t_Scroll.GetComponent<UIScrollView>();			
			scrollView.currentMomentum = Vector3.zero;
			scrollView.SetDragAmount(0f, 0f, false);
			scrollView.ResetPosition();

		}
		/// <summary>
		/// Returns true when it built the panels and false when they already existed. On the first
		/// call after an Initialize, it re-runs ReCalcProgress and the NoUnit check for each tank
		/// ID that has a panel in dicMissionView; IDs without a panel are skipped.
		/// </summary>
		bool CreateTankView()
		{		
			if( m_bCreatedTankView == false )
			{
				CreateUnitMissionGroups();
				m_bCreatedTankView = true;
				m_bFirstTank = false;
				return true;
			}
			else
			{
				//一回目じゃなかったら
				if(m_bFirstTank)
				{
					//計算し直す
					var tankIDList = CUnitTrainingData.Instance.GetTankIDs();
					foreach (int j in tankIDList)
					{
						if (dicMissionView.ContainsKey(j))
						{
							dicMissionView[j].ReCalcProgress();
							
							if (!(m_faceList.Contains(j)))
							{
								dicMissionView[j].transform.FindChild("NoUnit").gameObject.SetActive(true);
							}
							else
							{
								dicMissionView[j].transform.FindChild("NoUnit").gameObject.SetActive(false);
							}
						}
					}
				}
				m_bFirstTank = false;
				return false;
			}
		}
		/// <summary>
		/// Assist version of CreateTankView; CreateUnitMissionGroups reads m_eViewMode, so ASSIST
		/// must already be set when this is called.
		/// </summary>
		bool CreateAssistView()
		{		
			if( m_bCreatedAssistView == false )
			{
				CreateUnitMissionGroups();
				m_bCreatedAssistView = true;
				m_bFirstAssist = false;
				return true;
			}
			else
			{
				if(m_bFirstAssist)
				{

					var assistIDList = CUnitTrainingData.Instance.GetAssistIDs();
					foreach (int j in assistIDList)
					{
						if (dicMissionView.ContainsKey(j))
						{
							dicMissionView[j].ReCalcProgress();
							
							if (!(m_faceList.Contains(j)))
							{
								dicMissionView[j].transform.FindChild("NoUnit").gameObject.SetActive(true);
							}
							else
							{
								dicMissionView[j].transform.FindChild("NoUnit").gameObject.SetActive(false);
							}
						}
					}
				}
				m_bFirstAssist = false;
				return false;
			}
		}
		/// <summary>
		/// Strike version of CreateTankView, with the same first-visit and refresh rules.
		/// </summary>
		bool CreateStrikeView()
		{		
			if( m_bCreatedStrikeView == false )
			{
				CreateUnitMissionGroups();
				m_bCreatedStrikeView = true;
				m_bFirstStrike = false;
				return true;
			}
			else
			{
				if(m_bFirstStrike)
				{
					var strikeIDList = CUnitTrainingData.Instance.GetStrikeIDs();
					
					foreach (int j in strikeIDList)
					{
						if (dicMissionView.ContainsKey(j))
						{
							dicMissionView[j].ReCalcProgress();
							
							if (!(m_faceList.Contains(j)))
							{
								dicMissionView[j].transform.FindChild("NoUnit").gameObject.SetActive(true);
							}
							else
							{
								dicMissionView[j].transform.FindChild("NoUnit").gameObject.SetActive(false);
							}
						}
					}
				}
				m_bFirstStrike = false;
				return false;
			}
		}
		private void SetTankViewData()
		{
		}
		private void SetAssistViewData()
		{
		}
		private void SetStrikeViewData()
		{
		}

		//ミッショングループのUIです
		private void CreateUnitMissionGroups()
		{
			//ScrollBarリセット
			m_c_ScrollBar.value = 0f;
			m_t_ScrollView.GetComponent<UIGrid> ().Reposition ();

			int missiongroupCount = 0;

			List<int> targetIDs;

			// The ID list follows m_eViewMode; a mode with no case gives an empty list and no
			// panels.
			switch (m_eViewMode) {
			case ViewMode.TANK:
				targetIDs = CUnitTrainingData.Instance.GetTankIDs ();
				break;
			case ViewMode.ASSIST:
				targetIDs = CUnitTrainingData.Instance.GetAssistIDs ();
				break;
			case ViewMode.STRIKE:
				targetIDs = CUnitTrainingData.Instance.GetStrikeIDs ();
				break;
			default:
				targetIDs = new List<int>();
				break;
			}

			//コスト順に生成していく処理
			for(int costCnt = 0 ;costCnt <= 30;costCnt++)
			{
			// Each pass over the IDs keeps only units whose cost equals costCnt, so panels come
			// out in ascending cost with list order kept inside one cost; units with no data, or
			// with a cost outside 0 to 30, get no panel. For IDs 5 (cost 3), 7 (cost 1) and 9
			// (cost 3) the order is 7, 5, 9.
			foreach (int j in targetIDs)
			{
					if (CUnitTrainingData.Instance.GetUnitData(j) == null)
					{
						continue;
					}
					if (CUnitTrainingData.Instance.GetUnitData(j).cost != costCnt)
						continue;

				CCollectionMission.MissionGroupData missiongroup = CUnitTrainingData.Instance.GetUnitMissionGroup(j);
				
				GameObject obj;
				if(bOPTION_UsePrefabLoader)
				{
					if(CPrefabLoader.Instance != null)
					{
						obj   = CPrefabLoader.Instance.Spawn(m_g_MissionOriginal);
					}
					else
					{
						obj   = Instantiate(m_g_MissionOriginal) as GameObject;
					}
				}
				else
				{
				obj   = Instantiate(m_g_MissionOriginal) as GameObject;
				}
				//どっちのリストにしまうか
				switch(m_eViewMode)
				{
				case ViewMode.TANK:
					// Panels go under the tab's own list, so each tab keeps its panels while
					// another tab is shown.
					obj.transform.parent = m_t_ScrollViewTank;
					break;
				case ViewMode.ASSIST:
					obj.transform.parent = m_t_ScrollViewAssist;
					break;
				case ViewMode.STRIKE:
					obj.transform.parent = m_t_ScrollViewStrike;
					break;
				default:
					obj.transform.parent = m_t_ScrollView;
					break;
				}
				// Assigning the parent keeps the world scale, so the local scale is set back to
				// one afterwards.
				obj.transform.localScale = new Vector3(1f,1f,1f);
				//ここでデータとビューの内容を紐付け
				obj.GetComponent< CMissionView >().SetMissionGroupdata( missiongroup );
				//管理情報に登録
				if (!dicMissionView.ContainsKey(j))
				{
					// Only the first panel built for an ID is registered, so the refresh pass in
					// Create*View reaches that panel alone.
					dicMissionView.Add(j, obj.GetComponent <CMissionView>());
				}
					//記録を引っ張った時に管理用のユニークなIDをつけておく
					obj.name=(10000+missiongroupCount).ToString();
					
					//キャッシュファイルから画像を生成する
					obj.transform.FindChild("UI_UnitStone_Template").GetComponent<CUIUnitDisp>().SetUnitInfo(j, CUIUnitDetails.eDETAILSTYPE.ALLUNIT, null);
					//名前
					obj.transform.FindChild("Name/Label").GetComponent<UILabel>().text=CUnitTrainingData.Instance.GetUnitData(j).unitName;
					//Title
					obj.transform.FindChild("Title/Label").GetComponent<UILabel>().text=CUnitTrainingData.Instance.GetUnitData(j).GetTitle();
					
					
					
					// The NoUnit marker is shown for units missing from m_faceList and hidden for
					// the rest.
					if(!(m_faceList.Contains(j)))
					{
						obj.transform.FindChild("NoUnit").gameObject.SetActive(true);
					}
					else
					{
						obj.transform.FindChild("NoUnit").gameObject.SetActive(false);
					}
					// The count feeds the next panel's name, so three panels are named 10000,
					// 10001 and 10002, and the first panel triggers the one-time scroll reset
					// below.
					missiongroupCount++;
					
					
					//アイコンの並びを直してあげる処理をここで行うと、すべてのパネルが描画された後でアイコンが綺麗に並ぶ
					m_t_ScrollView.GetComponent<UIGrid> ().Reposition ();
					//アイコンは作りきってないけど描画処理が先走って最初だけ位置ズレしてたから、んへんへ
					if(missiongroupCount==1)
					{
						//ScrollBarリセット
						m_c_ScrollBar.value = 0f;
						var scrollView	= m_t_Scroll.GetComponent<UIScrollView>();			
						scrollView.currentMomentum = Vector3.zero;
						scrollView.SetDragAmount(0f, 0f, false);
						scrollView.ResetPosition();
					}
				}
			}
				
		}

		/// <summary>
		/// Ignores a click on the current tab or while either CCLConnect online flag is set;
		/// otherwise switches tabs through SwitchView.
		/// </summary>
		private void OnClickTankButton()
		{
			if (m_eViewMode == ViewMode.TANK)
				return;
			
			//オンライン中ならリクエストを無視
			if (CCLConnect.Instance.IsOnline) {
				return;
			}
			if (CCLConnect.Instance.IsOnline2) {
				return;
			}

			m_eViewMode = ViewMode.TANK;
			SwitchView();
			
		}
		
		private void OnClickAssistButton()
		{
			if (m_eViewMode == ViewMode.ASSIST)
				return;
			
			if (CCLConnect.Instance.IsOnline) {
				return;
			}
			if (CCLConnect.Instance.IsOnline2) {
				return;
			}
			
			m_eViewMode = ViewMode.ASSIST;
			SwitchView();
		}
		
		private void OnClickStrikeButton()
		{
			if (m_eViewMode == ViewMode.STRIKE)
				return;
			if (CCLConnect.Instance.IsOnline) {
				return;
			}
			if (CCLConnect.Instance.IsOnline2) {
				return;
			}
			
			m_eViewMode = ViewMode.STRIKE;
			SwitchView();


		}

		/// <summary>
		/// Coroutine-based tab change: it sets the plates itself, empties m_t_ScrollView and
		/// refills it over frames through ViewMissionGroups; unlike SwitchView it does not show or
		/// hide the tab scroll views.
		/// </summary>
		private void ChangeToTank()
		{
			//コルーチン中はタブ押しても変わらないようにする
			if (bCoroutine)
				return;
			
			//無駄撃ちならはじく
			if (m_eViewMode == ViewMode.TANK)
				return;
			
			m_eViewMode = ViewMode.TANK;
			
			m_g_TankBlackPlate.SetActive(false);
			m_g_AssistBlackPlate.SetActive(true);
			m_g_StrikeBlackPlate.SetActive(true);
			
			ClearMission();
			
			ViewMissionGroups();
			
			
		}

		private void ChangeToAssist()
		{
			//コルーチン中はタブ押しても変わらないようにする
			if (bCoroutine)
				return;
			
			//無駄撃ちならはじく
			if (m_eViewMode == ViewMode.ASSIST)
				return;
			
			m_eViewMode = ViewMode.ASSIST;
			
			
			m_g_TankBlackPlate.SetActive(true);
			m_g_AssistBlackPlate.SetActive(false);
			m_g_StrikeBlackPlate.SetActive(true);
			
			ClearMission();
			
			ViewMissionGroups();
			
		}
		
		private void ChangeToStrike()
		{

			//コルーチン中はタブ押しても変わらないようにする
			if (bCoroutine)
				return;
			
			//無駄撃ちならはじく
			if (m_eViewMode == ViewMode.STRIKE)
				return;
			
			m_eViewMode = ViewMode.STRIKE;
			
			
			m_g_TankBlackPlate.SetActive(true);
			m_g_AssistBlackPlate.SetActive(true);
			m_g_StrikeBlackPlate.SetActive(false);

			ClearMission();
			
			ViewMissionGroups();
		}
		
		/// <summary>
		/// Empties the shared m_t_ScrollView, returning each panel to the pool when pooling is on
		/// and the loader exists and destroying it otherwise, then recomputes the three badges.
		/// </summary>
		private void ClearMission()
		{
			//ScrollBarリセット
			m_c_ScrollBar.value = 0f;

			//ばちこん削除
		
			List<GameObject> destroyList = new List<GameObject>();
			// Collected first so that reparenting inside the loop does not change the child list
			// being walked.
			foreach(Transform child in m_t_ScrollView)
				destroyList.Add(child.gameObject);
			foreach(GameObject child in destroyList)
			{
				// Moving each panel under the root before release takes it out of the grid at
				// once, even when Destroy only happens at frame end.
				child.transform.parent = m_tUIRoot;
				child.SetActive(false);
				if(bOPTION_UsePrefabLoader)
				{
					if(CPrefabLoader.Instance != null)
					{
						CPrefabLoader.Instance.Despawn(child.gameObject);
					}
					else
					{
						Destroy(child.gameObject);
					}
				}
				else
				{
					Destroy(child.gameObject);
				}
			}

			//報酬受け取り通知を作り直す
			NoticeTankReward(CUnitTrainingData.Instance.CanGetTankReward());
			NoticeAssistReward(CUnitTrainingData.Instance.CanGetAssistReward());
			NoticeStrikeReward(CUnitTrainingData.Instance.CanGetStrikeReward());
		}
		
		public void ViewMissionGroups()
		{
			
			// StartCoroutine runs the coroutine up to its first yield before returning, so the
			// Reposition and scrollbar reset below see only the panels made by then.
			coroutine = StartCoroutine("SetUnitMissionGroups");
			//ソートしたらタイミング悪く見えてしまいますのでここではやりません。
			m_t_ScrollView.GetComponent<UIGrid> ().Reposition ();
			m_c_ScrollBar.value = 0f;
			
		}
		
		/// <summary>
		/// Builds the same cost-ordered panels as CreateUnitMissionGroups, but always under
		/// m_t_ScrollView and without registering them in dicMissionView, pausing
		/// iOPTION_WaitCreateMission frames after each panel.
		/// </summary>
		private IEnumerator SetUnitMissionGroups()
		{
			// Set before any work, so ChangeTo* and Update hold off tab changes while panels are
			// being built.
			bCoroutine = true;
			
			int missiongroupCount = 0;

			List<int> targetIDs;

			switch (m_eViewMode) {
			case ViewMode.TANK:
				targetIDs = CUnitTrainingData.Instance.GetTankIDs ();
				break;
			case ViewMode.ASSIST:
				targetIDs = CUnitTrainingData.Instance.GetAssistIDs ();
				break;
			case ViewMode.STRIKE:
				targetIDs = CUnitTrainingData.Instance.GetStrikeIDs ();
				break;
			default:
				targetIDs = new List<int>();
				break;
			}

			//コスト順に生成していく処理
			for(int costCnt = 0 ;costCnt <= 30;costCnt++)
			{
			// The force-quit check comes before the cost filter, so it is tested for every ID on
			// each of the 31 cost passes, not only for IDs that get a panel.
			foreach (int j in targetIDs)
			{
				
				//強制終了要求求められてたらはじく
				if(bForceQuitCoroutine)
				{
					// Both flags are reset before leaving, so tab changes resume and the next run
					// is not quit at once.
					bForceQuitCoroutine = false;
					bCoroutine = false;
					//アイコンの並びを直してあげる処理をここで行うと、すべてのパネルが描画された後でアイコンが綺麗に並ぶ
					m_t_ScrollView.GetComponent<UIGrid> ().Reposition ();
					
					yield break;
				}
					
					if (CUnitTrainingData.Instance.GetUnitData(j) == null)
							continue;
					if (CUnitTrainingData.Instance.GetUnitData(j).cost != costCnt)
							continue;

				CCollectionMission.MissionGroupData missiongroup = CUnitTrainingData.Instance.GetUnitMissionGroup(j);
				
				GameObject obj;
				if(bOPTION_UsePrefabLoader)
				{
					if(CPrefabLoader.Instance != null)
					{
						obj   = CPrefabLoader.Instance.Spawn(m_g_MissionOriginal);
					}
					else
					{
						obj   = Instantiate(m_g_MissionOriginal) as GameObject;
					}
				}
				else
				{
				obj   = Instantiate(m_g_MissionOriginal) as GameObject;
				}
				obj.transform.parent = m_t_ScrollView;
				obj.transform.localScale = new Vector3(1f,1f,1f);
				obj.GetComponent< CMissionView >().SetMissionGroupdata( missiongroup );
				//記録を引っ張った時に管理用のユニークなIDをつけておく（LoadedDictionaryにはつけると不都合があるので与えていない事に注意！）
				obj.name=(10000+missiongroupCount).ToString();
				//キャッシュファイルから画像を生成する
				obj.transform.FindChild("UI_UnitStone_Template").GetComponent<CUIUnitDisp>().SetUnitInfo(j, CUIUnitDetails.eDETAILSTYPE.ALLUNIT , null);
				//名前
				obj.transform.FindChild("Name/Label").GetComponent<UILabel>().text=CUnitTrainingData.Instance.GetUnitData(j).unitName;
				//Title
				obj.transform.FindChild("Title/Label").GetComponent<UILabel>().text=CUnitTrainingData.Instance.GetUnitData(j).GetTitle();
				
				
				
				if(!(m_faceList.Contains(j)))
				{
					obj.transform.FindChild("NoUnit").gameObject.SetActive(true);
				}
				else
				{
					obj.transform.FindChild("NoUnit").gameObject.SetActive(false);
				}

					missiongroupCount++;
					
					
					//アイコンの並びを直してあげる処理をここで行うと、すべてのパネルが描画された後でアイコンが綺麗に並ぶ
					m_t_ScrollView.GetComponent<UIGrid> ().Reposition ();
					//アイコンは作りきってないけど描画処理が先走って最初だけ位置ズレしてたから、んへんへ
					if(missiongroupCount==1)
					{
						//ScrollBarリセット
						m_c_ScrollBar.value = 0f;
						var scrollView	= m_t_Scroll.GetComponent<UIScrollView>();			
						scrollView.currentMomentum = Vector3.zero;
						scrollView.SetDragAmount(0f, 0f, false);
						scrollView.ResetPosition();
					}
				
				// With a wait of 2, each panel is followed by two yield return null, so ten panels
				// span at least twenty frames; with 0 the loop body never runs.
				int waitcnt = 0;
				//毎フレーム生成が始まっていくとめっちゃ重い
				//生成動作を もっと分ける
				while(waitcnt<iOPTION_WaitCreateMission)
				{
					yield return null ;
					waitcnt++;
				}	
			}
			}
			// Cleared before the final Reposition so Update can apply a queued tab change from the
			// next frame on.
			bCoroutine = false;
			
			//アイコンの並びを直してあげる処理をここで行うと、すべてのパネルが描画された後でアイコンが綺麗に並ぶ
			m_t_ScrollView.GetComponent<UIGrid> ().Reposition ();
			
			yield return null;
			
		}
		
		//常時更新する処理
		void UpdateWaitMissionReward()
		{
			// Runs only while a reward is pending and CCLConnect is not online; while online the
			// request stays pending and is tried again next frame.
			if(!CCollectionMission.s_bWaitMissionReward)
				return ;
			if(CCLConnect.Instance.IsOnline)
				return;
			//以下　UI
			//報酬情報を取ってきて画面に描画したり
			CCollectionMission.MissionData missionData = CCollectionMission.GetMissionData(CCollectionMission.s_iWaitMissionID);
			
			// ARC_BELLY is the starting value; each reward overwrites eType, so the last CARD,
			// SUB_TITLE or USEABLE_ITEM entry in rewardList decides the dialog, and if none
			// matches no extra part is shown.
			eREWARD_CATEGORY eType = eREWARD_CATEGORY.ARC_BELLY;
			
			//称号
			string tiltle = string.Empty;
			//勲章or装備品
			int itemNum = 0;
			//アイテムアイコンのオブジェクト名
			string targetItemName = string.Empty;
			//報酬リストから報酬を取ってくる、それを種別から表示する画像を切り替える
			foreach (MRewardTableMasterData rewardData in missionData.rewardList)
			{
				switch (rewardData.Categoly)
				{
				case (int)eREWARD_CATEGORY.CARD:
					eType = eREWARD_CATEGORY.CARD;
					break;
				case (int)eREWARD_CATEGORY.SUB_TITLE:
					eType = eREWARD_CATEGORY.SUB_TITLE;
					
					MPlayerTitleMasterData titleData;
					// The title text is filled only when the master lookup finds an entry;
					// otherwise tiltle stays empty.
					MPlayerTitleMaster.Instance.TryGetMasterData(rewardData.Name_reward,out titleData);
					
					if (titleData != null)
					{
						tiltle = TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, titleData.ID);
					}
					break;
				case (int)eREWARD_CATEGORY.USEABLE_ITEM:
					CLogMan.Log("RewardItem");
					
					eType = eREWARD_CATEGORY.USEABLE_ITEM;
					
					//報酬数
					MItemMasterData Data;
					MItemMaster.Instance.TryGetMasterData(rewardData.Name_reward, out Data);
					
					
					itemNum = rewardData.Num_rewards;
					
					// The item's ID picks the child object name under Window; an ID with no case
					// leaves targetItemName empty.
					switch(Data.ID)
					{
					case 38:
						targetItemName = "AssistR";
						break;
					case 41:
						targetItemName = "AssistSR";
						break;
					case 39:
						targetItemName = "TankR";
						break;
					case 42:
						targetItemName = "TankSR";
						break;
					case 37:
						targetItemName = "StrikeR";
						break;
					case 40:
						targetItemName = "StrikeSR";
						break;
					default:
						break;
					}

					break;
				default:
					break;
				}
			}
			
			// With no reward window, all UI work is skipped, but the pending flag is still cleared
			// below.
			if (m_tRewardWindow != null)
			{
				//アイテムオブジェクトを初期化して
				var targetItemTR = m_tRewardWindow.FindChild("Window/TankR");
				// All six item objects, the title and the aura start hidden so only the part for
				// this reward is shown.
				targetItemTR.gameObject.SetActive(false);
				targetItemTR = m_tRewardWindow.FindChild("Window/TankSR");
				targetItemTR.gameObject.SetActive(false);
				targetItemTR = m_tRewardWindow.FindChild("Window/StrikeR");
				targetItemTR.gameObject.SetActive(false);
				targetItemTR = m_tRewardWindow.FindChild("Window/StrikeSR");
				targetItemTR.gameObject.SetActive(false);
				targetItemTR = m_tRewardWindow.FindChild("Window/AssistR");
				targetItemTR.gameObject.SetActive(false);
				targetItemTR = m_tRewardWindow.FindChild("Window/AssistSR");
				targetItemTR.gameObject.SetActive(false);
				
				m_tRewardWindow.FindChild("Window/SecondName").gameObject.SetActive(false);
				m_tRewardWindow.FindChild("Window/UnitAura").gameObject.SetActive(false);
				
				// The mission's referstatus is converted to a unit ID to reach the mission group
				// whose claim flag is updated below.
				int unitID = CUnitTrainingData.Instance.ConvertReferStatusIDtoUnitID (missionData.referstatus);
				
				//必要な勲章の種別にあわせて表示する画像オブジェクトを有効にする
				switch (eType)
				{
				case eREWARD_CATEGORY.CARD:
					m_tRewardWindow.FindChild("Window/UnitAura").gameObject.SetActive(true);
					CLogMan.Log("unitID:"+unitID);

					// A card reward always clears bCanGetReward for that group.
					CUnitTrainingData.Instance.GetUnitMissionGroup(unitID).bCanGetReward = false;

					break;
				case eREWARD_CATEGORY.SUB_TITLE:
					m_tRewardWindow.FindChild("Window/SecondName").gameObject.SetActive(true);
					m_tRewardWindow.FindChild("Window/SecondName/Name").GetComponent<UILabel>().text = tiltle;

					//選べない奴はフラグを下げてあげる
					if(CUnitTrainingData.Instance.GetUnitMissionGroup(unitID).nowPoint < 600)
					{
						// A title reward clears the flag only when nowPoint is below 600: at 450
						// it is cleared, at 600 it stays set.
						CUnitTrainingData.Instance.GetUnitMissionGroup(unitID).bCanGetReward = false;
					}
					break;
				case eREWARD_CATEGORY.USEABLE_ITEM:
					var targetCard = m_tRewardWindow.FindChild("Window/" + targetItemName );
					targetCard.gameObject.SetActive(true);
					targetCard.FindChild("Name").gameObject.SetActive(true);
					targetCard.FindChild("Number").gameObject.SetActive(true);
					targetCard.FindChild("Number").GetComponent<UILabel>().text = "×" + itemNum.ToString();
					
					// An item reward uses 200 instead: at 150 the flag is cleared, at 450 it stays
					// set.
					if(CUnitTrainingData.Instance.GetUnitMissionGroup(unitID).nowPoint < 200)
					{
						CUnitTrainingData.Instance.GetUnitMissionGroup(unitID).bCanGetReward = false;
					}
					break;
				}
				
				
				//ダイアログを展開
				m_tRewardWindow.gameObject.SetActive(true);
			}
			//フラグを全部下げちゃう
			CCollectionMission.s_bWaitMissionReward = false;



			//ここで報酬受け取り可能フラグを再計算してあげれば良い
			CLogMan.Log("RecalcNotice!");
			// Badges are recomputed after the claim flags above change, so the type buttons match
			// the new state.
			NoticeTankReward(CUnitTrainingData.Instance.CanGetTankReward());
			NoticeAssistReward(CUnitTrainingData.Instance.CanGetAssistReward());
			NoticeStrikeReward(CUnitTrainingData.Instance.CanGetStrikeReward());
		}

		/// <summary>
		/// Each Notice method only toggles its badge; the bool comes from the matching
		/// CanGet*Reward call in CUnitTrainingData.
		/// </summary>
		private void NoticeTankReward(bool b)
		{
			m_gNoticeTankReward.SetActive (b);
		}

		private void NoticeAssistReward(bool b)
		{
			m_gNoticeAssistReward.SetActive (b);
		}

		private void NoticeStrikeReward(bool b)
		{
			m_gNoticeStrikeReward.SetActive (b);
		}



		//Unity Methods
		#region Unity Methods
		
		private void Start()
		{
		}
		
		/// <summary>
		/// A pending reward is handled before any queued tab change, and at most one queued change
		/// is applied per frame, only while no build coroutine runs.
		/// </summary>
		private void Update()
		{
			UpdateWaitMissionReward();

			if (bWaitChangeAssist) {
				if(!bCoroutine)
				{
					bWaitChangeAssist = false;
					ChangeToAssist();
				}
			}
			else if (bWaitChangeTank) {
				if(!bCoroutine)
				{
					bWaitChangeTank = false;
					ChangeToTank();
				}
			}
			else if(bWaitChangeStrike){
				if(!bCoroutine)
				{
					bWaitChangeStrike = false;
					ChangeToStrike();
				}
			}
		}
		
		#endregion
	}
}
