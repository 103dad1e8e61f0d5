/*
 * Each frame, shows the shared game time count as the text of the child CountLabel while that
 * count is above 10, and hides the label when the count is 10 or below.
 */
using UnityEngine;
using Ord.Client.Render.Data;

namespace Ord.Client.Render.UI
{
public class CUITimeCount : MonoBehaviour {

	UILabel m_TimeLabel;

	#region　Unity関数

	void Awake ()
	{
		m_TimeLabel		=	this.transform.FindChild("CountLabel").GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start () {
	}
	
	void Update () {
		if( Ord.Client.Render.Data.CRenderData.GameParameter.m_GameTimeCount > 10.0f ){

			m_TimeLabel.gameObject.SetActive(true);
			m_TimeLabel.text	=	CRenderData.GameParameter.m_GameTimeCount.ToString();
		}else{
			m_TimeLabel.gameObject.SetActive(false);
		}
    }

	#endregion

}

}

/*
 * EOF
 */
