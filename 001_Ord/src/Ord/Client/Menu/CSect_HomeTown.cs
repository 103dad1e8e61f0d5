/*
 * Runs the 3D home town hub. Binding sets up the town camera and fades. After a short wait counted
 * in frames, Update reads flags that the CHomeTown component sets from taps. Some facility
 * nameplates (unit organizing and the gate) first need a server request; once CCLConnect reports
 * it finished, CHomeTown.GoObject runs, and a later m_bJump flag picks the target section from
 * m_ppsBranchTable. OnSeparate uses the last hit name to decide whether to delete or hide the 3D
 * town, then clears m_cHomeTown so the next Update after binding fetches and resets it again.
 */
using UnityEngine;
using Ord;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.PlayerData;
using Ord.Client.Render.UI;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render.UI.SystemPanel;
using Ord.Client.Render.UI.ShareParts;
using Ord.Common;
using Ord.Client.Common;

namespace Ord.Client.Menu
{
    /// <summary>
    /// ホームタウンセクション
    /// </summary>
    [OrdMenuResist("CSect_HomeTown")]
    public class CSect_HomeTown : CSect_Base
    {
        /// <summary>
        /// ホームタウン
        /// </summary>
        private CHomeTown m_cHomeTown;

        /// <summary>
        /// Nameplate name copied from CHomeTown on a facility hit. It is null until a hit occurs,
        /// and OnSeparate reads it to decide how much of the town to tear down.
        /// </summary>
        private string m_sHitName;

        /// <summary>
        /// True while a facility's server request is pending.
        /// </summary>
        private bool m_bServerConnect;

        /// <summary>
        /// Whether the town object was already active when this section bound; it is read before
        /// OnBind forces the town on.
        /// </summary>
        private bool m_bHomeTownActive;

        /// <summary>
        /// Set when binding right after CSect_ErrorDisplay, so that the first Update restores the
        /// nickname and camera.
        /// </summary>
        private bool m_bError;

        /// <summary>
        /// Update ignores taps while the base class's m_iUpdateCount is at or below this value;
        /// because the field is public and static, a change applies to every instance.
        /// </summary>
        public static int TAPWAITTIME = 8;

        /// <summary>
        /// 施設遷移の分岐テーブル
        /// ヒットした施設に対応するセクション名をここで定義します。
        /// </summary>
        private string[,] m_ppsBranchTable = new string[,]
        {
            { "UI_NamePlate_Gate",  "CSect_BattleMode" },       // 試練の門
            { "UI_NamePlate_Facility",  "CSect_DeckOrganize" }, // 部隊編成
            { "UI_NamePlate_Castle",  "CSect_PurchaseItemStore" },   // 神の居城
            { "UI_NamePlate_Temple",  "CSect_CraftSelect" },     // 神の神殿
            { "UI_NamePlate_Spring",  "CSect_FountainWisdom" },       //神の泉
            { "UI_NamePlate_Tank",  "CSect_Tank" },         //素材タンク
            { "UI_NamePlate_Library",  "CSect_CollectionMenu" },     //神の図書館
            { "UI_NamePlate_Prize",  "CSect_GachaSelect" },        //神の報酬
        };

        /// <summary>
        /// GUI情報を初期化する
        /// </summary>
        protected override void GUITable()
        {
        }

        /// <summary>
        /// プレハブ名を指定する
        /// </summary>
        /// <returns>プレハブ名</returns>
        public override string[] MyPrefabName()
        {
            return new string[] { "MenuPanel/HomeTown" };
        }

        /// <summary>
        /// セクションのタイトルを返す
        /// </summary>
        /// <returns>セクションのタイトル</returns>
        public override string Caption()
        {
            return CTrs.T("ホームタウン");
        }

        protected override void CreateUIParts()
        {         
            base.CreateUIParts();
        }

