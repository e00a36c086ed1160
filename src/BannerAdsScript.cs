/*
 * Shows a downloaded promotional banner in either a top or a bottom UI slot, and falls back to an
 * inspector-assigned sprite when no banner can be fetched. Start begins a poll that asks
 * XmlDownloaderUnityScript.instance for a banner every 10 seconds. The downloader's static
 * finishedDownloadingXML event starts the same request once. Both paths write the sprite, link and
 * display text into shared fields that the click handlers later read. On Android a click opens the
 * link directly; on other platforms it records the ad type and opens an arithmetic parental gate,
 * whose correct answer opens the banner or interstitial link.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BannerAdsScript : MonoBehaviour
{
    // Top or bottom banner; can be set in the inspector
    [SerializeField]
    private Image bottomBanner;
	[SerializeField]
	private Image topBanner;

    // The default banner to be used if no internet connection or no xml file available
    [SerializeField]
    private Sprite defaultBannerImg;

	/// <summary>
	/// Used only on the Android click path; Analytics_appname also becomes the campaign source in
	/// the opened URL.
	/// </summary>
	public GoogleAnalyticsV4 googleAnalyticsV4;
	public string Analytics_appname;
	public BannerType bannerType;
	// The string direcs to where the banner should be navigated to when clicked
	private string bannerLink;
	/// <summary>
	/// Label of the current banner, used in analytics events and campaign parameters;
	/// ShowDefaultImg resets it to empty.
	/// </summary>
	private string displayText;

	public enum BannerType{
		Top,
		Bottom
	}

	public GameObject ParentalGate;
	public InputField parental_inputtext;
	public Text parental_questtext;
	/// <summary>
	/// Expected answer of the current gate question, replaced each time the gate opens.
	/// </summary>
	private int parental_result;
	// Use this for initialization
	void Start ()
	{
		DisplayBannerAds ();
		// DisplayBannerAds runs first, but its first poll comes 0.1 s later, so the visibility
		// check in showBannerAds sees the slot chosen here. Only the parent of the selected slot
		// stays active.
		if(bannerType == BannerType.Bottom){
			bottomBanner.gameObject.transform.parent.gameObject.SetActive (true);
			topBanner.gameObject.transform.parent.gameObject.SetActive (false);
		}else if(bannerType == BannerType.Top){
			bottomBanner.gameObject.transform.parent.gameObject.SetActive (false);
			topBanner.gameObject.transform.parent.gameObject.SetActive (true);
		}
	}


    // Subscribe to the XmlDownloaderUnityScript events
    void OnEnable()
    {
        XmlDownloaderUnityScript.finishedDownloadingXML += HandlefinishedDownloadingXML;
        XmlDownloaderUnityScript.show_ParentalGate += show_ParentalGate;
    }

    // Unsubscribe from the XmlDownloaderUnityScript events
    void OnDisable()
    {
        XmlDownloaderUnityScript.finishedDownloadingXML -= HandlefinishedDownloadingXML;
        XmlDownloaderUnityScript.show_ParentalGate -= show_ParentalGate;
    }

    // Repeatedly download a new banner and select a new url every 10 seconds
    private void showBannerAds()
    {
		// Skips the request while neither image is active in the hierarchy, for example when its
		// parent panel is disabled.
		if (bottomBanner.gameObject.activeInHierarchy || topBanner.gameObject.activeInHierarchy)
        {
            StartCoroutine(XmlDownloaderUnityScript.instance.DownloadBanner((Sprite _sprite, string _urlToClick,string _displaytxt) =>
            {
                // A null URL marks a failed banner download and switches to the default image.
                if (_urlToClick != null)
                {
                    // Assign new image and url
                    Debug.Log("banner img downloaded");
					bottomBanner.sprite = _sprite;
					topBanner.sprite = _sprite;
                    bannerLink = _urlToClick;

					// Both slots are updated even though only one is shown. The banner images
					// become fully opaque.
					Color temp = bottomBanner.color;
					temp.a = 1f;
					bottomBanner.color = temp;
					Color temp1 = topBanner.color;
					temp1.a = 1f;
					topBanner.color = temp1;


					// new Color(r, g, b) keeps the parent's RGB with alpha 1, and the next line
					// lowers it so the background is 60% opaque.
					Color temp2 = new Color(bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color.r,bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color.g,bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color.b);
					temp2.a = 0.6f;
					bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color = temp2;

					Color temp3 = new Color(topBanner.transform.parent.gameObject.GetComponent<Image> ().color.r,topBanner.transform.parent.gameObject.GetComponent<Image> ().color.g,topBanner.transform.parent.gameObject.GetComponent<Image> ().color.b);
					temp3.a = 0.6f;
					topBanner.transform.parent.gameObject.GetComponent<Image> ().color = temp3;

					displayText = _displaytxt;
                }
                else
                {
                    ShowDefaultImg();
                }
            }));
        }
    }

	void show_ParentalGate(){
		OpenParentalGate ();
	}
	void OpenParentalGate(){
		ParentalGate.SetActive (true);
		parental_inputtext.text = string.Empty;
		// Random.Range excludes its integer maximum, so x is 10–19, y is 0–9, and the sum is
		// 10–28. The answer therefore always has two digits.
		int x = Random.Range (10, 20);
		int y = Random.Range (0, 10);
		parental_questtext.text = string.Format ("{0} + {1} =", x, y);
		parental_result = x + y;
	}

	public void parental_Submit(){
		// Input is checked only once it has exactly two characters. For example, "14 + 7 =" needs
		// "21". A wrong answer clears the field and leaves the gate open.
		if (parental_inputtext.text.Length == 2) {
			if (int.Parse (parental_inputtext.text).Equals (parental_result)) {
				
				// The stored ad type picks the destination. Any other value closes the gate
				// without navigating.
				if (XmlDownloaderUnityScript.instance.Clicked_Adtype == "Banner") {
					NavigateToBannerUrl ();
				} else if (XmlDownloaderUnityScript.instance.Clicked_Adtype == "Interstitial") {
					XmlDownloaderUnityScript.instance.NavigateToInterstitialUrl ();
				} 
				ParentalGate.SetActive (false);
			} else {
				parental_inputtext.text = string.Empty;
			}
		}
	}
	/// <summary>
	/// Closes the gate without opening any link.
	/// </summary>
	public void parental_goback(){
		ParentalGate.SetActive (false);
	}

    // When xmlDownloaded has been downloaded either download banner, or show default image
    void HandlefinishedDownloadingXML(bool finished)
    {
        if (finished)
        {
            // Same handling as the polling callback, but with no visibility check.
            StartCoroutine(XmlDownloaderUnityScript.instance.DownloadBanner((Sprite _sprite, string _urlToClick,string _displaytxt) =>
            {
                if (_urlToClick != null)
                {
                    // Assign new image and url
                    Debug.Log("banner img downloaded");
					bottomBanner.sprite = _sprite;
					topBanner.sprite = _sprite;
					bannerLink = _urlToClick;
					displayText = _displaytxt;

					Color temp = bottomBanner.color;
					temp.a = 1f;
					bottomBanner.color = temp;
					Color temp1 = topBanner.color;
					temp1.a = 1f;
					topBanner.color = temp1;


					Color temp2 = new Color(bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color.r,bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color.g,bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color.b);
					temp2.a = 0.6f;
					bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color = temp2;

					Color temp3 = new Color(topBanner.transform.parent.gameObject.GetComponent<Image> ().color.r,topBanner.transform.parent.gameObject.GetComponent<Image> ().color.g,topBanner.transform.parent.gameObject.GetComponent<Image> ().color.b);
					temp3.a = 0.6f;
					topBanner.transform.parent.gameObject.GetComponent<Image> ().color = temp3;
                }
                else
                {
                    // bannerLink is null; show default img
                    ShowDefaultImg();
                }
            })); // end of coroutine
        }
        else
        {
            // Both a missing XML file and a failed connection lead here.
            Debug.Log("no xml file or no internet connection");
            ShowDefaultImg();
        }
    }

    // Assign new default image assigned in the inspector
    void ShowDefaultImg()
    {
        Debug.Log("Showing default img");
        displayText = string.Empty;
        bottomBanner.sprite = defaultBannerImg;
		topBanner.sprite = defaultBannerImg;
		Color temp = bottomBanner.color;
		temp.a = 1f;
		bottomBanner.color = temp;
		Color temp1 = topBanner.color;
		temp1.a = 1f;
		topBanner.color = temp1;


		Color temp2 = new Color(bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color.r,bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color.g,bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color.b);
		temp2.a = 0.6f;
		bottomBanner.transform.parent.gameObject.GetComponent<Image> ().color = temp2;

		Color temp3 = new Color(topBanner.transform.parent.gameObject.GetComponent<Image> ().color.r,topBanner.transform.parent.gameObject.GetComponent<Image> ().color.g,topBanner.transform.parent.gameObject.GetComponent<Image> ().color.b);
		temp3.a = 0.6f;
		topBanner.transform.parent.gameObject.GetComponent<Image> ().color = temp3;
		// The fallback link depends on the platform, so a click still has a store page to open.
		if (Application.platform == RuntimePlatform.Android) {
			bannerLink = "https://play.google.com/store/apps/details?id=com.example.nurseryrhymes&hl=en";
		} else {
			bannerLink = "https://itunes.apple.com/in/app/example-nursery-rhymes/id000000000?mt=8";
		}
    }

    // Used to assign a method in the Button component on the banner game object
    public void BannerAdsClicked()
    {
		// Android skips the parental gate. Elsewhere, "Banner" is recorded so that parental_Submit
		// calls NavigateToBannerUrl after a correct answer.
		if (Application.platform == RuntimePlatform.Android) {
			NavigateToBannerUrl ();
		} else {
			XmlDownloaderUnityScript.instance.Clicked_Adtype = "Banner";
			show_ParentalGate();
		}
    }

    // Navigate to the url
    private void NavigateToBannerUrl()
    {
		// Logged on every platform before any platform-specific tracking.
		FlurryAnalytics.Instance ().LogEvent ("More Apps Small Banner Clicked - "+displayText);

		if (Application.platform == RuntimePlatform.Android) {
			googleAnalyticsV4.LogTiming (new TimingHitBuilder().
				SetTimingCategory ("AdsLoadingIconads").
				SetTimingInterval(50).
				SetCampaignSource(Analytics_appname).
				SetCampaignMedium("SmallBannerAds").
				SetCampaignContent(displayText.Replace(" ",string.Empty)).
				SetCampaignName(displayText));
			googleAnalyticsV4.LogEvent (new EventHitBuilder().
				SetEventCategory("Button Action").
				SetEventAction("More Apps Small Banner Clicked - "+displayText));

			// The referrer value is URL-encoded (%3D for "=", %26 for "&"), and spaces are
			// stripped from displayText. With app name "Rhymes" and text "Fun Game", this appends
			// "&referrer=utm_source%3DRhymes%26utm_medium%3DSmallBannerAds%26utm_content%3DFunGame%26utm_campaign%3DFunGame".
			Application.OpenURL (bannerLink + "&referrer=utm_source%3D" + Analytics_appname + "%26utm_medium%3DSmallBannerAds%26utm_content%3D" + displayText.Replace (" ", string.Empty) + "%26utm_campaign%3D" + displayText.Replace (" ", string.Empty));
		} else {
			// Non-Android links get ct and mt parameters instead of a referrer.
			Application.OpenURL (bannerLink + "&ct=SmallBannerAds-"+Analytics_appname+"&mt=8");
		}
    }

    // Start updating the banner:
    public void DisplayBannerAds()
    {
        // The first poll runs after 0.1 s, then every 10 s. The method is named by string, so
        // renaming showBannerAds silently stops polling.
        InvokeRepeating("showBannerAds", 0.1f, 10f);
    }

    // Stop updating the banner
    public void HideBannerAds()
    {
        // Stops future polls; a download coroutine already started still runs its callback.
        CancelInvoke("showBannerAds");
    }
}
