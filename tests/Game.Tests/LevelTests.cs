using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 13 (a level to a win or a loss) and issue 15 (tutorial levels).
public class LevelTests
{
	static BBPlayerPref Pref => BBPlayerPref.Instance;
	static LevelsManagerPrefab Levels => LevelsManagerPrefab.Instance;
	static BBAchievments Ach => BBAchievments.Instance;

	static void Tap(Component c)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(c.transform.position);
		TestGame.Do($"tap {p.x} {p.y}");
	}

	static void TapAll<T>() where T : Component
	{
		foreach (T c in UnityEngine.Object.FindObjectsOfType<T>())
			Tap(c);
	}

	static bool Shown(string page) => UIServerNix.main.transform.Find(page).gameObject.activeSelf;

	// A level loaded as Loading would, its intro skipped.
	static GameManager Level(string scene = "SceneGame")
	{
		SceneManager.LoadScene(scene);
		Program.Run(0.2f);
		if (TestGame.Page == "SkipIntro")
			TestGame.Do("click Skip");
		Program.Run(0.4f);
		return GameManager.Instance;
	}

	[Fact]
	public void ALevelIsWonThenTheNextIsLost()
	{
		TestGame.Start();
		TestGame.Do("click Play");
		TestGame.Do("key escape");
		Program.Run(1f);
		Assert.Equal(("SceneGame", "SkipIntro", 0f), (TestGame.Scene, TestGame.Page, Time.timeScale));
		GameManager gm = GameManager.Instance;
		Assert.Equal("Level : 1", gm.LvDisplay.text);
		TestGame.Do("click Skip");
		Program.Run(0.4f);
		Assert.Equal(("GameUI", 1f), (TestGame.Page, Time.timeScale));
		float y = Camera.main.transform.eulerAngles.y;
		TestGame.Do("drag 500 300 700 300");
		Assert.NotEqual(y, Camera.main.transform.eulerAngles.y);
		TapAll<BBMonster>();
		Assert.Equal(1, Ach.bblaunched.val);
		Program.Run(7f);
		Assert.Equal("WinPanel", TestGame.Page);
		Assert.True(Shown("Star1") && Shown("Star2") && Shown("Star3"));
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("BubbleBlastInCage").Length);
		Assert.Equal(("+ 300", 600, 3, false, 1), (gm.DisplayCoinsReward.text, Pref.Coins.val, Pref.starPerLevel[0], Levels.LevelList[1].isLocked, Levels.lvToLoad));
		Assert.Equal((3, 1, 1), (Ach.bbsaved.val, Ach.star.val, Ach.winner.val));

		TestGame.Do("click Next");
		Program.Run(0.5f);
		Assert.Equal("Level : 2", GameManager.Instance.LvDisplay.text);
		gm = Level(TestGame.Scene);
		TapAll<BBGreenInCage>();
		Program.Run(1f);
		Assert.Equal("LosePanel", TestGame.Page);
		Assert.True(SoundEventManager.I.findcfg(gm.musicGameOver).isPlaying);
		Assert.Equal(1, Ach.looser.val);
		TestGame.Do("click RetryLose");
		Assert.Equal(("SceneGame", "Level : 2"), (TestGame.Scene, GameManager.Instance.LvDisplay.text));
	}

	static void WinTheTutorial()
	{
		TestGame.Do("click TutoNext");
		TestGame.Do("click TutoNext");
		TapAll<BBMonster>();
		Assert.Equal("WinPanel", TestGame.Page);
	}

	[Fact]
	public void ATutorialFromTheMapThenItsLevel()
	{
		TestGame.Start();
		Pref.starPerLevel[0] = Pref.starPerLevel[3] = 1;
		TestGame.Do("click Play");
		Program.Run(1f);
		Tap(UnityEngine.Object.FindObjectsOfType<LevelSelectorCube>().First(c => c.level == 4));
		Program.Run(1.5f);
		Assert.Equal(("SceneTuto", "TutoPannel", true), (TestGame.Scene, TestGame.Page, Levels.isTuto));
		Assert.Equal("Tutorial: 1", GameManager.Instance.LvDisplay.text);
		TestGame.Do("key escape");
		Assert.False(Shown("TutoPannel/Img1"));
		WinTheTutorial();
		Assert.False(Shown("Star1"));
		Assert.Equal((300, 0, 4, true, 3), (Pref.Coins.val, Pref.starPerLevel[4], Levels.lvToLoad, Pref.LevelTutoLocker[4], Pref.bonusCpt[3]));
		TestGame.Do("click RetryWin");
		Assert.Equal(("SceneTuto", 1f), (TestGame.Scene, Time.timeScale));
		WinTheTutorial();
		Assert.Equal(3, Pref.bonusCpt[3]);
		TestGame.Do("click Next");
		Assert.Equal(("SceneGame", "Level : 5", false), (TestGame.Scene, GameManager.Instance.LvDisplay.text, Levels.isTuto));
	}

	// ---- the rules ----

	[Theory]
	[InlineData(0, 1)]
	[InlineData(0, 2)]
	[InlineData(0, 3)]
	[InlineData(2, 2)]
	[InlineData(3, 1)]
	public void AWinPaysTheCagesLeftAndUnlocksOnlyOnBetterStars(int saved, int cages)
	{
		TestGame.Start();
		Pref.starPerLevel[0] = saved;
		Levels.lvToLoad = 0;
		GameManager gm = Level();
		foreach (BBGreenInCage c in UnityEngine.Object.FindObjectsOfType<BBGreenInCage>().Skip(cages))
			Tap(c);
		TapAll<BBMonster>();
		Program.Run(7f);
		Assert.Equal("WinPanel", TestGame.Page);
		Assert.Equal(new[] { cages > 0, cages > 1, cages > 2 }, new[] { Shown("Star1"), Shown("Star2"), Shown("Star3") });
		Assert.Equal(("+ " + cages * 100, 300 + cages * 100, Math.Max(saved, cages), cages <= saved), (gm.DisplayCoinsReward.text, Pref.Coins.val, Pref.starPerLevel[0], Levels.LevelList[1].isLocked));
		Assert.Equal((cages, cages / 3), (Ach.bbsaved.val, Ach.star.val));
	}

	[Fact]
	public void AMovingCageHoldsTheWin()
	{
		TestGame.Start();
		Levels.lvToLoad = 0;
		Level();
		Rigidbody cage = UnityEngine.Object.FindObjectsOfType<BBCage>().First(c => c.transform.position.x < 0).GetComponent<Rigidbody>();
		cage.velocity = new Vector3(-6, 0, 0);
		TapAll<BBMonster>();
		Program.Run(3f);
		Assert.Equal("GameUI", TestGame.Page);
		cage.velocity = Vector3.zero;
		Program.Run(5f);
		Assert.Equal("WinPanel", TestGame.Page);
	}

	// The last cage lost during the win's wait turns it into a loss.
	[Fact]
	public void ACageLostDuringTheWinWaitLoses()
	{
		TestGame.Start();
		Levels.lvToLoad = 0;
		GameManager gm = Level();
		int[] ids = UnityEngine.Object.FindObjectsOfType<BBGreenInCage>().Select(c => c.GetInstanceID()).ToArray();
		TapAll<BBMonster>();
		Assert.Equal(0, gm.MonstersLeft);
		foreach (int id in ids)
			gm.BBCageKilled(id);
		Program.Run(5f);
		Assert.Equal("LosePanel", TestGame.Page);
	}

	// Next, after a win has advanced lvToLoad: the next level while within the first 20 (or all are unlocked), else the map.
	[Theory]
	[InlineData(19, false, BBPlayerPref.enumSceneToLoad.game)]
	[InlineData(20, false, BBPlayerPref.enumSceneToLoad.levelSelector)]
	[InlineData(20, true, BBPlayerPref.enumSceneToLoad.game)]
	[InlineData(Scenes.Levels, true, BBPlayerPref.enumSceneToLoad.levelSelector)]
	public void NextGoesToTheNextLevelOrTheMap(int lv, bool allUnlocked, BBPlayerPref.enumSceneToLoad to)
	{
		TestGame.Start();
		Levels.lvToLoad = 0;
		GameManager gm = Level();
		Levels.lvToLoad = lv;
		Pref.allLevelsUnlock.val = allUnlocked;
		gm.nextLevel();
		EngineHost.Frame();
		Assert.Equal(("Loading", to), (TestGame.Scene, Pref.sceneNeedToLoad));
	}

	[Theory]
	[InlineData("WinPanel", "click RetryWin", "Level : 1")]
	[InlineData("WinPanel", "key escape", "Level : 2")]
	[InlineData("LosePanel", "key escape", "Level : 1")]
	public void ThePanelsRetryOrGoOn(string panel, string command, string level)
	{
		TestGame.Start();
		Levels.lvToLoad = 0;
		Level();
		if (panel == "WinPanel")
			TapAll<BBMonster>();
		else
			TapAll<BBGreenInCage>();
		Program.Run(5f);
		Assert.Equal(panel, TestGame.Page);
		TestGame.Do(command);
		Assert.Equal(("SceneGame", level), (TestGame.Scene, GameManager.Instance.LvDisplay.text));
	}

	[Fact]
	public void ANegativeLevelFallsBackToLevelOne()
	{
		TestGame.Start();
		Levels.lvToLoad = -1;
		GameManager gm = Level();
		Assert.Equal(("Level : 1", 0, 1), (gm.LvDisplay.text, Levels.lvToLoad, gm.MonstersLeft));
	}

	[Theory]
	[InlineData("MonsterCube", "Cube")]
	[InlineData("Rectangle(Clone)", "Rectangle")]
	[InlineData("MonsterTriangle", "Triangle")]
	[InlineData("Baril", "Baril")]
	[InlineData("BarilCube", "Cube")]
	[InlineData("Box", "Cage")]
	public void TheMonsterTypeComesFromItsName(string name, string type)
	{
		TestGame.Start(0f);
		GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
		object t = typeof(GameManager).GetMethod("getTypeByName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(gm, new object[] { name });
		Assert.Equal(type, t.ToString());
	}

	// One icon per monster type present, with its count; the cross once none is left.
	[Fact]
	public void TheMonsterIconsCountEachType()
	{
		TestGame.Start();
		Levels.lvToLoad = 0;
		foreach (var (n, x) in new[] { ("MonsterCube", 3f), ("MonsterBaril", -3f) })
			Levels.LevelList[0].sceneObjects.Add(new LevelProfile.SceneObject { name = n, position = new Vector3(x, 0.5f, 0) });
		GameManager gm = Level();
		Func<int, string> icon = i => gm.MonsterPanel.GetChild(i).GetComponentInChildren<UnityEngine.UI.Text>().text;
		Func<int, bool> cross = i => gm.MonsterPanel.GetChild(i).Find("Image/Cross").gameObject.activeSelf;
		Assert.Equal(2, gm.MonsterPanel.childCount);
		Assert.Equal((gm.SpriteEntity[1], "x2", gm.SpriteEntity[4], "x1"), (gm.MonsterPanel.GetChild(0).GetComponentInChildren<UnityEngine.UI.Image>().sprite, icon(0),
			gm.MonsterPanel.GetChild(1).GetComponentInChildren<UnityEngine.UI.Image>().sprite, icon(1)));
		BBMonster[] cubes = UnityEngine.Object.FindObjectsOfType<BBMonster>().Where(m => m.name == "MonsterCube").ToArray();
		Tap(cubes[0]);
		Assert.Equal(("x1", false), (icon(0), cross(0)));
		Tap(cubes[1]);
		Assert.Equal(("x0", true, "x1"), (icon(0), cross(0), icon(1)));
	}

	// ---- tutorials ----

	[Theory]
	[InlineData(1, 4)]
	[InlineData(2, 7)]
	[InlineData(3, 6)]
	[InlineData(4, 1)]
	[InlineData(5, 2)]
	[InlineData(6, 3)]
	[InlineData(7, 5)]
	[InlineData(8, 8)]
	[InlineData(0, 0)]
	public void TheTutorialNumberShownComesFromItsId(int id, int shown)
	{
		TestGame.Start();
		Levels.lvToLoad = 4;
		Levels.isTuto = true;
		Levels.LevelList[4].nbTuto = id;
		Level("SceneTuto");
		Assert.Equal("Tutorial: " + shown, GameManager.Instance.LvDisplay.text);
		Assert.Equal(shown == 0, TestGame.Log.Contains("Wrong tuto ID !"));
	}

	// A level with a tutorial goes to it until the tutorial is done.
	[Theory]
	[InlineData(false, true, BBPlayerPref.enumSceneToLoad.tuto)]
	[InlineData(true, false, BBPlayerPref.enumSceneToLoad.game)]
	public void ALevelOpensItsTutorialUntilDone(bool done, bool tuto, BBPlayerPref.enumSceneToLoad to)
	{
		TestGame.Start();
		Pref.LevelTutoLocker[4] = done;
		LevelSelectorCube cube = new GameObject("Cube").AddComponent<LevelSelectorCube>();
		cube.level = 4;
		cube.launchLevel();
		Assert.Equal((4, tuto, to), (Levels.lvToLoad, Levels.isTuto, Pref.sceneNeedToLoad));
	}

	// In the game scene, a tutorial's layout comes from the tutorial list (one-based), with its targets marked.
	[Theory]
	[InlineData(false, 3, 0)]
	[InlineData(true, 2, 1)]
	public void ATutorialLayoutComesFromTheTutorialList(bool tuto, int monsters, int targets)
	{
		TestGame.Start();
		Levels.lvToLoad = 2;
		Levels.isTuto = tuto;
		Level();
		BBMonster[] m = UnityEngine.Object.FindObjectsOfType<BBMonster>();
		Assert.Equal((monsters, targets), (m.Length, m.Count(b => b.isTutoTarget)));
	}

	[Fact]
	public void ResetClearsTheTutorialsAndTheUnlock()
	{
		TestGame.Start();
		for (int i = 0; i <= 8; i++)
			Pref.LevelTutoLocker[i] = true;
		Pref.allLevelsUnlock.val = true;
		Pref.ResetTuto();
		Pref.ResetUnlock();
		Assert.Equal(new[] { true, false, false, false, false, false, false, false, false, false }, Enumerable.Range(0, 9).Select(i => Pref.LevelTutoLocker[i]).Append(Pref.allLevelsUnlock.val));
	}
}
