namespace com.garnorex.auth
{
    /// <summary>
    /// 端末認証の種類
    /// 端末認証で、使用している端末識別子の種類を宣言するための識別子。
    /// sub_category0 としてセットする際は on_ プレフィックスをつけること。
    /// (例) on_android
    /// 
    /// 試験状態なのでシステムで何かする為に利用しないで下さい。
    /// 
    /// </summary>
    public enum AuthenticationType
    {
        /// <summary>通常端末認証</summary>
        None,
        /// <summary>マスター端末認証</summary>
        Master,	// on_master
        /// <summary>Android端末認証</summary>
        Android,	// on_android
        /// <summary>Apple(iphone/ipad)端末認証</summary>
        Ios,	// on_ios
    }
}
