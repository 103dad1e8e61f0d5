/*
 * Mirrors the shared tower data onto seven child icons named Tower_00 to Tower_06 and lays the
 * visible ones out in a row centered on x = 0. Each frame, the information component marks each
 * icon as in use or not and hands it the owning party. Each icon then swaps its background sprite
 * in its own Update, and only when the party changed. Init resets the in-use count and returns
 * every icon to hidden with an unknown party. The row is laid out again only when the number of
 * icons in use changes.
 */
using UnityEngine;
using Ord.Client.Render.Data;
using Ord.Client.Render.Data.RenderClass;

namespace Ord.Client.Render.UI
{
//土台管理
//1フレームに全ての情報がセットされているのでその処理となります
//現状　納得いくアイコンがないので、基本同じデザインのアイコンを色で分けています
public class CUITowerInformation : MonoBehaviour{

	CUITowerStatus[] m_TowerStatus;

	int		m_UseTowerNum=0;
	public int					m_IconSize		= 20;						//サイズ取得、現状UIEditor上で設定
	public int					m_IconSpan		= 10;						//隙間取得、現状UIEditor上で設定


	#region　Unity関数

	void Awake ()
	{
		m_TowerStatus		= new CUITowerStatus[7];

		for( int ii=0 ; ii < m_TowerStatus.Length ; ++ii )
		{
			m_TowerStatus[ii]	= transform.FindChild( string.Format("Tower_{0:D2}", ii)).GetComponent<CUITowerStatus>();
		}
	}

	// Use this for initialization
	void Start () {
	}

	public void Init()
	{
		m_UseTowerNum		=0;
		foreach( CUITowerStatus item in m_TowerStatus )
		{
			item.Init();
		}
	}
	
	void Update () {
		UpdateTowerInformation();
    }

	#endregion


	//塔のUIを管理
	void UpdateTowerInformation()
	{
		//数カウント
		int	useNum=0;
		foreach( CTowerData item in CRenderData.TowerData.Values )
		{
			// Tower numbers of 7 or more have no icon and are skipped.
			if( item.m_No >= 7 ){ continue; }

			if( item.m_eBelongParty != eBELONGPARTY.UNKNOWN )
			{
				useNum++;
				m_TowerStatus[item.m_No].m_BelongPartyNext = item.m_eBelongParty;
				m_TowerStatus[item.m_No].isUse = true;
				m_TowerStatus[item.m_No].m_No = item.m_No;
			}else{
				m_TowerStatus[item.m_No].isUse = false;
			}
		}
		
		//必要かの処理追加
		if( m_UseTowerNum != useNum )
		{
			//配置取得
			m_UseTowerNum	= useNum;
			// Worked example with 3 towers, size 20 and span 10: the loop gives 90, minus one span
			// gives 70, and half of that is 35. The first x is -35 + 10 = -25, so the icons sit at
			// -25, 5 and 35. m_IconSize/2 is integer division, so an odd size rounds down.
			float cacheTargetPos=0;
			for( int ii=0;ii < useNum ; ii++ )
			{
				cacheTargetPos	+= m_IconSize + m_IconSpan;
			}

			cacheTargetPos	-= m_IconSpan;
			float cacheMani=cacheTargetPos/2;
			cacheTargetPos	= 0-cacheMani+m_IconSize/2;

			//配置変更
			Vector3	cacheLocal=Vector3.zero;
			// Icons are placed in array order, so the row follows tower number rather than the
			// order of the dictionary.
			foreach( CUITowerStatus item in m_TowerStatus )
			{
				if( item.isUse )
				{
					cacheLocal.x	= cacheTargetPos;
					item.transform.localPosition = cacheLocal;
					cacheTargetPos += m_IconSize + m_IconSpan;
				}
			}
		}
	}
}

//土台管理
//・地下クエストで使われる進行が現在所属しているタワー表示UI　
public class CUITowerStatus : MonoBehaviour
{
	//タワー番号
	public int			m_No=0;
	private bool		m_isUse=false;
	public bool			isUse{
		get{ return m_isUse;}
		set{
			// The setter activates or deactivates the whole icon object. A hidden icon's Update,
			// and with it SetTowerBG, stops running until the icon is shown again.
			gameObject.SetActive(value);
			m_isUse=value;
		}
	}

	public UISprite	m_BGSprite;
	private eBELONGPARTY m_BelongParty;
	public eBELONGPARTY m_BelongPartyNext;

	public string m_FriendColorName="Tower_get_baseB";
	public string m_EnemyColorName="Tower_get_baseR";
	public string m_WhiteColorName="Tower_get_baseG";

	#region　Unity関数

	void Awake ()
	{
		m_BGSprite		= transform.FindChild( "Tower_BG").GetComponent<UISprite>();
	}
	
	void Update () {
		SetTowerBG();
    }

	#endregion


	#region　スプライトの管理
	public void Init()
	{
		// The icon starts hidden and unused until tower data marks it in use.
		isUse=false;
		// Both parties are set to UNKNOWN, so SetTowerBG changes nothing until the tower data
		// supplies a different party.
		m_BGSprite.spriteName = m_WhiteColorName;
		m_BelongParty = eBELONGPARTY.UNKNOWN;
		m_BelongPartyNext = eBELONGPARTY.UNKNOWN;
	}

	public void SetTowerBG()
	{
		//いつものifよりswitchにします。
		if( m_BelongParty != m_BelongPartyNext ){
			// The sprite is assigned only when the party differs from the last one applied, so an
			// unchanged party costs nothing per frame.
			m_BelongParty = m_BelongPartyNext;
			switch( m_BelongParty ){
			// PLAYER and FRIEND share the friend sprite. NONE, UNKNOWN and any other value fall
			// through to the white sprite name.
			case eBELONGPARTY.PLAYER:
			case eBELONGPARTY.FRIEND:
				m_BGSprite.spriteName = m_FriendColorName;
	 			break;

			case eBELONGPARTY.ENEMY:
				m_BGSprite.spriteName = m_EnemyColorName;
	 			break;

			case eBELONGPARTY.NONE:
			case eBELONGPARTY.UNKNOWN:
			default:
				m_BGSprite.spriteName = m_WhiteColorName;
				break;
			}
		}
	}
	#endregion
}

}

/*
 * EOF
 */
