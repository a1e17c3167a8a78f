/*
 * Drives the game through TestGame and Program to check the launch splash, the choice of home
 * scene, singleton self-removal, the back-key page order, click refusal, saved sound settings,
 * scene routing and the home menu's device services. Each test starts a game with TestGame.Start,
 * or with Launch when preferences or the device must be set before scene 0 loads. Loads records
 * the scene names an action loads, and Click waits out the click-sound lock so clicks can follow
 * one another. Device calls are read back from AndroidPlugin's records and from the OpenURL lines
 * in TestGame.Log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issues 10 and 11: the launch, the home menu and its routes, the home menu's services.
public class HomeTests
{
	/// <summary>
	/// Product id that unlocks all levels in StoreAnswersUnlockByProductId, where an answer is a
	/// number, a slash and an id (e.g. "1/" + All); RestoreWaitsForTheStoresPrice sends it as id,
	/// slash, price.
	/// </summary>
	const string All = "com.renrivan.game.bbr2.unlockalllevels";
	/// <summary>
	/// Shared buffer for Loads; cleared at each call, so it only ever holds the latest call's
	/// scenes.
	/// </summary>
	static readonly List<string> scenes = new List<string>();

	// A click, then the click sound's lock (0.5 s sound + 0.5 s check_buttonState) passes.
	static void Click(string b) { TestGame.Do("click " + b); Program.Run(0.5f); }

	/// <summary>
	/// Every URL the game asked to open, in order, taken from "OpenURL &lt;url&gt;" log lines by
	/// dropping the 8-character prefix.
	/// </summary>
	static string[] Urls => TestGame.Log.Where(l => l.StartsWith("OpenURL ")).Select(l => l.Substring(8)).ToArray();

	// Runs a game action and returns the scenes it loaded.
	static string Loads(Action a, float seconds = 0.5f)
	{
		// Cleared first so names from an earlier call don't leak into this result.
		scenes.Clear();
		// Subscribed only for the action and the run; the finally unsubscribes even when the
		// action throws, so later loads aren't appended to a stale buffer.
		EngineHost.SceneLoaded += scenes.Add;
		// The run lets delayed loads be caught too: the Play click yields
		// "Loading,SceneCutsceneScaffold" within the default half second.
		try { a(); Program.Run(seconds); }
		finally { EngineHost.SceneLoaded -= scenes.Add; }
		// Comma-joined in load order; empty when nothing loaded.
		return string.Join(",", scenes);
	}

	// TestGame.Start with a hook before scene 0 loads (saved preferences, device).
	static void Launch(Action before)
	{
		// Back to the default preference file, since a test may have pointed it at a temporary
		// one.
		EngineHost.PrefsPath = "PlayerPrefs.txt";
		// Given zero run time; the engine and plugin resets that follow then act on a host that
		// has not yet loaded scene 0.
		TestGame.Start(0f);
		EngineHost.Reset();
		AndroidPlugin.Reset();
		// Scenes are registered again after the reset, before the hook and the load of scene 0.
		Scenes.RegisterAll();
		// The hook runs before the load so the prefs and device flags it sets are seen by scene
		// 0's code.
		before();
		EngineHost.LoadScene(0);
		// Four seconds is enough for the splash to end; the launch test finds it gone after about
		// 3.3 s.
		Program.Run(4f);
	}

	[Fact]
	public void LaunchFadesToHomeAndPlayGoesToTheFirstCutscene()
	{
		// Only 0.1 s, so the splash is still fading in: the logo is nearly transparent, yet the
		// launch counter has already gone to 1.
		TestGame.Start(0.1f);
		MagmaLoading splash = UnityEngine.Object.FindObjectOfType<MagmaLoading>();
		Assert.True(splash.mainLogo.color.a < 0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("MMUSIA_PreHomeCount"));
		// At 1.8 s the home scene is loaded while the splash's back image is still fading out.
		Program.Run(1.7f);
		Assert.Equal("Main2", TestGame.Scene);
		Assert.True(splash != null && splash.back.color.a < 1f);
		Program.Run(1.5f);
		Assert.True(splash == null);
		Assert.Equal("Home", TestGame.Page);
		Assert.Equal("v1.0", HomeManager.Instance.versionNumber.text);
		// Kept to check that the Play route below does not replace the preferences singleton.
		BBPlayerPref kept = BBPlayerPref.Instance;
		Program.Run(3f);
		BouncingBB bb = UnityEngine.Object.FindObjectOfType<BouncingBB>();
		float x = bb.transform.position.x;
		Program.Run(0.5f);
		// The bouncing character moves away from its starting side, so x grows when it came from
		// the left.
		Assert.True(bb.isFromLeft ? bb.transform.position.x > x : bb.transform.position.x < x);
		Program.Run(25f);
		// After 25 s more it has gone and been destroyed.
		Assert.True(bb == null);
		Assert.Equal("Loading,SceneCutsceneScaffold", Loads(() => TestGame.Do("click Play")));
		Assert.Same(kept, BBPlayerPref.Instance);
	}

	[Theory]
	[InlineData(0, false, "Main2")]
	[InlineData(1, false, "Menu")]
	[InlineData(3, true, "Main2")]
	public void LaunchCountPicksTheHomeScene(int launches, bool amazon, string scene)
	{
		// The count before this run and the store flag pick the scene: 0 launches give Main2, 1
		// gives Menu, 3 with the flag set give Main2; the count rises by one in every case.
		Launch(() => { PlayerPrefs.SetInt("MMUSIA_PreHomeCount", launches); AndroidPlugin.Core.SetAmazon(amazon); });
		Assert.Equal(scene, TestGame.Scene);
		Assert.Equal(launches + 1, PlayerPrefs.GetInt("MMUSIA_PreHomeCount"));
	}

	[Theory]
	[InlineData(typeof(BBPlayerPref), false)]
	[InlineData(typeof(PluginScript), false)]
	[InlineData(typeof(AchievmentPlayerPref), false)]
	[InlineData(typeof(DontDestroyForManagersRoot), false)]
	[InlineData(typeof(LevelsManagerPrefab), false)]
	[InlineData(typeof(HomeManager), false)]
	[InlineData(typeof(GameManager), true)]
	[InlineData(typeof(ShopManager), true)]
	public void SecondCopyRemovesItself(Type type, bool inGame)
	{
		TestGame.Start();
		// Game-scene managers only exist after SceneGame has loaded through a SceneLoader, so
		// those cases load it first.
		if (inGame)
			Loads(() => new GameObject("L").AddComponent<SceneLoader>().letsLoadScene("SceneGame"), 1f);
		Component first = (Component)UnityEngine.Object.FindObjectOfType(type);
		// A copy of the whole object of the first instance; after a tenth of a second only the
		// first remains, so it is the copy that removed itself.
		UnityEngine.Object.Instantiate(first.gameObject);
		Program.Run(0.1f);
		Assert.Same(first, Assert.Single(UnityEngine.Object.FindObjectsOfType(type)));
	}

	[Theory]
	[InlineData("", "Quit")]
	[InlineData("key escape", "Home")]
	[InlineData("click Settings", "Home")]
	[InlineData("click Settings;click Restore", "Settings")]
	public void BackKeyFollowsThePageOrder(string path, string page)
	{
		TestGame.Start();
		// The empty path splits into no commands, so escape is pressed on Home and quits.
		foreach (string c in path.Split(';', StringSplitOptions.RemoveEmptyEntries))
			TestGame.Do(c);
		TestGame.Do("key escape");
		Assert.Equal(page, TestGame.Page);
	}

	[Fact]
	public void ClicksAreRefusedDuringATransitionOrAPendingClickSound()
	{
		TestGame.Start();
		Program.Command("click", "Settings");
		// Sent at once after the click, during the move into Settings, so it is refused and the
		// page stays Settings.
		Program.Command("key", "escape");
		Assert.Equal("Settings", TestGame.Page);
		// 0.6 s lets the transition and the click-sound lock pass; the escape right after Privacy
		// is then refused by its sound lock, and only 0.5 s later is escape accepted.
		Program.Run(0.6f);
		TestGame.Do("click Privacy");
		TestGame.Do("key escape");
		Assert.Equal("Settings", TestGame.Page);
		Program.Run(0.5f);
		TestGame.Do("key escape");
		Assert.Equal("Home", TestGame.Page);
		// Privacy's click was accepted exactly once.
		Assert.Single(Urls);
	}

	[Fact]
	public void SoundAndMusicAreSavedAndShownOnTheNextRun()
	{
		// One temporary file for both launches, so the second run reads what the first saved; the
		// finally restores the default path and deletes it.
		string prefs = Path.GetTempFileName();
		try
		{
			Launch(() => EngineHost.PrefsPath = prefs);
			Click("Settings");
			Click("Sound");
			Click("Music");
			// Written at once, before any relaunch; the default 1 would come back if nothing had
			// been saved.
			Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
			Launch(() => EngineHost.PrefsPath = prefs);
			Assert.False(BBPlayerPref.Instance.Sound.val || BBPlayerPref.Instance.Music.val);
			Assert.True(HomeManager.Instance.SoundCrossImg.activeSelf && HomeManager.Instance.MusicCrossImg.activeSelf);
			Click("Settings");
			Click("Sound");
			Assert.True(BBPlayerPref.Instance.Sound.val);
			Assert.False(HomeManager.Instance.SoundCrossImg.activeSelf);
		}
		finally
		{
			EngineHost.PrefsPath = "PlayerPrefs.txt";
			File.Delete(prefs);
		}
	}

	// A new player's Play goes to the cutscene (the launch test); with stars, to the map.
	[Fact]
	public void PlayTakesAPlayerWithStarsToTheMap()
	{
		TestGame.Start();
		// Stars on level 1 (index 0) are what turn Play from the cutscene to the map.
		BBPlayerPref.Instance.starPerLevel[0] = 2;
		Assert.Equal("Loading,LevelSelector 1", Loads(() => TestGame.Do("click Play")));
	}

	// SceneLoader (through CutsceneLoadScene) sends the names it knows through "Loading", whose LoadingScript
	// picks the scene; any other name loads directly.
	[Theory]
	[InlineData("LevelSelector 1", true)]
	[InlineData("Main2", false)]
	public void SceneNamesRouteThroughLoading(string name, bool viaLoading)
	{
		TestGame.Start();
		Assert.Equal((viaLoading ? "Loading," : "") + name, Loads(() => new GameObject("L").AddComponent<SceneLoader>().letsLoadScene(name)));
	}

	// After an earlier route (sceneNeedToLoad left set), LoadLevel still routes by GlobalManager.
	[Theory]
	[InlineData(LoadingManager.enumSceneToLoad.Home, "Loading,Menu")]
	[InlineData(LoadingManager.enumSceneToLoad.Game, "Loading,Main2")]
	[InlineData(LoadingManager.enumSceneToLoad.LevelSelector, "Loading,Loading,LevelSelector 1")]
	public void LoadLevelRoutesThroughGlobalManager(LoadingManager.enumSceneToLoad to, string route)
	{
		TestGame.Start();
		// Left at cinematic1 as an earlier route would leave it; LoadLevel must still follow its
		// argument, and every case logs the bad-scene-name error.
		BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic1;
		Assert.Equal(route, Loads(() => LoadingManager.LoadLevel(to)));
		Assert.Contains("Error: BAD SCENE NAME!!!!", TestGame.Log);
	}

	// ---- issue 11: the home menu's services ----

	[Fact]
	public void HomeServicesReachTheDevice()
	{
		TestGame.Start();
		HomeManager h = HomeManager.Instance;
		// Signed in at start, so the label offers to disconnect.
		Assert.Equal(TextManager.translate["res_google_disconnect"], h.GameServicesConnect.text);
		Assert.Equal("com.company.appoftheday", GameObject.Find("AppTexture").GetComponent<RawImage>().texture.name);
		Click("AppOfDay");
		Click("AppTexture");
		Click("OtherGames");
		Click("GameService");
		Click("Achievements");
		Click("Leaderboards");
		// SignIn while signed in signs out: afterwards isSignedIn is false, the label offers to
		// connect, and only one of the two Achievements clicks showed the list.
		Click("SignIn");
		Click("Achievements");
		Assert.False(PluginScript.Instance.isSignedIn());
		Assert.Equal(TextManager.translate["res_google_connect"], h.GameServicesConnect.text);
		Assert.Equal(1, AndroidPlugin.GameServices.Achievements.shown);
		Assert.Equal(new[] { "gs_lb_stars" }, AndroidPlugin.GameServices.Leaderboards.shown);
		Click("ServicesBack");
		Click("Settings");
		foreach (string b in new[] { "Newsletter", "Facebook", "Share", "Privacy", "ResetCloud" })
			Click(b);
		// Both the app-of-the-day button and its texture open the same store page; OtherGames goes
		// through the plugin rather than a URL, and Share goes to the device's share list.
		Assert.Equal(new[] { "market://details?id=com.company.appoftheday", "market://details?id=com.company.appoftheday",
			"http://m.studio.example/redir.aspx?quid=nl&os=Android&source=game", "http://www.facebook.com/000000000000000",
			"http://www.studio.example/privacypolicy/" }, Urls);
		Assert.Equal(new[] { "otherGames" }, AndroidPlugin.Mmusia.opened);
		Assert.Equal("https://play.google.com/store/apps/details?id=com.company.game", Assert.Single(AndroidPlugin.Core.shares).url);
		BBAchievments a = BBAchievments.Instance;
		// Each of these buttons raised its achievement counter exactly once.
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { a.games.val, a.news.val, a.social.val, a.share.val });
		// ResetCloud left cloud slot 0 empty.
		Assert.Empty(AndroidPlugin.GameServices.AppState.data[0]);
	}

	// The device reports a sign-in (after the button's request) or a failure; the label, icon and buttons follow.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void SignInEventsSetLabelIconAndButtons(bool signIn)
	{
		TestGame.Start();
		HomeManager h = HomeManager.Instance;
		// Signed out first, so the label, icon and buttons can only come from the event under
		// test.
		AndroidPlugin.GameServices.signOut();
		Click("GameService");
		if (signIn)
			Click("SignIn");
		else
			AndroidPlugin.Core.handler.onSignInFailed();
		Assert.Equal(TextManager.translate[signIn ? "res_google_disconnect" : "res_google_connect"], h.GameServicesConnect.text);
		// Image 0 is the signed-in icon, image 1 the signed-out one.
		Assert.Same(h.GameServicesImages[signIn ? 0 : 1], h.GameServiceIcon.sprite);
		Assert.All(h.GameServiceBtn, b => Assert.Equal(signIn, b.interactable));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RestoreWaitsForTheStoresPrice(bool priceSent)
	{
		TestGame.Start();
		if (priceSent)
			PluginScript.Instance.retrievePrice(All + "/0.99");
		Click("Settings");
		Click("Restore");
		Assert.Equal(priceSent ? 1 : 0, AndroidPlugin.Inapp.purchaseDetailsRequests);
		Assert.Equal(priceSent ? "Settings" : "Alert", TestGame.Page);
		if (!priceSent)
			Assert.Equal(TextManager.translate["inappNotReady"], HomeManager.Instance.alertText.text);
	}

	[Theory]
	[InlineData("1/" + All, true, true, true)]
	[InlineData("2/" + All, true, true, true)]
	[InlineData("1/com.renrivan.game.other", true, false, true)]
	[InlineData("1/" + All, false, false, true)]
	[InlineData("0/" + All, true, false, false)]
	public void StoreAnswersUnlockByProductId(string answer, bool ok, bool unlocked, bool alert)
	{
		TestGame.Start();
		// A positive number with the unlock-all id unlocks; another id or a failure only alerts; a
		// 0 neither unlocks nor alerts.
		if (ok)
			PluginScript.Instance.transactionOk(answer);
		else
			PluginScript.Instance.transactionNok(answer);
		// A tenth of a second lets the unlock and the alert page take effect.
		Program.Run(0.1f);
		Assert.Equal(unlocked, BBPlayerPref.Instance.allLevelsUnlock.val);
		Assert.Equal(alert ? "Alert" : "Home", TestGame.Page);
		if (alert)
			Assert.Equal(TextManager.translate["purchaseRestored"], HomeManager.Instance.alertText.text);
	}
}
