/*
 * Billboarded sprite character driven from outside: UpdateSpriteData stores the latest position,
 * facing, colour, animation and flags, and each Update applies them. Update adopts a new animation
 * when one arrives and starts the attack effect on entering ATTACK. It then places the object at
 * the stored position, turns it to the camera rotation, offsets highlighted units and hands
 * everything to CSpriteData. Facing is made camera-relative and mapped to a direction name plus a
 * horizontal flip. With isDebug set, the inspector fields feed UpdateSpriteData every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ord.Common.Enum;

namespace Ord.Client.Render.Character {

/// <summary>
/// キャラクター(プレイヤー、敵兵):コントローラーコンポーネント
/// </summary>
public class CCharacterController : MonoBehaviour
{
	private Transform				m_Trans;
	/// <summary>
	/// Target position from UpdateSpriteData; Update copies it to the transform every frame.
	/// </summary>
	private Vector3					m_WorldPosition;

	private CSpriteData				m_SpriteData;
	private eBELONGPARTY			m_eBelongParty			= eBELONGPARTY.UNKNOWN;
	/// <summary>
	/// Party last received through UpdateSpriteData; Update reads this value for the enemy attack
	/// highlight and passes it to the sprite.
	/// </summary>
	private eBELONGPARTY			m_eNextBelongParty		= eBELONGPARTY.UNKNOWN;
	private Ord.Common.eTEAMID		m_eBelongTeam			= Ord.Common.eTEAMID.NULL_TEAM;
    private bool                    m_isPlayer;
	/// <summary>
	/// Camera-relative facing in degrees, kept within 0 to 360 by CalcDegAngle.
	/// </summary>
	private float					m_NowAngle;
	/// <summary>
	/// Set as a side effect of RotationCharacterQuadWay, whose argument is evaluated before this
	/// flag in Update's sprite call, so the flag always matches the current frame's angle.
	/// </summary>
	private bool					m_SpriteFlipX;

	private string					m_AttackEffectSetName;
	private float					m_AttackAngle;

	private float					m_UnitAlpha;

	private string					m_ModelName;
	private eUNIT_TYPE				m_eUnitType;

	private Color					m_UnitColor;
	private eUNITANIMATION			m_NowPlayAnimation;
	private eUNITANIMATION			m_NextPlayAnimation;
	private float					m_AnimationSpeed;

	/// <summary>
	/// Copied onto the character each frame so the sprite faces the camera.
	/// </summary>
	private Quaternion				m_CameraQuaternion;

	private int						m_BelongPartyNo;

	private bool					m_RareUnit;
	/// <summary>
	/// Set by UpdateSpriteData and also forced on by Update while an enemy attacks.
	/// </summary>
	private bool					m_EdgeRender;

	private bool					m_SelectedUnit;

	//Debug用↓

	public bool isDebug;

	/// <summary>
	/// The dbg fields below are fed to UpdateSpriteData each frame while isDebug is on.
	/// </summary>
	public eBELONGPARTY dbgBelongParty;
	public Ord.Common.eTEAMID dbgBelongTeam;

	[Range(0f, 3f)]
	public int dbgRankNo;
	public string dbgModelName;
	public eUNIT_TYPE dbgUnitType;
	[Range(0f, 360f)]
	public float dbgDegAngle;
	[Range(0f, 360f)]
	public float dbgDegAttackAngle;
	[Range(0f,1f)]
	public float dbgAlpha;
	public Color dbgColor;
	[Range(0f, 3f)]
	public float dbgAnimationSpeed	= 1;
	public eUNITANIMATION dbgPlayAnimation;

	public string dbgAttackEffectSetName = "efc_set_0001";

	public CViewerCameraCore dbgCamera;
	public bool isDebugDamageAction;
	
	public bool dbgRareUnit;
	/// <summary>
	/// One-shot trigger: DebugUpdate clears it and plays ATTACK for 1.5 seconds before switching to
	/// MOVE.
	/// </summary>
	public bool dbgPlayAttackAnime;
	public bool dbgEdgeRender;
	
	public bool dbgSelectedUnit;

	//Debug用↑

	public Transform Trans {
		get { return m_Trans; }
	}

	public int BelongPartyNo {
		get { return m_BelongPartyNo; }
		set { m_BelongPartyNo = value; }
	}

	void Awake ()
	{
		ResetData ();
	}

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// 編成にまつわるデータリセット
	/// 消えろ…すべてを…
	/// </summary>
	public void ResetData ()
	{
		// Unity's overloaded equality makes this true for a destroyed component, so calls after
		// destruction do nothing.
		if ( this == null ) {
			return;
		}

		m_Trans = base.transform;
		m_WorldPosition = Vector3.zero;

		// Update calls m_SpriteData without a null check, so a Sprite child with CSpriteData must
		// exist by the first frame.
		var childSprite = base.transform.FindChild ("Sprite");
		if(childSprite != null) {
			m_SpriteData = base.transform.FindChild ("Sprite").GetComponent<CSpriteData> ();
		}

		m_eBelongParty = eBELONGPARTY.UNKNOWN;
		m_eNextBelongParty = eBELONGPARTY.UNKNOWN;

		m_NowAngle = 0f;
		m_SpriteFlipX = false;

		m_UnitAlpha = 1f;

		m_ModelName = "None";
		m_AttackEffectSetName = "None";

		m_UnitColor = CRenderDef.UnitSpriteDefaultColor;
		// Only the current animation is cleared; the pending m_NextPlayAnimation is kept, so the
		// next Update treats it as a fresh change.
		m_NowPlayAnimation = eUNITANIMATION.UNKNOWN;
		m_AnimationSpeed = 1f;

		m_CameraQuaternion = Quaternion.identity;

		// Reset to -99; afterwards only the BelongPartyNo setter changes it.
		m_BelongPartyNo = -99;

		if (m_SpriteData != null) {
			m_SpriteData.ResetData ();
		}
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update ()
	{
		if(isDebug) {
			DebugUpdate();
		}

		// A change is acted on once: the attack effect starts only on the frame the animation
		// becomes ATTACK, not while it stays ATTACK.
		if(m_NowPlayAnimation != m_NextPlayAnimation) {
			m_NowPlayAnimation					=  m_NextPlayAnimation;
			if( m_NextPlayAnimation == eUNITANIMATION.ATTACK ) {
				PlayAttackEffect();
			}
		}

		// While an enemy-party unit attacks, the edge highlight is forced on and stays on until
		// the next UpdateSpriteData overwrites it.
		if( m_NowPlayAnimation == eUNITANIMATION.ATTACK && m_eNextBelongParty == eBELONGPARTY.ENEMY ) {
			m_EdgeRender = true;
		}

		// ビルボード機能で持ってる向きを常にカメラに正対するように更新
		m_Trans.position							= m_WorldPosition;
		// World x and z are kept but local y is zeroed, so the character sits at height 0 within
		// its parent.
		Vector3 pos_tmp;
		pos_tmp										= m_Trans.localPosition;
		pos_tmp.y									= 0;
		m_Trans.localPosition						= pos_tmp;
		
		m_Trans.rotation							= m_CameraQuaternion;
		// Highlighted or selected units move 5 units along local negative z; because the position
		// is reset first every frame, the offset does not accumulate.
		if(m_EdgeRender || m_SelectedUnit) base.transform.Translate( 0f, 0f, -5f );

		// m_SpriteDataのフレーム・アニメーションの処理。
		m_SpriteData.UpdateSpriteData			(
												m_ModelName,
												m_eUnitType,
												RotationCharacterQuadWay( m_NowAngle ),
												m_UnitAlpha,
												m_UnitColor,
												m_NowPlayAnimation,
												m_AnimationSpeed,
												m_AttackEffectSetName,
												m_SpriteFlipX,
												m_RareUnit,
												m_EdgeRender,
												m_eNextBelongParty,
												m_eBelongTeam,
												m_SelectedUnit
												);
	}

	/// <summary>
	/// スプライトデータ更新用メソッド
	/// </summary>
    public void UpdateSpriteData (		eBELONGPARTY		belongParty,
										Ord.Common.eTEAMID	eTeam,
										Vector3 			worldPosition,
										string				modelName,
										eUNIT_TYPE 			eUnitType,		
										float				degAngle,
										float				attackAngle,
		                             	float				alpha,
		                             	Color				partyColor,
		                             	eUNITANIMATION		playAnimation,
		                             	float				playAnimationSpeed,
		                             	string				attackEffName,
		                             	float				cameraHAngle,
		                             	Quaternion			cameraQuaternion,
		                             	bool				rareUnit,
		                             	bool				edgeRender,
										bool				selected
									)
	{
		// Only stores values; nothing is applied until the next Update, so when several calls come
		// in one frame only the last takes effect.
		m_eNextBelongParty					=  belongParty;
		m_eBelongTeam						=  eTeam;
		m_WorldPosition						=  worldPosition;
		m_ModelName							=  modelName;
		m_eUnitType							=  eUnitType;
		// Facing is made camera-relative when stored; for example, degAngle 90 with camera angle
		// 270 gives 90 + 90 = 180.
		m_NowAngle							=  CalcDegAngle( degAngle, cameraHAngle );
		m_AttackAngle						=  attackAngle;
		m_UnitAlpha							=  alpha;
		m_UnitColor							=  partyColor;
		m_NextPlayAnimation					=  playAnimation;
		m_AnimationSpeed					=  playAnimationSpeed;
		m_CameraQuaternion					=  cameraQuaternion;
		m_RareUnit							=  rareUnit;
		m_EdgeRender						=  edgeRender;
		m_SelectedUnit						=  selected;
		m_AttackEffectSetName				=  attackEffName;
	}

    /// <summary>
    /// ダメージアクションを行うぞ
    /// </summary>
    public void PlayDamageAction()
    {
        m_SpriteData.PlayDamageAnimation();
    }

    /// <summary>
    /// 角度計算
    /// </summary>
	private float CalcDegAngle (float getDegAngle, float camHAngle)
	{
		// Offsets by the camera angle minus 180; for example, unit 30 with camera 100 gives 30 -
		// 80 = -50, which wraps to 310, while exactly 0 and 360 are left unchanged.
		float	camDegAngle = camHAngle - 180;
		
		float	calcDegAngle = getDegAngle + camDegAngle;
		if ( calcDegAngle > 360.0f || calcDegAngle < 0.0f ) {
			while( calcDegAngle > 360.0f || calcDegAngle < 0.0f ) {
				if ( calcDegAngle > 360.0f ) {
					calcDegAngle -= 360.0f;
				} else if ( calcDegAngle < 0 ) {
					calcDegAngle += 360;
				}
			}
		}

		return calcDegAngle;
	}

	/// <summary>
	/// 回転処理
	/// </summary>
	private string RotationCharacterQuadWay( float angle )
	{
		// Splits the circle into 60-degree sectors centred on multiples of 60, and earlier
		// branches win on shared boundaries. For example, 310 falls in 270 to 330 and gives
		// BackLeft unflipped, while 100 falls in 90 to 150 and gives FrontLeft flipped. Inputs
		// from 0 to 360 always match a sector, so the fallback catches only values such as NaN
		// that fail every comparison.
		string animationQuad								= "none";
		float	quadValue									= 30;
		
		if		( angle > 360 - quadValue || angle < quadValue) {
			animationQuad									= "Back";
			m_SpriteFlipX									= false;
		} else if ( angle >= quadValue && angle <= quadValue * 3) {
			animationQuad									= "BackLeft";
			m_SpriteFlipX									= true;
		} else if ( angle >= quadValue * 3 && angle <= quadValue * 5) {
			animationQuad									= "FrontLeft";
			m_SpriteFlipX									= true;
		} else if ( angle >= quadValue * 5 && angle <= quadValue * 7) {
			animationQuad									= "Front";
			m_SpriteFlipX									= false;
		} else if ( angle >= quadValue * 7 && angle <= quadValue * 9) {
			animationQuad									= "FrontLeft";
			m_SpriteFlipX									= false;
		} else if ( angle >= quadValue * 9 && angle <= quadValue * 11) {
			animationQuad									= "BackLeft";
			m_SpriteFlipX									= false;
		} else {
			CLogMan.Log< string >( "Angleが不正"+angle, eLOGCOLOR.r );
			animationQuad									= "Front";
			m_SpriteFlipX									= false;
		}
		return animationQuad;
	}

	/// <summary>
	/// アタックエフェクトの生成
	/// メーカーの書く、アタックエフェクトの名前から、アタックエフェクトの有無は確認している
	/// </summary>
	private void PlayAttackEffect()
	{
		// Skips the effect when no set is named; the "None" left by ResetData counts as no set.
		if ( m_AttackEffectSetName == "None" || string.IsNullOrEmpty(m_AttackEffectSetName) ) {
			return;
		}
																							
		// Runs as a coroutine on this component, so Unity stops it if this object is deactivated
		// or destroyed.
		StartCoroutine( m_SpriteData.PlayAttackEffect( m_isPlayer, m_AttackAngle, gameObject ) );
	}

	private void DebugUpdate ()
	{
		if (dbgCamera == null) {
			// Debug mode needs an object tagged MainCamera that carries CViewerCameraCore.
			dbgCamera = GameObject.FindWithTag ("MainCamera").GetComponent<CViewerCameraCore> ();
		}
		// Passes the object's current position, so a unit moved in the editor stays where it was
		// placed.
		UpdateSpriteData (dbgBelongParty,
					dbgBelongTeam,
		                  transform.position,
		                  dbgModelName,
		                  dbgUnitType,
		                  dbgDegAngle,
		                  dbgDegAttackAngle,
		                  dbgAlpha,
		                  dbgColor,
		                  dbgPlayAnimation,
		                  dbgAnimationSpeed,
		                  dbgAttackEffectSetName,
		                  dbgCamera.GetHAngle (),
		                  dbgCamera.transform.rotation,
						  dbgRareUnit,
						  dbgEdgeRender,
						  dbgSelectedUnit
						  );

		if( dbgPlayAttackAnime ) {
			dbgPlayAttackAnime = false;
			StartCoroutine( SetAttackAnim() );
		}

		if( isDebugDamageAction ) {
			isDebugDamageAction = false;
            m_SpriteData.PlayDamageAnimation();
		}
	}

	private IEnumerator SetAttackAnim()
	{
		dbgPlayAnimation = eUNITANIMATION.ATTACK;
		yield return new WaitForSeconds( 1.5f );
		dbgPlayAnimation = eUNITANIMATION.MOVE;
	}
}
}
