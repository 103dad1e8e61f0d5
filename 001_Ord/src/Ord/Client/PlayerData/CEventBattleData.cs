/*
 * Builds one cEventData per open event from the parallel lists of an event-list packet, optionally
 * merging an event-rank packet read at the same list index, and stores each record by event ID.
 * EventIDs keeps the packet's order for iteration, while GetEventData looks events up by ID and
 * returns null for unknown ones. Display name, sprite and ranking-hide hours come from the event
 * button master, and a troop is built only when the packet carries decks.
 */
using System.Collections.Generic;

using Ord.Common;
using Ord.Component.GameSystem;
using Packet = Ord.Common.Packet;

namespace Ord.Client.PlayerData
{
	/// <summary>
	/// イベント開催データ（複数可能）
	/// </summary>
	public class CEventBattleData
	{
		public int	EventCnt{get; private set;}
		public int[]	EventIDs{get; private set;}

		public cEventData GetEventData(int eventID)
		{
			if(m_dicEventData.ContainsKey(eventID))
				return m_dicEventData[eventID];
			return null;
		}
		private Dictionary<int, cEventData> m_dicEventData =new Dictionary<int, cEventData>();

		public class cEventData
		{
			public cEventData () {
			}
			public int ID{get; set;}
			public long EndDate{get; set;}
			public FieldMode FieldMode{get; set;}
			public bool IsGroup{get; set;}
			public bool IsMapRandom{get; set;}
			public string sSpriteID{get; set;}
			public string sEventName{get; set;}
			public bool IsOpen{get; set;}
			public int MaxUserNum{get; set;}
			public int MinUserNum{get; set;}
			public int InfoNo{get; set;}
			public int MyRank{get; set;} // ランキング情報がない場合は-1
			public int MyScore{get; set;} // ランキング情報がない場合は-1
			public int[] MyScoreDetails{get; set;}// ランキング情報がない場合はnull
			public int HideRankingHour{get; set;}
			public int EventBattlePoint{get; set;}
			public int[] Reward_setID{get; set;}
			public int[] Reward_order{get; set;}
			public long NextStartTime{get; set;}
			public long NextEndTime{get; set;}
			public int addTargetEvent{get; set;}
			public COneTroopData<COneUnitData> Troop {get; set;}
		}


		public CEventBattleData (Packet.ResC2ClOpenEventList packet) {
			EventPacketSet (packet);
		}

		//ランキング情報でさらにパケットをつかってデータを作る
		public CEventBattleData (Packet.ResC2ClOpenEventList eventPacket, Packet.ResRsEventRank rankPacket) {
				EventPacketSet(eventPacket, rankPacket);
		}

		private void EventPacketSet(Packet.ResC2ClOpenEventList packet, Packet.ResRsEventRank rankPacket = null) {
			// The map starts empty so each Add checks only this packet's events; Add throws if the
			// packet repeats an event ID.
			m_dicEventData.Clear ();
			EventCnt = packet.cnt_event;
			// Every list in the packet, and in rankPacket when it is given, must hold at least
			// cnt_event entries, because all of them are read at index i.
			EventIDs = new int[EventCnt];
			for(int i = 0; i < EventCnt; i++) {
				var eventData = new cEventData();
				eventData.ID = packet.list_event_id[i];
				eventData.EndDate = packet.list_end_date[i];
				eventData.IsGroup = packet.list_is_group[i];
				eventData.IsMapRandom = packet.list_is_maprandom[i];
				eventData.FieldMode = packet.list_field_mode[i];
				eventData.IsOpen = packet.list_is_open[i];
				eventData.MaxUserNum = packet.list_room_max_user[i];
				eventData.MinUserNum = packet.list_room_min_user[i];
				eventData.InfoNo = packet.list_information_number[i];
				eventData.Reward_setID = packet.list_reward_setid[i];
				eventData.Reward_order = packet.list_reward_order[i];
				eventData.NextStartTime = packet.list_time_next_start[i];
				eventData.NextEndTime = packet.list_time_next_end[i];
				eventData.addTargetEvent = packet.list_id_add_target_event[i];
				eventData.EventBattlePoint = packet.list_bp[i];
				//ランキング情報用
				if(rankPacket != null) {
					// MyScoreDetails stays null when the rank packet has no point lists, while
					// rank and score are copied regardless.
					if(rankPacket.list_pt != null) {
						eventData.MyScoreDetails = rankPacket.list_pt[i];
					}
					eventData.MyRank = rankPacket.list_rank[i];
					eventData.MyScore = rankPacket.list_score[i];

				} else {
					// -1 marks that no ranking data was supplied.
					eventData.MyRank = -1;
					eventData.MyScore = -1;
				}

				MEventButtonMasterData data;
				MEventButtonMaster.Instance.TryGetMasterData(packet.list_btn_id[i], out data);
				// With no button master record, the name, sprite ID and hide hours keep their
				// defaults of null, null and 0.
				if(data!=null) {
					eventData.sEventName = TextManager.Instance.GetText (eTEXT.EVENT_NAME, data.ID);
					eventData.sSpriteID = data.Event_button_sprite_id;
					eventData.HideRankingHour = data.Event_rank_display_off;
				}
				m_dicEventData.Add(eventData.ID, eventData);
				EventIDs[i] = eventData.ID;

				//デッキがあったら。
				if( packet.list_deck != null ) {
					DeckRule deck = new DeckRule( packet.list_deck[i] );
					Ord.Common.PlayerData.PlayerDataBattleMemberTroop data2 = deck.Create();
					if( data2 != null ) {
						eventData.Troop = new COneTroopData<COneUnitData>();
						eventData.Troop.SetPacket( data2 );
					}
				}
			}
		}
	}
}
