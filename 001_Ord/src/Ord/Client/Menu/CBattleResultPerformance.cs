/*
 * Drives the player's own performance page of the battle result screen: name and face icon, kill
 * counts, a kill log list, four battle point gauges with averages, and a sorted battle point
 * breakdown. Awake takes the first "Item00" row of the breakdown and of the kill log as templates;
 * extra rows are cloned from them on demand and kept in lists, so later results reuse and hide
 * them rather than destroying them. StartMyPerformanceResult resets and fills the text parts.
 * SetBattlePointGuageData starts the gauges, and the "EtcPt" gauge's callback sets the
 * end-of-animation flag that PushSkipButton reads to choose between skipping and leaving.
 */
using UnityEngine;
using System.Collections.Generic;


#region Ord Namespace
using Ord;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Component;
using Ord.Client;
using Ord.Client.Render;
using Ord.Client.Render.UI;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Menu;
#endregion


namespace Ord.Client.Menu
{
	public class CBattleResultPerformance : MonoBehaviour
	{
		public UIButton m_KillListOpenButton		= null;
		public float 	m_MaxGuagePoint				= 100.0f;
		/// <summary>
		/// False while the gauges may still be animating; set by the "EtcPt" gauge callback or by
		/// the first skip press, and cleared again by ResetData.
		/// </summary>
		private bool	m_EndofAnimation			= false;


		/// <summary>
		/// One breakdown row: its UI object and the explanation text shown when its info icon is
		/// pressed.
		/// </summary>
		private class lCBattlePointDetail
		{
			public GameObject go;
			public string explain;

			public lCBattlePointDetail()
			{}

			/// <summary>
			/// Hides the row if it has an object and clears its explanation; in Awake it runs
			/// before go is assigned, so there only the text is cleared.
			/// </summary>
			public void Init()
			{
				if( go != null ){
					go.SetActive( false );
				}
				this.explain = string.Empty;
			}
		}


		private List<lCBattlePointDetail> m_BattlePointDetailItemList 	= null;
		private List<GameObject> m_KillLogList							= null;

		/// <summary>
		/// Needs CBattleResultManager.Instance.ResultRootObj to exist already, because every row
		/// and button is looked up by path under it.
		/// </summary>
		private void Awake()
		{
			//----------------
			// BP情報の確定
			//----------------
			m_BattlePointDetailItemList = new List<lCBattlePointDetail>();

			var obj = new lCBattlePointDetail();
			obj.Init();
			obj.go = CBattleResultManager.Instance.ResultRootObj.transform.FindChild("Performance/BPDetail/ScrollRoot/ScrollView/Items/Item00").gameObject;

			// Only the template row is wired here; OpenBattlePointExplanation matches
			// UIEventTrigger.current against every row's InfoIcon, so one handler serves the whole
			// list.
			EventDelegate.Add( obj.go.transform.FindChild("InfoIcon").GetComponent<UIEventTrigger>().onPress, OpenBattlePointExplanation );
			EventDelegate.Add( obj.go.transform.FindChild("InfoIcon").GetComponent<UIEventTrigger>().onDragOver, OpenBattlePointExplanation );
			EventDelegate.Add( obj.go.transform.FindChild("InfoIcon").GetComponent<UIEventTrigger>().onRelease, CloseBattlePointExplanation );
			EventDelegate.Add( obj.go.transform.FindChild("InfoIcon").GetComponent<UIEventTrigger>().onDragOut, CloseBattlePointExplanation );
			m_BattlePointDetailItemList.Add( obj );


			//----------------
			// キルログの確定
			//----------------
			m_KillLogList = new List<GameObject>();
			m_KillLogList.Add( CBattleResultManager.Instance.ResultRootObj.transform.FindChild("Performance/KillListWindow/KillListWindow/ScrollRoot/ScrollView/Items/Item00").gameObject );
			EventDelegate.Add( CBattleResultManager.Instance.ResultRootObj.transform.FindChild("Performance/KillDetail/LastKillLabel/ListButton").GetComponent<UIButton>().onClick, OpenKillLogList );
			EventDelegate.Add( CBattleResultManager.Instance.ResultRootObj.transform.FindChild("Performance/KillListWindow/BackBlack").GetComponent<UIButton>().onClick, CloseKillLogList );

			// Blanks the template kill log row so it shows no leftover text before data arrives.
			CBattleResultManager.Instance.ResultRootObj.transform.FindChild("Performance/KillListWindow/KillListWindow/ScrollRoot/ScrollView/Items/Item00").FindChild("NameLabel").GetComponent<UILabel>().text = string.Empty;
			CBattleResultManager.Instance.ResultRootObj.transform.FindChild("Performance/KillListWindow/KillListWindow/ScrollRoot/ScrollView/Items/Item00").FindChild("NoLabel").GetComponent<UILabel>().text = string.Empty;


			m_EndofAnimation = false;

		}

