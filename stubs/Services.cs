// Plain stand-ins for the ad (AdMob, house ads), analytics and billing services: no service is called,
// each logs what it would do. The house-ad "server" is houseads.xml beside the program, its images blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

public class AVAdMobManager {
	public static AVAdMobManager Instance = new AVAdMobManager();

	bool interstitialReady;

	public void ShowBannerWithConfiguration(AVAdPositionConfiguration position) { Debug.Log("AdMob banner shows at " + position); }

	public void CreateAdMobInterstitials() {
		interstitialReady = true;
		Debug.Log("AdMob interstitial loaded");
	}

	public bool IsAdMobInterstitialReady() { return interstitialReady; }

	public void ShowAdMobInterstitial() {
		Debug.Log("AdMob interstitial showed");
		CreateAdMobInterstitials();
	}
}

public class AVHouseAd {
	public Texture2D image;
	public string adURL;
}

public class AVHouseAdManager {
	public static AVHouseAdManager Manager = new AVHouseAdManager();

	public event EventAdImage advertImageDownloaded;

	Dictionary<string, AVHouseAd> adverts = new Dictionary<string, AVHouseAd>();

	// Reads the listing now; its images arrive with the next frame, as a download would.
	public void GetXMLFromServer(bool force) {
		foreach (XElement ad in XElement.Load(Path.Combine(AppContext.BaseDirectory, "houseads.xml")).Elements("ad")) {
			adverts[(string)ad.Attribute("slot")] = new AVHouseAd { adURL = (string)ad.Attribute("package"), image = new Texture2D((int)ad.Attribute("width"), (int)ad.Attribute("height")) };
		}
		new GameObject("HouseAdDownload").AddComponent<HouseAdDownload>();
	}

	public AVHouseAd GetAdvertAtSlot(string slot) {
		AVHouseAd ad;
		return adverts.TryGetValue(slot, out ad) ? ad : null;
	}

	class HouseAdDownload : MonoBehaviour {
		void Update() {
			foreach (string slot in Manager.adverts.Keys) {
				if (Manager.advertImageDownloaded != null) Manager.advertImageDownloaded(slot);
			}
			Destroy(gameObject, 0);
		}
	}
}

public static class AVHouseAdInterface {
	public static void OpenHouseAdUrl(string url, string slotId) { Application.OpenURL("market://details?id=" + url); }
}

public class GoogleAnalytics {
	public static GoogleAnalytics Instance = new GoogleAnalytics();

	public void LogEvent(string category, string action, string label, long value) {
		Debug.Log("Analytics event: " + category + ", " + action + ", " + label + ", " + value);
	}
}

public enum AVInAppID { }
