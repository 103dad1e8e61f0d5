/*
 * A serializable object node of the unit tree: its page and x, y place, its sprite, its type and
 * the unit nodes beside it.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common.CraftTree
{
	/// <summary>
	/// ユニットツリーのオブジェクト（ワープ等）のノード
	/// </summary>
	[Serializable]
	public class CCraftTreeOBJNode
	{
		public int m_ID;
		public int m_PageNo;
		public int m_X;
		public int m_Y;
		public string m_SpriteName;
		public eCRAFTTREETYPE m_Type;

		/// <summary>
		/// 隣のユニットのID
		/// </summary>
		public List<int> m_AdjacentUnitID = new List<int>();
	}
}
