/*
 * A MonoBehaviour with one private method, RenderTest_End, whose loop runs four empty passes.
 */
using UnityEngine;

namespace Ord.Client.Battle
{
	public class CRenderTest : MonoBehaviour
	{

		#region Mono
		//--------------------------------------------------
		void RenderTest_End()
		{
			for( int i = 0; i < 4; ++ i ) {
			}
		}
		#endregion
	}
}
