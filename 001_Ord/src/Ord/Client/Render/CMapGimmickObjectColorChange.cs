using UnityEngine;
using Ord.Common;

namespace Ord.Client.Render
{
	/// <summary>
	/// A map gimmick that shows its team: the material of its model, the colour of its capture
	/// effect, and the holding and sealed effects of each team. The gimmick kinds override the
	/// actions they play.
	/// </summary>
	public class CMapGimmickObjectColorChange : CMapGimmickObjectBase
	{
		public Material m_WestColorMaterial;
		public Material m_EastColorMaterial;
		public Material m_NeutralColorMaterial;

		/// <summary>Capture effect, tinted with the team colour.</summary>
		public GameObject m_goGettingEffect;
		public Color m_WestColor = Color.blue;
		public Color m_EastColor = Color.red;
		public Color m_NeutralColor = Color.white;

		public GameObject m_goWestHoldingEffect;
		public GameObject m_goEastHoldingEffect;
		public GameObject m_goWestSealedEffect;
		public GameObject m_goEastSealedEffect;

		public override void ResetData()
		{
			base.ResetData();
			m_isSealed = false;
			SetActive(m_goWestHoldingEffect, false);
			SetActive(m_goEastHoldingEffect, false);
			SetActive(m_goWestSealedEffect, false);
			SetActive(m_goEastSealedEffect, false);
		}

		protected static void SetActive(GameObject oObj, bool bActive)
		{
			if (oObj != null)
			{
				oObj.SetActive(bActive);
			}
		}

		/// <summary>
		/// Gives the model the material of the team.
		/// </summary>
		protected virtual void SetGimmickObjectMaterial(eTEAMID team)
		{
			Material cMaterial = team == eTEAMID.WEST_TEAM ? m_WestColorMaterial : team == eTEAMID.EAST_TEAM ? m_EastColorMaterial : m_NeutralColorMaterial;
			Renderer cRenderer = GetComponentInChildren<Renderer>();
			if (cMaterial != null && cRenderer != null)
			{
				cRenderer.material = cMaterial;
			}
		}

		/// <summary>
		/// Tints the capture effect with the team colour.
		/// </summary>
		protected void SetGimmickGettingEffectColor(eTEAMID team)
		{
			if (m_goGettingEffect == null)
			{
				return;
			}
			Color color = team == eTEAMID.WEST_TEAM ? m_WestColor : team == eTEAMID.EAST_TEAM ? m_EastColor : m_NeutralColor;
			foreach (Renderer cRenderer in m_goGettingEffect.GetComponentsInChildren<Renderer>(true))
			{
				cRenderer.material.color = color;
			}
		}

		/// <summary>
		/// Shows the holding effect of the team that holds the gimmick (none while nobody does).
		/// </summary>
		protected override void SetHoldingTeamEffect(eTEAMID team)
		{
			base.SetHoldingTeamEffect(team);
			m_isHolding = team == eTEAMID.WEST_TEAM || team == eTEAMID.EAST_TEAM;
			SetActive(m_goWestHoldingEffect, team == eTEAMID.WEST_TEAM);
			SetActive(m_goEastHoldingEffect, team == eTEAMID.EAST_TEAM);
		}

		/// <summary>
		/// Shows the sealed effect of the owning team while the gimmick is sealed.
		/// </summary>
		protected void SetSealedTeamEffect(eTEAMID team)
		{
			SetActive(m_goWestSealedEffect, m_isSealed && team == eTEAMID.WEST_TEAM);
			SetActive(m_goEastSealedEffect, m_isSealed && team == eTEAMID.EAST_TEAM);
		}

		#region 演出 (kinds override)
		public virtual void BriefingStart()
		{
		}

		public virtual void PlayIdle()
		{
		}

		public virtual void PlayCompleteOccupationAction()
		{
		}

		/// <summary>Returns how long the action takes (seconds).</summary>
		public virtual float PlayRefleshAction()
		{
			return 0f;
		}

		/// <summary>Returns how long the attack takes (seconds).</summary>
		public virtual float PlayAttackAnimation(int animId, Vector3 pos)
		{
			return 0f;
		}

		public virtual void PlayAttackDamageEffect(int animId)
		{
		}

		public virtual float GetAttackAnimationTime(int animId)
		{
			return 0f;
		}

		public virtual void OnAlphaFadeIn(float time)
		{
		}

		public virtual void OnAlphaFadeOut(float time)
		{
		}
		#endregion
	}
}
