/*
 * Runs a battle-event menu that enables an event button when a qualifying event is open, and a
 * token shop where event tokens are exchanged for items. Initialize caches child objects found by
 * fixed paths and wires the confirm buttons, so it must run before the other methods, which all
 * use those cached fields. InitTokenShop builds the list by cloning a hidden template row for each
 * shown master entry. ExchangeTokenShopItem and TokenShopItemInfo both fill one shared detail
 * panel through SetTokenShopItem. ExchangeTokenShopItem also records the chosen shop ID, which
 * OnClickExchangeYes later sends to the server from a coroutine that waits for the connection to
 * finish.
 */
using UnityEngine;
using System.Collections.Generic;

using Ord;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client;
using Ord.Client.Sound;
using Ord.Client.Menu;
using Ord.Client.PlayerData;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render.UI.SystemPanel;

namespace Ord.Client.Menu
{
    public class CBattleEventMenu : MonoBehaviour
    {
        #region メンバ変数

        // 旧イベント選択ボタン
        private GameObject m_oEventMenuEventButton = null;

        // トークンショップ
        private GameObject m_oTokenShop = null;
        /// <summary>
        /// Detail/confirm panel shared by both detail methods; InitTokenShop checks whether it is
        /// active to decide between closing it and rebuilding the list.
        /// </summary>
        private GameObject m_oTokenShopItemDetail = null;
        private UILabel m_lTokenNum = null;
        /// <summary>
        /// Hidden template row that every list entry is cloned from; it stays inactive itself and
        /// is never destroyed.
        /// </summary>
        private GameObject m_oTokenShopItemTemp = null;
        /// <summary>
        /// Clones currently in the list; all are destroyed and the list is emptied on each full
        /// rebuild in InitTokenShop.
        /// </summary>
        private List<GameObject> m_listTokenShopItem = null;
        private GameObject m_oExchangeButtons = null;
        /// <summary>
        /// Written by ExchangeTokenShopItem and read by CoExchangeTokenShop; it stays 0 until an
        /// item is chosen for exchange.
        /// </summary>
        private int m_iExchangeTokenShopID = 0;
        #endregion

        #region 初期化

