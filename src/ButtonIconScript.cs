using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a cross-promotion interstitial once the feed is in. A click opens its store link on
/// Android and asks the parental gate elsewhere; a click or a close hides it.
/// </summary>
public class ButtonIconScript : MonoBehaviour
{
	public static bool interstitialAdsShowing = false;
	public GameObject interstitialPanel;
	public Image interstitialImage;

	// Subscribe to the XmlDownloaderUnityScript event
	void OnEnable()
	{
		XmlDownloaderUnityScript.finishedDownloadingXML += HandlefinishedDownloadingXML;
	}

	// Unsubscribe; a hidden canvas shows no interstitial
	void OnDisable()
	{
		XmlDownloaderUnityScript.finishedDownloadingXML -= HandlefinishedDownloadingXML;
		interstitialAdsShowing = false;
	}

	void HandlefinishedDownloadingXML(bool finished)
	{
		if (finished)
		{
			StartCoroutine(XmlDownloaderUnityScript.instance.DownloadInterstitial((Sprite _sprite) =>
			{
				interstitialImage.sprite = _sprite;
				interstitialPanel.SetActive(true);
				interstitialAdsShowing = true;
			}));
		}
	}

	// true when the interstitial was clicked, false when it was closed
	public void InterstialAdClickedOrClosed(bool clicked)
	{
		if (clicked)
		{
			if (Application.platform == RuntimePlatform.Android)
				XmlDownloaderUnityScript.instance.NavigateToInterstitialUrl();
			else
				XmlDownloaderUnityScript.instance.ShowParentalGate("Interstitial");
		}
		interstitialPanel.SetActive(false);
		interstitialAdsShowing = false;
	}
}
