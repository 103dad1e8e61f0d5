/*
 * Controls which victory-condition gauge the battle screen shows and passes setup calls on to the
 * matching gauge component. Awake finds the team battle point, force, boss and subjugation gauges
 * and the condition label by fixed child names, and the other methods rely on those references.
 * ResetData returns the display to the team battle point gauge and resets every gauge, while
 * SetGuageType later shows exactly one gauge for the chosen condition or none at all. The
 * condition label appears only while non-empty text has been set.
 */
using UnityEngine;
using Ord.Common.Enum;

namespace Ord.Client.Render.UI
{
    public class CUIVictoryGuageManager : MonoBehaviour
    {
        #region ゲージタイプ定義
        /// <summary>
        /// Written by SetGuageType; nothing in this class reads it back.
        /// </summary>
        private eBATTLECONDITION m_GuageType = eBATTLECONDITION.FIGHTGAUGEFULL;

        #endregion

        #region コンポーネント
        private CUITeamBattlePoint m_TeamBattlePt;
        private CUIForceGuage m_ForceGuage;
        private CUIBossGuage m_BossGuage;
        private CUISubjugationGauge m_SubjugationGuage;
        private UILabel m_VictoryConditionLabel;
        #endregion

        #region 勝利条件ラベルのテキスト
        private string m_VictoryConditionText = string.Empty;
        #endregion

        #region コンポーネント初期化
        /// <summary>
        /// コンポーネント設定
        /// </summary>
        private void Awake()
        {
            // All five children must exist under these exact names, or the calls to GetComponent
            // fail during Awake.
            m_TeamBattlePt = transform.FindChild("TeamBattlePoint").GetComponent<CUITeamBattlePoint>();
            m_ForceGuage = transform.FindChild("ForceGuage").GetComponent<CUIForceGuage>();
            m_BossGuage = transform.FindChild("BossGuage").GetComponent<CUIBossGuage>();
            m_SubjugationGuage = transform.FindChild("SubjugationGuage").GetComponent<CUISubjugationGauge>();
            m_VictoryConditionLabel = transform.FindChild("VictoryConditionLabel").GetComponent<UILabel>();


            // Each gauge is switched on once, which lets Unity run its Awake if it started
            // inactive, and then all but the team battle point gauge are hidden again.
            m_TeamBattlePt.gameObject.SetActive(true);
            m_ForceGuage.gameObject.SetActive(true);
            m_BossGuage.gameObject.SetActive(true);
            m_SubjugationGuage.gameObject.SetActive(true);

            m_ForceGuage.gameObject.SetActive(false);
            m_BossGuage.gameObject.SetActive(false);
            m_SubjugationGuage.gameObject.SetActive(false);
        }
        #endregion
        #region Unityライフサイクル
        /// <summary>
        /// 初期化
        /// </summary>
        void Start()
        {
            
        }

        /// <summary>
        /// 毎フレーム実行
        /// </summary>
        void Update()
        {
            
        }
        #endregion
        #region パブリック関数

        /// <summary>
        /// データリセット
        /// </summary>
        /// <remarks>戦闘開始時初期化処理</remarks>
        public void ResetData()
        {
            // Only the team battle point gauge stays visible, and the label is hidden until
            // SetConditionText is called with text.
            m_TeamBattlePt.gameObject.SetActive(true);
            m_ForceGuage.gameObject.SetActive(false);
            m_BossGuage.gameObject.SetActive(false);
            m_SubjugationGuage.gameObject.SetActive(false);
            m_VictoryConditionLabel.gameObject.SetActive(false);

            // Gauges are reset even while hidden, so a later SetGuageType shows them in their
            // reset state.
            m_TeamBattlePt.ResetData();
            m_ForceGuage.ResetData();
            m_BossGuage.ResetData();
            m_SubjugationGuage.ResetData();
        }

        /// <summary>
        /// 戦闘開始時演出
        /// </summary>
        public void GameStart()
        {
            m_TeamBattlePt.GameStart();
        }

        /// <summary>
        /// ゲージの表示切り替え
        /// </summary>
        /// <param name="isRender">表示するか</param>
        public void SetGuageRender(bool isRender)
        {
            // Switches this whole object, so every gauge and the label hide or show together.
            this.gameObject.SetActive(isRender);
        }

        /// <summary>
        /// 誰が取ったか
        /// </summary>
        /// <param name="towerGetParty">誰が取ったんや!!</param>
        public void PlayTowerGetAction(eBELONGPARTY towerGetParty)
        {
        }

        /// <summary>
        /// ターゲットアイコンを画像名で指定
        /// </summary>
        /// <param name="iconName"></param>
        public void SetTargetIconName(string iconName)
        {
            m_BossGuage.SetTargetIcon(iconName);
        }

        /// <summary>
        /// 提示勝利条件が掃討戦だった時敵撃破数の最大値を教えて
        /// </summary>
        /// <param name="max"></param>
        public void SetSubjugationGaugeMaxNum(int max)
        {
            m_SubjugationGuage.SetSubjugationMax(max);
        }

        /// <summary>
        /// BPゲージにロックマーク設定
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="set"></param>
        public void SetLockBPMark(eBATTLEMODE mode ,bool set)
        {
            // Only single mode passes the flag on; every other mode always clears the red team
            // lock.
            switch (mode)
            {
                case eBATTLEMODE.SINGLE:
                    m_TeamBattlePt.SetRedTeamLock(set);
                    break;
                default :
                    m_TeamBattlePt.SetRedTeamLock(false);
                    break;
            }
        }

        /// <summary>
        /// ゲージのタイプを設定
        /// </summary>
        /// <param name="type"></param>
        public void SetGuageType(eBATTLECONDITION type)
        {
            // All gauges are hidden first so exactly one, or none, ends up visible.
            m_TeamBattlePt.gameObject.SetActive(false);
            m_ForceGuage.gameObject.SetActive(false);
            m_BossGuage.gameObject.SetActive(false);
            m_SubjugationGuage.gameObject.SetActive(false);

            switch (type)
            {
                case eBATTLECONDITION.TEAMBATTLEPOINT:
                    m_TeamBattlePt.gameObject.SetActive(true);
                        break;
                // Both battle point conditions share the team battle point gauge.
                case eBATTLECONDITION.FIGHTGAUGEFULL:
                    m_TeamBattlePt.gameObject.SetActive(true);
                        break;
                case eBATTLECONDITION.DEFEAT_ENEMYPARTY:
                    m_BossGuage.gameObject.SetActive(true);
                        break;
                case eBATTLECONDITION.DEFEAT_ALLENEMY:
                    m_SubjugationGuage.gameObject.SetActive(true);
                        // Condition values without a case leave every gauge hidden.
                        break;
            }
            m_GuageType = type;
        }

        /// <summary>
        /// 勝利条件のテキストを設定
        /// </summary>
        /// <param name="text"></param>
        public void SetConditionText(string text)
        {
            // Null or empty text hides the label and keeps its old text, which reappears if the
            // label is shown again.
            if (string.IsNullOrEmpty(text))
            {
                m_VictoryConditionLabel.gameObject.SetActive(false);
                return;
            }
            m_VictoryConditionLabel.gameObject.SetActive(true);
            m_VictoryConditionLabel.text = text;
        }
        #endregion
    }
}
