/*
 * Drives a colour tween on this object. ActiveTween starts a loop at the duration captured in
 * Awake, or stops the tween. ActiveTweenAction plays one shortened pass that then returns to
 * looping.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
	public class CCraftLineAction : MonoBehaviour
	{
		public TweenColor		m_Tweener ;
		private float			m_fBaseDuration;
		//---------------- function ----------------

		void Awake()
		{
			m_Tweener = GetComponent<TweenColor>();
			// The base duration is captured here, so Awake must run before either method.
			m_fBaseDuration = m_Tweener.duration ;
		}
		/// <summary>
		/// この子にアタッチしたTweenで点灯させます
		/// </summary>
		public void ActiveTween( bool flg )
		{
			m_Tweener.enabled		= flg ;
			if( flg )
			{
				m_Tweener.duration	= m_fBaseDuration;
				m_Tweener.style		= UITweener.Style.Loop ;
				m_Tweener.ResetToBeginning();
				m_Tweener.PlayForward();
			}
		}
		public void ActiveTweenAction(float time){
		    ActiveTween(true);
		    // Example: a base of 2.0 and a time of 0.5 give a single 1.5 second pass.
		    m_Tweener.duration = m_fBaseDuration - time;
		    m_Tweener.style = UITweener.Style.Once;
		    m_Tweener.SetOnFinished(onFinishLinePerformance);
		}

		public void onFinishLinePerformance(){
		    m_Tweener.duration = m_fBaseDuration;
		    m_Tweener.style = UITweener.Style.Loop;
		    m_Tweener.PlayForward();
		    // Clearing the callback stops this method from running again when later loops finish.
		    m_Tweener.onFinished.Clear();
		}
	}
}
