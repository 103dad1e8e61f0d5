namespace Ord.Common
{
    /// <summary>
    /// マイハンター処理の結果
    /// </summary>
    public enum eRESULT_RIVAL : byte
    {
        /// <summary>
        /// 成功
        /// </summary>
        OK,

        /// <summary>
        /// 失敗
        /// </summary>
        ERROR,

        /// <summary>
        /// ユーザーIDが無い
        /// </summary>
        INVALID_PLAYER_ID,

        /// <summary>
        /// プレイヤー見つかりません
        /// PlayerInfoがまだキャッシュされてなかったりしたら
        /// まだIDがあるのにここを返す可能性はあります
        /// </summary>
        NOT_FOUND,

        /// <summary>
        /// 自分が相手をブロック中
        /// </summary>
        BLOCK,

        /// <summary>
        /// 相手が自分をブロック中
        /// </summary>
        BLOCKED,

        /// <summary>
        /// 自分のフォロー数が限界
        /// </summary>
        LIMIT_FOLLOW,

        /// <summary>
        /// 自分のフォロワー数が限界
        /// </summary>
        LIMIT_FOLLOWER,

        /// <summary>
        /// 自分のブラックリスト数が限界
        /// </summary>
        LIMIT_BLACKLIST,
    }
}
