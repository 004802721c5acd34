// Stand-in for the Prime31 AdMob plug-in (ads, plain): a banner and an interstitial that load at once.
using System;

namespace Prime31
{
	public enum AdMobBanner { SmartBanner }
	public enum AdMobLocation { BottomCenter }

	public static class AdMob
	{
		public static event Action receivedAdEvent, interstitialReceivedAdEvent;
		public static event Action<string> failedToReceiveAdEvent, interstitialFailedToReceiveAdEvent;
		public static bool bannerShown, bannerHidden, interstitialReady;
		public static int interstitialsShown;

		public static void createBanner(string phoneId, string tabletId, AdMobBanner type, AdMobLocation location)
		{
			bannerShown = true;
			receivedAdEvent?.Invoke();
		}

		public static void hideBanner(bool hide) => bannerHidden = hide;
		public static void destroyBanner() => bannerShown = false;

		public static void requestInterstitial(string phoneId, string tabletId)
		{
			interstitialReady = true;
			interstitialReceivedAdEvent?.Invoke();
		}

		public static bool isInterstitialReady() => interstitialReady;

		public static void displayInterstitial()
		{
			interstitialReady = false;
			interstitialsShown++;
		}

		/// <summary>Forgets the listeners and the ads, as a new start of the program.</summary>
		public static void Reset()
		{
			receivedAdEvent = interstitialReceivedAdEvent = null;
			failedToReceiveAdEvent = interstitialFailedToReceiveAdEvent = null;
			bannerShown = bannerHidden = interstitialReady = false;
			interstitialsShown = 0;
		}
	}
}
