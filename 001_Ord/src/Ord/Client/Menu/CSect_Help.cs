/*
 * Shows the game help screen with one back button that calls OnClickJumpPrev, under the translated
 * help caption.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
    /// <summary>
    /// ゲームに関するヘルプ画面
    /// </summary>
    [OrdMenuResist("CSect_Help")]
    public class CSect_Help : CSect_Base
    {
        /// <summary>
        /// GUI情報を初期化する
        /// </summary>
        protected override void GUITable()
        {
            m_pData = new CUIPartsData[]
            {
                new CUIPartsData(CTrs.T("戻る"), "SimpleButton", "OnClickJumpPrev"),
            };
        }

        /// <summary>
        /// セクションの名前を返す
        /// </summary>
        /// <returns>セクションのタイトル</returns>
        public override string Caption()
        {
            return CTrs.T("ヘルプ説明文");
        }
    }
}
