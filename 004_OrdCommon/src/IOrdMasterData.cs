namespace Ord.Common
{
    /// <summary>
    /// 各マスターデータの基底クラスです
    /// </summary>
    public interface IOrdMasterData
    {
        /// <summary>
        /// The row ID taken from the first CSV column; the master tables use it as the dictionary
        /// key.
        /// </summary>
        int ID { get; }

        /// <summary>
        /// マスタからの文字列配列を指定されたデータ型の
        /// インスタンスのいずれかのフィールドに代入する
        /// </summary>
        /// <param name="masterData">マスタからの文字列配列</param>
        void Set(string[] masterData);
    }
}
