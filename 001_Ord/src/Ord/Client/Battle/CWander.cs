/*
 * Keeps a parent transform set by Init, plus wander settings, position, target and marker fields;
 * Wander always returns the zero vector, and Release and Draw do nothing.
 */
using Ord.Component;
using Ord.Client.Menu;
using Ord.Common.Enum;
using Ord.Common;
using UnityEngine;


namespace Ord.Client.Battle
{
	/******************************************************************************
	 * CWander
	 *
	 * 通常使用非推奨
	 ******************************************************************************/
	public class CWander
	{
		private Transform			m_tParent;

		private Vector3d			m_vCurPos = Vector3d.zero;
		private Vector3d			m_vTarget = Vector3d.zero;

		private CPrimMarker			m_cMarker;

		// コンストラクタ //
		public CWander()
		{
		}

		// 設定値 //
		private static double s_fWanderJitter   = 0.3f;
		private static double s_fWanderRadius   = 4f;
		private static double s_fWanderDistance = 10f;

		// 初期化 //
		public void Init( Transform tParent )
		{
			m_tParent = tParent;
		}

		// 開放 //
		public void Release()
		{
		}

		// ランダム //
		public Vector3d Wander()
		{
			// Returns the zero vector whatever the settings or parent.
			return Vector3d.zero;
		}

		// 描画 //
		public void Draw()
		{
		}
	}
}
