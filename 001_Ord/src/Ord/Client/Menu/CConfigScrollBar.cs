/*
 * Copies the UIScrollBar value into the fill amount of the UISprite on the same GameObject every
 * frame, so the sprite fills in step with the scroll position; both components are fetched from
 * this object once, in Awake.
 */
using UnityEngine;
namespace Ord.Client.Menu
{
  /// <summary>
  /// スクロールバー表示制御
  /// </summary>
  public class CConfigScrollBar : MonoBehaviour
  {
    private UIScrollBar m_ScrollBar;
    private UISprite m_spScroll;
    //*********************************************************************
    // Unity からコールされる関数
    //*********************************************************************
    private void Awake()
    {
      m_ScrollBar = this.GetComponent<UIScrollBar>();
      m_spScroll = this.GetComponent<UISprite>();

    }
    
    
    // 毎フレーム更新
    private void Update()
    {
      m_spScroll.fillAmount = m_ScrollBar.value;
    }
  }
}
