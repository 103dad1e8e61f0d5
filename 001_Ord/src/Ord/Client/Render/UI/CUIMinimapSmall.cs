/*
 * Draws the small minimap, which extends CUIMinimapBase with a time gauge, a fixed pool of stamp
 * markers, and troop and map target icons. Awake creates 15 stamp objects from a prefab and then
 * destroys the prefab, so stamps are only ever reused, never created later. SetStampUI claims the
 * first stamp slot whose CTimeAlphaZero.m_UseFlg is false. Target icons are cloned from blue or
 * red templates and kept in two dictionaries, one keyed by troop ID and one by truncated map
 * coordinates. Later calls with the same key only move the icon, and ResetData destroys all icons
 * and frees every stamp slot. Each drawn frame, Update runs the base update and then turns the
 * time gauge to match the current game time.
 */
using UnityEngine;
using System.Collections.Generic;
using Ord.Client.Common;
using Ord.Client.Render.Data;
using Ord.Client.Battle;
using Ord.Client.Network;
using Ord.Client.Menu;

namespace Ord.Client.Render.UI
{
	public class CUIMinimapSmall : CUIMinimapBase 
	{
		private UISprite m_TimeGaugeSprite;
		public Transform m_LimitArrowTrans;
		public GameObject			m_StampUIPrefab;
		public GameObject			m_PartyUIPrefab;
		public GameObject			m_Target_BluePrefabs;
		public GameObject			m_Target_RedPrefabs;

		public Transform					m_StampTrans;
		/// <summary>
		/// Pool of reused stamp markers, with a slot counting as free while its
		/// m_TimeAlpha.m_UseFlg is false.
		/// </summary>
		private CUIMinimapBase.CMarkerUI[]	 m_StampArray;

		/// <summary>
		/// Troop target icons keyed by the ID used to index CRenderData.PartyData.
		/// </summary>
		private Dictionary<int, Transform>	m_dicTroopsTarget = new Dictionary<int, Transform>();
		/// <summary>
		/// Map target icons keyed by an "x,y,z" string of truncated integer coordinates.
		/// </summary>
		private Dictionary<string, Transform>	m_dicMapTarget = new Dictionary<string, Transform>();

		private RenderTexture m_PartyTexture;

		#region -----初期化------

		// 初期化
		protected override void Awake()
		{
			Vector3 Rot = Vector3.zero;		
			GameObject Time = transform.FindChild("Time").gameObject;
			base.Awake();
			m_bBigMinimap = false;

			// このクラスで使う特殊なコンポーネント初期化
			m_TimeGaugeSprite = Time.transform.FindChild("TimeGuage").GetComponent<UISprite>();
			m_LimitArrowTrans = (Transform)m_TimeGaugeSprite.transform.FindChild("LimitArrow").GetComponent<Transform>();
			m_texMapGraphic = (UITexture)transform.FindChild("Frame").FindChild("Map").GetComponent<UITexture>();



			//	回転調整
			Rot.z = m_cMinimap.GetBaseDeg();
			// Rotates the time gauge around z by the base angle the minimap reports.
			Time.transform.localRotation = Quaternion.Euler(Rot);
	
			// ブリップテクスチャー設定
			m_StampTrans = transform.parent.FindChild("MarkerUI").FindChild("Stamp").transform;
			// The pool size is fixed at 15, so at most 15 stamps can be shown at once.
			m_StampArray = new CUIMinimapBase.CMarkerUI[15];
			for (int i = 0; i < 15; i++)
			{
				GameObject target;
				target = (GameObject)Instantiate(m_StampUIPrefab);
				// Stamps are parented under the MarkerUI/Stamp container next to this object, not
				// under the minimap itself, which is why MarkerConfig adds this object's local
				// position.
				target.transform.parent = m_StampTrans;
				target.transform.localScale = Vector3.one;
				target.SetActive(false);
				m_StampArray[i] = new CUIMinimapBase.CMarkerUI();
				m_StampArray[i].m_Obj = target;
				m_StampArray[i].m_Sprite = target.GetComponent<UISprite>();
				m_StampArray[i].m_TimeAlpha = target.GetComponent<CTimeAlphaZero>();
			}
			// After the pool is built, both prefabs are destroyed and the fields cleared, so
			// nothing else in this class can instantiate them.
			Destroy(m_StampUIPrefab);
			Destroy(m_PartyUIPrefab);
			m_StampUIPrefab = null;
			m_PartyUIPrefab = null;
			// The target templates stay in the scene but inactive, so only clones appear;
			// SetTroopsTargetUI and SetMapTargetUI activate each clone explicitly.
			m_Target_BluePrefabs.SetActive(false);
			m_Target_RedPrefabs.SetActive(false);
		}


