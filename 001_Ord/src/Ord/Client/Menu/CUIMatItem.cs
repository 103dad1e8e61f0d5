/*
 * Shows one reward material, either a usable item or the ArcBerry currency, as a texture with a
 * long-press explanation. Setup sets the image, looks up the name and description, and wires the
 * long-press and release callbacks. Holding the item opens the shared explanation window, and
 * releasing it closes the window.
 */
using UnityEngine;
using Ord.Client.Render;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render.UI.SharePanel;

namespace Ord.Client.Menu
{
    public class CUIMatItem : MonoBehaviour
    {
        #region 構造体

        /// <summary>
        /// 参照オブジェクト.
        /// </summary>
        [System.Serializable]
        public class CAttachObject
        {
            /// <summary>
            /// Texture that SetImage fills for the reward.
            /// </summary>
            public UITexture imageTex;
            public CLongPressFunction longPressFunc;
            public BoxCollider collider;
        }

        #endregion

        /// <summary>
        /// Texture name passed as both path arguments to CRenderDef.SetUITexture for the ArcBerry
        /// case.
        /// </summary>
        public static string ArcBerryImagePath = "ArcBerry";
        /// <summary>
        /// Hold time in seconds assigned to the long-press component in Setup; because it is
        /// static, changing it affects every later Setup.
        /// </summary>
        public static float LongPressTime = 0.2f;

        /// <summary>
        /// Assigned in the Inspector; if left null, Setup and EnableCollider throw.
        /// </summary>
        [SerializeField]
        [Header("参照オブジェクト設定 ※触らない")]
        private CAttachObject _attach = null;

        private CAttachObject Attach
        {
            get { return _attach; }
        }

        public void Setup(int id, eREWARD_CATEGORY rewardCat)
        {
            string name = string.Empty;
            string text = string.Empty;
            SetImage(Attach.imageTex, id, rewardCat);
            // GetText calls back before it returns, so name and text are set before the closure
            // below uses them; for other categories both stay empty.
            GetText(id, rewardCat, (string _name, string _text) =>
                {
                    name = _name;
                    text = _text;
                });

            // The long-press component is optional; without it the item only shows its image.
            if (Attach.longPressFunc != null)
            {
                Attach.longPressFunc.nextTime = LongPressTime;
                Attach.longPressFunc.SetLongPressFunc(() =>
                {
                    OnLongPress(name, text);
                });
                Attach.longPressFunc.SetReleaseFunc(OnRelease);
            }
        }

        static void SetImage(UITexture imgTex, int id, eREWARD_CATEGORY rewardCat)
        {
            //SetImage
            switch (rewardCat)
            {
                // Categories other than these two leave the texture unchanged.
                case eREWARD_CATEGORY.USEABLE_ITEM:
                    {
                        CCraftGrowth.SetGrowthMatTexture(imgTex, id);
                        break;
                    }
                case eREWARD_CATEGORY.ARC_BELLY:
                    {
                        // The old texture is cleared before the ArcBerry texture is applied.
                        imgTex.mainTexture = null;
                        CRenderDef.SetUITexture(imgTex, ArcBerryImagePath, ArcBerryImagePath);
                        break;
                    }
            }
        }

        static void GetText(int id, eREWARD_CATEGORY eRewordCat, System.Action<string, string> ret)
        {
            string name = string.Empty;
            string text = string.Empty;

            // A missing item master entry is logged in red and leaves both strings empty.
            if (eRewordCat == eREWARD_CATEGORY.USEABLE_ITEM)
            {
                MItemMasterData data = null;
                if (MItemMaster.Instance.TryGetMasterData(id, out data))
                {
                    name = TextManager.Instance.GetText(eTEXT.ITEM_NAME, data.ID);
                    text = TextManager.Instance.GetText(eTEXT.ITEM_INFO, (int)data.Item_info);
                }
                else
                {
                    CLogMan.Log("アイテムデータが無い:" + id.ToString(), eLOGCOLOR.r);
                }
            }
            else if (eRewordCat == eREWARD_CATEGORY.ARC_BELLY)
            {
                name = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eCOMMON_WINDOW.ARC_BELLY_NAME);
                text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eCOMMON_WINDOW.ARC_BELLY_INFO);
            }
            ret(name, text);
        }

        public void OnLongPress(string name, string text)
        {
            // The window is given the description first and the name second.
            CUIExplanationWindow.Instance.Open(text, name, 0);
        }

        public void OnRelease()
        {
            CUIExplanationWindow.Instance.Close();
        }

        public void EnableCollider(bool isEnabled)
        {
            Attach.collider.enabled = isEnabled;
        }
    }
}
