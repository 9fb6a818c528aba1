/*
 * Returns the ad banner height reported by the banner service, scaled by display density on
 * Android, or zero when no banner service exists.
 */
using UnityEngine;
using TabTale.Plugins.PSDK;

public class BannerHeight
{
	public static float GetHeight ()
	{
		IPsdkBanners manager = PsdkSingleton<PSDKMgr>.Instance.GetBannersService();
		if (manager != null) {
			float height = manager.GetAdHeight() * GetScale();
			return height;
		}
		
		return 0f;
	}
	
	private static float GetScale ()
	{
		if (Application.platform == RuntimePlatform.Android)
			return DisplayMetricsAndroid.Density;
		
		return 1f;
	}
}
