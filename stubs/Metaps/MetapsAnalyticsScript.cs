// Stand-in for the Metaps Analytics SDK (MetapsAnalyticsScript).
/// <summary>
/// Analytics stand-in: nothing is recorded or sent.
/// </summary>
public static class MetapsAnalyticsScript
{
	public static void TrackEvent(string category, string name)
	{
	}

	public static void TrackPurchase(string productId, double price, string currencyCode)
	{
	}
}
