// Stand-in for NGUI's NGUIText: text helpers. StripSymbols removes NGUI's inline markup
// ([RRGGBB], [RRGGBBAA], [-], [b], [i], [u], [s], [sub], [sup], [c], [url=...] and their closers).
using System.Text.RegularExpressions;

public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
	}

	static readonly Regex s_cSymbol = new Regex(
		@"\[(?:[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8}|-|/?(?:b|i|u|s|c|sub|sup)|url=[^\]]*|/url)\]");

	public static string StripSymbols(string text)
	{
		return text == null ? null : s_cSymbol.Replace(text, "");
	}
}