		/// <summary>
		/// Rows are hidden, not removed, so the lists keep their length and later results fill them
		/// by index before cloning more.
		/// </summary>
		private void ResetData()
		{
			//BP係数の確定
			m_EndofAnimation = false;
			foreach( var item in m_BattlePointDetailItemList ){
				item.Init();
			}

			//キルログのリセット
			foreach( var item in m_KillLogList ){
				item.SetActive( false );
			}
		}

		/// <summary>
		/// Two-stage skip: the first press while animating forces all gauges to their end and
		/// returns false; any later press closes both popups and returns true so the caller can
		/// move on.
		/// </summary>
		public bool PushSkipButton()
		{
			if( m_EndofAnimation == false ){
				m_EndofAnimation = true;
				SkipGuageBarAction();
				return false;
			}

			CloseBattlePointExplanation();
			CloseKillLogList();

			return true;
		}

		/// <summary>
		/// Resets first so rows from an earlier result do not stay visible when this result has
		/// fewer entries.
		/// </summary>
		public void StartMyPerformanceResult( string name, string iconName, CBattleResultManager.CMyKillDetailData killDetailData, CBattleResultManager.CBattlePointDetail[] bpDetailData )
		{
			ResetData();

			// プレイヤー情報の確定
			SetPlayerData( name, iconName );

			//キル情報の確定
			SetKillDetailData( killDetailData.LastKillCount, killDetailData.UnitDefeatCount, killDetailData.MyPartyDeadCount );

			//キルログの確定
			SetKillLogList( killDetailData.KillPartyData );

			//BPの確定
			SetBattlePointDetail( bpDetailData );
		}
		
		
		private void SetPlayerData( string name, string iconName )
		{
			var rObj = CBattleResultManager.Instance.ResultRootObj.transform.FindChild("Performance");

			//------------------------
			// プレイヤー名の設定
			//------------------------
			rObj.FindChild( "PlayerName/UserName").GetComponent<UILabel>().text = name;

			//------------------------
			// ショップアイコンの設定
			//------------------------
			rObj.FindChild("Face/FaceTexture").GetComponent<UITexture>().mainTexture = CRenderDef.GetABTexture( iconName, GetABTexture );
		}

		/// <summary>
		/// Replaces the face texture only when a non-null object arrives; null leaves the current
		/// texture in place.
		/// </summary>
		public void GetABTexture( object obj )
		{
			if( obj != null ) {
				CBattleResultManager.Instance.ResultRootObj.transform.FindChild("Performance/Face/FaceTexture").GetComponent<UITexture>().mainTexture = (Texture2D)obj;
			}
		}

		private void SetKillDetailData( int lastKillCount, int unitDefeatedCount, int partyDeadCount )
		{
			var rObj = CBattleResultManager.Instance.ResultRootObj.transform.FindChild("Performance/KillDetail");

			//ラストキル数
			rObj.FindChild( "LastKillLabel/CountLabel" ).GetComponent<UILabel>().text = lastKillCount.ToString();
			
			//ユニット撃破数
			rObj.FindChild( "UnitDefeated/CountLabel" ).GetComponent<UILabel>().text = unitDefeatedCount.ToString();
			
			//部隊撃破数
			rObj.FindChild( "PartyDead/CountLabel" ).GetComponent<UILabel>().text = partyDeadCount.ToString();
		}

