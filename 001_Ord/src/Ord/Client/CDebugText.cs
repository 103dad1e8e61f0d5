/*
 * Collects debug text for each frame in a shared buffer and shows it on a scene label named
 * "DebugText". Static AddText appends lines through the singleton set in Awake. Each Update copies
 * what was gathered since the previous Update onto the label, clears the buffer, and starts the
 * next text with the FPS string when FPS or perf-meter display is on.
 */
using UnityEngine;
using System.Text;

//＜＜ class CDebugText >>
//! デバッグテキスト作成
/*! 
	デバッグテキスト作成クラス。<br>
使用例
	<pre>
		CDebugText.AddText( "dddd" );
	</pre>
*/
namespace Ord.Client {
public class CDebugText : CWrapBehaviour {
	private static CDebugText s_instance = null;
	GameObject m_oDebugText;
	UILabel m_cDebugLabel;
	StringBuilder m_cDebugBuff;
	
	public static CDebugText Instance {
		get{ return s_instance; }
	}
	
	//＜＜ initialize >>
	public override void Awake() {
		base.Awake();
		
		// AddText reaches the buffer only through this instance, so any AddText call needs this
		// Awake to have run first.
		s_instance = this;
		m_cDebugBuff = new StringBuilder( 2000 );
		m_oDebugText = GameObject.Find( "DebugText" );
		if( m_oDebugText != null ) {
			m_cDebugLabel = m_oDebugText.GetComponent<UILabel>();
			m_cDebugLabel.text = m_cDebugBuff.ToString();
		}
	}
	//＞＞ initialize <<

	// Use this for initialization
	public override void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
		
		if( m_cDebugLabel != null ) {
			m_cDebugLabel.text = m_cDebugBuff.ToString();
			m_cDebugLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
		}
		// Clearing comes after the label is updated, so text added during a frame appears at the
		// next Update, after the FPS string written just below.
		m_cDebugBuff.Length = 0;
		
		if( CDebugParam.Instance.DispFPS || CDebugParam.Instance.DispPerfMeter ) {
			m_cDebugBuff.Append( CFPSCounter.s_sFPS );
		}
	}
	
	//＜＜ add >>
	public static void AddText( string sText ) {
		if( !CDebugParam.Instance.DispDebugText ) return;
		Instance.m_cDebugBuff.Append( "\n" ).Append( sText );
	}
}

}
//＞＞ class CDebugText <<
