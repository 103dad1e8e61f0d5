/*
 * Small helpers: a descendant search by name, a logging assert, a cached no-depth material for GL
 * drawing, and a conversion from game-camera world space to NGUI-camera world space.
 */
using UnityEngine;
using Ord.Client.Menu;

namespace Ord.Client
{
	/// <summary>
	/// 汎用ツール
	/// </summary>
	public static class CTool
	{
		/// <summary>GL描画用のZを見ない単色マテリアル(使い回し)</summary>
		private static Material s_matSimpleColorNoZ;

		/// <summary>
		/// 子孫から名前でオブジェクトを探す(非アクティブも含む)。見つからなければ null
		/// </summary>
		public static GameObject GetChildObject_ByName( GameObject oRoot, string sName )
		{
			if( oRoot == null )
			{
				return null;
			}
			foreach( Transform tChild in oRoot.GetComponentsInChildren<Transform>( true ) )
			{
				// GetComponentsInChildren also returns the root's own Transform, so the root is
				// skipped even when its name matches.
				if( tChild.name == sName && tChild.gameObject != oRoot )
				{
					return tChild.gameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// 条件が偽ならエラーを出す
		/// </summary>
		public static void Assert( bool bCondition, string sMessage = null )
		{
			if( !bCondition )
			{
				// This only logs an error; the caller keeps running.
				Debug.LogError( "Assert: " + ( sMessage ?? string.Empty ) );
			}
		}

		/// <summary>
		/// Zテスト・Z書き込みなしの頂点カラー用マテリアル
		/// </summary>
		public static Material SimpleColorMatNoZ()
		{
			// The material is built on first use and then reused; a destroyed material compares
			// equal to null under Unity's == and is rebuilt.
			if( s_matSimpleColorNoZ == null )
			{
				s_matSimpleColorNoZ = new Material( Shader.Find( "Hidden/Internal-Colored" ) );
				s_matSimpleColorNoZ.SetInt( "_ZWrite", 0 );
				s_matSimpleColorNoZ.SetInt( "_ZTest", 8 );	// Always
			}
			return s_matSimpleColorNoZ;
		}

		/// <summary>
		/// ゲームカメラでのワールド座標をNGUIカメラのワールド座標(奥行き fZ)にする
		/// </summary>
		public static Vector3 WorldSpaceToGUISpace( Vector3 vWorldPos, float fZ )
		{
			// CMenuMan.Instance and both of its cameras must exist when this is called.
			Vector3 vScreen = CMenuMan.Instance.GameCamera.WorldToScreenPoint( vWorldPos );
			vScreen.z = fZ;
			return CMenuMan.Instance.NGUICamera.ScreenToWorldPoint( vScreen );
		}
	}
}
