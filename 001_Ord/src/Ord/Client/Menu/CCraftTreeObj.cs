/*
 * Holds inspector references to a craft tree's node objects and its connecting line.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
	public class CCraftTreeObj : MonoBehaviour
	{
		public GameObject[]			m_TreeObject;			//　ノード
		public GameObject			m_UnitCraftLine;		//　線
	}
}
