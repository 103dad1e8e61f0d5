/*
 * Orbits a camera around a focus point (m_vCv). Each LateUpdate places it from that point, a
 * distance, a pitch/yaw rotation and a quake offset. Touch comes through CViewerTouchGame's
 * control step: a one-finger FREE drag slides the focus over XZ, and a SCALE pinch calls
 * ChageCameraLength. Timed moves and zooms interpolate linearly, with elapsed -1 meaning idle;
 * rotation eases toward its target, and the focus eases back into the area when not dragging.
 * Direct setters apply the transform at once through ApplyTransform(0).
 */
using UnityEngine;

/// <summary>
/// 注視点(Cv)を中心に回るカメラ：距離・回転・移動範囲、タッチのドラッグ/ピンチ、移動・ズームの補間、揺れ
/// </summary>
public class CViewerCameraCore : MonoBehaviour
{
	/// <summary>オプションの初期値(この値で等倍)</summary>
	private const float OPTION_RATE_DEFAULT = 0.5f;
	/// <summary>ドラッグ1ピクセル・距離1あたりの移動量</summary>
	private const float DRAG_SCALE = 0.002f;
	/// <summary>回転・範囲戻りの追従の速さ(1秒あたり)</summary>
	private const float FOLLOW_SPEED = 8.0f;

	/// <summary>初期の距離</summary>
	public float m_cameraDistance_Initial = 300.0f;
	public float m_cameraDistanceMin = 100.0f;
	public float m_cameraDistanceMax = 500.0f;
	/// <summary>注視点の移動範囲(XZ)</summary>
	public Vector3 m_areaLimitMin = new Vector3( -1000.0f, 0.0f, -1000.0f );
	public Vector3 m_areaLimitMax = new Vector3( 1000.0f, 0.0f, 1000.0f );
	/// <summary>ドラッグで範囲を越えられる割合(1.0で越えない)。離すと範囲内に戻る</summary>
	public float m_areaLimitBounce = 1.2f;

	/// <summary>
	/// Static, so every camera shares them; the 0.5 default gives a factor of 1, and 1.0 doubles
	/// drag or pinch speed.
	/// </summary>
	private static float s_fOptionDragRate = OPTION_RATE_DEFAULT;
	private static float s_fOptionPinchRate = OPTION_RATE_DEFAULT;

	/// <summary>
	/// m_vRotate holds pitch in x and yaw in y, in degrees.
	/// </summary>
	private Vector3	m_vCv;
	private float	m_fDistance;
	private Vector2	m_vRotate;
	private Vector2	m_vTargetRotate;
	private bool	m_bCanMove = true;
	private bool	m_bDisableAutoMove = false;
	private bool	m_bForceInitDistance = false;
	private float	m_fForceInitDistance;

	// 注視点の移動
	private Vector3	m_vMoveFrom;
	private Vector3	m_vMoveTo;
	private float	m_fMoveTime;
	/// <summary>
	/// -1 means no timed move; MoveCameraCv sets 0 to start one.
	/// </summary>
	private float	m_fMoveElapsed = -1.0f;
	// ズーム
	private float	m_fZoomFrom;
	private float	m_fZoomTo;
	private float	m_fZoomTime;
	private float	m_fZoomElapsed = -1.0f;
	// 揺れ
	private float	m_fQuakeTime;
	private float	m_fQuakeVolume;
	private float	m_fQuakeSpeed;
	private float	m_fQuakeElapsed;
	private bool	m_bQuake = false;

	// タッチ
	private CViewerTouchGame m_cTouch;
	private float	m_fPinchBase;
	private float	m_fLastTouchX;
	private float	m_fLastTouchY;

	private void Awake()
	{
		// CalcTouch reads the static CKeyPadState instance, so one is created if none exists.
		if( CKeyPadState.sm_inst == null )
		{
			new CKeyPadState();
		}
		m_cTouch = new CViewerTouchGame();
		m_cTouch.m_StageCamera = this;
		m_cTouch.Awake();

		Vector3 vEuler = transform.rotation.eulerAngles;
		m_vRotate = m_vTargetRotate = new Vector2( vEuler.x, vEuler.y );
		m_fDistance = Mathf.Clamp( m_cameraDistance_Initial, m_cameraDistanceMin, m_cameraDistanceMax );
		// Inverts ApplyTransform so the first frame keeps the placed position; looking straight
		// down from (0,300,0) at distance 300 puts the focus at (0,0,0).
		m_vCv = transform.position - transform.rotation * new Vector3( 0.0f, 0.0f, -m_fDistance );
	}

