// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the result every FB request answers with.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	/// <summary>
	/// An error result: Facebook is not reachable here, so no request succeeds.
	/// </summary>
	internal class UnavailableResult : IAppLinkResult, IAppRequestResult, IGraphResult, IShareResult, IPayResult
	{
		public string Error
		{
			get { return "Facebook is not available"; }
		}

		public IDictionary<string, object> ResultDictionary { get; }

		public string RawResult { get; }

		public bool Cancelled { get; }

		public string Url { get; }

		public string TargetUrl { get; }

		public string Ref { get; }

		public IDictionary<string, object> Extras { get; }

		public string RequestID { get; }

		public IEnumerable<string> To { get; }

		public IList<object> ResultList { get; }

		public Texture2D Texture { get; }

		public string PostId { get; }
	}
}
