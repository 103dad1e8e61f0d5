// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the result of FB.Canvas.Pay.
namespace Facebook.Unity
{
	public interface IPayResult : IResult
	{
	}
}