		/// <summary>
		/// A null list leaves all rows hidden after ResetData. Row cnt shows entry cnt, numbered
		/// from 1, with the name tinted by its party category.
		/// </summary>
		private void SetKillLogList( List<CBattleResultManager.CMyKillDetailData.CKillPartyData> killDataList )
		{
			if( killDataList == null ) return ;

			for( int cnt = 0 ; cnt < killDataList.Count ; cnt ++ ){

				if( m_KillLogList.Count > cnt ){
					m_KillLogList[cnt].SetActive( true );

					// 存在している要素で最新のデータに基づき、値を入手
					m_KillLogList[cnt].transform.FindChild("NameLabel").GetComponent<UILabel>().text = killDataList[cnt].Name;
					m_KillLogList[cnt].transform.FindChild("NameLabel").GetComponent<UILabel>().color = CRenderDef.GetPartyCategoryColor( killDataList[cnt].Category );
					m_KillLogList[cnt].transform.FindChild("NoLabel").GetComponent<UILabel>().text = ( cnt + 1 ).ToString();


				} else {

					//----------------------------------------------------
					// 要素を追加して、自身を取得してからデータを入れていく
					//----------------------------------------------------
					Transform itemTransform = CBattleResultManager.Instance.ResultRootObj.transform.FindChild("Performance/KillListWindow/KillListWindow/ScrollRoot/ScrollView/Items");
					// A new row is cloned from Item00 and named with a two-digit index, e.g. cnt 3
					// gives "Item03"; the grid is repositioned after each addition so the clone
					// takes its slot.
					GameObject instance = GameObject.Instantiate( itemTransform.FindChild("Item00").gameObject ) as GameObject;
					CRenderDef.AddChild( itemTransform, instance.transform, string.Format( "Item{0:D2}", cnt ) ); 

					instance.transform.FindChild("NoLabel").GetComponent<UILabel>().text = ( cnt + 1 ).ToString();
					instance.transform.FindChild("NameLabel").GetComponent<UILabel>().text = killDataList[cnt].Name;
					instance.transform.FindChild("NameLabel").GetComponent<UILabel>().color = CRenderDef.GetPartyCategoryColor( killDataList[cnt].Category );

					m_KillLogList.Add( instance );

					itemTransform.GetComponent<UIGrid>().Reposition();

				}
			}
		}

		/// <summary>
		/// Arguments come in (points, average) pairs for capture, battle, skill and other points.
		/// </summary>
		public void SetBattlePointGuageData( int capPt, int capAve, int batPt, int batAve, int supPt, int supAve, int etcPt, int etcAve )
		{
			int[] data = new int[]{ capPt, capAve, batPt, batAve, supPt, supAve, etcPt, etcAve };
			string title = string.Empty;

			Transform rObj = CBattleResultManager.Instance.ResultRootObj.transform.FindChild("Performance/BPGraph");

			// Stepping by 2 visits only indices 0, 2, 4 and 6, so each pass reads a category's
			// points at cnt and its average at cnt + 1.
			for( int cnt = 0 ; cnt < data.Length ; cnt += 2 ){

				switch( cnt ){
				case 0 :
				case 1 :
					title = "CapturePt";
					break;
				case 2 :
				case 3 :
					title = "BattlePt";
					break;
				case 4 :
				case 5 :
					title = "SkillPt";
					break; 
				case 6 :
				case 7 :
					title = "EtcPt";
					break;
				default :
					return;
				}

				//---------------------
				// ゲット情報
				//---------------------
				rObj.FindChild( title ).FindChild("GetPointLabel").GetComponent<UILabel>().text = data[cnt].ToString() + "pt";
				// Points equal to or above the average are shown in TopGetColor, otherwise white.
				rObj.FindChild( title ).FindChild("GetPointLabel").GetComponent<UILabel>().color = ( data[cnt] >= data[cnt+1] ) ? CRenderParam.Instance.TopGetColor : Color.white;

				Transform point = rObj.FindChild( title ).FindChild("Guage/Point");
				
				// The bar is emptied, then the controller is given the target; fill is points over
				// m_MaxGuagePoint, e.g. 40 with the default 100 gives 0.4.
				point.GetComponent<UISprite>().fillAmount = 0.0f;
				if( data[cnt] > 0 ) {
					point.GetComponent<CUIGuageBarFillController>().TargetFill = ( data[cnt] / m_MaxGuagePoint );
				} else {
					point.GetComponent<CUIGuageBarFillController>().TargetFill = 0.0f;
				}

				if( title == "EtcPt" ){
					// Only the "EtcPt" gauge reports back, and its callback marks the animation as
					// finished.
					point.GetComponent<CUIGuageBarFillController>().CallBack = EndGuageAction;
				}
				
				//---------------------
				// ボーダー情報
				//---------------------
				Transform average = rObj.FindChild( title ).FindChild("Guage/Average");
				
				average.FindChild( "AverageIcon/AveragePointLabel" ).GetComponent<UILabel>().text = data[cnt+1].ToString() + "pt";
				
				if( data[cnt+1] > 0 ) {
					average.FindChild( "AverageSprite" ).GetComponent<UISprite>().fillAmount = ( data[cnt+1] / m_MaxGuagePoint );
				} else {
					average.FindChild( "AverageSprite" ).GetComponent<UISprite>().fillAmount = 0.0f;
				}
				// Moves the average marker along the bar to the filled width, e.g. a 300-wide
				// sprite at fill 0.4 puts it at x = 120, keeping its y.
				Vector3 sPos = new Vector3( 0.0f, average.FindChild( "AverageIcon" ).localPosition.y, 0.0f );
				sPos.x = average.FindChild( "AverageSprite" ).GetComponent<UISprite>().localSize.x * average.FindChild( "AverageSprite" ).GetComponent<UISprite>().fillAmount;
				average.FindChild( "AverageIcon" ).localPosition = sPos;
				
			}
		}

