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
        NONE,

        /// <summary>
        /// 相手からフォローされている
        /// </summary>
        FOLLOW,

        /// <summary>
        /// 相手からブロックされている
        /// </summary>
        BLACK,

        /// <summary>
        /// 相手をフォローしている
        /// </summary>
        FOLLOWER,

        /// <summary>
        /// 相互フォロー
        /// </summary>
        MUTUALLY,

        /// <summary>
        /// 非公開フォロー
        /// </summary>
        REGIST_BLIND_FOLLOW,
    }
}
