/*
 * Keeps the last-awakened instance as a static singleton. In Start, it finds the objects named
 * button1 and button2 and adds click handlers that call OnClickLoad1 and OnClickLoad2 on
 * CMergeTest.Instance. The handlers are bound by method-name strings, so renaming those methods
 * breaks the binding without a compile error. CMergeTest.Instance must already be set when Start
 * runs.
 */
using UnityEngine;


namespace Ord.Client.Bradelin
{
	/// <summary>
	/// 
	/// 暫定クラス。ロビー画面でルート要素の操作を受け付ける。
	/// 本当は画面の区切り分けがあるはず。
	/// しかしいまMapRootをルート要素にして作っているから，
	/// MapRootにスクリプトつけてボタン押したときの挙動を書き換えたほうが
	/// 効率いいかも
	/// 
	/// </summary>


	public class CRootUI : MonoBehaviour
	{
		static private	CRootUI	s_instance;
		static public	CRootUI	Instance { get { return s_instance; } }

		public void Awake()
		{
			s_instance = this;
		}
		
		// Use this for initialization
		public void Start()
		{

			// ボタンにスクリプト乗せ替えるのが難しいので，
			// 絶対参照やめる

			// ボタン
			GameObject obj = GameObject.Find( "button1") as GameObject;
			UIButton btn = obj.GetComponentInChildren<UIButton>();
			EventDelegate.Add( btn.onClick, new EventDelegate( CMergeTest.Instance, "OnClickLoad1" ) );
			
			// ボタン
			obj = GameObject.Find( "button2") as GameObject;
			btn = obj.GetComponentInChildren<UIButton>();
			EventDelegate.Add( btn.onClick, new EventDelegate( CMergeTest.Instance, "OnClickLoad2" ) );
		}	
	}
}
