namespace Ord.Common
{
	/// <summary>
	/// The current season.
	/// </summary>
	public class SeasonData
	{
		public int season_id;
	}
}
