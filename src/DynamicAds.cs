/*
 * Shows a house advert image on this object's mesh, sizes the object to the texture, and opens the
 * advert's URL when tapped. Start shows defaultIcon, chooses a slot name (the prefix alone, or
 * prefix plus a counter kept in PlayerPrefs when autoIncrementAd is set) and subscribes to the
 * manager's image-downloaded event. When that slot's image arrives, AdvertIsAvailable swaps in its
 * texture and URL and, if showing was requested, enables the renderer, collider and close button.
 * If nothing has loaded after 5 seconds, Update picks a random downloaded slot with the same
 * prefix, then retries every 30 seconds. Hide moves on to the next numbered slot.
 */
using System.Collections.Generic;
using UnityEngine;
public class DynamicAds : MonoBehaviour
{
	/// <summary>
	/// Joined with uniqueDynamicAdId to form the PlayerPrefs key; with id 3 the key is "avasp3".
	/// </summary>
	protected static string AdPrefsPrefix = "avasp";
	public Texture2D defaultIcon;

	/// <summary>
	/// Copied into url at Start, so a tap before any advert loads opens this value.
	/// </summary>
	public string defaultPackage = "com.gree.bfherorun";

	public string adSlotPrefix;

	/// <summary>
	/// Number appended to adSlotPrefix when autoIncrementAd is set; also the default when no
	/// counter has been stored yet.
	/// </summary>
	public int nextHouseAdIncrement = 1;

	public int uniqueDynamicAdId;

	public bool loadedAd;

	public bool autoIncrementAd;

	public bool autoShowAd = true;

	public bool canUseFallback = true;

	public float scaleAd = 1f;

	public GameObject closeButton;

	public bool isFullScreen;

	private MeshRenderer meshRender;

	private BoxCollider boxCollider;

	private bool showAd;

	private Vector3 normalScale;

	private Vector3 largeScale;

	/// <summary>
	/// Names of downloaded slots containing adSlotPrefix; a name reported twice is added twice,
	/// which doubles its chance in Update's random pick.
	/// </summary>
	private List<string> slotsList = new List<string>();

	private string slotIdReference;

	private string url = string.Empty;

	/// <summary>
	/// Seconds until Update's first random-slot attempt; later attempts use 30.
	/// </summary>
	private float waitTimer = 5f;

	private void Start()
	{
		loadedAd = false;
		showAd = autoShowAd;
		meshRender = GetComponent<MeshRenderer>();
		boxCollider = GetComponent<BoxCollider>();
		url = defaultPackage;
		loadTexture(defaultIcon);
		if (autoIncrementAd)
		{
			// Reads the stored counter and saves counter + 1 for the next launch: a stored 2 makes
			// this run use adSlotPrefix + "2" and saves 3.
			nextHouseAdIncrement = PlayerPrefs.GetInt(AdPrefsPrefix + uniqueDynamicAdId, nextHouseAdIncrement);
			PlayerPrefs.SetInt(AdPrefsPrefix + uniqueDynamicAdId, nextHouseAdIncrement + 1);
			PlayerPrefs.Save();
			slotIdReference = adSlotPrefix + nextHouseAdIncrement;
		}
		else
		{
			slotIdReference = adSlotPrefix;
		}
		Debug.Log(slotIdReference);
		AVHouseAdManager.Manager.advertImageDownloaded += AdvertImageDownloaded;
	}

	private void Update()
	{
		if (loadedAd)
		{
			return;
		}
		if (waitTimer <= 0f)
		{
			if (slotsList.Count > 0)
			{
				// Takes a random downloaded slot and resets the stored counter to 1 for the next
				// launch.
				slotIdReference = slotsList[Random.Range(0, slotsList.Count)];
				PlayerPrefs.SetInt(AdPrefsPrefix + uniqueDynamicAdId, 1);
				PlayerPrefs.Save();
				ReloadAdWithSlotId(slotIdReference);
			}
			// Resets even when slotsList is empty, so the next try comes 30 seconds later.
			waitTimer = 30f;
		}
		else
		{
			waitTimer -= Time.deltaTime;
		}
	}

	private void AdvertImageDownloaded(string slotName)
	{
		// Substring test, so the prefix may appear anywhere in the slot name.
		if (slotName.Contains(adSlotPrefix))
		{
			slotsList.Add(slotName);
		}
		// Only the slot currently referenced triggers loading; other slots are just recorded.
		if (slotName == slotIdReference)
		{
			AdvertIsAvailable();
		}
	}

