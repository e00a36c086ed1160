using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Downloads the cross-promotion feed and hands out its apps' banner and interstitial images, each
/// with that app's store link for this platform. Image paths are resolved against the feed's URL.
/// </summary>
public class XmlDownloaderUnityScript : MonoBehaviour
{
	public static XmlDownloaderUnityScript instance;
	// true once the feed holds at least one app; false on a failed download, bad or empty feed
	public static event Action<bool> finishedDownloadingXML;
	public static event Action show_ParentalGate;

	// The feed's URL; can be set in the inspector
	public string xmlURL;
	// "Banner" or "Interstitial": the ad that asked for the parental gate
	public string Clicked_Adtype;

	private List<XmlElement> apps = new List<XmlElement>();
	private int bannerIndex;
	private XmlElement interstitialApp;

	void Awake()
	{
		instance = this;
	}

	IEnumerator Start()
	{
		WWW www = new WWW(xmlURL);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(www.text);
				foreach (XmlElement app in doc.SelectNodes("/apps/app"))
					apps.Add(app);
			}
			catch (XmlException e)
			{
				Debug.Log("bad xml: " + e.Message);
			}
		}
		else
		{
			Debug.Log("xml download failed: " + www.error);
		}
		if (finishedDownloadingXML != null)
			finishedDownloadingXML(apps.Count > 0);
	}

	// Calls back with the next app's banner, store link and name; with nulls when there is none
	public IEnumerator DownloadBanner(Action<Sprite, string, string> callback)
	{
		if (apps.Count == 0)
		{
			callback(null, null, null);
			yield break;
		}
		XmlElement app = apps[bannerIndex];
		bannerIndex = (bannerIndex + 1) % apps.Count;
		WWW www = new WWW(ImageUrl(app, "banner"));
		yield return www;
		if (string.IsNullOrEmpty(www.error))
			callback(MakeSprite(www.texture), StoreLink(app), app.GetAttribute("name"));
		else
			callback(null, null, null);
	}

	// Calls back with the interstitial of an app picked at random, and remembers that app
	public IEnumerator DownloadInterstitial(Action<Sprite> callback)
	{
		interstitialApp = apps[UnityEngine.Random.Range(0, apps.Count)];
		WWW www = new WWW(ImageUrl(interstitialApp, "interstitial"));
		yield return www;
		if (string.IsNullOrEmpty(www.error))
			callback(MakeSprite(www.texture));
	}

	public void NavigateToInterstitialUrl()
	{
		FlurryAnalytics.Instance().LogEvent("More Apps Interstitial Clicked - " + interstitialApp.GetAttribute("name"));
		Application.OpenURL(StoreLink(interstitialApp));
	}

	// Asks the parental gate for the given ad type
	public void ShowParentalGate(string adType)
	{
		Clicked_Adtype = adType;
		if (show_ParentalGate != null)
			show_ParentalGate();
	}

	string ImageUrl(XmlElement app, string attribute)
	{
		return new Uri(new Uri(xmlURL), app.GetAttribute(attribute)).AbsoluteUri;
	}

	string StoreLink(XmlElement app)
	{
		return app.GetAttribute(Application.platform == RuntimePlatform.Android ? "android" : "ios");
	}

	Sprite MakeSprite(Texture2D texture)
	{
		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}
}
