/*
 * Collects pointer input from the FingerGestures events into per-frame bit masks and cached
 * positions, and can inject scripted taps and swipes that drive the same handlers. The four
 * FingerGestures handlers and OnPressFallThrough set bits in the pressed, released and pushing
 * masks. Update reads those masks for tap tracking and then clears the pressed and released masks,
 * so IsJustPush and IsJustUnPush only report events raised since the previous Update. FakeSwipe
 * schedules a press, a hold and a release by frame count, and UpdateFakeTap replays them, one step
 * per Update. While that replay runs, the Fake* accessors read the simulated state instead of
 * Unity's mouse and touch input.
 */
namespace Ord.Client
{
	using	UnityEngine;
	using	System;

	public class CInputMan : MonoBehaviour
	{
		/// <summary>
		/// Button numbers of the input actions; Stamp is the press that falls through the UI (OnPressFallThrough).
		/// </summary>
		public enum EAct { Stamp = 3 }

		/// <summary>
		/// Set in Awake with no check, so Instance returns whichever instance woke last.
		/// </summary>
		static CInputMan s_instance = null;

		/// <summary>
		/// True on every platform other than Android and iPhone players; PlatformIsPC and
		/// PlatformIsExe read it.
		/// </summary>
		bool			m_bUseMouse;
		bool			m_bIsEditor;

		/// <summary>
		/// Cleared on release, or once the drag distance passes 300, so IsTap only holds for short,
		/// still presses.
		/// </summary>
		bool			m_bIsTap;

		float			m_fPushStartTime;
		float			m_fMoveDist;

		/// <summary>
		/// Bit n stands for finger index n, masked to 0-31, and bit 3 also marks the fall-through
		/// press. Pressed and released are cleared every Update, while pushing persists until a
		/// release.
		/// </summary>
		int				m_iButtonPressed;
		int				m_iButtonReleased;
		int				m_iButtonPushing;

		Vector3			m_vFingerPos;

		bool			m_bIsSwipe;
		int				m_iSwipeFingerIndex;
		Vector2			m_vSwipeStartPos;
		FingerGestures.SwipeDirection	m_eSwipeDirection;
		float			m_fSwipeVelocity;

		/// <summary>
		/// Frame counter, incremented once per Update; the fake gesture schedule is expressed in
		/// these frames.
		/// </summary>
		int				m_iUpdate;
		/// <summary>
		/// While true, the Fake* accessors read the simulated state instead of Unity input.
		/// </summary>
		bool			m_bFakeTapTrig;
		Vector2			m_vFakeTapNow;
		Vector2			m_vFakeTapLast;
		Vector2			m_vFakeTapStart;
		Vector2			m_vFakeTapEnd;
		float			m_fFakeTapLerp;
		int				m_iFakeTapLerpStart;
		int				m_iFakeTapLerpEnd;
		/// <summary>
		/// Scheduled frames of the fake gesture. Each one is set to Int32.MaxValue once it has
		/// fired, so it cannot fire again.
		/// </summary>
		int				m_iFakeTapInterval;
		int				m_iFakeTapPressStartTime;
		int				m_iFakeTapPressingTime;
		int				m_iFakeTapReleaseTime;
		int				m_iFakeTapEndTime;
		/// <summary>
		/// Cached touch records for indices 0-3. FakeTouch hands out these same objects and
		/// overwrites them on each call made outside a fake gesture.
		/// </summary>
		CFakeTouch[]	m_pcFakeTouch;

		int				m_iRapidTapCount;

		public	static CInputMan	Instance { get { return s_instance; } }
		
		private void Awake()
		{
			s_instance = this;

			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				m_bUseMouse = false;
			}
			else
			{
				m_bUseMouse = true;
			}
			if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
			{
				m_bIsEditor = true;
			}
			else
			{
				m_bIsEditor = false;
			}
			m_fMoveDist = 0;
			m_fPushStartTime = 0;

			m_iUpdate = 0;
			m_iRapidTapCount = 0;

