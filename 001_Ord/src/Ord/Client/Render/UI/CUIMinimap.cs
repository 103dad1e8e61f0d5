/*
 * Draws a circular minimap out of NGUI sprites. Awake creates markers for the player, camera,
 * destination and two portals under this object. Each Update then reads world positions from
 * CRenderData, and from the registered player object, and turns them into local minimap positions.
 * All conversion goes through ToMinimapFromMap: it drops world y, maps world z to minimap y and
 * divides by the map-to-minimap ratio held in m_MapCollectionValue, which SetMapRadius and
 * SetMinimapRadius recompute. Tower markers are rebuilt whenever the tower count changes and are
 * recoloured every frame by owning party, while PlayerEntry and PlayerLeave switch the player
 * marker on and off.
 */
using System.Collections.Generic;
using UnityEngine;
using Ord.Client.Render.Data;

namespace Ord.Client.Render.UI
{
    //*****************************************************************************
    //  class_CUIMinimap_
    //  
    /// <summary>
    /// ミニマップ
    /// </summary>
    //*****************************************************************************
    public class CUIMinimap : MonoBehaviour
    {

        //==========================
        //  ▼変数
        /// <summary>
        /// 座標変換値
        /// </summary>
        private float           m_MapCollectionValue;
        /// <summary>
        /// Radius in minimap-local units. The ratio m_MapRadius / m_MiniMapRadius is a divisor in
        /// ToMinimapFromMap, so both radii must be nonzero for marker positions to stay finite.
        /// </summary>
        public float            m_MiniMapRadius;    // ミニマップのサイズ
        /// <summary>
        /// World radius of the map. With 100 here and 50 as the minimap radius, the ratio is 2 and
        /// every world distance is halved on the minimap.
        /// </summary>
        public float            m_MapRadius;        // マップのサイズ
        public GameObject       m_CameraUIPrefab;   // カメラ
        public GameObject       m_TowerUIPrefab;    // タワー
        public GameObject       m_PlayerUIPrefab;   // プレイヤー
        public GameObject       m_DestinationPointPrefab;   // 目的地点
        public GameObject       m_PortalUIPrefab;   // ポータル

        private GameObject      m_CameraUI;         // カメラ
        /// <summary>
        /// One entry per tower marker now shown. Each frame its size is compared with
        /// CRenderData.TowerData.Count to decide whether to rebuild.
        /// </summary>
        private List<CTowerInfo>   m_TowerUIInfoList;  // タワーUI
        private GameObject      m_PlayerUI;         // プレイヤー
        /// <summary>
        /// Scene object whose position drives the player marker. It is null between PlayerLeave and
        /// PlayerEntry, and UpdatePlayerUIPosition then does nothing.
        /// </summary>
        private GameObject      m_Player;
        private GameObject      m_DestinationPointUI;  // 目的地点
        /// <summary>
        /// Object found by name in Awake. Its localPosition is written every frame, while
        /// m_DestinationPointUI is used only to show or hide the marker.
        /// </summary>
        private GameObject      m_DestinationPointMove;
        private UISprite        m_TimeGaugeSprite;  // 時間ゲージ
        /// <summary>
        /// Rotated about z by UpdateTimeGaugeUI to match the gauge fill.
        /// </summary>
        private Transform       m_LimitArrowTrans;  // 制限時間開始満タンマーク

        private GameObject      m_FriendPortal;    // ポータル(青)
        private GameObject      m_EnemyPortal;    // ポータル(赤)

        public Color            m_PortalFriendColor;    // ポータル(青)
        public Color            m_PortalEnemyColor;    // ポータル(赤)
        public Color            m_TowerFriendColor;     // タワー(青)
        public Color            m_TowerEnemyColor;      // タワー(赤)
        public Color            m_TowerBaseColor;       // タワー(無所属)


        /// <summary>
        /// Pairs a tower marker with the key of its entry in CRenderData.TowerData, so that
        /// position and owner can be looked up again every frame.
        /// </summary>
        private class CTowerInfo
        {
            public GameObject m_TowerObj;  // タワーUI
            public int        m_TowerNo;   // タワー管理No
        }

