using UnityEngine;
using Ord.Common;

namespace Ord.Client.Render
{
	/// <summary>
	/// 供給ギミックオブジェクトのベース
	/// </summary>
	public class CSupplyGimmickObjectBase : MonoBehaviour
	{

		/// <summary>
		/// True between a completed occupation and the next refill.
		/// </summary>
		protected bool m_isOccupation = false;
		
		/// <summary>
		/// 初期化
		/// </summary>
        protected virtual void Awake () 
		{
			m_isOccupation = false;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public virtual void ResetData()
		{

		}

		/// <summary>
		/// カラー変更
		/// </summary>
		/// <param name="team">Team.</param>
		public virtual void SetGimmickObjectMaterial(eTEAMID team) 
		{

		}

		/// <summary>
		/// 静止状態.
		/// </summary>
		/// <param name="objNo">Object no.</param>
		public virtual void PlayRefleshAction(int objNo)
		{
			// Refill always clears the occupation flag before subclasses show their objects again.
			m_isOccupation = false;

		}

		/// <summary>
		/// Plays the complete occupation action.
		/// </summary>
		public virtual void PlayCompleteOccupationAction()
		{
			m_isOccupation = true;

		}
	}
}
