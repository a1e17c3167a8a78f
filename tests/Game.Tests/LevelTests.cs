/*
 * Plays levels and tutorial levels: winning by tapping every monster, losing by breaking the caged
 * ones, the coins, stars, achievements and bonus stock a result grants, the shop opened for a
 * missing bonus, and where Next, Retry and the back key lead. Most tests load a level with Level,
 * which sets lvToLoad, loads the scene and skips the intro page if it came up; two tests reach the
 * level through the home menu and the map instead. Taps aim at a component's screen point through
 * the main camera. Results are read back through the Pref, Levels and Ach singletons.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using To = BBPlayerPref.enumSceneToLoad;

// Issue 13 (a level to a win or a loss) and issue 15 (tutorial levels).
public class LevelTests
{
	/// <summary>
	/// Read on each use, so after a scene load they give the live instances.
	/// </summary>
	static BBPlayerPref Pref => BBPlayerPref.Instance;
	static LevelsManagerPrefab Levels => LevelsManagerPrefab.Instance;
	static BBAchievments Ach => BBAchievments.Instance;
	static string Text => GameManager.Instance.LvDisplay.text;

	static void Tap(Component c)
	{
		// World to screen through the current main camera; the tap only hits the object while that
		// camera sees it.
		Vector3 p = Camera.main.WorldToScreenPoint(c.transform.position);
		TestGame.Do($"tap {p.x} {p.y}");
	}

	/// <summary>
	/// Taps every live T in the order FindObjectsOfType returns them.
	/// </summary>
	static void TapAll<T>() where T : Component => Array.ForEach(Object.FindObjectsOfType<T>(), Tap);

	/// <summary>
	/// A missing child makes Find return null, so a wrong page name throws instead of reading
	/// false.
	/// </summary>
	static bool Shown(string page) => UIServerNix.main.transform.Find(page).gameObject.activeSelf;
	/// <summary>
	/// One flag per win-panel star, left to right.
	/// </summary>
	static bool[] Stars => new[] { Shown("Star1"), Shown("Star2"), Shown("Star3") };

	static void Skip()
	{
		TestGame.Do("click Skip");
		// 0.4 s lets the skip take effect before the next step.
		Program.Run(0.4f);
	}

	// Level lv loaded as Loading would, its intro skipped.
	static GameManager Level(int lv, string scene = "SceneGame")
	{
		// Set before the load so the game scene lays out this level, as Loading would.
		Levels.lvToLoad = lv;
		SceneManager.LoadScene(scene);
		Program.Run(0.2f);
		if (TestGame.Page == "SkipIntro")
			Skip();
		return GameManager.Instance;
	}

	[Fact]
	public void ALevelIsWonThenTheNextIsLost()
	{
		TestGame.Start();
		TestGame.Do("click Play");
		// An escape right after Play does not stop the route: a second later the game shows the
		// intro with time paused.
		TestGame.Do("key escape");
		Program.Run(1f);
		Assert.Equal(("SceneGame", "SkipIntro", 0f, "Level : 1"), (TestGame.Scene, TestGame.Page, Time.timeScale, Text));
		GameManager gm = GameManager.Instance;
		Skip();
		Assert.Equal(("GameUI", 1f), (TestGame.Page, Time.timeScale));
		float y = Camera.main.transform.eulerAngles.y;
		TestGame.Do("drag 500 300 700 300");
		Assert.NotEqual(y, Camera.main.transform.eulerAngles.y);
		TapAll<BBMonster>();
		Program.Run(7f);
		Assert.Equal("WinPanel", TestGame.Page);
		Assert.Equal(new[] { true, true, true }, Stars);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("BubbleBlastInCage").Length);
		// Three cages kept pay 300 on top of the starting 300, give 3 stars to level 1, unlock
		// level 2, and lvToLoad already points to it.
		Assert.Equal(("+ 300", 600, 3, false, 1), (gm.DisplayCoinsReward.text, Pref.Coins.val, Pref.starPerLevel[0], Levels.LevelList[1].isLocked, Levels.lvToLoad));
		Assert.Equal((1, 3, 1, 1), (Ach.bblaunched.val, Ach.bbsaved.val, Ach.star.val, Ach.winner.val));

		TestGame.Do("click Next");
		Assert.Equal(("SceneGame", "Level : 2"), (TestGame.Scene, Text));
		Skip();
		// Breaking the caged ones loses within a second, plays the game-over music and counts one
		// loss.
		TapAll<BBGreenInCage>();
		Program.Run(1f);
		Assert.Equal("LosePanel", TestGame.Page);
		Assert.True(SoundEventManager.I.findcfg(GameManager.Instance.musicGameOver).isPlaying);
		Assert.Equal(1, Ach.looser.val);
		TestGame.Do("click RetryLose");
		Assert.Equal(("SceneGame", "Level : 2"), (TestGame.Scene, Text));
	}

	static void WinTheTutorial()
	{
		// Two TutoNext clicks close the tutorial panels; the win then shows without any time run.
		TestGame.Do("click TutoNext");
		TestGame.Do("click TutoNext");
		TapAll<BBMonster>();
		Assert.Equal("WinPanel", TestGame.Page);
	}

	// Each tutorial grants the bonus that it teaches: tutorial k (its level's nbTuto) bonus k - 1.
	[Theory]
	[InlineData(4, 1, 3)]
	[InlineData(9, 2, 4)]
	public void ATutorialFromTheMapThenItsLevel(int level, int shown, int bonus)
	{
		TestGame.Start();
		// Stars on level 1 and on the level before the tested one open its cube on the map.
		Pref.starPerLevel[0] = Pref.starPerLevel[level - 1] = 1;
		TestGame.Do("click Play");
		Program.Run(1f);
		Tap(Object.FindObjectsOfType<LevelSelectorCube>().First(c => c.level == level));
		Program.Run(1.5f);
		Assert.Equal(("SceneTuto", "TutoPannel", true, "Tutorial: " + shown), (TestGame.Scene, TestGame.Page, Levels.isTuto, Text));
		TestGame.Do("key escape");
		// Escape hides the first tutorial image instead of leaving the scene.
		Assert.False(Shown("TutoPannel/Img1"));
		WinTheTutorial();
		Assert.Equal(new[] { false, false, false }, Stars);
		int id = Levels.LevelList[level].nbTuto;
		// A tutorial win pays 300 coins, no stars, keeps lvToLoad on this level, marks its
		// tutorial done and gives 3 of the bonus it teaches.
		Assert.Equal((300, 0, level, true, 3), (Pref.Coins.val, Pref.starPerLevel[level], Levels.lvToLoad, Pref.LevelTutoLocker[id], Pref.bonusCpt[bonus]));
		// Those 3 are the whole bonus stock across the eight slots.
		Assert.Equal(3, Enumerable.Range(0, 8).Sum(i => Pref.bonusCpt[i]));
		TestGame.Do("click RetryWin");
		Assert.Equal(("SceneTuto", 1f), (TestGame.Scene, Time.timeScale));
		WinTheTutorial();
		// Winning the same tutorial again gives no more bonus.
		Assert.Equal(3, Pref.bonusCpt[bonus]);
		TestGame.Do("click Next");
		// Next leaves tutorial mode for the level after it.
		Assert.Equal(("SceneGame", "Level : " + (level + 1), false), (TestGame.Scene, Text, Levels.isTuto));
	}

	[Theory]
	[InlineData(0, 1)]
	[InlineData(0, 2)]
	[InlineData(0, 3)]
	[InlineData(2, 2)]
	public void AWinPaysTheCagesLeftAndUnlocksOnBetterStars(int saved, int cages)
	{
		TestGame.Start();
		Pref.starPerLevel[0] = saved;
		GameManager gm = Level(0);
		// The first cages stay whole and the rest are broken; e.g. 2 cages with 2 saved stars give
		// 2 stars and + 200 (500 coins), the saved count stays 2 and level 2 stays locked, as it
		// only unlocks on an improved count.
		foreach (BBGreenInCage c in Object.FindObjectsOfType<BBGreenInCage>().Skip(cages))
			Tap(c);
		TapAll<BBMonster>();
		Program.Run(7f);
		Assert.Equal("WinPanel", TestGame.Page);
		Assert.Equal(new[] { cages > 0, cages > 1, cages > 2 }, Stars);
		Assert.Equal(("+ " + cages * 100, 300 + cages * 100, Math.Max(saved, cages), cages <= saved), (gm.DisplayCoinsReward.text, Pref.Coins.val, Pref.starPerLevel[0], Levels.LevelList[1].isLocked));
		Assert.Equal((cages, cages / 3), (Ach.bbsaved.val, Ach.star.val));
	}

	[Fact]
	public void AMovingCageHoldsTheWin()
	{
		TestGame.Start();
		Level(0);
		Rigidbody cage = Object.FindObjectsOfType<BBCage>().First(c => c.transform.position.x < 0).GetComponent<Rigidbody>();
		// While this cage moves the win waits, so the page is still GameUI after 3 s; once
		// stopped, the win panel comes within 5 s.
		cage.velocity = new Vector3(-6, 0, 0);
		TapAll<BBMonster>();
		Program.Run(3f);
		Assert.Equal("GameUI", TestGame.Page);
		cage.velocity = Vector3.zero;
		Program.Run(5f);
		Assert.Equal("WinPanel", TestGame.Page);
	}

	// A bonus shot uses one of its stock, then the normal bubble comes back; a win with a bonus is no winner.
	[Theory]
	[InlineData("ShotGiga", 0, "BubbleBlastGiga")]
	[InlineData("ShotGlass", 1, "BubbleBlastGlass")]
	[InlineData("ShotIce", 2, "BubbleBlastIce")]
	public void ABonusShotUsesOneOfItsStock(string button, int bonus, string bubble)
	{
		TestGame.Start();
		// One of this bonus in stock: the first tap fires it and the second fires the normal
		// bubble, so both are in flight.
		Pref.bonusCpt[bonus] = 1;
		Level(0);
		TestGame.Do("click SpellBB");
		TestGame.Do("click " + button);
		TestGame.Do("tap 100 650");
		TestGame.Do("tap 100 650");
		// Roots of the bubble bodies, sorted by name: one bonus bubble and one normal shot.
		Assert.Equal(bubble + "(Clone) BubbleBlastShoot(Clone)", string.Join(" ", Object.FindObjectsOfType<Rigidbody>().Where(r => r.name == "BBBody").Select(r => r.transform.root.name).OrderBy(n => n)));
		TapAll<BBMonster>();
		// Stock spent, one bonus counted, and the winner achievement withheld because a bonus was
		// used.
		Assert.Equal((0, 0, 1, 0), (GameManager.Instance.MonstersLeft, Pref.bonusCpt[bonus], GameManager.Instance.NbBonusUsed, Ach.winner.val));
	}

	// A bonus fired with none left opens the shop over the paused game; one bought there flies on the return.
	[Fact]
	public void ABonusWithNoneLeftOpensTheShop()
	{
		TestGame.Start();
		Pref.bonusCpt[0] = 1;
		Pref.LevelTutoLocker[1] = true;
		Level(0);
		// The second Giga shot finds the stock empty: the shop opens with time paused, the missed
		// spell noted and one bonus still counted.
		foreach (string c in new[] { "click SpellBB", "click ShotGiga", "tap 100 650", "click SpellBB", "click ShotGiga", "tap 100 650" })
			TestGame.Do(c);
		Assert.Equal(("Shop", 0f, "BBGiga", 0, 1), (TestGame.Page, Time.timeScale, SpellBook.Instance.missedSpell, Pref.bonusCpt[0], GameManager.Instance.NbBonusUsed));
		Assert.Equal("InGame/Level0001/NoMoreBBGiga/", ShopManager.Instance.from);
		foreach (string c in new[] { "click BBGiga", "click BBGiga", "click ConfirmBuy", "key escape" })
			TestGame.Do(c);
		Assert.Equal(("GameUI", false, 1), (TestGame.Page, GameManager.Instance.shopFromIG, Pref.bonusCpt[0]));
		foreach (string c in new[] { "click SpellBB", "click ShotGiga", "tap 100 650" })
			TestGame.Do(c);
		Assert.Equal(("GameUI", 0, 2), (TestGame.Page, Pref.bonusCpt[0], GameManager.Instance.NbBonusUsed));
	}

	// lvToLoad is already the next level's.
	[Theory]
	[InlineData(19, false, To.game)]
	[InlineData(20, false, To.levelSelector)]
	[InlineData(20, true, To.game)]
	[InlineData(Scenes.Levels, true, To.levelSelector)]
	public void NextGoesToTheNextLevelOrTheMap(int lv, bool allUnlocked, To to)
	{
		TestGame.Start();
		GameManager gm = Level(0);
		// Set after the load, since nextLevel reads lvToLoad as the level to go to; e.g. 20 goes
		// to the map unless all levels are unlocked, and the level count always does.
		Levels.lvToLoad = lv;
		Pref.allLevelsUnlock.val = allUnlocked;
		gm.nextLevel();
		// One frame lets the move into Loading happen.
		EngineHost.Frame();
		Assert.Equal(("Loading", to), (TestGame.Scene, Pref.sceneNeedToLoad));
	}

	// The back key on the win panel goes on as Next does: to the map before a locked level.
	[Theory]
	[InlineData("WinPanel", 0, "click RetryWin", "Level : 1")]
	[InlineData("WinPanel", 0, "key escape", "Level : 2")]
	[InlineData("WinPanel", 20, "key escape", "LevelSelector 1")]
	[InlineData("LosePanel", 0, "key escape", "Level : 1")]
	public void ThePanelsRetryOrGoOn(string panel, int lv, string command, string level)
	{
		TestGame.Start();
		Level(lv);
		if (panel == "WinPanel")
			TapAll<BBMonster>();
		else
			TapAll<BBGreenInCage>();
		Program.Run(5f);
		Assert.Equal(panel, TestGame.Page);
		TestGame.Do(command);
		// The level label while in the game scene, else the scene's name.
		Assert.Equal(level, TestGame.Scene == "SceneGame" ? Text : TestGame.Scene);
	}

	[Fact]
	public void TheMonsterIconsCountEachType()
	{
		TestGame.Start();
		foreach (var (n, x) in new[] { ("MonsterCube", 3f), ("MonsterBaril", -3f) })
			Levels.LevelList[0].sceneObjects.Add(new LevelProfile.SceneObject { name = n, position = new Vector3(x, 0.5f, 0) });
		GameManager gm = Level(0);
		Transform p = gm.MonsterPanel;
		// Each icon as its sprite's index in SpriteEntity, its count text and "+" when its cross
		// shows; e.g. "1x0+" is sprite 1 with none left.
		Func<string> icons = () => string.Join(" ", Enumerable.Range(0, p.childCount).Select(i => p.GetChild(i))
			.Select(t => Array.IndexOf(gm.SpriteEntity, t.GetComponentInChildren<Image>().sprite) + t.GetComponentInChildren<Text>().text + (t.Find("Image/Cross").gameObject.activeSelf ? "+" : "")));
		Assert.Equal("1x2 4x1", icons());
		BBMonster[] cubes = Object.FindObjectsOfType<BBMonster>().Where(m => m.name == "MonsterCube").ToArray();
		Tap(cubes[0]);
		Assert.Equal("1x1 4x1", icons());
		Tap(cubes[1]);
		Assert.Equal("1x0+ 4x1", icons());
	}

	[Theory]
	[InlineData(1, 4)]
	[InlineData(0, 0)]
	public void TheTutorialNumberShownComesFromItsId(int id, int shown)
	{
		TestGame.Start();
		// The scene reads the tutorial id from the level; id 0 shows 0 and logs the wrong-id
		// error.
		Levels.isTuto = true;
		Levels.LevelList[4].nbTuto = id;
		Level(4, "SceneTuto");
		Assert.Equal("Tutorial: " + shown, Text);
		Assert.Equal(shown == 0, TestGame.Log.Contains("Error: Wrong tuto ID !"));
	}

	// The game scene lays out lvToLoad's level (level 1 for a negative one), or with isTuto the tutorial list's (one-based) with its targets.
	[Theory]
	[InlineData(-1, false, 0, 1, 0)]
	[InlineData(2, false, 2, 3, 0)]
	[InlineData(2, true, 2, 2, 1)]
	public void TheGameSceneLaysOutTheLevelOrTheTutorial(int lv, bool tuto, int lvAfter, int monsters, int targets)
	{
		TestGame.Start();
		Levels.isTuto = tuto;
		// A negative lvToLoad becomes 0 (1 monster); with isTuto, level 2 gets 2 monsters, one of
		// them a target.
		Level(lv);
		BBMonster[] m = Object.FindObjectsOfType<BBMonster>();
		Assert.Equal((lvAfter, monsters, targets), (Levels.lvToLoad, m.Length, m.Count(b => b.isTutoTarget)));
	}
}