        /// <summary>
        /// Runs every frame while this component is enabled, so the hometown BGM call is repeated
        /// each frame unless an error is being displayed.
        /// </summary>
        void Update()
        {
            // エラー表示も無い事が条件
            if (!CCLConnect.Instance.IsErrorDisplay()) 
            {
                CHomeTown.HometownBGMOn();
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // メニューを非表示
            Transform oThisTransform = this.transform;
            // The menu starts hidden; the lookups below only cache references and do not show it.
            oThisTransform.gameObject.SetActive(false);

            // 旧イベント選択ボタン
            m_oEventMenuEventButton = oThisTransform.FindChild("Event").gameObject;

            // トークンショップ
            m_oTokenShop = oThisTransform.FindChild("TokenExchangeItem").gameObject;
            m_oTokenShopItemDetail = oThisTransform.FindChild("TokenExchangeItem/ItemDetail").gameObject;
            // Both the detail panel and the shop list start hidden; InitTokenShop and the detail
            // methods turn them on later.
            m_oTokenShopItemDetail.SetActive(false);
            m_oTokenShop.SetActive(false);

            // トークンの所持数表示
            m_lTokenNum = oThisTransform.FindChild("Token/Number1").GetComponent<UILabel>();

            m_oTokenShopItemTemp = oThisTransform.FindChild("TokenExchangeItem/Gasha_Lineup/ScrollView/Items/Item00").gameObject;
            // The template is deactivated so it does not show as a row; clones made from it start
            // inactive and are activated in coDispTokenShop.
            m_oTokenShopItemTemp.SetActive(false);

            m_listTokenShopItem = new List<GameObject>();

            m_oExchangeButtons = m_oTokenShopItemDetail.transform.FindChild("ScrollView/Buttons").gameObject;

            // アイテム交換確認のキャンセル時イベント
            UIButton oConfirmButton = m_oExchangeButtons.transform.FindChild("Select_No").GetComponent<UIButton>();
            // Clearing before adding keeps a repeated Initialize from stacking duplicate handlers
            // on the same button.
            oConfirmButton.onClick.Clear();
            oConfirmButton.onClick.Add(new EventDelegate(this, "OnClickExchangeNo"));

            // アイテム交換確認の交換時イベント
            oConfirmButton = m_oExchangeButtons.transform.FindChild("Select_Yes").GetComponent<UIButton>();
            oConfirmButton.onClick.Clear();
            oConfirmButton.onClick.Add(new EventDelegate(this, "OnClickExchangeYes"));

            // アイテム詳細のキャンセルイベント
            oConfirmButton = m_oTokenShopItemDetail.transform.FindChild("ScrollView/BlackPlate").GetComponent<UIButton>();
            oConfirmButton.onClick.Clear();
            // Tapping the dark backdrop behind the detail panel behaves exactly like pressing No.
            oConfirmButton.onClick.Add(new EventDelegate(this, "OnClickExchangeNo"));
            // All state colours are set to the default colour so the backdrop never tints on
            // hover, press or disable.
            oConfirmButton.hover = oConfirmButton.disabledColor = oConfirmButton.pressed = oConfirmButton.defaultColor;

            // トークンイベントアイテムのボタン設定
            CTokenShopItemButton.SetClass(this);
        }

        /// <summary>
        /// コインを消費して購入選択を行った際に発生するイベント
        /// </summary>
        public void OnClickExchangeYes()
        {
            // The exchange runs as a coroutine so frames keep running while the request is in
            // flight; the sound plays right away, before any reply.
            StartCoroutine(this.CoExchangeTokenShop());

            // Yesの効果音
            CSoundMan.Play("SE_c_0002");
        }

        /// <summary>
        /// トークンショップ コツコツ コインを消費する購入側のコネクト
        /// </summary>
        private System.Collections.IEnumerator CoExchangeTokenShop()
        {
            // The loading logo and screen cover are on while the request runs; both are turned off
            // after the wait whether or not it succeeded.
            CUILoadingLogo.Instance.SetLoadingLogo(true);
            CUIScreenCoverCollider.Instance.Enable = true;

            // ショップチケット交換
            CCLConnect.Instance.ConnectTokenShop(m_iExchangeTokenShopID);

            // Polls once per frame until IsOnline turns false; if it never does, the coroutine
            // never finishes and the cover stays on.
            while (CCLConnect.Instance.IsOnline)
            {
                yield return 0;
            }

            CUILoadingLogo.Instance.SetLoadingLogo(false);
            CUIScreenCoverCollider.Instance.Enable = false;
            // On success the token label is refreshed from the listener's player data and a
            // completion dialog opens; on error the header is re-shown instead.
            if (!CCLConnect.Instance.IsErrorDisplay()) 
            {
                // トークンの残高更新
                this.SetEventToken();

                // 選択したアイテムを交換しました
                CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 494), OnClickExchangeComplete, string.Empty);
            }
            else 
            {
                CMenuMan.Header.RootObj.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 購入完了
        /// </summary>
        public void OnClickExchangeComplete(bool bOk)
        {
            // Yesの効果音
            CSoundMan.Play("SE_c_0002");

            // トークンショップのメニューに戻る
            CMenuMan.Instance.CurrentSect.OnClickJumpSect("CSect_BattleMode_TokenShop");
            // Both the OK of the completion dialog and No return to the token shop section,
            // differing only in sound.
            return;
        }

        /// <summary>
        /// アイテムの交換キャンセル
        /// </summary>
        public void OnClickExchangeNo()
        {
            // Noの効果音
            CSoundMan.Play("SE_c_0003");

            // トークンショップのメニューに戻る
            CMenuMan.Instance.CurrentSect.OnClickJumpSect("CSect_BattleMode_TokenShop");
            return;
        }

        /// <summary>
        /// 期間限定バトルイベント表示制御
        /// </summary>
        public void CheckEventMode()
        {
            // The list object is wrapped once; each check below calls GetEventData again for the
            // same ID.
            CEventBattleData oEventBattleData = new CEventBattleData(CCLConnect.Listener.EventBattleOpenList);

            bool bActiveNoLimitEvent = false;
            // 開催中のイベントが有る場合はイベントボタンを有効にする
            if (CCLConnect.Listener.EventBattleOpenList.cnt_event > 1)
            {
                foreach (int eventID in oEventBattleData.EventIDs)
                {
                    // An entry with ID 1 never counts; only entries with addTargetEvent of 0 are
                    // then checked for IsOpen.
                    if (oEventBattleData.GetEventData(eventID).ID == 1)
                    {
                        continue;
                    }
                    // 設定されているかつ
                    else if (oEventBattleData.GetEventData(eventID).addTargetEvent == 0)
                    {
                        if (oEventBattleData.GetEventData(eventID).IsOpen)
                        {
                            // 開催中
                            bActiveNoLimitEvent = true;
                            // The first open qualifying event is enough, so the search stops
                            // there.
                            break;
                        }
                    }
                }
            }

            // The Preparation overlay and the button's enabled state are always set opposite each
            // other.
            if (bActiveNoLimitEvent)
            {
                m_oEventMenuEventButton.transform.FindChild("Preparation").gameObject.SetActive(false);
                m_oEventMenuEventButton.GetComponent<UIButton>().enabled = true;
            }
            else
            {
                m_oEventMenuEventButton.transform.FindChild("Preparation").gameObject.SetActive(true);
                m_oEventMenuEventButton.GetComponent<UIButton>().enabled = false;
            }
        }
        #endregion

        /// <summary>
        /// イベント初期化
        /// </summary>
        public void InitEventSelect()
        {
            // トークンの枚数
            this.SetEventToken();

            // トークンショップ初期化
            m_oTokenShop.transform.FindChild("Gasha_Lineup/ScrollBar").GetComponent<UIScrollBar>().value = 0;
            // The scrollbar is reset to 0 and the view is updated so the list opens at its start
            // on the next visit.
            m_oTokenShop.transform.FindChild("Gasha_Lineup/ScrollView").GetComponent<UIScrollView>().UpdatePosition();
            m_oTokenShop.SetActive(false);
            m_oTokenShopItemDetail.SetActive(false);
        }

        /// <summary>
        /// トークン枚数設定
        /// </summary>
        public void SetEventToken()
        {
            // Shows pt_event_token as read from the listener's player data at the time of the
            // call, with no formatting.
            m_lTokenNum.text = CCLConnect.Listener.PlayerData.pt_event_token.ToString();
        }

        /// <summary>
        /// トークンショップ項目設定
        /// </summary>
        public void InitTokenShop()
        {
            // 交換確認中は一覧を表示しない
            if (m_oTokenShopItemDetail.activeInHierarchy)
            {
                m_oTokenShopItemDetail.SetActive(false);
                foreach (GameObject oChild in m_listTokenShopItem)
                {
                    oChild.GetComponent<CTokenShopItemButton>().CheckBuyState();
                }
                return;
            }

            // 既存の表示項目を破棄する
            for (int i = 0; i < m_listTokenShopItem.Count; i++)
            {
                // Old clones are destroyed and their slots nulled before the list is cleared, so
                // no stale row is reused.
                GameObject.Destroy(m_listTokenShopItem[i]);
                m_listTokenShopItem[i] = null;
            }
            m_listTokenShopItem.Clear();

            // 交換リストを初期化する
            m_oTokenShop.SetActive(true);

            // Only y is set per row; x and z stay 0 for every entry.
            Vector3 sortPos = Vector3.zero;
            // マスタを元にトークンショップの交換内容を一覧する
            foreach (int iTokenShopID in MTokenShopMaster.Instance.GetIDs())
            {
                MTokenShopMasterData mTokenShopData;
                // The TryGetMasterData result is not checked; the data is used whether or not the
                // lookup succeeded.
                MTokenShopMaster.Instance.TryGetMasterData(iTokenShopID, out mTokenShopData);

                // Entries whose T_shop_show_item is 0 get no row at all.
                if (mTokenShopData.T_shop_show_item == 0)
                {
                    continue;
                }

                // The clone copies the template's inactive state, so it stays hidden until
                // coDispTokenShop.
                GameObject oTokenShopListItem = GameObject.Instantiate(m_oTokenShopItemTemp) as GameObject;

                oTokenShopListItem.GetComponent<CTokenShopItemButton>().SetInfo(mTokenShopData);
                // 表示座標を決める
                Transform oChild = oTokenShopListItem.transform;
                // Reparenting to the template's parent puts every clone under the same grid as the
                // template.
                oChild.parent       = m_oTokenShopItemTemp.transform.parent;      // 表示先 

                oChild.localScale = Vector3.one;            // サイズを変形させない

                // 交換リストの表示順を設定する
                sortPos.y = (mTokenShopData.T_shop_sort * 100) - mTokenShopData.ID;
                oChild.localPosition = sortPos;
                m_listTokenShopItem.Add(oTokenShopListItem);
            }

            // 表示が確定するまで待つ
            StartCoroutine(this.coDispTokenShop());
        }

        /// <summary>
        /// トークンショップ項目の表示制御コルーチン
        /// </summary>
        private System.Collections.IEnumerator coDispTokenShop()
        {
            // Waits for one fixed-update step before any clone is activated.
            yield return new WaitForFixedUpdate();

            foreach (GameObject obj in m_listTokenShopItem)
            {
                obj.SetActive(true);
            }

            // hideInactive is set before the grid is enabled so inactive children, such as the
            // template, are left out of the layout of the now active rows.
            m_oTokenShop.transform.FindChild("Gasha_Lineup/ScrollView/Items").GetComponent<UIGrid>().hideInactive = true;
            m_oTokenShop.transform.FindChild("Gasha_Lineup/ScrollView/Items").GetComponent<UIGrid>().enabled = true;

        }

        /// <summary>
        /// エクスチェンジアイテム決定確認
        /// </summary>
        public void ExchangeTokenShopItem(MTokenShopMasterData mTokenShopData)
        {
            Transform oParent = m_oTokenShopItemDetail.transform;

            string strName = string.Empty;
            // トークンショップのアイテムをセットする
            if (SetTokenShopItem(mTokenShopData, oParent.FindChild("ScrollView"), true, out strName))
            {
                // テクスチャを差し替える
                UITexture oTeture = oParent.FindChild("ScrollView/TokenItem/IconTexture").GetComponent<UITexture>();
                
                // 取得したテクスチャを表示する
                MItemMasterData mItemData;
                // Looks up the item master row to get the sprite ID used as the asset bundle and
                // asset name below.
                MItemMaster.Instance.TryGetMasterData((int)mTokenShopData.T_shop_item_id, out mItemData);

                // Whatever DownloadAndGetAsset returns is assigned now; GetTokenShopTexture is
                // passed as the callback and writes into the same IconTexture.
                oTeture.mainTexture = (Texture)CAssetBundleManager.Instance.DownloadAndGetAsset(mItemData.Matz_sprite_id, mItemData.Matz_sprite_id, GetTokenShopTexture, 100f, true);
            }

            // 交換アイテムの詳細を表示項目をセット
            m_oTokenShopItemDetail.SetActive(true);

            // 交換アイテムの名前を表示する
            oParent.FindChild("ScrollView/Window/ItemLabel").gameObject.SetActive(true);
            oParent.FindChild("ScrollView/Window/ItemLabel").GetComponent<UILabel>().text = strName;

            // 必要トークン数を表示する
            oParent.FindChild("ScrollView/Window/Label").GetComponent<UILabel>().text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 493), mTokenShopData.Token_price);

