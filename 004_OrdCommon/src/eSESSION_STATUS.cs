namespace Ord.Common
{
    /// <summary>
    /// セッションステータス
    /// </summary>
    public enum eSESSION_STATUS : byte
    {
        /// <summary>
        /// 新規
        /// </summary>
        ESS_CREATE,

        /// <summary>
        /// 更新
        /// </summary>
        ESS_UPDATE,

        /// <summary>
        /// ログイン中
        /// </summary>
        ESS_EXISTS,

        /// <summary>
        /// 日またぎにより再ログイン必要
        /// </summary>
        ESS_NOT_FOUND,

        /// <summary>
        /// 別タイプ端末から再ログイン
        /// </summary>
        ESS_KEY_DIFFERENT,

        /// <summary>
        /// 端末も含めセッションデータ削除
        /// </summary>
        ESS_DELETE,

        /// <summary>
        /// エラー
        /// </summary>
        ESS_ERROR,
    }
}
