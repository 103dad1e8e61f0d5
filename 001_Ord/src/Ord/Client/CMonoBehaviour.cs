/*
 * Base behaviours that count Unity Update and FixedUpdate calls per object and reset the counts on
 * Awake and on every OnEnable. CFixBehaviour ties its fixed count to the CFixTime clock. It runs a
 * step only once AbsTime reaches the object's next step. Enabled instances sit in a static list so
 * ResetGameTime can zero them together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ord.Client
{
	public class CWrapBehaviour : MonoBehaviour
	{
		protected int m_iFixedUpdate;
		protected int m_iUpdate;

		public Transform m_tTransform;
		/// <summary>
		/// Builds a new Vector3d from the world position on each read, so Awake must have set
		/// m_tTransform first.
		/// </summary>
		public Vector3d m_vPositiond
		{
			get
			{
				return new Vector3d( m_tTransform.position );
			}
		}

		public int FixedCount
		{
			get{ return m_iFixedUpdate; }
		}
		
		public virtual void Awake()
		{
			// 初期化
			m_iFixedUpdate = 0;
			m_iUpdate = 0;
			m_tTransform = gameObject.transform;
		}

		public virtual void Start()
		{
		}

		public virtual void Update()
		{
			m_iUpdate++;
		}

		public virtual void FixedUpdate()
		{
			m_iFixedUpdate++;
		}
		
		public virtual void LateUpdate()
		{
		}
		
		public virtual void OnDestroy()
		{
		}
		
		public virtual void OnEnable()
		{
			// OnEnableで初期化すればリスポンのたびに数値が戻る
			m_iFixedUpdate = 0;
			m_iUpdate = 0;
		}
		
		public virtual void OnDisable()
		{
		}
		
		public virtual void Reset()
		{
		}
	}


	public class CFixBehaviour : CWrapBehaviour
	{
		// 仲間
		protected static List<CFixBehaviour> s_lsMates = new List<CFixBehaviour>();

		protected int m_iNextFixGameTime;

		public static void ResetGameTime()
		{
			foreach( CFixBehaviour mySelf in s_lsMates )
			{
				mySelf.m_iNextFixGameTime = 0;
				mySelf.m_iFixedUpdate = 0;
				mySelf.m_iUpdate = 0;
			}
		}

		public override void OnEnable()
		{
			s_lsMates.Add(this);

			m_iNextFixGameTime = 0;
			
			base.OnEnable();
		}
		
		public override void OnDisable()
		{
			s_lsMates.Remove(this);
			
			base.OnDisable();
		}

		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// Example: AbsTime 5 with m_iNextFixGameTime 5 runs one step and moves the target to 6;
		/// later calls return early until AbsTime reaches 6.
		/// </summary>
		public override void FixedUpdate()
		{
			if ( IsStayFixedUpdate() )
			{
				return;
			}
			
			base.FixedUpdate();

			m_iNextFixGameTime ++;
		}
		
		protected bool IsStayFixedUpdate()
		{
			if ( CFixTime.IsStay( m_iNextFixGameTime ) )
			{
				return true;
			}
			
			return false;
		}
	}
}
