/*
 * Moves the object named Obj_TableRoot along its local Z from CInputMan's MoveZ and writes its
 * local position and the current touch state to debug text every frame. After Start, the static
 * fields expose the table transform and the camera object to other code.
 */
using UnityEngine;


namespace Ord.Client.Bradelin
{
	public class CTestDragDrop : MonoBehaviour
	{
		public static GameObject	s_oCamera3D;
		public static Transform		s_tTableSheet;

		private GameObject	m_oTableSheet;
		private float		m_fOfs;

		public void	Awake()
		{
			// 初期化

		}

		public void	Start()
		{
			// 開始

			m_oTableSheet	= GameObject.Find( "Obj_TableRoot" );
			s_tTableSheet	= m_oTableSheet.transform;
			s_oCamera3D		= GameObject.Find( "Obj_Camera"    );
		}

		public void Update()
		{
			// 更新

			float fZ = CInputMan.Instance.MoveZ(0);

			if( Mathf.Abs( fZ ) > 0.001f )
			{
				// Each frame the offset changes by 0.1 per unit of MoveZ and is clamped to 0..500;
				// MoveZ 2 at offset 499.9 gives 500.1, which clamps to 500. The offset starts at
				// 0, so the first move replaces the table's initial Z.
				m_fOfs += fZ * 0.1f;
				m_fOfs = Mathf.Clamp( m_fOfs, 0, 500 );

				s_tTableSheet.localPosition	= new Vector3( s_tTableSheet.localPosition.x, s_tTableSheet.localPosition.y, m_fOfs );
			}

			CDebugText.AddText( string.Format( "X {0:0.00}", s_tTableSheet.localPosition.x ) );
			CDebugText.AddText( string.Format( "Y {0:0.00}", s_tTableSheet.localPosition.y ) );
			CDebugText.AddText( string.Format( "Z {0:0.00}", s_tTableSheet.localPosition.z ) );


			if ( UICamera.currentTouch != null )
			{
				CDebugText.AddText( string.Format( "current {0}", UICamera.currentTouch.current ) );
				CDebugText.AddText( string.Format( "last    {0}", UICamera.currentTouch.last ) );
				CDebugText.AddText( string.Format( "pressed {0}", UICamera.currentTouch.pressed ) );
				CDebugText.AddText( string.Format( "dragged {0}", UICamera.currentTouch.dragged ) );
				
			}
			
		}

	}

}