            // 交換可能の場合は交換ボタンを差し込む
            m_oExchangeButtons.SetActive(true);

            // 交換を行うアイテムのトークンショップIDを登録
            m_iExchangeTokenShopID = mTokenShopData.ID;

            // 交換確定待機画面
            CMenuMan.Instance.CurrentSect.OnClickJumpSect("CSect_BattleMode_TokenShopDetails");

            // SE再生
            CSoundMan.Play("SE_c_0002");

        }

        /// <summary>
        /// トークンショップ交換不足の場合の詳細情報
        /// </summary>
        public void TokenShopItemInfo(MTokenShopMasterData mTokenShopData)
        {
            // Fills the same panel as ExchangeTokenShopItem but without the quantity suffix, with
            // the ItemLabel hidden, with a description in Label and with the exchange buttons
            // hidden, so no exchange can start from here.
            Transform oParent = m_oTokenShopItemDetail.transform;

            string strName = string.Empty;

            // トークンショップのアイテムをセットする
            if (SetTokenShopItem(mTokenShopData, oParent.FindChild("ScrollView"), false, out strName) )
            {
                // テクスチャを差し替える
                UITexture oTeture = oParent.FindChild("ScrollView/TokenItem/IconTexture").GetComponent<UITexture>();

                // 取得したテクスチャを表示する
                MItemMasterData mItemData;
                MItemMaster.Instance.TryGetMasterData((int)mTokenShopData.T_shop_item_id, out mItemData);

                oTeture.mainTexture = (Texture)CAssetBundleManager.Instance.DownloadAndGetAsset(mItemData.Matz_sprite_id, mItemData.Matz_sprite_id, GetTokenShopTexture, 100f, true);
            }


            // 交換アイテムの詳細を表示項目をセット
            m_oTokenShopItemDetail.SetActive(true);
            // アイテムの冒頭の一言を非表示に設定
            oParent.FindChild("ScrollView/Window/ItemLabel").gameObject.SetActive(false);

            // 交換アイテムの名前
            string strMessage = strName + "\r\n";

            // Only item and ARC_BELLY entries get a second line; any other category shows just the
            // name followed by a line break.
            switch ((eREWARD_CATEGORY)mTokenShopData.T_shop_item_category)
            {
                case eREWARD_CATEGORY.USEABLE_ITEM:
                    MItemMasterData mItemData;
                    MItemMaster.Instance.TryGetMasterData((int)mTokenShopData.T_shop_item_id, out mItemData);

                    strMessage += TextManager.Instance.GetText(eTEXT.ITEM_INFO, (int)mItemData.Item_info);
                    break;
                case eREWARD_CATEGORY.ARC_BELLY:
                    strMessage += TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 447);
                    break;
            }

