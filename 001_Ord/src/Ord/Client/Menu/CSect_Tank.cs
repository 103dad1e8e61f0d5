/*
 * Opens the storage-management section over the home town. OnBind points the ViewController camera
 * at the ZoomPoint under Hometown_Tank, using its CCameraParam distance. It also saves
 * m_areaLimitBounce and tightens it to 1.0, locks camera movement, wires the header Help and Back
 * buttons and hides 3DUI_Hometown. InitStartUpdate finds CHomeTown_Tank and initializes it.
 * OnSeparate unwires the buttons, restores the bounce value and camera movement, then finalizes
 * the tank page.
 */
namespace Ord.Client.Menu {
	using System.Collections.Generic;

	using UnityEngine;

	using Ord;
	using Ord.Common;

	using Ord.Client.Sound;
	using Ord.Client.Render;
	using Ord.Client.PlayerData;
	using Ord.Client.Network;
	using Ord.Client.Render.UI;
	using Ord.Client.Render.UI.SharePanel;
	using Ord.Client.Render.UI.MenuParts;
	using Ord.Client.Render.UI.SystemPanel;
	using Ord.Component;
	

	[OrdMenuResist("CSect_Tank")]
	public class CSect_Tank : CSect_Base
	{
		private CHomeTown_Tank		m_cTank;
		private float				m_fDistanceMin;
		/// <summary>
		/// Holds ViewController's m_areaLimitBounce from OnBind. OnSeparate writes it back, so
		/// without a prior OnBind it would restore the default 0.
		/// </summary>
		private float bounceBackup;
		
		
		
		public CSect_Tank()
		{
		}
		
		protected override void GUITable()
		{
			m_pData = new CUIPartsData[]{
			    new CUIPartsData(	CTrs.T("戻る")			,	"BackButton"	,	"OnClickJumpSectBack"						,	null),
				new CUIPartsData(	CTrs.T("ヘルプ")		,	"HelpButton"	,	"OnClickHelp"								,	null),
			};
		}
        
        
        
        
        
        
        
        
        
		public override void OnBind()
		{
			base.OnBind();
			
			CCameraParam Param				= CMenuMan.Instance.HomeTown.transform.FindChild("Hometown_Tank/ZoomPoint").GetComponent<CCameraParam>() as CCameraParam;

			Vector3 vPoint;
			float fView;
			
			vPoint							= Param.transform.position;
			fView							= Param.fCameraDistance;
			
			// Read before the value is overwritten with 1.0 below.
			bounceBackup					= CMenuMan.Instance.ViewController.m_areaLimitBounce;		// カメラ可動域を一時的に縮める

			m_fDistanceMin				= fView;
			CMenuMan.Instance.ViewController.m_areaLimitBounce = 1.0f;
			CMenuMan.Instance.ViewController.SetCameraDistance(m_fDistanceMin);
			CMenuMan.Instance.ViewController.SetCameraCv(vPoint);
			
			CMenuMan.Header.RootObj.SetActive(true);
			
			// ＨＯＭＥタウンロードフラグ
			CMenuMan.Instance.SetHomeTown(true);
			
			
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
			
			CMenuMan.Header.HelpButton.SetActive(true);
			CMenuMan.Header.HomeButton.SetActive(false);
			CMenuMan.Header.BackButton.SetActive(true);

			// EventDelegate.Set replaces any handlers already on these buttons, and OnSeparate
			// removes exactly these two.
			EventDelegate.Set(CMenuMan.Header.HelpButton.GetComponent<UIButton>().onClick, OnClickHelp);
			EventDelegate.Set(CMenuMan.Header.BackButton.GetComponent<UIButton>().onClick, OnClickJumpSectBack);
			
			GameObject root = GameObject.Find("Hometown Root").transform.FindChild("3DUI_Hometown").gameObject;
			root.SetActive(false);
			
			CUICraftMaterial.Instance.Close();			// BUGFIX #30906とりあえず閉じておく
		}
		
