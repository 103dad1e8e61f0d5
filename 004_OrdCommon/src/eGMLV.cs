namespace Ord.Common
{
    /// <summary>
    /// GMの権限を表す
    /// </summary>
    public enum eGMLV : int
    {
        /// <summary>
        /// 最高権限
        /// </summary>
        ADMINISTRATOR,

        /// <summary>
        /// スタッフ
        /// </summary>
        STAFF,

        /// <summary>
        /// 一般ユーザー
        /// </summary>
        GENERAL,
        
        /// <summary>
        /// BAN
        /// </summary>
        BAN,
    }
}
