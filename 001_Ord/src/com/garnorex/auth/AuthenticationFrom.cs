/*
 * Explicit numbers 0 to 3 pin each member, so reordering the members keeps their values.
 */
namespace com.garnorex.auth
{
    /// <summary>
    /// 認証サーバーへのメッセージの最後につける、どこからの認証が行われているかを示す為の文字列。
    /// </summary>
    public enum AuthenticationFrom
    {
        None = 0,

        Mobile = 1,

        GarnorexAccount = 2,

        Facebook = 3,
    }
}
