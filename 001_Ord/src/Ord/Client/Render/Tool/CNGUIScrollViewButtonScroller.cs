/*
 * Scrolls a target NGUI UIScrollView by a fixed amount when this object receives OnClick. The sign
 * and size of ScrollValue are passed unchanged to UIScrollView.Scroll.
 */
using UnityEngine;

namespace Ord.Client.Render.Tool
{
    public class CNGUIScrollViewButtonScroller : MonoBehaviour
    {
        ///------------------------------------------
        /// Scroll先のUIScrollView情報
        ///------------------------------------------
        public UIScrollView TargetScrollView;

        ///------------------------------------------
        /// スクロールする値
        ///------------------------------------------
        public float ScrollValue;

        ///------------------------------------------
        /// ボタンを押された時の処理
        ///------------------------------------------
        public void OnClick()
        {
            // TargetScrollView must be assigned in the inspector. Positive and negative
            // ScrollValue scroll in opposite directions.
            TargetScrollView.Scroll(ScrollValue);
        }
    }
}
