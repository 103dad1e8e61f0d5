/*
 * Holds one cue's playback data: length, volume, loop flag and loop points, plus an AudioClip that
 * is filled in later. The class is serializable, so instances can be edited in the inspector as an
 * array.
 */
using UnityEngine;

namespace Ord.Client.Sound {

//＜＜ class CSetting >>
//! サウンド設定データ
[System.Serializable]
public class CSetting {
	public float m_fPlayTime;				//再生時間
	public bool m_bIsLoop;					//ループするか
	public float m_fLoopStart;				//ループ開始位置
	public float m_fLoopEnd;				//ループ終了位置
	public AudioClip m_cAudioClip;			//読み込んだクリップ
	public string m_sName = string.Empty;	//キュー名（小文字）
	public float m_fVolume = 1.0f;			//ボリューム

	public CSetting( string sName, float fPlayTime, float fVolume, bool bIsLoop, float fLoopStart, float fLoopEnd ) {
		// The name is stored in lower case so that it matches lookups keyed by lowercased names.
		m_sName = sName.ToLower();
		m_fPlayTime = fPlayTime;
		m_fVolume = fVolume;
		m_bIsLoop = bIsLoop;
		m_fLoopStart = fLoopStart;
		m_fLoopEnd = fLoopEnd;
		m_cAudioClip = null;
	}
}
//＞＞ class CSetting <<

}
