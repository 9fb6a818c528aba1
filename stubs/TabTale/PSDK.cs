// Stand-in for the TabTale ad SDK (PSDK): the banner service, whose height is a host setting, and no rewarded-video service; it shows nothing.
namespace TabTale.Plugins.PSDK
{
	public class PsdkSingleton<T> where T : new()
	{
		public static T Instance { get; } = new T();
	}

	public interface IPsdkBanners
	{
		float GetAdHeight();
	}

	public interface IPsdkRewardedAds
	{
		bool ShowAd();
	}

	public class PSDKMgr
	{
		/// <summary>Height of the ad banner in pixels, set by the host; 0 means no banner shows.</summary>
		public static float AdHeight { get; set; }

		class Banners : IPsdkBanners
		{
			public float GetAdHeight() { return AdHeight; }
		}

		public IPsdkBanners GetBannersService() { return new Banners(); }

		/// <summary>The rewarded-video service: the stand-in has no videos, so there is none.</summary>
		public IPsdkRewardedAds GetRewardedAdsService() { return null; }
	}
}
