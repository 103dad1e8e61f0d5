/*
 * Serializable holder for an event's settings: room user minimum and maximum, map choice, deck ID,
 * linked event ID and ticket probabilities, with no logic.
 */
using System;

namespace Ord.Common
{
	/// <summary>
	/// An event's room and reward settings.
	/// </summary>
	[Serializable]
	public class clsEmEvent
	{
		public int cnt_room_min_user;
		public int cnt_room_max_user;
		public bool is_map_random;
		public string default_map;
		public int id_deck;
		public int id_add_target_event;
		public int num_probability_ticket_victory;
		public int num_probability_ticket_defeat;
		public int[] ary_group_join_ticket_probability;
	}
}
