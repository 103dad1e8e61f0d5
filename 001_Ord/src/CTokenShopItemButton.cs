/*
 * Fills one token-shop entry from its master data and keeps its exchange button in step with the
 * player's event-token balance. SetInfo must run first: it caches the transform and data that the
 * other methods read, fills the icon, name and price, then calls CheckBuyState and wires the click
 * and long-press handlers. Both handlers forward the stored entry to the menu given to SetClass,
 * which is held in a static field shared by every button.
 */
using Ord;
using Ord.Client;
using Ord.Client.Battle;
using Ord.Client.Menu;
using Ord.Common;
using Ord.Client.Render.UI.SharePanel;
using System;
using UnityEngine;

public class CTokenShopItemButton : MonoBehaviour
{
    private static CBattleEventMenu s_cBattleEventMenu;
    private Transform m_Trans;
    private UITexture m_Texture = null;

    private MTokenShopMasterData m_mTokenShopData;

    public static void SetClass(CBattleEventMenu cBattleEventMenu)
    {
        s_cBattleEventMenu = cBattleEventMenu;
    }

    public void SetInfo(MTokenShopMasterData mTokenShopData)
    {
        m_Trans = this.gameObject.transform;
        m_mTokenShopData = mTokenShopData;

        m_Texture = m_Trans.FindChild("TokenItem/IconTexture").GetComponent<UITexture>();

        string itemName = string.Empty;

        // The icon is requested only when SetTokenShopItem returns true, while itemName, being an
        // out parameter, is always written and shown below.
        if (CBattleEventMenu.SetTokenShopItem(mTokenShopData, m_Trans, true, out itemName))
        {
            MItemMasterData itemData;
            MItemMaster.Instance.TryGetMasterData((int)mTokenShopData.T_shop_item_id, out itemData);
            // The returned asset is assigned at once, and GetTexture is passed as the callback,
            // which overwrites the texture with whatever object it later receives.
            m_Texture.mainTexture = (Texture)CAssetBundleManager.Instance.DownloadAndGetAsset(itemData.Matz_sprite_id, itemData.Matz_sprite_id, GetTexture, 100f, true);
        }

        m_Trans.FindChild("ItemLabel").GetComponent<UILabel>().text = itemName;

        // 値段表示
        m_Trans.FindChild("Token/Number1").GetComponent<UILabel>().text = string.Format("{0:#,0}", mTokenShopData.Token_price);

        // 購入状態制御
        CheckBuyState();

        // 交換通知
        m_Trans.FindChild("ExchangeButton/Label").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnClickExchangeItem"));

        // 長押しでアイテム情報を開く
        if (mTokenShopData.T_shop_item_category != 4)
        {
            // Category 4 entries get no long-press handler, so holding them opens no item info.
            m_Trans.FindChild("TokenItem").GetComponent<CNGUIButtonLongPressedChecker>().SetCallBack(OnClickItemInfo, true, 0f, false);
        }
    }

    /// <summary>
    /// アイテム情報を開く
    /// </summary>
    public void OnClickItemInfo()
    {
        s_cBattleEventMenu.TokenShopItemInfo(m_mTokenShopData);
    }

    /// <summary>
    /// 購入可能かどうか
    /// </summary>
    public void CheckBuyState()
    {
        // A balance equal to the price counts as affordable. When short, the shortage label shows,
        // the exchange label's collider is disabled so clicks do not register, and both the label
        // and the button sprite turn grey.
        if (CCLConnect.Listener.PlayerData.pt_event_token.Value >= m_mTokenShopData.Token_price)
        {
            m_Trans.FindChild("Token/ShortageLabel").gameObject.SetActive(false);
            m_Trans.FindChild("ExchangeButton/Label").GetComponent<UnityEngine.BoxCollider>().enabled = true;
            m_Trans.FindChild("ExchangeButton/Label").GetComponent<UILabel>().color = Color.white;
            m_Trans.FindChild("ExchangeButton").GetComponent<UISprite>().color = Color.white;
        }
        else
        {
            m_Trans.FindChild("Token/ShortageLabel").gameObject.SetActive(true);
            m_Trans.FindChild("ExchangeButton/Label").GetComponent<UnityEngine.BoxCollider>().enabled = false;
            m_Trans.FindChild("ExchangeButton/Label").GetComponent<UILabel>().color = Color.gray;
            m_Trans.FindChild("ExchangeButton").GetComponent<UISprite>().color = Color.gray;
        }
    }

    /// <summary>
    /// 交換実行
    /// </summary>
    public void OnClickExchangeItem()
    {
        s_cBattleEventMenu.ExchangeTokenShopItem(m_mTokenShopData);
    }

    /// <summary>
    /// アイテムセット
    /// </summary>
    /// <param name="obj">アイテム</param>
    public void GetTexture(UnityEngine.Object obj)
    {
        // Guards against the callback arriving before SetInfo has found the icon texture.
        if (m_Texture != null)
        {
            m_Texture.mainTexture = (Texture)obj;
        }
    }
}
