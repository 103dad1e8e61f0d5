namespace Ord.Common
{
    /// <summary>
    /// 能力開発
    /// </summary>
    public enum eRESULT_CRAFT_UNIT : byte
    {
        /// <summary>
        /// 成功
        /// </summary>
        SUCCEEDED,

        /// <summary>
        /// 失敗
        /// </summary>
        FAILED,

        /// <summary>
        /// 不足失敗
        /// </summary>
        FAILED_LACK_OF_MATERIAL_AND_GP,

        /// <summary>
        /// ユニットを持ちすぎ
        /// </summary>
        FAILED_POSSESSION_LIMIT,

        /// <summary>
        /// スペシャルユニット
        /// </summary>
        FAILED_SPECIAL_UNIT,

        /// <summary>
        /// ユニットツリーに依存
        /// </summary>
        FAILED_UNIT_TREE,
    }
}
