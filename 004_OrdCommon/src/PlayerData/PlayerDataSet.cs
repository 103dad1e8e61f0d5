/*
 * Holds one player's in-memory game state (player record, troops, units, quests, items, events and
 * achievements) and applies game actions to it: crafting, growing and destroying units, granting
 * rewards, quest clears, season resets and the material tank. Each change is written straight into
 * the data objects and also recorded in change-tracking state: m_bUpdatePlayer for the player
 * record, and paired new/update sets or dictionaries for troops, units, quests and events, so
 * inserts can be told apart from updates. Rewards flow through GiveReward into GiveSomething,
 * which dispatches on the reward category and applies the virtual caps. The virtual InsertItemBox
 * returns an empty string in this class, and reward methods concatenate its SQL text into the
 * strings they return. Lookups go through the master-data and RuleManager singletons, so those
 * must be loaded before these methods run.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Ord.Common.Packet;
using Ord.Common.Enum;
using Ord.Common.Rule;

namespace Ord.Common.PlayerData
{
	public class PlayerDataSet
	{
		public int m_gmlv;
		public int m_region;
		public string m_GarnorexId;
		public PlayerDataPlayer m_player;
		/// <summary>
		/// Set to true by the methods that write fields of m_player, marking the player record as
		/// changed.
		/// </summary>
		protected bool m_bUpdatePlayer;

		public PlayerDataTroops m_troops;
		public PlayerDataTroopsOrganized m_units;
		public PlayerDataBattleMember m_battlemember;
		public Dictionary<byte, object>[] m_battlemember_troops;
		public PlayerDataQuest m_quest;
		public PlayerDataEventBattle m_event_gs;
		public List<int> m_challenge_reward;
		public List<int> m_challenge_reward_subject;
		public int[] m_gs_bonus_item;
		public int[] m_gs_item_num;
		/// <summary>
		/// Score values keyed by score mid. UpdateScore fills it, and UpdateAchievement passes its
		/// dictionary by ref to the mission rule that decides whether an achievement is met.
		/// </summary>
		public UpdateDataKV<PlayerDataScore> m_score = new UpdateDataKV<PlayerDataScore>();
		/// <summary>
		/// Achieved ids, tested through m_hash. UpdateAchievement skips any id already in it, so an
		/// achievement is recorded and rewarded once.
		/// </summary>
		public UpdateData<PlayerDataAchievement> m_achievement = new UpdateData<PlayerDataAchievement>();
		public int m_season_reward_level;
		/// <summary>
		/// Troop slot numbers created by AddTroops. UpdateTroops adds a slot to m_updateTrNo only
		/// when it is not in this set, so a given slot is never in both.
		/// </summary>
		protected HashSet<int> m_newTrNo = new HashSet<int>();
		protected HashSet<byte> m_updateTrNo = new HashSet<byte>();
		/// <summary>
		/// Serials of units created by CraftUnit or by the CARD reward. m_updateUnits collects
		/// serials changed by GrowUnit, SetUnitStatus and AddExtraPotential.
		/// </summary>
		protected HashSet<int> m_newUnits = new HashSet<int>();
		protected HashSet<int> m_updateUnits = new HashSet<int>();
		/// <summary>
		/// Units removed by DestroyUnit, keyed by serial, each carrying its delete_date stamp after
		/// it has left m_units.
		/// </summary>
		protected Dictionary<int, PlayerDataUnit> m_deleteUnits = new Dictionary<int, PlayerDataUnit>();
		/// <summary>
		/// Quest id to value for clears recorded by the quest methods. An id absent from m_quest
		/// goes here. An id already in m_quest goes to m_updateQuest, unless it is already here, in
		/// which case this entry's value is overwritten instead.
		/// </summary>
		protected Dictionary<int, int> m_newQuest = new Dictionary<int, int>();
		protected Dictionary<int, int> m_updateQuest = new Dictionary<int, int>();
		/// <summary>
		/// Per unit list id, a count of how often that unit was obtained. CraftUnit increments it,
		/// the CARD reward creates a missing entry at 0, and the craft-tree rule reads it by ref.
		/// </summary>
		public UpdateDataKV<PlayerDataCollection> m_unit_collection = new UpdateDataKV<PlayerDataCollection>();

		/// <summary>
		/// Event data keyed by event mid. UpdateEvent replaces entries and sorts each mid into
		/// m_newEvent or m_updateEvent with the same new-versus-update rule as quests.
		/// </summary>
		public Dictionary<int, PlayerDataEventBattle> m_event = new Dictionary<int, PlayerDataEventBattle>();
		protected HashSet<int> m_newEvent = new HashSet<int>();
		protected HashSet<int> m_updateEvent = new HashSet<int>();

		/// <summary>
		/// Item id to amount held. GetValue is read before every subtraction or addition, and
		/// Update writes the result back.
		/// </summary>
		public UpdateDataKV<PlayerDataItem> m_item = new UpdateDataKV<PlayerDataItem>();

		/// <summary>
		/// Nicknames the player owns. UpdatePlayerNickName accepts only an id in m_hash, and the
		/// SUB_TITLE reward adds to it.
		/// </summary>
		public UpdateData<PlayerDataNickName> m_nickname = new UpdateData<PlayerDataNickName>();

		public PlayerDataItembox m_item_box = new PlayerDataItembox();

		public UpdateData<PlayerDataEmotion> m_emotion = new UpdateData<PlayerDataEmotion>();

		public PlayerDataPurchaseDate m_purchase_date = new PlayerDataPurchaseDate();
		public Dictionary<int, DateTime> m_dicPurchaseDate = new Dictionary<int, DateTime>();
		protected Dictionary<int, DateTime> m_newPurchase = new Dictionary<int, DateTime>();
		protected Dictionary<int, DateTime> m_updatePurchase = new Dictionary<int, DateTime>();

		/// <summary>
		/// Unit list ids that carry an aura. The face-icon aura flag and the battle-member aura
		/// flags are both derived from membership here.
		/// </summary>
		public UpdateData<PlayerDataUnitAura> m_unitaura = new UpdateData<PlayerDataUnitAura>();

		public DateTime m_dtItemboxReserveTimer = DateTime.Now;

		/// <summary>
		/// These limits are virtual so a subclass can change them. GiveSomething uses MAX_UNIT,
		/// MAX_CORPS, MAX_TICKET, MAX_EVENT_TOKEN, MAX_EXCHANGE_GACHA_TICKET and
		/// MAX_EXTRA_POTENTIAL_POINT. With bCheckLimit it refuses a grant that would go over the
		/// limit; otherwise it clamps to the limit.
		/// </summary>
		protected virtual int MAX_UNIT
		{
			get { return 1000; }
		}

		protected virtual int MAX_CORPS
		{
			get { return 5; }
		}

		protected virtual int MAX_TICKET
		{
			get { return 100; }
		}

		protected virtual int MAX_EVENT_TOKEN
		{
			get { return 1000; }
		}

		protected virtual int EXCHANGE_GACHA_TICKET_RATE
		{
			get { return 3; }
		}

		protected virtual int MAX_EXCHANGE_GACHA_TICKET
		{
			get { return 1000; }
		}

		protected virtual int MAX_EXTRA_POTENTIAL_POINT
		{
			get { return 9999999; }
		}

		/// <summary>
		/// Multiplier on the points each destroyed unit yields in DestroyUnit. For example, a rate
		/// of 1.5 over three units worth 5 each gives 22.5, which is floored to 22.
		/// </summary>
		protected virtual float EXTRA_POTENTIAL_POINT_RATE
		{
			get { return 1.0f; }
		}

		/// <summary>
		/// Does nothing while m_player is null. A null user_id or god level is logged as 0.
		/// </summary>
		protected void UserLog(string action, string log = "")
		{
			if (m_player != null)
				GMLog.UserLog(m_player.user_id ?? 0, m_player.num_godlevel ?? 0, action, log);
		}

		/// <summary>
		/// Merges pd into m_player. If pd carries a corps number, the active troop index on
		/// m_troops follows it. The byte cast keeps only the low 8 bits of larger values.
		/// </summary>
		public void UpdatePlayer(PlayerDataPlayer pd)
		{
			m_player.Update(pd);
			if (pd.set_corps_no != null)
			{
				m_troops.TroopsNo = (byte)pd.set_corps_no;
			}
			m_bUpdatePlayer = true;
		}

		public void UpdatePlayerName(string name)
		{
			m_player.name = name;
			m_bUpdatePlayer = true;
		}

		/// <summary>
		/// A null message leaves the stored message and the flag untouched; an empty string is
		/// stored.
		/// </summary>
		public void UpdateMessage(string message)
		{
			if (message != null)
			{
				m_bUpdatePlayer = true;
				m_player.message = message;
			}
		}

		/// <summary>
		/// Returns false and changes nothing when the nickname is not in the owned set.
		/// </summary>
		public bool UpdatePlayerNickName(int nickname)
		{
			if (m_nickname.m_hash.Contains(nickname))
			{
				m_player.nickname = nickname;
				m_bUpdatePlayer = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// The aura flag is taken from m_unitaura at the moment the icon is set. A later UNIT_AURA
		/// reward for the same id turns it on through GiveSomething.
		/// </summary>
		public void UpdateFaceIcon(int id)
		{
			m_player.uid_face = id;
			if (m_unitaura.m_hash.Contains(id))
				m_player.uid_face_aura = 1;
			else
				m_player.uid_face_aura = 0;
			m_bUpdatePlayer = true;
		}

		/// <summary>
		/// Progress only moves forward. With 5 stored, progress 3 is ignored and 7 is written. An
		/// equal value is rewritten and still marks the player changed.
		/// </summary>
		public void UpdateTutorialProgress(eFIRST_LANCH_FLAG progress)
		{
			if ((int)progress >= m_player.st_tutorial_complete)
			{
				m_player.st_tutorial_complete = (int)progress;
				m_bUpdatePlayer = true;
			}
		}

		private void UpdateBattleStudyProgress(int questID)
		{
		}

		/// <summary>
		/// ary_mid and ary_value are parallel, and the loop is driven by ary_mid's length. Every
		/// pair is stored in m_score. Mids 49 and 51 are also copied into the player's
		/// cnt_total_play_time and cnt_total_wb_time.
		/// </summary>
		public void UpdateScore(PlayerDataScore pd)
		{
			if (pd.ary_mid == null || pd.ary_value == null)
				return;

			for (var i = 0; i < pd.ary_mid.Length; i++)
			{
				var mid = pd.ary_mid[i];
				var value = pd.ary_value[i];
				m_score.Update(mid, value);
				switch (mid)
				{
					case 49:
						m_player.cnt_total_play_time = value;
						m_bUpdatePlayer = true;
						break;
					case 51:
						m_player.cnt_total_wb_time = value;
						m_bUpdatePlayer = true;
						break;
				}
			}
		}

		/// <summary>
		/// Returns the concatenated item-box SQL from rewarded achievements, or an empty string.
		/// Without bReward every new id is recorded with no check. With bReward an id is recorded
		/// only if the mission rule confirms it against m_score, and its reward set is then either
		/// queued to the item box or granted directly.
		/// </summary>
		public string UpdateAchievement(PlayerDataAchievement pd, bool bReward = false)
		{
			var sql = "";
			Log.Info(string.Format("UpdateAchivement - user_id={0}", m_player.user_id));
			if (pd.ary_mid == null)
				return sql;

			for (int i = 0; i < pd.ary_mid.Length; i++)
			{
				int achi_id = pd.ary_mid[i];
				Log.Info(string.Format("UpdateAchivement - user_id={0}, achi_id={1}", m_player.user_id, achi_id));
				// 達成済みのものは更新不要
				if (m_achievement.m_hash.Contains(achi_id))
					continue;

				// 報酬を配布する場合、条件を満しているかサーバー上でチェックする
				if (bReward)
				{
					int reward_set;
					bool bIsTable;
					// reward_set selects the reward list. bIsTable chooses between queuing
					// item-box rows and granting each reward id through GiveReward.
					if (RuleManager.Instance.RdMission.IsAchieve(achi_id, ref m_score.m_dict, out reward_set, out bIsTable))
					{
						Log.Info(string.Format("UpdateAchivement - user_id={0}, ach_id={1}, reward_set={2}", m_player.user_id, achi_id, reward_set));
						m_achievement.Update(achi_id);
						int[] reward_ids = RuleManager.Instance.RdReward.GetMIDList(reward_set);
						// データテーブルのMIDなら、ここでは何もできないのでアイテムボックスに配布する
						if (bIsTable)
						{
							List<clsItemBoxDetail> lst = new List<clsItemBoxDetail>();
							foreach (int reward_id in reward_ids)
							{
								MRewardTableMasterData data;
								if (MRewardTableMaster.Instance.TryGetMasterData(reward_id, out data))
								{
									Log.Info(string.Format("InsertChallengeReward user_id={0} reward_id={1}", m_player.user_id, reward_id));
									// num_mon carries the achievement id, and every row is tagged
									// with the ACHIEVEMENT subject.
									var iitem = new clsItemBoxDetail
									{
										mid_category = data.Categoly,
										mid_item = data.Name_reward,
										mid_subject = (int)eITEMBOX_SUBJECT.ACHIEVEMENT,
										number = data.Num_rewards,
										num_mon = achi_id
									};
									lst.Add(iitem);
								}
							}
							// A reward id missing from the reward table adds no row. In this class
							// InsertItemBox returns an empty string, so sql stays empty unless a
							// subclass overrides it.
							sql += InsertItemBox(m_player.user_id.Value, ref lst);
						}
						// それ以外ならそのMIDに報酬が登録されているとして配布する
						else
						{
							foreach (int reward_id in reward_ids)
							{
								// GiveReward with bIsQuest false never builds item-box SQL, so
								// dropping its return value loses nothing here.
								GiveReward(reward_id);
							}
						}
					}
					else
						Log.Info(string.Format("UpdateAchivement - Failed(RdMission.IsAchieve) - user_id={0}, ach_id={1}", m_player.user_id, achi_id));
				}
				else
				{
					m_achievement.Update(achi_id);
				}
			}
			return sql;
		}

		/// <summary>
		/// Update the troops from player data.
		/// </summary>
		/// <param name="pd"></param>
		public void UpdateTroops(PlayerDataTroops pd)
		{
			// The active troop number is always copied. set_corps_no is rewritten, and the player
			// marked changed, only when it differs. Entries whose troop number is not below the
			// current troop count are skipped without error.
			m_troops.TroopsNo = pd.TroopsNo;

			if (m_player.set_corps_no != pd.TroopsNo)
			{
				m_player.set_corps_no = pd.TroopsNo;
				m_bUpdatePlayer = true;
			}

			if (pd.aryTroopsNo == null || pd.aryTroopsUnitID == null)
				return;

			for (var i = 0; i < pd.aryTroopsUnitID.Length; i++)
			{
				var trNo = pd.aryTroopsNo[i];
				if (trNo < m_troops.aryTroopsUnitID.Length)
				{
					m_troops.aryTroopsUnitID[trNo] = pd.aryTroopsUnitID[i];
					if (!m_newTrNo.Contains(trNo))
					{
						m_updateTrNo.Add(trNo);
					}
				}
			}
		}

		/// <summary>
		/// Appends a troop that copies troop 0's unit list, then records the new slot's index. Add
		/// must run first so that Length - 1 names the new slot: with 3 troops the new slot is 3.
		/// </summary>
		public void AddTroops()
		{
#pragma warning disable 612
			this.m_troops.Add(m_troops.aryTroopsUnitID[0]);
#pragma warning restore 612
			this.m_newTrNo.Add(m_troops.aryTroopsUnitID.Length - 1);
		}

		/// <summary>
		/// Accepts exactly one quest clear per call; any other shape returns false with nothing
		/// changed. The stored quest arrays are unpacked into a dictionary, the reward rule is
		/// checked, the clear is classified as new or updated, and m_quest is rebuilt from the
		/// dictionary.
		/// </summary>
		public bool UpdateQuest(PlayerDataQuest pd, out List<int> lstRewardMID, out string sql)
		{
			lstRewardMID = null;
			sql = "";
			if (pd.ary_mid == null || pd.ary_value == null)
				return false;
			if (pd.ary_mid.Length != 1 || pd.ary_value.Length != 1)
				return false;

			// An empty quest list is created on first use so the unpacking loop and rebuild below
			// can always run.
			if (m_quest == null)
				m_quest = new PlayerDataQuest { ary_mid = new int[0], ary_value = new int[0] };
			Log.Info("PlayerDataSet::UpdateQuest  ClearID:" + string.Join(",", pd.ary_mid.Select(x => x.ToString()).ToArray()));
			var currentQuestData = new Dictionary<int, int>();
			for (var i = 0; i < m_quest.ary_mid.Length; i++)
			{
				// If ary_mid holds an id twice, the later value wins.
				currentQuestData[m_quest.ary_mid[i]] = m_quest.ary_value[i];
			}
			var questId = pd.ary_mid[0];
			var questValue = pd.ary_value[0];
			{
				UpdateBattleStudyProgress(questId);
				// 報酬配布
				List<int> lstId;
				// The rule sees the quest state from before this clear is added. Rewards are
				// granted only when it returns the same quest id.
				if (RuleManager.Instance.RdRewardQuest.IsAchieve(questId, ref currentQuestData, out lstId) == questId)
				{
					lstRewardMID = new List<int>();
					foreach (int key in lstId)
					{
						lstRewardMID.AddRange(RuleManager.Instance.RdReward.GetMIDList(key));
					}

					Log.Info("PlayerDataSet::UpdateQuest  Reward:" + string.Join(",", lstRewardMID.Select(x => x.ToString()).ToArray()));

					foreach (int item in lstRewardMID)
					{
						// bIsQuest true sends BOOST_ITEM rewards to the item box, and their SQL is
						// appended. Other categories are granted immediately.
						sql += GiveReward(item, true);
					}
				}
			}

			// クエストクリアを今回登録分に加える
			if (!currentQuestData.ContainsKey(questId))
			{
				// Add cannot collide here, because every id placed in m_newQuest has also been
				// written into m_quest.
				m_newQuest.Add(questId, questValue);
			}
			else
			{
				if (m_newQuest.ContainsKey(questId))
				{
					m_newQuest[questId] = questValue;
				}
				else
				{
					m_updateQuest[questId] = questValue;
				}
			}

			currentQuestData[questId] = questValue;

			// The arrays are rebuilt in the dictionary's enumeration order, so ids can end up in a
			// different order than before.
			m_quest.ary_mid = new int[currentQuestData.Count];
			m_quest.ary_value = new int[currentQuestData.Count];
			int i_ = 0;
			foreach (var kvp in currentQuestData)
			{
				m_quest.ary_mid[i_] = kvp.Key;
				m_quest.ary_value[i_] = kvp.Value;
				i_++;
			}
			return true;
		}

		/// <summary>
		/// Copies the identity fields. The .Value reads require nickname, uid_face, num_godlevel
		/// and uid_face_aura to be set. With bCreateTroop it also collects per-unit stats for the
		/// active troop from the parallel arrays of m_units.
		/// </summary>
		public PlayerDataBattleMember CreateBattleMemberData(bool bCreateTroop = false)
		{
			var m = new PlayerDataBattleMember();
			m.user_id = m_player.user_id ?? 0;
			m.nickName = (short)m_player.nickname.Value;
			m.playerName = m_player.name;
			m.playerIconUnitNo = (short)m_player.uid_face.Value;
			m.num_godlevel = m_player.num_godlevel.Value;
			m.uid_face_aura = m_player.uid_face_aura.Value;

			if (bCreateTroop)
			{
				var trNo = m_player.set_corps_no ?? 0;
				// An out-of-range troop number falls back to troop 0: with 5 troops, set_corps_no
				// 7 builds troop 0.
				if (trNo >= m_troops.aryTroopsUnitID.Length)
					trNo = 0;

				var numUnits = m_troops.aryTroopsUnitID[trNo].Length;

				m.aryCollectNo = new short[numUnits];
				m.aryGrowth = new byte[numUnits];
				m.aryPotential = new short[numUnits][];
				m.aryExPotential0 = new short[numUnits];
				m.aryExPotential1 = new short[numUnits];
				m.aryExPotential2 = new short[numUnits];
				m.aryExPotential3 = new short[numUnits];
				m.arySkin = new byte[numUnits];
				m.aryUnitAura = new bool[numUnits];

#pragma warning disable 612
				for (var j = 0; j < numUnits; j++)
				{
					var unit_id = m_troops.aryTroopsUnitID[trNo][j];
					// Requires every id in the troop to be present in m_units.aryUnitID. The index
					// found is then used into every parallel unit array.
					var index = Array.IndexOf(m_units.aryUnitID, unit_id);
					m.aryCollectNo[j] = m_units.aryCollectNo[index];
					m.aryGrowth[j] = m_units.aryGrowth[index];
					m.aryPotential[j] = m_units.aryPotential[index];
					m.aryExPotential0[j] = m_units.aryExPotential0[index];
					m.aryExPotential1[j] = m_units.aryExPotential1[index];
					m.aryExPotential2[j] = m_units.aryExPotential2[index];
					m.aryExPotential3[j] = m_units.aryExPotential3[index];
					m.arySkin[j] = m_units.aryUnitSkin[index];
					// m_unitaura is keyed by unit list id, so the id is rebuilt from collect
					// number and skin before the lookup.
					var mid = MasterDataUtility.GetIDFromUnitAndSkin(MUnitListMaster.Instance, m_units.aryCollectNo[index], m_units.aryUnitSkin[index]);
					m.aryUnitAura[j] = m_unitaura.m_hash.Contains(mid);
				}
#pragma warning restore 612
			}
			return m;
		}

		/// <summary>
		/// Builds the same per-unit data as CreateBattleMemberData for every troop, not only the
		/// active one. Each troop becomes a packet dictionary, and the array length equals the
		/// troop count.
		/// </summary>
		public Dictionary<byte, object>[] CreateBattleMemberTroopsData()
		{
			var retArray = new Dictionary<byte, object>[m_troops.aryTroopsUnitID.Length];
			var arrayData = new PlayerDataBattleMemberTroop[m_troops.aryTroopsUnitID.Length];

			for (var i = 0; i < arrayData.Length; i++)
			{
				arrayData[i] = new PlayerDataBattleMemberTroop();
				var numUnits = m_troops.aryTroopsUnitID[i].Length;

				arrayData[i].aryCollectNo = new short[numUnits];
				arrayData[i].aryGrowth = new byte[numUnits];
				arrayData[i].aryPotential = new short[numUnits][];
				arrayData[i].aryExPotential0 = new short[numUnits];
				arrayData[i].aryExPotential1 = new short[numUnits];
				arrayData[i].aryExPotential2 = new short[numUnits];
				arrayData[i].aryExPotential3 = new short[numUnits];
				arrayData[i].arySkin = new byte[numUnits];
				arrayData[i].aryUnitAura = new bool[numUnits];
#pragma warning disable 612
				for (var j = 0; j < numUnits; j++)
				{
					var unit_id = m_troops.aryTroopsUnitID[i][j];
					var index = Array.IndexOf(m_units.aryUnitID, unit_id);
					arrayData[i].aryCollectNo[j] = m_units.aryCollectNo[index];
					arrayData[i].aryGrowth[j] = m_units.aryGrowth[index];
					arrayData[i].aryPotential[j] = m_units.aryPotential[index];
					arrayData[i].aryExPotential0[j] = m_units.aryExPotential0[index];
					arrayData[i].aryExPotential1[j] = m_units.aryExPotential1[index];
					arrayData[i].aryExPotential2[j] = m_units.aryExPotential2[index];
					arrayData[i].aryExPotential3[j] = m_units.aryExPotential3[index];
					arrayData[i].arySkin[j] = m_units.aryUnitSkin[index];
					var mid = MasterDataUtility.GetIDFromUnitAndSkin(MUnitListMaster.Instance, m_units.aryCollectNo[index], m_units.aryUnitSkin[index]);
					arrayData[i].aryUnitAura[j] = m_unitaura.m_hash.Contains(mid);
				}
#pragma warning restore 612
				retArray[i] = arrayData[i].GetPacket();
			}

			return retArray;
		}

		public void UpdateLastLoginDate()
		{
			if (m_player != null)
			{
				// A player with no previous login starts at a count of 1.
				if (m_player.lastlogin_date == null)
				{
					m_player.cnt_login = 1;
				}
				else if (m_player.lastlogin_date.Value.Date != DateTime.Today) // 日付が変更されたらログイン回数を加算
				{
					// The count rises once per calendar day in local time. A last login two days
					// ago adds 1; an earlier login today adds nothing.
					m_player.cnt_login = m_player.cnt_login + 1;
				}

				// The timestamp is refreshed on every call, even when the count did not change.
				m_player.lastlogin_date = DateTime.Now;
				m_bUpdatePlayer = true;
			}
		}

		public void UpdateLastBattleDate()
		{
			if (m_player != null)
			{
				m_player.lastbattle_date = DateTime.Now;
				m_bUpdatePlayer = true;
			}
		}

		/// <summary>
		/// The incoming object replaces the stored entry. An unseen mid, or one already marked new,
		/// stays new; any other mid is marked updated.
		/// </summary>
		public void UpdateEvent(PlayerDataEventBattle pdeb)
		{
			if (pdeb == null)
				return;

			if (!m_event.ContainsKey(pdeb.mid) || m_newEvent.Contains(pdeb.mid))
			{
				m_newEvent.Add(pdeb.mid);
			}
			else
			{
				m_updateEvent.Add(pdeb.mid);
#pragma warning disable 612
				// The stored st_reward is copied onto pdeb, which is the caller's object, so that
				// field survives the replacement below.
				pdeb.st_reward = m_event[pdeb.mid].st_reward;
#pragma warning restore 612
			}
			m_event[pdeb.mid] = pdeb;
		}

		// ユニットクラフト
		public ResDsCraftUnit CraftUnit(int skin_id, int ex_num)
		{
			// Checks run in this order: master data, possession limit, craft tree, special skin,
			// materials. No state is touched until all pass, so a failed craft changes nothing.
			// Only the master-data failure sets Result to 1; the other failures return only a
			// craft_result code.
			var res = new ResDsCraftUnit();

			MUnitListMasterData unit_list;
			MUnitMasterData unit;
			MCraftMaterialMasterData mat;
			MExtraPotentialMasterData expote;
			if (!MasterDataUtility.GetCraftMasterData(skin_id, out unit_list, out unit, out mat,
				out expote))
			{
				res.craft_result = eRESULT_CRAFT_UNIT.FAILED;
				res.Result = 1;
				Log.Error("CraftUnit - Failed (GetCraftMasterData) user_id=" + m_player.user_id);
				return res;
			}

			// 所持限界チェック
			if (m_player.cnt_maxunit <= m_units.aryUnitID.Length)
			{
				// The limit counts every owned unit: with cnt_maxunit 100 and 100 units, crafting
				// fails.
				res.craft_result = eRESULT_CRAFT_UNIT.FAILED_POSSESSION_LIMIT;
				Log.Info("CraftUnit - Failed (FAILED_POSSESSION_LIMIT) user_id=" + m_player.user_id);
				return res;
			}

			// ユニットツリーチェック
			int unitlist_id = MasterDataUtility.GetUnitListIDFromUnitAndSkin(unit_list.Id_from_unit_status, 0);
			if (!RuleManager.Instance.RdCraft.CheckCraftTree(unitlist_id, ref m_unit_collection.m_dict))
			{
				res.craft_result = eRESULT_CRAFT_UNIT.FAILED_UNIT_TREE;
				Log.Info("CraftUnit - Failed (FAILED_UNIT_TREE) user_id=" + m_player.user_id);
				return res;
			}

			// 素材
			var mat1 = m_item.GetValue(mat.Craft_material_1);
			var mat2 = m_item.GetValue(mat.Craft_material_2);
			var mat3 = m_item.GetValue(mat.Craft_material_3);

			// Only skin-0 units can be crafted; any other skin is rejected below as
			// FAILED_SPECIAL_UNIT.
			if (unit_list.Id_skin == 0)
			{
				int need1;
				int need2;
				int need3;
				// 入手済みチェック
				if (m_unit_collection.GetValue(skin_id) == 0)
				{
					// The discount applies while the collection value for skin_id is 0, meaning
					// the first craft of that unit.
					need1 = MasterDataUtility.DiscountFirstUnit(mat, mat.Craft_material_num_1);
					need2 = MasterDataUtility.DiscountFirstUnit(mat, mat.Craft_material_num_2);
					need3 = MasterDataUtility.DiscountFirstUnit(mat, mat.Craft_material_num_3);
				}
				else
				{
					need1 = mat.Craft_material_num_1;
					need2 = mat.Craft_material_num_2;
					need3 = mat.Craft_material_num_3;
				}
				// These now hold the amounts left after paying. Holding 10 with a need of 4 leaves
				// 6, which is written back at the end; a need of 12 leaves -2 and fails the check
				// below.
				mat1 -= need1;
				mat2 -= need2;
				mat3 -= need3;
				Log.Info(string.Format("CraftUnit - user_id={3} ,Need Material={0},{1},{2}", need1, need2, need3, m_player.user_id));

				// 素材チェック
				if (mat1 < 0 || mat2 < 0 || mat3 < 0)
				{
					res.craft_result = eRESULT_CRAFT_UNIT.FAILED_LACK_OF_MATERIAL_AND_GP;
					Log.Info("CraftUnit - Failed (FAILED_LACK_OF_MATERIAL_AND_GP) user_id=" + m_player.user_id);
					return res;
				}
			}
			else
			{
				res.craft_result = eRESULT_CRAFT_UNIT.FAILED_SPECIAL_UNIT;
				Log.Info("CraftUnit - Failed(FAILED_SPECIAL_UNIT) -user_id=" + m_player.user_id);
				return res;
			}

			if (unit_list.Id_skin == 0)
			{
				// 確率でスペシャルアートに
				var art = MasterDataUtility.LotSpecialArt(unit.ID);
				// The rolled art can swap unit_list for its skin variant when the resulting list
				// id is above 1 and exists in the master. Otherwise the base entry is kept.
				var skin = MasterDataUtility.GetUnitListIDFromUnitAndSkin(unit.ID, art);
				MUnitListMasterData unit_list2;
				if (skin > 1)
				{
					if (MUnitListMaster.Instance.TryGetMasterData(skin, out unit_list2))
					{
						unit_list = unit_list2;
					}
				}
			}

			res.unit_list_id = unit_list.ID;

			// 追加ポテンシャル算出
			var potential_array = MasterDataUtility.GetPotentialArray(expote, (int)eEX_POTENTIAL_NUM.BOTH, ex_num);
			// The extra potentials come from GetPotentialArray with the BOTH mode and the caller's
			// ex_num. Only the first four entries are stored on the unit.
			res.ex_potential_list = potential_array;
			short ex_potential_0 = potential_array[0];
			short ex_potential_1 = potential_array[1];
			short ex_potential_2 = potential_array[2];
			short ex_potential_3 = potential_array[3];

			// ユニット生成
			this.m_units.AddUnit((short)unit.ID, unit_list.Id_skin, ex_potential_0, ex_potential_1, ex_potential_2, ex_potential_3, DateTime.Now);
			// MaxSerial is read right after AddUnit so that the new unit's serial is recorded.
			this.m_newUnits.Add(m_units.MaxSerial);

			// 図鑑を更新
			var col_value = m_unit_collection.GetValue(skin_id);
			// The requested skin_id is counted. When the roll changed unit_list, the resulting
			// list id is counted as well.
			m_unit_collection.Update(skin_id, col_value + 1);
			if (skin_id != unit_list.ID) // 同時にノーマルも更新する
			{
				col_value = m_unit_collection.GetValue(unit_list.ID);
				m_unit_collection.Update(unit_list.ID, col_value + 1);
			}

			Log.Info(string.Format("CraftUnit - user_id={3}, req_unit_id={4}, unit_id={5}, Material={0},{1},{2}, ex0={6},{7},{8},{9}",
				mat1, mat2, mat3, m_player.user_id, skin_id, unit_list.ID,
				ex_potential_0, ex_potential_1, ex_potential_2, ex_potential_3));
			// 素材と経験回数を更新
			m_item.Update(mat.Craft_material_1, mat1);
			// Materials are written back only here, after the unit and collection updates.
			m_item.Update(mat.Craft_material_2, mat2);
			m_item.Update(mat.Craft_material_3, mat3);
			m_bUpdatePlayer = true;
			UserLog("craftunit", unit_list.ID + "," + ex_num);

			return res;
		}

		public ResDsDestroyUnit DestroyUnit(int[] serial_list)
		{
			var res = new ResDsDestroyUnit();
			int[] index_list;
			// Every serial must resolve to an index, or the whole request fails with nothing
			// changed.
			if (!m_units.TryGetIndexList(serial_list, out index_list))
			{
				res.destroy_result = eRESULT_DESTROY_UNIT.FAILED;
				res.Result = 1;
				Log.Error("DestroyUnitExp - Failed (TryGetIndexList) user_id=" + m_player.user_id);
				return res;
			}

			// 編成中のユニットの削除不可
			for (int i = 0; i < m_troops.aryTroopsUnitID.Length; i++)
			{
				// Troops are compared against the serial list, and a match anywhere in any troop
				// rejects the whole request before anything is removed.
				for (int j = 0; j < m_troops.aryTroopsUnitID[i].Length; j++)
				{
					if (Array.IndexOf(serial_list, m_troops.aryTroopsUnitID[i][j]) >= 0)
					{
						res.destroy_result = eRESULT_DESTROY_UNIT.FAILED_UNIT_IN_TROOP;
						Log.Info("DestroyUnitExp - Failed (FAILED_UNIT_IN_TROOP) user_id=" + m_player.user_id);
						return res;
					}
				}
			}

			double gain = 0;
			foreach (var index in index_list)
			{
				var unit_list_id = MasterDataUtility.GetUnitListIDFromUnitAndSkin(m_units.aryCollectNo[index], m_units.aryUnitSkin[index]);
				MUnitListMasterData unit_list;
				if (MUnitListMaster.Instance.TryGetMasterData(unit_list_id, out unit_list))
				{
					// A unit yields one point value. Later slots override earlier ones, so the
					// highest filled slot decides: with slots 0 and 2 filled, Expoint_ex3 is used.
					// A unit with no master entry yields nothing but is still logged and removed.
					int gmvalue = unit_list.Expoint_def;
					if (m_units.aryExPotential0[index] >= (int)eEX_POTENTIAL_NUM.ONLY_KAKIN)
					{
						gmvalue = unit_list.Expoint_ex1;
					}
					if (m_units.aryExPotential1[index] >= (int)eEX_POTENTIAL_NUM.ONLY_KAKIN)
					{
						gmvalue = unit_list.Expoint_ex2;
					}
					if (m_units.aryExPotential2[index] >= (int)eEX_POTENTIAL_NUM.ONLY_KAKIN)
					{
						gmvalue = unit_list.Expoint_ex3;
					}
					if (m_units.aryExPotential3[index] >= (int)eEX_POTENTIAL_NUM.ONLY_KAKIN)
					{
						gmvalue = unit_list.Expoint_ex4;
					}

					gain += (gmvalue * EXTRA_POTENTIAL_POINT_RATE);
					Log.Info(string.Format("DestroyUnitExp - index={0} unit={1} gain={2} total_gain={3}",
						(int)index, m_units.aryCollectNo[index], gmvalue, gain));
				}
				UserLog("removeunit", unit_list_id.ToString());
			}

			// Gains are summed as a double and floored once at the end, so fractional rates are
			// not lost per unit.
			var gain_point = (int)(Math.Floor(gain));
			Log.Info(string.Format("rate={0} total={1} gain={2}", EXTRA_POTENTIAL_POINT_RATE, gain, gain_point));
			// Without bCheckLimit, a grant past MAX_EXTRA_POTENTIAL_POINT is clamped rather than
			// refused.
			this.GiveSomething(eREWARD_CATEGORY.EX_POINT, -1, gain_point);

			res.ary_number = new int[] { gain_point };
			res.ary_type = new int[] { 1 }; //type==1が追加ポテンシャル増減

			// The removed units are captured through index_list before RemoveUnits runs, while
			// those indices still point at the right units.
			foreach (var index in index_list)
			{
				var pd = m_units.GetUnit(index);
				pd.delete_date = DateTime.Now;
				m_deleteUnits.Add(pd.serial, pd);
			}

			if (!m_units.RemoveUnits(index_list))
			{
				res.destroy_result = eRESULT_DESTROY_UNIT.FAILED;
				res.Result = 1;
				Log.Error("DestroyUnitExp - Failed (RemoveUnits)");
			}
			return res;
		}

		// ユニット成長
		public ResDsGrowUnit GrowUnit(int serial, int potential, int target_level, bool kakin)
		{
			// target_level may be at most one above the current growth. Equal or lower levels are
			// allowed and pick a potential again. Materials are checked and spent only when kakin
			// is false.
			var res = new ResDsGrowUnit();
			int index;
			MGrowthMaterialMasterData mat;
			MGrowthPotentialMasterData growpote;

			if (!m_units.TryGetIndex(serial, out index))
			{
				res.grow_result = eRESULT_GROW_UNIT.FAILED;
				res.Result = 1;
				Log.Error("GrowUnit - Failed (TryGetIndex)");
				return res;
			}

			int old_growth = m_units.aryGrowth[index];

			// With current growth 2, targets 1, 2 and 3 pass and 4 fails.
			if (old_growth + 1 < target_level)
			{
				res.grow_result = eRESULT_GROW_UNIT.FAILED;
				res.Result = 1;
				Log.Error("GrowUnit - Failed (Level 1)");
				return res;
			}

			Log.Info(string.Format("GrowUnit - serial={0}, unit_id={1}, current_lv={2}, target_lv={3}, potential={4}, kakin={5}",
								  serial, m_units.aryCollectNo[index], old_growth, target_level, potential, kakin));

			// The growth master data is looked up by collect number and target level.
			if (!MasterDataUtility.GetGrowthMasterData(m_units.aryCollectNo[index], target_level, out growpote, out mat))
			{
				res.grow_result = eRESULT_GROW_UNIT.FAILED;
				res.Result = 1;
				Log.Error("GrowUnit - Failed (TryGetMasterData)");
				return res;
			}

			// 素材
			int mat1 = this.m_item.GetValue(mat.Growth_material_1);
			int mat2 = this.m_item.GetValue(mat.Growth_material_2);
			int mat3 = this.m_item.GetValue(mat.Growth_material_3);

			// 課金の時は必要数チェックしない
			mat1 -= mat.Grouth_material_num_1;
			mat2 -= mat.Grouth_material_num_2;
			mat3 -= mat.Grouth_material_num_3;
			// With kakin the subtracted amounts are computed but never checked or written back.
			if (!kakin)
			{
				if (mat1 < 0 || mat2 < 0 || mat3 < 0)
				{
					res.grow_result = eRESULT_GROW_UNIT.FAILED_LACK_OF_MATERIAL;
					Log.Info("GrowUnit - Failed (FAILED_LACK_OF_MATERIAL_AND_GP) user_id=" + m_player.user_id);
					return res;
				}
			}

			// Levels above the unit's Released_growth are refused even when the step is otherwise
			// allowed.
			if (target_level > growpote.Released_growth)
			{
				res.grow_result = eRESULT_GROW_UNIT.FAILED;
				res.Result = 1;
				Log.Error("GrowUnit - Failed (Level 2)");
				return res;
			}

			bool is_pote = false;
			bool is_A = false;
			// 成長階数チェック
			switch (target_level)
			{
				// Each level offers two potentials, a and b, and the request must name one of
				// them. Levels outside 1 to 5 leave is_pote false and fail below.
				case 1:
				is_pote = (potential == growpote.Growth_1_a || potential == growpote.Growth_1_b);
				is_A = (potential == growpote.Growth_1_a);
				break;
				case 2:
				is_pote = (potential == growpote.Growth_2_a || potential == growpote.Growth_2_b);
				is_A = (potential == growpote.Growth_2_a);
				break;
				case 3:
				is_pote = (potential == growpote.Growth_3_a || potential == growpote.Growth_3_b);
				is_A = (potential == growpote.Growth_3_a);
				break;
				case 4:
				is_pote = (potential == growpote.Growth_4_a || potential == growpote.Growth_4_b);
				is_A = (potential == growpote.Growth_4_a);
				break;
				case 5:
				is_pote = (potential == growpote.Growth_5_a || potential == growpote.Growth_5_b);
				is_A = (potential == growpote.Growth_5_a);
				break;
			}

			if (!is_pote)
			{
				res.grow_result = eRESULT_GROW_UNIT.FAILED;
				res.Result = 1;
				Log.Error("GrowUnit - Failed (Potential) potential=" + potential);
				return res;
			}

			// 成長
			if (target_level > old_growth)
			{
				// Growth only rises. Re-growing a lower level keeps the current growth and only
				// replaces that level's potential.
				m_units.aryGrowth[index] = (byte)target_level;
			}
			// Level n's choice is stored in slot n - 1, so level 1 writes slot 0.
			m_units.aryPotential[index][target_level - 1] = (short)potential;
			m_updateUnits.Add(serial);

			// 素材更新
			if (!kakin)
			{
				// 素材を消費
				Log.Info(string.Format("GrowUnit - user_id={3} ,unit_serial={7} mat={0},{1},{2} num={4},{5},{6}",
					mat1, mat2, mat3, m_player.user_id, mat.Growth_material_1, mat.Growth_material_2, mat.Growth_material_3, serial));
				this.m_item.Update(mat.Growth_material_1, mat1);
				this.m_item.Update(mat.Growth_material_2, mat2);
				this.m_item.Update(mat.Growth_material_3, mat3);
			}
			var list_id = MasterDataUtility.GetUnitListIDFromUnitAndSkin(m_units.aryCollectNo[index], m_units.aryUnitSkin[index]);
			// The log records the list id and level, then "a", or "b" followed by 1 or 0 for
			// kakin.
			UserLog("growunit", list_id + "," + target_level + "," + (is_A ? "a" : ("b," + (kakin ? "1" : "0"))));

			return res;
		}

		/// <summary>
		/// Returns SQL only for quest BOOST_ITEM rewards, which are queued to the item box. Every
		/// other reward goes through GiveSomething without limit checks, so counters are clamped
		/// rather than refused. An unknown reward id logs an error and returns an empty string.
		/// </summary>
		public string GiveReward(int reward_id, bool bIsQuest = false)
		{
			var sql = "";
			MRewardTableMasterData data;
			if (MRewardTableMaster.Instance.TryGetMasterData(reward_id, out data))
			{
				Log.Info("GiveReward reward=" + reward_id);
				// Only the quest path queues boost items; outside quests a BOOST_ITEM reward sets
				// the boost on the player directly.
				if (bIsQuest && data.Categoly == (int)eREWARD_CATEGORY.BOOST_ITEM)
				{
					List<clsItemBoxDetail> lst = new List<clsItemBoxDetail>();
					var iitem = new clsItemBoxDetail
					{
						mid_category = data.Categoly,
						mid_item = data.Name_reward,
						mid_subject = (int)eITEMBOX_SUBJECT.TUTORIAL,
						number = data.Num_rewards,
						is_purchase = true,
						item_status = (int)QuestReward.PromotionalItem
					};
					lst.Add(iitem);
					sql += InsertItemBox(m_player.user_id.Value, ref lst);
				}
				else
				{
					GiveSomething((eREWARD_CATEGORY)data.Categoly, data.Name_reward, data.Num_rewards);
				}
			}
			else
			{
				Log.Error("GiveReward - Failed(TryGetMasterData) - reward=" + reward_id);
			}
			Log.Info("GiveReward sql=" + sql);
			return sql;
		}

		/// <summary>
		/// Passes bCheckLimit true, so a grant past a limit returns false and changes nothing.
		/// </summary>
		public bool GiveItemBox(int category, int item_id, int number, bool kakin, int status)
		{
			Log.Info("GiveItemBox");
			return GiveSomething((eREWARD_CATEGORY)category, item_id, number, true, kakin, status);
		}

		/// <summary>
		/// Returns false only when bCheckLimit is set and a limited category would overflow.
		/// Unknown categories are logged and still return true. Without the check, the counters are
		/// clamped: tickets 95 plus 10 become 100, whereas with the check the grant is refused.
		/// </summary>
		protected virtual bool GiveSomething(eREWARD_CATEGORY category, int id, int number, bool bCheckLimit = false, bool kakin = false, int status = 0)
		{
			Log.Info(string.Format("GiveSomething - user_id={0}, category={1}, id={2}, number={3}", m_player.user_id, category, id, number));
			switch (category)
			{
				case eREWARD_CATEGORY.D: // ダミー
					Log.Info(string.Format("GiveSomething - Nothing - user_id={0},reward_id={1}", m_player.user_id, id));
					break;
				case eREWARD_CATEGORY.USEABLE_ITEM: // アイテム
					if (bCheckLimit && !CheckItemLimit(id, number))
					{
						return false;
					}
					Log.Info(string.Format("GiveSomething - user_id={0},item={1},num={2}", m_player.user_id, id, number));
					AddItem(id, number);
					break;
				case eREWARD_CATEGORY.CARD: // ユニット
					// The whole batch must fit: with 98 units, a limit of 100 and number 3,
					// nothing is granted.
					if (bCheckLimit)
					{
						// 所持数上限チェック
						var sum = m_units.aryUnitID.Length + number;
						if (sum > m_player.cnt_maxunit)
						{
							return false;
						}
					}
					Log.Info(string.Format("GiveSomething - user_id={0},unit_list_id={1},num={2}, ex_num={3}, kakin={4} ",
						m_player.user_id, id, number, status, kakin));
					MUnitListMasterData unit_list;
					if (MUnitListMaster.Instance.TryGetMasterData(id, out unit_list))
					{
						for (var i = 0; i < number; i++)
						{
							// Without kakin, or when the master lookup below fails, the unit is
							// created with all four extra potentials at 0.
							short ex_potential_0 = 0, ex_potential_1 = 0, ex_potential_2 = 0, ex_potential_3 = 0;
							// 課金の場合
							if (kakin)
							{
								// A non-positive status becomes ONLY_FREE, and status keeps that
								// value for the rest of the loop.
								if (status <= 0)
								{
									status = (int)eEX_POTENTIAL_NUM.ONLY_FREE;
								}

								MUnitMasterData unit;
								MExtraPotentialMasterData expote;
								if (MUnitMaster.Instance.TryGetMasterData(unit_list.Id_from_unit_status, out unit)
									&& MExtraPotentialMaster.Instance.TryGetMasterData(unit.Ex_pote_set, out expote))
								{
									// 追加ポテンシャル算出
									var potential_array = MasterDataUtility.GetPotentialArray(expote, (int)eEX_POTENTIAL_NUM.BOTH, status);
									ex_potential_0 = potential_array[0];
									ex_potential_1 = potential_array[1];
									ex_potential_2 = potential_array[2];
									ex_potential_3 = potential_array[3];
								}
							}
							m_units.AddUnit((short)unit_list.Id_from_unit_status, unit_list.Id_skin, ex_potential_0, ex_potential_1, ex_potential_2, ex_potential_3, DateTime.Now);
							m_newUnits.Add(m_units.MaxSerial);

							// A missing collection entry is created at 0; an existing value is
							// left unchanged.
							if (!m_unit_collection.m_dict.ContainsKey(unit_list.ID))
							{
								m_unit_collection.Update(unit_list.ID, 0);
							}
						}
					}
					else
					{
						Log.Error("GiveSomething - Failed(MUnitListMaster.TryGetMasterData) - unit_list_id=" + id);
					}
					break;
				case eREWARD_CATEGORY.SUB_TITLE: // 称号
					Log.Info(string.Format("GiveSomething - user_id={0},nickname={1}", m_player.user_id, id));
					m_nickname.Update(id);
					break;
				case eREWARD_CATEGORY.UPGREAD_UNIT_CAP: // ユニット所持数増加
					if (bCheckLimit)
					{
						// MAXチェック
						if (m_player.cnt_maxunit + number > MAX_UNIT)
						{
							return false;
						}
					}
					// Without the check, the result is clamped: 990 plus 20 becomes MAX_UNIT,
					// 1000.
					m_player.cnt_maxunit += number;
					if (m_player.cnt_maxunit > MAX_UNIT)
					{
						m_player.cnt_maxunit = MAX_UNIT;
					}
					Log.Info(string.Format("GiveSomething - user_id={0},max_unit={1}", m_player.user_id, m_player.cnt_maxunit));
					break;
				case eREWARD_CATEGORY.UPGREAD_DECK_CAP: // 編成数増加
					if (bCheckLimit)
					{
						// MAXチェック
						if (m_troops.aryTroopsUnitID.Length + number > MAX_CORPS)
						{
							// With the check, the current troop count plus number must not pass
							// MAX_CORPS; without it, AddTroops runs number times with no cap.
							return false;
						}
					}
					for (var i = 0; i < number; i++)
					{
						AddTroops();
					}
					Log.Info(string.Format("GiveSomething - user_id={0},max_corps={1}", m_player.user_id, m_troops.aryTroopsUnitID.Length));
					break;
				case eREWARD_CATEGORY.EMOTION: // チャット文言
					Log.Info(string.Format("GiveSomething - user_id={0},emotion={1}", m_player.user_id, id));
					m_emotion.Update(id);
					break;
				case eREWARD_CATEGORY.ARC_BELLY: // アリーナチケット
					if (bCheckLimit)
					{
						// MAXチェック
						if (m_player.num_ticket + number > MAX_TICKET)
						{
							return false;
						}
					}
					// Clamped after adding; the >= test has the same effect as >.
					m_player.num_ticket += number;
					if (m_player.num_ticket >= MAX_TICKET)
					{
						m_player.num_ticket = MAX_TICKET;
					}
					m_bUpdatePlayer = true;
					break;
				case eREWARD_CATEGORY.TIME_SCALE_EN_TANK: // ソウルタンク
					var now = DateTime.Now;
					Log.Info(string.Format("GiveSomething - TIME_SCALE_EN_TANK - user_id={0} - before={1} -> after={2}",
						m_player.user_id, m_player.material_tank_update_date, now));
					m_player.material_tank_update_date = now;
					m_bUpdatePlayer = true;
					break;
				case eREWARD_CATEGORY.TIME_SCALE_ARC_CHALLENGE:// アリーナチケット復活
					Log.Info(string.Format("GiveSomething - TIME_SCALE_ARC_CHALLENGE - user_id={0}", m_player.user_id));
					m_player.is_ticket_battle_kakin = 1;
					// The date is set to now when unset or in the future; a past date is kept.
					if (m_player.ticket_battle_update_date == null
						|| (m_player.ticket_battle_update_date != null && m_player.ticket_battle_update_date > DateTime.Now))
					{
						m_player.ticket_battle_update_date = DateTime.Now;
					}
					m_bUpdatePlayer = true;
					break;
				case eREWARD_CATEGORY.EVENT_TOKEN: // 水着トークン
					{
						Log.Info(string.Format("GiveSomething - EVENT_TOKEN - user_id={0}", m_player.user_id));
						if (bCheckLimit)
						{
							if (m_player.pt_event_token + number > MAX_EVENT_TOKEN)
							{
								return false;
							}
						}
						m_player.pt_event_token += number;
						if (m_player.pt_event_token > MAX_EVENT_TOKEN)
						{
							m_player.pt_event_token = MAX_EVENT_TOKEN;
						}
						m_bUpdatePlayer = true;
						break;
					}
				case eREWARD_CATEGORY.SUMMON_STONE: // ガチャ補給券
					{
						if (bCheckLimit)
						{
							if (m_player.num_gacha_fragment + number > MAX_EXCHANGE_GACHA_TICKET)
							{
								return false;
							}
						}
						m_player.num_gacha_fragment += number;
						if (m_player.num_gacha_fragment > MAX_EXCHANGE_GACHA_TICKET)
						{
							m_player.num_gacha_fragment = MAX_EXCHANGE_GACHA_TICKET;
						}
						m_bUpdatePlayer = true;
						break;
					}
				case eREWARD_CATEGORY.UNIT_AURA: // オーラ付与
					Log.Info(string.Format("GiveSomething - user_id={0},aura={1}", m_player.user_id, id));
					m_unitaura.Update(id);
					// The aura is added to the set. The face-icon flag is switched on only if the
					// current icon is this unit.
					if (m_player.uid_face == id)
					{
						m_player.uid_face_aura = 1;
						m_bUpdatePlayer = true;
					}
					break;
				case eREWARD_CATEGORY.EX_POINT: // 追加ポテンシャルポイント
					if (bCheckLimit)
					{
						if (m_player.pt_ex_potential + number > MAX_EXTRA_POTENTIAL_POINT)
						{
							return false;
						}
					}
					m_player.pt_ex_potential += number;
					if (m_player.pt_ex_potential > MAX_EXTRA_POTENTIAL_POINT)
					{
						m_player.pt_ex_potential = MAX_EXTRA_POTENTIAL_POINT;
					}
					m_bUpdatePlayer = true;
					break;
				case eREWARD_CATEGORY.BOOST_ITEM: // 芋煮（経験値上昇）
					Log.Info(string.Format("GiveSomething - user_id={0},boost_id={1}", m_player.user_id, id));
					// The boost id is set even when its master entry is missing, in which case the
					// expiry date is left as it was.
					m_player.event_boost = id;
					MBoostItemMasterData boost;
					if (MBoostItemMaster.Instance.TryGetMasterData(id, out boost))
					{
						// The expiry is now plus Boost_time minutes.
						m_player.event_boost_update_date = DateTime.Now.AddMinutes(boost.Boost_time);
					}
					m_bUpdatePlayer = true;
					break;
				case eREWARD_CATEGORY.UPGREAD_SOUL_TANK_CAP:
					//処理なし
					break;
				default:
					Log.Error(string.Format("GiveSomething - Failed(CATEGORY) - user_id={0}, category={1}, id={2}, number={3}", m_player.user_id, category, id, number));
					break;
			}

			return true;
		}

		/// <summary>
		/// An item id missing from the master changes nothing and returns value unchanged. When the
		/// held amount is already at or above Max_item_inv, nothing is added and 0 is returned.
		/// </summary>
		protected int AddItem(int item_id, int value)
		{
			int amount = m_item.GetValue(item_id);
			MItemMasterData itemdata;
			if (MItemMaster.Instance.TryGetMasterData(item_id, out itemdata))
			{
				if (amount >= itemdata.Max_item_inv)
				{
					value = 0;
				}
				else
				{
					// Below the cap, the new amount is stored clamped to Max_item_inv. Holding 90
					// of a 100 cap and adding 5 stores 95 and returns 5.
					amount += value;
					if (amount > itemdata.Max_item_inv)
					{
						value = amount - itemdata.Max_item_inv;
						amount = itemdata.Max_item_inv;
					}
					m_item.Update(item_id, amount);
				}
			}

			return value;
		}

		/// <summary>
		/// Returns false for an item id missing from the master. Otherwise it tests the amount
		/// after adding against the cap: holding 95 with a cap of 99, adding 4 passes and adding 5
		/// fails.
		/// </summary>
		protected bool CheckItemLimit(int item_id, int value = 0)
		{
			int amount = m_item.GetValue(item_id);
			MItemMasterData itemdata;
			if (MItemMaster.Instance.TryGetMasterData(item_id, out itemdata))
			{
				if (amount + value > itemdata.Max_item_inv)
				{
					return false;
				}
				return true;
			}
			return false;
		}

		#region Virtual
		// godpower can only be manipulated online on the game server
		public virtual void AddGodpower(int gp)
		{

		}

		// itembox manipulation can only happen online on the game server
		public virtual string InsertItemBox(int user_id, ref List<clsItemBoxDetail> lst)
		{
			// In this class nothing is queued and the list is left as passed. Callers concatenate
			// the returned text into their own SQL strings.
			return "";
		}
		public virtual string InsertItemBoxOnce(int user_id, int mid_category, int mid_item, int mid_subject, int number, int num_mon, int num_day, int item_status, bool is_purchase)
		{
			return "";
		}
		#endregion
		/// <summary>
		/// Returns false with nothing changed when the arrays differ in length. Serials with no
		/// matching unit are skipped and the call still returns true.
		/// </summary>
		public bool SetUnitStatus(int[] list_serial, byte[] list_status)
		{
			if (list_serial.Length != list_status.Length)
				return false;

			for (var i = 0; i < list_serial.Length; i++)
			{
				int index;
				if (m_units.TryGetIndex(list_serial[i], out index))
				{
					m_units.aryUnitStatus[index] = list_status[i];
					m_updateUnits.Add(list_serial[i]);
				}
			}
			return true;
		}

		[Obsolete]
		public void UpdateMaterialTank()
		{
		}

		/// <summary>
		/// The capacity comes from the bottom-tank master entry keyed by cnt_material_tank_max, and
		/// the amount is clamped to it. A failed lookup logs and leaves the amount unchanged.
		/// </summary>
		public void AddMaterialTank(int addValue)
		{
			MSoulTankBottomMaster tank_bottom_master = MSoulTankBottomMaster.Instance;
			MSoulTankBottomMasterData tank;
			if (!tank_bottom_master.TryGetMasterData((int)m_player.cnt_material_tank_max, out tank))
			{
				Log.Error("UpdateMaterialTank - Failed(MSoulTankBottomMaster)");
				return;
			}
			var max_mat = tank.Tank_volume;
			m_player.cnt_material_tank += addValue;
			if (m_player.cnt_material_tank > max_mat)
				m_player.cnt_material_tank = max_mat;
		}

		/// <summary>
		/// Returns an all-zero response while the tank's next-available time lies ahead. A null
		/// time does not block, since the comparison with null is false. Returns null when a master
		/// lookup fails.
		/// </summary>
		public ResDsTakeMaterial TakeMaterialFromTank(float mat1_rate_bot, float mat1_rate_top, float mat2_rate_bot, float mat2_rate_top)
		{
			var res = new ResDsTakeMaterial();
			res.ary_number = new int[3];
			res.ary_type = new int[3];

			DateTime now = DateTime.Now;

			// 更新可能か
			if (now < m_player.material_tank_update_date)
				return res;

			var mat_total = 0;

			MGodLevelMasterData godlevel;
			if (MGodLevelMaster.Instance.TryGetMasterData((int)m_player.num_godlevel, out godlevel))
			{
				MSoulTankTopMasterData soultanktop;
				if (MSoulTankTopMaster.Instance.TryGetMasterData(godlevel.Matz_tank_add, out soultanktop))
				{
					mat_total = soultanktop.Reward_tank;
					// The next-available time is pushed Unlock_time hours ahead before the
					// materials are added.
					m_player.material_tank_update_date = now.AddHours(soultanktop.Unlock_time);
					m_bUpdatePlayer = true;
				}
				else
				{
					Log.Error(string.Concat("TakeMaterialFromTank - MSoulTankTopMasterData id=", godlevel.Matz_tank_add));
					return null;
				}
			}
			else
			{
				Log.Error(string.Concat("TakeMaterialFromTank - MGodLevelMasterData lv=", m_player.num_godlevel));
				return null;
			}

			int mat_1k = 0;
			int mat_2k = 0;
			int mat_3k = 0;

			// Splits mat_total into three amounts using the two rate ranges. The 3k amount goes to
			// fire, 2k to water and 1k to wind.
			Utility.CalcMatNum(out mat_1k, out mat_2k, out mat_3k, mat_total,
				mat1_rate_bot, mat1_rate_top, mat2_rate_bot, mat2_rate_top);

			res.ary_type[0] = (int)eITEM.CRAFT_MATERIAL_FIRE;
			res.ary_type[1] = (int)eITEM.CRAFT_MATERIAL_WATER;
			res.ary_type[2] = (int)eITEM.CRAFT_MATERIAL_WIND;

			// Each reported number is AddItem's return value, so a material already at its cap
			// reports 0.
			res.ary_number[0] = this.AddItem((int)eITEM.CRAFT_MATERIAL_FIRE, mat_3k);
			res.ary_number[1] = this.AddItem((int)eITEM.CRAFT_MATERIAL_WATER, mat_2k);
			res.ary_number[2] = this.AddItem((int)eITEM.CRAFT_MATERIAL_WIND, mat_1k);

			Log.Info(string.Format("total={0}, matC={1}, matB={2}, matA={3}", mat_total, mat_1k, mat_2k, mat_3k));

			UserLog("tank", string.Format("{0},{1},{2}", res.ary_number[0], res.ary_number[1], res.ary_number[2]));
			return res;
		}

		public ResDsUpgradeMaterialTank UpgradeMaterialTank()
		{
			var res = new ResDsUpgradeMaterialTank();
			res.result = eRESULT_UPGARADE.FAILED_LACK_OF_GP;
			return res;
		}

		public void UpdateEmotion(int emotion1, int emotion2, int emotion3)
		{
			m_player.stamp1 = emotion1;
			m_player.stamp2 = emotion2;
			m_player.stamp3 = emotion3;
			m_bUpdatePlayer = true;
		}

		/// <summary>
		/// reward_level stays 0 unless the stored season is exactly one behind. A player with no
		/// tank date gets first-time setup only: tank date set to now and the current season
		/// stored, with no level reset.
		/// </summary>
		public void CheckSeason(int current_season, ref DateTime season_start, out int reward_level)
		{
			reward_level = 0;
			// PlayerDataを更新する前にDBを初期化し、初期化対象を選別する
			if (m_player.material_tank_update_date == null)
			{
				m_player.material_tank_update_date = DateTime.Now;
				m_player.num_game_season = current_season;
				m_bUpdatePlayer = true;
				return;
			}

			// Nothing changes when the stored season is current or ahead.
			if (m_player.num_game_season < current_season)
			{
				// シーズンアップのために一時保存
				int old_level = (int)m_player.num_godlevel;
				int old_season = (int)m_player.num_game_season;
				int old_exp = (int)m_player.pt_godlevel_exp;

				// Rank報酬対象レベル取得
				if (current_season - m_player.num_game_season == 1)
				{
					// Only a one-season gap yields a reward level. Going from season 3 to 5 resets
					// the level but leaves reward_level at 0.
					reward_level = (int)m_player.num_godlevel;
				}

				// シーズンを進めるごとにGode Levelをリセットし、最終的に残ったGod Levelが設定される
				int loop = current_season - (int)m_player.num_game_season;

				// 現在のGode Levelの必要経験値を算出し、Rankポイント加算分を含めリセット後の残り経験値を決定する
				MGodLevelMasterData godlevel;
				if (MGodLevelMaster.Instance.TryGetMasterData((int)m_player.num_godlevel - 1, out godlevel))
				{
					if (m_player.pt_godlevel_exp > godlevel.Rankup_level_point)
					{
						// Experience above the Rankup_level_point of the entry looked up with
						// num_godlevel - 1 cancels one of the pending resets.
						loop--;
					}
				}

				// loop is passed to ResetGodLevel with the current level.
				m_player.num_godlevel = MasterDataUtility.ResetGodLevel((int)m_player.num_godlevel, loop);
				m_player.num_game_season = current_season;
				// Experience is set to the Rankup_level_point of the entry looked up with the new
				// num_godlevel - 1, or 0 when that entry is missing.
				if (MGodLevelMaster.Instance.TryGetMasterData((int)m_player.num_godlevel - 1, out godlevel))
				{
					m_player.pt_godlevel_exp = godlevel.Rankup_level_point;
				}
				else
				{
					m_player.pt_godlevel_exp = 0;
				}

				// NOTE: 繰り越し無しの場合はMyRoom開放後にタンクを開始するようにする
				if (m_player.st_tutorial_complete <= (int)eFIRST_LANCH_FLAG.UPDATE_429_MYROOM_COMPLETE)
				{
					Log.Info(string.Format("PlayerDataSet::CheckSeason No Reset Tank uid={0} st={1}", m_player.user_id, m_player.st_tutorial_complete));
				}
				else
				{
					// Only players whose tutorial flag is past UPDATE_429_MYROOM_COMPLETE get
					// their tank schedule reset.
					ResetTank(season_start);
				}
				m_bUpdatePlayer = true;
				Log.Info(string.Format("PlayerDataSet::CheckSeason - Level Reset - user_id={6}, season:{0}->{1}, lv:{2}->{3}, exp:{4}->{5}", old_season, m_player.num_game_season, old_level, m_player.num_godlevel, old_exp, m_player.pt_godlevel_exp, m_player.user_id));
			}
		}

		// シーズンを跨いでいる最初のソウルタンク更新日時を初期化
		private void ResetTank(DateTime date)
		{
			// Reads the god level after CheckSeason has reset it, and schedules the tank at season
			// start plus Unlock_time hours. A failed lookup logs and leaves the date as it was.
			MGodLevelMasterData godlevel;
			if (MGodLevelMaster.Instance.TryGetMasterData((int)m_player.num_godlevel, out godlevel))
			{
				MSoulTankTopMasterData soultanktop;
				if (MSoulTankTopMaster.Instance.TryGetMasterData(godlevel.Matz_tank_add, out soultanktop))
				{
					m_player.material_tank_update_date = date.AddHours(soultanktop.Unlock_time);
				}
				else
				{
					Log.Error(string.Concat("ResetTank - MSoulTankTopMasterData id=", godlevel.Matz_tank_add));
				}
			}
			else
			{
				Log.Error(string.Concat("ResetTank - MGodLevelMasterData lv=", m_player.num_godlevel));
			}
		}

		public DateTime? GetPostSnsTwitter()
		{
			return m_player.last_twitter_tweet_date;
		}

		/// <summary>
		/// Stores the posting time, marks the player changed and writes a user log entry.
		/// </summary>
		public void UpdatePostSnsTwitter(DateTime dt)
		{
			m_player.last_twitter_tweet_date = dt;
			m_bUpdatePlayer = true;
			UserLog("twitter");
		}

		public DateTime? GetPostSnsLobi()
		{
			return m_player.last_lobi_post_date;
		}

		/// <summary>
		/// Same as the Twitter variant, but for the Lobi posting time.
		/// </summary>
		public void UpdatePostSnsLobi(DateTime dt)
		{
			m_player.last_lobi_post_date = dt;
			m_bUpdatePlayer = true;
			UserLog("lobi");
		}

		/// <summary>
		/// A slot counts as filled when its value is at least ONLY_KAKIN. lv must be above the
		/// filled count and between 1 and 4. The cost comes from the extra-potential master, is
		/// checked against pt_ex_potential and is deducted on success.
		/// </summary>
		public ResDsAddExtraPotential AddExtraPotential(int serial, int lv)
		{
			var res = new ResDsAddExtraPotential();
			int index;
			if (!m_units.TryGetIndex(serial, out index))
			{
				res.add_result = eRESULT_GROW_UNIT.FAILED;
				res.Result = 1;
				Log.Error("AddExtraPotential - Failed (TryGetIndex)");
				return res;
			}

			// レベルチェック
			var old_potential_level = 0;
			// Each filled slot adds one: slots 0 and 1 filled give a level of 2.
			if (m_units.aryExPotential0[index] >= (int)eEX_POTENTIAL_NUM.ONLY_KAKIN)
			{
				old_potential_level++;
			}
			if (m_units.aryExPotential1[index] >= (int)eEX_POTENTIAL_NUM.ONLY_KAKIN)
			{
				old_potential_level++;
			}
			if (m_units.aryExPotential2[index] >= (int)eEX_POTENTIAL_NUM.ONLY_KAKIN)
			{
				old_potential_level++;
			}
			if (m_units.aryExPotential3[index] >= (int)eEX_POTENTIAL_NUM.ONLY_KAKIN)
			{
				old_potential_level++;
			}
			// With two slots filled, lv 1 or 2 fails and lv 3 passes.
			if (old_potential_level >= lv)
			{
				res.add_result = eRESULT_GROW_UNIT.FAILED;
				res.Result = 1;
				Log.Error(string.Format("AddExtraPotential - Failed (Lv) now={0} target={1}", old_potential_level, lv));
				return res;
			}

			MUnitMasterData unit;
			if (!MUnitMaster.Instance.TryGetMasterData(m_units.aryCollectNo[index], out unit))
			{
				res.add_result = eRESULT_GROW_UNIT.FAILED;
				res.Result = 1;
				Log.Error(string.Format("AddExtraPotential - Failed (MUnitMasterData) target={0}", m_units.aryCollectNo[index]));
				return res;
			}

			MExtraPotentialMasterData exPote;
			if (!MExtraPotentialMaster.Instance.TryGetMasterData(unit.Ex_pote_set, out exPote))
			{
				res.add_result = eRESULT_GROW_UNIT.FAILED;
				res.Result = 1;
				Log.Error(string.Format("AddExtraPotential - Failed (MExtraPotentialMasterData) target={0}", m_units.aryCollectNo[index]));
				return res;
			}

			int need_point = -1;
			// The master fields run in reverse: lv 1 uses Unlock_expoint_4 and lv 4 uses
			// Unlock_expoint_1.
			switch (lv)
			{
				case 1:
					need_point = exPote.Unlock_expoint_4;
					break;
				case 2:
					need_point = exPote.Unlock_expoint_3;
					break;
				case 3:
					need_point = exPote.Unlock_expoint_2;
					break;
				case 4:
					need_point = exPote.Unlock_expoint_1;
					break;
				default:
					res.add_result = eRESULT_GROW_UNIT.FAILED;
					res.Result = 1;
					Log.Error(string.Format("AddExtraPotential - Failed (NeedLV) target={0}", lv));
					return res;
			}

			// The points are checked before any slot is written, so a shortfall changes nothing.
			if (m_player.pt_ex_potential < need_point)
			{
				res.add_result = eRESULT_GROW_UNIT.FAILED_LACK_OF_MATERIAL;
				Log.Info("AddExtraPotential - Failed (FAILED_LACK_OF_MATERIAL_AND_GP) user_id=" + m_player.user_id);
				return res;
			}

			// 追加ポテンシャル挿入
			switch (lv)
			{
				// lv n writes slot n - 1 from the reversed master field, using the same mapping as
				// the cost above.
				case 1:
					m_units.aryExPotential0[index] = exPote.Ex_potential_4;
					break;
				case 2:
					m_units.aryExPotential1[index] = exPote.Ex_potential_3;
					break;
				case 3:
					m_units.aryExPotential2[index] = exPote.Ex_potential_2;
					break;
				case 4:
					m_units.aryExPotential3[index] = exPote.Ex_potential_1;
					break;
			}

			// The cost is deducted after the slot is filled, and the player is marked changed.
			m_player.pt_ex_potential -= need_point;
			m_bUpdatePlayer = true;
			Log.Info(string.Format("AddExtraPotential - Success serial={0} unit={1} lv={2} expoint={3}", serial, m_units.aryCollectNo[index], lv, m_player.pt_ex_potential));
			m_updateUnits.Add(serial);

			UserLog("addextrapotential", m_units.aryCollectNo[index] + "," + lv + ",");
			return res;
		}

		/// <summary>
		/// Charges the quest's three energy-bottle prices and records quest.Condition_a as cleared
		/// with value 0. It uses the same new-versus-update rule and array rebuild as UpdateQuest.
		/// An unknown quest or too few bottles sets Result to 1 and changes nothing.
		/// </summary>
		public ResDsOpenQuestPurchase OpenQuestPurchase(int quest_id)
		{
			var res = new ResDsOpenQuestPurchase();
			MQuestMasterData quest;
			if (!MQuestMaster.Instance.TryGetMasterData(quest_id, out quest))
			{
				res.Result = 1;
				Log.Error(string.Format("OpenQuestPurchase - Failed (QID) uid={0} qid={1}", m_player.user_id, quest_id));
				return res;
			}

			int chip_normal = m_item.GetValue((int)eITEM.NORMAL_ENERGY_BOTTLE);
			int chip_hard = m_item.GetValue((int)eITEM.HIGH_ENERGY_BOTTLE);
			int chip_god = m_item.GetValue((int)eITEM.GOD_ENERGY_BOTTLE);

			int item_n = quest.Energy_price_n;
			int item_h = quest.Energy_price_h;
			int item_g = quest.Energy_price_g;

			// These become the remaining counts. Any negative one fails the purchase below.
			chip_normal -= item_n;
			chip_hard -= item_h;
			chip_god -= item_g;
			Log.Info(string.Format("OpenQuestPurchase - user_id={3}, qid={7}, reqqid={8}, Need Material={0},{1},{2} have={4},{5},{6}",
				item_n, item_h, item_g, m_player.user_id, chip_normal, chip_hard, chip_god, quest_id, quest.Condition_a));

			// 素材枚数不足
			if (chip_normal < 0 || chip_hard < 0 || chip_god < 0)
			{
				res.Result = 1;
				Log.Info("OpenQuestPurchase - Failed (FAILED_LACK_OF_MATERIAL_AND_GP) user_id=" + m_player.user_id);
				return res;
			}

			if (m_quest == null)
				m_quest = new PlayerDataQuest { ary_mid = new int[0], ary_value = new int[0] };
			var currentQuestData = new Dictionary<int, int>();
			for (var i = 0; i < m_quest.ary_mid.Length; i++)
			{
				currentQuestData[m_quest.ary_mid[i]] = m_quest.ary_value[i];
			}
			// The recorded clear is quest.Condition_a, read from the quest's master entry, not the
			// requested quest_id.
			var questId = quest.Condition_a;
			var questValue = 0;
			UpdateBattleStudyProgress(questId);

			// クエストクリアを今回登録分に加える
			if (!currentQuestData.ContainsKey(questId))
			{
				m_newQuest.Add(questId, questValue);
			}
			else
			{
				if (m_newQuest.ContainsKey(questId))
				{
					m_newQuest[questId] = questValue;
				}
				else
				{
					m_updateQuest[questId] = questValue;
				}
			}

			currentQuestData[questId] = questValue;

			m_quest.ary_mid = new int[currentQuestData.Count];
			m_quest.ary_value = new int[currentQuestData.Count];
			int i_ = 0;
			foreach (var kvp in currentQuestData)
			{
				m_quest.ary_mid[i_] = kvp.Key;
				m_quest.ary_value[i_] = kvp.Value;
				i_++;
			}
			Log.Info(string.Format("OpenQuestPurchase - success user_id={0}, uid={1}", m_player.user_id, quest_id));

			// The remaining counts are written only after the quest list is rebuilt, and only on
			// success.
			m_item.Update(2, chip_normal);
			m_item.Update(3, chip_hard);
			m_item.Update(4, chip_god);
			m_bUpdatePlayer = true;
			return res;
		}

		/// <summary>
		/// Records the same cleared quest as OpenQuestPurchase, with value 0, but charges no items
		/// and returns no result. An unknown quest id is logged and nothing changes.
		/// </summary>
		public void OpenQuestPurchaseStorebox(int quest_id)
		{
			MQuestMasterData quest;
			if (!MQuestMaster.Instance.TryGetMasterData(quest_id, out quest))
			{
				Log.Error(string.Format("OpenQuestPurchaseStorebox - Failed (QID) uid={0} qid={1}", m_player.user_id, quest_id));
				return;
			}

			if (m_quest == null)
				m_quest = new PlayerDataQuest { ary_mid = new int[0], ary_value = new int[0] };
			var currentQuestData = new Dictionary<int, int>();
			for (var i = 0; i < m_quest.ary_mid.Length; i++)
			{
				currentQuestData[m_quest.ary_mid[i]] = m_quest.ary_value[i];
			}
			var questId = quest.Condition_a;
			var questValue = 0;
			UpdateBattleStudyProgress(questId);

			// クエストクリアを今回登録分に加える
			if (!currentQuestData.ContainsKey(questId))
			{
				m_newQuest.Add(questId, questValue);
			}
			else
			{
				if (m_newQuest.ContainsKey(questId))
				{
					m_newQuest[questId] = questValue;
				}
				else
				{
					m_updateQuest[questId] = questValue;
				}
			}

			currentQuestData[questId] = questValue;

			m_quest.ary_mid = new int[currentQuestData.Count];
			m_quest.ary_value = new int[currentQuestData.Count];
			int i_ = 0;
			foreach (var kvp in currentQuestData)
			{
				m_quest.ary_mid[i_] = kvp.Key;
				m_quest.ary_value[i_] = kvp.Value;
				i_++;
			}
		}
	}
}
