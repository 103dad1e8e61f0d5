/*
 * Displays a capture gauge made of west and east fill bars, a scale taken from the capture range,
 * and a marker shown while the player is inside it. SetData stores new values only while the gauge
 * is rendered. Update pushes the stored values to the sprites at most once every three frames.
 * Turning rendering off deactivates the whole GameObject, which also stops Update.
 */
using UnityEngine;
using Ord.Common.Enum;

namespace Ord.Client.Render {
/// <summary>
/// ミッション:確保戦の確保ゲージコンポーネント（Gimmickキャプチャ用のゲージ
/// </summary>
public class CCaptureGimmickGuage : MonoBehaviour
{
	//西側の兵隊インディケーター
	private UISprite			m_WestGuageSprite;
	//東側の兵隊インディケーター
	private UISprite			m_EastGuageSprite;
	private Transform			m_tGuageRoot;
	private GameObject			m_goPlayerHolding;
	private float				m_WestValue;
	private float				m_EastValue;
	private Vector3				m_GuageScale = Vector3.one;
	private int					m_UpdateCount;
	private bool				m_isRender;

	void Awake ()
	{
		// Child paths are fixed; if any is missing, FindChild returns null and Awake throws.
		Transform tRoot = gameObject.transform.FindChild("CaptureRoot").transform;
		m_tGuageRoot = tRoot.FindChild("Guage").transform;
		m_WestGuageSprite = tRoot.FindChild("Guage/WestGuage").GetComponent<UISprite> ();
		m_EastGuageSprite = tRoot.FindChild("Guage/EastGuage").GetComponent<UISprite> ();
		m_goPlayerHolding = tRoot.FindChild("Guage/PlayerHolding").gameObject;
		// Starts hidden, which deactivates the object until isRender is set to true.
		isRender = false;
	}
	
	// Use this for initialization
	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( !m_isRender ) {
			return;
		}
		// The counter starts at 0, so the first rendered frame applies the values at once and
		// later frames wait for it to count down from 3.
		m_UpdateCount--;
		if( m_UpdateCount <= 0 ) { 
			//更新フレーム制限をかけている
			m_WestGuageSprite.fillAmount = m_WestValue;
			m_EastGuageSprite.fillAmount = m_EastValue;
			m_tGuageRoot.localScale = m_GuageScale;
			m_UpdateCount = 3;
		}
	}

	/// <summary>
	/// レンダーのオンオフ
	/// オンオフというよりActive管理
	/// </summary>
	public bool isRender {
		set {
			m_isRender = value;
			gameObject.SetActive( m_isRender );
		}
	}

	public void SetData (float westValue, float eastValue, float range, bool playerHold)
	{
		if( !m_isRender ) {
			return;
		}
		m_WestValue		= westValue;
		m_EastValue		= eastValue;
		// Only x and y follow the range; z keeps the 1 from the initial Vector3.one.
		m_GuageScale.x = m_GuageScale.y = range;
		//プレイヤーがインディケーター範囲内にいるか
		PlayerHolding = playerHold;
	}

	/// <summary>
	/// プレイヤーがインディケーター範囲内にいるのかい？
	/// フラグを見てるだけ
	/// </summary>
	private bool PlayerHolding {
		set {
			if( m_isRender ) {
				// Looks the marker up again if the cached reference is null.
				m_goPlayerHolding = m_goPlayerHolding ?? gameObject.transform.FindChild("CaptureRoot").FindChild("Guage/PlayerHolding").gameObject;
				m_goPlayerHolding.SetActive( value );
			}
		}
	}
}
}