        /// <summary>
        /// ビッド時の処理関数
        /// </summary>
        public override void OnBind()
        {
            base.OnBind();

            CLoadingScreen.Instance.SetOpekoAdvice(false, true);
            CLoadingScreen.Instance.SetUpdateScreen(false);

            CMenuMan.Instance.Set3DCamera(CMenuMan.eCAMERATYPE.HOMETOWN);
            CMenuMan.Instance.ViewController.enabled = true;
            // Read before SetHomeTown(true) below, which would otherwise always make it true.
            this.m_bHomeTownActive = CMenuMan.Instance.HomeTown.activeInHierarchy;

            m_bError = false;
            // Coming back from an error, a world battle result or the game itself resets the
            // camera to the town's default rotation instead of keeping the previous view.
            if (CMenuMan.Instance.LastSect == "CSect_ErrorDisplay" ||
                CMenuMan.Instance.LastSect == "CSect_BattleResult_WorldPersonal_GodLevel" ||
                CMenuMan.Instance.LastSect == "CSect_BattleResult_WorldPersonal_GodRank" ||
                CMenuMan.Instance.LastSect == "CSect_GameMain")
            {
                if (CMenuMan.Instance.LastSect == "CSect_ErrorDisplay")
                {
                    m_bError = true;
                }
                CFadeManager.FadeOut(0);
                CMenuMan.Instance.ViewController.SetRotateVector(CHomeTown.CAMERAROTEX, CHomeTown.CAMERAROTEY);
                CMenuMan.Instance.ViewController.SetTargetRotateVector(CHomeTown.CAMERAROTEX, CHomeTown.CAMERAROTEY);
                CMenuMan.Instance.ViewController.InitCamera();
            }
            if (!m_bHomeTownActive)
            {
                CFadeManager.FadeOut(0);
            }

            CMenuMan.Instance.SetHomeTown(true);
            CMenuMan.Header.RootObj.SetActive(false);
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);

            m_sHitName = null;
            m_bServerConnect = false;

            //タンクが見えないことがあるので、応急処置_とりあえずチュートリアル中以外は必ず表示_090513
            //_101015_チュートリアル初回であれば、見せないように仕様変更
            if (!CDebugParam.Instance.Tutorial.TutorialOn ||
                !this.m_bHomeTownActive ||
                CCLConnect.Instance.m_iTutorialState >= 48)
            {
                // Requires a child named Hometown_Tank holding CHomeTown_Tank under the town
                // object.
                CMenuMan.Instance.HomeTown.
                    transform.FindChild("Hometown_Tank").
                    GetComponent<CHomeTown_Tank>().OnHomeTownSect();
            }

            //ライバルインジケータのセット
            CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon")
                .GetComponent<CRivalIcon>().OnHomeTownSect();
            //プレイヤーページのクローズ
            CPlayerPage.Instance.Close();
        }

        /// <summary>
        /// アンバインド時の処理関数
        /// </summary>
        public override void OnSeparate()
        {
            if (this.m_cHomeTown != null)
            {
                this.m_cHomeTown.DispHomeTownUI(false);
            }
            CWebAPIAccess.Instance.StopRequestBannerData();

            // The banner is closed only in play mode and only when its GUI part exists.
            if (Application.isPlaying)
            {
                if (CMenuMan.Instance.GetGUIParts("MenuPanel/MenuParts/InformationBanner") != null)
                {
                    CUIInformationBanner.Instance.Close();
                }
            }

            // When leaving for the item box or the player page, the town is left as it is and
            // base.OnSeparate is skipped.
            if (m_cHomeTown != null &&
                m_cHomeTown.m_bItemboxMode == false &&
                m_cHomeTown.m_bPlayerPage == false)
            {
                if (CMenuMan.Instance.StopPlaymode == false &&
                    CMenuMan.Header.RootObj != null)
                {
                    CMenuMan.Header.RootObj.SetActive(true);
                }
                // Deletes the town only when a hit name was recorded and it is not one of the
                // listed names; of the branch table's names, only UI_NamePlate_Facility qualifies.
                if (m_sHitName != "UI_NamePlate_Temple" &&
                    m_sHitName != "UI_NamePlate_Gate" &&
                    m_sHitName != null &&
                    m_sHitName != "UI_NamePlate_Spring" &&
                    m_sHitName != "Info" &&
                    m_sHitName != "UI_NamePlate_Tank" &&
                    m_sHitName != "UI_NamePlate_Library" &&
                    m_sHitName != "UI_NamePlate_Castle" &&
                    m_sHitName != "UI_NamePlate_Prize")
                {
                    this.m_cHomeTown.DeleteHometown();
                }

                //神の報酬、素材タンク、神の図書館の場合も非表示にはしない_090520と
                //施設ページに移る場合は3Dオブジェクトを消さない_スキルを育てる施設ページに移る。_090624
                if (m_sHitName != "UI_NamePlate_Gate" &&
                    m_sHitName != "UI_NamePlate_Temple" &&
                    m_sHitName != "UI_NamePlate_Tank" &&
                    m_sHitName != "UI_NamePlate_Library" &&
                    m_sHitName != "UI_NamePlate_Prize" &&
                    m_sHitName != "UI_NamePlate_Castle" &&
                    m_sHitName != null)
                {
                    CMenuMan.Instance.SetHomeTown(false);
                }
                base.OnSeparate();
            }
            // Cleared so that the next Update after a later bind fetches and resets the component
            // again.
            m_cHomeTown = null;
        }

