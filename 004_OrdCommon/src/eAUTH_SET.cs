/*
 * Authentication pairings stored as a byte, numbered 0 to 3.
 */
namespace Ord.Common
{
   /// <summary>
    /// 認証方式
    /// </summary>
    public enum eAUTH_SET : byte
    {
        ANDROID_ANDROID,
        ANDROID_FACEBOOK,
        FACEBOOK_ANDROID,
        FACEBOOK_FACEBOOK,
    }
}
