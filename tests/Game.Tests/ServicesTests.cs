/*
 * Checks the game's links to the device plugin: achievements and cloud save, store purchases and
 * prices, ads, sign-in, the Amazon build and the A/B group. The device is reached through the Dev
 * alias, and asserts read the lists it records, such as unlocked achievements, ad shows and
 * product requests. Most tests begin with TestGame.Start. Launch repeats a start on a reset engine
 * and device, runs an optional setup, and sets MMUSIA_PreHomeCount to 1 before scene 0 loads.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Dev = AndroidPlugin;

// Issues 17 and 18: achievements and cloud save; the store, ads, services, Amazon build and A/B testing.
public class ServicesTests
{
	/// <summary>
	/// The store product id, and the same id upper-cased, used to show that id matching ignores
	/// case.
	/// </summary>
	const string Unlock = "com.renrivan.game.bbr2.unlockalllevels", Upper = "COM.RENRIVAN.GAME.BBR2.UNLOCKALLLEVELS";
	static PluginScript P => PluginScript.Instance;

	static void Play(params string[] commands) { foreach (string c in commands) TestGame.Do(c); }

	// A second launch, on an Amazon device or not.
	static void Launch(bool amazon, Action before = null)
	{
		EngineHost.Reset(); Dev.Reset(); Scenes.RegisterAll();
		Dev.Core.SetAmazon(amazon);
		// before runs after the device reset and before the scene loads, so it can set the cloud
		// file or the preferences the launch reads.
		before?.Invoke();
		PlayerPrefs.SetInt("MMUSIA_PreHomeCount", 1);
		EngineHost.LoadScene(0);
		Program.Run(4f);
	}

	/// <summary>
	/// Components added to an inactive object do not wake until it is activated, which leaves time
	/// to fill their fields first.
	/// </summary>
	static GameObject Inactive(string name) { GameObject go = new GameObject(name); go.SetActive(false); return go; }

	[Fact]
	public void ShareUnlocksAndVideoCoinsGoToTheCloudAndBack()
	{
		TestGame.Start();
		// A temporary file serves as the cloud store shared by both launches.
		string cloud = Path.GetTempFileName();
		Dev.GameServices.AppState.path = cloud;
		// Sharing from Settings unlocks exactly one achievement, the share one.
		Play("click Settings", "click Share", "wait 8");
		Assert.Equal(new[] { "gs_ach_share" }, Dev.GameServices.Achievements.unlocked);

		Play("click SettingsBack", "wait 1", "click Play", "wait 12", "click Skip", "wait 2", "click Pause", "wait 1", "click PauseShop", "wait 1");
		Play("click FreeCoins");
		Dev.Core.handler.onVideoEnded(0, ShowResult.Finished); // after the device's own end: answered once
		Play("wait 1");
		// 300 + 200 = 500 coins, and the cloud record in slot 0 is 52 bytes: thirteen 4-byte ints,
		// the layout built by hand in SyncAppliesARecordByItsRules.
		Assert.Equal(500, BBPlayerPref.Instance.Coins.val);
		Assert.Equal(52, Dev.GameServices.AppState.data[0].Length);

		// A new phone, the same account: the device reads its file and sends the saved game after sign-in.
		Launch(false, () => Dev.GameServices.AppState.path = cloud);
		// After sign-in on the second launch, both coins and max coins come back as 500.
		Assert.Equal((500, 500), (BBPlayerPref.Instance.Coins.val, BBPlayerPref.Instance.MaxCoins.val));
		File.Delete(cloud);
	}

	// The example's lists: star (max 50, step 1), bblaunched (max 100, step 10), both incremental.
	[Theory]
	[InlineData("star", 3, 7, 7)]
	[InlineData("star", 9, 7, 9)]
	[InlineData("bblaunched", 4, 2000, 100)]
	public void IncrementalSendsTheGapAboveTheSyncedStep(string counter, int synced, int value, int onDevice)
	{
		TestGame.Start();
		// The device holds the synced steps and the local counter is set; after 7 s the device
		// shows the local value capped at the maximum. Star: 3 synced with 7 local gives 7, and 9
		// synced stays above 7. Bblaunched: 2000 is capped at 100.
		Dev.GameServices.Achievements.steps["gs_ach_" + counter] = synced;
		((PlayerPreferenceInt)typeof(BBAchievments).GetField(counter).GetValue(BBAchievments.Instance)).val = value;
		Program.Run(7f);
		Assert.Equal(onDevice, Dev.GameServices.Achievements.steps["gs_ach_" + counter]);
	}

	// ach_level20_3stars: the stars of level 20 (index 19), maximum 3.
	[Theory]
	[InlineData(19, 2, false)]
	[InlineData(19, 3, true)]
	[InlineData(18, 3, false)]
	public void ArrayAchievementUnlocksAtItsMaximumOnItsIndex(int level, int stars, bool unlocked)
	{
		TestGame.Start();
		// Index 19 is level 20; three stars are needed, and stars on index 18 do not count.
		BBPlayerPref.Instance.starPerLevel[level] = stars;
		Program.Run(7f);
		Assert.Equal(unlocked, Dev.GameServices.Achievements.unlocked.Contains("gs_ach_level20_3stars"));
	}

	[Fact]
	public void OnlyTheLatestPendingTaskRuns()
	{
		TestGame.Start();
		// Three increments in a row lead to a single news unlock on the device.
		for (int i = 0; i < 3; i++)
			BBAchievments.Instance.news.val += 1;
		Program.Run(7f);
		Assert.Equal(new[] { "gs_ach_news" }, Dev.GameServices.Achievements.unlocked);
	}

	[Theory]
	[InlineData("ach_share", true, true, "gs_ach_share")]
	[InlineData("ach_share", false, true, null)]
	[InlineData("ach_share", true, false, null)]
	[InlineData("ACH_SHARE", true, true, null)]
	[InlineData("lb_stars", true, true, "gs_lb_stars")]
	public void SubmissionsReachTheDeviceByAndroidId(string id, bool gameCenter, bool signedIn, string sent)
	{
		TestGame.Start();
		// Achievement and score are both sent with the same id, and SingleOrDefault fails if more
		// than one record arrives. An ach_ id unlocks an achievement and an lb_ id posts a score,
		// each with the gs_ prefix. Both need gameCenter on and a signed-in player, and the id
		// must be lower-case.
		P.gameCenter = gameCenter;
		if (!signedIn)
			P.GPGSLogout();
		P.submitAchievement(id);
		P.submitScore(id, 7);
		Assert.Equal(sent, Dev.GameServices.Achievements.unlocked.Concat(Dev.GameServices.Leaderboards.scores.Select(s => s.id)).SingleOrDefault());
	}

	// Local: MaxCoins 500, Coins 200, 2 purchases, 3 bonus uses, 4 of bonus 0.
	[Theory]
	[InlineData(600, 2, 3, 600, 900, 9)]
	[InlineData(400, 9, 9, 500, 200, 4)]
	[InlineData(600, 1, 3, 600, 200, 9)]
	[InlineData(600, 2, 2, 600, 900, 4)]
	public void SyncAppliesARecordByItsRules(int max, int purchases, int uses, int maxAfter, int coinsAfter, int bonusAfter)
	{
		TestGame.Start();
		BBPlayerPref b = BBPlayerPref.Instance;
		// In the cases, a lower max rejects the whole record, and a higher max is taken. Coins
		// follow only when the record has at least as many purchases, as in 1 < 2, which keeps
		// 200. Bonus counts follow only when it has at least as many bonus uses, as in 2 < 3,
		// which keeps 4.
		b.MaxCoins.val = 500; b.Coins.val = 200; b.Nb_Purchase.val = 2; b.Nb_useBonus.val = 3; b.bonusCpt[0] = 4;
		// Each of the thirteen ints becomes 4 bytes through BitConverter, in the machine's byte
		// order.
		byte[] r = new[] { max, 900, purchases, uses, 8, 9, 0, 0, 0, 0, 0, 0, 0 }.SelectMany(BitConverter.GetBytes).ToArray();
		P.DataCloud(r);
		Assert.Equal((maxAfter, coinsAfter, bonusAfter), (b.MaxCoins.val, b.Coins.val, b.bonusCpt[0]));
	}

	[Fact]
	public void AwakeSetsUpStoreAndAds()
	{
		// Awake keeps the screen awake, registers the single product, sets up one mediation video,
		// preloads interstitial 0, and creates one banner with its keywords.
		TestGame.Start();
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal(new[] { Unlock }, Dev.Inapp.products);
		Assert.Equal((Dev.Adskit.AdVideoProvider.AD_VIDEO_PROVIDER_MEDIATION, "video-mediation"), Dev.Adskit.videos.Single());
		Assert.Equal(new[] { 0 }, Dev.Adskit.interstitialPreloads);
		Assert.Equal("banner-tablet10 game,puzzle", Dev.Adskit.banners.Single().id + " " + string.Join(",", Dev.Adskit.keywords[0]));
	}

	[Theory]
	[InlineData("transactionOk", "0/" + Unlock, false, true)]
	[InlineData("transactionOk", "1/" + Upper, false, true)]
	[InlineData("transactionOk", "2/" + Unlock, true, false)]
	[InlineData("transactionNok", "0/" + Unlock, true, true)]
	[InlineData("transactionOk", "0/other", false, false)]
	public void TransactionsMarkPaidByTheirType(string answer, string arg, bool paidBefore, bool paid)
	{
		TestGame.Start();
		// The argument is "type/product". Types 0 and 1 mark the product paid even when
		// upper-cased, and type 2 clears it. A failed transaction or another product leaves the
		// flag as it was.
		P.listInApp[0].paid = paidBefore;
		typeof(PluginScript).GetMethod(answer).Invoke(P, new object[] { arg });
		Assert.Equal(paid, P.listInApp[0].paid);
		// A missing slash throws IndexOutOfRangeException, and a non-numeric type throws
		// FormatException.
		Assert.Throws<IndexOutOfRangeException>(() => P.transactionOk("0"));
		Assert.Throws<FormatException>(() => P.transactionOk("x/" + Unlock));
	}

	[Theory]
	[InlineData(Unlock + "/1 €", null, "1 €", true)]
	[InlineData("other/1 €", null, null, false)]
	[InlineData("other", "1 €", null, true)]
	[InlineData(Upper, "1 €", "1 €", true)]
	public void RetrievePriceInItsTwoForms(string answer, string price, string stored, bool raised)
	{
		TestGame.Start();
		bool got = false;
		// The one-argument form splits "id/price": it stores the price and raises InAppPrice only
		// for a known id. The two-argument form always raises the event but stores the price only
		// for a known id, matching case-insensitively.
		P.InAppPrice += (i, p) => got = true;
		if (price == null)
			P.retrievePrice(answer);
		else
			P.retrievePrice(answer, price);
		Assert.Equal((stored, raised), (P.getPrice(answer.Split('/')[0]), got));
	}

	[Fact]
	public void TheInterstitialShowsOnceUntilClosedThenPreloads()
	{
		TestGame.Start();
		// A show before the load is ignored, and after the load exactly one show goes through
		// until the close. Closing starts a second preload, after the one from Awake, so the last
		// show waits for a load that has not come yet.
		P.InterstitielShow();
		P.NotifyInterstitielLoaded();
		P.InterstitielShow();
		P.InterstitielShow();
		P.NotifyInterstitielClosed();
		P.InterstitielShow();
		Assert.Equal((1, 2), (Dev.Adskit.interstitialShows.Count, Dev.Adskit.interstitialPreloads.Count));
	}

	// The splash's A/B test draws a new player's group (counted from 1) and saves it; a later launch reads it back.
	[Fact]
	public void ABTestingDrawsAGroupAndKeepsIt()
	{
		TestGame.Start();
		int group = PlayerPrefs.GetInt("abtesting_group");
		Assert.InRange(group, 1, 2);
		// 3 − group swaps 1 and 2, so the second launch must read back the saved group rather than
		// draw a new one.
		Launch(false, () => PlayerPrefs.SetInt("abtesting_group", 3 - group));
		Assert.Equal(3 - group, UnityEngine.Object.FindObjectOfType<ABTesting>().group);
	}

	[Theory]
	[InlineData(false, 1, 2)]
	[InlineData(true, 0, 1)]
	public void AmazonSkipsServicesAndPurchases(bool amazon, int signIns, int priceRequests)
	{
		Launch(amazon);
		// A normal device gets one sign-in and two price requests. On Amazon there is no sign-in,
		// one price request, both flags are off and the GameService button is gone.
		Assert.Equal((signIns, priceRequests), (Dev.GameServices.signInRequests, Dev.Inapp.productDetailsRequests));
		Assert.Equal(!amazon, P.gameCenter && P.inAppAndroid);
		Assert.Equal(!amazon, GameObject.Find("GameService") != null);
		// The sign-in toggle, with its click sound, leaves the menu usable.
		HomeManager.Instance.switchGameServiceState();
		Program.Run(1.5f);
		TestGame.Do("click Settings");
		Assert.Equal("Settings", TestGame.Page);
	}

	[Theory]
	[InlineData(false, false, false)]
	[InlineData(true, true, false)]
	[InlineData(true, false, true)]
	public void CheckAmazonMovesByFlags(bool amazon, bool position, bool size)
	{
		TestGame.Start();
		Dev.Core.SetAmazon(amazon);
		// Created inactive so the lists below are filled before CheckAmazon wakes on
		// SetActive(true).
		CheckAmazon ca = Inactive("CheckAmazon").AddComponent<CheckAmazon>();
		RectTransform rt = new GameObject("UI", typeof(RectTransform)).GetComponent<RectTransform>();
		GameObject gone = new GameObject("Gone");
		ca.objectsNeedToDisable.Add(gone);
		ca.objectNeedToMove.Add(new UiElement { rectTransform = rt, affectPosition = position, newPosition = Vector3.one, affectSize = size, newSize = Vector2.one });
		ca.gameObject.SetActive(true);
		// On Amazon the listed object is destroyed (a destroyed object compares equal to null),
		// the moves follow their own flags, and store purchases are turned off.
		Assert.Equal((amazon, position, size, !amazon), (gone == null, rt.localPosition == Vector3.one, rt.sizeDelta == Vector2.one, P.inAppAndroid));
	}
}
