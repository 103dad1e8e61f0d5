/*
 * Region codes stored as a byte, from EN = 0 to TH = 9.
 */
namespace Ord.Common
{
    public enum eKpiRegion : byte
    {
        EN,
        JA,
        TW,
        DE,
        ES,
        FR,
        KR,
        PT,
        RU,
        TH,
    }
}
