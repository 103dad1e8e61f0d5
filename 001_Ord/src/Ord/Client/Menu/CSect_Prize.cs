/*
 * Hosts the prize screen inside the home town, and InitStartUpdate hands control to
 * CHomeTown_Prize. When the skip option is set, back goes straight to the main menu. Otherwise
 * back raises a flag that Update turns into a jump to CSect_GachaSelect once IsOnline clears.
 * Leaving through home, the direct back path or the craft jump calls FinalizePrizePage. That sets
 * a mip-map bias on three prize textures, which are looked up once and kept in a static array.
 */
using UnityEngine;
using System.Collections.Generic;

using Ord.Common;
using Ord.Client.Common;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render.UI.MenuParts;

namespace Ord.Client.Menu
{
	[OrdMenuResist("CSect_Prize")]
	public class CSect_Prize : CSect_Base
	{
		/// <summary>
		/// Raised by back when gacha select is not skipped. Update performs the jump and clears it.
		/// </summary>
		private bool		m_bBackGachaSelect	= false;

		public CSect_Prize() : base() {}

		/// <summary>
		/// テキストマネージャの必要文章を登録しておく
		/// </summary>
		protected override void GUITable()
		{
			//必要なパーツと関数等を登録テーブルを作る
			m_pData = new CUIPartsData[] {
				new CUIPartsData( CTrs.T("戻る"),	 "BackButton",	"OnClickJumpSectBack",	null ),
				new CUIPartsData( CTrs.T("ヘルプ"),	 "HelpButton",	"OnClickHelp",			null ),
				new CUIPartsData( CTrs.T("ホーム"),	 "HomeButton",	"OnClickJumpSectBackHome",	Sect_MainMenu ),
			};
		}
		
		public override void  OnBind()
		{
			base.OnBind();

			m_bBackGachaSelect	= false;

			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
			CMenuMan.Header.HelpButton.SetActive( true );
			CMenuMan.Header.HomeButton.SetActive( false );
			CMenuMan.Header.BackButton.SetActive( true );
		}

		public override void OnSeparate()
		{
			CUIExplanationWindow.Instance.Close();

			// The header help and back handlers are removed and the explanation and buy-option
			// windows closed before base.OnSeparate runs.
			EventDelegate.Remove( CMenuMan.Header.HelpButton.GetComponent<UIButton>().onClick, OnClickHelp );
			EventDelegate.Remove( CMenuMan.Header.BackButton.GetComponent<UIButton>().onClick, OnClickJumpSectBack );
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);

			CUIBuyOption.Instance.Close();

			base.OnSeparate();
		}
		
		public override string Caption()
		{
			string caption = TextManager.Instance.GetText( eTEXT.HOMETOWN , 42 /*名誉の証*/ );
			return CTrs.T(caption);
		}
		
		public override string[] MyPrefabName()
		{
			return new string[]{
				"MenuPanel/Prize",
			};
		}
		
		protected override void InitStartUpdate()
		{
			base.InitStartUpdate();
			InitializePrizePage();
		}

		/// <summary>
		/// 名誉の証シーンを起動します。
		/// </summary>
		private void InitializePrizePage()
		{
			CHomeTown_Prize.s_instance.OnPrizeSect();
		}
		
		public override void Update()
		{
			// The pending jump is checked before base.Update and waits for as long as IsOnline is
			// set.
			if ( m_bBackGachaSelect )
			{
				if ( !CCLConnect.Instance.IsOnline )
				{
					OnClickJumpSect	( "CSect_GachaSelect" );
					m_bBackGachaSelect	= false;
				}
			}

			base.Update();
		}

		public void OnClickJumpSectBack()
		{
			if ( CCLConnect.Instance.IsOnline )	return;

			// Only this direct path calls FinalizePrizePage. The deferred gacha path changes
			// section without resetting the texture bias.
			if ( CHomeTown_Prize.s_instance.bOptionSkipGachaSelect )
			{
				FinalizePrizePage();
				OnClickJumpSect(CSect_Base.Sect_MainMenu);
			}else{
				m_bBackGachaSelect	= true;
			}
		}

		public void OnClickJumpSectBackHome(string sectName){
			if ( CCLConnect.Instance.IsOnline )	return;
			FinalizePrizePage();
			OnClickJumpSect(CSect_Base.Sect_MainMenu);
		}

		/// <summary>
		/// 他のシーンに飛ぶ
		/// </summary>
		public void JumpToCraftGrowth()
		{
			if ( CCLConnect.Instance.IsOnline )	return;
			FinalizePrizePage();
			// Control returns to the home-town side before the section change. The camera
			// rotation, target rotation and a distance of 150 are then set after ChangeSect is
			// requested.
			CHomeTown_Prize.s_instance.OnHometownSect();

			OnClickJumpSect("CSect_CraftSelect");
			CMenuMan.Instance.ViewController.SetRotateVector(CHomeTown.CAMERAROTEX,CHomeTown.CAMERAROTEY);
			CMenuMan.Instance.ViewController.SetTargetRotateVector(CHomeTown.CAMERAROTEX,CHomeTown.CAMERAROTEY);
			CMenuMan.Instance.ViewController.SetCameraDistance(150.0f);
		}

		private void FinalizePrizePage()
		{
			// Applies a bias of -3 to all three cached prize textures.
			ChangeTextureMipMap(-3.0f);
		}

		/// <summary>
		/// ヘルプボタンを押した
		/// </summary>
		public void OnClickHelp()
		{
			CTutorial.Instance.StartPlaymakerFSM("PrizeHelp2");
		}


		protected override void	CreateUIParts()
		{
			base.CreateUIParts();
			
		}

		private static Texture[] Textures;

		public static void ChangeTextureMipMap( float Bias )
		{
			if ( Textures == null )
			{
				// The textures are fetched from Hometown_Prize on the first call only, so that
				// object and its three named children must exist then. Later calls reuse the
				// array.
				Textures = new Texture[3];
				Textures[0] = GameObject.Find("Hometown_Prize").transform.FindChild("Prize_Alpha01").GetComponent<MeshRenderer>().material.mainTexture;
				Textures[1] = GameObject.Find("Hometown_Prize").transform.FindChild("Prize_Mesh01").GetComponent<MeshRenderer>().material.mainTexture;
				Textures[2] = GameObject.Find("Hometown_Prize").transform.FindChild("Prize_Shine01").GetComponent<MeshRenderer>().material.mainTexture;
			}

			for ( int i = 0; i < 3; ++i )
			{
				Textures[i].mipMapBias = Bias;
			}
		}
	}
}
