/*
 * Drives a scrolling banner carousel. BannerDataReset collects the Item slots under the scroll
 * view's Items node once and clears them, AddBannerData appends banner entries, and SetBannerData
 * fills the slots starting from the centered one. A tap sends the banner's product to the current
 * menu section, and a horizontal drag of 100 pixels or more steps the carousel. The centering
 * component's onCenter callback (OnScrollEnd) refills the slots around whichever banner ends up in
 * the middle. BannerDataReset must run before AddBannerData, since the data list is only created
 * there.
 */
using UnityEngine;
using System.Collections.Generic;
using Ord.Client.Menu;

namespace Ord.Client.Render.UI {
	public class CUIPurchaseBannerController : MonoBehaviour {
		List<CBannerItemData> m_BannerItemList;
		List<CBannerData> m_BannerDataList;
		int m_BannerNum;
		/// <summary>
		/// Index into m_BannerDataList of the banner shown in the centered slot.
		/// </summary>
		int m_BannerViewNo;
		/// <summary>
		/// Index into m_BannerItemList of the slot currently centered.
		/// </summary>
		int m_BannerCenterListNo;
		public float m_RollTime = 4f;
		private float m_RollTimeNow = 4f;
		private bool m_bCameraMove;
		private Vector2 m_LastPos;
		
		/// <summary>
		/// One on-screen slot; ViewBannerNo records which entry of m_BannerDataList it currently
		/// shows.
		/// </summary>
		class CBannerItemData{
			public Transform Itemtrans;
			public int ProductID;
			public bool bGacha;
			public UIEventTrigger EventTrg;
			public UITexture Tex;
			public int ViewBannerNo;
		}
		
		/// <summary>
		/// A banner entry supplied by callers, independent of which slot shows it.
		/// </summary>
		class CBannerData{
			public int ProductID;
			public bool bGacha;
			public string TexName;
		}
		
		public int BannerNum{
			get{ return m_BannerNum; }
		}
		
		/// <summary>
		/// Looks up the SwitchingButton child on every assignment.
		/// </summary>
		private bool NextPrevButtonRender{
			set{ transform.FindChild("SwitchingButton").gameObject.SetActive(value); }
		}
		
		private UICenterOnChild Center{
			get{ return ItemRoot.GetComponent<UICenterOnChild>(); }
		}

		private Transform ItemRoot{
			get{ return transform.FindChild("ScrollRoot/ScrollView/Items").transform; }
		}
		
		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake()
		{
			
		}

		void Update()
		{
		}

		/// <summary>
		/// Bannners the data reset.
		/// </summary>
		public void BannerDataReset(){
			// Slots are built only on the first call, so the click, press and release delegates
			// are added once and do not pile up on later resets.
			if( m_BannerItemList == null ){
				m_BannerItemList = new List<CBannerItemData>();
				for(int i = 0; i < ItemRoot.transform.childCount; i++)
				{
					//アイテムのデータ収集
					CBannerItemData BannerItemData = new CBannerItemData();
					// Slot names use a two-digit index, e.g. i = 3 gives "Item03"; each child
					// index needs a matching child name.
					BannerItemData.Itemtrans = ItemRoot.FindChild( string.Format( "Item{0:D2}", i ) ).transform;
					BannerItemData.EventTrg = ItemRoot.FindChild( string.Format( "Item{0:D2}/Illust", i ) ).GetComponent<UIEventTrigger>();
					EventDelegate.Add( BannerItemData.EventTrg.onClick, OnClickBanner );
					EventDelegate.Add( BannerItemData.EventTrg.onPress, OnPressBanner );
					EventDelegate.Add( BannerItemData.EventTrg.onRelease, OnReleaseBanner );
					BannerItemData.Tex = ItemRoot.FindChild( string.Format( "Item{0:D2}/Illust", i ) ).GetComponent<UITexture>();

					m_BannerItemList.Add( BannerItemData );
				}
			}
			if( m_BannerDataList == null )
				m_BannerDataList = new List<CBannerData>();

			m_BannerDataList.Clear();

			for( int i = 0; i < m_BannerItemList.Count; i++ ){
				m_BannerItemList[i].bGacha = false;
				m_BannerItemList[i].Tex.mainTexture = null;
				m_BannerItemList[i].ProductID = 0;
				m_BannerItemList[i].ViewBannerNo = 0;
			}

			Center.onCenter = OnScrollEnd;

			m_RollTimeNow = m_RollTime;
			m_BannerViewNo = 0;
            // Only Item00 to Item02 map to a slot index. Any other centered name, or no centered
            // object, leaves m_BannerCenterListNo unchanged.
            if( Center.centeredObject != null ){
				switch( Center.centeredObject.name ){
				case "Item00":
					m_BannerCenterListNo = 0;
					break;
				case "Item01":
					m_BannerCenterListNo = 1;
					break;
				case "Item02":
					m_BannerCenterListNo = 2;
					break;
				}
			}
		}
		
