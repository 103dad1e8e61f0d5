/*
 * A purchase dialog offering four energy bottles. Instance finds the panel and runs Initialize
 * once, binding label references and click handlers. Open stores a callback and item counts.
 * CoOpen then refreshes the store box, chooses from purchase history whether slot 0 shows the
 * once-a-day discount, fetches the product list, and fills each slot from MEnergyBottleMaster. A
 * click asks for confirmation and buys through PurchaseItem. Success reloads items, shows what was
 * gained and ends with callback(true); the cancel button and each failure path close with
 * callback(false).
 */
using Ord.Client.Common;
using Ord.Client.PlayerData;
using Ord.Client.Render.UI.ShareParts;
using Ord.Client.Render.UI.SystemPanel;
using Ord.Client.Sound;
using Ord.Common;
using System;
using System.Collections;
using UnityEngine;

namespace Ord.Client.Render.UI.MenuParts
{
    public class CBuyOptionEnergyBottle : MonoBehaviour
    {
        /// <summary>
        /// Holds the labels of one bottle slot plus the offer it currently shows. SetMember must
        /// run before SetData, because SetData writes to those labels.
        /// </summary>
        public class cBottleInfo
        {
            UILabel m_lPrice;
            UILabel m_lAmount;
            UILabel m_lGreat;
            GameObject m_oCanpaign;
            UILabel m_lOrgPrice;
            UILabel m_lCanpaignPrice;

            public UIButton m_bt;
            public string m_name;
            public int m_productID;
            public int m_iPrice;
            public int m_iBottleNameID;

            /// <summary>
            /// Campaign labels are looked up only when bCampaign is true, so SetData's campaign
            /// branch may only be used on slots set up that way.
            /// </summary>
            public void SetMember(Transform parent, bool bCampaign = false)
            {
                m_lPrice = parent.FindChild("GPIcon/Cost").GetComponent< UILabel >();
                m_lAmount = parent.FindChild("EnergyIcon/Cost").GetComponent<UILabel>();
                m_lGreat = parent.FindChild("Confirm_GreatEnergy/Label").GetComponent<UILabel>();
                m_bt = parent.FindChild("Frame").GetComponent<UIButton>();

                if ( bCampaign == true )
                {
                    m_oCanpaign = parent.FindChild("CanpaignPrice").gameObject;
                    m_lOrgPrice = parent.FindChild("CanpaignPrice/Label_OrgPrice").GetComponent< UILabel >();
                    m_lCanpaignPrice = parent.FindChild("CanpaignPrice/Label_CanpaignPrice").GetComponent<UILabel>();
                }
            }

            /// <summary>
            /// m_iPrice is the amount the confirmation shows. With campaign on and price 120,
            /// discount 100: both labels show 120 and 100, and m_iPrice becomes 100. A discount of
            /// 0 hides the campaign labels. With campaign off, the campaign object is left as it
            /// was.
            /// </summary>
            public void SetData(string name, int productID, int price, int great, int amount, int bottleName, bool bCampaingn = false, int discountPrice = 0)
            {
                m_iBottleNameID = bottleName;
                m_name = name;
                m_productID = productID;
                m_iPrice = price;
                m_lPrice.text = price.ToString();

                // Text 533 is a format string whose {0} receives the great amount.
                m_lGreat.text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 533), great.ToString());
                m_lAmount.text = amount.ToString();

