/*
 * Turns mouse button 0 and up to four touches into per-slot flags and positions each frame, eases
 * single values and vectors toward targets, and drives a viewer camera from those inputs.
 * CKeyPadState.Update fills the slots, with mouse data going to slot 0 and touches going to slots
 * in touch-index order. CViewerTouchGame.CalcTouch then reads slots 0 and 1 through the static
 * getters, so Update must run first in a frame. Its state machine goes from NON to CHECK on a
 * press, to FREE after a long enough drag, and to SCALE when a second finger lands. Releasing from
 * FREE can start a coasting velocity in CFreeTouchIntertia, which decays on later NON frames. The
 * tween classes advance by SystemParam.TimeUp on each GetKey call, and CKeyPadState and CMathFunc
 * must be constructed before their static members are used.
 */
using System;
using UnityEngine;
using Ord.Component;


//---------------------------------------------------------------------------------
	//画面のタッチワーク
	public struct TPanelTouchState
	{
		/// <summary>
		/// This is the position readers get. Mouse input writes it directly, while for touches
		/// CalcTouch copies it from m_backpointx/y.
		/// </summary>
		public Single m_pointx;				//現在の指座標
		public Single m_pointy;				//
		public Single m_backpointx;			//指の座標 記録
		public Single m_backpointy;			//
		/// <summary>
		/// For every finger but slot 0, this holds the previous frame's raw position, so their
		/// reported point lags one frame behind.
		/// </summary>
		public Single m_slidepointx;		//スライド状態の指特定座標
		public Single m_slidepointy;		//
		/// <summary>
		/// These flags are 0 or 1. m_keystack is 1 while a press is known to be held, which lets
		/// trigger be raised once even when no Began phase was seen.
		/// </summary>
		public Byte m_trigger;				//指タッチした時のキー
		public Byte m_release;				//指離した時のキー
		public Byte m_press;				//指継続継続状態のキー
		public Byte m_keystack;				//継続時間
		public Byte m_no;					//指の番号

		//▽初期化
		public void InitClr(int fno)
		{
			m_pointx = 0.0f;
			m_pointy = 0.0f;
			m_trigger = 0;
			m_release = 0;
			m_press = 0;
			m_keystack = 0;
			m_no = (Byte)fno;
		}
		
		//▽タッチの検算
		public void CalcTouch()
		{
			// Unpressed slots keep their last point, so a slot that reports release still shows
			// where the finger left.
			if (m_press!=0){
				// On the first frame of a press the raw point is used for every finger, so no
				// stale slide point from an earlier touch leaks in.
				if (m_trigger!=0){
					m_slidepointx = m_pointx = m_backpointx;
					m_slidepointy = m_pointy = m_backpointy;
				}else{
					if (m_no == 0){	//☆1本目の値は直接受け取る
						m_slidepointx = m_pointx = m_backpointx;
						m_slidepointy = m_pointy = m_backpointy;
					}else{			//☆それ以外は1フレーム前の値を取る
						// Example: a second finger triggers at raw 100 and reports 100. On the
						// next frame raw 110 arrives, it reports 100 and stores 110 for the frame
						// after.
						m_pointx = m_slidepointx;
						m_pointy = m_slidepointy;
						m_slidepointx = m_backpointx;
						m_slidepointy = m_backpointy;
					}
				}
			}
		}
		
		//▽クリア
		public void Clr()
		{
			m_trigger = 0;
			m_release = 0;
			m_press = 0;
		}
	};


	//キーパッドのアクセスクラス
	public class CKeyPadState
	 {
		private const int MULTI_TOUCH_MAX = 4;

		public TPanelTouchState[] m_touch;

		/// <summary>
		/// The static getters read whichever instance was constructed last, so one must exist
		/// before they are called.
		/// </summary>
		public static CKeyPadState sm_inst = null;

		//▽初期化//シングルトン　以下がコンストラクト
		public CKeyPadState()
		{
			sm_inst = this;
			m_touch = new TPanelTouchState[MULTI_TOUCH_MAX];
			for (int i = 0; i < MULTI_TOUCH_MAX; i++){
				m_touch[i].InitClr(i);
			}
		}

		//▽初期化
		public void InitPad()
		{
			for (int i = 0; i < MULTI_TOUCH_MAX; i++)
			{
				m_touch[i].InitClr(i);
			}
		}
		
		//▽キーの計算
		public void Update()
		{
			//---------------------------------
			//☆画面状態の更新
			int i;
			// Only the flags are cleared, so trigger and release last exactly one frame and press
			// is set again each frame the input is held. Points and m_keystack survive.
			for (i = 0; i < MULTI_TOUCH_MAX; i++)
			{
				m_touch[i].Clr();
			}
			if (Input.GetMouseButtonDown(0))
			{
				m_touch[0].m_pointx = Input.mousePosition.x;
				m_touch[0].m_pointy = Input.mousePosition.y;
				m_touch[0].m_press |= 1;
				m_touch[0].m_trigger |= 1;
				m_touch[0].m_keystack = 1;
			}
			
			// On the frame the button goes down, m_keystack is already 1, so trigger is not raised
			// a second time.
			if (Input.GetMouseButton(0))
			{
				// A hold whose start was not seen, for example after InitPad zeroed m_keystack,
				// still raises trigger once.
				if (m_touch[0].m_keystack == 0){
					m_touch[0].m_trigger|= 1;
					m_touch[0].m_keystack = 1;
				}
				m_touch[0].m_pointx = Input.mousePosition.x;
				m_touch[0].m_pointy = Input.mousePosition.y;
				m_touch[0].m_press |= 1;
			}else if (m_touch[0].m_keystack == 1){
				m_touch[0].m_keystack = 0;
				m_touch[0].m_release  |= 1;
			}
			
			if (Input.GetMouseButtonUp(0))
			{
				m_touch[0].m_keystack = 0;
				m_touch[0].m_release  |= 1;
			}
			
			// Touches are processed after the mouse, so a touch in slot 0 overwrites the position
			// the mouse wrote in the same frame.
			if (Input.touchCount > 0)
			{
				int tc;
				tc = Input.touchCount;
				// Fingers beyond the fourth are ignored.
				if (tc >= MULTI_TOUCH_MAX) {
					tc = MULTI_TOUCH_MAX;
				}
				TPanelTouchState wtps;
				for (i = 0; i < tc; i++)
				{
					// Slots follow the index order of Input.GetTouch, not finger IDs. The struct
					// is edited as a local copy and reaches the array only through the write-back
					// below.
					wtps = m_touch[i];
					switch (Input.GetTouch(i).phase) {
					case TouchPhase.Began:
						wtps.m_backpointx = Input.GetTouch(i).position.x;
						wtps.m_backpointy = Input.GetTouch(i).position.y;
						wtps.m_press = 1;
						wtps.m_trigger= 1;
						wtps.m_keystack = 1;
						break;
						//判定の後に時間差が生まれ無い用に、指の入力情報を動く、静止  にindexを使わずに、
						//m_triggerで入力フレーム情報を賄う
					case TouchPhase.Moved:
						if (wtps.m_keystack == 0){
							wtps.m_trigger = 1;
							wtps.m_keystack = 1;
						}
						wtps.m_backpointx = Input.GetTouch(i).position.x;
						wtps.m_backpointy = Input.GetTouch(i).position.y;
						wtps.m_press   = 1;
						break;
					// Ended and Canceled leave m_press at the 0 set by the clearing loop, so
					// CalcTouch leaves the last point in place.
					case TouchPhase.Canceled:
						wtps.m_release = 1;
						wtps.m_keystack = 0;
						break;
					case TouchPhase.Ended:
						wtps.m_release = 1;
						wtps.m_keystack = 0;
						break;
					case TouchPhase.Stationary:
						if (wtps.m_keystack == 0){
							wtps.m_trigger = 1;
							wtps.m_keystack = 1;
						}
						wtps.m_backpointx = Input.GetTouch(i).position.x;
						wtps.m_backpointy = Input.GetTouch(i).position.y;
						wtps.m_press   = 1;
						break;
					}
					m_touch[i] = wtps;                    //構造体のコピーも認めるはずがぁ・・・
					// Called on the array element itself, so the point update lands in the stored
					// slot.
					m_touch[i].CalcTouch();
				 }
			}
		}
		
		//▽クリア
		public void Clear()
		{
			int i;
			// Only the trigger, release and press flags are reset. Positions and m_keystack stay
			// as they are.
			for (i = 0; i < MULTI_TOUCH_MAX; i++){
				m_touch[i].Clr();
			}
		}
		
		//▽全てのクリア
		public void PadClear(){
			int i;
			for (i = 0; i < MULTI_TOUCH_MAX; i++){
				m_touch[i].Clr();
			}
		}

		/// <summary>
		/// Gets the screen trigger.
		/// </summary>
		/// <returns>The screen trigger.</returns>
		/// <param name="ftouchno">Ftouchno.</param>
		public static Byte GetScreenTrigger(int ftouchno){
			// ftouchno must be from 0 to 3.
			return sm_inst.m_touch[ftouchno].m_trigger;
		}
		
		/// <summary>
		/// Gets the screen press.
		/// </summary>
		/// <returns>The screen press.</returns>
		/// <param name="ftouchno">Ftouchno.</param>
		public static Byte GetScreenPress(int ftouchno){
			return sm_inst.m_touch[ftouchno].m_press;
		}
		
		/// <summary>
		/// Gets the screen release.
		/// </summary>
		/// <returns>The screen release.</returns>
		/// <param name="ftouchno">Ftouchno.</param>
		public static Byte GetScreenRelease(int ftouchno){
			return sm_inst.m_touch[ftouchno].m_release;
		}
		
		/// <summary>
		/// Gets the position of the screen x.
		/// </summary>
		/// <returns>The screen position x.</returns>
		/// <param name="ftouchno">Ftouchno.</param>
		public static Single GetScreenPosX(int ftouchno){
			return sm_inst.m_touch[ftouchno].m_pointx;
		}
		
		/// <summary>
		/// Gets the position of the screen y.
		/// </summary>
		/// <returns>The screen position y.</returns>
		/// <param name="ftouchno">Ftouchno.</param>
		public static Single GetScreenPosY(int ftouchno){
			return sm_inst.m_touch[ftouchno].m_pointy;
		}
	}


	//キーフレームによるアニメーション処理
	public class CAnmKeyFrame
	{
		public Single m_time;		//経過時間
		public Single m_maxtime;	//最大時間
		public Single m_objkey;		//目標値
		public Single m_basekey;	//起点となる値
		public Byte	  m_calctype;	//計算方式

		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <returns>The key.</returns>
		public Single GetKey(){
			// Each call advances time, so GetKey is meant to be called once per update. Time is
			// clamped at m_maxtime, so later calls keep returning the target, and ChkEna turns
			// false.
			m_time += SystemParam.TimeUp;
			if (m_time >= m_maxtime){
				m_time = m_maxtime;
				m_calctype = 0;
			}
			Single a = m_time/m_maxtime;
			// A sine ease-out: at a = 1, sin(pi/2) = 1 gives exactly the target, and the early
			// part of the motion moves fastest.
			return (m_objkey - m_basekey) * Mathf.Sin(a*3.14159265f/2.0f) + m_basekey;
		}

		/// <summary>
		/// Sets the initialize.
		/// </summary>
		/// <param name="fset">Fset.</param>
		/// <param name="ftype">Ftype.</param>
		public void SetInit(Single fset,int ftype){
			// Base and target are equal, so GetKey returns this value whatever the time is.
			// m_calctype is left unchanged.
			m_objkey = fset;
			m_basekey = fset;
		}

		/// <summary>
		/// Sets the current point.
		/// </summary>
		/// <param name="fpoint">Fpoint.</param>
		public void SetNowPoint(Single fpoint)
		{
			m_basekey = m_objkey = fpoint;
		}

		/// <summary>
		/// Chks the ena.
		/// </summary>
		/// <returns><c>true</c>, if ena was chked, <c>false</c> otherwise.</returns>
		public bool ChkEna(){
			// True from SetKey until GetKey reaches m_maxtime or AnmClr is called.
			return m_calctype == 0 ? false : true;
		}

		/// <summary>
		/// Anms the clr.
		/// </summary>
		public void AnmClr(){
			m_calctype = 0;
		}

		/// <summary>
		/// Sets the key.
		/// </summary>
		/// <param name="fset">Fset.</param>
		/// <param name="ftime">Ftime.</param>
		public void SetKey(Single fset,Single ftime)
		{
			m_calctype = 1;
			// When a motion was already set up, the new start is the point reached so far, so
			// retargeting mid-way does not jump. This point uses the same sine ease as the
			// value GetKey returns.
			if (m_maxtime >= 0.0001f){
				Single wp = Mathf.Sin((m_time/m_maxtime)*3.14159265f/2.0f);
				m_time = 0;
				m_maxtime = ftime;
				// Example: base 0, target 10, time 0.5 of 1 gives a new base of about 7.07.
				m_basekey = (m_objkey - m_basekey) * wp + m_basekey;
				m_objkey = fset;
			}else{
				// When no motion has been set up yet, the move starts from the previous target.
				m_time = 0;
				m_maxtime = ftime;
				m_basekey = m_objkey;
				m_objkey = fset;
			}
		}
	}

	//位置などのアニメーション処理
	public class CAnmVecKeyFrame
	{
		public Single   m_time;
		public Single   m_maxtime;
		public Vector3	m_objkey;
		public Vector3	m_basekey;
		public Byte	  	m_calctype;		//計算方式
		
		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <returns>The key.</returns>
		public Vector3 GetKey(){
			m_time += SystemParam.TimeUp;
			if (m_time >= m_maxtime){
				m_time = m_maxtime;
				m_calctype = 0;
			}
			Single a = m_time/m_maxtime;
			// Linear interpolation. Example: base (0,0,0), target (10,0,0) at half time gives
			// (5,0,0).
			return (m_objkey-m_basekey)*a + m_basekey;
		}

		/// <summary>
		/// Sets the initialize.
		/// </summary>
		/// <param name="fset">Fset.</param>
		/// <param name="ftype">Ftype.</param>
		public void SetInit(Vector3 fset,int ftype){
			m_objkey = fset;
			m_basekey = fset;
		}

		/// <summary>
		/// Sets the current point.
		/// </summary>
		/// <param name="fpoint">Fpoint.</param>
		public void SetNowPoint(Vector3 fpoint)
		{
			m_basekey = m_objkey = fpoint;
		}
		
		/// <summary>
		/// Chks the ena.
		/// </summary>
		/// <returns><c>true</c>, if ena was chked, <c>false</c> otherwise.</returns>
		public bool ChkEna(){
			return m_calctype == 0 ? false : true;
		}
		
		/// <summary>
		/// Anms the clr.
		/// </summary>
		public void AnmClr(){
			m_calctype = 0;
		}
		
		/// <summary>
		/// Sets the key.
		/// </summary>
		/// <param name="fset">Fset.</param>
		/// <param name="ftime">Ftime.</param>
		public void SetKey(Vector3 fset,Single ftime)
		{
			m_calctype = 1;
			if (m_maxtime >= 0.0001f){
				// The same linear fraction as GetKey, so retargeting starts from the point already
				// reached. Example: base 0, target 10, time 0.5 of 1 gives a new base of 5.
				Single wp = m_time/m_maxtime;
				m_time = 0;
				m_maxtime = ftime;
				m_basekey = (m_objkey - m_basekey) * wp + m_basekey;
				m_objkey = fset;
			}else{
				m_time = 0;
				m_maxtime = ftime;
				m_basekey = m_objkey;
				m_objkey = fset;
			}
		}
	}


	//数学系
	public class CMathFunc
	{
		/// <summary>
		/// Set by the constructor, and Rand and RandI both read it, so an instance must exist
		/// first.
		/// </summary>
		public static CMathFunc inst;
		
		public System.Random m_rand;

		public CMathFunc()
		{
			inst = this;
			m_rand = new System.Random();
		}

		//▽ランダム関数
		public static Single Rand()
		{
			// Next(10000) yields 0 to 9999, so the result runs from 0 to 0.9999 in steps of 0.0001
			// and never reaches 1.
			return (inst.m_rand.Next(10000)/10000.0f);
		}

		//▽ランダム関数 整数
		public static int RandI()
		{
			return inst.m_rand.Next(10000);
		}


		//平行面と直線の当たり判定
		private const float SMALL_FLOAT  = 0.00001f;
		
		/// <summary>
		/// The plane is (nx, ny, nz, d) for n·p + d = 0, and the ray starts at fline and runs along
		/// fdir. The crossing is at t = -(n·fline + d) / (n·fdir). The w of fline and fdir is left
		/// out of the dot sums but is carried into fans. Example: plane (0,1,0,0), start (0,5,0),
		/// direction (0,-1,0) gives b = 5, a = -1, t = 5 and a result of (0,0,0). It returns 1 on a
		/// hit.
		/// </summary>
		public static int ChkCrossPlaneAndLine(out Vector4 fans,Vector4 fplane,Vector4 fline,Vector4 fdir)
		{
			int ccode = 0;
			
			float a,b;
			
			Vector4 swork = Vector4.Scale(fline,fplane);
			b = swork.x + swork.y + swork.z + fplane.w;	//平面と始点の距離
            
			swork = Vector4.Scale(fdir,fplane);
			a = swork.x + swork.y + swork.z;		//平面と方向ベクトルの角度
            
			// A near-zero n·fdir means the ray runs almost parallel to the plane. In that case it
			// returns 0 and a zero vector, because the out parameter must be assigned on every
			// path.
			if ((a > SMALL_FLOAT)||(a < -SMALL_FLOAT)){
				a = (-b) / a;
				fans = fdir * a + fline;
				ccode = 1;
			}else{
				fans.x = 0;
				fans.y = 0;
				fans.z = 0;
				fans.w = 0;
			}
			
			return ccode;  //交差する場合は戻り値に１を入れます
		}
	}

	//システム共有のパラメーター

	public class SystemParam
	{

		/// <summary>
		/// The tweens add this per GetKey call, and the viewer passes it as each sample's time to
		/// BackUpPoint.
		/// </summary>
		public static float TimeUp = 1.0f;

		public static float AppTimeUp = 1.0f;

		public static float UITimeUp = 1.0f;

	}


	//--------------------------------------------------------------------------
	//☆フリータッチの慣性
	public class CFreeTouchIntertia
	{
		/// <summary>
		/// Keeps the newest five drag samples, with index 0 always the latest.
		/// </summary>
		const int MAX_TOCUHBACK = 5;
		const float TOUCH_INERTIA_WEIGHT = 4.0f;
		const float TOUCH_INERTIA_RESETPT = 2.0f;
		const float TIME_PERSPACE = 1.0f/60f;

		public float m_IntertiaPtX;
		public float m_IntertiaPtY;
		public int   m_TouchBackNum;
		public float[] m_TouchBackPosx;
		public float[] m_TouchBackPosy;
		public float[] m_TimeBack;

		public float m_InertiaX;
		public float m_InertiaY;


		//▽カメラの移動慣性計算
		public CFreeTouchIntertia(){
			m_TouchBackPosx = new float[MAX_TOCUHBACK];
			m_TouchBackPosy = new float[MAX_TOCUHBACK];
			m_TimeBack = new float[MAX_TOCUHBACK];
		}

		//▽タッチ動作
		public void StartTouchPointInertia()
		{
			// Resets only the count and the velocity. The history arrays are overwritten by later
			// samples.
			m_TouchBackNum = 0;
			m_InertiaX = 0;
			m_InertiaY = 0;
		}

		//▽クリア
		public void ClrTouchPointInertia()
		{
			m_TouchBackNum = 0;
			m_InertiaX = 0;
			m_InertiaY = 0;
		}

		//▽タッチ保存
		public void BackUpPoint(float fposx,float fposy,float ftime)
		{
			int i;
			// Shifts every sample one place older and drops the oldest.
			for (i = MAX_TOCUHBACK-1;i > 0;i--){
				m_TouchBackPosx[i] = m_TouchBackPosx[i-1];
				m_TouchBackPosy[i] = m_TouchBackPosy[i-1];
				m_TimeBack[i] = m_TimeBack[i-1];
			}
			m_TouchBackPosx[0] = fposx;
			m_TouchBackPosy[0] = fposy;
			m_TimeBack[0] = ftime;
			m_TouchBackNum ++;
			if (m_TouchBackNum >= MAX_TOCUHBACK){
				m_TouchBackNum = MAX_TOCUHBACK;
			}
		}

		//▽慣性値の設定
		public void SetUpTouchPointInertia()
		{
			if(m_TouchBackNum !=0){
				float wx = 0;
				float wy = 0;
				float wt;
				int   i;
				// Pairs each sample with the newer one before it. The older-minus-newer difference
				// is the negative of the motion, scaled by (1/60) / the newer sample's time.
				for (i = 1;i < m_TouchBackNum;i++){
					wt = TIME_PERSPACE/m_TimeBack[i-1];
					wx += (m_TouchBackPosx[i]-m_TouchBackPosx[i-1]) * wt;
					wy += (m_TouchBackPosy[i]-m_TouchBackPosy[i-1]) * wt;
				}
				
				m_IntertiaPtX = m_TouchBackPosx[0];
				m_IntertiaPtY = m_TouchBackPosy[0];
				//以下は引数で指定できるように逆転
				m_InertiaX = -wx/m_TouchBackNum;
				m_InertiaY = -wy/m_TouchBackNum;
			}else{
				m_InertiaX = 0.0f;
				m_InertiaY = 0.0f;
			}
		}


		//▽慣性を計算する　カメラの直接移動はできないのでオブジェクトを操作するのみ
		public bool CalcTPInertiaToCamera()
		{
			float ws;
			bool ret = false;
			
			if ((m_InertiaX!=0)||(m_InertiaY!=0)){
				// Each call removes a quarter of the velocity. Example: 6.67 becomes 5.0, then
				// 3.75, 2.81, 2.11, then 1.58, which is at most 2 and is zeroed.
				ws = m_InertiaX/TOUCH_INERTIA_WEIGHT;
				m_InertiaX -= ws;
				if (Mathf.Abs(m_InertiaX)<= TOUCH_INERTIA_RESETPT){
					m_InertiaX = 0;
				}
				ws = m_InertiaY/TOUCH_INERTIA_WEIGHT;
				m_InertiaY -= ws;
				if (Mathf.Abs(m_InertiaY)< TOUCH_INERTIA_RESETPT) {
					m_InertiaY = 0;
				}
				// The coasting point is seeded with the newest sample in SetUpTouchPointInertia
				// and then moves by the decayed velocity on each call.
				m_IntertiaPtX += m_InertiaX;
				m_IntertiaPtY += m_InertiaY;
				ret = true;
			}
			// True when either axis had velocity on entry, so the caller knows the point moved
			// this call.
			return ret;
		}
	}


	//ビューワの操作親クラス
	public class CViewerTouchCore
	{
		/// <summary>
		/// Subclasses call into this camera inside CalcTouch, so it must be assigned before then.
		/// </summary>
		public CViewerCameraCore m_StageCamera;		//カメラのポインタ
		public byte m_Step;				//ステップ番号

		public CViewerTouchCore(){
			m_Step = 0;
		}

		public virtual void ReStart()
		{
		}
		
		public virtual void Awake()
		{
		}
		
		public virtual void Start()
		{
		}
		
		/// <summary>
		/// The base hooks do nothing, and this one reports false.
		/// </summary>
		public virtual bool CalcTouch()
		{
			return  false;
		}
		
 		public virtual void CloseEvent()
		{
		}
	}


	//ビューワの操作作子クラス
	public class CViewerTouchGame : CViewerTouchCore
	{
		/// <summary>
		/// Compared against the squared drag distance. Awake sets 10 × width/800, so a
		/// 1600-pixel-wide screen gives 20, a drag of about 4.5 pixels.
		/// </summary>
		public float m_ScreenTouchPan = 100.0f;
		public STAGE_VCAMERA_CTRL m_cameractrlstep;
		public STAGE_VCAMERA_CTRL m_cameractrlback;

		public float  m_backscreenposx;
		public float  m_backscreenposy;
		public Single m_camerascale;

		private CFreeTouchIntertia m_intertia;

		public CViewerTouchGame(){
			m_intertia = new CFreeTouchIntertia();
		}
		
		//▽初期化
		public override void Awake()
		{
			m_ScreenTouchPan = 10.0f * (Screen.width / 800.0f);
			m_cameractrlstep = STAGE_VCAMERA_CTRL.NON;
		}

		private void Free()
		{
		}

		//▽初期化
		public override void Start()
		{
			m_cameractrlstep = STAGE_VCAMERA_CTRL.NON;
		}
		
		//▽再起動をする
		public override void ReStart()
		{
			m_cameractrlstep = STAGE_VCAMERA_CTRL.NON;
		}


		//▽計算(外部から呼ぶ場合)
		public override bool CalcTouch()
		{
			if (Application.platform != RuntimePlatform.Android){
				// The wheel value is scaled by -160 and passed to AddLength everywhere except on
				// Android.
				m_StageCamera.AddLength(Input.GetAxis("Mouse ScrollWheel") * -160.0f);
			}

			switch(m_cameractrlstep){
			case STAGE_VCAMERA_CTRL.NON:
				// A new press records its start point and stops any coasting. Without a press, the
				// coasting continues, and it is cleared as soon as ChkMoveArea returns true.
				if (CKeyPadState.GetScreenPress(0)!=0){
					m_backscreenposx = CKeyPadState.GetScreenPosX(0);
					m_backscreenposy = CKeyPadState.GetScreenPosY(0);
					m_cameractrlstep = STAGE_VCAMERA_CTRL.CHECK;
					m_intertia.StartTouchPointInertia();
				}else if (m_intertia.CalcTPInertiaToCamera()){
					if (m_StageCamera.ChkMoveArea()){
						m_intertia.ClrTouchPointInertia();
					}
				}
				break;

			case STAGE_VCAMERA_CTRL.CHECK:
				// This is the displacement of finger 0 since the press.
				Single sevx = m_backscreenposx - CKeyPadState.GetScreenPosX(0);
				Single sevy = m_backscreenposy - CKeyPadState.GetScreenPosY(0);
				
				// A second finger switches to SCALE and remembers CHECK as the state to return to.
				// The starting distance between the fingers becomes the zoom reference.
				if (CKeyPadState.GetScreenPress(1)!=0){
					m_cameractrlback = m_cameractrlstep;
					m_cameractrlstep = STAGE_VCAMERA_CTRL.SCALE;
					sevx = CKeyPadState.GetScreenPosX(1) - CKeyPadState.GetScreenPosX(0);
					sevy = CKeyPadState.GetScreenPosY(1) - CKeyPadState.GetScreenPosY(0);
					m_camerascale = Mathf.Sqrt(sevx*sevx + sevy*sevy);
				}else if(CKeyPadState.GetScreenPress(0)==1){
					// The squared distance is compared directly, which avoids a square root.
					if (sevx*sevx+sevy*sevy >= m_ScreenTouchPan){
						m_cameractrlstep = STAGE_VCAMERA_CTRL.FREE;
						m_intertia.StartTouchPointInertia();
						m_intertia.BackUpPoint(CKeyPadState.GetScreenPosX(0),CKeyPadState.GetScreenPosY(0),SystemParam.TimeUp);
					}
				}else if (CKeyPadState.GetScreenRelease(0)!=0){
					m_cameractrlstep = STAGE_VCAMERA_CTRL.NON;
				}
				break;
				
			case STAGE_VCAMERA_CTRL.SCALE:
				if ((CKeyPadState.GetScreenPress(1)!=0)&&(CKeyPadState.GetScreenPress(0)!=0)){
					sevx = CKeyPadState.GetScreenPosX(1) - CKeyPadState.GetScreenPosX(0);
					sevy = CKeyPadState.GetScreenPosY(1) - CKeyPadState.GetScreenPosY(0);
					// Start distance over current distance: spreading the fingers to twice the gap
					// passes 0.5, and pinching passes values above 1.
					m_StageCamera.ChageCameraLength(m_camerascale/Mathf.Sqrt(sevx*sevx + sevy*sevy));

				}else if (CKeyPadState.GetScreenPress(0)==0)
				{
					// Lifting finger 0 ends the gesture without any coasting.
					m_cameractrlstep = STAGE_VCAMERA_CTRL.NON;
				}else
				{
					// Only finger 0 remains, so control returns to the earlier state with a fresh
					// start point. This keeps the two-finger movement from counting as a drag.
					m_cameractrlstep = m_cameractrlback;
					m_backscreenposx = CKeyPadState.GetScreenPosX(0);
					m_backscreenposy = CKeyPadState.GetScreenPosY(0);
					if (m_cameractrlstep == STAGE_VCAMERA_CTRL.FREE){
						m_intertia.StartTouchPointInertia();
						m_intertia.BackUpPoint(CKeyPadState.GetScreenPosX(0),CKeyPadState.GetScreenPosY(0),SystemParam.TimeUp);
					}
				}
				break;
				
			case STAGE_VCAMERA_CTRL.FREE:
				if (CKeyPadState.GetScreenPress(1)!=0){
					m_cameractrlback = m_cameractrlstep;
					m_cameractrlstep = STAGE_VCAMERA_CTRL.SCALE;
					sevx = CKeyPadState.GetScreenPosX(1) - CKeyPadState.GetScreenPosX(0);
					sevy = CKeyPadState.GetScreenPosY(1) - CKeyPadState.GetScreenPosY(0);
					m_camerascale = Mathf.Sqrt(sevx*sevx + sevy*sevy);
				}else if (CKeyPadState.GetScreenPress(0)!=0){
					// Each held frame adds one sample for the release velocity.
					m_intertia.BackUpPoint(CKeyPadState.GetScreenPosX(0),CKeyPadState.GetScreenPosY(0),SystemParam.TimeUp);
				}else{
					// Coasting is set up only when ChkMoveArea returns false. Afterwards the NON
					// state decays it on each frame.
					if (!m_StageCamera.ChkMoveArea()){
						m_intertia.SetUpTouchPointInertia();
					}
					m_cameractrlstep = STAGE_VCAMERA_CTRL.NON;
				}
				break;
			}
			return true;
		}
	}