        /// <summary>
        /// 更新時の処理関数
        /// </summary>
        public override void Update()
        {
            base.Update();
            
            if (m_cHomeTown == null)
            {
                m_cHomeTown = m_oMyPrefabs[0].GetComponent<CHomeTown>();
                m_cHomeTown.DispHomeTownNameUI(true);
                m_cHomeTown.m_bBannerGet = false;
                m_cHomeTown.m_bBannerGetComp = false;
                // ResetHomeTown receives whether the town was already active at bind time.
                m_cHomeTown.ResetHomeTown(m_bHomeTownActive);
                if (CMenuMan.Instance.LastSect == "CSect_MyPage" ||
                    m_cHomeTown.m_bItemboxMode ||
                    m_cHomeTown.m_bPlayerPage)
                {
                    CMenuMan.Instance.ViewController.
                        SetCameraCanMoveFlag(true);
                }
                //アイテムボックス・プレイヤーページ遷移時にサーバ処理を実行するか決める
                if (m_cHomeTown.m_bPlayerPage || m_cHomeTown.m_bItemboxMode)
                {
                    m_cHomeTown.m_bConnectingOnEnable = true;
                }
                m_cHomeTown.m_bPlayerPage = false;
                m_cHomeTown.m_bItemboxMode = false;

                if (m_bError)
                {
                    // After an error, the nickname is rebuilt from the listener's player data
                    // packet and CHomeTown is marked as being in its first loop.
                    CProfileDetail cProfileDetail = new CProfileDetail();
                    cProfileDetail.SetPacket(CCLConnect.Listener.PlayerData);
                    m_cHomeTown.SetAnotherName(cProfileDetail.NickName);
                    m_cHomeTown.m_bFirstLoop = true;
                    CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
                }
            }

            // Comparing with false uses Unity's object-to-bool conversion, so a destroyed
            // component also stops here; taps are ignored until m_iUpdateCount passes TAPWAITTIME.
            if (false == m_cHomeTown ||
                m_iUpdateCount <= TAPWAITTIME)
            {
                return;
            }

            //アイテムボックスに遷移
            if (m_cHomeTown.m_bItemboxMode)
            {
                base.OnClickJumpSect("CSect_Itembox");
                return;
            }

            if (m_cHomeTown.m_bAchievement)
            {
                OnClickJumpSect("CSect_CollectionMission");
                return;
            }

            //施設がヒットしたとき
            if (m_cHomeTown.m_bHitFacility)
            {
                m_sHitName = m_cHomeTown.m_sHitName;

                switch (this.m_sHitName)
                {
                    case "UI_NamePlate_Facility":
                        CCLConnect.Instance.ConnectTroopsOrganized();
                        this.m_bServerConnect = true;
                        break;
                    case "UI_NamePlate_Gate":
                        // With UseDummyDeck set, the gate requests event battle data instead of
                        // the player's own battle data.
                        if (!CDebugParam.Instance.UseDummyDeck)
                        {
                            CCLConnect.Instance.ConnectOwnBattleData();
                            this.m_bServerConnect = true;
                        }
                        else
                        {
                            this.m_bServerConnect = true;
                            CCLConnect.Instance.ConnectEventBattle();
                        }
                        break;
                    // Other facilities need no request, so the wait flag on CHomeTown is released
                    // at once.
                    default:
                        this.m_bServerConnect = false;
                        m_cHomeTown.m_bWait = false;
                        break;
                }
            }

            if (this.m_bServerConnect)
            {
                // IsOnline reading false means the request has finished; GoObject then tells the
                // town to proceed and the information banner is closed.
                if (!CCLConnect.Instance.IsOnline)
                {
                    this.m_bServerConnect = false;
                    m_cHomeTown.m_bWait = false;
                    m_cHomeTown.GoObject();
                    CUIInformationBanner.Instance.Close();
                }
                else if (!CCLConnect.Listener.Connected && CCLConnect.Listener.Disconnected == true)
                {
                    Debug.Log("Connected Error");
                    this.m_bServerConnect = false;
                    m_cHomeTown.m_bWait = false;
                    m_cHomeTown.m_bConnectError = true;
                    return;
                }
            }

            //遷移処理
            if (m_cHomeTown.m_bJump)
            {
                // The flag is cleared before the search, so a hit name with no table row simply
                // drops the jump.
                m_cHomeTown.m_bJump = false;

                for (int count = 0; count < this.m_ppsBranchTable.GetLength(0); count++)
                {
                    if (this.m_sHitName == this.m_ppsBranchTable[count, 0])
                    {
                        // The relay point is saved under the target section name before the jump.
                        CLocalSaveData.SaveRelayPoint(this.m_ppsBranchTable[count, 1]);
                        ConsoleInput.AddText("jump " + m_ppsBranchTable[count, 1]);
                        base.OnClickJumpSect(this.m_ppsBranchTable[count, 1]);
                        return;
                    }
                }
            }
            return;
        }

