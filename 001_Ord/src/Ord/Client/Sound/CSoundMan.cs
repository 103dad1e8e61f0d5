/*
 * Routes sound requests by cue name to a table of players, one per CriAtom cue sheet. Play, Stop,
 * IsExist and SetStartTime derive a sheet key from the cue name: the first four characters, the
 * whole name for "BGM_" cues, or a letter-grouped key for "Voi_" cues. Read fills the table lazily
 * on first use, and Finalize disposes and empties it. Debug flags, the suppress list and the
 * draw-skip check can turn any Play into an empty playback handle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Ord.Client.Sound {
//＜＜ class CSoundMan >>
//	サウンド管理
//! サウンド管理
/*! 
	サウンドの読み込みと再生を制御するクラス。<br>
*/
public static class CSoundMan {
	/// <summary>
	/// Keyed by cue sheet name; it stays null until Read finds a CriAtom instance.
	/// </summary>
	public static Dictionary<string,COneAtomPlayer> s_dtACB = null;		//プレイヤーデータ群
	
	////////////////////////////
	//<<< ***public method*** >>>
	////////////////////////////
	//＜＜ データ読み込み >>
	public static void Read() {
		if( CDebugParam.Instance.NoSound ) return;
		if( CriAtom.instance != null ) {
			// Read always builds a new table, and two sheets with the same name would make Add
			// throw.
			s_dtACB = new Dictionary<string,COneAtomPlayer>();
			foreach( var each in CriAtom.instance.cueSheets ) {
				s_dtACB.Add( each.name, new COneAtomPlayer( each.name, each.acb ) );
			}
		}
	}
	//＜＜ データ解放 >>
	public static void Finalize() {
		if( CDebugParam.Instance.NoSound ) return;
		if( s_dtACB == null ) return;
		foreach( COneAtomPlayer each in s_dtACB.Values ) {
			each.Dispose();
		}
		// After Clear the table is empty rather than null, so later calls do not run Read again
		// and find no players.
		s_dtACB.Clear();
	}
	//＜＜ 再生 >>
	public static CriAtomExPlayback Play(string sCueName) {
		if( !CDebugParam.Instance ||
			CDebugParam.Instance.NoSound ||            //音を流さないモードなら何もしない
			CFixTime.IsDrawSkip() ||					//コマ落ちしていたら何もしない
			sCueName==null||sCueName.Length<=0||		//再生危機そのものが無いなら何もしない
			CSoundSuppress.IsMatch(sCueName) ) {		//抑止対象なら再生しない
			return new CriAtomExPlayback();		//空値
		}
		                                              
		// Cue names must be at least four characters long, or Substring throws. SE uses the
		// three-character group, so "SE_" followed by any fourth character counts as SE.
		string sRawPrefix = sCueName.Substring(0, 4);		//先頭４文字(プレフィクス)を拾います
		string sRawGrupe = sCueName.Substring(0, 3);

		if( (CDebugParam.Instance.NoBGM && sRawPrefix=="BGM_") ||			//BGM再生停止なら
			(CDebugParam.Instance.NoAmbientSound && sRawPrefix=="Amb_") ||	//環境音再生停止なら
			(CDebugParam.Instance.NoJingle && sRawPrefix=="Jin_") ||		//ジングル再生停止なら
			(CDebugParam.Instance.NoSE && sRawGrupe=="SE_") ||				//ＳＥ再生停止なら
			((CDebugParam.Instance.NoVoice || CLocalSaveData.m_SaveData.Other.UseLanguage != eLANGUAGE.JAPANESE) && sRawPrefix=="Voi_")		//ヴォイス再生停止なら
		) {
			return new CriAtomExPlayback();		//空値
		}
		
		string sPrefix = sRawPrefix;
		
		// Each BGM cue lives in a sheet named after the cue itself, so "BGM_Title" uses the player
		// keyed "BGM_Title", while "Amb_Rain" uses the "Amb_" player.
		if( sPrefix == "BGM_" ) {	//BGM_だけ特別処理
			sPrefix = sCueName;
		}
		if( sPrefix == "Voi_" ) sPrefix = VoicePrefix( sCueName );	//声だけ特別で、声の内容によってキューを固定にする

		if( s_dtACB==null ) Read();
		if( s_dtACB!=null && s_dtACB.ContainsKey( sPrefix ) ) {	//既に登録済みならアレを使う
			CriAtomExPlayback cPlayback = s_dtACB[sPrefix].Play( sCueName );
			return cPlayback;
		}
		
		//登録がないときは空データを返す（再生のときPlaybackが怒って動いてくれないのを防いでいる）
		return new CriAtomExPlayback();
	}
	//＜＜ 停止 >>
	public static void Stop(CriAtomExPlayback cPlayback, bool ignoresReleaseTime=false) {
		if( CDebugParam.Instance.NoSound ) return;//音を流さないモードなら何もしない
		// An id of 0 marks the empty handle that Play returns when nothing was started, so that
		// handle is ignored here.
		if( cPlayback.id == 0 ) return;
		cPlayback.Stop(ignoresReleaseTime);
	}
	//＜＜ 停止 >>
	public static void Stop(string sCueName, bool ignoresReleaseTime=false, float fFadeTime=0.0f) {
		if( CDebugParam.Instance.NoSound ) return;//音を流さないモードなら何もしない
		if( sCueName==null||sCueName.Length<=0 ) return;
		// This stops the whole player for the cue's sheet rather than one playback, so other cues
		// playing from the same sheet stop as well.
		string sPrefix = sCueName.Substring(0, 4);
		if( s_dtACB==null )Read();
		if( sPrefix == "BGM_" ) {	//BGM_だけ特別処理
			sPrefix = sCueName;
		}
		if( sPrefix == "Voi_" ) sPrefix = VoicePrefix( sCueName );
		if( s_dtACB!=null && s_dtACB.ContainsKey( sPrefix ) ) {
			s_dtACB[sPrefix].Stop(ignoresReleaseTime, fFadeTime);
		}
	}
	public static bool IsExist(string sCueName) {
		if( CDebugParam.Instance.NoSound ) return false;//音を流さないモードなら何もしない
		if( sCueName==null ||sCueName.Length<=0 ) return false;
		string sPrefix = sCueName.Substring(0, 4);
		if( s_dtACB == null )Read();
		if( sPrefix == "BGM_" ) {	//BGM_だけ特別処理
			sPrefix = sCueName;
		}
		if( sPrefix == "Voi_" ) sPrefix = VoicePrefix( sCueName );
		if( s_dtACB==null || !s_dtACB.ContainsKey( sPrefix ) ) return false;
		// True only when the sheet is loaded and contains the cue under its exact name.
		return s_dtACB[sPrefix].IsExist( sCueName );
	}
	public static void SetVolume( float fBGMVolume, float fSEVolume, float fVoiceVolume ) {
		if( CDebugParam.Instance.NoSound ) return;
		if( s_dtACB == null ) Read();
		if( s_dtACB == null ) return;
		foreach( KeyValuePair<string,COneAtomPlayer>each in s_dtACB ) {
			// Keys are sheet names: jingles follow the BGM volume, every sheet keyed "Voi_" or
			// "Voi_X" takes the voice volume, and all others, ambient included, take the SE
			// volume.
			string sPrefix = each.Key.Substring(0, 4);
			if( sPrefix=="BGM_" || sPrefix=="Jin_" ) {
				each.Value.SetVolume( fBGMVolume );
			}
			else if( sPrefix=="Voi_" )  {
				each.Value.SetVolume( fVoiceVolume );
			}
			else {
				each.Value.SetVolume( fSEVolume );
			}
		}
	}


