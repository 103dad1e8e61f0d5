// Stand-in for the KDTree script (nearest-neighbour search over points), in the form the battle code calls it: Vector3d points, CNeighbor results.
using System.Collections;
using System.Collections.Generic;
using Ord.Client;

/// <summary>
/// Nearest-neighbour and radius search over a fixed set of points, by a linear scan. A result is
/// the point's index in the array the tree was made from.
/// </summary>
public class KDTree
{
	private readonly Vector3d[] m_pvPoints;

	private KDTree(Vector3d[] pvPoints)
	{
		m_pvPoints = pvPoints;
	}

	public static KDTree MakeFromPoints(params Vector3d[] points)
	{
		return new KDTree((Vector3d[])points.Clone());
	}

	/// <summary>
	/// Sorts the points by x, ascending, and moves each index with its point.
	/// </summary>
	public static void HeapSort(Vector3d[] points, int[] indexes)
	{
		int iCount = points.Length;
		for (int i = iCount / 2 - 1; i >= 0; i--)
		{
			SiftDown(points, indexes, i, iCount);
		}
		for (int iEnd = iCount - 1; iEnd > 0; iEnd--)
		{
			Swap(points, indexes, 0, iEnd);
			SiftDown(points, indexes, 0, iEnd);
		}
	}

	/// <summary>
	/// The index of the nearest point whose mask bit is set and whose squared distance is below
	/// sqDist, which it then holds; -1 when there is none.
	/// </summary>
	public int FindNearest(Vector3d pos, BitArray mask, ref double sqDist)
	{
		int iNearest = -1;
		for (int i = 0; i < m_pvPoints.Length && i < mask.Length; i++)
		{
			double dSqDist = SqDistance(m_pvPoints[i], pos);
			if (mask.Get(i) && dSqDist < sqDist)
			{
				iNearest = i;
				sqDist = dSqDist;
			}
		}
		return iNearest;
	}

	/// <summary>
	/// Every point whose mask bit is set within radius of pos, in index order.
	/// </summary>
	public List<CNeighbor> FindInners(Vector3d pos, double radius, BitArray mask)
	{
		List<CNeighbor> lsInners = new List<CNeighbor>();
		for (int i = 0; i < m_pvPoints.Length && i < mask.Length; i++)
		{
			double dSqDist = SqDistance(m_pvPoints[i], pos);
			if (mask.Get(i) && dSqDist <= radius * radius)
			{
				lsInners.Add(new CNeighbor(i, dSqDist));
			}
		}
		return lsInners;
	}

	private static double SqDistance(Vector3d a, Vector3d b)
	{
		double dx = a.x - b.x;
		double dy = a.y - b.y;
		double dz = a.z - b.z;
		return dx * dx + dy * dy + dz * dz;
	}

	private static void SiftDown(Vector3d[] points, int[] indexes, int iRoot, int iCount)
	{
		while (true)
		{
			int iLargest = iRoot;
			int iLeft = 2 * iRoot + 1;
			int iRight = iLeft + 1;
			if (iLeft < iCount && points[iLeft].x > points[iLargest].x)
			{
				iLargest = iLeft;
			}
			if (iRight < iCount && points[iRight].x > points[iLargest].x)
			{
				iLargest = iRight;
			}
			if (iLargest == iRoot)
			{
				return;
			}
			Swap(points, indexes, iRoot, iLargest);
			iRoot = iLargest;
		}
	}

	private static void Swap(Vector3d[] points, int[] indexes, int i, int j)
	{
		Vector3d vPoint = points[i];
		points[i] = points[j];
		points[j] = vPoint;
		int iIndex = indexes[i];
		indexes[i] = indexes[j];
		indexes[j] = iIndex;
	}
}
