/*
 * Shows and hides a character built from NGUI tweens and particle systems. Awake must run before
 * any other method: it disables every tween, turns off playOnAwake on child particle systems, and
 * caches the child objects and particles by name. AnimOn and SpAnimOn make the body visible and
 * restart one tween set. The particle methods are called separately, and OpekoSpAnimStop freezes
 * the special tweens where they stand.
 */
using UnityEngine;
namespace Ord.Client.Menu
{
	public class COpekoEffectManager : MonoBehaviour
	{

		public UITweener[] SpecialAdventTween;		//オペ子出現トゥイーン（特殊通話用）
		public UITweener[] AdventTween;				//オペ子出現トゥイーン
		public UITweener[] DisappearanceTween;		//オペ子消滅トゥイーン

		private ParticleSystem psAdvent = null;
		private ParticleSystem psSpecial = null;
		private Vector3 vSpecialPs = Vector3.zero;
		private Transform tOpeko = null;
		private GameObject oOpekoBase = null;
		private GameObject oOpekoParts = null;
		private GameObject oOpekoHut = null;


		void Awake()
		{
			foreach (var tween in SpecialAdventTween)
				tween.enabled = false;
			foreach (var tween in AdventTween)
				tween.enabled = false;
			foreach (var tween in DisappearanceTween)
				tween.enabled = false;

			var ps = GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < ps.Length; ++i)
            {
                ps[i].playOnAwake = false;
            }
			psAdvent = transform.FindChild("Opeko_base").FindChild("Opeko_Advent").GetComponent<ParticleSystem>();
			psSpecial = transform.FindChild("Opeko_Special").GetComponent<ParticleSystem>();
			// The special particle's starting offset is saved once here, so every
			// SpecialParticleOn call works from it and repeated calls do not add up.
			vSpecialPs = transform.FindChild("Opeko_Special").transform.localPosition;
			tOpeko = transform;
			oOpekoBase = transform.FindChild("Opeko_base").gameObject;
			oOpekoParts = transform.FindChild("Opeko_Parts").gameObject;
            // The head parts child is optional; oOpekoHut stays null when it is missing, which is
            // why the show methods test it before hiding it.
            if (transform.FindChild("Opeko_Head_Parts"))
            {
				oOpekoHut = transform.FindChild("Opeko_Head_Parts").gameObject;
            }
		}

		/// <summary>
		/// オペ子の出現エフェクト（ 通常 ）
		/// </summary>
		/// <param name="adventEffect">出現アニメーション有無</param>
		public void AnimOn(bool adventEffect)
		{
			oOpekoBase.SetActive(true);
			oOpekoParts.SetActive(true);
			if (oOpekoHut != null)
			{
				oOpekoHut.SetActive(false);
			}
			// With false, the disappearance tweens are restarted instead of the appearance ones,
			// even though both objects have just been made active.
			if (adventEffect)
			{
				foreach (var tween in AdventTween)
				{
					tween.ResetToBeginning();
					tween.PlayForward();
				}
			}
			else
			{
				foreach (var tween in DisappearanceTween)
				{
					tween.ResetToBeginning();
					tween.PlayForward();
				}
			}
		}
		/// <summary>
		/// オペ子の出現エフェクト（ 特別通話 ）
		/// </summary>
		public void SpAnimOn()
		{
			oOpekoBase.SetActive(true);
			oOpekoParts.SetActive(true);
			if (oOpekoHut != null)
			{
				oOpekoHut.SetActive(false);
			}
			foreach (var tween in SpecialAdventTween)
			{
				tween.ResetToBeginning();
				tween.PlayForward();
			}
		}

		/// <summary>
		/// オペ子の出現エフェクト（ 通常 ）のパーティクル開始
		/// </summary>
		public void AdventParticleOn()
		{
			psAdvent.Play();
		}
		/// <summary>
		/// オペ子の出現エフェクト（ 特殊通話 ）のパーティクル開始
		/// </summary>
		public void SpecialParticleOn()
		{
			// Subtracts the root's local position from the saved offset; with no root rotation or
			// scale this keeps the particle at that offset in the root's parent space. For
			// example, offset (0,50,0) with the root at (20,0,0) gives (-20,50,0).
			psSpecial.transform.localPosition = vSpecialPs - tOpeko.transform.localPosition;
			psSpecial.Play();
		}

		public void OpekoSpAnimStop()
		{
			foreach (var tween in SpecialAdventTween)
			{
				// Sets full opacity and makes the current value the end value before disabling the
				// tween, so the sprite stays fully visible where it is.
				tween.GetComponent<UISprite>().alpha = 1;
				tween.SetEndToCurrentValue();
				tween.enabled = false;
            }
		}
	}
}
