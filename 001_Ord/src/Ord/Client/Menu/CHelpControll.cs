/*
 * Runs help screens built as PlayMaker FSMs. OpenPlayMaker activates the quest root and theater,
 * starts the FSM on the GUI part at the given path, and clears its END bool. The owner must call
 * OnUpdate each frame; when the FSM sets END, OnUpdate hides both objects and clears END again so
 * the FSM can be reused.
 */
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
    public class CHelpControll
	{
		bool					bHelpMode;
		PlayMakerFSM			m_cPlayMakerFSM;
		
		public CHelpControll()
		{
			bHelpMode = false;
		}
			
		public void OpenPlayMaker( string path )
		{
			CLogMan.Log( "OpenPlayMaker;" + path );
			
			CMenuMan.Instance.QuestRoot.SetActive(true);
			CMenuMan.Instance.QuestTheater.SetActive(true);
			GameObject obj = CMenuMan.Instance.GetGUIParts( path ).gameObject;
			CQuestMan.Instance.StartQuestFSM( obj );
			m_cPlayMakerFSM = obj.GetComponent< PlayMakerFSM >();
			m_cPlayMakerFSM.Fsm.Variables.GetFsmBool( "END" ).Value = false;
			
			bHelpMode = true;
		}
		
		//	////////////////////////////////////////////////////////////////////
		//	機能:		プレイメーカ終了チェック
		//	in:			void
		//	out:		void
		//	///////////////////////////////////////////////////////////////////
		public void OnUpdate()
		{
			if ( bHelpMode )
			{
				// This flag is the only signal that the help screen has finished.
				if ( m_cPlayMakerFSM.Fsm.Variables.GetFsmBool( "END" ).Value )
				{
					CMenuMan.Instance.QuestTheater.SetActive( false );
					CMenuMan.Instance.QuestRoot.SetActive( false );
					
					bHelpMode = false;
					m_cPlayMakerFSM.Fsm.Variables.GetFsmBool( "END" ).Value = false;
				}
			}
		}
	}

}
