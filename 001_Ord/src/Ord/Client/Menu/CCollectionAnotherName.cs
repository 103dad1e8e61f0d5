/*
 * Lets the player pick a title from the fetched list and applies it to the home town. GetUIParts
 * must run first: it resolves the child widgets and links the table back here. After that,
 * CreateTable asks the table to fetch and build the list. A tap on an icon reaches ChangeNowName,
 * which accepts only ids found in CCLConnect's NickNameData, updates the label and raises wait
 * flags. Update then waits until CCLConnect is no longer online, passes the id to
 * CHomeTown.SetAnotherName and unlocks further changes. OnConnectFailed drops all pending state
 * and returns to the home-town UI.
 */
namespace Ord.Client.Menu
{
using UnityEngine;

using Ord;
using Ord.Common;

using Ord.Client.Sound;
using Ord.Client.Render;
using Ord.Client.Render.UI;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render.UI.MenuParts;
using Ord.Component;
public class CCollectionAnotherName : MonoBehaviour {
	private Transform			m_tUIRoot;
	private CCollectionAnotherNameTable		m_cAnotherNameTable;
	
	private CLabelSprite		m_cGetNumLS;
	
	private UILabel			m_cNowNameLabel;
	
	public int					nowNameID;
	
	/// <summary>
	/// While true, ChangeNowName ignores every tap; it is set by an accepted change and cleared by
	/// Update or OnConnectFailed.
	/// </summary>
	public bool					m_bServerConnect;
	private bool				m_bWait_GetAnotherName;
	private bool				m_bWait_ServerAnotherName;
	
	public int					m_iWaitID;
	
	public bool					m_bChanged;
	
	// Use this for initialization
	void Start () {
		(m_tUIRoot.gameObject).SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		// Returns here every frame while CCLConnect is online. The flag set below is consumed in
		// the same frame, so m_bServerConnect is released right after SetAnotherName.
		if(m_bWait_ServerAnotherName == true)
		{
			if(CCLConnect.Instance.IsOnline == true)
			{
				return;
			}
			
			m_bWait_ServerAnotherName = false;
			
			// 称号が更新されたので反映させる
			CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown").GetComponent<CHomeTown>().SetAnotherName(m_iWaitID);
			m_bWait_GetAnotherName = true;
		}
		
		// 称号の更新が終わった
		if(m_bWait_GetAnotherName == true)
		{
			m_bWait_GetAnotherName = false;
			m_bServerConnect = false;
		}
	}
	
	//=============================================================
	//── サーバ接続に失敗した時の処理
	//=============================================================
	public void	OnConnectFailed()
	{
		m_bServerConnect = false;
		m_bWait_GetAnotherName = false;
		m_bWait_ServerAnotherName = false;
		m_bChanged = false;
		ClearTable();
		this.gameObject.SetActive(false);
		CMenuMan.Header.RootObj.SetActive(false);
		CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_Hometown_head").SetActive(true);
		CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").SetActive(true);
		CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown").GetComponent<CHomeTown>().DispHomeTownUI(true);
	}
	
	public void GetUIParts()
	{
		m_tUIRoot = this.transform.FindChild("UI_Hometown_SecondName");
		
		m_cGetNumLS	= m_tUIRoot.FindChild("GetNum").GetComponent<CLabelSprite>() as CLabelSprite;
		
		m_cNowNameLabel = m_tUIRoot.FindChild("NowName/Label").GetComponent<UILabel>() as UILabel;
		
		m_cAnotherNameTable = m_tUIRoot.FindChild("Table/ScrollView").GetComponent<CCollectionAnotherNameTable>();
		// The table needs this reference to report the count through SetGetNum and to hand it to
		// each icon it spawns.
		m_cAnotherNameTable.m_cCollectionAnotherName = this;
	}
	
	public void CreateTable()
	{
		m_cAnotherNameTable.CreateAnotherNameList();
		m_iWaitID = nowNameID;
	}
	
	public void ClearTable()
	{
		m_cAnotherNameTable.ClearList();
	}
	
	public void ChangeNowName(int id)
	{
		
		if(m_bServerConnect == true)
		{
			return;
		}
		
		// 今と同じ称号なら変える必要ありません
		if(id == m_iWaitID)
		{
			return;
		}
		
		// With NickNameData {3, 7}, id 7 is accepted, while id 5 is only logged and leaves every
		// flag unchanged.
		if(System.Array.IndexOf(CCLConnect.Instance.NickNameData, id) != -1)
		{
			// 354: Se_c_0002 ふたつな変更
			CSoundMan.Play("SE_c_0002");
			
			m_bServerConnect = true;
			m_bWait_ServerAnotherName = true;
			m_iWaitID = id;
			
			ViewNowName(TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, id));	// 称号名取得
			m_bChanged = true;
		}
		else
		{
			CLogMan.Log("不正なふたつなを設定しようとしました");
		}
			
	}
	
	public void ViewNowName(string text)
	{
		// UILabelを変更
		m_cNowNameLabel.text = text;
	}
	
	public void SetGetNum(int num)
	{
		m_cGetNumLS.SetText(num.ToString());
	}
	
	void OnEnable()
	{
	}
}
}
