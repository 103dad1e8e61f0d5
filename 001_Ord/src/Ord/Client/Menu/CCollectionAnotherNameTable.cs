/*
 * Fetches the player's owned titles and lays them out as a two-column scrolling grid.
 * CreateAnotherNameList raises m_bServerConnect and starts the request. Update polls until
 * CCLConnect is offline, then saves the count locally and spawns a copy of the AnotherName
 * template for each known id. It also sizes the ScrollView sprite and turns dragging and the
 * scroll bar on or off depending on whether the content is taller than the panel.
 * OnScrollBarChanged maps the bar value onto the Scroll child's position and clip offset.
 * ClearList removes every spawned entry and leaves ScrollView in place.
 */
namespace Ord.Client.Menu
{
using UnityEngine;
using System.Collections.Generic;


using Ord;
using Ord.Common;

using Ord.Client.Sound;
using Ord.Client.Render;
using Ord.Client.Render.UI;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.PlayerData;
using Ord.Component;
using Ord.Client.Render.UI.SystemPanel;

public class CCollectionAnotherNameTable : MonoBehaviour {
	public CCollectionAnotherName m_cCollectionAnotherName;

	public float OffsetX = -99f;
	private float OffsetY;
	
	public float nowPosY;
	public float minPosY;
	public float maxPosY;
	
	public float scrollvalue;
	public float panelSize;
	public float scrollSize;
	public float moveSize;
	
	/// <summary>
	/// Set by OnDragStart and cleared by OnDragEnd; while it is true, bar changes do not move the
	/// list.
	/// </summary>
	private bool m_bDrag = false;
	
	public float DeltaX = 198f;
	public float DeltaY = -70f;
	
	public float ExpandY = 34f;
	
	public GameObject AnotherNameOriginal;
	
	public UIScrollBar scroll;
	
	public bool	m_bServerConnect;
	
	void Start () {
		
		// Update and OnScrollBarChanged both use scroll, so Start must have run before the fetched
		// data is laid out.
		scroll = this.transform.parent.FindChild("ScrollBarHeight_Base").GetComponent<UIScrollBar>();
		EventDelegate.Set(scroll.onChange, OnScrollBarChanged);
		scroll.value = 0;
	}
	
	public void CreateAnotherNameList()
	{
		// サーバに接続
		m_bServerConnect = true;
		CCLConnect.Instance.ConnectGetAnotherNameData();
	}
	
