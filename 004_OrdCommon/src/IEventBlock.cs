using System.IO;

namespace Ord.Common
{
    /// <summary>
    /// FMのイベントブロック用インターフェース
    /// </summary>
    public interface IEventBlock
    {
        /// <summary>
        /// データをストリームに書き込む
        /// </summary>
        /// <param name="bw"></param>
        void Serialize(BinaryWriter bw);

        /// <summary>
        /// ストリームからデータを読み込む
        /// </summary>
        /// <param name="br"></param>
        void Deserialize(BinaryReader br);

        /// <summary>
        /// イベントID
        /// </summary>
        byte event_id { get; }

    }
}
