/*
 * These classes hold player data on the client; server packets fill them, and some of them are
 * turned back into packets. Profile, rival, quest, score and troop classes each take their packet
 * through a SetPacket method. The score and troop managers also track which ids changed since the
 * last GetPacket, so only those go back out. Quest and score lookups rely on MasterDataUtility to
 * map categories to status ids and to work out which quests are open. CScoreData forwards every
 * added score to its CDailyScore, which tracks progress against daily challenge goals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ord.Common.PlayerData;
using Ord.Common;
using Ord.Client.PlayerData;
using Ord.Common.Packet;

namespace Ord.Client.PlayerData
{
	using Common = Ord.Common;
	////////////////////////////////////////////
	// プロフィール情報
	////////////////////////////////////////////
	public class CProfileDetail : CProfileData
	{
		////////////////////////////////////////////
		// 神ランクの経験値
		public int GodLevelExp		{ get; protected set; }
		////////////////////////////////////////////
		// ブラックポイント
		public int BlackPoint		{ get; protected set; }
		////////////////////////////////////////////
		// いいね！ポイント
		public int GoodGamePoint	{ get; protected set; }
		////////////////////////////////////////////
		// 最大ユニット数
		public int MaxUnitCount		{ get; protected set; }
		////////////////////////////////////////////
		// 最大軍団数
		public int MaxCorpsCount 	{ get; protected set; }
		////////////////////////////////////////////
		// 聖杯の短剣本数
		public int AltarCount		{ get; protected set; }
		////////////////////////////////////////////
		// 編成軍団
		public int CorpsNo			{ get; protected set; }
		////////////////////////////////////////////
		// 素材タンクの数
		public int MaterialTankCount { get; protected set; }
		////////////////////////////////////////////
		// 素材タンクの最大数
		public int MaxMaterialTankCount { get; protected set; }
		////////////////////////////////////////////
		// 世界大戦の購入数
		public int WorldBattleCount { get; protected set; }
		////////////////////////////////////////////
		// 闘技場ポイント
		public int ArenaPoint		{ get; protected set; }
		////////////////////////////////////////////
		// チャレンジポイント
		public int ChallengePoint	{ get; protected set; }
		////////////////////////////////////////////
		// 使用中のスタンプ１
		public int Emotion1			{ get; protected set; }
		////////////////////////////////////////////
		// 使用中のスタンプ２
		public int Emotion2			{ get; protected set; }
		////////////////////////////////////////////
		// 使用中のスタンプ３
		public int Emotion3			{ get; protected set; }
		////////////////////////////////////////////
		// チュートリアルが完了しているか
		public bool TutorialComplete{ get; protected set; }
		////////////////////////////////////////////
		// 世界大戦クリアで付与されるランキング情報保持
		public int WorldBattleRanking	{ get; protected set; }
		////////////////////////////////////////////
		// G-DASH
		public int GodPower			{ get; protected set; }
		////////////////////////////////////////////
		// 開拓チケット
		public int Ticket			{ get; protected set; }
		////////////////////////////////////////////
		// ログイン日数
		public int Login			{ get; protected set; }
		////////////////////////////////////////////
		// ゲーム開始時間
		public long TankOpenDateTime { get; protected set; }
		
		public int SeasonID		{ get; protected set; }

		/// <summary>
		/// イベントトークン
		/// </summary>
		public int Token { get; protected set;}

		public int ExPotentialPoint { get; protected set; }
		

		////////////////////////////////////////////
		// パケットからデータ更新
		public void SetPacket(PlayerDataPlayer packet)
		{
			// A null packet leaves every property as it was.
			if (packet == null)
			{
				return;
			}

			// Missing packet fields fall back to 0, or an empty name; Aura is true only when the
			// face aura value is exactly 1.
			PlayerName					= packet.name ?? string.Empty;
			NickName					= packet.nickname ?? 0;
			FaceIcon					= packet.uid_face ?? 0;
			GodLevel					= packet.num_godlevel ?? 0;
			Message						= packet.message;
			UserID						= packet.user_id ?? 0;
			Aura						= (packet.uid_face_aura ?? 0) == 1;

			GodLevelExp					= packet.pt_godlevel_exp ?? 0;
			BlackPoint					= packet.pt_black ?? 0;
			GoodGamePoint				= packet.pt_goodgame ?? 0;
			MaxUnitCount				= packet.cnt_maxunit ?? 0;
			MaxCorpsCount 				= packet.cnt_maxcorps_no ?? 0;
			// AltarCount, ArenaPoint, ChallengePoint and GodPower are reset to 0 on each update
			// rather than taken from the packet; GodPower is set afterwards through SetGodPower.
			AltarCount					= 0;
			CorpsNo						= packet.set_corps_no ?? 0;
			MaterialTankCount			= (int)(packet.cnt_material_tank ?? 0);
			MaxMaterialTankCount		= packet.cnt_material_tank_max ?? 0;
			WorldBattleCount			= packet.cnt_worldbattle ?? 0;
			ArenaPoint					= 0;
			ChallengePoint				= 0;
			Emotion1					= packet.stamp1 ?? 0;
			Emotion2					= packet.stamp2 ?? 0;
			Emotion3					= packet.stamp3 ?? 0;
			// The tutorial counts as complete once the stored phase reaches TUTORIAL_COMPLETE, so
			// any later phase also counts.
			TutorialComplete			= (packet.st_tutorial_complete ?? 0) >= (int)Ord.Common.Enum.eTutorialPhase.TUTORIAL_COMPLETE;
			WorldBattleRanking			= packet.rank_wb ?? 0;
			ExPotentialPoint			= packet.pt_ex_potential ?? 0;

			GodPower					= 0;
			Ticket						= packet.num_ticket ?? 0;
			// Login defaults to 1 rather than 0 when the packet has no count.
			Login						= packet.cnt_login ?? 1;
			TankOpenDateTime       		= packet.l_material_tank_update_date;
			SeasonID					= packet.num_game_season ?? 0;
			Token						= packet.pt_event_token ?? 0;
		}

		////////////////////////////////////////////
		// GODパワー更新
		public void SetGodPower(int num)
		{
			GodPower		= num;
		}

		////////////////////////////////////////////
		// 強化ポイント更新
		public void SetExPotentialPoint(int num)
		{
			ExPotentialPoint = num;
		}
	}


	////////////////////////////////////////////
	// クエストデータ
	public class CQuestData
	{
		/// <summary>
		/// Maps each quest id to its best score. A key means the quest is open, a value above 0
		/// means it has been cleared, and 0 means it is open but not yet cleared.
		/// </summary>
		private Dictionary< int, int > m_dictQuest;

		public CQuestData()
		{
			m_dictQuest = new Dictionary<int,int>();
			Initialize();
		}

		public List< int > GetOpenQuest()
		{
			return m_dictQuest.Keys.ToList();
		}
		public bool IsClear(int questID)
		{
			int value;
			if(m_dictQuest.TryGetValue(questID, out value))
			{
				if(value > 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Unknown quests and open but uncleared quests both return 0.
		/// </summary>
		public int GetScore(int questID)
		{
			int value;
			if(!m_dictQuest.TryGetValue(questID, out value))
			{
				value = 0;
			}
			return value;
		}

		/// <summary>
		/// Ignores quests that are not open. On the first clear (stored score 0) it asks master
		/// data for newly unlocked quests, passing the cleared list taken before this quest's score
		/// is written, and adds each new id with score 0. The score is then kept only if it is
		/// higher: stored 300 with a new score of 200 leaves 300, while stored 0 with a score of
		/// 300 opens new quests and stores 300.
		/// </summary>
		public void ClearQuest(int questID, int score)
		{
			if(m_dictQuest.ContainsKey(questID))
			{
				int count = m_dictQuest[questID];
				if(count == 0)
				{
					IEnumerable<int> newQuests = Ord.Common.MasterDataUtility.GetNewOpenQuest(questID, GetClearQuest() );
					foreach( var newID in newQuests )
					{
						if( !m_dictQuest.ContainsKey(newID ))
						{
							m_dictQuest.Add( newID, 0 );
						}
					}
				}
				if(count < score)
				{
					m_dictQuest[questID] = score;
				}
			}
		}

		/// <summary>
		/// A null packet or a missing array resets the data to the default open quest list.
		/// </summary>
		public void SetPacket(PlayerDataQuest packet)
		{
			if(packet == null)
			{
				Initialize();
				return ;
			}

			if(packet.ary_value == null || packet.ary_mid == null)
			{
				Initialize();
				return ;
			}

			m_dictQuest.Clear();
			// The open list is rebuilt from the quest ids in the packet before any scores are
			// written.
			IEnumerable<int> openQuestList = Ord.Common.MasterDataUtility.CreateOpenQuestList(packet.ary_mid);
			foreach(var id in openQuestList)
			{
				m_dictQuest.Add(id, 0);
			}

			for(int i=0 ; i<packet.ary_mid.Length ; i++)
			{
				// ary_mid and ary_value are parallel arrays, and the indexer also adds any id that
				// is not in the open list.
				m_dictQuest[packet.ary_mid[i]] = packet.ary_value[i];
			}
		}

		/// <summary>
		/// Returns the ids of quests with a score above 0.
		/// </summary>
		private List<int> GetClearQuest()
		{
			return m_dictQuest.Where( x => x.Value > 0 ).Select( x => x.Key ).ToList();
		}

		/// <summary>
		/// Default state: only the quests that master data reports as open for a null id list, each
		/// with score 0.
		/// </summary>
		private void Initialize()
		{
			m_dictQuest.Clear();
			IEnumerable<int> openQuestList = Ord.Common.MasterDataUtility.CreateOpenQuestList(null);
			foreach(var id in openQuestList)
			{
				m_dictQuest.Add(id, 0);
			}
		}
	}


	////////////////////////////////////////////////////////////
	// 関係を持っているプレイヤーの簡易情報
	public class CRivalData : CProfileData
	{

		public Ord.Common.eRivalStatus		Relation 	{ get; set; }
		public Ord.Common.ePLAYER_ONLINE_STATE	PlayerOnlineState{ get; protected set; }
		public int				ElapsedTime	{ get; protected set; }

		/// <summary>
		/// Reads entry i of each of the packet's parallel list arrays, so i must be within every
		/// list.
		/// </summary>
		public void SetPacket(ResFsClRivalList packet, int i)
		{
			PlayerID					= packet.list_player_id[i];
			UserID						= packet.list_user_id[i];
			Relation					= (eRivalStatus)packet.list_relation[i];
			
			PlayerName					= packet.list_name[i];
			NickName					= packet.list_nickname[i];
			GodLevel					= packet.list_godlevel[i];
			FaceIcon					= packet.list_face[i];
			Message						= packet.list_message[i];
			PlayerOnlineState			= (ePLAYER_ONLINE_STATE)packet.list_is_online[i];
			
			ElapsedTime					= packet.list_elapsed_time[i];
			Aura						= (packet.list_face_aura[i] == 1);
			
		}

		/// <summary>
		/// True only when this instance is a CRivalDetail, which is how a plain list entry is told
		/// apart from one that has loaded details.
		/// </summary>
		public bool IsDetail()
		{
			return this is CRivalDetail;
		}
	}

////////////////////////////////////////////////////////////
	// 関係を持っているプレイヤーの詳細情報
	public class CRivalDetail : CRivalData
	{
		public CRivalDetail()
		{
		}

		/// <summary>
		/// Copies the list-level fields so a detail object can start from an existing list entry
		/// before its detail packet arrives.
		/// </summary>
		public CRivalDetail(CRivalData data)
		{
			PlayerID					= data.PlayerID;
			UserID						= data.UserID;
			Relation					= data.Relation;
			
			PlayerName					= data.PlayerName;
			NickName					= data.NickName;
			GodLevel					= data.GodLevel;
			FaceIcon					= data.FaceIcon;
			Message						= data.Message;
			PlayerOnlineState			= data.PlayerOnlineState;
			
			ElapsedTime					= data.ElapsedTime;
			Aura						= data.Aura;
		}

		public COneTroopData< Ord.Client.PlayerData.COneUnitData > Troop{ get; private set; }
		public int		FollowCount		{ get; private set; }
		public int		FollowerCount	{ get; private set; }
		/// <summary>
		/// Score for each status id for this player; detail packets merge into it and never clear
		/// it.
		/// </summary>
		Dictionary<int, int> m_dictScore = new Dictionary<int, int>();

		public void SetPacket(ResFsClRivalDetail packet)
		{
			Relation					= (eRivalStatus)packet.relation;
			// For a blacklisted player only the relation is updated, and every other field keeps
			// its earlier value.
			if (Relation == eRivalStatus.BLACK)
				return;

			FollowCount					= packet.cnt_follow;
			FollowerCount				= packet.cnt_follower;

			PlayerID					= packet.player_id;
			UserID						= packet.target_id;
			
			PlayerName					= packet.name;
			NickName					= packet.nickname;
			GodLevel					= packet.godlevel;
			FaceIcon					= packet.face;
			Message						= packet.message;
			PlayerOnlineState			= (ePLAYER_ONLINE_STATE)packet.is_online;
			
			ElapsedTime					= packet.elapsed_time;
			Aura						= (packet.face_aura == 1);
			
			COneTroopData< Ord.Client.PlayerData.COneUnitData > t = new COneTroopData< Ord.Client.PlayerData.COneUnitData >();
			// Fills every slot of a new troop from the same index of the packet's unit arrays,
			// with the unit id derived from collect number and skin; the new troop replaces Troop
			// only after all slots are set.
			for (int i=0; i<t.UnitNumber; ++i)
			{
				int uniqueID			= Ord.Common.MasterDataUtility.GetUnitListIDFromUnitAndSkin(packet.aryCollectNo[i], packet.arySkin[i]);
				t[i] = new COneUnitData(
					i,
					uniqueID,
					packet.aryExPotential0[i],
					packet.aryExPotential1[i], 
					packet.aryExPotential2[i], 
					packet.aryExPotential3[i],
					packet.aryPotential[i],packet.aryGrowth[i],
					packet.aryUnitAura[i],
					0 );
			}
			
			Troop						= t;

			// このプレイヤーのスコア情報を更新
			{
				// Scores are written only when both arrays are present, and keys and values are
				// paired by index.
				if(packet.aryScoreKey != null && packet.aryScoreVal != null)
				{
					// 値を設定
					for(int i=0 ; i<packet.aryScoreKey.Length ; i++)
					{
						int key = packet.aryScoreKey[i];
						int val = packet.aryScoreVal[i];
						m_dictScore[key] = val;
					}
				}
			}
		}

		public int GetScore(Ord.Common.Enum.eREFER_CATEGORY category, int id)
		{
			// Maps the category and id to a status id; a result of 0 or below yields a score of 0
			// without any lookup.
			int scoreID = Ord.Common.MasterDataUtility.GetReferStatusID(category,id);
			if(scoreID > 0)
			{
				return GetScore(scoreID);
			}
			else
			{
				return 0;
			}
		}

		public int GetScore(int id)
		{
			if(!m_dictScore.ContainsKey(id))
			{
				return 0;
			}
			return m_dictScore[id];
		}
	}

	////////////////////////////////////////////////////////////
	// 関係を持っているプレイヤーのデータを保持
	public class CRivalDataManager
	{
		/// <summary>
		/// These three lists are public, and the SetPacket methods below append to them.
		/// </summary>
		public List<CRivalData> FollowList = new List<CRivalData>();
		public List<CRivalData> FollowerList = new List<CRivalData>();
		public List<CRivalData> BlackList = new List<CRivalData>();

		/// <summary>
		/// Appends one CRivalData for each user id without clearing the list, so repeated packets
		/// add to what is already there; a packet with no user id array adds nothing.
		/// </summary>
		private void SetPacket(List<CRivalData> list, ResFsClRivalList packet)
		{
			if (packet.list_user_id == null)
				return;

			int	num	= packet.list_user_id.Length;
			for (int i=0; i<num; ++i)
			{
				CRivalData data		= new CRivalData();
				data.SetPacket(packet,i);
				list.Add(data);
			}
		}

		public void SetPacketFollowerList(ResFsClRivalList packet)
		{
			SetPacket(FollowerList, packet);
		}

		public void SetPacketFollowList(ResFsClRivalList packet)
		{
			SetPacket(FollowList, packet);
		}

		public void SetPacketBlackList(ResFsClRivalList packet)
		{
			SetPacket(BlackList, packet);
		}
	}

	////////////////////////////////////////////////////////////

	////////////////////////////////////////////
	// スコアデータ
	public class CScoreData
	{
		/// <summary>
		/// Running total for each status id.
		/// </summary>
		private Dictionary< int, int > m_dictScore;
		/// <summary>
		/// Status ids changed since the last GetPacket; both AddScore and SetScore mark ids here.
		/// </summary>
		private HashSet< int > m_updateList;

		/// <summary>
		/// Snapshot of the changed ids, refreshed by GetUpdateList and returned by UpdateList.
		/// </summary>
		public int[] m_updateScoreList;

		public CDailyScore DailyScore = new CDailyScore();

		public CScoreData()
		{
			m_dictScore = new Dictionary<int,int>();
			m_updateList = new HashSet<int>();
		}

		public int[] UpdateList
		{
			get
			{
				return m_updateScoreList;
			}
		}

		/// <summary>
		/// スコアを加算する
		/// </summary>
		public void AddScore(Ord.Common.Enum.eREFER_CATEGORY category, int id, int value )
		{
			int scoreID = Ord.Common.MasterDataUtility.GetReferStatusID(category,id);
			// Unmapped ids (status id 0 or below) are ignored entirely, including the analytics
			// events.
			if(scoreID > 0)
			{
				AddScore(scoreID,value);

				// Analytics events fire only for the COUNT_ALL_SUM category, where id itself is
				// read as a status value; other ids in that category only add to the score.
				if(category == Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM)
				{
					switch((Common.Enum.eREFER_STATUS)id )
					{
					case Common.Enum.eREFER_STATUS.COUNT_TOTAL_WORLD_BATTLE_MULTIPLE:		// Gミッションレベルアップ
						MetapsAnalyticsScript.TrackEvent("Game_Battle", "Godgame");
						break;
					case Common.Enum.eREFER_STATUS.COUNT_TOTAL_EVENT_BATTLE://イベント撤退
						MetapsAnalyticsScript.TrackEvent("Game_Battle", "Event");
						break;
					case Common.Enum.eREFER_STATUS.COUNT_QUEST_ENTER:	// 冒険撤退
						MetapsAnalyticsScript.TrackEvent("Game_Battle", "SinglePlay");
						break;
					case Common.Enum.eREFER_STATUS.COUNT_KURIKIYO_GACHA:	// クリキヨノ使用１
						MetapsAnalyticsScript.TrackEvent("Game_Kurikiyo", "Consume1");
						break;
					case Common.Enum.eREFER_STATUS.COUNT_DECK_OK_TAPED:		// 編成完了
						MetapsAnalyticsScript.TrackEvent("Game_Troops", "OK");
						break;
					case Common.Enum.eREFER_STATUS.COUNT_TOTAL_CRAFT:		// 軍団の聖杯錬成完了
						MetapsAnalyticsScript.TrackEvent("Game_Sanctuary", "Craft");
						break;
					case Common.Enum.eREFER_STATUS.COUNT_UNIT_GROWTH:	// 軍団の聖杯熟練
						MetapsAnalyticsScript.TrackEvent("Game_Sanctuary", "Mastery");
						break;
					case Common.Enum.eREFER_STATUS.COUNT_UNIT_DISASSEMBLE:	// 軍団の聖杯分解
						MetapsAnalyticsScript.TrackEvent("Game_Sanctuary", "Disassemble");
						break;

					}
					 
				}
			}
		}

		/// <summary>
		/// スコアを設定する
		/// </summary>
		public void SetScore(Ord.Common.Enum.eREFER_CATEGORY category, int id, int value)
		{
			int scoreID = Ord.Common.MasterDataUtility.GetReferStatusID(category,id);
			if(scoreID > 0)
			{
				SetScore(scoreID,value);
			}
		}

		/// <summary>
		/// スコアを取得する
		/// </summary>
		public int GetScore(Ord.Common.Enum.eREFER_CATEGORY category, int id)
		{
			int scoreID = Ord.Common.MasterDataUtility.GetReferStatusID(category,id);
			if(scoreID > 0)
			{
				return GetScore(scoreID);
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Adds to the total, starting from value when the id is new, then marks the id changed and
		/// forwards the same amount to the daily challenge tracker; SetScore does not forward.
		/// </summary>
		public void AddScore( int id, int value)
		{
			if(m_dictScore.ContainsKey(id))
			{
				m_dictScore[id] += value;
			}
			else
			{
				m_dictScore[id] = value;
			}
			m_updateList.Add(id);
			DailyScore.AddScore(id, value);
		}
		public void SetScore( int id, int value)
		{
			m_dictScore[id] = value;
			m_updateList.Add(id);
		}
		public int GetScore(int id)
		{
			if(!m_dictScore.ContainsKey(id))
			{
				return 0;
			}
			return m_dictScore[id];
		}

		/// <summary>
		/// Copies the changed ids into m_updateScoreList and returns a second copy; the set itself
		/// is not cleared here.
		/// </summary>
		public int[] GetUpdateList()
		{
			m_updateScoreList = m_updateList.ToArray();
			return m_updateList.ToArray();
		}

		public PlayerDataScore GetPacket()
		{
			// Returns null when nothing has changed. Otherwise it builds parallel id and value
			// arrays from the changed ids with their current totals, then clears the change set so
			// the next packet carries only later changes.
			if(m_updateList.Count == 0)
			{
				return null;
			}

			PlayerDataScore packet = new PlayerDataScore();
			packet.ary_mid = new int[ m_updateList.Count ];
			packet.ary_value = new int[ m_updateList.Count ];

			int i=0;
			foreach(int keyID in m_updateList)
			{
				packet.ary_mid[i]		= keyID;
				packet.ary_value[i]		= m_dictScore[keyID];
				++i;
			}
			m_updateList.Clear();

			return packet;
		}

		/// <summary>
		/// Overwrites values from the server without marking them changed, so GetPacket does not
		/// send them back. ary_value must be at least as long as ary_mid.
		/// </summary>
		public void SetPacket(PlayerDataScore packet)
		{
			if( packet.ary_mid == null || packet.ary_value == null )
			{
				return ;
			}
			for(int i = 0 ; i<packet.ary_mid.Length ; i++)
			{
				int mid		= packet.ary_mid[i];
				int value	= packet.ary_value[i];

				m_dictScore[mid] = value;
			}
		}
	}

	////////////////////////////////////////////
	// デイリーチャレンジの登録　スコア管理
	public class CDailyScore
	{
		/// <summary>
		/// Four arrays indexed by daily challenge row: current value, the status id the row counts,
		/// the goal, and an achieved counter. All of them are null until SetData succeeds.
		/// </summary>
		int[] m_aryValue;
		int[] m_aryID ;
		int[] m_aryGoal;
		int[] m_aryAchieved;

			public CDailyScore()
		{
			
		}
		
		public void SetData( int[] aryDailyChallengeID, int[] aryValue)
		{
			// Clears the previous state first, so invalid input leaves the tracker unset and
			// AddScore then does nothing.
			m_aryValue = null;
			m_aryID = null;
			m_aryGoal = null;
			m_aryAchieved = null;
			
			// Needs both arrays and exactly NUM_DAILY_CHALLENGE values.
			if(aryDailyChallengeID == null
			   ||aryValue == null
			   || aryValue.Length != Common.Constant.NUM_DAILY_CHALLENGE )
			{
				return ;
			}
			
			m_aryID = new int[Common.Constant.NUM_DAILY_CHALLENGE]; 
			m_aryAchieved = new int[Common.Constant.NUM_DAILY_CHALLENGE]; 
			m_aryGoal = new int[Common.Constant.NUM_DAILY_CHALLENGE]; 
			// Values are copied, so later changes here do not alter the caller's array.
			m_aryValue = aryValue.ToArray();
			
			for(int row = 0 ; row < aryDailyChallengeID.Length ; row ++)
			{
				Common.MDailyChallengeMasterData masterData;

				int threshold;
				int category;
				int reference;
				int targetID;

				// Rows whose challenge id has no master entry keep a status id and goal of 0.
				if(Common.MDailyChallengeMaster.Instance.TryGetMasterData(aryDailyChallengeID[row],out masterData))
				{
					Common.MasterDataUtility.GetDailyChallenge(masterData,row,out threshold,out category,out targetID,out reference );
					m_aryID[row] = targetID;
					m_aryGoal[row] = threshold;
				}
			}
			//起動時点で戻ってくる値でachive状態にする
			if( m_aryID != null && aryValue != null )
			{
				// Marks rows that are already at or above their goal on load; for example, a goal
				// of 10 with a value of 12 sets that row's counter to 1.
				for ( int i = 0; i < m_aryValue.Length; i++ )
				{
					if( m_aryGoal[i] <= m_aryValue[i] ) 
					{
						m_aryAchieved[i] ++;
					}
				}				
			}
		}
		
		/// <summary>
		/// Adds value to every row that counts this status id; does nothing before SetData has
		/// succeeded.
		/// </summary>
		public void AddScore(int ref_st,int value)
		{
			//設定されている場合のみ
			if( m_aryID != null )
			{
				for ( int i = 0; i < m_aryID.Length; i++ )
				{
					if(m_aryID[i] == ref_st )
					{
						m_aryValue[i] += value;
					}
				}
			}
		}
		
		/// <summary>
		/// Each call adds one to the counter of every row whose value has reached its goal. It
		/// returns the internal value array itself rather than a copy, unlike the getters below.
		/// </summary>
		public int[] GetData()
		{
			if( m_aryID != null && m_aryValue != null )
			{
				for ( int i = 0; i < m_aryID.Length; i++ )
				{
					if( m_aryGoal[i] <= m_aryValue[i] ) 
					{
						m_aryAchieved[i] ++;
					}
				}				
			}
			return m_aryValue;
		}
		
		/// <summary>
		/// These getters return copies, or null before SetData has succeeded.
		/// </summary>
		public int[] GetAryValue()
		{
			if(m_aryValue != null)
			{
				return m_aryValue.ToArray( );
			}
			return null;
		}
		public int[] GetAryID()
		{
			if(m_aryID != null)
			{
				return m_aryID.ToArray( );
			}
			return null;
		}
		public int[] GetAryGoal()
		{
			if(m_aryGoal != null)
			{
				return m_aryGoal.ToArray( );
			}
			return null;
		}
		public int[] GetAryAchieve()
		{
			if(m_aryAchieved != null)
			{
				return m_aryAchieved.ToArray( );
			}
			return null;
		}
	}

	////////////////////////////////////////////
	// 編成データ
	public class CTroopsOrganizedDataManager
	{
		PlayerDataTroopsOrganized 		m_packetOrg;
		PlayerDataTroops	 			m_packetTr;

		/// <summary>
		/// 現在所持しているユニット
		/// キーは、ユニットが所持している ユニークID
		/// </summary>
		Dictionary< int, COneUnitDataEx > m_dictOwnUnit;
		
		
		/// <summary>
		/// 編成している全ての軍団
		/// </summary>
		Dictionary< int, COneTroopData< COneUnitDataEx > > m_dictTroops;
		
		/// <summary>
		/// 編成されているユニットの中で　更新されているフラグ
		/// </summary>
		HashSet< int > m_updateList;

		/// <summary>
		/// ユニットオーラした持ってるユニットリスト
		/// </summary>
		HashSet< int > m_hashUnitaura;

		/// <summary>
		/// 現在編成中の軍団番号
		/// </summary>
		public int CurrentTroopNo {get; set; }
		
		public int  UnitNumber{	
			get{ return m_dictOwnUnit.Count; }
		}

		public int TroopNumber {
			get{ return m_dictTroops.Count; }
		}
		
		public CTroopsOrganizedDataManager()
		{
			m_dictOwnUnit = new Dictionary<int, COneUnitDataEx>();
			m_dictTroops = new Dictionary<int, COneTroopData<COneUnitDataEx>>();
			m_updateList = new HashSet<int>();
			m_hashUnitaura = new HashSet<int>();
		}
		
		/// <summary>
		/// Throws KeyNotFoundException for a troop number that has not been loaded or set.
		/// </summary>
		public COneTroopData<COneUnitDataEx> GetTroop(int troopNo)
		{
			return m_dictTroops[troopNo];
		}
		
		public void SetTroop(int troopNo, COneTroopData<COneUnitDataEx> troop)
		{
			// Marks the troop as changed so that GetPacket sends it.
			m_updateList.Add(troopNo);
			m_dictTroops[troopNo] = troop;		
		}
		
		public COneUnitDataEx GetUnit(int id)
		{
			return m_dictOwnUnit[id];
		}
		
		public int[] GetUnitIDs()
		{
			return m_dictOwnUnit.Keys.ToArray();
		}
		
		public void SetPacket(PlayerDataTroops packetTr, PlayerDataTroopsOrganized packetOrg, PlayerDataUnitAura packetUA = null)
		{
			CurrentTroopNo = packetTr.TroopsNo;

			// Aura ids are matched against each unit's unique id, derived from collect number and
			// skin, while owned units are keyed by their unit ID.
			m_hashUnitaura.Clear();
			if(packetUA != null && packetUA.ary_mid != null)
			{
				m_hashUnitaura = new HashSet<int>(packetUA.ary_mid);
			}

			
			for (int i=0; i<packetOrg.aryUnitID.Length; ++i)
			{
				int uniqueID			= Ord.Common.MasterDataUtility.GetUnitListIDFromUnitAndSkin(packetOrg.aryCollectNo[i], packetOrg.aryUnitSkin[i]);

				COneUnitDataEx			unit	= new COneUnitDataEx(
					packetOrg.aryUnitID[i],
					uniqueID,
					packetOrg.aryExPotential0[i],
					packetOrg.aryExPotential1[i],
					packetOrg.aryExPotential2[i],
					packetOrg.aryExPotential3[i],
					packetOrg.aryPotential[i],packetOrg.aryGrowth[i],
					packetOrg.aryCreateTime[i],
					packetOrg.aryUnitStatus[i],
					packetOrg.aryIsInitialCard[i],
					m_hashUnitaura.Contains(uniqueID) );
				m_dictOwnUnit.Add(unit.ID, unit);
			}
			

			//軍団毎の編成情報を出力
			for (int i=0; i<packetTr.aryTroopsUnitID.Length; ++i)
			{
				// Troops are keyed by their position in the packet, and each slot resolves its
				// unit id through the owned units loaded above, so every troop unit id must belong
				// to an owned unit.
				COneTroopData<COneUnitDataEx>	o 	= new COneTroopData<COneUnitDataEx>();
				for (int j=0; j<o.UnitNumber; ++j)
				{
					int uid		= packetTr.aryTroopsUnitID[i][j];
					o[j]		= GetUnit(uid);
				}
				//全ての編成軍団リストを設定
				m_dictTroops.Add(i, o);		
			}
		}
		
		public PlayerDataTroops GetPacket()
		{
			PlayerDataTroops packet			= new PlayerDataTroops();
			// The current troop number is sent as a byte, so it must fit in 0 to 255.
			packet.TroopsNo					= (byte)CurrentTroopNo;
			
			// Only troops changed through SetTroop are included, each with the unit ids of its
			// slots; the change set is then cleared.
			if(m_updateList.Count > 0)
			{
				int i = 0;
				packet.aryTroopsNo			= new byte[ m_updateList.Count ];
				packet.aryTroopsUnitID		= new int[ m_updateList.Count ][];
				foreach(int troopID in m_updateList)
				{
					packet.aryTroopsNo[i]		= (byte)troopID;
					packet.aryTroopsUnitID[i]	= GetTroop(troopID).GetIDs();
					++i;
				}
				
				m_updateList.Clear();
			}
			
			return packet;
		}
	}
}
