/*
 * The big-map version of the minimap. It reads the map texture from its MinimapBigBase child and
 * hides the camera icon. It keeps a pool of 15 stamp markers that are hidden at the end of
 * display. Positions convert world x/z into map x/y using the manager's big-map scale.
 */
using Ord.Client.Common;
using Ord.Client.Render.Data;
using Ord.Client.Render.Data.RenderClass;
using Ord.Common;
using Ord.Common.Enum;
using UnityEngine;
using Ord.Client.Menu;

namespace Ord.Client.Render.UI
{
	public class CUIMinimapBig : CUIMinimapBase
	{
		public	GameObject	m_WipedOutUIPrefab;
		public	GameObject	m_StampUIPrefab;
		public	GameObject	m_PartyUIPrefab;
		
		private CMarkerUI[]	m_FriendWipedOutUIArray;	//称号マーカー(味方全滅)
		private CMarkerUI[]	m_EnemyWipedOutUIArray;		//称号マーカー(敵全滅)
		private CMarkerUI[]	m_StampArray;		//スタンプマーカー
		private CUIClass[]	m_FriendPartyUIArray;		//パーティマーカー(味方)
		private CUIClass[]	m_EnemyPartyUIArray;		//パーティマーカー(敵)
		
		public	Transform	m_WipedOutMarkerTrans;
		public	Transform	m_StampTrans;
		private	Transform	m_BackGroundTrans;

		protected override void Awake()
		{
			base.Awake();
			m_texMapGraphic = m_Trans.FindChild("MinimapBigBase").GetComponent<UITexture>();
			// A fixed pool of 15 stamp markers, created inactive. Each one's CTimeAlphaZero
			// m_UseFlg says whether it is in use.
			m_StampArray = new CMarkerUI[15];
			GameObject obj;
			for(int i=0; i<15; ++i)
			{
				obj = GameObject.Instantiate(m_StampUIPrefab) as GameObject;
				obj.transform.parent = m_StampTrans;
				obj.transform.localScale = Vector3.one;
				obj.SetActive(false);
				m_StampArray[i] = new CMarkerUI();
				m_StampArray[i].m_Obj = obj;
				m_StampArray[i].m_Sprite = obj.GetComponent<UISprite>();
				m_StampArray[i].m_TimeAlpha = obj.GetComponent<CTimeAlphaZero>();

			}
			// Party and wiped-out prefabs are destroyed without being cloned, so their marker
			// arrays stay unbuilt.
			Destroy(m_PartyUIPrefab);
			Destroy(m_StampUIPrefab);
			Destroy(m_WipedOutUIPrefab);
			m_PartyUIPrefab		= null;
			m_StampUIPrefab		= null;
			m_WipedOutUIPrefab	= null;
			m_bBigMinimap = true;
			m_CameraUI.SetActive(false);
		}
		protected override void Update()
		{
			base.Update();
		}

		public override void ResetData()
		{
			base.ResetData();
			if(m_StampArray == null)
			{ return; }

			for(int i=0; i<m_StampArray.Length; ++i)
			{
				m_StampArray[i].m_TimeAlpha.m_UseFlg = false;
			}
		}

		private void UpdateAllPartyPosition()
		{
		}
		
		public void SetWaipedOutUI(int partyNo)
		{
		}
		public void SetStampUI(Vector3 SettingPosition,string stampName)
		{
		}
		
		/// <summary>
		/// Uses the first free marker, placed relative to this root. If every marker is in use the
		/// stamp is dropped. When the big map is not showing, the marker starts fully transparent.
		/// </summary>
		private void MarkerConfig(CMarkerUI[] MarkerArray,Vector3 pos,string stampName)
		{
			Vector3 markerPosition;
			foreach(CMarkerUI markerUI in MarkerArray)
			{
				if( markerUI.m_TimeAlpha.m_UseFlg == false)
				{
					markerPosition = ToMinimapFromMap(pos);
                    markerPosition += base.transform.localPosition;
                    markerUI.m_Sprite.transform.localPosition = markerPosition;
					markerUI.m_Sprite.spriteName = stampName;
					markerUI.m_TimeAlpha.AlphaOneInform( (float)CGameParam.Instance.Stamp.DisplayTime );
					if(!CUIMinimapBase.m_cMinimap.GetMinimapBigFlg())
					{ markerUI.m_Sprite.alpha = 0; }
					break;
				}
			}
		}
		
		public override Vector3 ToMinimapFromMap(Vector3 pos)
		{
			Vector3 ConvertPos;
			// World z becomes map y. E.g. with a scale of 0.5, (10, 3, -4) maps to (5, -2, 0).
			ConvertPos.x = pos.x * CUIMinimapBase.m_cMinimap.GetMapCollectionValueBig();
			ConvertPos.y = pos.z * CUIMinimapBase.m_cMinimap.GetMapCollectionValueBig();
			ConvertPos.z = 0;
			return ConvertPos;
		}
		
		public override void MinimapDispStart()
		{
		}
		
		public override void MinimapDispEnd()
		{
			// Only stamps are hidden. Their use flags are kept, unlike in ResetData.
			if(m_StampArray == null)
			{ return; }

			base.MinimapDispEnd();
			foreach(CMarkerUI markerUI in m_StampArray)
			{
				markerUI.m_Sprite.alpha = 0;
			}
		}
	}
}