		private void EndGuageAction()
		{
			m_EndofAnimation = true;
		}

		/// <summary>
		/// Calls EndAction on the same four gauges SetBattlePointGuageData started.
		/// </summary>
		private void SkipGuageBarAction()
		{
			Transform rObj = CBattleResultManager.Instance.ResultRootObj.transform.FindChild("Performance/BPGraph");
			string title = string.Empty;
			
			for( int cnt = 0 ; cnt < 8 ; cnt += 2 ){
				
				switch( cnt ){
				case 0 :
				case 1 :
					title = "CapturePt";
					break;
				case 2 :
				case 3 :
					title = "BattlePt";
					break;
				case 4 :
				case 5 :
					title = "SkillPt";
					break; 
				case 6 :
				case 7 :
					title = "EtcPt";
					break;
				default :
					continue;
				}
				
				Transform point = rObj.FindChild( title ).FindChild("Guage/Point");
				point.GetComponent<CUIGuageBarFillController>().EndAction();
				
			}
		}
		
		private void SetBattlePointDetail( CBattleResultManager.CBattlePointDetail[] detailData )
		{
			//------------------------------
			// とりあえず、ソートしてセット
			//------------------------------
			CBattleResultManager.CBattlePointDetail[] sortData = new CBattleResultManager.CBattlePointDetail[detailData.Length];
			// Sorting a copy keeps the caller's array order unchanged.
			detailData.CopyTo( sortData, 0 );
			
			SortBattlePointData( sortData );
			
			
			
			for( int cnt = 0 ; cnt < sortData.Length ; cnt ++ ){
				
				// Entries with zero points get no row.
				if( sortData[cnt].TotalPoint == 0 ){
					continue ;
				}
				
				// Existing rows are filled by index; beyond the list length a new row is cloned
				// and appended.
				if( m_BattlePointDetailItemList.Count > cnt ){
					SetBattlePointDetailData( cnt,
					                         sortData[cnt].Category,
					                         sortData[cnt].Name,
					                         sortData[cnt].Count,
					                         sortData[cnt].TotalPoint,
					                         sortData[cnt].Explanation
					                         );
				} else {
					AddAndSetBattlePointDetail( sortData[cnt].Category,
					                           sortData[cnt].Name,
					                           sortData[cnt].Count,
					                           sortData[cnt].TotalPoint,
					                           sortData[cnt].Explanation
					                           );
				}
			}
		}
		
