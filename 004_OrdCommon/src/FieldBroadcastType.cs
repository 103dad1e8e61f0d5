namespace Ord.Common
{
    /// <summary>
    /// Bit flags that can be combined, for example Conclusion | Timeup = 3. The highest flag is 1
    /// &lt;&lt; 7, so every value fits in one byte.
    /// </summary>
    public enum FieldBroadcastType
    {
        /// <summary>
        /// なし
        /// </summary>
        None        = 0,

        /// <summary>
        /// バトル決着
        /// </summary>
        Conclusion  = 1 << 0,

        /// <summary>
        /// ゲーム終了
        /// </summary>
        Timeup      = 1 << 1,

        /// <summary>
        /// ゲーム開始
        /// </summary>
        FieldStart  = 1 << 2,

        /// <summary>
        /// ゲーム停止
        /// </summary>
        FieldStop   = 1 << 3,

        /// <summary>
        /// Userの入室
        /// </summary>
        JoinUser    = 1 << 4,

        /// <summary>
        /// Userの離脱
        /// </summary>
        LeaveUser   = 1 << 5,
        
        /// <summary>
        /// Reserve 1
        /// </summary>
        Reserve1    = 1 << 6,
        
        /// <summary>
        /// Reserve 2
        /// </summary>
        Reserve2    = 1 << 7
    }
}
