/*
 * Draws a ten-bar histogram of the deck's units by cost, read from
 * CDeckEditDragDropItem.s_dtInDeck. Awake finds the scrolling textures and sets the height per
 * unit. OnEnable hides the bars and labels and redraws. Update fades them in, redraws when a
 * static flag is raised or the deck count changes, and scrolls every bar texture each frame.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
/// <summary>
/// グラフ表示制御
/// </summary>
public class CDeckEditBarGraph : MonoBehaviour
{
	/// <summary>
	/// グラフ再描画
	/// </summary>
	public static bool s_bGraphInit;
	public static bool s_bGraphSet;
	/// <summary>
	/// 段棒
	/// </summary>
	public UISprite[] m_AryBarSprite;
	public UITexture[] m_AryBarScroll;
	/// <summary>
	/// 段のラベル
	/// </summary>
	public UILabel[] m_AryLabel;

	/// <summary>
	/// デッキの最大数
	/// </summary>
	public int m_MaxCount = 15;
	/// <summary>
	/// 最大の高さ
	/// </summary>
	public int 	m_MaxHeight = 150;
	/// <summary>
	/// 一つ足すと上昇する高さ
	/// </summary>
	private int m_AddHeight;
	/// <summary>
	/// 透明度
	/// </summary>
	private float m_Alpha;

	/// <summary>
	/// 前回のデッキの数
	/// </summary>
	private int DeckNumOld = 99;

	private int[] BarHeight;
	// Use this for initialization
	void Awake()
	{
		// Integer step per unit: with the defaults 150/15 gives 10, so three cost-2 units make the
		// second bar 30 high.
		m_AddHeight = m_MaxHeight/m_MaxCount;

		// Replaces any assigned array with the textures found under Bar/Cost_1 to Cost_10, one per
		// cost bucket.
		m_AryBarScroll = new UITexture[10];
		for( int i=0;i<10;++i)
		{
			string key = "Cost_"+(i+1);
			m_AryBarScroll[i] = transform.FindChild("Bar").FindChild(key).FindChild("Scroll_Graph").GetComponent<UITexture>();
		}

		BarHeight = new int[10];
	}

	void OnEnable () 
	{
		m_Alpha = 0.0f;
		foreach( var item in m_AryBarSprite )
		{
			item.alpha = m_Alpha;
		}
		foreach( var item in m_AryLabel )
		{
			item.alpha = m_Alpha;
		}

		UpdateGraph();
	}
	
	void Update () 
	{
		/// デッキが入れ替わったら表示の更新を合わせる
		if( s_bGraphInit )
		{
			// Both flags are static and raised from outside, and each is cleared after use so its
			// work runs once per request.
			OnEnable();
			s_bGraphInit = false;
		}

		/// 表示の更新(再生成)
		if( s_bGraphSet )
		{
			UpdateGraph();
			s_bGraphSet = false;
		}


		/// アルファ経過
		if( m_Alpha < 1.0f )
		{
			m_Alpha += 0.1f;
			foreach( var item in m_AryBarSprite )
			{
				item.alpha += m_Alpha;
			}
			foreach( var item in m_AryLabel )
			{
				item.alpha += m_Alpha;
			}

		}

		/// デッキに数が違っていたら更新
		if( DeckNumOld != CDeckEditDragDropItem.s_dtInDeck.Count )
		{
			// DeckNumOld starts at 99, so the first frame redraws unless the deck holds exactly 99
			// entries.
			UpdateGraph();
		}

		DeckNumOld = CDeckEditDragDropItem.s_dtInDeck.Count;




		/// Scroll
		{
			for( int i= 0; i<10;++i )
			{
				Rect work = m_AryBarScroll[i].uvRect;
				// Shifts the texture by 0.005 each frame, which gives the bars a moving fill.
				work.y -= 0.005f;
				if( work.y >= 1.0f )
					work.y = 0.0f;

				m_AryBarScroll[i].uvRect = work;
			}
		}
	}

	void UpdateGraph()
	{
		/// バーの高さ初期化
		for( int i=0; i<10; ++i )
		{
			BarHeight[i] = 0;
		}

		int idx;
		/// コストごとに高さを割り出ししまう
		foreach( var uds in CDeckEditDragDropItem.s_dtInDeck.Values)
		{
			if( uds != null && uds.m_UnitStatus != null)
			{
				idx = uds.m_UnitStatus.m_Cost;
				// Costs above 10 all add to the last bar.
				if( idx > 10 )
					idx = 10;

				BarHeight[idx-1] += m_AddHeight; 			
			}
		}

		/// 決定したバーの値を反映させる
		int idx2;
		idx2 = 0;
		while(idx2 < 10)
		{
			// Heights are capped at m_MaxHeight, so 16 units of one cost give 160 but show as 150;
			// empty bars are switched off below.
			m_AryBarSprite[idx2].height = BarHeight[idx2];
			/// 高さはここで上限を止めておく
			if( m_AryBarSprite[idx2].height > m_MaxHeight )
				m_AryBarSprite[idx2].height = m_MaxHeight;

			m_AryBarScroll[idx2].height = m_AryBarSprite[idx2].height;

			Rect uv = m_AryBarScroll[idx2].uvRect;
			// The UV height follows the bar, so a bar 30 high uses 30/150 = 0.2 of the texture
			// instead of stretching it.
			uv.height = (float)BarHeight[idx2] / (float)m_MaxHeight;
			m_AryBarScroll[idx2].uvRect = uv;

			if( BarHeight[idx2] == 0 )
				m_AryBarSprite[idx2].gameObject.SetActive(false);
			else
				m_AryBarSprite[idx2].gameObject.SetActive(true);

			++idx2;
		}
	}
}
}
