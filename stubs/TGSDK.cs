// Stand-in for the TGSDK ad SDK (Together.TGSDK): records the preload, and "shows" an ad by reporting it finished; no ad network.
using System;

namespace Together
{
	public class TGSDK
	{
		public static Action<string> AdShowSuccessCallback;
		public static Action<string> AdShowFailedCallback;
		public static Action<string> AdCompleteCallback;

		// The host's: whether the game has asked for an ad to be preloaded.
		public static bool Preloaded { get; private set; }

		public static void Initialize(string appid, string channelid) { }

		public static void PreloadAd() { Preloaded = true; }

		public static bool CouldShowAd(string scene) { return Preloaded; }

		// As a finished ad: shown, then completed.
		public static void ShowAd(string scene)
		{
			if (AdShowSuccessCallback != null) AdShowSuccessCallback(scene);
			if (AdCompleteCallback != null) AdCompleteCallback(scene);
		}

		// The host's: forgets the preload and the callbacks, for the next test.
		public static void Reset()
		{
			AdShowSuccessCallback = null;
			AdShowFailedCallback = null;
			AdCompleteCallback = null;
			Preloaded = false;
		}
	}
}
