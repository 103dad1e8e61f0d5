// Stand-in for CRI Sofdec (CriWare): the movie player of namespace CriMana.
namespace CriMana
{
	/// <summary>
	/// Decodes nothing: a started movie reports Playing at time 0 until it is stopped.
	/// </summary>
	public class Player
	{
		public enum Status
		{
			Stop,
			Playing,
			PlayEnd,
		}

		public enum SetMode
		{
			New,
		}

		public Status status { get; internal set; }

		/// <summary>
		/// Playback time in microseconds.
		/// </summary>
		public long GetTime()
		{
			return 0;
		}

		public void SetFile(object binder, string moviePath, SetMode setMode)
		{
		}
	}
}
