namespace Ord.Common
{
    /// <summary>
    /// Fieldのモード
    /// </summary>
    public enum FieldMode : byte
    {
        /// <summary>
        /// Stored as a byte; appending new modes at the end keeps the existing numbers unchanged.
        /// </summary>
        Unknown,            //!< なし
        GodLevel,           //!< ランダム協力戦
        GodRank,            //!< 神rank戦
        BestPoint3,         //!< ベストポイント戦3
        BestPoint5,         //!< ベストポイント戦5
        Marathon,           //!< マラソン戦
        CooperationAll,     //!< 2P
        RaceSingle,         //!< 個人戦
        RaceGroup,          //!< チーム戦
        Quest,              //!< イベントクエスト
        FieldMode_1P,       //!< オフライン（1P）
        LOCAL,              //!< ローカルのランキング表示（クライアント）
    }
}