	private void Start()
	{
		m_cTouch.Start();
	}

	private void LateUpdate()
	{
		if( m_bCanMove )
		{
			// Only touch is gated; timed moves, zooms and quakes still run.
			CalcTouch();
		}

		float fDelta = Time.deltaTime;

		if( m_fMoveElapsed >= 0.0f )
		{
			m_fMoveElapsed += fDelta;
			// A zero or negative time jumps in one frame; with fMoveTime 2 after 0.5 s the rate is
			// 0.25.
			float fRate = ( m_fMoveTime > 0.0f ) ? Mathf.Clamp01( m_fMoveElapsed / m_fMoveTime ) : 1.0f;
			m_vCv = Vector3.Lerp( m_vMoveFrom, m_vMoveTo, fRate );
			if( fRate >= 1.0f ) m_fMoveElapsed = -1.0f;
		}
		if( m_fZoomElapsed >= 0.0f )
		{
			m_fZoomElapsed += fDelta;
			float fRate = ( m_fZoomTime > 0.0f ) ? Mathf.Clamp01( m_fZoomElapsed / m_fZoomTime ) : 1.0f;
			// Goes through SetCameraDistance, so a zoom target outside the range stops at the
			// limit.
			SetCameraDistance( Mathf.Lerp( m_fZoomFrom, m_fZoomTo, fRate ) );
			if( fRate >= 1.0f ) m_fZoomElapsed = -1.0f;
		}

		if( !m_bDisableAutoMove )
		{
			// Eases a share of the gap each frame, about 0.13 at 60 fps; a frame of 0.125 s or
			// longer snaps.
			float fFollow = Mathf.Clamp01( FOLLOW_SPEED * fDelta );
			m_vRotate = Vector2.Lerp( m_vRotate, m_vTargetRotate, fFollow );
			// ドラッグしていなければ範囲内に戻す
			if( m_cTouch.m_cameractrlstep != STAGE_VCAMERA_CTRL.FREE )
			{
				// Returns toward the strict area (bounce 1.0), undoing drag overshoot.
				m_vCv = Vector3.Lerp( m_vCv, ClampArea( m_vCv, 1.0f ), fFollow );
			}
		}

		ApplyTransform( fDelta );
	}

	/// <summary>
	/// タッチ：1本指のドラッグで注視点を動かし、2本指で距離を変える
	/// </summary>
	private void CalcTouch()
	{
		CKeyPadState.sm_inst.Update();
		if( m_cTouch.m_cameractrlstep != STAGE_VCAMERA_CTRL.SCALE )
		{
			// Distance is recorded every frame until a pinch starts, so a pinch scales from the
			// distance at its start.
			m_fPinchBase = m_fDistance;
		}
		STAGE_VCAMERA_CTRL eBefore = m_cTouch.m_cameractrlstep;
		m_cTouch.CalcTouch();

		float fX = CKeyPadState.GetScreenPosX( 0 );
		float fY = CKeyPadState.GetScreenPosY( 0 );
		// Both steps must be FREE, so the frame a drag begins does not jump from a stale touch
		// position.
		if( eBefore == STAGE_VCAMERA_CTRL.FREE && m_cTouch.m_cameractrlstep == STAGE_VCAMERA_CTRL.FREE )
		{
			// At distance 300 and the default option, one pixel moves 0.6 units, so 10 px moves 6.
			float fScale = DRAG_SCALE * m_fDistance * ( s_fOptionDragRate / OPTION_RATE_DEFAULT );
			Quaternion qYaw = Quaternion.Euler( 0.0f, m_vRotate.y, 0.0f );
			// The screen delta is turned by yaw to follow the view, and subtracted so the ground
			// follows the finger.
			Vector3 vMove = qYaw * new Vector3( fX - m_fLastTouchX, 0.0f, fY - m_fLastTouchY );
			m_vCv -= vMove * fScale;
			m_fMoveElapsed = -1.0f;
			ChkMoveArea();
		}
		m_fLastTouchX = fX;
		m_fLastTouchY = fY;
	}