	/// <summary>
	/// Voice cues are split across sheets by their fifth character: "Voi_Kx" uses "Voi_I" and
	/// "Voi_Ox" uses "Voi_O". Any other character, or none, leaves the key as "Voi_".
	/// </summary>
	private static string VoicePrefix( string sCueName ) {
		if( sCueName.Length < 5 ) return "Voi_";
		switch( sCueName.Substring(4,1) ) {
		case "A": case "B": case "C": case "D": case "E": case "F": case "G": case "H":
			return "Voi_A";
		case "I": case "J": case "K": case "L": case "M": case "N":
			return "Voi_I";
		case "O":
			return "Voi_O";
		case "P": case "Q": case "R": case "S": case "T": case "U": case "V": case "W": case "X": case "Y": case "Z":
			return "Voi_P";
		default:
			return "Voi_";
		}
	}

	public static void AllStop() {
		if( CDebugParam.Instance.NoSound ) return;
		if( s_dtACB == null ) return;
		foreach( COneAtomPlayer each in s_dtACB.Values ) {
			// Stops immediately with no fade while keeping the release time.
			each.Stop( false, 0.0f );
		}
	}



	/// <summary>
	/// デバッグ用 指定したプレフィックスから始まるキュー名を拾ってリストにして返す
	/// </summary>
	public static List<string> GetCueList( string sPrefix ) {
		// For debugging: every sheet whose name starts with sPrefix contributes all of its cues,
		// so "Voi_" collects the cues from all voice sheets.
		List<string> lsCueName = new List<string>();
		if( s_dtACB == null ) Read();
		if( s_dtACB == null ) return lsCueName;
		//ACBを特定
		foreach( COneAtomPlayer each in s_dtACB.Values ) {
			if( each.m_sPrefix.IndexOf( sPrefix ) == 0 ) {	//見つかったら
				CriAtomExAcb cAcb = each.m_cACB;
				CriAtomEx.CueInfo[] cueList = cAcb.GetCueInfoList();
				foreach( CriAtomEx.CueInfo eachCue in cueList ) {
					lsCueName.Add( eachCue.name );
				}
			}
		}
		return lsCueName;
	}
	/// <summary>
	/// 開始ポジション指定
	/// </summary>
	/// <param name="startTimeMs">begin from</param>
	public static void SetStartTime( string sCueName, long startTimeMs ) {
		if( !CDebugParam.Instance ||
			CDebugParam.Instance.NoSound ||            //音を流さないモードなら何もしない
			CFixTime.IsDrawSkip() ||					//コマ落ちしていたら何もしない
			sCueName==null || sCueName.Length<=0 ||		//再生危機そのものが無いなら何もしない
			CSoundSuppress.IsMatch(sCueName) ) {		//抑止対象なら再生しない
			return;
		}
		string sRawPrefix = sCueName.Substring(0, 4);		//先頭４文字(プレフィクス)を拾います
		string sRawGrupe = sCueName.Substring(0, 3);
		if( (CDebugParam.Instance.NoBGM && sRawPrefix=="BGM_") ||			//再生停止中はこれ以上なにもせずに帰る
			(CDebugParam.Instance.NoAmbientSound && sRawPrefix=="Amb_") ||	//環境音再生停止なら
			(CDebugParam.Instance.NoJingle && sRawPrefix=="Jin_") ||		//ジングル再生停止なら
			(CDebugParam.Instance.NoSE && sRawGrupe=="SE_") ||				//ＳＥ再生停止なら
			(CDebugParam.Instance.NoVoice && sRawPrefix=="Voi_")
			) {
			return;
		}
		string sPrefix = sRawPrefix;	//保存
		
		if( sPrefix == "BGM_" ) {	//BGM_だけ特別処理
			sPrefix = sCueName;
		}
		if( sPrefix == "Voi_" ) sPrefix = VoicePrefix( sCueName );
		if( s_dtACB == null ) Read();
		if( s_dtACB!=null && s_dtACB.ContainsKey( sPrefix ) ) {	//既に登録済みならアレを使う
			// The start time is set on the sheet's shared player, so it needs to be set before
			// Play for the cue.
			s_dtACB[sPrefix].SetStartTime( startTimeMs );
			return;
		}
	}
}
//＞＞ class CSoundMan <<

}
