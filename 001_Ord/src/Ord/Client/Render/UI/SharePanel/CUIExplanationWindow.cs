/*
 * Shows a shared popup with a title and explanation text at a chosen vertical offset, and hides it
 * again. Callers reach one window through the static accessor, which is filled either by Awake or
 * by a lookup in the menu manager's shared parts panel.
 */
using UnityEngine;
using Ord.Client.Menu;

/// <summary>
/// 説明ウィンドウですな。
/// </summary>
namespace Ord.Client.Render.UI.SharePanel {
    public class CUIExplanationWindow : MonoBehaviour {
        private static CUIExplanationWindow s_instance = null;
        public static CUIExplanationWindow Instance {
            get {
                // Until Awake has stored an instance, the component is fetched from the menu
                // manager by its panel path.
                if( s_instance == null ) {
                    s_instance = CMenuMan.Instance.GetGUIParts( "SharePartsPanel/ExplanationWindow" ).GetComponent<CUIExplanationWindow>();
                }
                return s_instance;
            }
        }
        private Transform m_tExplanation;

        private UILabel m_ExplanationLabel;
        private UILabel m_TitleLabel;

        private void Awake() {
            // Awake overwrites the cache, so the last window to wake is the one Instance returns.
            s_instance = this;
            m_tExplanation = transform.FindChild( "UI_ExplanationWindow" );

            m_ExplanationLabel = m_tExplanation.FindChild( "Frame/Explanation" ).GetComponent<UILabel>();
            m_TitleLabel = m_tExplanation.FindChild( "Frame/Title" ).GetComponent<UILabel>();
        }
        
        /// <summary>
        /// 開くお
        /// </summary>
        public void Open( string explain, string title = "", int yPos = 0 ) {
            // Activating first means Awake has cached the labels on a first open before they are
            // written.
            gameObject.SetActive( true );
            m_ExplanationLabel.text = explain;
            m_TitleLabel.text = title;
            // x and z are reset to zero, so yPos 120 places the inner window at (0, 120, 0) under
            // its parent.
            m_tExplanation.localPosition = new Vector3( 0, yPos, 0 );
        }

        /// <summary>
        /// 閉じるお
        /// </summary>
        public void Close() {
            // Text and position stay until the next Open overwrites them.
            gameObject.SetActive( false );
        }
    }
}