	/// <summary>
	/// Resets scale to 1 first so the bounds reflect the unscaled mesh. Local x follows texture
	/// width and local z follows height at 100 pixels per unit: a 200-pixel-wide texture on a mesh
	/// 2 units wide gives 200 / (100 * 2) = 1, then times scaleAd.
	/// </summary>
	private void loadTexture(Texture2D texture)
	{
		transform.localScale = new Vector3(1f, 1f, 1f);
		meshRender.material.mainTexture = texture;
		float scaleX = texture.width / (100f * meshRender.bounds.size.x);
		float scaleY = texture.height / (100f * meshRender.bounds.size.y);
		Vector3 localScale = new Vector3(scaleX * scaleAd, 1f, scaleY * scaleAd);
		transform.localScale = localScale;
		normalScale = localScale;
		// Pressed size, 10% larger, swapped in by OnMouseDown and OnMouseUp.
		largeScale = normalScale * 1.1f;
		// Divides the rendered size by the scale to give the collider local-unit dimensions.
		boxCollider.size = new Vector3(meshRender.bounds.size.x / normalScale.x, 1f, meshRender.bounds.size.y / normalScale.y);
	}

	/// <summary>
	/// Does nothing while loadedAd is true; ReloadAdWithSlotId clears it so a new slot can load. A
	/// pending showAd request is used up here once.
	/// </summary>
	private void AdvertIsAvailable()
	{
		if (!loadedAd)
		{
			AVHouseAd advertAtSlot = AVHouseAdManager.Manager.GetAdvertAtSlot(slotIdReference);
			if (advertAtSlot != null)
			{
				loadTexture(advertAtSlot.image);
				url = advertAtSlot.adURL;
				loadedAd = true;
				if (showAd)
				{
					meshRender.enabled = true;
					boxCollider.enabled = true;
					showAd = false;
					if (closeButton != null)
					{
						AddCloseButton();
					}
				}
			}
		}
	}

	private void OnMouseDown()
	{
		transform.localScale = largeScale;

	    // A loaded, visible full-screen advert hides itself on tap. The click is still logged and
	    // the URL opened, the default URL included when nothing has loaded.
	    if (loadedAd && meshRender.enabled && isFullScreen)
		{
			Hide();
		}
		GoogleAnalytics.Instance.LogEvent("House Ad Clicked", slotIdReference, url, 0L);
		Debug.Log("Advert URL: " + url);
		AVHouseAdInterface.OpenHouseAdUrl(url, slotIdReference);
	}

	private void OnMouseUp()
	{
		transform.localScale = normalScale;
	}

	public void Show()
	{
		// Setting showAd first lets AdvertIsAvailable show the advert later if it has not loaded
		// yet.
		showAd = true;
		ShowIfLoaded();
	}

	public void ShowIfLoaded()
	{
		if (loadedAd)
		{
			meshRender.enabled = true;
			boxCollider.enabled = true;
			showAd = false;
			if (closeButton != null)
			{
				AddCloseButton();
			}
		}
	}

	public void Hide()
	{
		meshRender.enabled = false;
		boxCollider.enabled = false;
		showAd = false;
		if (closeButton != null)
		{
			closeButton.SetActive(false);
		}
		// With prefix "slot" and counter 3 this tries "slot4"; if that slot has no advert it goes
		// back to "slot1".
		if (autoIncrementAd)
		{
			nextHouseAdIncrement++;
			string slot = adSlotPrefix + nextHouseAdIncrement;
			AVHouseAd advertAtSlot = AVHouseAdManager.Manager.GetAdvertAtSlot(slot);
			if (advertAtSlot == null)
			{
				nextHouseAdIncrement = 1;
				slot = adSlotPrefix + nextHouseAdIncrement;
			}
			ReloadAdWithSlotId(slot);
		}
	}

	public void ReloadAdWithSlotId(string slot)
	{
		// Cleared first so AdvertIsAvailable below will load the new slot.
		loadedAd = false;
		AVHouseAd advertAtSlot = AVHouseAdManager.Manager.GetAdvertAtSlot(slot);
		bool usable = advertAtSlot != null;
		if (!usable)
		{
			Debug.Log("Dynamic Ad: Ad slot '" + slot + "' was not found!");
		}
		// An advert whose URL equals this package string is treated as unusable, like a missing
		// slot.
		if (usable && "com.torriro.snipershooter3d" == advertAtSlot.adURL)
		{
			usable = false;
			Debug.Log("Dynamic Ad: Ad slot '" + slot + "' is using a URL matching this game!");
		}
		// Without fallback the unusable slot is still stored, and AdvertIsAvailable then loads
		// only if the manager returns an advert for it.
		if (!usable && canUseFallback)
		{
			Debug.Log("Dynamic Ad: Unable to use desired ad slot. Using fallback slot.");
			slot = adSlotPrefix + "Fallback";
		}
		slotIdReference = slot;
		AdvertIsAvailable();
	}

	/// <summary>
	/// Places the button at the ad's +x, +y corner (centre plus half the rendered width and height)
	/// and keeps the button's own z.
	/// </summary>
	private void AddCloseButton()
	{
		closeButton.SetActive(true);
		Vector3 halfSize = default(Vector3);
		halfSize.x = meshRender.bounds.size.x / 2f;
		halfSize.y = meshRender.bounds.size.y / 2f;
		halfSize.z = 0f;
		Vector3 adPosition = new Vector3(transform.position.x, transform.position.y, closeButton.transform.position.z);
		closeButton.transform.position = adPosition + halfSize;
	}
}
