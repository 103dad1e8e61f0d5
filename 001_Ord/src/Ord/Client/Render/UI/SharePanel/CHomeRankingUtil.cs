/*
 * Finds a user's position in the nearby and previous top ID lists and returns both positions
 * through a callback.
 */
using System;

namespace Ord.Client.Render.UI.SharePanel
{
	public static class CHomeRankingUtil
	{
		/// <summary>
		/// ランキング情報から近傍ランキングと昨日の報酬ランキングでの順位を計算
		/// </summary>
		/// <param name="userID">ユーザーの一意な情報</param>
		/// <param name="aryCloseUserID">近傍ランキングで取得した情報からユーザーのUserID一覧</param>
		/// <param name="aryLastTopUserID">報酬ランキングで取得した情報からユーザーのUserID一覧</param>
		/// <param name="ret">(近傍ランキングでのランク, 報酬ランキングでのランク)</param>
		public static void GetRankingRank(int userID, 
			int[] aryCloseUserID, 
			int[] aryLastTopUserID, 
			Action<int, int> ret)
		{
			// -1 marks a missing list, which differs from GetRank's not-found result, the list
			// length.
			int closeRank = -1;
			int lastTopRank = -1;
			if (aryCloseUserID != null)
			{
				closeRank = GetRank(userID, aryCloseUserID);
			}

			if (aryLastTopUserID != null)
			{
				lastTopRank = GetRank(userID, aryLastTopUserID);
			}

			ret(closeRank, lastTopRank);
		}

		/// <summary>
		/// UserID配列から自分の位置を取る
		/// </summary>
		/// <param name="searchID">探すユーザーのUserID</param>
		/// <param name="aryID">UserIDの一覧</param>
		/// <returns>配列内の位置(0 - )、見つからなければ配列の長さ</returns>
		private static int GetRank(int searchID, int[] aryID)
		{
			// Counts the entries before the first match: searching for 9 in [5, 9, 12] gives 1,
			// and searching for 4 gives 3, the length.
			int rank = 0;
			for (int i = 0; i < aryID.Length; ++i)
			{
				if (aryID[i] == searchID) break;

				++rank;
			}
			return rank;
		}
	}
}