            oParent.FindChild("ScrollView/Window/Label").GetComponent<UILabel>().text = strMessage;

            // 交換出来ないのでボタンは非表示
            m_oExchangeButtons.SetActive(false);

            CMenuMan.Instance.CurrentSect.OnClickJumpSect("CSect_BattleMode_TokenShopDetails");

            // SE再生
            CSoundMan.Play("SE_c_0002");
        }

        /// <summary>
        /// トークンショップアイテムの詳細にアイテムのテクスチャを登録する
        /// </summary>
        public void GetTokenShopTexture(Object obj)
        {
            // Looks the texture component up on each call rather than using a cached reference.
            Transform oParent = m_oTokenShopItemDetail.transform;
            UITexture oTeture = oParent.FindChild("ScrollView/TokenItem/IconTexture").GetComponent<UITexture>();
            oTeture.mainTexture = (Texture)obj;
        }

        /// <summary>
        /// 交換アイテムの詳細を更新する
        /// </summary>
        public static bool SetTokenShopItem(MTokenShopMasterData mTokenShopData, Transform parent, bool bAddItemNum, out string sItemName)
        {
            // テクスチャー更新用フラグ
            bool bNeedTextureUpdate = false;

            // 一旦すべてのアイコンを非表示に設定する
            parent.FindChild("TokenItem/UI_DeckEdit_Attack_Unit").gameObject.SetActive(false);
            parent.FindChild("TokenItem/UI_DeckEdit_Range_Unit").gameObject.SetActive(false);
            parent.FindChild("TokenItem/UI_DeckEdit_Support_Unit").gameObject.SetActive(false);
            parent.FindChild("TokenItem/IconAtlas").gameObject.SetActive(false);
            parent.FindChild("TokenItem/IconTexture").gameObject.SetActive(false);

            switch ((eREWARD_CATEGORY)mTokenShopData.T_shop_item_category)
            {
                // The unit type comes from the unit master row referenced by the unit list's
                // Id_from_unit_status; a type outside the three cases leaves every icon hidden.
                case eREWARD_CATEGORY.CARD:     // ユニット
                    sItemName = TextManager.Instance.GetText(eTEXT.UNIT_NAME, (int)mTokenShopData.T_shop_item_id);

                    MUnitListMasterData mUnitListData;                  // ユニットリスト
                    MUnitListMaster.Instance.TryGetMasterData((int)mTokenShopData.T_shop_item_id, out mUnitListData);

                    MUnitMasterData mUnitData;                          // ユニット
                    MUnitMaster.Instance.TryGetMasterData(mUnitListData.Id_from_unit_status, out mUnitData);

                    switch ((eUNIT_TYPE)mUnitData.Type)
                    {
                        case eUNIT_TYPE.ATTACKER:   // アタッカー
                            parent.FindChild("TokenItem/UI_DeckEdit_Attack_Unit").gameObject.SetActive(true);
                            parent.FindChild("TokenItem/UI_DeckEdit_Attack_Unit").GetComponent<CUIUnitDisp>().SetUnitInfo(mTokenShopData.T_shop_item_id, CUIUnitDetails.eDETAILSTYPE.TOKEN_SHOP);
                            break;
                        case eUNIT_TYPE.RANGE:   // レンジャー
                            parent.FindChild("TokenItem/UI_DeckEdit_Range_Unit").gameObject.SetActive(true);
                            parent.FindChild("TokenItem/UI_DeckEdit_Range_Unit").GetComponent<CUIUnitDisp>().SetUnitInfo(mTokenShopData.T_shop_item_id, CUIUnitDetails.eDETAILSTYPE.TOKEN_SHOP);
                            break;
                        case eUNIT_TYPE.SUPPORT:   // サポーター
                            parent.FindChild("TokenItem/UI_DeckEdit_Support_Unit").gameObject.SetActive(true);
                            parent.FindChild("TokenItem/UI_DeckEdit_Support_Unit").GetComponent<CUIUnitDisp>().SetUnitInfo(mTokenShopData.T_shop_item_id, CUIUnitDetails.eDETAILSTYPE.TOKEN_SHOP);
                            break;
                    }
                    break;

                // This category and ARC_BELLY use a fixed sprite name in the shared atlas icon.
                case eREWARD_CATEGORY.GOD_POWER:       // ゴールドポイント
                    sItemName = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 282);  // "GP";
                    parent.FindChild("TokenItem/IconAtlas").gameObject.SetActive(true);
                    parent.FindChild("TokenItem/IconAtlas").GetComponent<UISprite>().spriteName = "Status_GP";
                    break;
                case eREWARD_CATEGORY.USEABLE_ITEM:     // アイテム
                    MItemMasterData mItemData;
                    MItemMaster.Instance.TryGetMasterData((int)mTokenShopData.T_shop_item_id, out mItemData);
                    sItemName = TextManager.Instance.GetText(eTEXT.ITEM_NAME, (int)mTokenShopData.T_shop_item_id);
                    // The item ID is switched on as an eITEM value: the three listed IDs use the
                    // atlas sprite named by Matz_sprite_id, and every other ID uses the texture
                    // icon and sets the update flag.
                    switch ((eITEM)mTokenShopData.T_shop_item_id)
                    {
                        case eITEM.GETA_SHIRUSHI://はろ☆わたし消費アイテム
                        case eITEM.EVENT_TICKET:
                        case eITEM.COUNT:
                            parent.FindChild("TokenItem/IconAtlas").gameObject.SetActive(true);
                            parent.FindChild("TokenItem/IconAtlas").GetComponent<UISprite>().spriteName = mItemData.Matz_sprite_id;
                            break;
                        default:    // 宝箱系
                            parent.FindChild("TokenItem/IconTexture").gameObject.SetActive(true);
                            bNeedTextureUpdate = true;
                            break;
                    }
                    break;
                case eREWARD_CATEGORY.ARC_BELLY:    // オオバナ
                    sItemName = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 325);        // "オオバナである"
                    parent.FindChild("TokenItem/IconAtlas").gameObject.SetActive(true);
                    parent.FindChild("TokenItem/IconAtlas").GetComponent<UISprite>().spriteName = "ArcBerry";
                    break;

                // An unknown category gets a name built from its category number, shows no icon
                // and returns false.
                default:
                    sItemName = "UnknownCategory = " + mTokenShopData.T_shop_item_category;
                    break;
            }

            // With bAddItemNum set, a name "Potion" with T_shop_num_of_item 3 becomes "Potion ×3".
            if(bAddItemNum) 
            {
                sItemName += " ×" + mTokenShopData.T_shop_num_of_item.ToString();
            }
            // true means the caller has to fetch and assign the IconTexture itself.
            return bNeedTextureUpdate;
        }
    }
}
