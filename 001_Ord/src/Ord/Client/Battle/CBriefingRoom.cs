/*
 * Drives the pre-battle briefing screen: while waiting it lists up to 30 joined players and the
 * troop decks, then, once both team rosters arrive, switches to two 15-slot team lists. Awake
 * caches every label, sprite and button once; OnEnable resets them and the countdown each time the
 * screen shows. Update then polls the connection listener every frame to pick the layout, refill
 * names, advance the countdown and lock the camera while the gimmick explanation is dragged. Deck
 * buttons are keyed by their GameObject so click handlers can map the clicked button back to its
 * troop number.
 */
using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.Render;
using Ord.Client.Render.UI;
using Ord.Client.Render.UI.SharePanel;
using Ord.Common;
using Ord.Common.PlayerData;
using Ord.Client.PlayerData;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ord.Client.Battle
{
    public class CBriefingRoom : MonoBehaviour
    {
        /// <summary>
        /// UI handles for one player row; Init blanks the row so a vacated slot shows nothing.
        /// </summary>
        private class CPlayersData
        {
            public UILabel m_NameLabel;
            public UILabel m_GodLevelLabel;
            public CUIGodRankIcon m_cGodRankIcon;
            public CPlayersData() { }

            public void Init()
            {
                m_NameLabel.text = string.Empty;
                m_GodLevelLabel.text = string.Empty;
                m_NameLabel.color = Color.white;
                m_cGodRankIcon.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Set once both team rosters are known; from then on Update fills the team lists instead
        /// of the all-player list, until OnEnable clears it again.
        /// </summary>
        private bool m_isGameReadyMode = false;
        CPlayersData[] m_AllPlayerName;
        CPlayersData[] m_WestTeamData;
        CPlayersData[] m_EastTeamData;
        GameObject m_goAllName;
        UISprite m_AllNameBGSprite;
        GameObject m_goWestName;
        UISprite m_WestNameBGSprite;
        GameObject m_goEastName;
        UISprite m_EastNameBGSprite;
        UILabel m_cTime;               // 戦闘開始までの時間
        GameObject m_goMainMapName;     // マップ名
        GameObject m_goSubMapName;      // マップ最大勝利数
        /// <summary>
        /// Both start at 100 in OnEnable, which marks that no time has been received yet: the
        /// countdown only runs once the display time drops below 100.
        /// </summary>
        float m_fLeftRecvTime = 0.0f;   // 受信してきた残り時間
        float m_fLeftDispTime = 0.0f;   // 表示処理する残り時間

        CUIGimmickExplanation m_cUIGimmickExplanation;

        /// <summary>
        /// UI handles for one deck button; No is both the troop number sent to the server and the
        /// index into TroopData.
        /// </summary>
        private class lCDeckSelectData
        {
            public int No;
            public GameObject GameObj;
            public string TroopName;
            public UILabel TroopNameLabel;
            public UISprite SelectFrame;
            public UIButton InfoButton;

            public lCDeckSelectData() { }

            public void Init()
            {
                // Hides the button; SetDeckData shows it again only for a troop that exists.
                GameObj.SetActive(false);
                TroopName = string.Empty;
                SelectFrame.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Keyed by the button GameObject, which the click delegates pass back as their argument.
        /// </summary>
        Dictionary<GameObject, lCDeckSelectData> m_dicDeckSelect;
        GameObject m_goDeckSelectRoot;

        UIButton m_InfoViewSwitchButton;
        /// <summary>
        /// True while the deck list and all-player list are shown; flipped by the view switch
        /// button.
        /// </summary>
        bool m_bRenderInfo = true;

        /// <summary>
        /// Remembers that a drag locked the camera, so Update knows to release it afterwards.
        /// </summary>
        bool m_isGimmickExplainDrag = false;

        public void Awake()
        {
            Transform ShareObj = transform.FindChild("UI_Briefing");

            // 名前表示部分準備
            Transform Wk;

            // 全名
            Wk = ShareObj.FindChild("Names/AllName").transform;
            m_goAllName = Wk.gameObject;
            // Slots 0 to 29 map to children Name00 to Name29, since the D2 format pads i to two
            // digits.
            m_AllPlayerName = new CPlayersData[30];
            for (int i = 0; i < 30; i++)
            {
                m_AllPlayerName[i] = new CPlayersData();
                m_AllPlayerName[i].m_NameLabel = Wk.FindChild(string.Format("Name{0:D2}", i)).FindChild("Name").GetComponent<UILabel>();
                m_AllPlayerName[i].m_GodLevelLabel = Wk.FindChild(string.Format("Name{0:D2}", i)).FindChild("Level").GetComponent<UILabel>();
                m_AllPlayerName[i].m_cGodRankIcon = Wk.FindChild(string.Format("Name{0:D2}", i)).FindChild("UI_GodRankIcon").GetComponent<CUIGodRankIcon>();
            }
            // Base30 is the starting background; SetBattlePlayerBGSprite swaps it for the size
            // matching the party.
            m_AllNameBGSprite = m_goAllName.transform.FindChild("Base30").GetComponent<UISprite>();

            // 西陣営
            Wk = ShareObj.FindChild("Names/WestName").transform;
            m_goWestName = Wk.gameObject;
            m_WestTeamData = new CPlayersData[15];
            for (int i = 0; i < 15; i++)
            {
                m_WestTeamData[i] = new CPlayersData();
                m_WestTeamData[i].m_NameLabel = Wk.FindChild(string.Format("Name{0:D2}", i)).FindChild("Name").GetComponent<UILabel>();
                m_WestTeamData[i].m_GodLevelLabel = Wk.FindChild(string.Format("Name{0:D2}", i)).FindChild("Level").GetComponent<UILabel>();
                m_WestTeamData[i].m_cGodRankIcon = Wk.FindChild(string.Format("Name{0:D2}", i)).FindChild("UI_GodRankIcon").GetComponent<CUIGodRankIcon>();
            }
            m_WestNameBGSprite = m_goWestName.transform.FindChild("Base30").GetComponent<UISprite>();

            // 東陣営
            Wk = ShareObj.FindChild("Names/EastName").transform;
            m_goEastName = Wk.gameObject;
            m_EastTeamData = new CPlayersData[15];
            for (int i = 0; i < 15; i++)
            {
                m_EastTeamData[i] = new CPlayersData();
                m_EastTeamData[i].m_NameLabel = Wk.FindChild(string.Format("Name{0:D2}", i)).FindChild("Name").GetComponent<UILabel>();
                m_EastTeamData[i].m_GodLevelLabel = Wk.FindChild(string.Format("Name{0:D2}", i)).FindChild("Level").GetComponent<UILabel>();
                m_EastTeamData[i].m_cGodRankIcon = Wk.FindChild(string.Format("Name{0:D2}", i)).FindChild("UI_GodRankIcon").GetComponent<CUIGodRankIcon>();
            }
            m_EastNameBGSprite = m_goEastName.transform.FindChild("Base30").GetComponent<UISprite>();


            // カウントダウン準備
            m_cTime = ShareObj.FindChild("NextCount").GetComponent<UILabel>();

            // マップの勝利条件表示部分準備
            m_goMainMapName = ShareObj.FindChild("MapNameSprite/MapName").gameObject;
            m_goSubMapName = ShareObj.FindChild("MapNameSprite/SubMapName").gameObject;

            m_cUIGimmickExplanation = ShareObj.FindChild("GimmickExplanation").GetComponent<CUIGimmickExplanation>();

            // デッキ選択部分準備
            m_goDeckSelectRoot = ShareObj.FindChild("DeckSelect").gameObject;
            m_dicDeckSelect = new Dictionary<GameObject, lCDeckSelectData>();
            // One entry per child of Buttons, which are looked up as Button00, Button01 and so on,
            // so No equals the child index.
            for (int i = 0; i < ShareObj.FindChild("DeckSelect/Buttons").childCount; i++)
            {
                lCDeckSelectData WkDeckObj = new lCDeckSelectData();
                WkDeckObj.No = i;
                WkDeckObj.GameObj = ShareObj.FindChild("DeckSelect/Buttons").FindChild(string.Format("Button{0:D2}", i)).gameObject;
                WkDeckObj.TroopName = string.Empty;
                WkDeckObj.TroopNameLabel = WkDeckObj.GameObj.transform.FindChild("Name").GetComponent<UILabel>();
                WkDeckObj.SelectFrame = WkDeckObj.GameObj.transform.FindChild("SelectFrame").GetComponent<UISprite>();
                WkDeckObj.InfoButton = WkDeckObj.GameObj.transform.FindChild("InfoButton").GetComponent<UIButton>();

                // フレーム選択用のボタンはイベント作成
                EventDelegate DeckDlg = new EventDelegate(this, "OnClickDeckChange");
                // The delegate's first parameter is bound to this button's GameObject, so
                // OnClickDeckChange and OnClickDeckInfo receive their key into m_dicDeckSelect.
                var param = DeckDlg.parameters[0];
                param.obj = WkDeckObj.GameObj;
                EventDelegate.Add(WkDeckObj.GameObj.GetComponent<UIButton>().onClick, DeckDlg);

                // 編成表表示ボタンイベント作成
                DeckDlg = new EventDelegate(this, "OnClickDeckInfo");
                param = DeckDlg.parameters[0];
                param.obj = WkDeckObj.GameObj;
                EventDelegate.Add(WkDeckObj.InfoButton.onClick, DeckDlg);

                m_dicDeckSelect.Add(WkDeckObj.GameObj, WkDeckObj);
            }

            // 表示切り替えボタン
            m_InfoViewSwitchButton = ShareObj.FindChild("ViewSwitchButton").GetComponent<UIButton>();
            EventDelegate.Add(m_InfoViewSwitchButton.onClick, this.OnPushSwitchView);
        }

        public void OnEnable()
        {
            m_isGameReadyMode = false;
            m_cTime.text = string.Format("");
            // 100 is above the 99 clamp in SetLeftTimeCalc, so any positive received time replaces
            // it.
            m_fLeftRecvTime = 100f;
            m_fLeftDispTime = 100f;

            // 表示リセット
            foreach(var data in m_AllPlayerName)
            {
                data.Init();
            }
            foreach (var data in m_WestTeamData)
            {
                data.Init();
            }
            foreach (var data in m_EastTeamData)
            {
                data.Init();
            }
            foreach (var data in m_dicDeckSelect.Values)
            {
                data.Init();
            }
            // Runs after the deck entries are cleared, so only buttons for existing troops become
            // visible again.
            SetDeckData();

            m_goDeckSelectRoot.SetActive(true);

            // 説明情報表示フラグON
            SetRenderInfoView(true);

            // 切り替えボタン表示設定
            m_InfoViewSwitchButton.gameObject.SetActive(true);

            // 勝利マップ名書き換え
            SetVictoryConditionAndMapName();

            SetBattlePlayerBGSprite(CCLConnect.Listener.PartyMax);
        }

        public void OnDisable()
        {

        }

        public void Start()
        {

        }

        // Update is called once per frame
        public void Update()
        {
            // The layout is chosen before names are filled, so the lists written this frame are
            // the visible ones.
            UpdateStartBattleMode();

            if (m_isGameReadyMode)
            {
                SetBattlePlayerData(m_WestTeamData, CCLConnect.Listener.WestUserIDs);
                SetBattlePlayerData(m_EastTeamData, CCLConnect.Listener.EastUserIDs);
            }
            else
            {
                SetBattlePlayerData(m_AllPlayerName, CCLConnect.Listener.BriefingUserIDs);
            }

            SetLeftTimeCalc();

            // While the gimmick explanation is dragged the camera is locked. It is released only
            // after the drag ends and the troop unit display is closed; if that display is open,
            // the flag stays set and the release is retried next frame.
            if (m_cUIGimmickExplanation.IsDragging)
            {
                CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);

                m_isGimmickExplainDrag = true;
            }
            else if (m_isGimmickExplainDrag && !CTroopsUnitDisp.Instance.IsOpen)
            {
                CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);

                m_isGimmickExplainDrag = false;
            }
        }

        private void SetBattlePlayerData(CPlayersData[] data, string[] serverData)
        {
            // serverData entry i fills row i of data, so data needs at least as many rows as
            // serverData has entries. A null ID blanks its row, while an ID missing from
            // BattleMember leaves the row as it was.
            if (serverData != null)
            {
                for (int i = 0; i < serverData.Length; i++)
                {
                    string WkUserID;
                    if ((WkUserID = serverData[i]) != null)
                    {
                        PlayerDataBattleMember WkBtlData;
                        if (CCLConnect.Listener.BattleMember.TryGetValue(WkUserID, out WkBtlData))
                        {
                            data[i].m_NameLabel.text = WkBtlData.playerName;
                            data[i].m_GodLevelLabel.text = WkBtlData.num_godlevel.ToString();
                            data[i].m_cGodRankIcon.SetGodRankIcon(WkBtlData.num_godlevel);
                            data[i].m_cGodRankIcon.gameObject.SetActive(true);

                            // Name colour priority: the logged-in user first, then other players
                            // by CDef.IsPlayer, and every remaining ID gets the ghost colour.
                            if (CCLConnect.Listener.LoginUserID == WkUserID)
                            {
                                data[i].m_NameLabel.color = CRenderParam.Instance.PlayerNameColor;
                            }
                            else if (CDef.IsPlayer(WkUserID))
                            {
                                data[i].m_NameLabel.color = CRenderParam.Instance.UserNameColor;
                            }
                            else
                            {
                                data[i].m_NameLabel.color = CRenderParam.Instance.GhostNameColor;
                            }
                        }
                    }
                    else
                    {
                        data[i].Init();
                    }
                }
            }
        }

        private void UpdateStartBattleMode()
        {
            // 対戦情報からフラグ設定
            if (CCLConnect.Listener.WestUserIDs != null && CCLConnect.Listener.EastUserIDs != null && !m_isGameReadyMode)
            {
                m_isGameReadyMode = true;
                m_goAllName.SetActive(false);
                m_goWestName.SetActive(true);
                m_goEastName.SetActive(true);
                m_goDeckSelectRoot.SetActive(false);
                m_InfoViewSwitchButton.gameObject.SetActive(false);
                CTroopsUnitDisp.Instance.Display(false, true);
            }
            else if (!m_isGameReadyMode && m_bRenderInfo)
            {
                m_goAllName.SetActive(true);
                m_goWestName.SetActive(false);
                m_goEastName.SetActive(false);
                m_goDeckSelectRoot.SetActive(true);
            }
        }

        private void SetVictoryConditionAndMapName()
        {
            // Uses the scene merger's current map when one exists; otherwise it looks up the area
            // name and subtitle text by the map info's ids.
            if (CSceneMerger.Instance != null)
            {
                this.SetMapStringData(CSceneMerger.Instance.CurrentMapData.m_sMapName, CSceneMerger.Instance.CurrentMapData.m_SubTitle);
            }
            else
            {
                string text = TextManager.Instance.GetText(eTEXT.AREA_NAME, (int)CMapInfo.Instance.m_MapData.Name_map);
                string subMapName = TextManager.Instance.GetText(eTEXT.MAP_SUBTITLE, (int)CMapInfo.Instance.m_MapData.Subtitle_map);
                this.SetMapStringData(text, subMapName);
            }
        }

        // 残り時間表現処理
        private void SetLeftTimeCalc()
        {
            // 受信した残り時間を記憶
            float WkRecvTime = Mathf.Clamp(CCLConnect.Listener.TimeUntilStart * 0.33333f, 0.0f, 99.0f);
            // The scaled server value is clamped to 0..99 and taken only when positive and below
            // the last value taken. For example, TimeUntilStart 30 gives 9.9999, which replaces
            // 100; a later larger value is ignored and the display keeps counting down by frame
            // time instead.
            if (WkRecvTime > 0.0f && WkRecvTime < m_fLeftRecvTime)
            {
                m_fLeftRecvTime = WkRecvTime;
                m_fLeftDispTime = WkRecvTime;
            }
            // カウントダウン
            else if (m_fLeftDispTime < 100f)
            {
                m_fLeftDispTime -= Time.deltaTime;
            }

            // Ceiling rounds up and Max keeps the value from going negative: 9.9999 shows as 10,
            // and once the countdown passes zero it shows 0. Before any time arrives, the value
            // passed is 100.
            m_cTime.text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 188), Math.Max(Math.Ceiling(m_fLeftDispTime), 0.0));
        }

        // 勝利マップ名書き換え
        void SetMapStringData(string mapName, string subMapName)
        {
            SetMapName(mapName);
            SetSubMapName(subMapName);
        }

        void SetMapName(string mapName)
        {
            // The true argument includes inactive children, so every copy of the label gets the
            // name even while hidden.
            UILabel[] WkLabel = m_goMainMapName.GetComponentsInChildren<UILabel>(true);
            foreach (UILabel InWk in WkLabel)
            {
                InWk.text = mapName;
            }
        }

        void SetSubMapName(string subMapName)
        {
            UILabel[] WkLabel = m_goSubMapName.GetComponentsInChildren<UILabel>(true);
            foreach (UILabel InWk in WkLabel)
            {
                InWk.text = subMapName;
            }
        }

        /// <summary>
        /// 編成した部隊の選択切り替えを実行
        /// </summary>
        /// <param name="obj">選択した編成データ</param>
        public void OnClickDeckChange(GameObject obj)
        {
            // Only one selection frame is on at a time, and the chosen troop number is then sent
            // through the connection.
            foreach (lCDeckSelectData InDec in m_dicDeckSelect.Values)
            {
                InDec.SelectFrame.gameObject.SetActive(false);
            }
            m_dicDeckSelect[obj].SelectFrame.gameObject.SetActive(true);
            CCLConnect.Instance.ConnectSetTroopNo(m_dicDeckSelect[obj].No);
        }

        /// <summary>
        /// 選択した編成の編成表を表示
        /// </summary>
        /// <param name="obj">編成データ</param>
        public void OnClickDeckInfo(GameObject obj)
        {
            // The button's No indexes TroopData directly, so the button must belong to a troop
            // that SetDeckData showed.
            COneUnitData[] WkUnit = CCLConnect.Instance.TroopData[m_dicDeckSelect[obj].No].Units;
            CTroopsUnitDisp.Instance.SetUnitData(WkUnit, true);
        }

        /// <summary>
        /// 編成データ表示
        /// </summary>
        private void SetDeckData()
        {
            if (CCLConnect.Instance.TroopData != null)
            {
                // Expects a Button child for each troop index. The label text comes from
                // COMMON_WINDOW entry 8 + i, so troop 2 uses entry 10 on Button02.
                for (int i = 0; i < CCLConnect.Instance.TroopData.Length; i++)
                {
                    if (CCLConnect.Instance.TroopData[i] != null)
                    {
                        GameObject WkObj = this.gameObject.transform.FindChild("UI_Briefing/DeckSelect/Buttons").FindChild(string.Format("Button{0:D2}", i)).gameObject;
                        m_dicDeckSelect[WkObj].GameObj.SetActive(true);
                        m_dicDeckSelect[WkObj].TroopNameLabel.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 8 + i);
                        // Marks the troop the listener currently holds as selected.
                        if (CCLConnect.Listener.TroopNo == i)
                        {
                            m_dicDeckSelect[WkObj].SelectFrame.gameObject.SetActive(true);
                        }
                    }
                }
            }

        }

        public void OnPushSwitchView()
        {
            SetRenderInfoView();
        }

        /// <summary>
        /// 編成や作戦の説明ビューを表示・非表示にする
        /// </summary>
        /// <param name="render">trueなら表示、falseなら表示を切り替える</param>
        public void SetRenderInfoView(bool render = false)
        {
            // True always shows the deck select and all-player list, and false flips their current
            // state. Only these two objects change; the team lists are untouched.
            if (render)
            {
                m_bRenderInfo = true;
                m_goDeckSelectRoot.SetActive(m_bRenderInfo);
                m_goAllName.SetActive(m_bRenderInfo);
            }
            else
            {
                m_bRenderInfo = !m_bRenderInfo;
                m_goDeckSelectRoot.SetActive(m_bRenderInfo);
                m_goAllName.SetActive(m_bRenderInfo);
            }
        }

        private void SetBattlePlayerBGSprite(int length)
        {
            // The old sprites are hidden first, so only one background size stays active per list.
            m_AllNameBGSprite.gameObject.SetActive(false);
            m_WestNameBGSprite.gameObject.SetActive(false);
            m_EastNameBGSprite.gameObject.SetActive(false);
            // Picks the smallest background that fits the party: 16 gives Base20 and 10 gives
            // Base10. Above 30 no branch matches, and the previously chosen sprites are shown
            // again.
            if (length <= 10)
            {
                m_AllNameBGSprite = m_goAllName.transform.FindChild("Base10").GetComponent<UISprite>();
                m_WestNameBGSprite = m_goWestName.transform.FindChild("Base10").GetComponent<UISprite>();
                m_EastNameBGSprite = m_goEastName.transform.FindChild("Base10").GetComponent<UISprite>();
            }
            else if (length <= 20)
            {
                m_AllNameBGSprite = m_goAllName.transform.FindChild("Base20").GetComponent<UISprite>();
                m_WestNameBGSprite = m_goWestName.transform.FindChild("Base20").GetComponent<UISprite>();
                m_EastNameBGSprite = m_goEastName.transform.FindChild("Base20").GetComponent<UISprite>();
            }
            else if (length <= 30)
            {
                m_AllNameBGSprite = m_goAllName.transform.FindChild("Base30").GetComponent<UISprite>();
                m_WestNameBGSprite = m_goWestName.transform.FindChild("Base30").GetComponent<UISprite>();
                m_EastNameBGSprite = m_goEastName.transform.FindChild("Base30").GetComponent<UISprite>();
            }
            m_AllNameBGSprite.gameObject.SetActive(true);
            m_WestNameBGSprite.gameObject.SetActive(true);
            m_EastNameBGSprite.gameObject.SetActive(true);
        }
    }
}
