// Stand-in for NGUI's UIBasicSprite: the shared base of sprites and textures (flip, fill amount).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing,
		Vertically = 2,
	}

	public Flip flip = Flip.Nothing;

	[SerializeField] float m_fFillAmount = 1f;

	public float fillAmount
	{
		get { return m_fFillAmount; }
		set { m_fFillAmount = Mathf.Clamp01(value); }
	}
}
