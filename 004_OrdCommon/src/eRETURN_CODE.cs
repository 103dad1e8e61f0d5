namespace Ord.Common
{
    /// <summary>
    /// 各サーバーからクライアントに返す結果値
    /// 異常系判定に使用する
    /// </summary>
    public enum eRETURN_CODE : short
    {
        /// <summary>
        /// 特に問題ありません
        /// </summary>
        OK = 0,

        /// <summary>
        /// 何かよく解らない問題が発生しています
        /// </summary>
        ERROR,

        /// <summary>
        /// 宣言されてない
        /// </summary>
        UNKNOWN,

        /// <summary>
        /// These three slots fill values 3 to 5, so ERROR_PLAYERDATA_NOT_LOADING stays at 6.
        /// Removing any of them would shift every later code.
        /// </summary>
        RESERVED1,

        RESERVED2,

        RESERVED3,

        /// <summary>
        /// The values from here on continue in order: 6 to 9, then ERROR_ACCOUNT_BAN = 10 through
        /// ERROR_FOREIGN_IP = 14.
        /// </summary>
        ERROR_PLAYERDATA_NOT_LOADING,

        ERROR_MAINTENANCE,

        ERROR_SESSION_KEY_DIFFERENT,

        ERROR_SESSION_KEY_NOT_EXIST,

        /// <summary>
        /// アカウントBAN
        /// </summary>
        ERROR_ACCOUNT_BAN,

        /// <summary>
        /// バージョン違い
        /// </summary>
        ERROR_VERSION,

        /// <summary>
        /// ランダム協力戦中に切断後再ログインした
        /// </summary>
        ERROR_MATCHING,

        /// <summary>
        /// イベント開催終了によりマッチングできない。
        /// </summary>
        ERROR_MATCHING_EVENT_CLOSED,

        /// <summary>
        /// 国外IP
        /// </summary>
        ERROR_FOREIGN_IP,

        /// <summary>
        /// Codes the client maps to its own error issues (no response, DB errors, tank boost limits).
        /// </summary>
        eRETURN_NO_RESPONSE,

        eRETURN_DB_REGISTER,

        eRETURN_DB_UNEXPECTED,

        eRETURN_DS_INSUFFICIENT_MATERIALS,

        eRETURN_DS_PASS_TANK_BOOST_FULL,

        eRETURN_DS_PASS_TANK_BOOST_FIX
    }
}
