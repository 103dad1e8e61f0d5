/*
 * Plain mutable settings object: FieldCtrl hands one instance to every field and edits
 * ForceLeaveByFightGauge in place.
 */
namespace Ord.Component.GameSystem
{
	public class FieldSetting
	{
		public int GameTime;

		public int WaitTime;

		public int ResultTime;

		public int Interval;

		public int MaxUser;

		public int CenterUser;

		public int GaugeInterval;

		public int EnterableGauge;

		public int EnterableTime;

		public int ResultWaitLimit;

		public int ForceLeaveByFightGauge;

		public int ReadyTime;

		public int MaxTicket;

		public int MinUser;
	}
}
