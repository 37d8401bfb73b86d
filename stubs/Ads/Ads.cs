// Stand-ins for the ad SDKs (nend, GameFeat, Google Mobile Ads), not the SDKs: no ad is shown,
// each call logs one line naming the ad that would show.
using UnityEngine;

public class NendAdInterstitial {
	public static readonly NendAdInterstitial Instance = new NendAdInterstitial();
	public void Show() => Debug.Log("Ad: nend interstitial");
}

public class GameFeatObserverA : MonoBehaviour {
	public void loadPoupGF() => Debug.Log("Ad: GameFeat popup");
	public void loadGF() => Debug.Log("Ad: GameFeat list");
}

public class GoogleMobileAdsDemoScript : MonoBehaviour {
	public void ShowInterstitial() => Debug.Log("Ad: AdMob interstitial");
}

namespace GoogleMobileAds.Api {
	public class AdSize { }

	public class AdRequest { }
}
