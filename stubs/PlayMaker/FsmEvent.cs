// Stand-in for PlayMaker (HutongGames.PlayMaker): an FSM event, one instance per name.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// An event known by its name; transitions are looked up by that name.
	/// </summary>
	public class FsmEvent
	{
		private static readonly Dictionary<string, FsmEvent> s_dtEvents = new Dictionary<string, FsmEvent>();

		public string Name { get; }

		private FsmEvent(string name)
		{
			Name = name;
		}

		/// <summary>
		/// The event of this name, made on first use.
		/// </summary>
		public static FsmEvent GetFsmEvent(string name)
		{
			FsmEvent cEvent;
			if (!s_dtEvents.TryGetValue(name, out cEvent))
			{
				cEvent = new FsmEvent(name);
				s_dtEvents.Add(name, cEvent);
			}
			return cEvent;
		}
	}
}
