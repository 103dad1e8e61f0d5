/*
 * This panel mirrors CRenderData.SkillExplanationData every frame. When that data's m_isView
 * changes, the frame, text and name label are shown or hidden together. While the panel is
 * visible, the text is rebuilt from the invocation and explanation, with newlines turned into
 * spaces. MsgSetup pushes the name and text into the label and scroll message once, queued either
 * when the panel becomes visible or by PlaySkillWindowAnimation.
 */
using UnityEngine;

namespace Ord.Client.Render.UI
{
	public class CUISkillExplanation : MonoBehaviour
	{
		private static CUISkillExplanation _instance = null;

		private GameObject m_SkillExplanationObject = null;
		private GameObject m_SkillExplanationFrame = null;
		private UILabel m_SkillNameLabel;
		private UILabel m_SkillExplanationLabel;
		private CScrollMessage m_ScrollMsg;
		private string m_ExplanationText;
		/// <summary>
		/// NGUI color tags color the invocation text; [-] ends that color and the explanation
		/// follows in white after the colon.
		/// </summary>
		private static readonly string ExplainFormatStr = "[80ffff]{0}[-][ffffff]：{1}";	//!<発動スキルと解説文のフォーマット

		private CNGUITweenReplayerChildrenAll m_twReplayer;
		private string m_SkillName;
		private string m_SkillInvocation;
		private string m_SkillExplanation;
		private System.Action m_MsgSetupAct;
		private bool m_isView = false;

		#region プロパティ
		public static CUISkillExplanation Instance
		{
			get
			{
				return _instance;
			}
		}
		#endregion

		void Awake()
		{
			// The static Instance points at whichever copy ran Awake last.
			_instance = this;
			m_twReplayer = this.GetComponent<CNGUITweenReplayerChildrenAll>();
			m_SkillExplanationObject = this.transform.FindChild( "ExplanationPanel/Explanation" ).gameObject;
			m_SkillExplanationFrame = this.transform.FindChild( "Frame" ).gameObject;
			m_ScrollMsg = this.GetComponent<CScrollMessage>();
			m_SkillNameLabel = this.transform.FindChild( "SkillName" ).GetComponent<UILabel>();
			m_MsgSetupAct = null;
		}
		// Use this for initialization
		void Start()
		{
			m_SkillExplanationFrame.SetActive( false );
			m_SkillExplanationObject.SetActive( false );
		}
		
		// Update is called once per frame
		void Update()
		{
			UpdateClassData();
		}
		
		/**
		 *	リアルタイムで変動するクラス
		 */
		void UpdateClassData()
		{
			// This keeps the visibility from before the sync below, so a change from hidden to
			// shown can be detected.
			bool isChanged = this.m_isView;

			if(this.m_isView != Ord.Client.Render.Data.CRenderData.SkillExplanationData.m_isView)
			{
				this.m_isView = Ord.Client.Render.Data.CRenderData.SkillExplanationData.m_isView;
				this.m_SkillExplanationFrame.SetActive( this.m_isView );
				this.m_SkillExplanationObject.SetActive( this.m_isView );
				this.m_SkillNameLabel.gameObject.SetActive( this.m_isView );
			}
			if( this.m_isView == true )
			{
				this.m_SkillName = Ord.Client.Render.Data.CRenderData.SkillExplanationData.m_Name;
				this.m_SkillInvocation = Ord.Client.Render.Data.CRenderData.SkillExplanationData.m_Invocation;
				// Each newline becomes three spaces, so the explanation scrolls as a single line.
				string conv = Ord.Client.Render.Data.CRenderData.SkillExplanationData.m_Explanation.Replace( "\n", "   " );
				this.m_SkillExplanation = conv;
				this.m_ExplanationText = string.Format(ExplainFormatStr, this.m_SkillInvocation, this.m_SkillExplanation);
				// The setup is only queued on the frame the panel turns visible, so the scroll
				// restarts once per showing instead of every frame.
				if(!isChanged)
				{
					this.m_MsgSetupAct = MsgSetup;
				}
			}
			if(this.m_MsgSetupAct != null)
			{
				// The queued action runs in the same frame; MsgSetup clears itself, so it runs
				// only once.
				this.m_MsgSetupAct();	
			}
		}

		/**
		 *	スキル解説ウィンドウを表示する
		 */
		public void PlaySkillWindowAnimation()
		{
			// The next Update reapplies the current text and restarts the scroll, along with the
			// tween replay below.
			m_MsgSetupAct = MsgSetup;
			if(m_twReplayer != null)
			{
				m_twReplayer.Play();
			}

		}

		private void MsgSetup()
		{
			this.m_SkillNameLabel.text = m_SkillName;
			this.m_ScrollMsg.Setup(m_ExplanationText);
			// Clearing the action stops UpdateClassData from calling Setup again on later frames.
			this.m_MsgSetupAct = null;
		}
	}
}
