/*
 * Cycles one sprite through the status icons reported each frame. Callers add icons during the
 * frame with AddStatusIcon. The first icon added to an inactive object activates it and starts the
 * alpha tween, and each finished tween advances to the next listed icon. LateUpdate clears the
 * list every frame and hides the object once a frame passes with nothing added, so callers must
 * re-add active statuses every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Ord.Common.Enum;

namespace Ord.Client.Render.UI
{
/// <summary>
/// モデル上部状態表示コンポーネントアイテム用コンポーネント
/// </summary>
public class CAbnormalStatusIcon :  MonoBehaviour
{
    private UISprite						m_StatusIconSprite;
	/// <summary>
	/// Index of the icon being shown, wrapped to zero once it reaches the list length.
	/// </summary>
	private int								m_StatusIconCount;
	private List<eCONDITION_ICON>			m_StatusIconList = new List<eCONDITION_ICON>();
    private TweenAlpha                      m_twAlpha;

	private void Awake()
	{
        m_StatusIconSprite = gameObject.GetComponent< UISprite >();
        m_twAlpha = gameObject.GetComponent< TweenAlpha >();
	}

	// Use this for initialization
	private void Start()
	{	
	}

	/// <summary>
	/// Update is called once per frame
	/// UIセンターコンポーネントのUpdate実行後に呼ばれる
	/// </summary>
	private void LateUpdate()
	{
		if( m_StatusIconList.Count <= 0 ) {
			gameObject.SetActive( false );
		}
		if( m_StatusIconList.Count > 0 ) {
			m_StatusIconList.Clear();
		}
	}

	/// <summary>
	/// アイコン追加用メソッド
	/// </summary>
	public void AddStatusIcon( eCONDITION_ICON icon )
	{		
		// Duplicates within a frame are ignored.
		foreach( var it in m_StatusIconList ) {
			if( icon == it ) {
				return;
			}
		}
		m_StatusIconList.Add( icon );
		if( !gameObject.activeInHierarchy ) {
			//非アクティブの時に来たら即座にアクティベートしてTweenを走らせる。
            string name=ConvIconEnumToIconName( icon );
            // An icon with no sprite name is still listed but does not activate the object.
            if (name == string.Empty) return;
            if (m_StatusIconSprite == null)
            {
                m_StatusIconSprite = gameObject.GetComponent< UISprite >();
            }
            m_StatusIconSprite.spriteName = name;
			gameObject.SetActive( true );
            m_twAlpha.ResetToBeginning();
            m_twAlpha.PlayForward();
		}
	}

	/// <summary>
	/// 状態異常Enumから状態異常のアイコン名の文字列へ変換するメソッド
	/// </summary>
	private string ConvIconEnumToIconName( eCONDITION_ICON icon )
	{
        return CRenderDef.ConvIconEnum2IconName(icon);
	}

	/// <summary>
	/// アルファ値のTweenが終了したら呼ばれるメソッド
	/// TweenのFinishedイベントによって呼ばれるぞ。
	/// </summary>
	public void FinishedStatusIconAlpha()
	{
		if( m_StatusIconList.Count <= 0 ) {
			return;
		}
		// For example, with two listed icons, index 1 advances to 2 and wraps back to 0.
		m_StatusIconCount++;
		if( m_StatusIconCount >= m_StatusIconList.Count ) {
			m_StatusIconCount = 0;
		}
		m_StatusIconSprite.spriteName = ConvIconEnumToIconName( m_StatusIconList[m_StatusIconCount] );				
        m_twAlpha.ResetToBeginning();
        m_twAlpha.PlayForward();
	}

}
}