			// The FingerGestures initializer prefab is instantiated from Resources before the
			// static events are subscribed.
			UnityEngine.Object hPrefab = Resources.Load("FingerGestures/Prefabs/Finger Gestures Initializer");
			Instantiate(hPrefab);

			FingerGestures.OnFingerDown		+= FingerGestures_OnFingerDown;
			FingerGestures.OnFingerUp		+= FingerGestures_OnFingerUp;
			FingerGestures.OnFingerTap		+= FingerGestures_OnFingerTap;
			FingerGestures.OnFingerSwipe	+= FingerGestures_OnFingerSwipe;

			m_iButtonPressed	= 0;
			m_iButtonReleased	= 0;
			m_iButtonPushing	= 0;

			m_bIsSwipe			= false;
			m_iSwipeFingerIndex	= 0;
			m_vSwipeStartPos	= Vector2.zero;
			m_eSwipeDirection	= default(FingerGestures.SwipeDirection);
			m_fSwipeVelocity	= 0;

			// Index arguments to FakeSwipe and FakeTouch must stay within these four slots.
			m_pcFakeTouch		= new CFakeTouch[4];
			for( int ii = 0; ii < 4; ii ++ )
			{
				m_pcFakeTouch[ii] = new CFakeTouch();
			}
		}

		/// <summary>
		/// The events are static, so without unsubscribing they would keep their delegates to this
		/// destroyed component.
		/// </summary>
		private void OnDestroy()
		{
			FingerGestures.OnFingerDown		-= FingerGestures_OnFingerDown;
			FingerGestures.OnFingerUp		-= FingerGestures_OnFingerUp;
			FingerGestures.OnFingerTap		-= FingerGestures_OnFingerTap;
			FingerGestures.OnFingerSwipe	-= FingerGestures_OnFingerSwipe;
		}

		private void Start () 
		{
		}

		private void OnEnable()
		{
			// Enabling cancels any fake gesture in progress, so the Fake* accessors go back to
			// real input.
			m_bFakeTapTrig	= false;
		}

		private void OnDisable()
		{
		}

		public float SwipeDist()
		{
			return m_fMoveDist;
		}
		
		private void Update()
		{
			#region FakeTap
			// These reads see the bits set since the previous Update, before those bits are
			// cleared below.
			if( IsJustPush(0) )
			{
				m_fMoveDist = 0;
				m_bIsTap = true;
				m_fPushStartTime = Time.time;
			}
			if( IsJustUnPush(0) )
			{
				m_bIsTap = false;
				m_fPushStartTime = 0;
			}
			if( IsPushing(0) )
			{
				// MoveX and MoveY are drag deltas scaled by ten, so the 300 limit is 30 units of
				// raw drag movement summed over both axes.
				m_fMoveDist += (float)Mathf.Abs(this.MoveX(0));
				m_fMoveDist += (float)Mathf.Abs(this.MoveY(0));

				if(m_fMoveDist > 300)
				{
					m_bIsTap = false;
					m_fPushStartTime = 0;
				}
			}
			#endregion

			// Pressed and released bits last until this point; pushing is left alone and is only
			// cleared by a release.
			m_iButtonPressed	= 0;
			m_iButtonReleased	= 0;

			m_bIsSwipe = false;

			// Runs after the clear, so bits raised by the simulated gesture stay set until the
			// next Update clears them.
			UpdateFakeTap();

			m_iUpdate ++;
		}

		public void	FakeTap( float fX, float fY, int iIdx = 0, float fInterval = 0.2f )
		{
			float	fTapX	= 0;
			float	fTapY	= 0;

			// Start and end are the same point, which makes UpdateFakeTap take the stationary tap
			// path rather than the swipe path.
			FakeSwipe( fX + fTapX, fY + fTapY, fX + fTapX, fY + fTapY, iIdx, fInterval );
		}

