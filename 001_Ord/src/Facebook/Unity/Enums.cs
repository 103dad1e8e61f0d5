/*
 * Enums for platform, HTTP verb, Open Graph action and share dialog mode; only ShareDialogMode
 * gives explicit values, 0 through 3.
 */
namespace Facebook.Unity
{
    public enum FacebookUnityPlatform
    {
        Unknown,
        Android,
        IOS,
        WebGL,
        WebPlayer,
    }

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }

    public enum OGActionType
    {
        SEND,
        ASKFOR,
        TURN,
    }

    public enum ShareDialogMode
    {
        AUTOMATIC = 0,
        NATIVE = 1,
        WEB = 2,
        FEED = 3,
    }
}