		/// <summary>
		/// In-place descending sort: for each position i from the end, every earlier entry is
		/// compared and swapped when i ranks higher, so i ends up holding the lowest of 0..i.
		/// Ranking is higher TotalPoint, then higher Count, then lower ID. Example totals 5, 9, 5
		/// with counts 1, -, 3: the 5 with count 3 ranks above the 5 with count 1, giving 9, 5(3),
		/// 5(1).
		/// </summary>
		private void SortBattlePointData( CBattleResultManager.CBattlePointDetail[] sortData )
		{
			CBattleResultManager.CBattlePointDetail tempInfo;
			
			// 一番後ろの要素から調べていく
			for (int i = sortData.Length - 1; i > 0; i-- )
			{
				// 直前の要素から順に走査する
				for (int j = i - 1; j >= 0; j-- )
				{
					// 大きいかどうか調べ、
					if (sortData[i].TotalPoint > sortData[j].TotalPoint)
					{
						tempInfo   	= sortData[i];
						sortData[i] = sortData[j];
						sortData[j] = tempInfo;
					} else if( sortData[i].TotalPoint == sortData[j].TotalPoint ){
						if( sortData[i].Count > sortData[j].Count ){
							tempInfo   	= sortData[i];
							sortData[i] = sortData[j];
							sortData[j] = tempInfo;
						} else if( sortData[i].Count == sortData[j].Count ){
							if( sortData[i].ID < sortData[j].ID ){
								tempInfo   	= sortData[i];
								sortData[i] = sortData[j];
								sortData[j] = tempInfo;
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Fills the row at index, shows it, and stores its explanation for the info icon popup.
		/// </summary>
		private void SetBattlePointDetailData( int index, eBATTLEPOINT_CATEGORY category, string name, int count, int total, string explain )
		{
			//------------------------
			// 描画部分の更新
			//------------------------
			GameObject rObj = m_BattlePointDetailItemList[index].go;
			rObj.transform.FindChild("BPIcon").GetComponent<UISprite>().spriteName = CRenderDef.GetBPCategory2SpriteName( category );
			rObj.transform.FindChild("NameLabel").GetComponent<UILabel>().text = name;
			rObj.transform.FindChild("CountLabel").GetComponent<UILabel>().text = "×" + count.ToString();
			rObj.transform.FindChild("TotalPointLabel").GetComponent<UILabel>().text = total.ToString()+ "pt";
			
			rObj.SetActive( true );
			
			//------------------------
			// ステータス以下確定部分
			//------------------------
			m_BattlePointDetailItemList[index].explain = explain;
		}
		
		private void AddAndSetBattlePointDetail( eBATTLEPOINT_CATEGORY category, string name, int count, int total, string explain )
		{
			
			//------------------------
			// 描画部分の更新
			//------------------------
			Transform itemTransform = CBattleResultManager.Instance.ResultRootObj.transform.FindChild("Performance/BPDetail/ScrollRoot/ScrollView/Items");
			
			var cItem = new lCBattlePointDetail();
			// Clones the first row, whatever it currently shows; SetBattlePointDetailData
			// overwrites its labels and activates it.
			cItem.go = GameObject.Instantiate( m_BattlePointDetailItemList[0].go ) as GameObject;
			cItem.go.SetActive( false );
			// The name uses the count before Add, so it matches the new row's index, e.g. a list
			// of 2 makes "Item02".
			CRenderDef.AddChild( itemTransform, cItem.go.transform, string.Format( "Item{0:D2}", m_BattlePointDetailItemList.Count ) ); 			
			cItem.explain = string.Empty;
			
			m_BattlePointDetailItemList.Add( cItem );
			
			itemTransform.GetComponent<UIGrid>().Reposition();
			
			SetBattlePointDetailData( m_BattlePointDetailItemList.Count - 1, category, name, count, total, explain );
		}
		
		/// <summary>
		/// Opens the explanation of the row whose info icon raised the current event; if no row
		/// matches, nothing opens.
		/// </summary>
		public void OpenBattlePointExplanation()
		{
			foreach( var item in m_BattlePointDetailItemList ){
				if( UIEventTrigger.current == item.go.transform.FindChild("InfoIcon").GetComponent<UIEventTrigger>() ){
					CUIExplanationWindow.Instance.Open( item.explain, string.Empty, 0 );
					return ;
				}
			}			
		}
		
		
		public void CloseBattlePointExplanation()
		{
			CUIExplanationWindow.Instance.Close();
		}
		
		public void OpenKillLogList()
		{
			CBattleResultManager.Instance.ResultRootObj.transform.FindChild("Performance/KillListWindow").gameObject.SetActive( true );
		}
		
		public void CloseKillLogList()
		{
			CBattleResultManager.Instance.ResultRootObj.transform.FindChild("Performance/KillListWindow").gameObject.SetActive( false );
		}

	}
}
