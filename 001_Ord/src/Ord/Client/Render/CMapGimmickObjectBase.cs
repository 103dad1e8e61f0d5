using UnityEngine;
using Ord.Common;
using Ord.Client.Sound;


namespace Ord.Client.Render
{
	/// <summary>
	/// マップギミックのベース.
	/// </summary>
	public class CMapGimmickObjectBase : MonoBehaviour
	{
		//リセットデータ

		protected eTEAMID			m_eBelongTeam = eTEAMID.NULL_TEAM;			// 所属
		/// <summary>
		/// Holding team as last read from the shared match state; compared each frame so effects
		/// only change on a transition.
		/// </summary>
		protected eTEAMID			m_eHoldingTeam = eTEAMID.NULL_TEAM;			// 占領
		/// <summary>
		/// Only ever set to TEAMID_1 or TEAMID_2, so it keeps the last real holder after the
		/// holding team returns to null.
		/// </summary>
		protected eTEAMID 			m_LastHoldingTeam = eTEAMID.NULL_TEAM;

		protected bool				m_isRender = true;
		protected bool				m_isHolding = false;

		//プロパティ**************************************
		/// <summary> 表示/非表示 </summary>
		public bool Render { 
			// Only toggles the GameObject when the value changes, which avoids redundant SetActive
			// calls every frame.
			set {
				if (m_isRender != value) {
					m_isRender = value;
					gameObject.SetActive (m_isRender);
				}
			}
		}
		//Components Animator:
		protected Animator m_Animator;

		[SerializeField]
		protected int	m_No = -1;
		/// <summary>役割りに応じた番号/ 各々を管理してるデータ郡の番号</summary>
		public int No  { set { m_No = value; } }
		/// <summary>
		/// 封印状態
		/// </summary>
		protected bool				m_isSealed = false;

		//*************************************************

		/// <summary>
		/// リセット
		/// </summary>
		public virtual void	ResetData()
		{
			m_eBelongTeam = eTEAMID.NULL_TEAM;
			m_eHoldingTeam = eTEAMID.NULL_TEAM;
			m_LastHoldingTeam = eTEAMID.NULL_TEAM;

			// Goes through the property, so an object hidden before the reset is made active
			// again.
			Render = true;
			m_isHolding = false;
		}


		/// <summary>
		/// 初期化
		/// </summary>
		protected virtual void Awake () 
		{
			// Left null when there is no Animator; subclasses that use m_Animator must have one on
			// the same GameObject.
			if (GetComponent<Animator> () != null) {
				m_Animator = GetComponent<Animator> ();
			}
		}

		/// <summary>
		/// 開始
		/// </summary>
		void Start ()
		{

		}
		/// <summary>
		/// 毎フレーム更新
		/// </summary>
		void Update ()
		{

		}

		/// <summary>
		/// 占領
		/// </summary>
		/// <param name="team">Team.</param>
		protected virtual void SetHoldingTeamEffect(eTEAMID team) {

			// A neutral or null team is ignored here, so m_LastHoldingTeam is not cleared by a
			// release.
			if (team == eTEAMID.WEST_TEAM || team == eTEAMID.EAST_TEAM) {
				m_LastHoldingTeam = team;
			}

		}

		/// <summary>
		/// Se再生/ptr効果音を鳴らす
		/// </summary>
		/// <returns>The sound.</returns>
		/// <param name="playSoundQueName">Play sound que name.</param>
		protected CriAtomExPlayback PlaySound(string playSoundQueName)
		{
			return CSoundMan.Play(playSoundQueName);

		}

	}


}