		#endregion

		#region -----初期化------

		// 初期化
		void Start()
		{
			GetComponent<Collider>().enabled = false;
			GetComponent<UIButton>().enabled = false;
		}


		#endregion
		
		#region -----更新------

		// 更新
		protected override void Update()
		{
			// Nothing is updated on frames that skip drawing, including the time gauge.
			if (CFixTime.IsDrawSkip())	return;
			// On the base class's m_FirstRoop pass, stamps still in use get full alpha back,
			// undoing the alpha 0 set by MinimapDispEnd or by MarkerConfig while the big map is
			// open.
			if (m_FirstRoop)
			{
				foreach (CUIMinimapBase.CMarkerUI Marker in m_StampArray)
				{
					if (Marker.m_TimeAlpha.m_UseFlg)
					{
						Marker.m_Sprite.alpha = 1f;
					}
				}
			}
			base.Update();

			UpdateTimeGaugeUI();
		}


		#endregion


		protected override void OnEnable()
		{
			base.OnEnable();
			float f = 0;
			if(m_cMinimapSetting != null)
			{
				f = m_cMinimapSetting.Angle;
			}
			// The container is turned by the setting's angle and each marker by 45 - f, so markers
			// stay at 45 degrees relative to the container's parent; with f = 30, the container is
			// at 30 and each marker at 15, for 45 in total.
			m_StampTrans.localEulerAngles = new Vector3(0,0,f);
			foreach (CUIMinimapBase.CMarkerUI Marker in m_StampArray)
			{
				Marker.m_Obj.transform.localEulerAngles = new Vector3(0,0,45 - f);
			}
		}
		
		/// <summary>
		/// ミニマップ表示終了時呼び出し.
		/// </summary>
		public override void MinimapDispEnd()
		{
			base.MinimapDispEnd();
			foreach (CUIMinimapBase.CMarkerUI Marker in m_StampArray)
			{
				// Only hides the stamps. Their slots stay claimed, because m_UseFlg is not
				// touched.
				Marker.m_Sprite.alpha = 0f;
			}
		}		
		
		/// <summary>
		/// マップ座標からミニマップ座標への変換
		/// </summary>
		/// <param name="pos">Position.</param>
		public override Vector3 ToMinimapFromMap(Vector3 pos)
		{
			Vector3 pos2D;
			// Map x becomes minimap x and map z becomes minimap y, and height is dropped. With a
			// factor of 0.5, (100, 5, -40) becomes (50, -20, 0).
			pos2D.x = pos.x * m_cMinimap.GetMapCollectionValueSmall();
			pos2D.y = pos.z * m_cMinimap.GetMapCollectionValueSmall();
			pos2D.z = 0;
			return (pos2D);
		}
		#region ----全情報リセット----
		public override void ResetData()
		{
			base.ResetData();
			for (int i = 0; i < m_StampArray.Length; i++)
			{
				// Frees every slot without deactivating or hiding the objects; the next
				// MarkerConfig call reuses them.
				m_StampArray[i].m_TimeAlpha.m_UseFlg = false;			
			}
			
			
			// Icons are destroyed before the dictionaries are cleared, because clearing first
			// would lose the references to the scene objects.
			foreach (var obj in m_dicMapTarget.Values)
			{
				Destroy(obj.gameObject);
			}
			
			foreach (var obj in m_dicTroopsTarget.Values)
			{
				Destroy(obj.gameObject);
			}
			
			m_dicMapTarget.Clear();
			m_dicTroopsTarget.Clear();
		}
		#endregion
		
		public void SetStampUI(Vector3 SettingPosition, string stampName)
		{
			// The stamp stays visible for the display time configured in CGameParam.
			MarkerConfig(m_StampArray, SettingPosition, stampName, (float)CGameParam.Instance.Stamp.DisplayTime);
		}
		
