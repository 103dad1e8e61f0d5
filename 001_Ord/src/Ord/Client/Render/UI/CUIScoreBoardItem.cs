/*
 * One scoreboard row stores a name, a total-point string and a party category. Its setters only
 * store values, and Update copies them into the Name and TotalPt labels every frame, coloring the
 * name by category through CRenderDef.
 */
using UnityEngine;
using Ord.Common.Enum;
using Ord.Common;
using Ord.Client.Battle;
using Ord.Client.Render.Effect;
using Ord.Client.Render.Data.RenderClass;

namespace Ord.Client.Render.UI
{
	//============================================================
	//! CUIScoreBoardItem
	//============================================================
	public class CUIScoreBoardItem : MonoBehaviour
	{
		private string		m_UserName			= "";
		private bool		m_isBoardTop		= false;
		private string		m_TotalPt			= "";
		private eBELONGPARTY	m_eBelongParty		= eBELONGPARTY.UNKNOWN;
		private ePARTYCATEGORY	m_ePartyCate		= ePARTYCATEGORY.UNKNOWN;
		
		private UILabel			m_NameLabel;
		private UILabel			m_TotalPtLabel;

		//============================================================
		//! Init
		//============================================================
		void Awake()
		{
			m_NameLabel		= transform.FindChild( "Name" ).GetComponent<UILabel>();
			m_TotalPtLabel	= transform.FindChild( "TotalPt" ).GetComponent<UILabel>();
		}

		//============================================================
		//! Init
		//============================================================
		void Start()
		{
		}
		
		//============================================================
		//! ItemData リセット
		//============================================================
		public void ResetData()
		{
			// ResetData can be called before this component's own Awake, for example while it is
			// still inactive, so the label lookup is run here on demand.
			if( m_NameLabel == null || m_TotalPtLabel == null )
			{
				Awake();
			}
			
			m_NameLabel.text	= string.Empty;
			m_TotalPtLabel.text	= string.Empty;
			// m_UserName is cleared too, so the next Update does not put the old name back
			// before SetBoardData or SetNoneData runs.
			m_UserName			= string.Empty;
			m_TotalPt			= string.Empty;
		}
		
		void Update()
		{
			// データの反映
			m_NameLabel.text		= m_UserName;
			m_TotalPtLabel.text		= m_TotalPt;
			// The color follows m_ePartyCate, which only SetBoardData changes.
			m_NameLabel.color = CRenderDef.GetPartyCategoryColor( m_ePartyCate );
		}
		
		//============================================================
		//! Board Itemのセット
		//============================================================
		public void SetBoardData( string userName,  int capPt, int battlePt, int skillPt, int otherPt, ePARTYCATEGORY cate )
		{
			m_UserName		= userName;
			m_ePartyCate	= cate;
			// The four points are added before the value is turned into text; for example 10 + 20
			// + 5 + 0 gives "35".
			m_TotalPt		= (capPt+battlePt+skillPt+otherPt).ToString();
		}
		
		//============================================================
		//! Board Noneでセット
		//============================================================
		public void SetNoneData()
		{
			// The category is not cleared here, so an emptied row keeps the name color of the last
			// data it showed.
			m_UserName		= string.Empty;
			m_eBelongParty	= eBELONGPARTY.UNKNOWN;
			m_TotalPt		= string.Empty;
		}
	}
}