	private Vector3 ClampArea( Vector3 vPos, float fBounce )
	{
		Vector3 vCenter = ( m_areaLimitMin + m_areaLimitMax ) * 0.5f;
		// Bounce scales the half size about the centre: -1000..1000 with 1.2 becomes -1200..1200;
		// Y is left alone.
		Vector3 vHalf = ( m_areaLimitMax - m_areaLimitMin ) * 0.5f * fBounce;
		vPos.x = Mathf.Clamp( vPos.x, vCenter.x - vHalf.x, vCenter.x + vHalf.x );
		vPos.z = Mathf.Clamp( vPos.z, vCenter.z - vHalf.z, vCenter.z + vHalf.z );
		return vPos;
	}

	private void ApplyTransform( float fDelta )
	{
		Vector3 vQuake = Vector3.zero;
		if( m_bQuake )
		{
			m_fQuakeElapsed += fDelta;
			// Negative elapsed is the delay, with no offset until it reaches 0.
			if( m_fQuakeElapsed >= m_fQuakeTime )
			{
				m_bQuake = false;
			}
			else if( m_fQuakeElapsed >= 0.0f )
			{
				// 時間とともに弱まる揺れ
				float fPower = m_fQuakeVolume * ( 1.0f - m_fQuakeElapsed / m_fQuakeTime );
				// Power falls linearly to 0: volume 10 and time 1 give 5 at 0.5 s. The offset is
				// added before rotation, so it shakes along the screen axes.
				float fPhase = m_fQuakeElapsed * m_fQuakeSpeed * Mathf.PI * 2.0f;
				vQuake = new Vector3( Mathf.Sin( fPhase ), Mathf.Cos( fPhase * 1.3f ), 0.0f ) * fPower;
			}
		}

		Quaternion qRot = Quaternion.Euler( m_vRotate.x, m_vRotate.y, 0.0f );
		transform.rotation = qRot;
		transform.position = m_vCv + qRot * ( new Vector3( 0.0f, 0.0f, -m_fDistance ) + vQuake );
	}

	//--------------------------------------------------
	// 注視点
	//--------------------------------------------------
	public void SetCameraCv( Vector3 vCv )
	{
		m_vCv = vCv;
		m_fMoveElapsed = -1.0f;
		ApplyTransform( 0.0f );
	}

	public void GetCameraCv( out Vector3 vCv )
	{
		vCv = m_vCv;
	}

	/// <summary>注視点を fTime 秒かけて動かす</summary>
	public void MoveCameraCv( Vector3 vTarget, float fTime )
	{
		m_vMoveFrom = m_vCv;
		m_vMoveTo = vTarget;
		m_fMoveTime = fTime;
		m_fMoveElapsed = 0.0f;
	}

	/// <summary>
	/// 注視点を移動範囲に収める。範囲の外にいたら true
	/// </summary>
	public bool ChkMoveArea()
	{
		// Outside is judged against the strict area while the clamp allows bounce, so a point
		// slightly out still returns true.
		bool bOut = ( ClampArea( m_vCv, 1.0f ) != m_vCv );
		m_vCv = ClampArea( m_vCv, Mathf.Max( 1.0f, m_areaLimitBounce ) );
		return bOut;
	}

	//--------------------------------------------------
	// 距離
	//--------------------------------------------------
	public void SetCameraDistance( float fDistance )
	{
		m_fDistance = Mathf.Clamp( fDistance, m_cameraDistanceMin, m_cameraDistanceMax );
		ApplyTransform( 0.0f );
	}

	public float GetCameraDistance()		{ return m_fDistance; }
	public float GetCameraDistanceMin()		{ return m_cameraDistanceMin; }
	public float GetCameraDistanceMax()		{ return m_cameraDistanceMax; }

	public void SetCameraDistanceMin( float fDistance )
	{
		m_cameraDistanceMin = fDistance;
		// Re-clamps the current distance into the new range.
		SetCameraDistance( m_fDistance );
	}

	public void SetCameraDistanceMax( float fDistance )
	{
		m_cameraDistanceMax = fDistance;
		SetCameraDistance( m_fDistance );
	}

	/// <summary>距離を足す</summary>
	public void AddLength( float fLength )
	{
		SetCameraDistance( m_fDistance + fLength );
	}

