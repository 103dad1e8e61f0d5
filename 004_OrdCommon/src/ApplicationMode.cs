namespace Ord.Common
{
    /// <summary>
    /// アプリケーションの稼働モード
    /// </summary>
    public enum ApplicationMode
    {
        /// <summary>
        /// デバッグ
        /// </summary>
        Debug,
        /// <summary>
        /// リリース
        /// </summary>
        Release,
        /// <summary>
        /// レビュー
        /// </summary>
        Review,
    }
}
