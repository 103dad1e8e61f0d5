using UnityEngine;
using Ord.Common.Enum;

namespace Ord.Client.Render.Effect
{
public class CBattlePointObject : MonoBehaviour
{
	private UISprite	m_spIcon				= null;
	private UILabel		m_lPoint				= null;

	private void Awake()
	{
		// Expects children named Anime/Icon and Anime/PointLabel; a missing child throws here.
		m_spIcon = gameObject.transform.FindChild("Anime/Icon").GetComponent< UISprite >();
		m_lPoint = gameObject.transform.FindChild("Anime/PointLabel").GetComponent< UILabel >();
	}

	// Use this for initialization
	private void Start()
	{	
	}
	
	// Update is called once per frame
	private void Update()
	{
	}

	/// <summary>
	/// バトルポイントのセット
	/// 上がった分だけのバトルポイントを数字としてセットするよ。
	/// </summary>
	public void SetBattlePoint( int point )
	{
		// Always shows a leading plus sign; a point of -5 would read "+-5".
		m_lPoint.text = "+" + point.ToString();
	}

	/// <summary>
	/// ポイントアイコンのセット
	/// このオブジェクトが生成された際のカテゴリを渡してね。
	/// </summary>
	public void SetPointIcon( eBATTLEPOINT_CATEGORY icon )
	{
		// Allows an icon to be set before Awake has run, such as straight after instantiation
		// while inactive.
		if( m_spIcon == null ) {
			Awake();
		}
		m_spIcon.spriteName = CRenderDef.GetBPCategory2SpriteName( icon );
	}
}
}