	/// <summary>ピンチ：ピンチ開始時の距離に比率を掛ける</summary>
	public void ChageCameraLength( float fRate )
	{
		float fPinch = s_fOptionPinchRate / OPTION_RATE_DEFAULT;
		// From a base of 300 with fRate 1.5: the default option gives 450; option 1.0 gives 600,
		// clamped to 500.
		SetCameraDistance( m_fPinchBase * ( 1.0f + ( fRate - 1.0f ) * fPinch ) );
	}

	/// <summary>距離を fTime 秒かけて変える</summary>
	public void MoveCameraZoom( float fDistance, float fTime )
	{
		m_fZoomFrom = m_fDistance;
		m_fZoomTo = fDistance;
		m_fZoomTime = fTime;
		m_fZoomElapsed = 0.0f;
	}

	/// <summary>InitCamera で初期の距離の代わりに fDistance を使う</summary>
	public void SetForceInitDistance( bool bForce, float fDistance )
	{
		m_bForceInitDistance = bForce;
		m_fForceInitDistance = fDistance;
	}

	//--------------------------------------------------
	// 回転
	//--------------------------------------------------
	/// <summary>回転(X:見下ろし、Y:水平)を今すぐ変える</summary>
	public void SetRotateVector( float fX, float fY )
	{
		m_vRotate = new Vector2( fX, fY );
		ApplyTransform( 0.0f );
	}

	/// <summary>回転の目標(徐々に向く)</summary>
	public void SetTargetRotateVector( float fX, float fY )
	{
		m_vTargetRotate = new Vector2( fX, fY );
	}

	public Vector2 GetRotateVector()
	{
		return m_vRotate;
	}

	/// <summary>水平の角度</summary>
	public float GetHAngle()
	{
		return m_vRotate.y;
	}

	/// <summary>
	/// 距離を初期値に、回転を目標に合わせ、移動・ズーム・揺れを止める
	/// </summary>
	public void InitCamera()
	{
		m_fMoveElapsed = m_fZoomElapsed = -1.0f;
		m_bQuake = false;
		// Rotation snaps to its target instead of easing.
		m_vRotate = m_vTargetRotate;
		SetCameraDistance( m_bForceInitDistance ? m_fForceInitDistance : m_cameraDistance_Initial );
		m_cTouch.ReStart();
	}

	//--------------------------------------------------
	// 操作
	//--------------------------------------------------
	public void SetCameraCanMoveFlag( bool bCanMove )
	{
		m_bCanMove = bCanMove;
		if( !bCanMove )
		{
			// The touch controller is restarted so its state does not carry over when movement is
			// enabled again.
			m_cTouch.ReStart();
		}
	}

	public bool GetCameraCanMoveFlag()
	{
		return m_bCanMove;
	}

	/// <summary>回転の追従・範囲内への戻りを止める</summary>
	public void SetDisableCameraAutoMove( bool bDisable )
	{
		m_bDisableAutoMove = bDisable;
	}

	public static void SetOptionDragRate( float fRate )
	{
		s_fOptionDragRate = fRate;
	}

	public static void SetOptionPinchRate( float fRate )
	{
		s_fOptionPinchRate = fRate;
	}

	//--------------------------------------------------
	// 揺れ・効果
	//--------------------------------------------------
	/// <summary>fDelay 秒後から fTime 秒、大きさ fVolume・速さ fSpeed(回/秒)で揺らす</summary>
	public void Quake( float fTime, float fVolume, float fSpeed, float fDelay )
	{
		m_fQuakeTime = fTime;
		m_fQuakeVolume = fVolume;
		m_fQuakeSpeed = fSpeed;
		// The delay is stored as negative elapsed time.
		m_fQuakeElapsed = -Mathf.Max( 0.0f, fDelay );
		m_bQuake = true;
	}

	public void StopQuake()
	{
		m_bQuake = false;
	}

	/// <summary>ブルームを使う</summary>
	public void isFastBloomMode( bool bOn )
	{
		SetEffect( "BloomOptimized", bOn );
	}

	/// <summary>白黒にする</summary>
	public void isGrayScaleMode( bool bOn )
	{
		SetEffect( "Grayscale", bOn );
	}

	private void SetEffect( string sComponent, bool bOn )
	{
		// Looks the component up by type name; if it is missing, nothing happens.
		Behaviour cEffect = GetComponent( sComponent ) as Behaviour;
		if( cEffect != null )
		{
			cEffect.enabled = bOn;
		}
	}
}
