/*
 * Authentication types stored as a byte, where UNKNOWN is 0 and FACEBOOK is 5.
 */
namespace Ord.Common
{
    /// <summary>
    /// 認証タイプ
    /// </summary>
    public enum eAUTH_TYPE : byte
    {
        UNKNOWN,
        GARNOREX_AND,
        GARNOREX_IOS,
        GARNOREX_ACCOUNT_AND,
        GARNOREX_ACCOUNT_IOS,
        FACEBOOK,
    }
}