		/// <summary>
		/// Adds the banner data.
		/// </summary>
		/// <param name="ProductId">Product identifier.</param>
		/// <param name="bGacha">If set to <c>true</c> b gacha.</param>
		/// <param name="texName">Tex name.</param>
		public void AddBannerData( int ProductId, bool bGacha, string texName, string time = "" ){
			CBannerData bannerData = new CBannerData();
			bannerData.ProductID = ProductId;
			bannerData.bGacha = bGacha;
			bannerData.TexName = texName;
			m_BannerDataList.Add( bannerData );
			// With zero or one banner the prev/next switching buttons are hidden.
			m_BannerNum = m_BannerDataList.Count;
			if( BannerNum <= 1 )
				NextPrevButtonRender = false;
			else
				NextPrevButtonRender = true;

			// Each add re-rolls a random data index for the centered slot. The int overload of
			// Random.Range excludes the upper bound, so with 3 banners it yields 0, 1 or 2.
			m_BannerItemList[m_BannerCenterListNo].ViewBannerNo = Random.Range( 0, BannerNum );
		}
		
		/// <summary>
		/// Sets the banner data.
		/// </summary>
		public void SetBannerData(){
			// Writes the {current, next, prev} data indices to the slots, starting at the centered
			// one and wrapping. Example: centre at slot 2 of 3, view 0, 4 banners gives slot 2 =
			// 0, slot 0 = 1, slot 1 = 3. The array holds three indices, so this relies on at most
			// three slots.
			int[] DataNumList = GetViewDataNoArray( m_BannerViewNo );
			int ItemNo = m_BannerCenterListNo;
			for( int i = 0; i < m_BannerItemList.Count; i++ ){

				m_BannerItemList[ItemNo].ProductID = m_BannerDataList[ DataNumList[i] ].ProductID;
				m_BannerItemList[ItemNo].bGacha = m_BannerDataList[ DataNumList[i] ].bGacha;
				//コールバック経由で
				switch( ItemNo ){
					case 0:
						m_BannerItemList[ItemNo].Tex.mainTexture = CRenderDef.GetABTexture( m_BannerDataList[DataNumList[i]].TexName, OnGetABTexture1 );
					break;
					case 1:
						m_BannerItemList[ItemNo].Tex.mainTexture = CRenderDef.GetABTexture( m_BannerDataList[DataNumList[i]].TexName, OnGetABTexture2 );
					break;
					case 2:
						m_BannerItemList[ItemNo].Tex.mainTexture = CRenderDef.GetABTexture( m_BannerDataList[DataNumList[i]].TexName, OnGetABTexture3 );
					break;
				}
				m_BannerItemList[ItemNo].ViewBannerNo = DataNumList[i];
				ItemNo++;
				if( ItemNo >= m_BannerItemList.Count )
					ItemNo = 0;
			}
		}
		
		/// <summary>
		/// Ons the get A btexture1.
		/// </summary>
		/// <param name="tex">Tex.</param>
		public void OnGetABTexture1(Object tex){
			// A null result is ignored, keeping whatever texture is already assigned.
			if( tex != null ){
				m_BannerItemList[0].Tex.mainTexture = (Texture2D)tex;
			}
		}

		/// <summary>
		/// Ons the get A btexture2.
		/// </summary>
		/// <param name="tex">Tex.</param>
		public void OnGetABTexture2(Object tex){
			if( tex != null ){
				m_BannerItemList[1].Tex.mainTexture = (Texture2D)tex;
			}
		}

		/// <summary>
		/// Ons the get A btexture3.
		/// </summary>
		/// <param name="tex">Tex.</param>
		public void OnGetABTexture3(Object tex){
			if( tex != null ){
				m_BannerItemList[2].Tex.mainTexture = (Texture2D)tex;
			}
		}
		
