using System.Collections;
using UnityEngine;
using Ord.Common.Enum;
using Ord.Client.Render.Effect;

namespace Ord.Client.Render.Character
{
	/// <summary>
	/// The sprite of a unit (the "Sprite" child of a character, with its tk2dSprite): mirrors the
	/// sprite for the sides CCharacterController asks for, blinks when the unit is hit and plays the
	/// unit's attack effect. The sprite's frames themselves are drawn by tk2d.
	/// </summary>
	public class CSpriteData : MonoBehaviour
	{
		/// <summary>Seconds a hit blinks the sprite.</summary>
		public float m_fDamageTime = 0.3f;

		private string m_sAttackEffectSetName;
		private bool m_bFlipX;
		private float m_fDamageLeft;

		public void ResetData()
		{
			m_sAttackEffectSetName = "None";
			m_bFlipX = false;
			m_fDamageLeft = 0f;
		}

		/// <summary>
		/// Takes this frame's look of the unit; sQuadWay is the side seen (Back, BackLeft, FrontLeft,
		/// Front) and bFlipX mirrors it. Runs the hit blink.
		/// </summary>
		public void UpdateSpriteData(string sModelName, eUNIT_TYPE eUnitType, string sQuadWay, float fAlpha, Color color,
			eUNITANIMATION eAnimation, float fAnimationSpeed, string sAttackEffectSetName, bool bFlipX, bool bRareUnit,
			bool bEdgeRender, eBELONGPARTY eBelongParty, Ord.Common.eTEAMID eBelongTeam, bool bSelected)
		{
			m_sAttackEffectSetName = sAttackEffectSetName;

			if (m_bFlipX != bFlipX)
			{
				m_bFlipX = bFlipX;
				tk2dSprite cSprite = GetComponent<tk2dSprite>();
				if (cSprite != null)
				{
					Vector3 vScale = cSprite.scale;
					vScale.x = bFlipX ? -Mathf.Abs(vScale.x) : Mathf.Abs(vScale.x);
					cSprite.scale = vScale;
				}
			}

			if (m_fDamageLeft > 0f)
			{
				m_fDamageLeft -= Time.deltaTime;
				Renderer cRenderer = GetComponent<Renderer>();
				if (cRenderer != null)
				{
					cRenderer.enabled = m_fDamageLeft <= 0f || ((int)(m_fDamageLeft * 20f) % 2) == 0;
				}
			}
		}

		/// <summary>
		/// Blinks the sprite for m_fDamageTime.
		/// </summary>
		public void PlayDamageAnimation()
		{
			m_fDamageLeft = m_fDamageTime;
		}

		/// <summary>
		/// Plays the EFFECTIVE effect of the unit's attack effect set at oParent, turned to fAttackAngle.
		/// </summary>
		public IEnumerator PlayAttackEffect(bool isPlayer, float fAttackAngle, GameObject oParent)
		{
			CSkillEffectSet cSet = CRenderManager.GetSkillEffectSet(m_sAttackEffectSetName);
			if (cSet == null || cSet.SkillEffectData.Length <= (int)eEFFECTSET.EFFECTIVE)
			{
				yield break;
			}
			CSkillEffectSet.CSkillEffectData cData = cSet.SkillEffectData[(int)eEFFECTSET.EFFECTIVE];
			if (cData == null || cData.m_Effect == null)
			{
				yield break;
			}
			CRenderManager.FieldEffect.CreateEffect(isPlayer, cData.m_Effect, oParent.transform.position + cData.m_OffSet, fAttackAngle,
				Vector3.one, oParent, cData.m_SEQueueName, cData.m_isLoop, false);
		}
	}
}
