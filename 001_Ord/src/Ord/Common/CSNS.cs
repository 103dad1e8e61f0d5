/*
 * A lazily created singleton that passes a battle's result rank and points to the Twitter and LINE
 * share targets, and hides the SNS UI. The Twitter post and the SNS UI are skipped while their
 * instances are null; CLine.Instance is called without a check.
 */
using Ord.Client.Render.UI.SharePanel;

namespace Ord.Common
{
	/// <summary>
	/// SNS共有(Twitter・LINE)のまとめ
	/// </summary>
	public class CSNS
	{
		private static CSNS s_instance;

		public static CSNS Instance
		{
			get
			{
				if( s_instance == null )
				{
					s_instance = new CSNS();
				}
				return s_instance;
			}
		}

		/// <summary>
		/// バトル結果を各SNSの共有ボタンに渡す
		/// </summary>
		public void OnBattleResult( int iResultRank, int iBattlePoint )
		{
			if( CTwitterPost.Instance != null )
			{
				CTwitterPost.Instance.OnBattleResult( iResultRank, iBattlePoint );
			}
			CLine.Instance.OnBattleResult( iResultRank, iBattlePoint );
		}

		/// <summary>
		/// SNSのアイコン・ウィンドウを隠す
		/// </summary>
		public void Hide()
		{
			if( CUISNS.Instance != null )
			{
				CUISNS.Instance.Hide();
			}
		}
	}
}
