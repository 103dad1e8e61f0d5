// Stand-in for NGUI's UITextList: a list of text lines shown in the label on its object.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	readonly List<string> m_lsLines = new List<string>();

	public void Add(string text)
	{
		m_lsLines.Add(text);
		UpdateLabel();
	}

	public void Clear()
	{
		m_lsLines.Clear();
		UpdateLabel();
	}

	/// <summary>
	/// Every line, joined by newlines.
	/// </summary>
	public string FinalText()
	{
		return string.Join("\n", m_lsLines);
	}

	/// <summary>
	/// The number of lines held.
	/// </summary>
	public int MaxLines()
	{
		return m_lsLines.Count;
	}

	void UpdateLabel()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null)
		{
			label.text = FinalText();
		}
	}
}
