// Stand-in for NGUI's UILabel: a widget showing text. It holds the text and its settings and
// measures the printed size from the font size (half an em for ASCII, a full em otherwise).
// Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ResizeFreely = 2,
		ResizeHeight,
	}

	public enum Effect
	{
		None,
	}

	public enum Crispness
	{
		Never,
		OnDesktop,
	}

	public Font trueTypeFont;
	public FontStyle fontStyle;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = new Vector2(1f, 1f);
	public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;
	public int spacingX;
	public int spacingY;
	public int maxLineCount;

	[SerializeField] string m_sText = "";
	[SerializeField] int m_iFontSize = 16;
	[SerializeField] Overflow m_eOverflow = Overflow.ShrinkContent;

	public string text
	{
		get { return m_sText; }
		set
		{
			m_sText = value ?? "";
			FitToText();
		}
	}

	public int fontSize
	{
		get { return m_iFontSize; }
		set
		{
			m_iFontSize = value;
			FitToText();
		}
	}

	public Overflow overflowMethod
	{
		get { return m_eOverflow; }
		set
		{
			m_eOverflow = value;
			FitToText();
		}
	}

	/// <summary>
	/// Size the text takes, wrapped at the width unless the label resizes freely.
	/// </summary>
	public Vector2 printedSize
	{
		get
		{
			List<float> lines = new List<float>();
			float wrap = m_eOverflow == Overflow.ResizeFreely ? float.MaxValue : width;
			foreach (string line in NGUIText.StripSymbols(m_sText).Split('\n'))
			{
				float w = 0f;
				foreach (char c in line)
				{
					float cw = (c < 0x80 ? m_iFontSize * 0.5f : m_iFontSize) + spacingX;
					if (w > 0f && w + cw > wrap)
					{
						lines.Add(w);
						w = 0f;
					}
					w += cw;
				}
				lines.Add(w);
			}
			if (maxLineCount > 0 && lines.Count > maxLineCount)
			{
				lines.RemoveRange(maxLineCount, lines.Count - maxLineCount);
			}
			float maxWidth = 0f;
			foreach (float w in lines)
			{
				maxWidth = Mathf.Max(maxWidth, w);
			}
			return new Vector2(maxWidth, lines.Count * (m_iFontSize + spacingY) - spacingY);
		}
	}

	/// <summary>
	/// Resizing overflow modes grow or shrink the widget to the printed text.
	/// </summary>
	void FitToText()
	{
		if (m_eOverflow == Overflow.ResizeFreely)
		{
			Vector2 size = printedSize;
			SetDimensions(Mathf.CeilToInt(size.x), Mathf.CeilToInt(size.y));
		}
		else if (m_eOverflow == Overflow.ResizeHeight)
		{
			SetDimensions(width, Mathf.CeilToInt(printedSize.y));
		}
	}
}
