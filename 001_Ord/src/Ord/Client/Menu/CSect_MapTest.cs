/*
 * A menu section that advances one phase per Update. It waits for BootSection to succeed, requests
 * a reload of the current map, waits until loading ends, sets the battlefield camera and map root,
 * and then idles. Each phase advances once, so the reload is requested once per bind, and OnBind
 * resets the phase so rebinding runs the sequence again.
 */
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
	/// <summary>
	/// マップテストシーン
	/// </summary>
	[OrdStartUpResist( "CSect_MapTest", 5999 )]
	[OrdMenuResist( "CSect_MapTest" )]
	public class CSect_MapTest : CSect_Base
	{
		private int m_iPhase = 0;
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CSect_MapTest() : base()
		{
		}

		/// <summary>
		/// GUIテーブル
		/// </summary>
		protected override void GUITable()
		{
			m_pData = null;
		}
		/// <summary>
		/// キャプション
		/// </summary>
		public override string Caption()
		{
			return CTrs.T( "BradelinTest1" );// たいとる表示
		}

		/// <summary>
		/// バインド時
		/// </summary>
		public override void OnBind()
		{
			base.OnBind();
			
			m_iPhase = 0;
		}

		/// <summary>
		/// 開放時
		/// </summary>
		public override void OnSeparate()
		{
			base.OnSeparate();
		}

		
		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			base.Update();
			
			switch( m_iPhase )
			{
			// セクション起動
			case 0:
				// Stays in phase 0, calling BootSection every update, until it returns true.
				if( CMenuMan.BootSection() ) m_iPhase++;
				break;
			
			// マップとUIの読み込み
			case 1:
				CMenuMan.Instance.ReloadMap( CSceneMerger.Instance.CurrentMapID, 0.3f, true );
				m_iPhase++;
				break;
				
			
			// 読み込み終了を待つ
			case 2:
				// The camera and map root are set only after loading reports finished, never
				// during the load.
				if( !CMenuMan.Instance.IsLoadingMap() )
				{
					CMenuMan.Instance.Set3DCamera( CMenuMan.eCAMERATYPE.BATTLEFIELD );
					CMenuMan.Instance.SetMapRoot( true );
					m_iPhase++;
				}
				break;
			
			// 待機
			case 3:
				
				break;
				
			}
		}

	}



}