                if( bCampaingn == true )
                {
                    if ( discountPrice != 0)
                    {
                        m_oCanpaign.SetActive( true );
                        m_lOrgPrice.text = price.ToString();
                        m_lCanpaignPrice.text = discountPrice.ToString();
                        m_iPrice = discountPrice;
                    }
                    else
                    {
                        m_oCanpaign.SetActive( false );
                    }
                }
            }
        }

        private static CBuyOptionEnergyBottle s_instance;

        public static CBuyOptionEnergyBottle Instance
        {
            get
            {
                if (s_instance == null)
                {
                    // The panel is looked up through CMenuMan on first access, and Initialize runs
                    // only then. Fields stay unset if the component is used before anyone reads
                    // Instance.
                    s_instance = Ord.Client.Menu.CMenuMan.Instance.GetGUIParts("SharePartsPanel/BuyEnergyBottle").GetComponent<CBuyOptionEnergyBottle>();
                    s_instance.Initialize();
                }
                return s_instance;
            }
        }

        Transform m_tUIRoot;

        cBottleInfo[] m_aryBottleInfo;

        System.Action< bool > m_Callback;

        int m_ClickButtonNo;

        CItemData m_cItemData;

        int m_iPurcahseBottleNameNo;

        void Initialize()
        {
            m_tUIRoot = transform.FindChild("UI_BuyEnergyBottle");
            m_tUIRoot.gameObject.SetActive(false);

            m_cItemData = new CItemData();

            // There are four fixed slots, and OnClickEnergyBottle0 to 3 index into them.
            m_aryBottleInfo = new cBottleInfo[4];

            for ( int i = 0; i < 4; i++)
            {
                m_aryBottleInfo[i] = new cBottleInfo();

                if ( i == 0 )
                {
                    // Only slot 0 gets campaign labels, matching CoOpen, which passes campaign
                    // true only for slot 0.
                    m_aryBottleInfo[i].SetMember( m_tUIRoot.FindChild("Frame/EnergyBottle" + i.ToString()), true);
                }
                else
                {
                    m_aryBottleInfo[i].SetMember( m_tUIRoot.FindChild("Frame/EnergyBottle" + i.ToString()) );
                }
            }

            EventDelegate.Set(m_tUIRoot.FindChild("Frame/CancelButton").GetComponent<UIButton>().onClick, OnClickCancelButton);
            EventDelegate.Set(m_aryBottleInfo[0].m_bt.onClick, OnClickEnergyBottle0);
            EventDelegate.Set(m_aryBottleInfo[1].m_bt.onClick, OnClickEnergyBottle1);
            EventDelegate.Set(m_aryBottleInfo[2].m_bt.onClick, OnClickEnergyBottle2);
            EventDelegate.Set(m_aryBottleInfo[3].m_bt.onClick, OnClickEnergyBottle3);
        }

        public void Open(Action<bool> callback = null, int[] Setmaterial = null)
        {
            // Opening while already active is ignored, so the earlier callback stays in place.
            if (gameObject.activeInHierarchy)
            {
                return;
            }

            m_Callback = callback;
            gameObject.SetActive(true);

            // Item counts are taken from the listener. If given, Setmaterial overrides the normal,
            // high and god bottle counts in that order and needs at least three entries.
            m_cItemData.SetPacket(Ord.Client.Menu.CCLConnect.Listener.ItemData);

            if ( Setmaterial != null )
            {
                m_cItemData.SetItemNumber(Ord.Common.Enum.eITEM.NORMAL_ENERGY_BOTTLE, Setmaterial[0]);
                m_cItemData.SetItemNumber(Ord.Common.Enum.eITEM.HIGH_ENERGY_BOTTLE, Setmaterial[1]);
                m_cItemData.SetItemNumber(Ord.Common.Enum.eITEM.GOD_ENERGY_BOTTLE, Setmaterial[2]);
            }

            StartCoroutine(CoOpen());
        }

        /// <summary>
        /// Used by ToUnixTime and to turn stored purchase dates, read as Unix seconds, back into
        /// DateTime values.
        /// </summary>
        private static readonly System.DateTime UnixEpoch = new System.DateTime( 1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc );

        IEnumerator CoOpen()
        {
            bool bDiscount = false;
            // Starts the store box refresh and yields each frame while IsOnline is true. The error
            // flag is checked only after the wait ends.
            Ord.Client.Menu.CCLConnect.Instance.ConnectStoreBoxUpdate();

            while (Ord.Client.Menu.CCLConnect.Instance.IsOnline)
            {
                yield return 0;
            }

            if (Ord.Client.Menu.CCLConnect.Instance.m_bConnectError)
            {
                Close();

                if (m_Callback != null)
                {
                    m_Callback.Invoke(false);
                }

                yield break;
            }

            // bDiscount is true if no purchase list came back, or if an entry matches the
            // once-a-day shop ID and ts is not negative. ts is UtcNow minus that entry's date
            // shifted back nine hours and converted to local time; DateTime subtraction ignores
            // Kind. If a list exists but nothing matches, bDiscount stays false and slot 0 shows
            // the regular offer.
            if ( Ord.Client.Menu.CCLConnect.Listener.UpdateStorebox.list_purchase_shop_id != null )
            {
                for ( int i = 0; i < Ord.Client.Menu.CCLConnect.Listener.UpdateStorebox.list_purchase_shop_id.Length; i++ )
                {
                    if ( CWebAPIAccess.Instance.m_SingleItem.energyBottleSOnceDayGameID == Ord.Client.Menu.CCLConnect.Listener.UpdateStorebox.list_purchase_shop_id[i] )
                    {
                        long history = Ord.Client.Menu.CCLConnect.Listener.UpdateStorebox.list_purchase_update_date[i];
                        long end = ToUnixTime(System.DateTime.UtcNow);
                        long limit = end - history;
                        CLogMan.Log(UnixEpoch.AddSeconds( history ).AddHours( -9 ).ToLocalTime() );
                        CLogMan.Log(System.DateTime.UtcNow ) ;
                        TimeSpan ts = DateTime.UtcNow - (UnixEpoch.AddSeconds(history).AddHours(-9).ToLocalTime());

                        CLogMan.Log(ts.TotalSeconds);

                        if ( ts.TotalSeconds >= 0.0 )
                        {
                            bDiscount = true;
                        }
                    }

                    CLogMan.Log(Ord.Client.Menu.CCLConnect.Listener.UpdateStorebox.list_purchase_shop_id[i] );
                    CLogMan.Log(Ord.Client.Menu.CCLConnect.Listener.UpdateStorebox.list_purchase_update_date[i]);
                }
            }
            else
            {
                CLogMan.Log("Null");
                bDiscount = true;
            }

            // Product IDs and prices in m_SingleItem are read only after this request finishes
            // without error.
            CWebAPIAccess.Instance.GetProductList(false, false, string.Empty, string.Empty);

            while (CWebAPIAccess.Instance.bConnecting)
            {
                yield return 0;
            }

            if (CWebAPIAccess.Instance.m_bError)
            {
                Close();

                if (m_Callback != null)
                {
                    m_Callback.Invoke(false);
                }

                yield break;
            }

            // The bottle list becomes visible only once both requests have succeeded, so the slots
            // never show stale data.
            gameObject.SetActive(true);
            m_tUIRoot.gameObject.SetActive(true);

            MEnergyBottleMasterData master;

            // Without the discount, slot 0 uses master 1 with campaign on but discountPrice 0,
            // which hides the campaign labels. With the discount, it uses master 5, the once-a-day
            // product ID and the once-a-day price.
            if (bDiscount == false)
            {
                MEnergyBottleMaster.Instance.TryGetMasterData(1, out master);
                m_aryBottleInfo[0].SetData(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, master.En_bottle_name), CWebAPIAccess.Instance.m_SingleItem.energyBottleSProductID, CWebAPIAccess.Instance.m_SingleItem.energyBottleSPrice, master.Great_en_volume, master.En_volume, master.En_bottle_name, true);
            }
            else
            {
                MEnergyBottleMaster.Instance.TryGetMasterData(5, out master);
                m_aryBottleInfo[0].SetData(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, master.En_bottle_name), CWebAPIAccess.Instance.m_SingleItem.energyBottleSOnceDayProductID, CWebAPIAccess.Instance.m_SingleItem.energyBottleSPrice, master.Great_en_volume, master.En_volume, master.En_bottle_name, true, CWebAPIAccess.Instance.m_SingleItem.energyBottleSOnceDayPrice);
            }


            // Slots 1 to 3 use masters 2, 3 and 4 with their own product IDs and no campaign.
            MEnergyBottleMaster.Instance.TryGetMasterData(2, out master);
            m_aryBottleInfo[1].SetData(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, master.En_bottle_name), CWebAPIAccess.Instance.m_SingleItem.energyBottleMProductID, CWebAPIAccess.Instance.m_SingleItem.energyBottleMPrice, master.Great_en_volume, master.En_volume, master.En_bottle_name);

            MEnergyBottleMaster.Instance.TryGetMasterData(3, out master);
            m_aryBottleInfo[2].SetData(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, master.En_bottle_name), CWebAPIAccess.Instance.m_SingleItem.energyBottleLProductID, CWebAPIAccess.Instance.m_SingleItem.energyBottleLPrice, master.Great_en_volume, master.En_volume, master.En_bottle_name);

            MEnergyBottleMaster.Instance.TryGetMasterData(4, out master);
            m_aryBottleInfo[3].SetData(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, master.En_bottle_name), CWebAPIAccess.Instance.m_SingleItem.energyBottleXLProductID, CWebAPIAccess.Instance.m_SingleItem.energyBottleXLPrice, master.Great_en_volume, master.En_volume, master.En_bottle_name);
        }

        public void Close()
        {
            gameObject.SetActive(false);
            m_tUIRoot.gameObject.SetActive(false);
        }

        void OnClickCancelButton()
        {
            CSoundMan.Play("SE_c_0003");
            Close();

            if (m_Callback != null)
            {
                m_Callback.Invoke(false);
            }

        }

        void OnClickEnergyBottle0()
        {
            // m_ClickButtonNo remembers the chosen slot until the confirmation answer arrives in
            // OnClickEnergyBottleYesNo.
            m_ClickButtonNo = 0;
            OnClickEnergyBottle();
        }

        void OnClickEnergyBottle1()
        {
            m_ClickButtonNo = 1;
            OnClickEnergyBottle();
        }

        void OnClickEnergyBottle2()
        {
            m_ClickButtonNo = 2;
            OnClickEnergyBottle();
        }

        void OnClickEnergyBottle3()
        {
            m_ClickButtonNo = 3;
            OnClickEnergyBottle();
        }

        void OnClickEnergyBottle()
        {
            cBottleInfo info = m_aryBottleInfo[m_ClickButtonNo];

            // The name ID is kept so the success message can name the bottle after the purchase.
            m_iPurcahseBottleNameNo = info.m_iBottleNameID;

            CSoundMan.Play("SE_c_0002");

            // The shared window is moved forward to z -600 and sortingOrder 2 so it draws over
            // this panel. Each close handler sets it back to zero. "1" fills the quantity slot of
            // text 474.
            CUIYesNoOkWindow.Instance.transform.localPosition = new Vector3(0, 0, -600.0f);
            CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 2;
            CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo(
                TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 479),
                 string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 474), info.m_name, "1"), info.m_iPrice, OnClickEnergyBottleYesNo,
                TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 433),
                string.Empty
            );
        }

        /// <summary>
        /// On No, this only restores the window and leaves the dialog open for another choice,
        /// without a callback.
        /// </summary>
        public void OnClickEnergyBottleYesNo( bool bYes)
        {
            CUIYesNoOkWindow.Instance.transform.localPosition = Vector3.zero;
            CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 0;

            if ( bYes == true )
            {
                cBottleInfo info = m_aryBottleInfo[m_ClickButtonNo];

                // Buys one of the slot's product; with the discount, slot 0 holds the once-a-day
                // product ID.
                CWebAPIAccess.Instance.PurchaseItem(info.m_productID, CBPurchaseEnergyBottle, 1);
            }
        }

        void CBPurchaseEnergyBottle(CWebAPIAccess.ePURCHASERESULT result)
        {
            // Raised again because the result message appears over this panel.
            CUIYesNoOkWindow.Instance.transform.localPosition = new Vector3(0, 0, -600.0f);
            CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 2;

            switch (result)
            {
                case CWebAPIAccess.ePURCHASERESULT.SUCCESS:
                    CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(Ord.Common.eTEXT.COMMON_WINDOW, 479),
                                                     string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 420), TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, m_iPurcahseBottleNameNo)),
                                                     OnClcikClosePurchaseResultEnergyBottle, string.Empty);
                    break;
                // A money shortage hands over to the GP shortage window and closes at once with
                // callback(false), with no OK step.
                case CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY:
                    CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
                    if (m_Callback != null)
                    {
                        m_Callback.Invoke(false);
                    }
                    Close();
                    break;
                // OVER_LIMIT and any unknown result share one failure message, and dismissing it
                // reports false.
                case CWebAPIAccess.ePURCHASERESULT.OVER_LIMIT:
                default:
                    CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 479),
                                                     TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 428),
                                                     OnClickClosePurchaseResultFailure, string.Empty);
                    break;
            }
        }

        void OnClickClosePurchaseResultFailure(bool ok)
        {
            CUIYesNoOkWindow.Instance.transform.localPosition = Vector3.zero;
            CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 0;

            if (m_Callback != null)
            {
                m_Callback.Invoke(false);
            }
            Close();
        }

        void OnClcikClosePurchaseResultEnergyBottle(bool ok)
        {
            // When the store box reports b_itembox, an extra notice (text 421) is shown before
            // continuing. Otherwise, or with no store box, it continues directly.
            if ( Ord.Client.Menu.CCLConnect.Listener.UpdateStorebox != null )
            {
                if (Ord.Client.Menu.CCLConnect.Listener.UpdateStorebox.b_itembox == true)
                {
                    CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(Ord.Common.eTEXT.COMMON_WINDOW, 479),
                                                     TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 421),
                                                     ClosePaurchaseResultEnergyBottle, string.Empty);
                }
                else
                {
                    ClosePaurchaseResultEnergyBottle(true);
                }
            }
            else
            {
                ClosePaurchaseResultEnergyBottle(true);
            }
        }

        void ClosePaurchaseResultEnergyBottle(bool b)
        {
            CUIYesNoOkWindow.Instance.transform.localPosition = Vector3.zero;
            CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 0;

            StartCoroutine(CoAfterPurchaseEnergyBottle());
        }

        /// <summary>
        /// Hides the bottle list and records the three bottle counts. It then asks the server via
        /// ConnectCraftUnit and waits on fixed updates until offline, then reloads the counts. The
        /// material window shows before against result_energybottle, or before twice (no change)
        /// when that data is missing, and the craft material display is updated.
        /// </summary>
        IEnumerator CoAfterPurchaseEnergyBottle()
        {
            m_tUIRoot.gameObject.SetActive(false);

            int[] beforemate = new int[3];

            beforemate[0] = m_cItemData.GetItemNumber(Ord.Common.Enum.eITEM.NORMAL_ENERGY_BOTTLE);
            beforemate[1] = m_cItemData.GetItemNumber(Ord.Common.Enum.eITEM.HIGH_ENERGY_BOTTLE);
            beforemate[2] = m_cItemData.GetItemNumber(Ord.Common.Enum.eITEM.GOD_ENERGY_BOTTLE);

            Ord.Client.Menu.CCLConnect.Instance.ConnectCraftUnit();

            while (Ord.Client.Menu.CCLConnect.Instance.IsOnline)
            {
                yield return new WaitForFixedUpdate();
            }

            m_cItemData.SetPacket(Ord.Client.Menu.CCLConnect.Listener.ItemData);

            CUIMaterialGetWindow.Instance.transform.localPosition = new Vector3(0, 0, -600.0f);

            if (Ord.Client.Menu.CCLConnect.Listener.UpdateStorebox != null )
            {
                if (Ord.Client.Menu.CCLConnect.Listener.UpdateStorebox.result_energybottle != null)
                {
                    CLogMan.Log(Ord.Client.Menu.CCLConnect.Listener.UpdateStorebox.result_energybottle.Length);
                    CUIMaterialGetWindow.Instance.Open(beforemate, Ord.Client.Menu.CCLConnect.Listener.UpdateStorebox.result_energybottle, true);
                }
                else
                {
                    CLogMan.Log("NULL!!");
                    CUIMaterialGetWindow.Instance.Open(beforemate, beforemate, true);
                }
            }
            else
            {
                CUIMaterialGetWindow.Instance.Open(beforemate, beforemate, true);
            }

            CUICraftMaterial.Instance.Set(m_cItemData.GetItemNumber(Ord.Common.Enum.eITEM.NORMAL_ENERGY_BOTTLE),
                                          m_cItemData.GetItemNumber(Ord.Common.Enum.eITEM.HIGH_ENERGY_BOTTLE),
                                          m_cItemData.GetItemNumber(Ord.Common.Enum.eITEM.GOD_ENERGY_BOTTLE));

            // The screen cover is enabled for 1.2 seconds while the material window is up.
            CUIScreenCoverCollider.Instance.Enable = true;
            yield return new WaitForSeconds(1.2f);
            CUIScreenCoverCollider.Instance.Enable = false;

            // The loop ends when the window closes itself, or when the left mouse button is held
            // on any later frame, which closes it through OnClickBackBlack.
            while ( CUIMaterialGetWindow.Instance.gameObject.activeInHierarchy != false )
            {
                yield return null;

                if (Input.GetMouseButton(0))
                {
                    CUIMaterialGetWindow.Instance.OnClickBackBlack();
                    CUIMaterialGetWindow.Instance.transform.localPosition = Vector3.zero;
                    break;
                }
            }

            // callback(true) is sent only on this success path.
            if (m_Callback != null)
            {
                m_Callback.Invoke(true);
            }

            Close();
        }

        /// <summary>
        /// Converts to UTC first and truncates toward zero. For example, 1970-01-01 00:01:30.9 UTC
        /// gives 90.
        /// </summary>
        public static long ToUnixTime(DateTime dateTime)
        {
            dateTime = dateTime.ToUniversalTime();
            return (long)(dateTime - UnixEpoch).TotalSeconds;
        }
    }
}
