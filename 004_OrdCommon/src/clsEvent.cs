/*
 * A serializable record of an event's name, auto-start flag, rule and reward block ids, and date
 * range.
 */
using System;

namespace Ord.Common
{
	/// <summary>
	/// An event's configuration.
	/// </summary>
	[Serializable]
	public class clsEvent
	{
		public int id;
		public string name;
		public bool auto_start;
		public int id_rule_eva;
		public int id_rule_game;
		public int id_reward_block;
		public DateTime start_date;
		public DateTime end_date;
	}
}
