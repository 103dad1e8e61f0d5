/*
 * A menu section that sets a counter to 1000 on bind. Each update writes "BradelinTest2 n" to the
 * menu information text and then increments n, so the first update shows 1000.
 */
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
	/// <summary>
	/// メニュー画面セッション
	/// </summary>
	[OrdMenuResist( "CSect_BradelinTest2" )]
	[OrdStartUpResist( "CSect_BradelinTest2",4900)]
	public class CSect_BradelinTest2 : CSect_Base
	{


		int m_iCount;
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CSect_BradelinTest2() : base()
		{
		}

		/// <summary>
		/// バインド時
		/// </summary>
		public override void OnBind()
		{
			base.OnBind();
			
			m_iCount = 1000;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			CMenuMan.Instance.InformationText = string.Format( "BradelinTest2 {0} ", m_iCount++ );
		}
	}

}
