/*
 * Builds the home-town tank preview from two asset-bundle models, a top and a bottom, each
 * instantiated under its own container child. GetUIParts must run before the Clear methods,
 * because they iterate the cached container transforms. Each Add method sets a waiting flag and
 * requests the asset. When the object comes back at once, it calls the same handler it gives as
 * the download callback. That handler empties the container, instantiates the prefab and clears
 * the flag, which isWaitingDownLoad reports. The bottom model has charge parts C_0p to C_100p, and
 * only the one chosen from a charge percentage is shown.
 */
using UnityEngine;
using Ord.Client.Render;
using Ord.Common;

namespace Ord.Client.Menu
{
	public class CHomeTown_Tank_3D : MonoBehaviour {

		Transform m_tTankTopContainer;
		Transform m_tTankBottomContainer;

		bool m_bWaitDownLoadTankTop;
		bool m_bWaitDownLoadTankBottom;

		[SerializeField] private GameObject m_gTankBottomModel;
		[SerializeField] private string m_sNowBottomModelName = string.Empty;
		private string _chargeName = string.Empty;

		public bool isWaitingDownLoad()
		{
			if( m_bWaitDownLoadTankTop == true ) return true;
			if( m_bWaitDownLoadTankBottom == true ) return true;

			return false;
		}

		// Uiの取得とか
		public void GetUIParts()
		{
			m_tTankTopContainer = transform.FindChild( "TankTop_Container" );
			m_tTankBottomContainer = transform.FindChild( "Tank_Container" );
		}
		
		void Start () {
		}
		void Update () {
		}


		// TankTop生成


		public void ClearTankTopModel()
		{
			foreach( Transform child in m_tTankTopContainer )
			{
				// Passing true lets Unity destroy the object even when it is an asset, and the
				// immediate destroy empties the container before the new instance is parented.
				DestroyImmediate( child.gameObject, true );
			}
		}

		public void ClearTankBottomModel()
		{
			foreach( Transform child in m_tTankBottomContainer )
			{
				DestroyImmediate( child.gameObject, true );
			}
		}
		
		public void AddTankTopModel( string name )
		{
			// "none" means no model, so the method returns before the waiting flag is set.
			if( name == "none" )
			{
				return;
			}

			m_bWaitDownLoadTankTop = true;
			// The handler is also passed as the callback; the direct call below covers the case
			// where the asset is returned at once.
			UnityEngine.Object obj = CAssetBundleManager.Instance.DownloadAndGetAsset( name, name, OnGetTankTopObject, 100, true );
			GameObject go = obj as GameObject;
			if( go != null ) OnGetTankTopObject( go );
		}

		/// <summary>
		/// Thresholds are tested from high to low and each true test overwrites the result, so the
		/// smallest ten-step bucket at or above the percent wins: 55 gives C_60p, 95 gives C_100p,
		/// and 0 or any negative gives C_0p.
		/// </summary>
		private string CalcChargePartsName(int percent)
		{
			// チャージしている最大値をさがす
			string partsName = "C_100p";
			if( percent <= 90 ) 	partsName = "C_90p";
			if( percent <= 80 )		partsName = "C_80p";
			if( percent <= 70 )		partsName = "C_70p";
			if( percent <= 60 )		partsName = "C_60p";
			if( percent <= 50 )		partsName = "C_50p";
			if( percent <= 40 )		partsName = "C_40p";
			if( percent <= 30 )		partsName = "C_30p";
			if( percent <= 20 )		partsName = "C_20p";
			if( percent <= 10 )		partsName = "C_10p";
			if( percent <= 0 )		partsName = "C_0p";

			return partsName;
		}

		public void AddTankBottomModel( string name, int charge )
		{
			// チャージ率がかわったら変わる可能性あるのでパーツ名は保存しておく
			_chargeName = CalcChargePartsName(charge);

			if( name == "none" )
			{
				return;
			}

			// すでにあった
			if( m_gTankBottomModel != null && name == m_sNowBottomModelName )
			{
				// 今持ってるのを非表示にする
				for( int no = 0 ; no <= 100 ; no += 10 ) m_gTankBottomModel.transform.FindChild("C_" + no + "p").gameObject.SetActive(false);

				// 有効にする
				m_gTankBottomModel.transform.FindChild(_chargeName).gameObject.SetActive(true);
				CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown").GetComponent<CHomeTown>().TankPreparation();
			}
			
			m_sNowBottomModelName = name;				//パーツ名を保存しておく
			
			m_bWaitDownLoadTankBottom = true;
			UnityEngine.Object obj = CAssetBundleManager.Instance.DownloadAndGetAsset( name, name, OnGetTankBottomObject, 100, true );
			GameObject go = obj as GameObject;

			if( go != null ) OnGetTankBottomObject( go );
		}

		private void OnGetTankBottomObject( UnityEngine.Object obj )
		{
			if (obj == null)
			{
				CLogMan.Log("Error TankBottomModel");
				return;
			}
			GameObject prefab = obj as GameObject;

			ClearTankBottomModel();

			GameObject tankbottom_inst = (GameObject)UnityEngine.Object.Instantiate(prefab);
			tankbottom_inst.transform.parent = transform.FindChild("Tank_Container");
			tankbottom_inst.transform.localPosition = new Vector3(0, 0, 0);
			
			// チャージ部分のパーツ以外をオフる
			for( int no = 0 ; no <= 100 ; no += 10 ) tankbottom_inst.transform.FindChild("C_" + no + "p").gameObject.SetActive(false);
			// All eleven parts from C_0p to C_100p are hidden before the stored charge part is
			// enabled, so the prefab must contain every one of them; a missing child makes
			// FindChild return null.
			tankbottom_inst.transform.FindChild(_chargeName).gameObject.SetActive(true);
			tankbottom_inst.SetActive(true);

			// Kept so that a later call with the same name can switch charge parts without a new
			// instance.
			m_gTankBottomModel = tankbottom_inst;

			m_bWaitDownLoadTankBottom = false;

			// HomeTown is notified only after the bottom model is in place.
			CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown").GetComponent<CHomeTown>().TankPreparation();
		}

		private void OnGetTankTopObject( UnityEngine.Object obj )
		{
			if( obj == null ) // 本体取得前であれば処理終了
			{
				return;
			}

			GameObject prefab = obj as GameObject;

			ClearTankTopModel();

			GameObject go = (GameObject)GameObject.Instantiate(prefab);
			go.transform.parent = transform.FindChild("TankTop_Container");
			go.transform.localPosition = new Vector3(0, 0, 0);
			go.SetActive( true );
			
			// Only the top flag is cleared here; isWaitingDownLoad still reports true while the
			// bottom is pending.
			m_bWaitDownLoadTankTop = false;
		}
	}

}
