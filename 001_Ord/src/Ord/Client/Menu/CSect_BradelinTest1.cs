/*
 * A menu section registered under its name by the attributes. Binding adds a CBradelinTest1
 * component to the menu manager's object, and separating destroys it. OnClickSave writes a newly
 * constructed CReplayData to a fixed file path through CLocalSave, OnClickLoad reads that path
 * back, and each reports success or failure to the console.
 */
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
	/// <summary>
	/// メニュー画面セッション
	/// </summary>
	[OrdStartUpResist( "CSect_BradelinTest1", 4900 )]
	[OrdMenuResist( "CSect_BradelinTest1" )]
	public class CSect_BradelinTest1 : CSect_Base
	{
		private Client.Bradelin.CBradelinTest1 m_cTest1;
		string m_sFileName = "Replay/replay_20141105_134017.dat";
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CSect_BradelinTest1() : base()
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
			return CTrs.T( "BradelinTest1" );
		}

		/// <summary>
		/// バインド時
		/// </summary>
		public override void OnBind()
		{
			base.OnBind();

			m_cTest1	= CMenuMan.Instance.gameObject.AddComponent< Client.Bradelin.CBradelinTest1 >();
		}

		/// <summary>
		/// 開放時
		/// </summary>
		public override void OnSeparate()
		{
			// A Unity object tests false once destroyed or when null, so a repeated OnSeparate
			// does not destroy anything twice.
			if ( m_cTest1 )
			{
				Object.Destroy( m_cTest1 );
				m_cTest1	= null;
			}

			base.OnSeparate();
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			base.Update();
			

		}

		public void OnClickSave()
		{
			// Saves a freshly constructed replay object, not data gathered from play.
			Client.Network.CReplayData cRD = new Ord.Client.Network.CReplayData();
			if ( CLocalSave.Save( m_sFileName, cRD ) )
			{
				ConsoleInput.AddText( "Save ok!" );
			}
			else
			{
				ConsoleInput.AddText( "Save failed.." );
			}
			
		}
		public void OnClickLoad()
		{
			Client.Network.CReplayData cRD;
			// Only success or failure is reported; the loaded data is not inspected.
			if ( CLocalSave.Load( m_sFileName, out cRD ) )
			{
				ConsoleInput.AddText( string.Format( "Load ok!") );
			}
			else
			{
				ConsoleInput.AddText( "Load failed.." );
			}
			
		}
	}

}