        //*****************************************************************************
        //  func_Awake_
        //  
        //  概　要：初期処理
        //*****************************************************************************
        private void Awake()
        {
            // The list must exist before the first Update, because UpdateTowerUIPositionColor
            // compares counts against it. The ratio below comes from the inspector radii until one
            // of the setters is called.
            m_TowerUIInfoList = new List<CTowerInfo>();

            // 座標変換値を設定する
            m_MapCollectionValue = m_MapRadius / m_MiniMapRadius;

            // プレイヤーUI
            m_PlayerUI = Instantiate(m_PlayerUIPrefab, transform.position, Quaternion.identity) as GameObject;
            // Reparenting keeps the world transform, so local position and scale are reset
            // afterwards. This puts the marker at the minimap centre at unit scale, and it stays
            // hidden until PlayerEntry.
            m_PlayerUI.transform.parent = transform;
            m_PlayerUI.transform.localPosition = Vector3.zero;
            m_PlayerUI.transform.localScale = Vector3.one;
            m_PlayerUI.SetActive(false);

            // カメラ
            m_CameraUI = Instantiate(m_CameraUIPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            m_CameraUI.transform.parent = transform;
            m_CameraUI.transform.localScale = Vector3.one;
            // NGUI draws higher depth on top, so the camera (10) sits over the destination (9),
            // towers (8) and portals (7).
            m_CameraUI.GetComponent<UISprite>().depth = 10;

            // 目的地点
            m_DestinationPointUI = Instantiate(m_DestinationPointPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            // The marker is placed under the child named DestinationPoint.
            // SetDestinationPointUIDisplay toggles this instance.
            m_DestinationPointUI.transform.parent = transform.FindChild("DestinationPoint").transform;
            m_DestinationPointUI.transform.localScale = Vector3.one;
            m_DestinationPointUI.GetComponent<UISprite>().depth = 9;
            m_DestinationPointMove = GameObject.Find("DestinationPoint");

            //TimeGauge
            m_TimeGaugeSprite = GameObject.Find("TimeGuage").GetComponent<UISprite>();
            m_LimitArrowTrans = GameObject.Find("LimitArrow").GetComponent<Transform>();

            // ポータル
            m_PortalUIPrefab.name = "FriendPortal";
            m_FriendPortal = Instantiate(m_PortalUIPrefab);
            m_FriendPortal.transform.parent = transform.FindChild("Portal").transform;
            m_FriendPortal.transform.localScale = Vector3.one;
            m_FriendPortal.GetComponent<UISprite>().color   =   m_PortalFriendColor;
            m_FriendPortal.GetComponent<UISprite>().depth   =   7;
            
            //--

            m_PortalUIPrefab.name = "EnemyPortal";
            m_EnemyPortal = Instantiate(m_PortalUIPrefab);
            m_EnemyPortal.transform.parent = transform.FindChild("Portal").transform;
            m_EnemyPortal.transform.localScale = Vector3.one;
            m_EnemyPortal.GetComponent<UISprite>().color    = m_PortalEnemyColor;
            m_EnemyPortal.GetComponent<UISprite>().depth    = 7;
        }

        //*****************************************************************************
        //  func_Start_
        //  
        //  概　要：初期化
        //*****************************************************************************
        private void Start()
        {
           
        }

        //*****************************************************************************
        //  func_Update_
        //  
        //  概　要：毎度処理
        //*****************************************************************************
        private void Update()
        {
            // Every marker is repositioned each frame from current data, and no positions are
            // cached between frames. The player step is skipped while no player is registered.
            UpdatePortalUIPosition();
            UpdateCameraUIPosition();
            UpdateTowerUIPositionColor();
            UpdatePlayerUIPosition();
            UpdateDestinationPointUIPosition();
            UpdateTimeGaugeUI();
        }
        //*****************************************************************************
        //  func_UpdatePortalUIPosition_
        //  
        //  概　要：ポータルのUI位置更新
        //*****************************************************************************
        private void UpdatePortalUIPosition()
        {
            // ポータル(青)のワールド座標を取得する
            Vector3 vPos = CRenderData.PortalData.m_BluePosition;


            // ミニマップ座標に変換する
            vPos = ToMinimapFromMap(vPos);

            // ミニマップ座標をセットする
            m_FriendPortal.transform.localPosition = vPos;

            // ポータル(赤)のワールド座標を取得する
            vPos = CRenderData.PortalData.m_RedPosition;


            // ミニマップ座標に変換する
            vPos = ToMinimapFromMap(vPos);

            // ミニマップ座標をセットする
            m_EnemyPortal.transform.localPosition = vPos;
        }
        //*****************************************************************************
        //  func_UpdateCameraUIPosition_
        //  
        //  概　要：カメラのUI位置更新
        //*****************************************************************************
        private void UpdateCameraUIPosition()
        {
            // カメラのワールド座標を取得する
            Vector3 vPos = CRenderData.CameraData.m_CameraCv;

            // ミニマップの内側に収める(2次元なのでyは無視
            float length = Mathf.Sqrt((vPos.x * vPos.x) + (vPos.z * vPos.z));

            // Turns the world xz distance into minimap units. For example, a camera at (160, y,
            // 120) with map radius 100 and minimap radius 50 gives 200 * 50 / 100 = 100.
            length = length * m_MiniMapRadius / m_MapRadius;

            // Inside the minimap circle, the plain conversion is used.
            if (length <= m_MiniMapRadius)
            {
                // ミニマップ座標に変換する
                vPos = ToMinimapFromMap(vPos);
            }
            else
            {
                // Outside the circle, the converted vector is shrunk so that it lands on the rim.
                // Here 50 / 100 = 0.5 turns (80, 60, 0) into (40, 30, 0), whose length is 50.
                float weight = m_MiniMapRadius / length;

                // ミニマップ座標に変換する
                vPos = ToMinimapFromMap(vPos) * weight;
            }

            // ミニマップ座標をセットする
            m_CameraUI.transform.localPosition = vPos;
        }
        //*****************************************************************************
        //  func_UpdateTowerUIPositionColor_
        //  
        //  概　要：タワーのUIPosition
        //*****************************************************************************
        private void UpdateTowerUIPositionColor()
        {
            Vector3 vPos;


            int iTowerCount = CRenderData.TowerData.Count;

            // Any change in tower count destroys every marker and creates one per TowerData entry.
            // When the counts are equal, the existing markers and their stored numbers are kept.
            if (m_TowerUIInfoList.Count != iTowerCount)
            {
                foreach (var x in m_TowerUIInfoList)
                {
                    Destroy(x.m_TowerObj);
                }
                m_TowerUIInfoList.Clear();

                foreach(var p in CRenderData.TowerData.Values)
                {
                    GameObject Obj = Instantiate(m_TowerUIPrefab);
                    // The position set here is written again by the loop below in the same call.
                    Obj.transform.parent = transform.FindChild("Tower").transform;
                    Obj.GetComponent<UISprite>().depth = 8;

                    vPos = ToMinimapFromMap(p.m_WorldPosition);

                    Obj.transform.localPosition = vPos;
                    Obj.transform.localScale = Vector3.one;
                    
                    CTowerInfo TowerInfo = new CTowerInfo();
                    TowerInfo.m_TowerObj = Obj;
                    TowerInfo.m_TowerNo = p.m_No;
                    m_TowerUIInfoList.Add(TowerInfo);
                }
            }

            Ord.Client.Render.Data.RenderClass.CTowerData Temp = new Ord.Client.Render.Data.RenderClass.CTowerData();
            Vector3 Position;
            // Each stored m_TowerNo is used as a key into TowerData, so every stored number has to
            // be present there.
            foreach(var p in m_TowerUIInfoList)
            {
                Temp = CRenderData.TowerData[p.m_TowerNo];
                Position = Temp.m_WorldPosition;
                vPos = ToMinimapFromMap(Position);
                p.m_TowerObj.transform.localPosition = vPos;

                // PLAYER and FRIEND share the friendly colour and UNKNOWN gets the neutral colour.
                // Any other value is drawn black.
                switch (Temp.m_eBelongParty)
                {
                    case eBELONGPARTY.ENEMY:
                        p.m_TowerObj.GetComponent<UISprite>().color = m_TowerEnemyColor;
                        break;
                    case eBELONGPARTY.PLAYER:
                    case eBELONGPARTY.FRIEND:
                        p.m_TowerObj.GetComponent<UISprite>().color = m_TowerFriendColor;
                        break;
                    case eBELONGPARTY.UNKNOWN:
                        p.m_TowerObj.GetComponent<UISprite>().color = m_TowerBaseColor;
                        break;
                    default:
                        p.m_TowerObj.GetComponent<UISprite>().color = Color.black;
                        break;
                }

            }

        }
        //*****************************************************************************
        //  func_UpdatePlayerUIPosition_
        //  
        //  概　要：プレイヤーのUI位置更新
        //*****************************************************************************
        private void UpdatePlayerUIPosition()
        {
            // Between PlayerLeave and PlayerEntry there is nothing to follow, and the marker is
            // hidden anyway.
            if(null == m_Player)
            {
                return;
            }

            // プレイヤーのワールド座標を取得する
            Vector3 vPos = m_Player.transform.position;

            // ミニマップ座標に変換する
            vPos = ToMinimapFromMap(vPos);

            // ミニマップ座標をセットする
            m_PlayerUI.transform.localPosition = vPos;
        }
        //*****************************************************************************
        //  func_UpdateDestinationPointUI_
        //  
        //  概　要：目的地点のUI位置更新
        //*****************************************************************************
        private void UpdateDestinationPointUIPosition()
        {
            // 目的地点のワールド座標を取得する
            Vector3 vPos = CRenderData.DestinationData.m_WorldPosition;

            // ミニマップ座標に変換する
            vPos = ToMinimapFromMap(vPos);

            // ミニマップ座標をセットする
            m_DestinationPointMove.transform.localPosition = vPos;
        }
        //*****************************************************************************
        //  func_UpdateTimeGaugeUI_
        //  
        //  概　要：時間ゲージ更新
        //*****************************************************************************
        private void UpdateTimeGaugeUI()
        {
            // The rate is a constant in this method. The arrow angle is rate * 360 - 360, so 0.33
            // gives 118.8 - 360 = -241.2 degrees about z, and the sprite is filled to 0.33.
            float limitTimeRate = 0.33f;
            float Raw = limitTimeRate * 360f - 360f;

            m_TimeGaugeSprite.fillAmount = limitTimeRate;
            m_LimitArrowTrans.rotation = Quaternion.Euler(0f, 0f, Raw);

        }
        /// <summary>
        /// カメラの絵を切り替える
        /// </summary>
        public void ChangeCameraGraphic(bool flg)
        {
            if (flg == true)
            {
                // True shows the camera01 icon and false shows camera02.
                m_CameraUI.GetComponent<UISprite>().spriteName = "ui_mapicon_camera01";
            }
            else
            {
                m_CameraUI.GetComponent<UISprite>().spriteName = "ui_mapicon_camera02";
            }
        }
        /// <summary>
        /// マップサイズの設定
        /// </summary>
        public void SetMapRadius(float radius)
        {
            // Only the ratio is recomputed here. Every marker takes the new scale on the next
            // Update.
            m_MapRadius = radius;

            // 座標変換値を設定する
            m_MapCollectionValue = m_MapRadius / m_MiniMapRadius;
        }
        /// <summary>
        /// ミニマップサイズの設定
        /// </summary>
        public void SetMinimapRadius(float radius)
        {
            // The radius must be nonzero, because the ratio is later used as a divisor.
            m_MiniMapRadius = radius;

            // 座標変換値を設定する
            m_MapCollectionValue = m_MapRadius / m_MiniMapRadius;
        }

        /// <summary>
        /// 目的地点のセット
        /// </summary>
        public void SetDestinationPoint(Vector3 destinationpoint)
        {
        }

        /// <summary>
        /// 目的地点のUI表示切替
        /// </summary>
        public void SetDestinationPointUIDisplay(bool flg)
        {
            if (flg == true)
            {
                m_DestinationPointUI.SetActive(true);
            }
            else
            {
                m_DestinationPointUI.SetActive(false);
            }
        }

        /// <summary>
        /// プレイヤーのエントリー
        /// </summary>
        public void PlayerEntry(GameObject player)
        {
            // From here on the player's transform is read every frame, and the marker shows at
            // once.
            m_Player = player;

            // プレイヤーUI表示
            m_PlayerUI.SetActive(true);
        }

        /// <summary>
        /// プレイヤーの離脱
        /// </summary>
        public void PlayerLeave()
        {
            // Clearing the reference makes UpdatePlayerUIPosition return early.
            m_Player = null;

            // プレイヤーUI非表示
            m_PlayerUI.SetActive(false);
        }

        //*****************************************************************************
        //  func_ToMinimapFromMap_
        //  
        //  概　要：マップ座標→ミニマップ座標に変換
        //  
        //  引　数：mapPosition　マップ座標
        //  
        //  戻り値：Vector3 ミニマップ座標
        //*****************************************************************************
        private Vector3 ToMinimapFromMap(Vector3 mapPosition)
        {
            Vector3 vPos;

            // World x stays x and world z becomes minimap y; world y is dropped. With ratio 2,
            // (40, 5, -20) becomes (20, -10, 0).
            vPos.x = mapPosition.x / m_MapCollectionValue;
            vPos.y = mapPosition.z / m_MapCollectionValue;
            vPos.z = 0f;

            return vPos;
        }
        //*****************************************************************************
    }
}
