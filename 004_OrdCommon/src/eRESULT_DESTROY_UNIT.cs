namespace Ord.Common
{
    /// <summary>
    /// 分解の実行結果
    /// </summary>
    public enum eRESULT_DESTROY_UNIT : byte
    {
        /// <summary>
        /// 分解しました。
        /// </summary>
        SUCCEEDED,

        /// <summary>
        /// 分解できません。 
        /// </summary>
        FAILED,

        /// <summary>
        /// ユニットがパーティ内に部隊に含まれています。 
        /// </summary>
        FAILED_UNIT_IN_TROOP,

        /// <summary>
        /// スペシャルユニットを使用しています。 
        /// </summary>
        FAILED_SPECIAL_UNIT,
    }
}
