/*
 * Shows an AdMob interstitial once interstitialTime seconds have passed. countdown is an absolute
 * time since app startup, so the first one is due 60 seconds after launch, not after Start. Until
 * an ad is ready it checks every frame; after a show the next one is due interstitialTime later.
 */
using UnityEngine;

public class ingameHandler : MonoBehaviour{
	float countdown;

	public float interstitialTime = 60;

	void Start () {

		countdown = interstitialTime;
	}

	void Update () {
		if (Time.realtimeSinceStartup >= countdown) {
			if(AVAdMobManager.Instance.IsAdMobInterstitialReady()) {
				AVAdMobManager.Instance.ShowAdMobInterstitial();
				Debug.Log("show interstitial");
				countdown = Time.realtimeSinceStartup + interstitialTime;
			}	
		}
		
	}
}
