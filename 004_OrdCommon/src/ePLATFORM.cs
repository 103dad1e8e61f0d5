/*
 * Client platform as a byte, from UNKNOWN = 0 to FACEBOOK = 3.
 */
namespace Ord.Common
{
    /// <summary>
    /// ログインClient装置種類
    /// </summary>
    public enum ePLATFORM : byte
    {
        UNKNOWN,
        ANDROID,
        IOS,
        FACEBOOK
    }
}