		public override void OnSeparate()
		{
			CMenuMan.Instance.ViewController.SetDisableCameraAutoMove(false);

			if (CMenuMan.Header.HelpButton != null) {
				EventDelegate.Remove(CMenuMan.Header.HelpButton.GetComponent<UIButton>().onClick, OnClickHelp);
			}
			if (CMenuMan.Header.BackButton != null) {
				EventDelegate.Remove(CMenuMan.Header.BackButton.GetComponent<UIButton>().onClick, OnClickJumpSectBack);
			}

			if (CMenuMan.Instance.ViewController != null) {
				// 値を戻す
				CMenuMan.Instance.ViewController.m_areaLimitBounce	= bounceBackup;			// カメラ可動域を元に戻す
				CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);		// カメラ移動できるようにする
			}

			base.OnSeparate();
			
			// 倉庫管理メニューなので画面が閉じるときに倉庫画面は閉じる
			FinalizeTankPage();
			
		}

	    // メニューのタイトル文字列
	    public override string Caption()
	    {
	    	string tmp = CTrs.T(TextManager.Instance.GetText(eTEXT.HOMETOWN, 48));
	    	return CTrs.T(tmp);
	    }
	    
		public override void Update()
		{
			base.Update();
		}
		
		//=============================================================
		//── rootを全て戻すには・・・
		//=============================================================
		public void OnClickJumpSectBack()
		{
			// ロードしてたら、開けないようにした。
			if (CCLConnect.Instance.IsOnline)
			{
				return;
			}
			// Back is ignored while a request is in flight, before InitStartUpdate has created
			// m_cTank, and while the tank reports shopping.
			if (m_cTank == null) {
				return;
			}
			if (m_cTank.IsShopping()) {
				return;
			}
			GameObject root = GameObject.Find("Hometown Root").transform.FindChild("3DUI_Hometown").gameObject;
			root.SetActive(true);
			
			CMenuMan.Header.RootObj.SetActive(false);
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);

			OnClickJumpSect(CSect_Base.Sect_MainMenu);
		}
        
		/// <summary>
		/// sectName is not used; the target is always CSect_HomeTown.
		/// </summary>
		public void OnClickJumpSectBackHome(string sectName)
		{
			CMenuMan.Instance.SetHomeTown(true);
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
			// OnBindでActive=falseにしてるのを解除
			CMenuMan.Header.HomeButton.SetActive(true);
			OnClickJumpSect("CSect_HomeTown");
			CMenuMan.Header.RootObj.SetActive(false);
			
			GameObject root = GameObject.Find("Hometown Root").transform.FindChild("3DUI_Hometown").gameObject;
			root.SetActive(true);
		}
		
		
		public override string[] MyPrefabName()
		{
			return new string[]{"MenuPanel/Tank"};
		}


		protected override void InitStartUpdate()
		{
			base.InitStartUpdate();
			// 倉庫管理画面を作成
			InitializeTankPage();
		}
        
        
		private void InitializeTankPage()
		{
			GameObject wRoot	= CMenuMan.Instance.HomeTown.transform.FindChild("Hometown_Tank").gameObject;
			m_cTank				= wRoot.GetComponent<CHomeTown_Tank>() as CHomeTown_Tank;
			m_cTank.InitializeTankPage();

		}
        
		/// <summary>
		/// m_cTank is null until InitStartUpdate has run, so before that only the craft material
		/// window is closed.
		/// </summary>
		private void FinalizeTankPage()
		{
			CUICraftMaterial.Instance.Close();					// BUGFIX #30906
			if (m_cTank != null) {
				m_cTank.FinalizeTankPage();
			}
		}
		
		public void OnClickHelp()
		{
			CTutorial.Instance.StartPlaymakerFSM("TankHelp2", null, true, true);
		}
        
        
        
        
        
        
        
        
		protected override void CreateUIParts()
		{
			base.CreateUIParts();
		}
    }
}
