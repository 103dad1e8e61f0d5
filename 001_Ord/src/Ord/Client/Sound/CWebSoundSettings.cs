/*
 * Builds a table of the inspector's CSetting entries keyed by lowercase name and exposes it
 * through a static singleton. Awake builds the table, OnDisable discards it, and OnEnable rebuilds
 * it when it is missing. GetSetting can load a cue's AudioClip from an asset bundle on demand, and
 * the bundle callback stores loaded clips back into the entry with the matching name.
 */
using UnityEngine;			//unity版
using System.Collections.Generic;

namespace Ord.Client.Sound {
//＜＜ class CWebSoundSettings >>
public class CWebSoundSettings : MonoBehaviour {
	/// <summary>
	/// Source list edited in the inspector; a repeated name makes the table build throw in
	/// Dictionary.Add.
	/// </summary>
	public CSetting[] m_pcSettings = new CSetting[0];
	
	private Dictionary<string,CSetting> m_dtSet;		//データベース
	
	private int m_iReadEnd;
	
	private static CWebSoundSettings s_instance;

	public static CWebSoundSettings Instance {
		get { return s_instance; }
	}
	
	////////////////////////////
	//<<< ***public method*** >>>
	////////////////////////////
	public static Dictionary<string,CSetting> Dict {		//読込中のSettingsのデータに、安全にアクセスしたいときはこれを使う
		// Returns the current instance's table, which is null between OnDisable and the next
		// OnEnable.
		get { return s_instance.m_dtSet; }
	}
	public bool IsReadEnd() {
		// m_iReadEnd is set only in Awake, to 0, so this returns true.
		if( m_iReadEnd == 0 ) return true;
		return false;
	}
	
	public void Reset() {
	}
	
	///<summary>
	/// 処理開始
	///</summary>
	public void Awake() {
		s_instance = this;
		m_iReadEnd = 0;
		
		m_dtSet = new Dictionary<string,CSetting>();
		foreach( CSetting each in m_pcSettings ) {
			m_dtSet.Add( each.m_sName.ToLower(),  each );
		}
	}

	public void OnEnable() {
		// Awake runs before the first OnEnable, so this rebuild happens only after the component
		// has been disabled.
		if( m_dtSet == null ) {
			m_dtSet = new Dictionary<string,CSetting>();
			foreach( CSetting each in m_pcSettings ) {
				m_dtSet.Add( each.m_sName.ToLower(),  each );
			}
		}
	}
	
	public CSetting GetSetting( string sCueName ) {
		// Looks the name up as given, so it must already be lower case; an unknown name throws
		// KeyNotFoundException.
		CSetting cSetting = Dict[sCueName];
		// With preloading off, the clip is fetched on the first request and then kept in the
		// setting for later calls.
		if( !CDebugParam.Instance.PreloadBGMData && cSetting.m_cAudioClip==null ) {
			cSetting.m_cAudioClip = GetInAssetBundle( sCueName );
		}

		return cSetting;
		
	}

	//=================================================================================
	//	◇BGMデータロード
	//=================================================================================
	/// <summary>
	/// サウンドクリップを読み込み
	/// </summary>
	public void LoadClips() {
	}

	public void OnDisable() {
		// The table is built again in OnEnable after a disable and re-enable.
		m_dtSet.Clear();
		m_dtSet = null;
	}

	public void Start () {
	}
	
	//=================================================================================
	//	◇参照
	//=================================================================================
	/// <summary>
	/// 指定した名前の設定データを取得する
	/// </summary>
	public CSetting Get( string sCueName ) {
		// Unlike GetSetting, this lowercases the name itself and returns null for an unknown name
		// instead of throwing.
		sCueName = sCueName.ToLower();	//＜＜読み込む前に小文字化しておく処理＞＞
		if( m_dtSet.ContainsKey( sCueName ) ) {
			return m_dtSet[sCueName];
		}
		return null;
	}
	
	//==========================================
	//<<<アセットバンドル版>>>
	//==========================================
	/// <summary>
	/// アセットバンドル版、バンドルとして読んで、名前処理は変えるかもしれない。今は、サウンド拡張子が付いてきた
	/// </summary>
	private AudioClip GetInAssetBundle( string sSoundName ) {
		// GetABSound is passed as the callback, and the result is null when the returned object is
		// not an AudioClip.
		Object obj = CAssetBundleManager.Instance.DownloadAndGetAsset( sSoundName, sSoundName, GetABSound, 100.0f, true );
		return obj as AudioClip;
	}
	private void GetABSound( Object obj ) {
		if( obj != null ) {
			// Matches on the loaded asset's own name, lowercased, so a clip is stored only when an
			// entry has the same name.
			string sName = obj.name.ToLower();
			if( m_dtSet.ContainsKey( sName ) ) {
				m_dtSet[sName].m_cAudioClip = obj as AudioClip;
			}
		}
	}
}
//＞＞ class CWebSoundSettings <<

}
