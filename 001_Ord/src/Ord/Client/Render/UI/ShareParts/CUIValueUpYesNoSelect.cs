/*
 * Confirmation window that adds a title and a before and after number to the base yes/no window.
 * Awake resolves three labels by fixed child paths after the base setup runs. Each Open overload
 * opens the base window with the body text, callback and button texts first, then fills the title
 * and the two values.
 */
using System;
using UnityEngine;

namespace Ord.Client.Render.UI.ShareParts
{
	/// <summary>
	/// 数値変動前と後を返すOKNGのパーツ
	/// </summary>
	public class CUIValueUpYesNoSelect : CUIYesNoSelect
	{
	    private UILabel m_TitleLabel;
	    private UILabel m_BeforeLabel;
	    private UILabel m_AfterLabel;

		#region Unity Lifecycle

		// Awake
		// 必要なコンポーネントの状態を初期化し、各内部参照を解決します.
		private void Awake()
		{
			// Runs the base setup before looking up the labels, so both the base window and these
			// labels are ready after Awake.
			base.Awake();
            m_TitleLabel = transform.FindChild("Labels/Title").GetComponent<UILabel>();
            m_BeforeLabel= transform.FindChild("Labels/Before").GetComponent<UILabel>();
            m_AfterLabel = transform.FindChild("Labels/After").GetComponent<UILabel>();
		}

		// Update
		private void Update()
		{
			base.Update();
		}
		#endregion

        /// <summary>
        /// 値を表示してOKだけのウインドウを表示します
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="text">本文</param>
        /// <param name="before">変動前の数値</param>
        /// <param name="after">変動後の数値</param>
        /// <param name="callback">押したボタンをbollで返します</param>
        /// <param name="okText">OKボタンのテキスト</param>
        public void OpenOk(string title, string text, int before,int after, Action<bool> callback = null, string okText = "")
        {
            // The base window is opened first, and the labels are written afterwards; title must
            // not be null because ToString is called on it.
            OpenOk(text, callback, okText);
            m_TitleLabel.text = title.ToString();
            // Integers are shown as plain text, for example before 10 and after 15 show "10" and
            // "15".
            m_BeforeLabel.text = before.ToString();
            m_AfterLabel.text = after.ToString();
        }

        /// <summary>
        /// 値を表示してYes/Noのウインドウを表示します
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="text">本文</param>
        /// <param name="before">変動前の数値</param>
        /// <param name="after">変動後の数値</param>
        /// <param name="callback">押したボタンをbollで返します</param>
        /// <param name="okText">OKボタンのテキスト</param>
        /// <param name="ngText">Noボタンのテキスト</param>
        public void OpenYesNo(string title, string text, int before, int after, Action<bool> callback = null, string okText = "", string ngText = "")
        {
            // Same order as OpenOk, with both button texts passed on to the base window.
            OpenYesNo(text, callback, okText, ngText);
            m_TitleLabel.text = title.ToString();
            m_BeforeLabel.text = before.ToString();
            m_AfterLabel.text = after.ToString();
        }

	}
}
