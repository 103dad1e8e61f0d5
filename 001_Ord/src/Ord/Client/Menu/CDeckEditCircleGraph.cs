/*
 * Shows the deck's split between unit types 2, 3 and 4 as three radial fills stacked into one pie.
 * OnEnable zeroes the alpha and redraws, and Update fades the chart in, handles the static flags
 * and redraws when the deck count changes.
 */
using UnityEngine;


namespace Ord.Client.Menu
{
/// <summary>
/// グラフ表示制御
/// </summary>
public class CDeckEditCircleGraph : MonoBehaviour
{
	public static bool s_bGraphInit;
	public static bool s_bGraphSet;
	public UISprite[] m_tCircle;
	public UISprite m_spriteBG;
	public UILabel[] m_Label;
	private float m_Alpha;
	private float[] m_AlphaCircle;

	/// <summary>
	/// 前回のデッキの数
	/// </summary>
	private int DeckNumOld = 99;

	// Use this for initialization
	void Awake()
	{
	}

	void OnEnable () 
	{
		// The circles' starting alphas are captured once, before the first zeroing, and then cap
		// the fade, so a circle authored at 0.6 stops at 0.6.
		if( m_AlphaCircle == null )
		{
			m_AlphaCircle = new float[3];
			for(int i=0;i<3; ++i )
			{
				m_AlphaCircle[i] = m_tCircle[i].alpha;
			}
		}

		m_Alpha = 0.0f;
		foreach( var item in m_tCircle )
		{
			item.alpha = m_Alpha;
		}
		m_spriteBG.alpha = m_Alpha;
		foreach( var item in m_Label )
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
			for( int i=0;i<3; ++i )
			{
				if( m_Alpha > m_AlphaCircle[i] )
					m_tCircle[i].alpha = m_AlphaCircle[i];
				else
					m_tCircle[i].alpha = m_Alpha;
			}
			m_spriteBG.alpha = m_Alpha;
			foreach( var item in m_Label )
			{
				item.alpha = m_Alpha;
			}
		}


		/// デッキに数が違っていたら更新
		if( DeckNumOld != CDeckEditDragDropItem.s_dtInDeck.Count )
		{
			UpdateGraph();
		}

		DeckNumOld = CDeckEditDragDropItem.s_dtInDeck.Count;
}
	void UpdateGraph()
	{
		float DeckNum = CDeckEditDragDropItem.s_dtInDeck.Count;

		/// 設置カードがゼロになるタイミングがあるので
		if( DeckNum == 0f )
		{
			// With float division, 0/0 would give NaN fills, so an empty deck clears the chart and
			// returns.
			m_tCircle[2].fillAmount = 0f;
			m_tCircle[1].fillAmount = 0f;
			m_tCircle[0].fillAmount = 0f;
			return;
		}

		float PhysicalNum = 0;
		float CharacterNum = 0;
		float UselessNum = 0;
		foreach( var Dragdtop in CDeckEditDragDropItem.s_dtInDeck.Values)
		{
			switch(Dragdtop.m_UnitStatus.m_UnitData.masterdata.Type )
			{
			case 2:
				PhysicalNum += 1;
				break;
			case 3:
				CharacterNum += 1;
				break;
			case 4:
				UselessNum += 1;
				break;
			}
		}

		// The whole deck is the denominator, so other types leave a gap: 10 units with 4, 3 and 2
		// of types 2, 3 and 4 give fills of 0.4, 0.3 and 0.2.
		m_tCircle[2].fillAmount = (float)UselessNum / (float)DeckNum;	/// 無属性
		m_tCircle[1].fillAmount = (float)CharacterNum / (float)DeckNum;	/// 乱属性
		m_tCircle[0].fillAmount = (float)PhysicalNum / (float)DeckNum;	/// 物理属性


		/// 属性ごとの％切り替え
		float RadAuto = m_tCircle[0].fillAmount * -360;
		// In that example circle 0 turns by -144 degrees and circle 1 by -(0.4+0.3)*360 = -252
		// degrees, while circle 2 keeps its rotation.
		m_tCircle[0].transform.localRotation = Quaternion.Euler(0,0,RadAuto);
		RadAuto += m_tCircle[1].fillAmount * -360;
		m_tCircle[1].transform.localRotation = Quaternion.Euler(0,0,RadAuto);

	}

}
}
