/*
 * A single front for the battle field's on-field displays, forwarding each call to one of two
 * managers on the same GameObject. The 2D manager handles party names, HP and mana bars, damage
 * numbers, gimmick gauges, status and emotion icons, stamps, battle-point pickups and ace crowns.
 * The 3D manager handles target lines, march and sub-march lines, destination points, move-target
 * markers, enemy skill-range meshes and the player's attack-range circle. Both managers are
 * fetched in Awake, so the forwarding methods need Awake to have run first. NoRender hides or
 * shows both managers and this object together.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render.Data.RenderClass;
using Ord.Client.Render.Effect;

namespace Ord.Client.Render.UI
{
    public class CCommonFieldObject : MonoBehaviour {

        private CBattleField2DObjectsManager m_2DFieldObjectMan;
        public  CBattleField2DObjectsManager Field2DObjectMan {
            get {
                // Fetches the manager on first use, so Field2DObjectMan works even if read before
                // Awake; the 3D property has no such fallback and is null until Awake.
                m_2DFieldObjectMan = m_2DFieldObjectMan ?? GetComponent<CBattleField2DObjectsManager>();
                return m_2DFieldObjectMan;
            }
        }
        private CBattleField3DObjectsManager m_3DFieldObjectMan;
        public  CBattleField3DObjectsManager Field3DObjectMan {
            get {
                return m_3DFieldObjectMan;
            }
        }

        /// <summary>
        /// Transforms of this object and its children "2DObject" and "3DObject"; Awake fails if
        /// either child is missing.
        /// </summary>
        private Transform m_RMCommonFieldObjectTrans;
        private Transform m_RMCommonFieldObjectTrans_2D;
        private Transform m_RMCommonFieldObjectTrans_3D;

        /// <summary>
        /// The opposite of the last NoRender value applied; starts true from Awake.
        /// </summary>
        private bool m_isRender;

        public bool NoRender {
            set {
                // Only acts when the request changes the state. Starting visible (true), NoRender
                // = true hides; a second true finds false != true and does nothing; then false
                // finds false == false and shows again.
                if (m_isRender == value) {
                    m_isRender = !value;
                    Field2DObjectMan.NoRender = value;
                    Field3DObjectMan.NoRender = value;
                    // Deactivating this object also deactivates its children and stops this
                    // component's Update.
                    m_RMCommonFieldObjectTrans.gameObject.SetActive(m_isRender);
                }
            }
        }

        void Awake() {
            m_RMCommonFieldObjectTrans = this.transform;
            m_RMCommonFieldObjectTrans_2D = m_RMCommonFieldObjectTrans.FindChild("2DObject").transform;
            m_RMCommonFieldObjectTrans_3D = m_RMCommonFieldObjectTrans.FindChild("3DObject").transform;
            m_2DFieldObjectMan = this.GetComponent<CBattleField2DObjectsManager>();
            m_3DFieldObjectMan = this.GetComponent<CBattleField3DObjectsManager>();
            m_isRender = true;
        }

        void Update() {
        }
        public void ResetData() {
            // Uses the fields set in Awake directly, not the lazy property, so it needs Awake to
            // have run.
            m_2DFieldObjectMan.ResetData();
            m_3DFieldObjectMan.ResetData();
        }

        /// <summary>
        /// 戦闘開始時の配置を生成
        /// </summary>
        public void GameStartSetting() {
            // Sets up the starting layout when a battle begins; the 2D manager does the work.
            m_2DFieldObjectMan.GameStartSetting();
        }

        /// <summary>
        /// BP獲得演出を生成
        /// </summary>
        public void CreateBattlePointGet(eBATTLEPOINT_CATEGORY icon, int num) {
            m_2DFieldObjectMan.CreateBattlePointGet(icon, num);
        }

        //名前表示ここから

        /// <summary>
        /// 部隊名を表示＋表示更新
        /// </summary>
        public void SetPartyName(int partyNo, string partyName, bool isRender, float scale = 1.0f) {
            m_2DFieldObjectMan.SetPartyName(partyNo, partyName, isRender, scale);
        }
        /// <summary>
        /// 部隊名の表示切り替え
        /// </summary>
        public void SetPartyNameRender(int partyNo, bool isRender) {
            m_2DFieldObjectMan.SetPartyNameRender(partyNo, isRender);
        }

        //HPバー表示ここから

        /// <summary>
        /// 部隊HPを表示
        /// </summary>
        public void SetPartyHPBar(int partyNo, float value, bool isRender, int unitNum = 4) {
            m_2DFieldObjectMan.SetPartyHPBar(partyNo, value, isRender, unitNum);
        }


        /// <summary>
        /// 部隊HPバーの表示切り替え
        /// </summary>
        public void SetPartyHPRender(int partyNo, bool isRender) {
            m_2DFieldObjectMan.SetPartyHPRender(partyNo, isRender);
        }

        /// <summary>
        /// ダメージ数値を生成するための関数(部隊)
        /// </summary>
        public void CreateDamageValueParty(int partyNo, int value, eATTACK_CATEGORY attack, bool isSkill = false) {
            m_2DFieldObjectMan.CreateDamageValueParty(partyNo, value, attack, isSkill);
        }

        /// <summary>
        /// ダメージ数値を生成するための関数(ギミック用)
        /// </summary>
        public void CreateDamageValueGimmick(int gimmickNo, int value, eATTACK_CATEGORY attack, bool isSkill = false) {
            m_2DFieldObjectMan.CreateDamageValueGimmick(gimmickNo, value, attack, isSkill);
        }

        /// <summary>
        /// ダメージ数値をベース部隊に合わせて生成
        /// </summary>
        public void CreateDamageValueLabel(int no, int value, eATTACK_CATEGORY attack, bool isSkill = false) {
            // Same call as CreateDamageValueParty, so no is treated as a party number.
            m_2DFieldObjectMan.CreateDamageValueParty(no, value, attack, isSkill);
        }
        /// <summary>
        /// Places the number at a given position instead of over a party.
        /// </summary>
        public void CreateDamageValueLabel(Vector3 pos, int value, eATTACK_CATEGORY attack, bool isSkill = false) {
            m_2DFieldObjectMan.CreateDamageValueLabel(pos, value, attack, isSkill);
        }

        /// <summary>
        /// ギミックゲージを更新するための関数
        /// </summary>
        public void UpdateGimmickGuage(int gimmickNo, float occupationRange, bool isRender, float westValue, float eastValue = 1.0f) {
            // Goes through the lazy Field2DObjectMan property, unlike the other 2D forwards, which
            // read the field.
            Field2DObjectMan.UpdateGimmickGuage(gimmickNo, occupationRange, isRender, westValue, eastValue);
        }
        /// <summary>
        /// 状態異常等のステータスアイコンを更新する
        /// </summary>
        public void UpdateStatusIcon(int unitNo, int partyNo, Vector3 pos, bool isRender) {
            // Updates the status-icon display for one unit of one party at the given position.
            m_2DFieldObjectMan.UpdateStatusIcon(unitNo, partyNo, pos, isRender);
        }

        public void AddStatusIcon(int unitNo, eCONDITION_ICON icon) {
            // Adds a condition icon to one unit's list of icons.
            m_2DFieldObjectMan.AddStatusIcon(unitNo, icon);
        }

        public void CreateStampObject(eSTAMP_NAME stamp, Vector3 pos) {
            m_2DFieldObjectMan.CreateStampObject(stamp, pos);
        }

        /// <summary>
        /// エースユニットの頭上に王冠を出す
        /// </summary>
        /// <param name="westCrownPartyNo"></param>
        /// <param name="eastCrownPartyNo"></param>
        public void UpdateAceCrownParty(int westCrownPartyNo, int eastCrownPartyNo) {
            m_2DFieldObjectMan.UpdateAceCrownParty(westCrownPartyNo, eastCrownPartyNo);
        }

        /// <summary>
        /// アース王冠の見える、非表示のチーム指定
        /// </summary>
        /// <param name="isWestView"></param>
        /// <param name="isEastView"></param>
        /// <param name="playerTeam"></param>
        public void SetAceCrownRender(bool isWestView, bool isEastView, eTEAMID playerTeam= eTEAMID.NULL_TEAM) {
            // playerTeam defaults to NULL_TEAM when left out.
            m_2DFieldObjectMan.SetAceCrownRender(isWestView, isEastView, playerTeam);
        }

        public void CreateEmotionIcon(int partyNo, eEMOTION icon, bool isRender) {
            m_2DFieldObjectMan.CreateEmotionIcon(partyNo, icon, isRender);
        }

        /// <summary>
        /// 部隊マナバーを生成するための関数
        /// </summary>
        public void SetPartyManaValue(int partyNo, int value, bool isRender, int atkValue = 0) {
            // The manager takes atkValue before isRender, so the arguments are reordered here.
            m_2DFieldObjectMan.SetPartyManaValue(partyNo, value, atkValue, isRender);
        }

        /// <summary>
        /// 部隊マナバーの表示切り替え
        /// </summary>
        public void SetManaValueRender(int partyNo, bool isRender) {
            m_2DFieldObjectMan.SetManaValueRender(partyNo, isRender);
        }

        /// <summary>
        /// ターゲットのマーカーを生成する機能
        /// </summary>
        public int CreateTargetLine(Vector3 from, Vector3 to, eBELONGPARTY belongParty) {
            // The returned number identifies the line for UpdateTargetLine and DeleteTargetLine.
            return m_3DFieldObjectMan.CreateTargetLine(from, to, belongParty);
        }
        public void UpdateTargetLine(int updateNo, Vector3 from, Vector3 to) {
            m_3DFieldObjectMan.UpdateTargetLine(updateNo, from, to);
        }
        public void DeleteTargetLine(int deleteNo) {
            m_3DFieldObjectMan.DeleteTargetLine(deleteNo);
        }
        public void ClearAllTargetLine() {
            m_3DFieldObjectMan.ClearAllTargetLine();
        }

        /// <summary>
        /// ミッションの目標に表示した光を移動させるための機能
        /// </summary>
        public void SetDestinationPoint(Vector3[] fromPos, Vector3 toPos) {
            // fromPos may hold several start points, all leading to the one toPos.
            m_3DFieldObjectMan.SetDestinationPoint(fromPos, toPos);
        }
        /// <summary>
        /// 寄り道イベント用マーチライン機能
        /// </summary>
        public void SetSubMarchLinePoint(Vector3[] PosArray) {
            m_3DFieldObjectMan.SetSubMarchLinePoint(PosArray);
        }

        /// <summary>
        /// 寄り道マーチラインの経路上の遷移度をセット
        /// </summary>
        public void SetSubMarchLineDoneRate(float rate) {
            // rate sets how far along the sub-march route the line is marked as passed.
            m_3DFieldObjectMan.SetSubmarchLineDoneRate(rate);
        }
        public void HideSubmarchLine() {
            m_3DFieldObjectMan.HideSubMarchLine();
        }
        public void SetMarchLineWidth(float width) {
            m_3DFieldObjectMan.SetMarchLineWidth(width);
        }
        public void SetSubMarchLineWidth(float width) {
            m_3DFieldObjectMan.SetSubMarchLineWidth(width);
        }
        public void SetSubMarchLineColor(Color color) {
            m_3DFieldObjectMan.SetSubMarchLineColor(color);
        }

        public void CreateMoveTargetObject(int no, Vector3 pos, bool isFingerMode) {
            // no identifies the marker for a later DeleteMoveTargetObject.
            m_3DFieldObjectMan.CreateMoveTargetObject(no, pos, isFingerMode);
        }

        public void DeleteMoveTargetObject(int no) {
            m_3DFieldObjectMan.DeleteMoveTargetObject(no);
        }

        public void AllDeleteMoveTargetObject() {
            m_3DFieldObjectMan.AllDeleteMoveTargetObject();
        }

        public void CreateEnemySkillRangeMesh(int unitNo, eSHAPE shape, float param1, float param2, Vector3 offVector) {
            // Forwards the shape and its two parameters for one unit's enemy skill-range mesh.
            m_3DFieldObjectMan.CreateEnemySkillRangeMesh(unitNo, shape, param1, param2, offVector);
        }

        public void UpdatePlayerAttackRangeCircle(float range, bool isEnemyIn, bool isRender = true) {
            // isEnemyIn reports whether an enemy is inside range; isRender defaults to true.
            m_3DFieldObjectMan.UpdatePlayerAttackRangeCircle(range, isEnemyIn, isRender);
        }
    }

}
