/*
 * A purchase button for one gacha set, acting as a normal, ticket or free draw. Setup activates
 * the button, stores the data and click callback, enables a ticket button only when enough tickets
 * are held, and fills the label and price. OnClick reports the stored set and button type back
 * through the callback, so Setup must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Menu
{
    public class CUIPurchaseGachaButton : MonoBehaviour
    {
        #region
        [System.Serializable]
        public class AttachObject
        {
            public UIButton Button;
            public UILabel ButtonLabel;
            public UILabel PriceLabel;
        }
        /// <summary>
        /// Data that Setup needs: the gacha set, the button type, and the player's current ticket
        /// count.
        /// </summary>
        public class ArgData
        {
            public CUIPurchaseItemStoreGachaDetail.GachaSetData GachaSetData;
            public ButtonType ButtonType;
            public int TicketCnt;

        }
        #endregion

        /// <summary>
        /// AdaptGachaType maps Free, like Normal, to the NORMAL request type.
        /// </summary>
        public enum ButtonType
        {
            Normal,
            GachaTicket,
            Free,
        }

        [SerializeField]
        [Header("参照オブジェクト設定 ※触らない")]
        private AttachObject attach = null;

        private ArgData buttonData;
        private ButtonType buttonType;
        /// <summary>
        /// Callback given to Setup; it stays null until Setup has run.
        /// </summary>
        private System.Action<CUIPurchaseItemStoreGachaDetail.GachaSetData, ButtonType> clickAct;


        public void EnableButton(bool isEnable)
        {
            attach.Button.enabled = isEnable;
        }

        public void Setup(ArgData _data, System.Action<CUIPurchaseItemStoreGachaDetail.GachaSetData, ButtonType> _clickAct)
        {
            this.gameObject.SetActive(true);
            this.buttonData = _data;
            this.clickAct = _clickAct;

            CLogMan.Log(string.Format("{0}/{1}/{2}/{3}", _data.GachaSetData.SetID, _data.GachaSetData.Price, _data.GachaSetData.Stack, _data.GachaSetData.CampaignPrice));
            
            if(_data.ButtonType == ButtonType.GachaTicket)
            {
                // Only ticket buttons are gated: with a ticket price of 5 and 3 tickets held, the
                // button is disabled.
                attach.Button.isEnabled = _data.GachaSetData.GachaTicketPrice <= _data.TicketCnt;
            }
            attach.ButtonLabel.text = GetButtonText(_data.ButtonType, _data.TicketCnt, _data.GachaSetData.GachaTicketPrice, _data.GachaSetData.Stack);
            if (attach.PriceLabel != null)
            {
                // A nonzero campaign price replaces the list price on the label, the same rule as
                // in GetGachaPrice.
                attach.PriceLabel.text = _data.GachaSetData.CampaignPrice == 0 ? _data.GachaSetData.Price.ToString() : _data.GachaSetData.CampaignPrice.ToString();
            }
        }

        public string GetButtonText(ButtonType type, int haveTicketCnt, int useTicketCnt, int _stack)
        {
            string text = string.Empty;
            switch (type)
            {
                case ButtonType.GachaTicket:
                    // With enough tickets the open text is shown; otherwise the requirement text
                    // is wrapped in NGUI color codes, red and then back to white.
                    if (useTicketCnt <= haveTicketCnt)
                    {
                        text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eCOMMON_WINDOW.OPEN_GACHA_FORTUNE);
                    }
                    else
                    {
                        text = string.Format("[FF0000]{0}[FFFFFF]", TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eCOMMON_WINDOW.REQUIRE_GACHA_TICKET));
                    }
                    break;
                case ButtonType.Normal:
                    // Stack 1 uses the single-draw text; any other stack fills the GACHA_10
                    // format, e.g. stack 10 puts 10 in {0}.
                    if (_stack == CPurchaseItemStorePackUtil.SingleGachaNum)
                    {
                        text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eCOMMON_WINDOW.GACHA_1);
                    }
                    else
                    {
                        text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eCOMMON_WINDOW.GACHA_10), _stack);
                    }
                    break;
                case ButtonType.Free:
                    // A fixed literal rather than a text table lookup.
                    text = "Free";
                    break;
            }
            return text;
        }

        public void OnClick()
        {
            // Passes back the set and type saved by Setup.
            clickAct(this.buttonData.GachaSetData, this.buttonData.ButtonType);
        }
    }
}
