namespace Ord.Common
{
    /// <summary>
    /// Fieldの状態
    /// </summary>
    public enum FieldState : byte
    {
        /// <summary>
        /// Numbered from 0 in the listed order; reordering changes the stored values.
        /// </summary>
        GAME,
        RESULT,
        WAIT,
        /// <summary>
        /// フィールドに入っていない（クライアント）
        /// </summary>
        NO_ENTRY,
    }
}