		public void FakeSwipe( float fX0, float fY0, float fX1, float fY1, int iIdx = 0, float fInterval = 1 )
		{
			// deltaTimeが取れない環境下では除算が出来ないのでスキップ
			if( Time.deltaTime <= 0 )
			{
				return;
			}

			m_bFakeTapTrig				= true;
			// The hold time in seconds becomes a frame count at the current frame rate: 0.2 s at a
			// delta time of 1/60 s gives about 12 frames.
			m_iFakeTapInterval			= (int)(fInterval / Time.deltaTime);
			// Each step fires on the first UpdateFakeTap whose counter is strictly past its frame.
			// The press comes first, the hold one frame later, the release after the interval, and
			// the end one frame after that.
			m_iFakeTapPressStartTime	= m_iUpdate + 0;
			m_iFakeTapPressingTime		= m_iUpdate + 1;
			m_iFakeTapReleaseTime		= m_iUpdate + 1 + m_iFakeTapInterval;
			m_iFakeTapEndTime			= m_iUpdate + 1 + m_iFakeTapInterval + 1;

			// Only the slot given by iIdx is reset here, while UpdateFakeTap only writes slot 0.
			m_pcFakeTouch[iIdx].deltaPosition	= new Vector2(0, 0);
			m_pcFakeTouch[iIdx].deltaTime		= 0;
			m_pcFakeTouch[iIdx].fingerId		= 0;
			m_pcFakeTouch[iIdx].phase			= TouchPhase.Canceled;
			m_pcFakeTouch[iIdx].position		= new Vector2(0, 0);
			m_pcFakeTouch[iIdx].tapCount		= 1;

			// Inputs run from -1 to 1 across the screen: x = 0 on a 1080-pixel-wide screen gives
			// 540, and x = -1 gives 0.
			int iX0 = (int)(((fX0 + 1.0f) / 2.0f) * Screen.width);
			int iY0 = (int)(((fY0 + 1.0f) / 2.0f) * Screen.height);
			int iX1 = (int)(((fX1 + 1.0f) / 2.0f) * Screen.width);
			int iY1 = (int)(((fY1 + 1.0f) / 2.0f) * Screen.height);

			m_vFakeTapStart	= new Vector2(iX0, iY0);
			m_vFakeTapEnd	= new Vector2(iX1, iY1);
			m_fFakeTapLerp	= 0;

			m_vFakeTapNow	= m_vFakeTapStart;
			m_vFakeTapLast	= m_vFakeTapNow;

			// The position moves from start to end across the whole schedule, from press to end.
			m_iFakeTapLerpStart	= m_iFakeTapPressStartTime;
			m_iFakeTapLerpEnd	= m_iFakeTapEndTime;
		}

		private void UpdateFakeTap()
		{
			if( m_bFakeTapTrig )
			{
				// CMath.RemapValClamped derives the interpolation factor from the frame counter
				// and the lerp window. The previous position is kept so a swipe can report the
				// distance moved in one frame.
				m_fFakeTapLerp	= (float)CMath.RemapValClamped( m_iUpdate, m_iFakeTapLerpStart, m_iFakeTapLerpEnd, 0, 1.0f );
				m_vFakeTapLast	= m_vFakeTapNow;
				m_vFakeTapNow	= Vector2.Lerp( m_vFakeTapStart, m_vFakeTapEnd, m_fFakeTapLerp );

				if( m_iFakeTapPressStartTime < m_iUpdate )
				{
					// Raises the same handler FingerGestures would, so IsJustPush and IsPushing
					// see the fake press.
					FingerGestures_OnFingerDown( 0, m_vFakeTapNow );

					m_iFakeTapPressStartTime = Int32.MaxValue;

					int ii = 0;
					m_pcFakeTouch[ii].phase			= TouchPhase.Began;
					m_pcFakeTouch[ii].position		= m_vFakeTapNow;
					m_pcFakeTouch[ii].tapCount		= 1;
				}
				if( m_iFakeTapPressingTime < m_iUpdate )
				{
					m_iFakeTapPressingTime = Int32.MaxValue;

					int ii = 0;
					// A tap reports a second finger-down and a stationary touch. A swipe reports a
					// swipe with no direction and uses the distance moved since the last frame as
					// its velocity.
					if( m_vFakeTapStart == m_vFakeTapEnd )
					{
						FingerGestures_OnFingerDown( 0, m_vFakeTapNow );

						m_pcFakeTouch[ii].phase	= TouchPhase.Stationary;
					}
					else
					{
						FingerGestures_OnFingerSwipe( 0, m_vFakeTapNow, FingerGestures.SwipeDirection.None, Vector2.Distance( m_vFakeTapNow, m_vFakeTapLast ) );

						m_pcFakeTouch[ii].phase	= TouchPhase.Moved;
					}
				}
				if( m_iFakeTapReleaseTime < m_iUpdate )
				{
					// The release raises both the up and the tap handler, which clear the pushing
					// bit and set the released bit.
					FingerGestures_OnFingerUp( 0, m_vFakeTapNow, m_iFakeTapInterval );
					FingerGestures_OnFingerTap( 0, m_vFakeTapNow );

					m_iFakeTapReleaseTime = Int32.MaxValue;

					int ii = 0;
					m_pcFakeTouch[ii].phase			= TouchPhase.Ended;
				}

				if( m_iFakeTapEndTime < m_iUpdate )
				{
					m_iFakeTapEndTime = Int32.MaxValue;

					// Clearing the trigger hands the Fake* accessors back to mouse and touch
					// input.
					m_bFakeTapTrig = false;
				}
			}
		}

