namespace Ord.Common
{
    /// <summary>
    /// 相手からみてのステータス
    /// </summary>
    public enum eRivalStatus
    {
        /// <summary>
        /// 関係なし
        /// </summary>
        eRs_NONE,

        /// <summary>
        /// 相手からフォローされている
        /// </summary>
        eRs_FOLLOW,

        /// <summary>
        /// 相手からブロックされている
        /// </summary>
        eRs_BLACK,

        /// <summary>
        /// 相手をフォローしている
        /// </summary>
        eRs_FOLLOWER,

        /// <summary>
        /// 相互フォロー
        /// </summary>
        eRs_MUTUALLY,
    }
}
