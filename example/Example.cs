// The host's part, as Unity's player does it: builds scene 0 (the game) or scene 1 (the Flurry test
// screen) in code, as the scene file would hold it, runs the frames and passes on a user's commands,
// one a line (README.md lists them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
	/// <summary>
	/// One simulated frame lasts 0.02 s, and wait turns its seconds into a count of these, so wait
	/// 1 runs 50 frames.
	/// </summary>
	const float FrameTime = 0.02f;
	// Logo text, exit question, yes and no, for each language that LangLocalization lists
	static readonly string[] Translations = {
		"French|Les animaux|Veux-tu quitter ?|Oui|Non",
		"Spanish|Los animales|¿Quieres salir?|Sí|No",
		"Chinese|动物|你要退出吗？|是|否",
		"Japanese|どうぶつ|おわりますか？|はい|いいえ",
		"Korean|동물|끝낼까요?|예|아니요",
		"German|Die Tiere|Möchtest du aufhören?|Ja|Nein",
		"Italian|Gli animali|Vuoi uscire?|Sì|No",
		"Portuguese|Os animais|Queres sair?|Sim|Não",
		"Danish|Dyrene|Vil du afslutte?|Ja|Nej",
		"Greek|Τα ζώα|Θέλεις να βγεις;|Ναι|Όχι",
		"Indonesian|Hewan|Mau keluar?|Ya|Tidak",
		"Norwegian|Dyrene|Vil du avslutte?|Ja|Nei",
		"Russian|Животные|Хочешь выйти?|Да|Нет",
		"Swedish|Djuren|Vill du sluta?|Ja|Nej",
		"Turkish|Hayvanlar|Çıkmak istiyor musun?|Evet|Hayır",
		"Vietnamese|Động vật|Bạn muốn thoát?|Có|Không",
	};
	// What each button calls in its OnClick
	static Dictionary<string, Action> onClick = new Dictionary<string, Action>();
	/// <summary>
	/// The parental gate's input field, assigned only when scene 0 is built; the type command
	/// writes into it only after checking that Answer shows.
	/// </summary>
	static InputField answer;
	public static BannerAdsScript banner;

	public static void Main(string[] args)
	{
		// The first argument picks the scene, 0 when none is given; a non-numeric one makes
		// int.Parse throw out of Main before any scene exists.
		Start(args.Length > 0 ? int.Parse(args[0]) : 0);
		string line;
		// Stops at the end of input or once Application.Quit has set Player.quit; quit is checked
		// first, so no line is read after a quit.
		while (!Player.quit && (line = Console.ReadLine()) != null)
			Do(line);
	}

	public static void Start(int scene)
	{
		// Cleared so that calling Start again after a quit runs again; Load then calls Build
		// through sceneBuilder to fill the scene.
		Player.quit = false;
		Player.sceneBuilder = Build;
		Player.Load(scene);
	}

	// Carries out one command; an exception is logged, as Unity logs one from a button
	public static void Do(string line)
	{
		// At most two parts, the command and the rest of the line, so a typed answer may hold
		// spaces; an empty line leaves one empty word, which falls to default.
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : "";
		try
		{
			switch (words[0])
			{
			case "wait":
				// Read in the invariant culture, so wait 0.5 gives 0.5 / 0.02 = 25 frames
				// everywhere; a negative time runs none, and a quit ends the loop early.
				for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / FrameTime); i > 0 && !Player.quit; i--)
					Player.Frame(FrameTime);
				break;
			case "key":
				// Escape is the only key name the commands know; any other is reported as an
				// unknown command.
				if (arg != "escape")
					goto default;
				Player.Frame(FrameTime, null, KeyCode.Escape);
				break;
			case "tap":
				// Screen pixels with the origin at the bottom left; fewer than two numbers throw
				// IndexOutOfRangeException, which the catch prints, and extra numbers are ignored.
				float[] xy = arg.Split(' ').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
				Player.Frame(FrameTime, new Vector3(xy[0], xy[1], 0));
				break;
			case "stop":
				if (Showing(arg))
					GameObject.Find(arg).SendMessage("Stop_Anim");
				break;
			case "type":
				if (Showing("Answer"))
					answer.text = arg;
				break;
			case "click":
				if (Showing(arg))
					Player.Frame(FrameTime, null, KeyCode.None, onClick[arg]);
				break;
			case "show":
				foreach (GameObject o in Player.objects.Where(o => o.activeInHierarchy))
					Console.WriteLine(Describe(o));
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
			}
		}
		catch (Exception e)
		{
			// Only the type and message are printed, and Main goes on to read the next line.
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
		}
	}

	// A user reaches only what shows
	static bool Showing(string name)
	{
		if (GameObject.Find(name) != null)
			return true;
		Console.WriteLine(name + " is not showing");
		return false;
	}

	// Name, text, sprite, true bools, position, and rotation as degrees from identity
	static string Describe(GameObject o)
	{
		// A Text's text wins over an InputField's; an object with neither gets no text part.
		string line = o.name, text = o.GetComponent<Text>()?.text ?? o.GetComponent<InputField>()?.text;
		Image image = o.GetComponent<Image>();
		Animator animator = o.GetComponent<Animator>();
		if (text != null)
			line += " text=\"" + text + "\"";
		if (image != null)
			line += " sprite=" + (image.sprite?.name ?? "none");
		if (animator != null)
			line += " bools=[" + string.Join(",", animator.parameters.Where(p => animator.GetBool(p.name)).Select(p => p.name)) + "]";
		return line + " pos=" + o.transform.position + " rot=" + Quaternion.Angle(Quaternion.identity, o.transform.rotation).ToString("F1", CultureInfo.InvariantCulture);
	}

	static void Build(int scene)
	{
		GameObject cam = Make("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		if (scene == 1)
		{
			cam.AddComponent<FlurryAnalyticsTest>();
			return;
		}
		// Pitched to 23 degrees, the camera faces the animal below it at the screen's centre
		cam.transform.position = new Vector3(0, 4.25f, -10);
		AudioSource voice = cam.AddComponent<AudioSource>();
		string[] names = { "Lion", "Elephant", "Monkey" }, sounds = { "roar", "trumpet", "chatter" };
		GameObject[] animals = new GameObject[3];
		AudioClip[] clips = new AudioClip[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject animal = animals[i] = Make(names[i]);
			// Layer 8 is the one DetectionLayer selects below: 1 << 8 = 256 has only bit 8 set.
			animal.layer = 8;
			// Animals stand 6 units apart on x, at 0, 6 and 12.
			animal.transform.position = new Vector3(6 * i, 0, 0);
			animal.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
			animal.AddComponent<Animator>().parameters = new[] { "walk", "jump", "eat" }.Select(p => new AnimatorControllerParameter { name = p }).ToArray();
			animal.AddComponent<AudioSource>().clip = new AudioClip { name = sounds[i] };
			animal.AddComponent<StopAnim>();
			clips[i] = new AudioClip { name = names[i] };
		}
		Make("Sun").AddComponent<RotationAnimations>().Axis = new Vector3(0, 0, 90);
		GameObject tree = Make("Tree");
		tree.transform.position = new Vector3(3, 0, 4);
		GameObject bird = Make("Bird");
		bird.transform.position = new Vector3(5, 3, 4);
		bird.AddComponent<RotateAroundScript>().Target = tree.transform;

		GameObject canvas = Make("Canvas");
		// Only the start panel is active at first; the main and exit panels, and everything under
		// them, start hidden.
		GameObject startPanel = Make("StartPanel", canvas), mainPanel = Make("MainPanel", canvas, false), exitPanel = Make("ExitPanel", canvas, false);
		Scrolling scrolling = cam.AddComponent<Scrolling>();
		// Disabled, so it gets no Start or Update until something enables it.
		scrolling.enabled = false;
		scrolling.Planets = animals;
		scrolling.AnimalNameSound = clips;
		scrolling.nameSound = voice;
		scrolling.ColorName = Label("AnimalName", mainPanel, "");
		scrolling.Leftbtn = Make("Left", mainPanel);
		scrolling.Rightbtn = Make("Right", mainPanel);
		cam.AddComponent<CharacterTapAnim>().DetectionLayer = 1 << 8;

		GameObject xmlCanvas = Make("XmlCanvas");
		XmlDownloaderUnityScript feed = xmlCanvas.AddComponent<XmlDownloaderUnityScript>();
		// FEED_URL wins if set; otherwise the first .. strips the file name Example.cs and the
		// second leaves the example folder, giving the stubs/feed/apps.xml next to it as a file
		// URI.
		feed.xmlURL = Environment.GetEnvironmentVariable("FEED_URL") ?? new Uri(Path.GetFullPath(Path.Combine(Here(), "../../stubs/feed/apps.xml"))).AbsoluteUri;
		ButtonIconScript icons = xmlCanvas.AddComponent<ButtonIconScript>();
		icons.interstitialPanel = Make("InterstitialPanel", xmlCanvas, false);
		icons.interstitialImage = Make("Interstitial", icons.interstitialPanel).AddComponent<Image>();
		Make("InterstitialClose", icons.interstitialPanel);

		GameObject ads = Make("BannerAds");
		banner = ads.AddComponent<BannerAdsScript>();
		banner.bannerType = BannerAdsScript.BannerType.Bottom;
		banner.googleAnalyticsV4 = ads.AddComponent<GoogleAnalyticsV4>();
		banner.Analytics_appname = "AnimalsForKids";
		foreach (string strip in new[] { "bottom", "top" })
		{
			// Each strip gets a child named Banner, so two objects share that name and click
			// Banner reaches the first active one.
			GameObject parent = Make(strip == "top" ? "TopStrip" : "BottomStrip", ads);
			parent.AddComponent<Image>();
			Serialize(banner, strip + "Banner", Make("Banner", parent).AddComponent<Image>());
		}
		Serialize(banner, "defaultBannerImg", Sprite.Create(new Texture2D(320, 50) { name = "default_banner" }, new Rect(0, 0, 320, 50), new Vector2(0.5f, 0.5f)));
		banner.ParentalGate = Make("ParentalGate", ads, false);
		banner.parental_questtext = Label("Question", banner.ParentalGate, "");
		banner.parental_inputtext = answer = Make("Answer", banner.ParentalGate).AddComponent<InputField>();
		Make("Submit", banner.ParentalGate);
		Make("GateBack", banner.ParentalGate);

		GameObject managerObject = Make("GameManager");
		GameManager manager = managerObject.AddComponent<GameManager>();
		manager.MainPanel = mainPanel;
		manager.startPanel = startPanel;
		manager.ExitPanel = manager.exitPanel = exitPanel;
		manager.XmlCanvas = xmlCanvas;
		manager.playbtn = Make("Play", canvas);
		manager.backbtn = Make("Back", canvas, false);
		manager.bannerAds = ads;
		LangLocalization lang = managerObject.AddComponent<LangLocalization>();
		lang.MainLogo = Make("MainLogo", startPanel);
		lang.LocalLogo = Label("LocalLogo", startPanel, "").gameObject;
		lang.Exittxt = Label("ExitText", exitPanel, "Do you want to exit?").gameObject;
		lang.yesbtntxt = Label("ExitYes", exitPanel, "Yes").gameObject;
		lang.nobtntxt = Label("ExitNo", exitPanel, "No").gameObject;
		onClick["Play"] = manager.Play;
		onClick["Back"] = manager.OnBackButtonClicked;
		onClick["ExitYes"] = manager.ExitYes;
		onClick["ExitNo"] = manager.ExitNo;
		onClick["Left"] = scrolling.Left;
		onClick["Right"] = scrolling.Right;
		onClick["Banner"] = banner.BannerAdsClicked;
		onClick["Submit"] = banner.parental_Submit;
		onClick["GateBack"] = banner.parental_goback;
		onClick["Interstitial"] = () => icons.InterstialAdClickedOrClosed(true);
		onClick["InterstitialClose"] = () => icons.InterstialAdClickedOrClosed(false);
		foreach (string[] texts in Translations.Select(t => t.Split('|')))
			typeof(LangLocalization).GetField(texts[0]).SetValue(lang, texts.Skip(1).ToArray());
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent == null ? null : parent.transform;
		o.SetActive(active);
		return o;
	}

	static Text Label(string name, GameObject parent, string text)
	{
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	// Sets a [SerializeField] private field, as the scene file does
	static void Serialize(object target, string field, object value)
	{
		// Only private instance fields declared on the target's own type are found; a name that
		// matches none gives null from GetField, and SetValue then throws.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>
	/// CallerFilePath fills in the full path of Example.cs as it was built, so the feed path does
	/// not depend on the working directory.
	/// </summary>
	static string Here([CallerFilePath] string path = "")
	{
		return path;
	}
}
