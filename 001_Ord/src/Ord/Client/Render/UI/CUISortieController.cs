/*
 * Every time this object is enabled, the sortie effect group is reactivated and its tweens restart
 * from the beginning. The card effect's unit sprite is copied from the parent's
 * UnitCard_UnitIllust, and after one second the group is hidden again. Replaying the effect means
 * disabling and enabling this object.
 */
using UnityEngine;
using System.Collections;

namespace Ord.Client.Render.UI
{
	public class CUISortieController : MonoBehaviour
	{
		public UISprite m_UnitIllust = null;

		private GameObject m_SortieObjects = null;
		
		void Awake()
		{
			// Awake runs before the first OnEnable, so the group reference is ready there.
			m_SortieObjects = transform.FindChild("UI_SortieObjects").gameObject;
		}
		
		void OnEnable()
		{
			m_SortieObjects.SetActive(true);
			GameObject obj = m_SortieObjects.transform.FindChild("Light").gameObject;
			// Each tween is reset before it plays forward, so it replays from its start on every
			// enable instead of staying at its end state.
			obj.GetComponent<TweenColor>().ResetToBeginning();
			obj.GetComponent<TweenColor>().PlayForward();
			obj = m_SortieObjects.transform.FindChild("Light2").gameObject;
			obj.GetComponent<TweenColor>().ResetToBeginning();
			obj.GetComponent<TweenColor>().PlayForward();
			obj.GetComponent<TweenScale>().ResetToBeginning();
			obj.GetComponent<TweenScale>().PlayForward();
			obj = m_SortieObjects.transform.FindChild("Sortie_CardEffect").gameObject;
			// The card-effect sub-tweens and the sprite copy run only when a TweenPosition
			// component is present on Sortie_CardEffect.
			if( obj.GetComponent<TweenPosition>() != null )
			{
				obj.GetComponent<TweenPosition>().ResetToBeginning();
				obj.GetComponent<TweenPosition>().PlayForward();
				
				obj.transform.FindChild("Light2").GetComponent<TweenColor>().ResetToBeginning();
				obj.transform.FindChild("Light2").GetComponent<TweenColor>().PlayForward();
				obj.transform.FindChild("Light2").GetComponent<TweenScale>().ResetToBeginning();
				obj.transform.FindChild("Light2").GetComponent<TweenScale>().PlayForward();
				obj.transform.FindChild("UnitIllust").GetComponent<TweenAlpha>().ResetToBeginning();
				obj.transform.FindChild("UnitIllust").GetComponent<TweenAlpha>().PlayForward();
				obj.transform.FindChild("UnitIllust").GetComponent<TweenScale>().ResetToBeginning();
				obj.transform.FindChild("UnitIllust").GetComponent<TweenScale>().PlayForward();
				// The sprite name is taken from the parent's unit card illustration, so the effect
				// shows the same unit.
				obj.transform.FindChild("UnitIllust").GetComponent<UISprite>().spriteName = transform.parent.FindChild("UnitCard_UnitIllust").GetComponent<UISprite>().spriteName;
			}
			
			// The one-second wait is the same on every enable and does not depend on how long the
			// tweens run.
			StartCoroutine(SortieEffect(1.0f));	
		}
		
		private IEnumerator SortieEffect(float time)
		{
			yield return new WaitForSeconds(time);
			this.m_SortieObjects.SetActive(false);
		}
		
		void Start()
		{
			
			
		}
		
		// Update is called once per frame	
		void Update()
		{
			
		}
	}
}
