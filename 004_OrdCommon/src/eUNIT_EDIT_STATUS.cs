namespace Ord.Common
{
    /// <summary>
    /// ユニットなどの編集情報
    /// </summary>
    public enum eUNIT_EDIT_STATUS : byte
    {
        /// <summary>
        /// お気に入りに登録
        /// </summary>
        FAVORITE    = 0x01 << 0,

        /// <summary>
        /// Reserve1
        /// </summary>
        RESERVE1    = 0x01 << 1,

        /// <summary>
        /// Reserve2
        /// </summary>
        RESERVE2    = 0x01 << 2,

        /// <summary>
        /// Reserve3
        /// </summary>
        RESERVE3    = 0x01 << 3,

        /// <summary>
        /// Reserve4
        /// </summary>
        RESERVE4    = 0x01 << 4,

        /// <summary>
        /// Reserve5
        /// </summary>
        RESERVE5    = 0x01 << 5,

        /// <summary>
        /// Reserve6
        /// </summary>
        RESERVE6    = 0x01 << 6,

        /// <summary>
        /// Reserve7
        /// </summary>
        RESERVE7    = 0x01 << 7
    }
}
