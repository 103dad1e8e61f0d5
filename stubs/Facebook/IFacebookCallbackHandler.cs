// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the base of the SDK's callback handlers.
namespace Facebook.Unity
{
	internal interface IFacebookCallbackHandler
	{
	}
}
