/*
 * Resizes the UISprite on this object every frame to follow a target UILabel, in the editor as
 * well. One of three sizings is chosen: a fixed width per character, the label's printed text
 * size, or the label widget's own size. Each adds the adjust margins.
 */
using UnityEngine;

namespace Ord.Client.Render.Tool
{
	/// <summary>
	/// NGUILabelの表示文字数に応じて背景(UISprite)のサイズを変更するクラス
    /// 文字数によって相対的にサイズが変更される形である為、
    /// 文字数による文字の折り返しには対応していません
	/// </summary>
    [ExecuteInEditMode]
	public class CNGUILabelBackGroundResizer : MonoBehaviour
	{

        private UISprite m_BGSprite;
        public UILabel m_TargetLabel;
        public int m_BGAdjustWidth;
        public int m_BGAdjustHeight;
        public bool m_AdjustString;
        public bool m_IsAdjustPrintedSize;
        public int m_StringSpan;

        void Awake()
        {
            m_BGSprite = GetComponent<UISprite>();
        }

        void Update ()
		{
            if(m_TargetLabel != null)
            {
                // m_AdjustString takes priority over m_IsAdjustPrintedSize when both are set.
                if(m_AdjustString)
                {
                    // Only the width changes; the height stays as it is. For example, span 20 with
                    // 5 characters and adjust 30 gives a width of 130.
                    m_BGSprite.SetDimensions(m_StringSpan*m_TargetLabel.text.Length+m_BGAdjustWidth,m_BGSprite.height);
                }
                else if(m_IsAdjustPrintedSize)
                {
                    // printedSize is the size of the rendered text, so the background follows the
                    // text even when the label widget is larger.
                    m_BGSprite.SetDimensions((int)m_TargetLabel.printedSize.x+m_BGAdjustWidth, (int)m_TargetLabel.printedSize.y+m_BGAdjustHeight);
                }
                else
                {
                    m_BGSprite.SetDimensions(m_TargetLabel.width+m_BGAdjustWidth, m_TargetLabel.height+m_BGAdjustHeight);
                }
            }
		}
	}
}
