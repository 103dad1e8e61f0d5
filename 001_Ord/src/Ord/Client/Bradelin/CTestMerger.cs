/*
 * On the first Awake, this loads MergePaths[0] as a new level and every later non-empty path
 * additively. A static flag makes any later instance destroy its own GameObject, so only the first
 * one loads scenes.
 */
using UnityEngine;

namespace Ord.Client.Bradelin
{
	public class CTestMerger : MonoBehaviour
	{
		static private	bool	m_bSemaphore	= false;

		public string[]	MergePaths		= new string[10];
		public Object[]	MergeScenes		= new Object[10];

		public void Awake()
		{
			if ( m_bSemaphore )
			{
				Object.Destroy( gameObject );	// 自殺
				return;
			}
			m_bSemaphore	= true;
			for ( int iI = 0 ; iI < MergePaths.Length ; iI++ )
			{
				if ( MergePaths[ iI ].Length <= 0 )	continue;				// なし

				// If entry 0 is empty, no level replaces the current one and every loaded path is
				// added on top.
				if( iI == 0 )	Application.LoadLevel( MergePaths[ iI ] );
				else			Application.LoadLevelAdditive( MergePaths[ iI ] );
			}
		}

		public void ClearOverlay()
		{
		}
	}
}
