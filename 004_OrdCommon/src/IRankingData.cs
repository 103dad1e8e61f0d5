/*
 * A ranking entry with user and score that can render CSV, compare with another entry, and write
 * or read binary.
 */
using System.IO;

namespace Ord.Common
{
    public interface IRankingData
    {
        //メンバ変数
        int UserID { get; set; }
        int Score { get; set; }

        //メソッド
        string ToCSV();
        int CompareTo(IRankingData data);

        void Write(BinaryWriter bw);
        void Read(BinaryReader br);
    }
}
