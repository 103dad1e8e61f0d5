/*
 * Holds one party's state as received: party and owner IDs, absolute X/Z position and angle as
 * doubles, the tap-state bit field and a lag-compensation count. CCLMemory.LerpATBuff reads these
 * from FC entries and writes blended values into AT entries field by field, so the class carries
 * both received and derived states.
 */
namespace Ord.Client.Network
{
    /// <summary>
    /// サーバから受信したパラメータを格納する構造体
    /// </summary>
    [System.Serializable]
    public class COneNotify
    {
        public string   m_sPartyID;             /*!<    プレイヤーのパーティID            */
        public string   m_sOwnerUserID;         /*!<    オーナープレイヤーのユーザーID    */
        public double   m_fAbsX;                /*!<    Ｘ絶対座標     */
        public double   m_fAbsZ;                /*!<    Ｚ絶対座標     */
        public double   m_fAbsAngle;            /*!<    絶対角度    */
        public int      m_iTapStateRecv;        /*!<    送られてきた入力情報。BitField。各スキル入力状態(予約スキルID含む)/自律移動入力状態/スクリーンタップ状態/各スキル選択入力状態/ユニット移動入力状態などを格納 */
        public int      m_iLagCompensation;     /*!< サーバ上でのラグ補正回数(デバッグ用) */

        /// <summary>
        /// Strings start empty rather than null; the numeric fields keep their default of 0.
        /// </summary>
        public COneNotify()
        {
            m_sPartyID = string.Empty;
            m_sOwnerUserID = string.Empty;
        }
        public COneNotify(string sPartyID, string sOwnerUserID, double fX, double fZ, double fAngle, int iTapState, int iLagCompensation)
        {
            Init(sPartyID, sOwnerUserID, fX, fZ, fAngle, iTapState, iLagCompensation);
        }
        /// <summary>
        /// Copies every field from pNotify through Init, so pNotify must not be null.
        /// </summary>
        public COneNotify(COneNotify pNotify)
        {
            Init(pNotify.m_sPartyID, pNotify.m_sOwnerUserID, pNotify.m_fAbsX, pNotify.m_fAbsZ, pNotify.m_fAbsAngle, pNotify.m_iTapStateRecv, pNotify.m_iLagCompensation);
        }

        public void Init(string sPartyID, string sOwnerUserID, double fX, double fZ, double fAngle, int iTapState, int iLagCompensation)
        {
            m_sPartyID = sPartyID;
            m_sOwnerUserID = sOwnerUserID;
            m_fAbsX = fX;
            m_fAbsZ = fZ;
            m_fAbsAngle = fAngle;
            m_iTapStateRecv = iTapState;
            m_iLagCompensation = iLagCompensation;
        }
    }

}
