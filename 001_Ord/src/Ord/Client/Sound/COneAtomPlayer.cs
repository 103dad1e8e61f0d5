/*
 * Wraps one CRI Atom cue sheet with a single player, so every cue from that sheet is played,
 * stopped and volume-set through the same player. The player is created in the constructor and
 * released by Dispose, which the finalizer also calls.
 */
using UnityEngine;
using System;

namespace Ord.Client.Sound {
//＜＜ class COneAtomPlayer >>
//	１つのプレイヤー(のようなもの）
//! １つのプレイヤー(のようなもの)のクラス
/*! 
	一つのプレイヤーのクラス。<br>
*/
public class COneAtomPlayer : IDisposable {
	public CriAtomExAcb m_cACB;                  //ACBデータ
	public CriAtomExPlayer m_cAtomExPlayer;         //AtomPlayback Playerインスタンス
	public float m_fVolume;                  //保存ボリューム
	public string m_sPrefix;
	public COneAtomPlayer( string sPrefix, CriAtomExAcb cACB ) {
		m_sPrefix = sPrefix;
		m_cACB = cACB;
		m_fVolume = 1.0f;
		m_cAtomExPlayer = new CriAtomExPlayer();
		// The prefix must be at least four characters long, and a fader is attached only to names
		// beginning with "BGM_", which is what the fade-out branch of Stop works with.
		if( sPrefix.Substring(0, 4) == "BGM_" ) m_cAtomExPlayer.AttachFader();	//BGMのときだけフェードを可能にする
	}
	~COneAtomPlayer() {
		Dispose();
	}
	public CriAtomExPlayback Play(string sCueName) {
		m_cAtomExPlayer.SetCue(m_cACB, sCueName );
		return m_cAtomExPlayer.Start();
	}
	public void SetStartTime( long startTimeMs ) {
		m_cAtomExPlayer.SetStartTime(startTimeMs);
	}
	public void Stop(bool bIgnoresReleaseTime=false, float fFadeTime=0.0f ) {
		if( fFadeTime > 0.0f ) {
			m_cAtomExPlayer.ResetFaderParameters();
			// The fade time comes in seconds and is passed on in milliseconds, so 1.5 becomes
			// 1500.
			m_cAtomExPlayer.SetFadeOutTime( (int)(fFadeTime*1000) );
			m_cAtomExPlayer.Stop(false);	//フェードアウト中のため bIgnoresReleaseTimeは強制的にfalse
		}
		else {
			m_cAtomExPlayer.Stop(bIgnoresReleaseTime);
		}
	}
	public void SetVolume( float fVolume ) {
		// The player is called only when the volume changes, and m_fVolume starts at 1.0, so a
		// first call with 1.0 sends nothing.
		if( m_fVolume != fVolume ) {
			m_cAtomExPlayer.SetVolume( fVolume );
			m_cAtomExPlayer.UpdateAll();
			m_fVolume = fVolume;
		}
	}
	public bool IsExist(string sCueName) {
		return m_cACB.Exists( sCueName );
	}
	public void Dispose() {
		// Setting the player to null means a second Dispose, for example from the finalizer, does
		// nothing.
		if( m_cAtomExPlayer != null ) {
			m_cAtomExPlayer.Dispose();
			m_cAtomExPlayer = null;
		}
	}
}
//＞＞ class COneAtomPlayer <<

}