		public bool	FakeJustPush( int iID )
		{
			// Only button 0 is supported; any other id reads false in both modes.
			if( iID != 0 ){ return false; }

			if( m_bFakeTapTrig )	{ return IsJustPush( iID ); }
			else					{ return Input.GetMouseButtonDown( iID ); }
		}

		public bool FakeJustUnPush( int iID )
		{
			if( iID != 0 ){ return false; }
			
			if( m_bFakeTapTrig )	{ return IsJustUnPush( iID ); }
			else					{ return Input.GetMouseButtonUp( iID ); }
		}

		public bool FakePushing( int iID )
		{
			if( iID != 0 ){ return false; }
			
			if( m_bFakeTapTrig )	{ return IsPushing( iID ); }
			else					{ return Input.GetMouseButton( iID ); }
		}

		public Vector3 FakeCursorPosition()
		{
			if( m_bFakeTapTrig )	{ return new Vector3( m_vFakeTapNow.x, m_vFakeTapNow.y, 0 ); }
			else					{ return Input.mousePosition; }
		}

		public	CFakeTouch	FakeTouch( int iID )
		{
			if( !m_bFakeTapTrig )
			{
				// Outside a fake gesture, iID must be a valid Unity touch index and below four.
				Touch t = Input.GetTouch( iID );

				m_pcFakeTouch[iID].deltaPosition	= t.deltaPosition;
				m_pcFakeTouch[iID].deltaTime		= t.deltaTime;
				m_pcFakeTouch[iID].fingerId			= t.fingerId;
				m_pcFakeTouch[iID].phase			= t.phase;
				m_pcFakeTouch[iID].position			= t.position;
				m_pcFakeTouch[iID].tapCount			= t.tapCount;

				return m_pcFakeTouch[iID];
			}
			else
			{
				return m_pcFakeTouch[iID];
			}
		}

		public void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
		{
			// Masking with 31 keeps the shift inside the 32 bits of an int.
			m_iButtonPressed	|= 1<<(fingerIndex&31);
			m_iButtonPushing	|= 1<<(fingerIndex&31);

			m_vFingerPos	= new Vector3(fingerPos.x, fingerPos.y, 0);
		}

		public void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
		{
			m_iButtonReleased	|= 1<<(fingerIndex&31);
			m_iButtonPushing	&= ~(1<<(fingerIndex&31));

			m_vFingerPos	= new Vector3(fingerPos.x, fingerPos.y, 0);
		}