		/// <summary>
		/// Ons the click banner.
		/// </summary>
		public void OnClickBanner(){
			// Finds the slot whose trigger fired. A non-negative product id goes to the current
			// section's OnClickBanner as {productId, 1 if gacha else 0}; a negative id opens a web
			// page instead.
			foreach( CBannerItemData BannerItem in m_BannerItemList ){
				if( BannerItem.EventTrg == UIEventTrigger.current ){
					if( BannerItem.ProductID >= 0 ){
						
						int[] PassData = new int[]{ BannerItem.ProductID, ( (BannerItem.bGacha) ? 1 : 0 ) };
						CMenuMan.Instance.CurrentSect.CallMethod<int[]>("OnClickBanner",PassData);
					}else{
						//Open Web Page here.
						CWebViewController.Instance.OpenURL("https://portal.example/games", null);
					}
				}
			}
		}

		public void OnPressBanner(){
			// Saves the 3D camera control state and disables it while the banner is held. It also
			// saves the touch position, so release can restore control and measure the drag.
			m_bCameraMove = CMenuMan.Instance.Get3DCameraControl();
			CMenuMan.Instance.Set3DCameraControl( false );
			m_LastPos = UICamera.lastTouchPosition;
		}

		public void OnReleaseBanner(){
			// Camera control is restored first. The drag is press x minus release x: moving 100 or
			// more to the right (e.g. 200 to 350 gives -150) goes to the previous slot, 100 or
			// more to the left goes to the next slot, and smaller moves change nothing else.
			CMenuMan.Instance.Set3DCameraControl( m_bCameraMove );
			//スクロールするかどうかを今指がある位置とプレスした位置で決める感じ
			if( ( m_LastPos.x - UICamera.lastTouchPosition.x ) <= -100f ){
				OnClickPrevButton();
			}else if( ( m_LastPos.x - UICamera.lastTouchPosition.x ) >= 100f ){
				OnClickNextButton();
			}
		}
		
		/// <summary>
		/// Ons the click next button.
		/// </summary>
		public void OnClickNextButton(){
			// Wraps around: with 3 slots, 2 goes to 0.
			m_BannerCenterListNo ++;
			if( m_BannerCenterListNo >= m_BannerItemList.Count )
				m_BannerCenterListNo = 0;
			Center.CenterOn( m_BannerItemList[m_BannerCenterListNo].Itemtrans );
		}
		
		/// <summary>
		/// Ons the click prev button.
		/// </summary>
		public void OnClickPrevButton(){
			// Wraps around: 0 goes to the last slot.
			m_BannerCenterListNo--;
			if( m_BannerCenterListNo < 0 )
				m_BannerCenterListNo = m_BannerItemList.Count - 1;
			Center.CenterOn( m_BannerItemList[m_BannerCenterListNo].Itemtrans );
		}

		/// <summary>
		/// Ons the scroll end.
		/// </summary>
		public void OnScrollEnd( GameObject centerObj ){
			// Maps the centered slot's name back to its index. It then adopts that slot's data
			// index as the view number and refills every slot around it, so the neighbours hold
			// the next and previous banners.
			switch( centerObj.name ){
			case "Item00":
				m_BannerCenterListNo = 0;
				break;
			case "Item01":
				m_BannerCenterListNo = 1;
				break;
			case "Item02":
				m_BannerCenterListNo = 2;
				break;
			}

			m_BannerViewNo = m_BannerItemList[m_BannerCenterListNo].ViewBannerNo;
			SetBannerData();
			m_RollTimeNow = m_RollTime;
		}
			
		/// <summary>
		/// ネクストボタンが押されたときに張り替える予定のbanner情報を提供する
		/// </summary>
		/// <returns>The view data no array.</returns>
		/// <param name="viewNo">View no.</param>
		private int[] GetViewDataNoArray( int viewNo ){
			// Wraps at both ends. With 4 banners, viewNo 3 gives {3, 0, 2} and viewNo 0 gives {0,
			// 1, 3}; with one banner all three are 0.
			int current = viewNo;
			int next;
			if( m_BannerDataList.Count <= ( viewNo + 1 ) )
				next = 0;
			else
				next = ( viewNo + 1 );
			
			int prev;
			if( ( viewNo - 1 ) < 0 )
				prev = m_BannerDataList.Count - 1;
			else
				prev = ( viewNo - 1 );
			
			int[] DataNum = new int[]{current, next, prev};
			
			return DataNum;
		}

	}
}
