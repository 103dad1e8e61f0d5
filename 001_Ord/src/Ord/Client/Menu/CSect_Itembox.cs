/*
 * Shows the item box over the home town panel. The first Update fetches CHomeTown from the first
 * prefab and hides the town UI, and binding shows the header with only the back button while
 * locking the camera. Leaving restores the town UI, refreshes the town's item box indicator,
 * stores the current item count, then releases the camera and hides the item box prefabs.
 */
using Ord.Client.Render.UI;
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Menu
{
    /// <summary>
    /// アイテム受け取りセクション
    /// </summary>
    [OrdMenuResist("CSect_Itembox")]
    public class CSect_Itembox : CSect_Base
    {
        /// <summary>
        /// ホームタウン
        /// </summary>
        private CHomeTown m_cHomeTown;

        public override string Caption()
        {
            return CTrs.T(TextManager.Instance.GetText(eTEXT.HOMETOWN, 49));
        }

        /// <summary>
        /// GUI情報を初期化
        /// </summary>
        protected override void GUITable()
        {
            this.m_pData = new CUIPartsData[]
            {
                new CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickJumpPrev"),
            };
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (this.m_cHomeTown == null)
            {
                // Index 0 is MenuPanel/HomeTown, the first name in MyPrefabName.
                this.m_cHomeTown = this.m_oMyPrefabs[0].GetComponent<CHomeTown>();
                this.m_cHomeTown.DispHomeTownUI(false);
            }
        }

        public override void OnBind()
        {
            base.OnBind();
            CMenuMan.Header.RootObj.SetActive(true);
            CMenuMan.Header.HomeButton.SetActive(false);
            CMenuMan.Header.BackButton.SetActive(true);
            CMenuMan.Header.HelpButton.SetActive(false);

            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
        }

        /// <summary>
        /// セクションから出る時の処理
        /// </summary>
        public override void OnSeparate()
        {
            this.m_cHomeTown.DispHomeTownUI(true);
            if (CMenuMan.Instance.GetGUIParts("MenuPanel") != null)
            {
                // Needs a MenuPanel with an ItemBox/UI_Itembox child holding CItembox. The town
                // indicator follows CheckItemBox, and the current count is saved as ItemBoxOld in
                // the OTHER save data.
                CItembox cItembox = CMenuMan.Instance.GetGUIParts("MenuPanel").transform.FindChild("ItemBox/UI_Itembox").GetComponent<CItembox>();
                this.m_cHomeTown.ItemboxOnOff(cItembox.CheckItemBox());
                CLocalSaveData.m_SaveData.Other.ItemBoxOld = cItembox.GetItemBoxNum();
                CLocalSaveData.Save(CLocalSaveData.eDATATYPE.OTHER);
            }
            this.m_cHomeTown.CheckItemBoxNotice(true);
            CMenuMan.Header.RootObj.SetActive(false);
            // Cleared so that the next visit's Update fetches the component and hides the town UI
            // again.
            this.m_cHomeTown = null;
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);


            if (CMenuMan.Header.RootObj != null)
            {
                CMenuMan.Header.RootObj.SetActive(false);
            }
            if (CMenuMan.Header.HomeButton != null)
            {
                CMenuMan.Header.HomeButton.SetActive(true);
            }
            if (CMenuMan.Header.HelpButton != null)
            {
                CMenuMan.Header.HelpButton.SetActive(true);
            }
            // Indexes 1 and 2 are the ItemBox panel and its UI_Itembox child, in MyPrefabName
            // order.
            if (m_oMyPrefabs[1] != null)
            {
                m_oMyPrefabs[1].SetActive(false);
            }
            if (m_oMyPrefabs[2] != null)
            {
                m_oMyPrefabs[2].SetActive(false);
            }
        }

        /// <summary>
        /// プレハブ名を指定する
        /// </summary>
        /// <returns>プレハブ名</returns>
        public override string[] MyPrefabName()
        {
            // Order matters: Update reads index 0 as the town, and OnSeparate hides indexes 1 and
            // 2.
            return new string[] { "MenuPanel/HomeTown", "MenuPanel/ItemBox", "MenuPanel/ItemBox/UI_Itembox" };
        }
    }
}
