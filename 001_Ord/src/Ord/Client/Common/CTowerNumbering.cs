/*
 * MonoBehaviour that keeps an integer m_No on its GameObject, set through SetNumber or the
 * Inspector.
 */
using UnityEngine;

namespace Ord.Client.Common
{
	/// <summary>
	/// Spitファイルのための設定スクリプト。
	/// これをつけてるオブジェクトに対して設定します。
	/// </summary>

	public class CTowerNumbering : MonoBehaviour
	{

		public int m_No;

		void Start()
		{
		}
		void Update()
		{
		}

		public void SetNumber( int no )
		{
			m_No = no;
		}
	}
}
