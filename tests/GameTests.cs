/*
 * Tests drive example scenes through typed commands and check the console text they print. Each
 * test class gets a fresh instance per test, and the constructor and Dispose clear the environment
 * variables and the culture that tests change. Run starts a scene and feeds commands, Type feeds
 * more commands to the scene already running, and Capture gathers everything printed meanwhile.
 * Has, Lacks and Answer then check that text or read from it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The stand-in's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a scene of the example and types a user's commands, reading what comes out
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test and disposes it afterwards, so resetting here as
	/// well means every test starts from the defaults, whatever ran before.
	/// </summary>
	protected GameTest() => Dispose();

	public void Dispose()
	{
		// Tests that set the platform or the feed URL would otherwise leak them into later tests.
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
		Environment.SetEnvironmentVariable("FEED_URL", null);
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
	}

	/// <summary>
	/// Everything written to the console while act runs is collected, and the previous writer is
	/// restored afterwards.
	/// </summary>
	protected static string Capture(Action act)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		act();
		Console.SetOut(console);
		return output.ToString();
	}

	/// <summary>
	/// The scene's start-up output comes first, followed by the output of the commands; scene 1 is
	/// the test screen used further down.
	/// </summary>
	protected static string Run(string commands, int scene = 0) => Capture(() => Example.Start(scene)) + Type(commands);

	protected static string Type(string commands) => Capture(() =>
	{
		// Each line is one command, and feeding stops once the player has quit, so commands after
		// a quit never run.
		foreach (string line in commands.Split('\n').TakeWhile(_ => !Player.quit))
			Example.Do(line);
	});

	protected static void Has(string output, params string[] parts) => Assert.All(parts, part => Assert.Contains(part, output));
	protected static void Lacks(string output, params string[] parts) => Assert.All(parts, part => Assert.DoesNotContain(part, output));

	// The sum that the parental gate asks for
	protected static string Answer(string shown)
	{
		// For shown text holding Question text="3 + 4 =", this returns "7".
		Match question = Regex.Match(shown, "Question text=\"(\\d+) \\+ (\\d+) =");
		return (int.Parse(question.Groups[1].Value) + int.Parse(question.Groups[2].Value)).ToString();
	}
}

public class Jobs : GameTest
{
	[Fact]
	public void PlayPitchesTheCameraThenShowsTheAnimals()
	{
		// After half a second the camera is partway through its pitch at 13 degrees and the start
		// menu is already gone. Another half second reaches 23 degrees and shows the Lion with its
		// sound.
		string turning = Run("click Play\nwait 0.5\nshow");
		Has(turning, "Main Camera pos=(0.00, 4.25, -10.00) rot=13.0", "Back pos", "BannerAds pos");
		Lacks(turning, "StartPanel", "XmlCanvas", "Play pos", "MainPanel");
		Has(Type("wait 0.5\nshow"), "rot=23.0", "Play Lion", "AnimalName text=\"Lion\"");
	}

	[Fact]
	public void BackOrEscapeReloadsTheStartMenu()
	{
		foreach (string back in new[] { "click Back", "key escape" })
		{
			// After the reload, the first escape closes the interstitial and the second opens the
			// exit panel, as the escape test below shows.
			string shown = Run("click Play\nwait 1\n" + back + "\nwait 0.1\nkey escape\nkey escape\nshow");
			Has(shown, "Main Camera pos=(0.00, 4.25, -10.00) rot=0.0", "Play pos", "ExitPanel");
			Lacks(shown, "MainPanel");
		}
	}

	[Fact]
	public void EscapeClosesTheInterstitialFirstThenAsksToExit()
	{
		// The interstitial appears shortly after the start menu loads.
		Has(Run("wait 0.1\nshow"), "InterstitialPanel");
		Lacks(Type("key escape\nshow"), "InterstitialPanel", "ExitPanel");
		Has(Type("key escape\nshow"), "ExitPanel");
		Lacks(Type("click ExitNo\nshow"), "ExitPanel");
		// ExitYes prints Quit and sets Player.quit, so Type would feed no further commands.
		Has(Type("key escape\nclick ExitYes"), "Quit");
		Assert.True(Player.quit);
	}

	[Fact]
	public void ArrowsBrowseTheAnimalsAndHideAtEitherEnd()
	{
		// On the first animal the Left arrow is hidden, and clicking it only reports that.
		Has(Run("click Play\nwait 1\nshow\nclick Left"), "Left is not showing", "Right pos");
		// The second animal moves the camera to x = 6.
		Has(Type("click Right\nwait 2\nshow"), "Play Elephant", "AnimalName text=\"Elephant\"", "Main Camera pos=(6.00, 4.25, -10.00)", "Left pos", "Right pos");
		// Monkey is the last animal, so there the Right arrow hides.
		string last = Type("click Right\nwait 1\nshow\nclick Right");
		Has(last, "AnimalName text=\"Monkey\"", "Left pos", "Right is not showing");
		Lacks(last, "Right pos");
	}

	[Fact]
	public void TapsSetOneBoolInTurnAndATapOnNothingChangesNothing()
	{
		Run("click Play\nwait 1");
		// Repeated taps at the same point set jump, then eat, then walk, one bool at a time.
		Has(Type("tap 480 320\nshow"), "Lion bools=[jump]");
		Has(Type("tap 480 320\nshow"), "Lion bools=[eat]");
		Has(Type("tap 480 320\ntap 10 10\nshow"), "Lion bools=[walk]");
		// A sound unless the randomly picked parameter is walk
		int sounds = Regex.Matches(Type(string.Join("\n", Enumerable.Repeat("tap 480 320", 30))), "Play roar").Count;
		// Thirty taps must yield at least one roar and at least one silent walk.
		Assert.InRange(sounds, 1, 29);
	}

	[Fact]
	public void StopAnimClearsTheBools()
	{
		Has(Run("click Play\nwait 1\ntap 480 320\nshow"), "Lion bools=[jump]");
		Has(Type("stop Lion\nshow"), "Lion bools=[] ");
	}

	[Fact]
	public void OrbitAndSpin()
	{
		Has(Run("wait 1\nshow"), "Sun pos=(0.00, 0.00, 0.00) rot=90.0", "Bird pos=(3.00, 3.00, 2.00) rot=90.0");
	}

	[Fact]
	public void ListedLanguageShowsTheLocalLogoAndTextsAndOtherLanguagesTheMainLogo()
	{
		// French and Chinese are listed languages and get the local logo and texts, while Dutch
		// falls back to the main logo and English texts.
		CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
		string french = Run("wait 0.1\nkey escape\nkey escape\nshow");
		Has(french, "LocalLogo text=\"Les animaux\"", "ExitText text=\"Veux-tu quitter ?\"", "ExitYes text=\"Oui\"", "ExitNo text=\"Non\"");
		Lacks(french, "MainLogo");
		CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
		Has(Run("wait 0.1\nshow"), "LocalLogo text=\"动物\"");
		CultureInfo.CurrentCulture = new CultureInfo("nl-NL");
		string dutch = Run("wait 0.1\nkey escape\nkey escape\nshow");
		Has(dutch, "MainLogo", "ExitText text=\"Do you want to exit?\"");
		Lacks(dutch, "LocalLogo");
	}

	[Fact]
	public void BannerShowsTheNextAppEveryTenSecondsOnTheChosenStrip()
	{
		string bottom = Run("wait 0.2\nshow");
		Has(bottom, "Banner sprite=ocean_banner.png");
		Lacks(bottom, "TopStrip");
		// Ten seconds later the banner moves on from ocean to dino.
		Has(Type("wait 10\nshow"), "Banner sprite=dino_banner.png");
		Capture(() => Example.Start(0));
		// The strip is changed after Start but before the first wait, and the test relies on that
		// order for the top strip to appear.
		Example.banner.bannerType = BannerAdsScript.BannerType.Top;
		string top = Type("wait 0.2\nshow");
		Has(top, "TopStrip");
		Lacks(top, "BottomStrip");
	}

	[Fact]
	public void BannerClickAsksTheGateAndARightAnswerOpensTheLink()
	{
		string gate = Run("wait 0.2\nclick Banner\nshow");
		string opened = Type("type " + Answer(gate) + "\nclick Submit\nshow");
		Has(opened, "OpenURL https://itunes.apple.com/app/id100000002?mt=8&ct=SmallBannerAds-AnimalsForKids&mt=8");
		Lacks(opened, "ParentalGate");
	}

	[Fact]
	public void InterstitialClickAsksTheGateAndARightAnswerOpensItsApp()
	{
		// The app's name is read from the interstitial's sprite file name.
		string app = Regex.Match(Run("wait 0.2\nshow"), "Interstitial sprite=(\\w+)_interstitial.png").Groups[1].Value;
		string gate = Type("click Interstitial\nshow");
		Lacks(gate, "InterstitialPanel");
		// For example, "ocean" has index 1, giving id 2 and the link id100000002.
		int id = Array.IndexOf(new[] { "farm", "ocean", "dino" }, app) + 1;
		// The trailing newline makes sure the link ends right after mt=8.
		Has(Type("type " + Answer(gate) + "\nclick Submit"), "Flurry LogEvent More Apps Interstitial Clicked - ", "OpenURL https://itunes.apple.com/app/id10000000" + id + "?mt=8\n");
	}

	[Fact]
	public void FlurryTestScreenLogsEachButtonAndEscapeQuits()
	{
		// Each tap hits one test button in order, the tap at 900 100 adds no line, and escape
		// quits.
		string log = Run("tap 110 510\ntap 310 510\ntap 510 510\ntap 110 410\ntap 310 410\ntap 510 410\ntap 900 100\nkey escape", 1);
		string parameters = " {key0=val0, key1=val1, key2=val2}";
		Assert.Equal(new[] {
			"Flurry LogEvent TEST_EVENT_NO_PARAMS_LinuxPlayer",
			"Flurry LogEvent TEST_EVENT_WITH_PARAMS_LinuxPlayer" + parameters,
			"Flurry LogTimedEvent TEST_EVENT_TIMED_LinuxPlayer",
			"Flurry LogTimedEvent TEST_EVENT_TIMED_WITH_PARAMS_LinuxPlayer" + parameters,
			"Flurry EndTimedEvent TEST_EVENT_TIMED_LinuxPlayer",
			"Flurry EndTimedEvent TEST_EVENT_TIMED_WITH_PARAMS_LinuxPlayer {end_key0=end_val0, end_key1=end_val1, end_key2=end_val2}",
			"Quit" }, log.Split('\n', StringSplitOptions.RemoveEmptyEntries));
	}
}

public class Branches : GameTest
{
	[Fact]
	public void GateIgnoresOneDigitClearsAWrongAnswerAndGoesBack()
	{
		string gate = Run("wait 0.2\nclick Banner\nshow");
		// A one-digit answer is not checked and stays in the field.
		Has(Type("type 5\nclick Submit\nshow"), "Answer text=\"5\"");
		// Typing 11 when the sum is 10, and 10 otherwise, always gives a wrong answer.
		string cleared = Type("type " + (Answer(gate) == "10" ? "11" : "10") + "\nclick Submit\nshow");
		Has(cleared, "Answer text=\"\"");
		Lacks(cleared, "OpenURL");
		Lacks(Type("click GateBack\nshow"), "ParentalGate");
	}

	[Fact]
	public void MissingOrBadFeedShowsTheDefaultBannerAndLink()
	{
		// A feed file that does not exist gives the default banner and no interstitial.
		Environment.SetEnvironmentVariable("FEED_URL", "file:///nonexistent/apps.xml");
		string missing = Run("wait 0.2\nshow");
		Has(missing, "no xml file or no internet connection", "Banner sprite=default_banner");
		Lacks(missing, "InterstitialPanel");
		string bad = Path.GetTempFileName();
		// Truncated XML gives the same fallback as a missing feed.
		File.WriteAllText(bad, "<apps><app");
		Environment.SetEnvironmentVariable("FEED_URL", new Uri(bad).AbsoluteUri);
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
		// The default link on Android points to the store page.
		Has(Run("wait 0.2\nshow\nclick Banner"), "Banner sprite=default_banner", "OpenURL https://play.google.com/store/apps/details?id=com.example.nurseryrhymes&hl=en&referrer=");
		File.Delete(bad);
	}

	[Fact]
	public void OnAndroidClicksLogAndOpenTheStoreWithoutTheGate()
	{
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
		// On Android a banner click logs the analytics lines and opens the store with a tracking
		// referrer, and no gate is asked.
		Has(Run("wait 0.2\nclick Banner"), "Flurry LogEvent More Apps Small Banner Clicked - Ocean Puzzles",
			"GoogleAnalytics LogTiming timingCategory=AdsLoadingIconads, timingInterval=50, campaignSource=AnimalsForKids",
			"GoogleAnalytics LogEvent eventCategory=Button Action, eventAction=More Apps Small Banner Clicked - Ocean Puzzles",
			"OpenURL https://play.google.com/store/apps/details?id=com.example.oceanpuzzles&referrer=utm_source%3DAnimalsForKids%26utm_medium%3DSmallBannerAds%26utm_content%3DOceanPuzzles%26utm_campaign%3DOceanPuzzles");
		string interstitial = Type("click Interstitial\nshow");
		Assert.Matches("Flurry LogEvent More Apps Interstitial Clicked - .+\nOpenURL https://play.google.com/store/apps/details\\?id=com.example.\\w+\n", interstitial);
		Lacks(interstitial, "ParentalGate", "InterstitialPanel");
	}
}
