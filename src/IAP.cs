using Soomla.Store;

/// <summary>
/// The store's goods: the lifetime no-ads good.
/// </summary>
public class IAP : IStoreAssets
{
	public static LifetimeVG NO_ADS_LTVG = new LifetimeVG("No Ads", "no_ads");

	public VirtualGood[] GetGoods()
	{
		return new VirtualGood[] { NO_ADS_LTVG };
	}
}