		private void MarkerConfig(CUIMinimapBase.CMarkerUI[] MarkerArray, Vector3 pos, string stampName, float UILimit )
		{
			Vector3 pos2D;
			// Takes only the first free slot and stops; if all 15 slots are in use, the stamp is
			// silently dropped.
			foreach (CUIMinimapBase.CMarkerUI Marker in MarkerArray)
			{
				if (Marker.m_TimeAlpha.m_UseFlg == false)
				{
					Marker.m_Obj.SetActive(true);
					Marker.m_Sprite.alpha = 1;
					Marker.m_TimeAlpha.m_UseFlg = true;
					pos2D = ToMinimapFromMap(pos);
					pos2D += this.transform.localPosition;
					Marker.m_Sprite.transform.localPosition = pos2D;
					Marker.m_Sprite.spriteName = stampName;
					// Passes the display time to the slot's CTimeAlphaZero.
					Marker.m_TimeAlpha.AlphaOneInform(UILimit);
					// While the big minimap is shown, the slot is still claimed but the stamp
					// stays invisible until Update restores its alpha.
					if (m_cMinimap.GetMinimapBigFlg())
					{
						Marker.m_Sprite.alpha = 0;
					}
					break;
				}
			}
			
		}
		
		private void UpdateTimeGaugeUI()
		{
			float TimeGauge = CRenderData.GameParameter.m_GameTimeNow;
			
			// The arrow angle follows the gauge fill: a time of 0.25 gives -270 degrees, and 1
			// gives 0, which is the same angle as a time of 0 (-360).
			float Angle = ((TimeGauge * 360) - 360);
			
			m_TimeGaugeSprite.fillAmount = TimeGauge;
			m_LimitArrowTrans.localRotation = Quaternion.Euler(0,0,Angle);
		}
		
		#region 味方味方
		

		public void SetTroopsTargetUI(int TargetID, string sColor)
		{
			// The first call for an ID creates the icon, and later calls only move it to the
			// party's current world position. Any colour other than exactly "Blue" gives the red
			// template.
			if(!m_dicTroopsTarget.ContainsKey(TargetID))
			{
				GameObject target;
				if(sColor == "Blue")
				{
					target = (GameObject)Instantiate(m_Target_BluePrefabs);
				}
				else
				{
					target = (GameObject)Instantiate(m_Target_RedPrefabs);
				}
				target.SetActive(true);
				target.transform.parent = m_Trans;
				target.transform.localScale = Vector3.one;
				target.transform.localPosition = ToMinimapFromMap(CRenderData.PartyData[TargetID].m_WorldPosition);
				
				m_dicTroopsTarget.Add(TargetID, target.transform);
			}
			else
			{
				m_dicTroopsTarget[TargetID].localPosition = ToMinimapFromMap(CRenderData.PartyData[TargetID].m_WorldPosition);
			}
		}
		
		// 軍団ターゲット削除
		public void DeleteTroopsTargetUI(int TargetID)
		{
			if(m_dicTroopsTarget.ContainsKey(TargetID))
			{
				Destroy(m_dicTroopsTarget[TargetID].gameObject);
				// The entry is set to null and then removed, after its GameObject has been
				// destroyed.
				m_dicTroopsTarget[TargetID] = null;
				m_dicTroopsTarget.Remove(TargetID);
			}
		}
		
		// マップターゲットアイコン生成
		public void SetMapTargetUI(Vector3 vTarget, string sColor)
		{
			// Casting truncates toward zero, so (12.7, 0.2, -3.9) gives the key "12,0,-3", and any
			// positions that truncate to the same key share one icon.
			string strPos = ((int)vTarget.x) + "," + ((int)vTarget.y) +  "," + ((int)vTarget.z);
			Vector3 Pos2D = ToMinimapFromMap(vTarget);
			
			if(!m_dicMapTarget.ContainsKey(strPos))
			{
				GameObject target;
				if(sColor == "Blue")
				{
					target = (GameObject)Instantiate(m_Target_BluePrefabs);
				}
				else
				{
					target = (GameObject)Instantiate(m_Target_RedPrefabs);
				}
				target.SetActive(true);
				target.transform.parent = m_Trans;
				target.transform.localScale = Vector3.one;
				target.transform.localPosition = Pos2D;
				m_dicMapTarget.Add(strPos, target.transform);
			}
			else
			{
				m_dicMapTarget[strPos].localPosition = Pos2D;
			}
		}
		
		// マップターゲットアイコン破棄
		public void DeleteMapTargetUI(Vector3 vTarget)
		{
			// Builds the key the same way as SetMapTargetUI so that the icon created there is
			// found.
			string strPos = ((int)vTarget.x) + "," + ((int)vTarget.y) +  "," + ((int)vTarget.z);
			if(m_dicMapTarget.ContainsKey(strPos))
			{
				Destroy(m_dicMapTarget[strPos].gameObject);
				m_dicMapTarget[strPos] = null;
				m_dicMapTarget.Remove(strPos);
			}
		}
		#endregion
	}
}
