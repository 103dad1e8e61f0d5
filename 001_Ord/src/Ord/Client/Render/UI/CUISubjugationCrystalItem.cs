/*
 * A crystal marker for one party. Init shows the crystal and hides the kill light, and KillAction
 * swaps the two once when the party is gone.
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
	//! CUISubjugationCrystalItem
	//============================================================
	public class CUISubjugationCrystalItem : MonoBehaviour
	{
		UISprite		m_spCrystal;
		GameObject		m_goKillLightObject;

		//============================================================
		//! Init
		//============================================================
		void Awake()
		{
			m_spCrystal				= transform.FindChild( "Crystal" ).GetComponent<UISprite>();
			m_goKillLightObject		= transform.FindChild( "Frame_light" ).gameObject;
		}

		//============================================================
		//! Init
		//============================================================
		void Start()
		{
		}

		//============================================================
		//! 初期化
		//============================================================
		public void Init()
		{
			// This restores the marker so that KillAction can fire again.
			m_spCrystal.gameObject.SetActive( true );
			m_goKillLightObject.SetActive( false );
		}

		//============================================================
		//! パーティ消滅時
		//============================================================
		public void KillAction()
		{
			// activeInHierarchy is also false while a parent is inactive, so a kill during that
			// time leaves the marker unchanged.
			if( m_spCrystal.gameObject.activeInHierarchy == true )
			{
				m_goKillLightObject.SetActive( true );
				m_spCrystal.gameObject.SetActive( false );
			}
		}
	}
}