        /// <summary> [バナー]クリック時イベント </summary>
        public void OnClickBanner(int[] id)
        {
            // Passes id[0] through and turns id[1] == 1 into the boolean argument, so the array
            // needs at least two elements; OnJumpResultBanner below does the same under a
            // different analytics event.
            MetapsAnalyticsScript.TrackEvent("UnitPackBanner", "Open");
            CMenuMan.Instance.Set3DCameraControl(false);
            CSect_PurchaseItemStorePackDetail.ChangeSectionFromBannar(id[0], id[1] == 1 ? true : false);
        }

        /// <summary> [バナー]クリック時イベント </summary>
        public void OnJumpResultBanner(int[] id)
        {
            MetapsAnalyticsScript.TrackEvent("BannerNextBattle", "Open");
            CMenuMan.Instance.Set3DCameraControl(false);
            CSect_PurchaseItemStorePackDetail.ChangeSectionFromBannar(id[0], id[1] == 1 ? true : false);
        }

        /// <summary>アークベリー確認ダイアログのコールバック</summary>
        public void OnClickBonusRewardPurchase()
        {
            MetapsAnalyticsScript.TrackEvent("ArcberryChallenge", "Open");
            // Shows a spend-resource dialog priced from m_SingleItem.arkBerryBoostPrice. Only a
            // yes answer starts PurchaseArkBerry, whose result comes back to
            // OnReceiveBonusRewardPurchase.
            CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo(
                TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 434),
                TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 435),
                CWebAPIAccess.Instance.m_SingleItem.arkBerryBoostPrice,
                (isYes) =>
                {
                    if (isYes == true)
                    {
                        CWebAPIAccess.Instance.PurchaseArkBerry(OnReceiveBonusRewardPurchase);
                    }
                },
                TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 433)
            );
        }

        /// <summary>
        /// アークベリー購入結果
        /// </summary>
        public void OnReceiveBonusRewardPurchase(CWebAPIAccess.ePURCHASERESULT result)
        {
            // SUCCESS plays the bonus reward start once the OK dialog closes, whatever value the
            // callback gets. NOT_ENOUGH_MONEY opens the shortage window, and OVER_LIMIT and any
            // other result share the default message.
            switch (result)
            {
                case CWebAPIAccess.ePURCHASERESULT.SUCCESS:
                    CUIYesNoOkWindow.Instance.OpenOk(
                        TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 434),
                        TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 438),
                        (isOk) => 
                        {
                            CUIGuideWorldBattleWindow.Instance.PlayBonusRewardStart();
                        }
                    );
                    break;
                case CWebAPIAccess.ePURCHASERESULT.OVER_LIMIT:
                default:
                    CUIYesNoOkWindow.Instance.OpenOk(
                        TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 434),
                        TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 428)
                    );
                    break;
                case CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY:
                    CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
                    break;
            }
        }
    }
}
