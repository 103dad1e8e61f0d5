/*
 * Tracks one state number for each mission ID from MMissionMaster. 0 means not reached, 1 means
 * reached, and 2 means the reward was received or the mission was sent. Newly reached missions of
 * type 4 wait in a send set that GetPacket turns into a server packet. All other types wait in a
 * new set for the UI to read until ClearNew runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Ord.Common;
using Ord.Common.PlayerData;

namespace Ord.Client.PlayerData {
	public class CAchievementData {
		private Dictionary<int, int> m_dictAchievement;
		private HashSet<int> m_newAchievement;
		private HashSet<int> m_sendAchievement;
		public int[] m_updateList;
		private bool bInit;

		public CAchievementData() {
			m_dictAchievement = new Dictionary<int, int>();
			m_newAchievement = new HashSet<int>();
			m_sendAchievement = new HashSet<int>();
			foreach (var id in MMissionMaster.Instance.GetIDs()) {
				m_dictAchievement.Add(id, 0);
			}
		}

		public int[] UpdateList { get { return m_updateList; } }

		public bool CheckAchievement(int id) {
			int lv = 0;
			if (m_dictAchievement.TryGetValue(id, out lv)) {
				return lv == 2;
			}
			return false;
		}

		private int GetAchievementValue(int id) {
			int lv = 0;
			if (m_dictAchievement.TryGetValue(id, out lv)) {
				return lv;
			}
			return 0;
		}
			
		public bool CheckAchievement(int id, int score) {
			MMissionMasterData mastar;
			MMissionMaster.Instance.TryGetMasterData(id, out mastar);
			// A mission unlocks only from state 0, so a mission already at state 1 or 2 is never
			// set back. For example, with Achievement_number 10, a score of 10 unlocks it and a
			// score of 9 does not.
			if (GetAchievementValue(id) == 0 && mastar.Achievement_number <= score) {
				m_dictAchievement[id] = 1;
				if (mastar.Type == 4) {
					m_sendAchievement.Add(id);
				} else {
					m_newAchievement.Add(id);
				}
				return true;
			} else {
				return false;
			}
		}

		public void CheckScore(CScoreData score) {
			foreach (var key in score.GetUpdateList()) {
				try {
					foreach (var achievementID in MasterDataUtility.GetRelativeAchievements(key)) {
						CheckAchievement(achievementID, score.GetScore(key));
					}
				} catch (System.Exception e) {
					Debug.LogError("NO Reffer Status! - id=" + key);
					Debug.LogException(e);
				}
			}
		}

		public PlayerDataAchievement GetPacket() {
			if (m_sendAchievement.Count == 0) {
				return null;
			}

			PlayerDataAchievement ret = new PlayerDataAchievement();
			ret.ary_mid = new int[m_sendAchievement.Count];

			int i = 0;
			// Every ID placed in the packet moves to state 2, and the set is then cleared, so a
			// second call returns null until another mission of type 4 unlocks.
			foreach (var id in m_sendAchievement) {
				ret.ary_mid[i] = id;
				//この時点でステータスを結果報酬受け取り済みに変更
				m_dictAchievement[id] = 2;
				++i;
			}
			m_sendAchievement.Clear();

			return ret;

		}

		public int[] GetUpdateList() {
			// This keeps a copy in m_updateList, so the UpdateList property returns the same IDs
			// later.
			m_updateList = m_newAchievement.ToArray();
			return m_newAchievement.ToArray();
		}

		public void ClearNew() {
			m_newAchievement.Clear();
		}

		public bool ExistsNew() {
			foreach (var item in m_dictAchievement) {
				MMissionMasterData mastar;
				// Only missions at state 1 count here, and missions whose type is MISSION are left
				// out.
				if (item.Value == 1 && MMissionMaster.Instance.TryGetMasterData(item.Key, out mastar) && mastar.Type != (int)Ord.Common.Enum.eACHIEVEMENT.MISSION) {
					return true;
				}
			}
			return false;
		}

		//受け取り済みにする
		public void RecieveReward(int id) {
			m_dictAchievement[id] = 2;
		}

		public void SetPacket(PlayerDataAchievement packet) {
			if (packet.ary_mid == null)
				return;
			
			foreach (var mid in packet.ary_mid) {
				m_dictAchievement[mid] = 2;
			}
		}

		//既存セーブデータの初回判定用 //
		private void CheckAllAchievement(CScoreData score) {
			// Checks every mission in the master against its referenced status score, so it also
			// unlocks missions that an existing save had already met.
			foreach (var data in MMissionMaster.Instance) {
				CheckAchievement(data.ID, score.GetScore(data.Ref_status));
			}
		}

		public bool InitialCheck(CScoreData score) {
			// The full check runs only on the first call for each instance. Every later call
			// returns false and does nothing.
			if (!bInit) {
				bInit = true;
				CheckAllAchievement(score);
				return true;
			} else {
				return false;
			}
		}
	}
}
