/*
 * Scales a tk2d sprite animation's frame rate by AnimationSpeed and switches off the sprite, the
 * animator and this script while off screen.
 */
using UnityEngine;

namespace Ord.Client.Render
{
public class Ctk2dAnimatorSpeed : MonoBehaviour {
	private tk2dSprite m_Sprite = null;
	private tk2dSpriteAnimator m_Animator = null;

	[Range( 0.1f, 3.0f )]
	public float AnimationSpeed = 1.0f;

	// Use this for initialization
	void Start () {
		m_Sprite = GetComponent<tk2dSprite>();
		m_Animator = GetComponent<tk2dSpriteAnimator>();

		// For example, a speed of 1.5 on a 12 fps clip gives 18 fps.
		m_Animator.ClipFps = AnimationSpeed * m_Animator.CurrentClip.fps;
	}
	
	// Update is called once per frame
	void Update () {
	}

	//スクリプトエディタにより値かが変更された場合に処理を行う
	void OnValidate()
	{
		//未参照の場合は処理を行わない
		if( m_Animator == null )
			return;

		// Reapplies the scale after inspector edits, but only once Start has cached the animator.
		m_Animator.ClipFps = AnimationSpeed * m_Animator.CurrentClip.fps;
	}

	//エリア領域に入った時に処理
	void OnBecameVisible()
	{
		m_Sprite.enabled = true;
		m_Animator.enabled = true;
		this.enabled = true;
	}

	//エリア領域から外れた時に処理
	void OnBecameInvisible()
	{
		m_Sprite.enabled = false;
		m_Animator.enabled = false;
		this.enabled = false;
	}
}
}