		public void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos)
		{
			m_iButtonReleased	|= 1<<(fingerIndex&31);
			m_iButtonPushing	&= ~(1<<(fingerIndex&31));

			m_vFingerPos	= new Vector3(fingerPos.x, fingerPos.y, 0);
		}

		public void FingerGestures_OnFingerSwipe(int iFingerIndex, Vector2 vStartPos, FingerGestures.SwipeDirection eDirection, float fVelocity)
		{
			m_bIsSwipe			= true;
			m_iSwipeFingerIndex	= iFingerIndex;
			m_vSwipeStartPos	= vStartPos;
			m_eSwipeDirection	= eDirection;
			m_fSwipeVelocity	= fVelocity;
		}

		public void	OnPressFallThrough( bool pressed )
		{
			if( pressed )
			{
				// Bit 3 matches EAct.Stamp, so IsJustPush((int)EAct.Stamp) reports this press.
				m_iButtonPressed	|= 1<<(3);
				m_iButtonPushing	|= 1<<(3);
			}
			else
			{
				m_iButtonReleased	|= 1<<(3);
				m_iButtonPushing	&= ~(1<<(3));
			}
		}


		public	bool	IsJustPush( int iID )
		{
			return (m_iButtonPressed&(1<<iID)) > 0  ?  true  :  false;
		}

		public	bool	IsPushing( int iID )
		{
			return (m_iButtonPushing&(1<<iID)) > 0  ?  true  :  false;
		}

		public bool		IsJustUnPush( int iID )
		{
			return (m_iButtonReleased&(1<<iID)) > 0  ?  true  :  false;
		}

		public bool 	IsTap( int iID )
		{
			// True only while m_bIsTap is still set when the release bit is seen; Update clears
			// m_bIsTap when it handles that release.
			if( !m_bIsTap ) { return false; }
			return IsJustUnPush( iID );
		}

		public float	PushStartTime()
		{
			return m_fPushStartTime;
		}

		public float	PushContinueTime()
		{
			// A zero start time means there is no press, or the press was cancelled. A press at
			// 10.0 s read at 11.5 s gives 1.5.
			if( m_fPushStartTime <= 0 )
			{
				return 0;
			}
			else
			{
				return Time.time - m_fPushStartTime;
			}
		}
		
		public	Vector3	CursorPosition()
		{
			return m_vFingerPos;
		}

		public float	MoveX(int iID)
		{
			// iID is not used. The value comes from the shared default drag recognizer and is zero
			// unless that gesture is in the Started state.
			if( FingerGestures.Defaults.Drag.State == GestureRecognizer.GestureState.Started )
			{
				return FingerGestures.Defaults.Drag.MoveDelta.x * 10;
			}
			else
			{
				return 0;
			}
		}

		public float	MoveY(int iID)
		{
			if( FingerGestures.Defaults.Drag.State == GestureRecognizer.GestureState.Started )
			{
				return FingerGestures.Defaults.Drag.MoveDelta.y * 10;
			}
			else
			{
				return 0;
			}
		}

		public float	MoveZ(int iID)
		{
			if( FingerGestures.Defaults.Pinch.State == GestureRecognizer.GestureState.Started )
			{
				// The pinch delta is negated and scaled by ten.
				return -FingerGestures.Defaults.Pinch.Delta * 10;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// The out values are filled even when no swipe happened, holding the last swipe's data;
		/// Update clears the flag every frame.
		/// </summary>
		public	bool	IsSwipe( out int iFingerIndex, out Vector2 vStartPos, out FingerGestures.SwipeDirection eDirection, out float fVelocity )
		{
			iFingerIndex = m_iSwipeFingerIndex;
			vStartPos = m_vSwipeStartPos;
			eDirection = m_eSwipeDirection;
			fVelocity = m_fSwipeVelocity;

			return m_bIsSwipe;
		}
		
		public	bool	IsSwipe()
		{
			return m_bIsSwipe;
		}
		
		/**プラットホーム判定*/
		public	bool	PlatformIsExe()
		{
			// True for a standalone desktop player, meaning mouse input and not running in the
			// editor.
			if(this.m_bUseMouse == true && this.m_bIsEditor == false)
			{
				return true;
			}
			
			return false;
		}

		public	bool	PlatformIsPC()
		{
			return m_bUseMouse;
		}
	}
}
