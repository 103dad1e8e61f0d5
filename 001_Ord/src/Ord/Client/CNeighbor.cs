namespace Ord.Client
{
	/// <summary>
	/// A point found by a KDTree search: its index in the tree and its squared distance.
	/// </summary>
	public class CNeighbor
	{
		public int m_iPivotIndex;
		public double m_fSqDistance;

		public CNeighbor(int iPivotIndex, double fSqDistance)
		{
			m_iPivotIndex = iPivotIndex;
			m_fSqDistance = fSqDistance;
		}
	}
}