	public void ClearList()
	{
		// Entries are collected first and removed afterwards, so the Scroll hierarchy is not
		// changed while it is being enumerated.
		List<GameObject> List = new List<GameObject>();
		
		foreach (Transform child in this.transform.FindChild("Scroll")) {
			if (child.name != "ScrollView") {
				List.Add(child.gameObject);
			}
		}
		
		foreach (GameObject delGO in List) {
			if (CPrefabLoader.Instance != null) {
				CPrefabLoader.Instance.Despawn(delGO.gameObject);
			}
			else {
				Object.Destroy(delGO.gameObject);	// デバッグ時対応
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(m_bServerConnect == true)
		{
			// 通信中は待つ
			if(CCLConnect.Instance.IsOnline == true)
			{
				return;
			}
			
			CProfileDetail pd = new CProfileDetail();
			pd.SetPacket(CCLConnect.Listener.PlayerData);
			
			MPlayerTitleMaster data = MPlayerTitleMaster.Instance;
			// t counts every id, including ids skipped below for lacking master data, and it
			// drives all the sizes and the saved count.
			int t = CCLConnect.Instance.NickNameData.Length;
			
			// ふたつなの獲得数をローカルファイルにセーブ
			CLocalSaveData.Load(CLocalSaveData.eDATATYPE.MYPAGE);
			// Loading before this assignment keeps the other MYPAGE fields current when the file
			// is written back.
			CLocalSaveData.m_SaveData.MyPage.ViewdAnotherNameNum = t;
			CLocalSaveData.Save(CLocalSaveData.eDATATYPE.MYPAGE);
			
			m_cCollectionAnotherName.SetGetNum(t);

			AnotherNameOriginal = this.transform.Find("AnotherName").gameObject;
			
			// With t = 5 there are (5+1)/2 = 3 rows. Using DeltaY -70, nowPosY = -210/2 + 35 = -70
			// and maxPosY = -70 + 2*70 = 70. With t = 0, maxPosY would be -35 and is clamped up to
			// minPosY, which is 35.
			OffsetY = (float)(this.GetComponent<UISprite>().height / 2) + DeltaY/2-ExpandY/2;
			nowPosY = (float)(-(int)(((t+1) / 2) * -DeltaY)/2)-DeltaY/2;
			minPosY = nowPosY;
			maxPosY = nowPosY + (((t+1) / 2)-1) * -DeltaY;
			if(maxPosY < minPosY)
			{
				maxPosY = minPosY;
			}
			
			int i = 0;
			foreach (int item_id in CCLConnect.Instance.NickNameData) {
				MPlayerTitleMasterData item;
				data.TryGetMasterData(item_id, out item);
				if (item == null) {
					continue;
				}
				
				string nameText = Ord.Common.TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, item_id);
				
				GameObject newObject;
				if (CPrefabLoader.Instance != null) {
					newObject = CPrefabLoader.Instance.Spawn(AnotherNameOriginal);
				}
				else {
					newObject = (GameObject)Object.Instantiate (AnotherNameOriginal);	// デバッグ時
				}
				newObject.transform.parent = this.transform.FindChild("Scroll");
				newObject.name = item_id.ToString();
				newObject.transform.localScale = new Vector3 (1f, 1f, 1f);
				// Entry i goes to column i % 2 and row i / 2, so i = 3 lands at x = 198 - 99 = 99
				// and y = -70 + OffsetY.
				newObject.transform.localPosition = new Vector3(i % 2 * DeltaX + OffsetX, (i / 2 * DeltaY) + OffsetY, 0.0f);
				newObject.SetActive(true);
				
				(newObject.GetComponent<CLabelSprite>() as CLabelSprite).SetText(nameText);

				CCollectionAnotherNameIcon icon = newObject.GetComponent<CCollectionAnotherNameIcon>() as CCollectionAnotherNameIcon;
				icon.SetNameID(item_id);
				icon.SetFunc();
				icon.SetLongPressFunc();
				icon.m_cCollelctionAnotherName = m_cCollectionAnotherName;
				
				i+=1;
			}
			
			// The height covers all rows plus ExpandY: 3 rows give 3*70 + 34 = 244.
			this.transform.FindChild("Scroll/ScrollView").GetComponent<UISprite>().height = (int)(((t+1) / 2) * -DeltaY+ExpandY);
			this.transform.FindChild("Scroll/ScrollView").GetComponent<UISprite>().width = 380;
			
			// For 3 rows this gives y = -(244 - 524)/2 = 140.
			this.transform.FindChild("Scroll/ScrollView").localPosition = new Vector3(0.0f, (float)(-(int)((int)((t+1) / 2) * -DeltaY+ExpandY-524.0f)/2), 0.0f);
			
			this.transform.FindChild("Scroll/ScrollView").GetComponent<UISprite>().ResizeCollider();
			
			// サイズが変わる場合があるのでぶっこみなおしておく
			this.transform.FindChild("Scroll").gameObject.SetActive(false);		// 一度消すことで更新がかかるらしい
			this.transform.FindChild("Scroll").gameObject.SetActive(true);
			
			// スクロール用
			panelSize = this.transform.FindChild("Scroll").GetComponent<UIPanel>().height;
			scrollSize = this.transform.FindChild("Scroll/ScrollView").GetComponent<UISprite>().height;
			// moveSize is the distance that the bar's 0..1 value is scaled over; it is negative
			// when the content fits inside the panel.
			moveSize = (scrollSize - panelSize);
			
			
			// Each entry's Base child gets the same drag setting as ScrollView, so drags that
			// start on an icon scroll the list only when scrolling is on.
			if(panelSize < scrollSize)
			{
				// スクロール発動
				scroll.barSize = panelSize/scrollSize;
				this.transform.FindChild("Scroll/ScrollView").GetComponent<UIDragScrollView>().enabled = true;
				scroll.gameObject.SetActive(true);
				// 子供もドラッグ可にする
				foreach (Transform child in this.transform.FindChild("Scroll"))
				{
					if(child.name != "ScrollView")
					{
						child.FindChild("Base").GetComponent<UIDragScrollView>().enabled = true;
					}
				}
			}
			else
			{
				// スクロール発動せず
				scroll.barSize = 1;
				this.transform.FindChild("Scroll/ScrollView").GetComponent<UIDragScrollView>().enabled = false;
				scroll.gameObject.SetActive(false);
				// 子供もドラッグ不可にする
				foreach (Transform child in this.transform.FindChild("Scroll"))
				{
					if(child.name != "ScrollView")
					{
						child.FindChild("Base").GetComponent<UIDragScrollView>().enabled = false;
					}
				}
			}
			
			this.transform.FindChild("Scroll").GetComponent<UIScrollView>().verticalScrollBar = scroll;
			scroll.fillDirection = UIProgressBar.FillDirection.TopToBottom;
			
			// Cleared last so the layout runs once per CreateAnotherNameList call.
			m_bServerConnect = false;
		}
	}
	
	private void OnDragStart()
	{
		m_bDrag = true;
	}

	public void OnDrag(Vector2 delta)
	{
	}

	private void OnDragEnd()
	{
		m_bDrag = false;
	}
	
	public void OnScrollBarChanged()
	{
		// When the sizes are equal, the code continues with moveSize 0 and places the list at -10.
		if(panelSize > scrollSize)
		{
			// リスト全体がバーと同じかより小さいときはスルー
			return;
		}
		
		if(m_bDrag == true)
		{
			return;
		}
		
		// With scrollSize 244, panelSize 200 and value 0.5, this gives 0.5*44 - 10 = 12.
		nowPosY = scroll.value*moveSize - 10;
		transform.FindChild("Scroll").localPosition = new Vector3(0.0f, nowPosY, 0.0f);
		
		// Wheel等、クリップ位置を移動してくれない処理に対するフォローアップ
		transform.FindChild("Scroll").GetComponent<UIPanel>().clipOffset = new Vector2(0.0f, -transform.FindChild("Scroll").localPosition.y);
	}
}
}
