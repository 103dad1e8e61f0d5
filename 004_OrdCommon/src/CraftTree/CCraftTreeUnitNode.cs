/*
 * A serializable unit node of the unit tree, placed by page and x, y, with links to the nodes next
 * to it.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common.CraftTree
{
	/// <summary>
	/// ユニットツリーのユニットのノード
	/// </summary>
	[Serializable]
	public class CCraftTreeUnitNode
	{
		public int m_ID;
		public int m_PageNo;
		public int m_X;
		public int m_Y;

		/// <summary>
		/// 隣のユニットのID（負ならオブジェクトのノード）
		/// </summary>
		public List<int> m_AdjacentUnitID = new List<int>();
	}
}
