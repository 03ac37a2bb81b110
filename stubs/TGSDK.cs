// Stand-in for the TGSDK ad SDK (Together.TGSDK): records initialise and preload, and "shows" an ad by reporting it finished; no ad network.
using System;

namespace Together
{
	public class TGSDK
	{
		public static Action<string> AdShowSuccessCallback;
		public static Action<string> AdShowFailedCallback;
		public static Action<string> AdCompleteCallback;

		// The host's: what the game has called so far.
		public static string InitializedAppId { get; private set; }
		public static string InitializedChannelId { get; private set; }
		public static bool Preloaded { get; private set; }
		public static int AdsShown { get; private set; }

		public static void Initialize(string appid, string channelid)
		{
			InitializedAppId = appid;
			InitializedChannelId = channelid;
		}

		public static void PreloadAd() { Preloaded = true; }

		public static bool CouldShowAd(string scene) { return Preloaded; }

		// As a finished ad: shown, then completed.
		public static void ShowAd(string scene)
		{
			AdsShown++;
			if (AdShowSuccessCallback != null) AdShowSuccessCallback(scene);
			if (AdCompleteCallback != null) AdCompleteCallback(scene);
		}

		// The host's: forgets the calls and the callbacks, for the next test.
		public static void Reset()
		{
			AdShowSuccessCallback = null;
			AdShowFailedCallback = null;
			AdCompleteCallback = null;
			InitializedAppId = null;
			InitializedChannelId = null;
			Preloaded = false;
			AdsShown = 0;
		}
	}
}
