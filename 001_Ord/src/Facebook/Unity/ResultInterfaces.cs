/*
 * Read-only result contracts. Every result carries error text, a parsed dictionary, the raw text
 * and a cancelled flag, and each sub-interface adds the fields of one kind of call.
 */
namespace Facebook.Unity
{
    using System.Collections.Generic;
    using UnityEngine;

    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }

        string RawResult { get; }

        bool Cancelled { get; }
    }

    /// <summary>
    /// Adds a callback id and is internal, so only this assembly can see it.
    /// </summary>
    internal interface IInternalResult : IResult
    {
        string CallbackId { get; }
    }

    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }

        string TargetUrl { get; }

        string Ref { get; }

        IDictionary<string, object> Extras { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }

        IEnumerable<string> To { get; }
    }

    public interface IGraphResult : IResult
    {
        /// <summary>
        /// Graph results expose a list body and a texture as well as the dictionary.
        /// </summary>
        IList<object> ResultList { get; }

        Texture2D Texture { get; }
    }

    public interface IGroupCreateResult : IResult
    {
        string GroupId { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }
}
