/*
 * Turns a quest clear into reward IDs, using the quest reward master. SetMasterData splits rows
 * into single-quest conditions keyed by quest ID and multi-quest groups with a parallel reward
 * list. IsAchieve then pays a quest's single reward plus every group that the quest completes.
 * SetMasterData must run first.
 */
using System.Collections.Generic;

namespace Ord.Common.Rule
{
	public class rdRewardQuest
	{
		/// <summary>
		/// Maps a quest ID to the reward for rows whose only condition is Unlock_condition1.
		/// </summary>
		Dictionary<int, int> dicRqSingle = new Dictionary<int, int>();
		List<List<int>> lstRqMulti = new List<List<int>>();
		List<int> lstRqMultiReward = new List<int>(); // lstRqMulti内における報酬になる場合はkeyが必ずあることを使う。

		/// <summary>
		/// Returns clear_quest_id and fills lstReward only on a first clear; an already cleared
		/// quest gives -1 and an empty list. The method does not add the quest to dicClearQuest, so
		/// the caller must record it.
		/// </summary>
		public int IsAchieve(int clear_quest_id, ref Dictionary<int, int> dicClearQuest, out List<int> lstReward) {

			int changed_quest_id = -1; // defalt:-1(変化なし)
			lstReward = new List<int>(); //defalt

			if( !dicClearQuest.ContainsKey( clear_quest_id) ) {
				//未クリアだった時のみ

				// クエストIDを更新
				changed_quest_id = clear_quest_id;

				// 単体条件
				int ret = -1;
				if (dicRqSingle.TryGetValue(clear_quest_id, out ret)) {
					lstReward.Add( ret);
				}

				// 複合条件
				for (int i = 0; i < lstRqMulti.Count; i++) {
					bool isAchieve = true; // 全ての条件が一致していたらtrue
					bool isHit = false;
					// Every other quest in the group must already be in dicClearQuest, and the
					// first missing one ends the check.
					for (int j = 0; j < lstRqMulti[i].Count; j++) {
						if ( lstRqMulti[i][j] == clear_quest_id) {
							isHit = true;
						} else if (!dicClearQuest.ContainsKey(lstRqMulti[i][j])) {
							isAchieve = false;
							break;
						}
					}
					if( isAchieve ) {
						// Requiring the just-cleared quest to be in the group keeps groups
						// completed earlier from paying out again. For example, group [1, 2, 3]
						// with 1 and 2 cleared pays when 3 clears, but not when an unrelated quest
						// 4 clears.
						if( isHit ) {
							lstReward.Add( lstRqMultiReward[i] );
						}
					}
				}
			}

			return changed_quest_id;
		}

		public void SetMasterData() {
			dicRqSingle.Clear();
			lstRqMulti.Clear();
			lstRqMultiReward.Clear();

			foreach( var it in MQuestRewardMaster.Instance ) {

				// 単体条件の判定
				bool isSingle = ( it.Unlock_condition2 == 0 &&
								  it.Unlock_condition3 == 0 &&
								  it.Unlock_condition4 == 0 &&
								  it.Unlock_condition5 == 0 );
				if( isSingle ) {
					// Dictionary.Add throws if two single-condition rows share Unlock_condition1.
					dicRqSingle.Add( (int)it.Unlock_condition1, it.Rewarda);
				} else {
					// 複合条件
					List<int> lstCondition = new List<int>();
					// Zero conditions are skipped, so each group lists only its nonzero quest IDs.
					if (it.Unlock_condition1 != 0) lstCondition.Add( (int)it.Unlock_condition1);
					if (it.Unlock_condition2 != 0) lstCondition.Add( (int)it.Unlock_condition2);
					if (it.Unlock_condition3 != 0) lstCondition.Add( (int)it.Unlock_condition3);
					if (it.Unlock_condition4 != 0) lstCondition.Add( (int)it.Unlock_condition4);
					if (it.Unlock_condition5 != 0) lstCondition.Add( (int)it.Unlock_condition5);
					lstRqMulti.Add( lstCondition);
					lstRqMultiReward.Add(it.Rewarda);
				}

			}
		}
	}
}
