/*
 * Drives the in-game menus and the shop through typed commands, then checks pages, time scale,
 * coins, bonus counts and what the device recorded. Each test first builds a level through Level.
 * Level starts the game, marks the given tutorials as done, enters SceneGame by the Play button or
 * a direct scene load, and waits for the GameUI page. All tests share the BBPlayerPref singleton
 * through Pref. They read UI state by object name through On and Text, so every check depends on
 * the objects those names find.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Issue 14: the in-game menus and the shop.
public class MenuShopTests
{
	/// <summary>
	/// GameObject.Find skips inactive objects, so a hidden popup or panel counts as off here.
	/// </summary>
	static bool On(string name) => GameObject.Find(name) != null;
	/// <summary>
	/// Throws if no active object has this name or it has no Text component, so use it only on
	/// labels expected on screen.
	/// </summary>
	static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
	static BBPlayerPref Pref => BBPlayerPref.Instance;

	// A level after its intro (by Play, or loaded); tutos: the tutorials done (their bonus unlocked).
	static GameManager Level(bool play, params int[] tutos) => Level(play, true, tutos);
	/// <summary>
	/// The tutorial flags are written after Start, whose reset begins with no saved preferences;
	/// setting them earlier would lose them.
	/// </summary>
	static GameManager Level(bool play, bool video, params int[] tutos)
	{
		TestGame.Start(video: video);
		foreach (int t in tutos)
			Pref.LevelTutoLocker[t] = true;
		if (play) TestGame.Do("click Play");
		else SceneManager.LoadScene("SceneGame");
		// Polls one second at a time, at most 40 times, while the intro plays; the extra wait
		// below lets the page settle before the check.
		for (int i = 0; i < 40 && TestGame.Page != "GameUI"; i++)
			TestGame.Do("wait 1");
		TestGame.Do("wait 1");
		Assert.Equal(("SceneGame", "GameUI"), (TestGame.Scene, TestGame.Page));
		return GameManager.Instance;
	}

	[Fact]
	public void PauseShopAndBuyInALevel()
	{
		// Tutorial 4 done unlocks the Meteors bonus, which the shop shows at index 3 and selects
		// first.
		Level(true, 4);
		TestGame.Do("click Pause");
		// Pausing stops game time: the time scale drops to 0.
		Assert.Equal(("Pause", 0f), (TestGame.Page, Time.timeScale));
		// More Games must reach the device's other-games page before the shop opens from the same
		// pause page.
		TestGame.Do("click PauseMoreGames");
		TestGame.Do("click PauseShop");
		Assert.Contains("otherGames", AndroidPlugin.Mmusia.opened);
		Assert.Equal(("Shop", "300", "Meteors"), (TestGame.Page, Text("Coins"), Text("BonusName")));
		TestGame.Do("click Meteores");
		TestGame.Do("click ConfirmBuy");
		// 300 coins minus the 200 price leaves 100, Meteors gains one charge, and one purchase is
		// counted.
		Assert.Equal((100, 1, 1), (Pref.Coins.val, Pref.bonusCpt[3], Pref.Nb_Purchase.val));
		Assert.Equal(("100", "1"), (Text("Coins"), ShopManager.Instance.displayBonusUse[3].text));
		TestGame.Do("key escape");
		// Escape returns to Pause and clears the flag that recorded the shop was opened from
		// there.
		Assert.Equal(("Pause", false), (TestGame.Page, GameManager.Instance.shopFromPause));
	}

	// Time resumes on the frame after going back.
	[Theory]
	[InlineData("click Pause", "click Resume", "Pause")]
	[InlineData("key escape", "key escape", "Pause")]
	[InlineData("pause on", "click Resume", "Pause")]
	[InlineData("click Retry", "key escape", "ConfirmRetry")]
	[InlineData("click Retry", "click ConfirmNo", "ConfirmRetry")]
	public void PauseAndResume(string pause, string resume, string page)
	{
		// The level is loaded directly, so the Play button is not involved.
		Level(false);
		TestGame.Do(pause);
		Assert.Equal((page, 0f), (TestGame.Page, Time.timeScale));
		// Program.Command is used instead of TestGame.Do, which skips the 0.6 s settle, so the
		// frame right after going back is observed: the page is GameUI while the time scale is
		// still 0.001.
		Program.Command(resume.Split(' '));
		Assert.Equal(("GameUI", 0.001f), (TestGame.Page, Time.timeScale));
		// One short run of 0.1 s is enough to bring the time scale back to 1.
		Program.Run(0.1f);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ReturningToTheAppReleasesAPendingClickLock()
	{
		GameManager gm = Level(false);
		// The click lock is set by hand, as if an event were pending; sending the app to the
		// background keeps it, and returning releases it.
		gm.isWaitingForEvent = true;
		TestGame.Do("pause on");
		Assert.True(gm.isWaitingForEvent);
		TestGame.Do("pause off");
		Assert.False(gm.isWaitingForEvent);
	}

	[Fact]
	public void SpellPanelsToggleAndCloseOnPause()
	{
		Level(false);
		Transform meteors = GameObject.Find("SpellMeteors").transform, bb = GameObject.Find("SpellBB").transform;
		// A spell button opens its bonus panel and grows to scale 1.2. Opening the other spell
		// closes the first panel and shrinks its button back to 1. A second click closes the
		// panel. Pausing closes an open panel too, and after Resume one click opens it again.
		TestGame.Do("click SpellMeteors");
		Assert.Equal((true, 1.2f), (On("BonusMeteors"), meteors.localScale.x));
		TestGame.Do("click SpellBB");
		TestGame.Do("wait 1");
		Assert.Equal((false, true, 1f, 1.2f), (On("BonusMeteors"), On("BonusBB"), meteors.localScale.x, bb.localScale.x));
		TestGame.Do("click SpellBB");
		TestGame.Do("wait 1");
		Assert.Equal((false, 1f), (On("BonusBB"), bb.localScale.x));
		TestGame.Do("click SpellBB");
		TestGame.Do("click Pause");
		TestGame.Do("wait 1");
		Assert.Equal((false, 1f), (On("BonusBB"), bb.localScale.x));
		TestGame.Do("click Resume");
		TestGame.Do("click SpellBB");
		Assert.True(On("BonusBB"));
	}

	// Back closes an open popup first, then returns where the shop came from.
	[Theory]
	[InlineData("Pause")]
	[InlineData("WinPanel")]
	[InlineData("LosePanel")]
	[InlineData("GameUI")]
	public void BackFromTheShop(string from)
	{
		// The device is started without videos, so FreeCoins can only bring up the no-video popup.
		GameManager gm = Level(false, false);
		if (from == "Pause") TestGame.Do("click Pause");
		if (from == "WinPanel") gm.youWin();
		if (from == "LosePanel") gm.youLose();
		// Five seconds let the win or lose panel finish appearing before the page is checked.
		TestGame.Do("wait 5");
		Assert.Equal(from, TestGame.Page);
		gm.showShop();
		TestGame.Do("wait 1");
		// The win panel's stars are hidden while the shop is up.
		Assert.Equal(("Shop", false), (TestGame.Page, On("Star1")));
		// showShop records where it came from in exactly one of its origin flags; from GameUI none
		// of these three is set.
		Assert.Equal((from == "Pause", from == "WinPanel", from == "LosePanel"), (gm.shopFromPause, gm.shopFromGJ, gm.shopFromGO));
		TestGame.Do("click FreeCoins");
		TestGame.Do("wait 1");
		Assert.Equal((true, false), (On("PopupNoVieoAvaible"), gm.isWaitingForEvent));
		// The first escape only closes the popup and leaves the shop open.
		TestGame.Do("key escape");
		TestGame.Do("wait 1");
		Assert.Equal(("Shop", false), (TestGame.Page, On("PopupNoVieoAvaible")));
		// The second escape returns to the origin and clears all four flags; only the win panel
		// shows its three stars again.
		TestGame.Do("key escape");
		Assert.Equal(from, TestGame.Page);
		Assert.False(gm.shopFromPause || gm.shopFromGJ || gm.shopFromGO || gm.shopFromIG);
		Assert.Equal(from == "WinPanel", On("Star1") && On("Star2") && On("Star3"));
	}

	// Meteors cost 200; an idle count (below zero) restarts from 0.
	[Theory]
	[InlineData(300, 0, 100, 1, 1)]
	[InlineData(200, 0, 0, 1, 1)]
	[InlineData(199, 0, 199, 0, 0)]
	[InlineData(300, -2, 100, 1, 1)]
	[InlineData(100, -2, 100, 0, 0)]
	public void BuyABonus(int coins, int count, int coinsAfter, int countAfter, int purchases)
	{
		// Cases with a price of 200: 300 coins leave 100 and 200 leave 0, while 199 changes
		// nothing. A count of −2 becomes 1 after a purchase, but stays −2 when 100 coins cannot
		// pay.
		Level(false, 4);
		Pref.Coins.val = coins;
		Pref.bonusCpt[3] = count;
		// buyABonus acts on the selected bonus, which is Meteors at index 3 here.
		ShopManager.Instance.buyABonus();
		Assert.Equal((coinsAfter, countAfter, purchases), (Pref.Coins.val, Pref.bonusCpt[3], Pref.Nb_Purchase.val));
	}

	// An info press (i) on a bonus not shown only selects it; BuyThis (b) opens at once; a locked one never.
	[Theory]
	[InlineData(300, "3i", "ConfirmPurchase")]
	[InlineData(300, "4i", null)]
	[InlineData(300, "4i 4i", "ConfirmPurchase")]
	[InlineData(300, "4b", "ConfirmPurchase")]
	[InlineData(300, "0i 0i", null)]
	[InlineData(100, "4b", "NeedMoney")]
	public void OpenConfirmPopup(int coins, string presses, string popup)
	{
		// Tutorials 4 and 5 open indices 3 and 4; index 0 stays locked.
		Level(false, 4, 5);
		Pref.Coins.val = coins;
		ShopManager s = ShopManager.Instance;
		GameManager.Instance.showShop();
		TestGame.Do("wait 1");
		foreach (string p in presses.Split(' '))
		{
			// The first character is the bonus index ('4' − '0' = 4); the second picks an info
			// press ('i') or BuyThis ('b').
			s.DisplayBonusInfo(p[0] - '0');
			s.openConfirmPopup(p[1] == 'i');
		}
		// In "4i", index 3 is already shown, so the first info press on 4 only selects it and the
		// second opens the popup. With only 100 coins, BuyThis on 4 opens NeedMoney instead.
		Assert.Equal((popup == "ConfirmPurchase", popup == "NeedMoney"), (On("PopupConfirmPurchase"), On("PopupNeedMoney")));
		Assert.Equal(popup != null, s.AnPopupIsOpen);
	}

	[Fact]
	public void LockedBonusesAreGreyedAndOff()
	{
		// Tutorials 1 and 4 done, so of the eight bonuses only indices 0 and 3 are open.
		Level(false, 1, 4);
		ShopManager s = ShopManager.Instance;
		for (int i = 0; i < 8; i++)
		{
			Transform b = s.BonusBtn[i];
			bool open = i == 0 || i == 3;
			// A locked bonus cannot be clicked, hides its BuyThis and NbUse children, and is
			// tinted grey at half alpha.
			Assert.Equal((open, open, open, open ? Color.white : new Color(0.75f, 0.75f, 0.75f, 0.5f)),
				(b.GetComponent<Button>().interactable, b.Find("BuyThis").gameObject.activeSelf, b.Find("NbUse").gameObject.activeSelf, b.GetComponent<Image>().color));
		}
		// Meteors is selected even though index 0 is also open.
		Assert.Equal("Meteors", s.displayNameBonus.text);
	}

	// The device's video, played to its end, pays 200 coins; one that the test ends skipped pays nothing.
	[Theory]
	[InlineData(ShowResult.Finished, 500)]
	[InlineData(ShowResult.Skipped, 300)]
	public void FreeCoinsVideo(ShowResult result, int coins)
	{
		GameManager gm = Level(false);
		gm.showShop();
		TestGame.Do("wait 1");
		// For a skipped result the device plays no video to its end, so the end is sent by hand
		// with that result.
		AndroidPlugin.Adskit.SetNoVideo(result != ShowResult.Finished);
		TestGame.Do("click FreeCoins");
		Assert.Equal(new[] { 0 }, AndroidPlugin.Adskit.videoShows);
		Assert.Contains("device: video 0", TestGame.Log);
		if (result != ShowResult.Finished)
			AndroidPlugin.Core.handler.onVideoEnded(0, result);
		TestGame.Do("wait 1");
		// A finished video pays 300 + 200 = 500 and a skipped one leaves 300; both release the
		// click lock and update the label.
		Assert.Equal((coins, coins.ToString(), false), (Pref.Coins.val, Text("Coins"), gm.isWaitingForEvent));
	}

	// The pause page's banner shows with it and hides as it goes, until ads are bought.
	[Fact]
	public void BannerFollowsItsPanelUntilAdsAreBought()
	{
		Level(false);
		// Ads are not bought, so Pause shows banner 0 and Resume hides it.
		Pref.pref_buyInApp.val = false;
		TestGame.Do("click Pause");
		Assert.Equal(new[] { 0 }, AndroidPlugin.Adskit.bannersShown);
		TestGame.Do("click Resume");
		Assert.Empty(AndroidPlugin.Adskit.bannersShown);
		TestGame.Do("click Pause");
		// Marking ads as bought hides the shown banner at once, with no frame run. Later pauses
		// show no banner, and the pause page's banner image is disabled.
		Pref.pref_buyInApp.val = true;
		Assert.Empty(AndroidPlugin.Adskit.bannersShown);
		TestGame.Do("click Resume");
		TestGame.Do("click Pause");
		Assert.Empty(AndroidPlugin.Adskit.bannersShown);
		Assert.False(GameObject.Find("Pause/Banner").GetComponent<Image>().enabled);
	}

	[Theory]
	[InlineData(9, false, null)]
	[InlineData(10, true, null)]
	[InlineData(10, false, "RateYes")]
	[InlineData(10, false, "RateNo")]
	public void Ask4Rate(int wins, bool never, string answer)
	{
		GameManager gm = Level(false);
		// The question comes on a win only when the counter is at 10 and never is off, and the
		// counter is then reset to 0. Otherwise the win adds 1 to the counter, as in 9 → 10.
		gm.Ask4RateCpt.val = wins;
		PluginUtils.shared.ask4Rate_never.val = never;
		gm.youWin();
		TestGame.Do("wait 5");
		Assert.Equal((answer != null, answer != null ? 0 : wins + 1), (On("Ask4Rate"), gm.Ask4RateCpt.val));
		if (answer == null)
			return;
		// After Toggle and either answer, the popup closes, the store page opens only for RateYes,
		// and ask4Rate_never is saved as 1.
		TestGame.Do("click Toggle");
		TestGame.Do("click " + answer);
		TestGame.Do("wait 1");
		Assert.Equal((false, answer == "RateYes"), (On("Ask4Rate"), TestGame.Log.Contains("OpenURL market://details?id=" + PluginScript.Instance.idApp)));
		Assert.Equal(1, PlayerPrefs.GetInt("ask4Rate_never"));
	}
}
