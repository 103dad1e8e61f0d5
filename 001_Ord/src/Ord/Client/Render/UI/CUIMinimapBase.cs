/*
 * Draws the minimap overlay: it places icons for the camera, the player, the map gimmicks and two
 * portals, and loads the map texture. All positions go through the virtual ToMinimapFromMap, which
 * subclasses override with their own scale. Awake builds the icons and links to a shared
 * CUIMinimapManager on the parent. OnEnable applies the rotation, offset and scale settings. Each
 * Update loads the map texture when asked, then refreshes every icon from CRenderData. Gimmick
 * icons are rebuilt whenever their count differs from the gimmick data, and each frame they are
 * matched to that data by index.
 */
using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Client.Render.Data;
using Ord.Client.Render.Data.RenderClass;
using Ord.Common;
using Ord.Common.Enum;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Ord.Client.Render.UI
{
	public class CUIMinimapBase : MonoBehaviour
	{
		/// <summary>
		/// Holds a UI object and its sprite.
		/// </summary>
		public class CUIClass
		{
			public GameObject	m_Obj;
			public UISprite		m_Sprite;
		}

		/// <summary>
		/// Adds the fade component that marks whether the icon is in use.
		/// </summary>
		public class CMarkerUI : CUIClass
		{
			public CTimeAlphaZero	m_TimeAlpha;
		}

		/// <summary>
		/// Per-gimmick icon state kept across frames, so changes in team, occupation or seal status
		/// can be spotted and animated.
		/// </summary>
		public class CMapGimicInfo
		{
			public UISprite		m_spGimmick;
			public GameObject	m_oParticleEnemy;
			public GameObject	m_oParticleFriend;

			public GameObject	m_oGimmick;
			public Transform	m_tGimmick;
			public int			m_iGimmickNo;
			public eTEAMID		m_eTeamOld;
			public bool			m_bOccupiedOld;
			public bool			m_bColorChange;
			public int			m_iChangeCnt;
			public float		m_fColorRate;
			public bool         m_bColorDirection;

            public eTEAMID m_eOccupationInTeam;
            public float m_fOccupationInTime;

			public GameObject   m_oOccupationInEffectBlue;
            public GameObject   m_oOccupationInEffectRed;
            
            
        }
		/// <summary>
		/// Static, so every minimap instance shares the manager that the most recent Awake found or
		/// added on the parent.
		/// </summary>
		protected static CUIMinimapManager	m_cMinimap;
		protected Transform					m_Trans;

		public	Color				m_WestColor		= Color.white;
		public	Color				m_EastColor		= Color.white;
		public	Color				m_GrayColor		= Color.white;
		/// <summary>
		/// Half-brightness team colours, worked out in Awake and used for sealed towers.
		/// </summary>
		private Color				m_WestColorHalf	= Color.white;
		private Color				m_EastColorHalf	= Color.white;
		public	GameObject			m_CameraUIPrefab;
		public	GameObject			m_PlayerUIPrefab;
		public	GameObject			m_GimmickUIPrefab;
		public	GameObject			m_PortalUIPrefab;
		protected GameObject		m_PlayerUI;
		protected List<CMapGimicInfo>	m_listGimmickUIInfo;
		protected int				m_GimmickNum;
		protected GameObject		m_CameraUI;
		protected GameObject[]		m_PortalUI;
		protected bool				m_FirstRoop;
		public	UITexture			m_texMapGraphic;
		protected string			m_sMapGraphicName;
		protected bool				m_bMapGraphicSet;
		protected bool				m_bBigMinimap;
		protected bool				m_bAwake;
		protected CUIMinimapSetting m_cMinimapSetting;
        public	float				m_fOccupationWaitSecond = 2.0f;

        protected virtual void Awake()
		{
			m_Trans = transform;
			// Reuses the parent's CUIMinimapManager if it has one; otherwise adds one, so
			// m_cMinimap is set once Awake returns.
			if(m_Trans.parent.GetComponent<CUIMinimapManager>())
			{
				m_cMinimap = m_Trans.parent.GetComponent<CUIMinimapManager>();
			}
			else
			{
				m_cMinimap = m_Trans.parent.gameObject.AddComponent<CUIMinimapManager>();
			}
			// The camera and player icons are the scene objects themselves, not clones, so they
			// are only reset here.
			m_CameraUI = m_CameraUIPrefab;
			m_CameraUI.transform.localPosition = Vector3.zero;
			m_CameraUI.transform.localScale = Vector3.one;

			m_PlayerUI = m_PlayerUIPrefab;
			m_PlayerUI.transform.localPosition = Vector3.zero;
			m_PlayerUI.transform.localScale = Vector3.one;
			
			m_PlayerUI.SetActive(false);

			m_listGimmickUIInfo = new List<CMapGimicInfo>();

			// Two portal clones: index 0 uses the friend colour and index 1 the enemy colour.
			// UpdatePortalUIPosition relies on this order (0 blue, 1 red).
			m_PortalUI = new GameObject[2];
			m_PortalUI[0] = GameObject.Instantiate(m_PortalUIPrefab) as GameObject;
			m_PortalUI[0].transform.parent = m_Trans.FindChild("Portal").transform;
			m_PortalUI[0].transform.localScale = Vector3.one;
			m_PortalUI[0].GetComponent<UISprite>().color = m_cMinimap.m_PortalFriendColor;
			m_PortalUI[0].SetActive(true);
			m_PortalUI[1] = GameObject.Instantiate(m_PortalUIPrefab) as GameObject;
			m_PortalUI[1].transform.parent = m_Trans.FindChild("Portal").transform;
			m_PortalUI[1].transform.localScale = Vector3.one;
			m_PortalUI[1].GetComponent<UISprite>().color = m_cMinimap.m_PortalEnemyColor;
			m_PortalUI[1].SetActive(true);

			// The gimmick prefab stays alive but inactive, because UpdateGimmickUIPositionColor
			// clones it later. The portal prefab is not needed again, so it is destroyed.
			m_PortalUIPrefab.SetActive(false);
			m_GimmickUIPrefab.SetActive(false);

			Destroy(m_PortalUIPrefab);
			m_PortalUIPrefab = null;
			
			m_sMapGraphicName = "None";
			m_bAwake = true;

			// RGB is halved and alpha forced back to 1, so the icon is darker but not see-through;
			// e.g. (1, 0.4, 0.2, 1) becomes (0.5, 0.2, 0.1, 1).
			m_EastColorHalf = m_EastColor / 2.0f;
			m_EastColorHalf.a = 1.0f;
			m_WestColorHalf = m_WestColor / 2.0f;
			m_WestColorHalf.a = 1.0f;
		}

		protected virtual void OnEnable()
		{
			// Marks the next Update as the first, so the map texture is checked again after every
			// enable.
			m_FirstRoop = true;
			if(m_bAwake)
			{
				if(CMenuMan.Instance != null && CMenuMan.Instance.MapRoot != null
				   && CMenuMan.Instance.MapRoot.GetComponent<CUIMinimapSetting>())
				{
					m_cMinimapSetting = CMenuMan.Instance.MapRoot.GetComponent<CUIMinimapSetting>();
					// Without the manager's base object the layout cannot be computed, so the
					// settings are left unapplied.
					if(m_cMinimap.m_MiniMapBaseObj == null)
					{ return; }

					// 回転
					float angle;
					// With a setting angle of 0 the portals undo the base rotation; otherwise the
					// setting angle is added. E.g. base z 45: setting 0 gives -45, setting 90
					// gives 135.
					if(m_cMinimapSetting.Angle == 0f) { angle = -m_cMinimap.m_MiniMapBaseObj.transform.localEulerAngles.z; }
					else { angle = m_cMinimapSetting.Angle + m_cMinimap.m_MiniMapBaseObj.transform.localEulerAngles.z; }
					m_cMinimap.SetMinimapAngle(m_cMinimapSetting.Angle);
					for(int i = 0; i < 2; ++ i)
					{
						m_PortalUI[i].transform.localEulerAngles = new Vector3(0f, 0f, angle);
					}

					if(!m_bBigMinimap)
					{
						// 小マップ
						Transform tMap = m_Trans.FindChild("Frame/Map");

						// 位置変更
						tMap.localPosition = m_cMinimapSetting.PositionOffset;
						// 拡大縮小
						tMap.localScale = m_cMinimapSetting.Scale;

						// The small map moves both the inner map and this root. The big map only
						// scales its offset by the big/small size ratio, e.g. 40 × (600 / 200) =
						// 120.
						m_Trans.localPosition = m_cMinimapSetting.PositionBaseOffset;
					}
					else
					{
						// 大マップ
						if(m_cMinimap.m_MinimapBigSize != 0f)
						{
							Transform tMap = m_Trans.FindChild("MinimapBigBase");
							
							// 位置変更
							tMap.localPosition = m_cMinimapSetting.PositionOffset * (m_cMinimap.m_MinimapBigSize / m_cMinimap.m_MinimapSmallSize);
							// 大きさ
							tMap.localScale		   = m_cMinimapSetting.Scale;
						}
					}
				}
				else
				{
					// Without a setting component the rotation is cleared and the portals get a
					// fixed 45° tilt.
					m_cMinimap.SetMinimapAngle(0f);
					if(m_cMinimap.m_MiniMapBaseObj != null)
					{
						// 回転
						for(int i = 0; i < 2; ++ i)
						{
							m_PortalUI[i].transform.localEulerAngles = new Vector3(0f, 0f, 45f);
						}

						m_Trans.localPosition = Vector3.zero;

						Transform tMap = m_Trans.FindChild("Frame/Map");

						// シーンにあみだ君が居ない場合はデフォルト設定を使用する
						if(m_cMinimapSetting != null)
						{
							// 位置、拡大縮小初期化
							m_cMinimapSetting.Angle				= 0f;
							// A setting component cached by an earlier enable is reset to
							// identity, so later enables use these neutral values.
							m_cMinimapSetting.PositionBaseOffset= Vector2.zero;
							m_cMinimapSetting.PositionOffset	= Vector2.zero;
							m_cMinimapSetting.Scale				= Vector3.one;
							// 位置変更
							tMap.localPosition = m_cMinimapSetting.PositionOffset;
							// 大きさ
							tMap.localScale    = m_cMinimapSetting.Scale;

							m_Trans.localPosition = m_cMinimapSetting.PositionBaseOffset;
						}
						// These lines set the same neutral layout whether or not a setting
						// component was cached.
						tMap.localPosition	= Vector2.zero;	// 位置変更
                        tMap.localScale		= Vector3.one;	// 大きさ
						m_Trans.localPosition	= Vector2.zero;	// 位置変更
					}
				}
			}
		}

		protected virtual void Update()
		{
			// On skipped draw frames nothing updates, including the first-frame texture check.
			if(CFixTime.IsDrawSkip())
			{ return; }
			if(m_FirstRoop)
			{
				// Only the instance whose big/small flag matches the manager's current mode
				// resolves the map name. That name comes from CMapInfo, or from the active scene
				// when there is none.
				if(m_bBigMinimap==m_cMinimap.GetMinimapBigFlg())
				{
					string mapName;
					if(CMapInfo.Instance!=null)
						mapName = CMapInfo.Instance.m_MapName;
					else
						mapName = SceneManager.GetActiveScene().name;

					// A reload is requested only when the texture is missing or not named
					// "Minimap_" plus the map name; otherwise the existing texture is just shown
					// again.
					if(m_texMapGraphic.mainTexture==null || m_texMapGraphic.mainTexture.name != "Minimap_"+mapName)
					{
						SetMapGraphic(mapName);
					}
					else
					{
						m_texMapGraphic.enabled = true;
					}
				}
			}
			// Handles a request made by SetMapGraphic one frame after it was queued. The old
			// texture is cleared first, so nothing stale shows while loading.
			if(m_bMapGraphicSet)
			{
				// ローディング画像除去
				m_texMapGraphic.mainTexture = null;
				m_bMapGraphicSet = false;

				// ミニマップ画像取得
				if(CAssetBundleManager.Instance != null)
				{
					// GetMinimapGraph is passed as the callback for a later download. An asset
					// returned at once is applied directly.
					var obj =
						CAssetBundleManager.Instance.DownloadAndGetAsset(
							m_sMapGraphicName,
							m_sMapGraphicName,
							GetMinimapGraph,
							100f,
							true
						);
					if(obj != null)
					{
						GetMinimapGraph(obj);
					}
				}
				else
				{
					Debug.Log("CAssetBundleManagerが見つかりませんでした。");
				}

			}
			UpdateCameraUIPosition();
			UpdatePlayerUIPosition();
			UpdateGimmickUIPositionColor();
			UpdatePortalUIPosition();
			// Cleared only after the icon updates, so the whole first frame counts as the first
			// loop.
			if(m_FirstRoop)
			{
				m_FirstRoop = false;
			}
		}

		protected void UpdateCameraUIPosition()
		{
			Vector3 pos = CRenderData.CameraData.m_CameraCv;
			Vector3 ConversionPosition = ToMinimapFromMap(pos);
			// A NaN x from the conversion leaves the camera icon where it was.
			if(float.IsNaN(ConversionPosition.x))
			{
				return;
			}
			m_CameraUI.transform.localPosition = ConversionPosition;
		}

		public virtual void ResetData()
		{
			// Null until Awake runs, so a reset before Awake does nothing.
			if(m_listGimmickUIInfo == null)
			{ return; }

			// Clearing the list makes the next gimmick update rebuild every icon when gimmick data
			// exists.
			foreach(var info in m_listGimmickUIInfo)
			{ Destroy(info.m_oGimmick); }
			m_listGimmickUIInfo.Clear();

			m_CameraUI.transform.localPosition = Vector3.zero;
			m_PlayerUI.transform.localPosition = Vector3.zero;
			m_PortalUI[0].transform.localPosition = Vector3.zero;
			m_PortalUI[1].transform.localPosition = Vector3.zero;
		}

		protected void UpdatePlayerUIPosition()
		{
			Vector3 ConversionPosition;
			Vector3 ConversionAngle = m_PlayerUI.transform.localRotation.eulerAngles;
			
			// The player data is looked up again every frame: the first party entry that belongs
			// to PLAYER, or null if there is none.
			m_cMinimap.m_PlayerData = null;
			foreach(CPartyData pData in CRenderData.PartyData)
			{
				if(pData.m_eBelongParty == eBELONGPARTY.PLAYER)
				{
					m_cMinimap.m_PlayerData = pData;
					break;
				}
			}
			// With no player entry the icon is hidden and not moved.
			if(m_cMinimap.m_PlayerData == null)
			{
				if(m_PlayerUI.activeSelf)
				{ m_PlayerUI.SetActive(false); }
				return;
			}
			// The icon is only switched on here, when hidden and m_isView is true. A false
			// m_isView does not hide an icon that is already shown.
			if(m_PlayerUI.activeSelf == false && m_cMinimap.m_PlayerData.m_isView)
			{
				m_PlayerUI.SetActive(true);
			}
			
			ConversionPosition = ToMinimapFromMap(m_cMinimap.m_PlayerData.m_WorldPosition);

			m_PlayerUI.transform.localPosition = ConversionPosition;
			
			// The game angle is mirrored into the sprite's z rotation, e.g. 30° becomes 150°. The
			// x and y rotation are kept from the current transform.
			ConversionAngle.z = 180.0f - m_cMinimap.m_PlayerData.m_DegAngle;	//角度変換
			
			m_PlayerUI.transform.localRotation = Quaternion.Euler(ConversionAngle);	//角度設定
		}

		protected void UpdatePortalUIPosition()
		{
			Vector3 ConversionPosition;
			
			Vector3 BluePortalPosition = CRenderData.PortalData.m_BluePosition;
			Vector3 RedPortalPosition = CRenderData.PortalData.m_RedPosition;
			
			ConversionPosition = ToMinimapFromMap(BluePortalPosition);
			// Activity and position are only touched when the converted position changes, so
			// BluePortalRender and RedPortalRender take effect only on a move.
			if(ConversionPosition != m_PortalUI[0].transform.localPosition)
			{
				m_PortalUI[0].SetActive(false);	//オンオフで位置情報更新
				m_PortalUI[0].SetActive(CRenderData.PortalData.BluePortalRender);
				m_PortalUI[0].transform.localPosition = ConversionPosition;
			}

			ConversionPosition = ToMinimapFromMap(RedPortalPosition);
			if(ConversionPosition != m_PortalUI[1].transform.localPosition)
			{
				m_PortalUI[1].SetActive(false);	//オンオフで位置情報更新
				m_PortalUI[1].SetActive(CRenderData.PortalData.RedPortalRender);
				m_PortalUI[1].transform.localPosition = ConversionPosition;
			}
		}

		protected void UpdateGimmickUIPositionColor()
		{
			// A count mismatch discards and rebuilds every gimmick icon. An equal count with
			// different gimmicks is not detected.
			if(m_listGimmickUIInfo.Count != CRenderData.MapGimmickData.Count)
			{
				// The prefab is switched on for the loop so the clones start active, then switched
				// off again after it.
				m_GimmickUIPrefab.SetActive(true);
				Vector3 ConversionPosition;
				foreach(CMapGimicInfo info in m_listGimmickUIInfo)
				{ Destroy(info.m_oGimmick); }

				m_listGimmickUIInfo.Clear();
				foreach(CMapGimmickData data in CRenderData.MapGimmickData.Values)
				{
					GameObject obj = GameObject.Instantiate(m_GimmickUIPrefab) as GameObject;
					obj.transform.parent = m_Trans.FindChild("Gimmick").transform;
					ConversionPosition = ToMinimapFromMap(data.m_WorldPosition);
					obj.transform.localPosition = ConversionPosition;
					obj.transform.localScale = Vector3.one;

					CMapGimicInfo info = new CMapGimicInfo();
					info.m_oGimmick = obj;
					info.m_iGimmickNo = data.m_No;
					info.m_spGimmick = obj.transform.GetComponent<UISprite>();
					info.m_tGimmick = obj.transform;
					info.m_fColorRate = 0;
					info.m_bColorDirection = true;
					info.m_bColorChange = false;
					// Ends with a change count of 0 and the current team as the old team, so a new
					// icon does not flash until the team actually changes.
					info.m_iChangeCnt = 99;
					info.m_eTeamOld = data.m_eBelongTeam;
					info.m_iChangeCnt = 0;
                    info.m_oOccupationInEffectBlue = obj.transform.FindChild("ElectionLight_Blue").gameObject;
                    info.m_oOccupationInEffectRed = obj.transform.FindChild("ElectionLight_Red").gameObject;
                    info.m_oOccupationInEffectBlue.SetActive(false);
                    info.m_oOccupationInEffectRed.SetActive(false);

                    // Unknown gimmick types get an empty sprite name, so no icon is drawn.
                    switch (data.m_eGimmickType)
					{
						case eMAP_GIMMICK.TOWER	: info.m_spGimmick.spriteName = "MinimapGimmickIcon_Tower" ; break;
						case eMAP_GIMMICK.WEAPON: info.m_spGimmick.spriteName = "MinimapGimmickIcon_Weapon"; break;
						case eMAP_GIMMICK.SUPPLY	: info.m_spGimmick.spriteName = "MinimapGimmickIcon_Supply"; break;
						case eMAP_GIMMICK.CREATURE	: info.m_spGimmick.spriteName = "MinimapGimmickIcon_Creature"; break;
						case eMAP_GIMMICK.ORB	: info.m_spGimmick.spriteName = "MinimapGimmickIcon_Orb"; break;
						default:
							// 未設定のGimmickのアイコンを消去する
							info.m_spGimmick.spriteName = string.Empty;
							break;
					}
					m_listGimmickUIInfo.Add(info);
				}
				
				m_GimmickUIPrefab.SetActive(false);
			}
			// Icons are matched to data by the order in which Values enumerates, the same order
			// used when they were built.
			int count = 0;
			foreach(CMapGimmickData data in CRenderData.MapGimmickData.Values)
			{
				if(m_listGimmickUIInfo.Count <= count)
				{ break; }

				Vector3 ConversionPosition = ToMinimapFromMap(data.m_WorldPosition);
				m_listGimmickUIInfo[count].m_tGimmick.localPosition = ConversionPosition;

                // When the holding team changes, both occupation effects are hidden and the timer
                // restarts. Once the team has held for m_fOccupationWaitSecond (2 s by default),
                // EAST shows the red effect and WEST the blue.
                if (m_listGimmickUIInfo[count].m_eOccupationInTeam != data.m_HoldingTeam)
                {
                    m_listGimmickUIInfo[count].m_oOccupationInEffectBlue.SetActive(false);
                    m_listGimmickUIInfo[count].m_oOccupationInEffectRed.SetActive(false);
                    m_listGimmickUIInfo[count].m_eOccupationInTeam = data.m_HoldingTeam;
                    m_listGimmickUIInfo[count].m_fOccupationInTime = 0f;
                }
                else
                {
                    m_listGimmickUIInfo[count].m_fOccupationInTime += Time.deltaTime;
                    if(m_listGimmickUIInfo[count].m_fOccupationInTime >= m_fOccupationWaitSecond)
                    {
                        switch (m_listGimmickUIInfo[count].m_eOccupationInTeam)
                        {
                            case eTEAMID.EAST_TEAM: m_listGimmickUIInfo[count].m_oOccupationInEffectRed.SetActive(true); break;
                            case eTEAMID.WEST_TEAM: m_listGimmickUIInfo[count].m_oOccupationInEffectBlue.SetActive(true); break;
                        }
                    }
                    else
                    {
                        m_listGimmickUIInfo[count].m_spGimmick.enabled = true;
                    }
                }

				// An occupied supply turns gray. The first frame of occupation starts the flash,
				// and while unoccupied it uses its team colour.
				if(data.m_eGimmickType == eMAP_GIMMICK.SUPPLY)
				{
					if(data.m_Occupied)
					{
						m_listGimmickUIInfo[count].m_spGimmick.color = m_GrayColor;
						if(!m_listGimmickUIInfo[count].m_bOccupiedOld)
						{
							m_listGimmickUIInfo[count].m_bOccupiedOld = true;
							m_listGimmickUIInfo[count].m_bColorChange = true;
							m_listGimmickUIInfo[count].m_iChangeCnt = 0;
						}
					}
					else
					{
						switch (data.m_eBelongTeam)
						{
							case eTEAMID.EAST_TEAM: m_listGimmickUIInfo[count].m_spGimmick.color = m_EastColor; break;
							case eTEAMID.WEST_TEAM: m_listGimmickUIInfo[count].m_spGimmick.color = m_WestColor; break;
						}
					}
					m_listGimmickUIInfo[count].m_bOccupiedOld = data.m_Occupied;
				}
				else if(data.m_eGimmickType == eMAP_GIMMICK.ORB)
				{
					// An orb owned by either team is hidden. Only unowned orbs are shown, in
					// white.
					switch (data.m_eBelongTeam)
					{
						case eTEAMID.EAST_TEAM: 
						case eTEAMID.WEST_TEAM:
							m_listGimmickUIInfo[count].m_oGimmick.SetActive(false); break;
						default:
							m_listGimmickUIInfo[count].m_oGimmick.SetActive(true);
							m_listGimmickUIInfo[count].m_spGimmick.color = Color.white;
							break;
					}
				}
				else
				{
					switch (data.m_eBelongTeam)
					{
						case eTEAMID.EAST_TEAM:
							m_listGimmickUIInfo[count].m_spGimmick.color = m_EastColor;
							break;
						case eTEAMID.WEST_TEAM:
							m_listGimmickUIInfo[count].m_spGimmick.color = m_WestColor;
							break;
						default:
							m_listGimmickUIInfo[count].m_spGimmick.color = Color.white;
							break;
					}

					// AREAのとき、シーリング中はアイコンを変更する
					if(data.m_eGimmickType == eMAP_GIMMICK.TOWER)
					{
						if(data.m_bSealding)
						{
							// 封印中
							switch (data.m_eBelongTeam)
							{
								case eTEAMID.EAST_TEAM:
									m_listGimmickUIInfo[count].m_spGimmick.color = m_EastColorHalf;
									break;
								case eTEAMID.WEST_TEAM:
									m_listGimmickUIInfo[count].m_spGimmick.color = m_WestColorHalf;
									break;
							}

							m_listGimmickUIInfo[count].m_spGimmick.spriteName = "MinimapGimmickIcon_TeamArea_Sealed";
						}
						else
						{
							// Areaに戻す
							m_listGimmickUIInfo[count].m_spGimmick.spriteName = "MinimapGimmickIcon_Tower";
						}
					}

					// クリエイチャー封印中の表示
					if(data.m_eGimmickType == eMAP_GIMMICK.CREATURE 
						&& data.m_bSealding)
					{
						// A sealed creature turns gray only when no team holds it. Both occupation
						// effects are hidden even if the wait above had switched one on.
						if(data.m_HoldingTeam == eTEAMID.NULL_TEAM)	// ゴーストの時のみグレー
						{
							m_listGimmickUIInfo[count].m_spGimmick.color = Color.gray;
						}

						// 掌握演出は認められないので非表示
		                m_listGimmickUIInfo[count].m_oOccupationInEffectBlue.SetActive(false);
		                m_listGimmickUIInfo[count].m_oOccupationInEffectRed.SetActive(false);
					}

					// A team change restarts the flash unless the change count is 99.
					if(data.m_eBelongTeam != m_listGimmickUIInfo[count].m_eTeamOld)
					{
						m_listGimmickUIInfo[count].m_eTeamOld = data.m_eBelongTeam;
						if(m_listGimmickUIInfo[count].m_iChangeCnt != 99)
						{
							m_listGimmickUIInfo[count].m_bColorChange = true;
							m_listGimmickUIInfo[count].m_iChangeCnt = 0;
						}
					}
				}
				// Brightens the colour set this frame by white × rate. The rate moves 0.05 per
				// frame between 0 and 0.6, about 12 frames each way, and reverses at either end.
				// After 6 reversals (three up-and-down cycles) the flash stops.
				if(m_listGimmickUIInfo[count].m_bColorChange)
				{
					m_listGimmickUIInfo[count].m_spGimmick.color += Color.white * m_listGimmickUIInfo[count].m_fColorRate;
					if(m_listGimmickUIInfo[count].m_bColorDirection)
					{ m_listGimmickUIInfo[count].m_fColorRate+=0.05f; }
					else { m_listGimmickUIInfo[count].m_fColorRate-=0.05f; }
					if(m_listGimmickUIInfo[count].m_fColorRate >= 0.6f || m_listGimmickUIInfo[count].m_fColorRate <= 0.0f)
					{
						m_listGimmickUIInfo[count].m_bColorDirection = !m_listGimmickUIInfo[count].m_bColorDirection;
						m_listGimmickUIInfo[count].m_iChangeCnt++;
						if(m_listGimmickUIInfo[count].m_iChangeCnt >= 6)
						{ m_listGimmickUIInfo[count].m_bColorChange = false; }
					}
				}
				count++;
			}
		}
		
		public void ChangeCameraGraphic(bool flg)
		{
			if(flg)
			{
				// Switches the camera icon between its two sprites.
				m_CameraUI.GetComponent<UISprite>().spriteName = "ui_mapicon_camera01";
			}
			else
			{
				m_CameraUI.GetComponent<UISprite>().spriteName = "ui_mapicon_camera02";
			}
		}
		
		/// <summary>
		/// Identity here. Subclasses override it to scale world positions, and every icon update
		/// and the marker placement go through it.
		/// </summary>
		public virtual Vector3 ToMinimapFromMap(Vector3 pos)
		{	return pos;								}

		/// <summary>
		/// Queues a texture load if the current one does not match the map, and forces the next
		/// Update to run the first-loop check.
		/// </summary>
		public virtual void MinimapDispStart()
		{
			string mapName;
			if(CMapInfo.Instance!=null)
				mapName = CMapInfo.Instance.m_MapName;
			else
				mapName = SceneManager.GetActiveScene().name;

			if(m_texMapGraphic.mainTexture==null || m_texMapGraphic.mainTexture.name != "Minimap_"+mapName)
			{
				SetMapGraphic(mapName);
			}
			m_FirstRoop =true;
		}

		public virtual void MinimapDispEnd()
		{
		}
		
		/// <summary>
		/// Only records the request. The load happens on the next Update, which reads
		/// m_bMapGraphicSet.
		/// </summary>
		public void SetMapGraphic(string spriteName)
		{
			m_bMapGraphicSet = true;
			m_sMapGraphicName  = "Minimap_"+spriteName;
		}

		protected void GetMinimapGraph(Object obj)
		{
			// A loaded object that is not a Texture2D leaves the texture null, but the widget is
			// still enabled.
			m_texMapGraphic.mainTexture = obj as Texture2D;
			m_texMapGraphic.enabled = true;
		}
	}
}
