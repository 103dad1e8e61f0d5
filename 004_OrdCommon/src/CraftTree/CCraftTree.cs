using System;
using System.Collections.Generic;

namespace Ord.Common.CraftTree
{
	/// <summary>
	/// ユニットツリー（ユニットのノードとワープ等のオブジェクトのノード）
	/// </summary>
	[Serializable]
	public class CCraftTree
	{
		/// <summary>
		/// ユニットリストIDごとのユニットのノード
		/// </summary>
		public Dictionary<int, CCraftTreeUnitNode> m_dicUnitNode = new Dictionary<int, CCraftTreeUnitNode>();

		/// <summary>
		/// オブジェクトのノード
		/// </summary>
		public List<CCraftTreeOBJNode> m_listObjNode = new List<CCraftTreeOBJNode>();
	}
}
