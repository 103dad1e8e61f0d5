/*
 * Keeps a list of lowercase name fragments and reports whether a cue name contains any of them,
 * ignoring case. SetSuppress replaces the list from a space-separated string.
 */
using System;
using System.Collections.Generic;

namespace Ord.Client.Sound {
public static class CSoundSuppress {

	public static List<string> s_lsCueNames = new List<string>(); //抑制するキューの名前群（小文字で）

	/// <summary>
	/// 指定文字列が抑制リストに含まれるかどうかの判定
	/// </summary>
	public static bool IsMatch( string sTarget ){
		foreach( string each in s_lsCueNames ){
			// This is a substring match: with "se_" in the list, both "SE_Click" and "Amb_SE_x"
			// match.
			if( sTarget.ToLower().Contains( each ) ){
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// 表記文字列から抑制リストを生成
	/// </summary>
	public static void SetSuppress(string sCueNames){
		s_lsCueNames = new List<string>();
		string[] aNames = sCueNames.Split( ' ' );
		foreach( string each in aNames ){
			// Consecutive spaces produce empty items, which are skipped here; an empty item would
			// match every name.
			if( each.Length<=0 ) continue;
			s_lsCueNames.Add( each.ToLower() );
		}
	}
}

}
