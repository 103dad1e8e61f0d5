/*
 * Server types as a byte, from EST_UNKNOWN = 0 up to EST_RS = 5.
 */
namespace Ord.Common
{
    /// <summary>
    /// サーバータイプ
    /// </summary>
    public enum eSERVER_TYPE : byte
    {
        EST_UNKNOWN = 0,

        EST_C2,

        EST_GS,

        EST_DS,

        EST_FS,

        EST_RS,
    }
}
