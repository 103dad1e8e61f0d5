/*
 * Shows the gacha selection screen on top of the hometown prize building. When it is entered from
 * the hometown, it zooms the camera onto the prize ZoomPoint and tightens the area-limit bounce,
 * keeping the old bounce to restore on exit. While the screen is open, it takes over the header's
 * help and back click lists and hides the hometown 3D UI. When the skip option is set,
 * InitStartUpdate goes straight on to CSect_Prize.
 */
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
	/// <summary> ガチャ選択
	/// </summary>
	[OrdMenuResist( "CSect_GachaSelect" )]
	public class CSect_GachaSelect
	: CSect_Base
	{
		/// <summary>
		/// Holds the camera distance read from the prize ZoomPoint's CCameraParam and is set only
		/// when arriving from the hometown.
		/// </summary>
		private float m_fDistanceMin;

		protected override void GUITable()
		{
			m_pData = new CUIPartsData[]
			{
				new CUIPartsData( CTrs.T("戻る"),"BackButton","OnClickJumpSectBack", null ),
				new CUIPartsData( CTrs.T("ヘルプ"),"HelpButton","OnClickHelp", null ),
			};
		}

		//セクションを開いた所だった
		public override void OnBind()
		{
			base.OnBind();


			// The bounce is saved before any change, so OnSeparate puts back exactly what was
			// there on entry.
			bounceBackup = CMenuMan.Instance.ViewController.m_areaLimitBounce;

			//ガチャ選択画面
			if ( CMenuMan.Instance.LastSect == "CSect_HomeTown" )
			{
				if ( CHomeTown_Prize.s_instance.bOptionSkipGachaSelect )
				{
					// In skip mode the display label is blanked, matching the empty caption
					// returned by Caption.
					CMenuMan.Instance.GetGUIParts( "MenuPanel/Prize/UI_Item_Exchange/GachaSelectDisplay/Label" ).GetComponent<UILabel>().text = string.Empty;
				}
				Vector3 zoomPos = GameObject.Find( "Hometown_Prize" ).transform.FindChild( "ZoomPoint" ).position;

				float distance = GameObject.Find( "Hometown_Prize" ).transform.FindChild( "ZoomPoint" ).GetComponent<CCameraParam>().fCameraDistance;

				// The bounce is set to 1.0 only on the hometown path. Other arrivals keep the
				// current value, and the saved copy is still restored on exit.
				CMenuMan.Instance.ViewController.m_areaLimitBounce = 1.0f;

				m_fDistanceMin = distance;
				CMenuMan.Instance.ViewController.SetCameraDistance( m_fDistanceMin );
				CMenuMan.Instance.ViewController.SetCameraCv( zoomPos );

				CMenuMan.Header.RootObj.SetActive( true );

				CMenuMan.Instance.SetHomeTown(true);
			}

//ぬるぬるやめる処理
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag( false );

			CMenuMan.Header.HelpButton.SetActive( true );
			CMenuMan.Header.HomeButton.SetActive( false );
			CMenuMan.Header.BackButton.SetActive( false );

			// EventDelegate.Set replaces the header buttons' click lists with this screen's
			// handlers, and OnSeparate removes them again.
			EventDelegate.Set( CMenuMan.Header.HelpButton.GetComponent<UIButton>().onClick, this.OnClickHelp );
			EventDelegate.Set( CMenuMan.Header.BackButton.GetComponent<UIButton>().onClick, this.OnClickJumpSectBack );

			GameObject obj = GameObject.Find( "Hometown Root" ).transform.FindChild( "3DUI_Hometown" ).gameObject;
			// The hometown 3D UI stays hidden until a back handler turns it back on.
			obj.SetActive( false );
		}

		//セクションを閉じた所だった
		public override void OnSeparate()
		{
			// The gacha select UI is closed before the header handlers are detached and the camera
			// settings restored.
			CHomeTown_Prize.s_instance.m_cUIRoot.GachaSelect.Close();
			EventDelegate.Remove( CMenuMan.Header.HelpButton.GetComponent<UIButton>().onClick, this.OnClickHelp );
			EventDelegate.Remove( CMenuMan.Header.BackButton.GetComponent<UIButton>().onClick, this.OnClickJumpSectBack );

			// bounceBackup holds the value from this visit's OnBind; only an arrival from the
			// hometown changed it.
			CMenuMan.Instance.ViewController.m_areaLimitBounce = bounceBackup;

			//ぬるぬる再開
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag( true );

			base.OnSeparate();
			// Resets the prize textures' mipmap bias once the section is closed.
			FinalizePrizePage();

		}
		float bounceBackup;

		//画面名
		public override string Caption()
		{
			if( CHomeTown_Prize.s_instance.bOptionSkipGachaSelect )
			{
				// In skip mode the caption is an empty string, passed through CTrs.T.
				return CTrs.T( "" );
			}
			else
			{
				return CTrs.T( TextManager.Instance.GetText( eTEXT.HOMETOWN, 54 ) );
			}
		}

		public override string[] MyPrefabName()
		{
			return new string[] { "MenuPanel/Prize" };
		}


		/// <summary>
		/// 初期化処理解放処理が始まった直後。
		/// </summary>
		protected override void InitStartUpdate()
		{
			base.InitStartUpdate();
			InitializePrizePage();
		}

		private void InitializePrizePage()
		{
			// The prize object is told it is in gacha select mode, and OnClickGachaSelect is
			// registered as its selection callback.
			CHomeTown_Prize.s_instance.OnGachaSelectSect();
			CHomeTown_Prize.s_instance.m_cUIRoot.GachaSelect.SetFunc( OnClickGachaSelect );

			if ( CHomeTown_Prize.s_instance.bOptionSkipGachaSelect )
			{
				// When the skip option is set, the section jumps away during setup, so the
				// selection screen is not used.
				SkipGachaSelect();
			}
		}

		public override void Update()
		{
			base.Update();

			// 成長配置の一覧から、ガチャ画面に来た時は
			// Sect_Prize → ガチャ選択画面の遷移になる。
			// 他画面から来た時はガチャ選択しか見えないので
			// この処理は必要だと思う。
			CHomeTown_Prize.s_instance.m_bFromGrowthUnitList = false;
		}


		/// <summary>
		/// ガチャ選択押したとき
		/// </summary>
		public void OnClickGachaSelect()
		{
			// Presses are ignored while a server request is running.
			if( CCLConnect.Instance.IsOnline )
			{
				return;
			}

			OnClickJumpSect( "CSect_Prize" );
		}

		/// <summary>
		/// ガチャ選択スキップ
		/// </summary>
		public void SkipGachaSelect()
		{
			OnClickJumpSect( "CSect_Prize" );
		}

		public void OnClickJumpSectBack()
		{
			// While the growth-list flag is set, this handler does nothing. Update sets the flag
			// back to false every frame.
			if (CHomeTown_Prize.s_instance.m_bFromGrowthUnitList)
			{
				// このボタンがある時は
				// 成長配置の一覧だけ
				//↓の処理を開けるとおかしくなる
			}
			else
			{
				if( CCLConnect.Instance.IsOnline )
				{
					return;
				}

				// This undoes the hiding from OnBind before leaving for the main menu.
				GameObject obj = GameObject.Find( "Hometown Root" ).transform.FindChild( "3DUI_Hometown" ).gameObject;
				obj.SetActive( true );

				CMenuMan.Header.RootObj.SetActive( false );

				//ぬるぬる再開
				CMenuMan.Instance.ViewController.SetCameraCanMoveFlag( true );

				FinalizePrizePage();

				OnClickJumpSect( Sect_MainMenu );
			}
		}

		/// <summary>
		/// Takes the same steps as the non-growth-list back path, always heading to the main menu.
		/// </summary>
		public void OnClickJumpSectBackHome( string sectName )
		{
			if( CCLConnect.Instance.IsOnline )
			{
				return;
			}

			GameObject obj = GameObject.Find( "Hometown Root" ).transform.FindChild( "3DUI_Hometown" ).gameObject;
			obj.SetActive( true );

			CMenuMan.Header.RootObj.SetActive( false );

			//ぬるぬる再開
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag( true );

			FinalizePrizePage();

			OnClickJumpSect( Sect_MainMenu );
		}

		private void FinalizePrizePage()
		{
			//元に戻す
			ChangeTextureMipMap( -3.0f );
		}

		public void OnClickHelp()
		{
			CTutorial.Instance.StartPlaymakerFSM( "GachaSelectHelp", null, true, true );
		}

		protected override void CreateUIParts()
		{
			base.CreateUIParts();
		}

		/// <summary>
		/// Static, so the textures found on the first call stay cached for all later visits and
		/// instances.
		/// </summary>
		public static Texture[] Textures;
		public static void ChangeTextureMipMap( float Bias )
		{
			// The lookup happens only once; this throws if Hometown_Prize or its three child
			// meshes are missing at that time.
			if ( Textures == null )
			{
				Textures = new Texture[3];
				Textures[ 0 ]  = ( GameObject.Find( "Hometown_Prize" ).transform.FindChild( "Prize_Alpha01" ).GetComponent<MeshRenderer>() as MeshRenderer ).material.mainTexture;
				Textures[ 1 ] = ( GameObject.Find( "Hometown_Prize" ).transform.FindChild( "Prize_Mesh01" ).GetComponent<MeshRenderer>() as MeshRenderer ).material.mainTexture;
				Textures[ 2 ] = ( GameObject.Find( "Hometown_Prize" ).transform.FindChild( "Prize_Shine01" ).GetComponent<MeshRenderer>() as MeshRenderer ).material.mainTexture;
			}

			// The loop is fixed at three, matching the array filled above.
			for ( int i = 0; i < 3; i++ )
			{
				Textures[ i ].mipMapBias = Bias;
			}
		}

	} //public class CSect_GachaSelect
} //namespace Ord.Client.Menu
