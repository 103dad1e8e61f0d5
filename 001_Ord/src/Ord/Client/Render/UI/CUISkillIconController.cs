/*
 * The skill card icon switches overlays from a stored SP value: Update shows the charge overlay
 * while the value is below 1.0 and hides it from 1.0 upward. Possible toggles the ready overlay,
 * and PlayInvocationSkill shows the invocation overlay for one second while hiding the ready
 * overlay. Awake fills any serialized reference left empty by looking up fixed child names.
 */
using UnityEngine;
using System.Collections;

namespace Ord.Client.Render.UI
{
	public class CUISkillIconController : MonoBehaviour
	{
		[SerializeField]
		private GameObject m_Invocation = null;
		[SerializeField]
		private GameObject m_SkillCharge = null;
		[SerializeField]
		private GameObject m_SkillPossiblle = null;
		[SerializeField]
		private UISprite m_SkillPossiblleIllust = null;
		[SerializeField]
		private UISprite m_ParentUnitIllust = null;
		private float m_SpNow;
		
		#region プロパティ
		public float Guage
		{
			set
			{
				this.SetSkillPointValue(value);
			}
		}
		public bool Possible
		{
			set
			{
				this.SkillPossible(value);
			}
		}
		private bool Charge
		{
			set
			{
				this.SkillCharge(value);
			}
		}
		#endregion
		
		void Awake()
		{
			if(this.m_Invocation == null)
				this.m_Invocation = this.transform.FindChild( "Card_Invocation" ).gameObject;
			if(this.m_SkillCharge == null)
				this.m_SkillCharge = this.transform.FindChild( "Card_SkillCharge" ).gameObject;
			if(this.m_SkillPossiblle == null)
				this.m_SkillPossiblle = this.transform.FindChild( "Card_Possible" ).gameObject;
			if(this.m_SkillPossiblleIllust == null)
			{
				// The illustration is a child with the same name "Card_Possible" under the
				// Card_Possible object.
				this.m_SkillPossiblleIllust = this.transform.FindChild( "Card_Possible" ).FindChild( "Card_Possible" ).GetComponent<UISprite>();
			}
			if(this.m_ParentUnitIllust == null)
			{
				// The unit illustration is a sibling, found under this object's parent.
				this.m_ParentUnitIllust = this.transform.parent.FindChild( "UnitCard_UnitIllust" ).GetComponent<UISprite>();
			}
		}
		
		void Start()
		{
			// Start runs after Awake has filled both sprite references, so the ready overlay shows
			// the same atlas and sprite as the unit card.
			this.m_SkillPossiblleIllust.atlas = this.m_ParentUnitIllust.atlas;
			this.m_SkillPossiblleIllust.spriteName = this.m_ParentUnitIllust.spriteName;
		}
		
		// Update is called once per frame	
		void Update()
		{
			// For example, a value of 0.6 keeps the charge overlay on, and 1.0 or more hides it;
			// this check runs every frame.
			if(this.m_SpNow < 1.0f)
			{
				this.Charge = true;
			}
			else
			{
				this.Charge = false;
			}
		}
		
		/**
		 *	スキル発動演出再生
		 */
		public void PlayInvocationSkill()
		{
			// Unity cannot start a coroutine on an inactive object, so nothing happens at all
			// while the icon is hidden.
			if(this.gameObject.activeInHierarchy)
			{
				Debug.Log("スキル発動");
				this.m_Invocation.SetActive(true);
				this.Possible = false;
				StartCoroutine(SkillInvocationEffect(1.0f));	
			}
		}

		/**
		 *	スキル発動エフェクト一時停止用コルーチン
		 */
		private IEnumerator SkillInvocationEffect(float time)
		{
			yield return new WaitForSeconds(time);
			// One second after invocation, the overlay is hidden again.
			this.m_Invocation.SetActive(false);
		}
		
		/**
		 *	スキルゲージ進行中
		 */
		public void SkillCharge(bool isActive)
		{
			this.m_SkillCharge.SetActive(isActive);
		}
		/**
		 *	スキル発動可能
		 */
		public void SkillPossible(bool isActive)
		{
			this.m_SkillPossiblle.gameObject.SetActive(isActive);
		}
		/**
		 *	SP値
		 */
		public void SetSkillPointValue(float value)
		{
			this.m_SpNow = value;
		}
	}
}
