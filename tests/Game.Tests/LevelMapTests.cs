using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The level map ("LevelSelector 1"), reached from the home menu's Play as the example joins it.
public class LevelMapTests
{
	// A player with these stars (from level 1 on) opens the map; its intro is over on return.
	static LevelSelectorManager Map(bool allUnlocked, params int[] stars) => Map(allUnlocked, true, stars);
	static LevelSelectorManager Map(bool allUnlocked, bool video, params int[] stars)
	{
		TestGame.Start(video: video);
		for (int i = 0; i < stars.Length; i++)
			BBPlayerPref.Instance.starPerLevel[i] = stars[i];
		BBPlayerPref.Instance.allLevelsUnlock.val = allUnlocked;
		TestGame.Do("click Play");
		TestGame.Do("wait 1");
		Assert.Equal("LevelSelector 1", TestGame.Scene);
		return LevelSelectorManager.Instance;
	}

	static LevelSelectorCube Cube(int level) =>
		LevelSelectorManager.Instance.map.SelectMany(b => b.GetComponentsInChildren<LevelSelectorCube>(true)).Single(c => c.level == level);

	static void Tap(Vector3 screen) =>
		Program.Command("tap", screen.x.ToString(CultureInfo.InvariantCulture), screen.y.ToString(CultureInfo.InvariantCulture));

	static Vector3 OnScreen(Component c) => Camera.main.WorldToScreenPoint(c.transform.position);
	static int Bubbles => Object.FindObjectsOfType<LevelSelectorBubbleBlast>().Length;
	static bool Playing(string sound) =>
		SoundEventManager.I.GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip.name.StartsWith(sound));

	[Fact]
	public void TapOnAnUnlockedCubeShattersItAndOpensItsLevel()
	{
		LevelSelectorManager lm = Map(false, 3);
		Assert.Equal("LvSelectUI", TestGame.Page);
		// Twelve blocks in listWorlds order, end to end under the content; the intro framed world 1.
		Assert.Equal(lm.listWorlds.Take(12), lm.map.Select(b => b.worldType));
		for (int i = 1; i < 12; i++)
		{
			Assert.Same(lm.content, lm.map[i].transform.parent);
			Assert.Equal(lm.map[i - 1].transform.Find("Right").position.x, lm.map[i].transform.Find("Left").position.x, 2);
		}
		Assert.True(lm.scrollView.enabled);
		Assert.InRange(OnScreen(lm.map[1].reperes[1]).x, Screen.width / 2, Screen.width);
		Assert.Equal(new[] { true, true, true, false }, lm.map.Take(4).Select(m => m.transform.GetChild(1).gameObject.activeSelf));
		LevelSelectorCube cube = Cube(1);
		Assert.NotNull(cube.transform.Find("Halo(Clone)"));
		Assert.Equal(8, Cube(11).nbLvImage.GetComponent<MeshFilter>().mesh.vertexCount); // "12": two digits

		Tap(OnScreen(cube));
		Program.Run(0.1f);
		Assert.Equal(1, Bubbles);
		Assert.True(Playing("shout"));
		Program.Run(0.2f);
		Assert.Equal(Vector3.zero, cube.transform.localScale);
		Assert.Contains(Object.FindObjectsOfType<Rigidbody>(), r => r.name == "LevelSelectorCube(Clone)(Clone)");
		Assert.Equal("LevelSelector 1", TestGame.Scene);
		Program.Run(1.5f);
		Assert.Equal("SceneGame", TestGame.Scene);
		Assert.Equal(1, LevelsManagerPrefab.Instance.lvToLoad);
	}

	// Level n is open once level n-1 has a star (level 1 always); stars show on open levels; from level 21 on a
	// video must be watched, unless all levels are unlocked.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CubesFollowTheSavedStars(bool allUnlocked)
	{
		int[] stars = new int[23];
		stars[0] = 3; stars[1] = 1; stars[21] = 2;
		Map(allUnlocked, stars);
		foreach (var (level, open, star) in new[] { (0, true, 3), (1, true, 1), (2, true, 0), (3, false, 0), (21, false, 0), (22, true, 0) })
		{
			LevelSelectorCube c = Cube(level);
			Assert.Equal(!open, c.isLock);
			Assert.Equal(open ? "ButtonOn" : "ButtonOff", c.body.sharedMaterial.name);
			Assert.Equal(level >= 20 && !allUnlocked, c.isLockByVideo);
			Assert.Equal(c.isLockByVideo, c.videoImage.gameObject.activeSelf);
			if (level < 20) // the shown world
				Assert.Equal(open ? "Stars" + star : null, c.starImage.gameObject.activeSelf ? c.starImage.sharedMaterial.name : null);
		}
		Assert.NotNull(Cube(2).transform.Find("Halo(Clone)"));
	}

	// The map opens on the world of StartLv, the first level without stars (or the level count).
	[Theory]
	[InlineData(1, 1)]
	[InlineData(20, 2)] // a world's first level
	[InlineData(45, 3)]
	[InlineData(-1, 10)] // all levels: StartLv is the level count
	public void MapOpensOnTheWorldOfTheFirstLevelWithoutStars(int starred, int world)
	{
		starred = starred < 0 ? Scenes.Levels : starred;
		LevelSelectorManager lm = Map(false, Enumerable.Repeat(1, starred).ToArray());
		Assert.Equal(starred, lm.StartLv);
		Transform b = lm.map[world].transform;
		Assert.InRange(Camera.main.transform.position.x, b.Find("Left").position.x, b.Find("Right").position.x);
		Assert.True(b.GetChild(1).gameObject.activeSelf);
	}

	// A drag moves the map with the pointer, and on a little after release; a tap then opens a cube of the world reached.
	[Fact]
	public void DragScrollsToAnotherWorld()
	{
		LevelSelectorManager lm = Map(false, Enumerable.Repeat(1, 22).ToArray());
		Vector3 start = lm.content.position;
		Assert.True(OnScreen(Cube(1)).x < 0);
		Program.Command("drag", "200", "360", "900", "360");
		Vector3 dragged = lm.content.position;
		Assert.Equal((start.y, start.z), (dragged.y, dragged.z));
		Assert.True(dragged.x > start.x);
		Program.Run(0.6f);
		Assert.True(lm.content.position.x > dragged.x);
		Assert.Equal(0, Bubbles);
		Tap(OnScreen(Cube(1)));
		Program.Run(2f);
		Assert.Equal(("SceneGame", 1), (TestGame.Scene, LevelsManagerPrefab.Instance.lvToLoad));
	}

	// launchLevel: a cutscene first, then a tutorial not yet done, else the game; each through "Loading".
	[Theory]
	[InlineData(0, false, "SceneCutsceneScaffold")]
	[InlineData(20, false, "SceneCutsceneSmallIsland")]
	[InlineData(10, false, "SceneCutsceneTrain")]
	[InlineData(4, false, "SceneTuto")]
	[InlineData(4, true, "SceneGame")]
	[InlineData(1, false, "SceneGame")]
	public void LaunchLevelPicksCutsceneTutorialOrGame(int level, bool tutoDone, string scene)
	{
		Map(false, 1);
		BBPlayerPref.Instance.LevelTutoLocker[LevelsManagerPrefab.Instance.LevelList[level].nbTuto] = tutoDone;
		Cube(level).launchLevel();
		Program.Run(1f);
		Assert.Equal(scene, TestGame.Scene);
		Assert.Equal(level, LevelsManagerPrefab.Instance.lvToLoad);
		Assert.Equal(scene == "SceneTuto", LevelsManagerPrefab.Instance.isTuto);
	}

	[Fact]
	public void LockedCubeBouncesTheBubbleBack()
	{
		Map(false, 1);
		LevelSelectorCube cube = Cube(2);
		Vector3 scale = cube.transform.localScale;
		Tap(OnScreen(cube));
		Program.Run(0.4f);
		Assert.Contains("niveau bloqué", TestGame.Log);
		Assert.True(Playing("lock"));
		LevelSelectorBubbleBlast bubble = Object.FindObjectOfType<LevelSelectorBubbleBlast>();
		Assert.True(bubble.alreadyTouch);
		Assert.True(bubble.GetComponent<Rigidbody>().useGravity);
		Program.Run(1.5f);
		Assert.Equal("LevelSelector 1", TestGame.Scene);
		Assert.Equal(scale, cube.transform.localScale);
	}

	// A video-locked level opens once the device's video has played to its end.
	[Fact]
	public void VideoLockedCubeOpensAfterTheVideo()
	{
		Map(false, Enumerable.Repeat(1, 21).ToArray());
		Tap(OnScreen(Cube(21)));
		Program.Run(1.2f);
		Assert.Contains("device: video 0", TestGame.Log);
		Program.Run(1.5f);
		Assert.Equal(("SceneGame", 21), (TestGame.Scene, LevelsManagerPrefab.Instance.lvToLoad));
	}

	[Fact]
	public void VideoLockedCubeWithNoVideoShowsThePopupAndGrowsBack()
	{
		Map(false, false, Enumerable.Repeat(1, 22).ToArray());
		LevelSelectorCube cube = Cube(22);
		Vector3 scale = cube.transform.localScale;
		Tap(OnScreen(cube));
		Program.Run(1.2f);
		Assert.True(GameObject.Find("PopupNoVieoAvaible").activeSelf);
		Assert.True(LevelSelectorManager.Instance.btnInAppFromNoVideo.activeSelf);
		Program.Run(4.5f); // grows back at one unit a second
		Assert.Equal(scale, cube.transform.localScale);
		Assert.True(cube.GetComponent<BoxCollider>().enabled);
		Assert.Equal("LevelSelector 1", TestGame.Scene);
	}

	// A bubble bursts on what it touches, which spawns its effect under the content.
	[Theory]
	[InlineData("Water", "Splash(Clone)")]
	[InlineData("Sand", "Dust(Clone)")]
	[InlineData("Tree", "Shake(Clone)")]
	[InlineData("Barrel", "Explosion(Clone)")]
	public void BubbleSetsOffTheEffectOfWhatItTouches(string piece, string effect)
	{
		LevelSelectorManager lm = Map(false, 1);
		Tap(OnScreen(lm.map[1].transform.GetChild(0).Find(piece)));
		Program.Run(0.4f);
		Assert.Same(lm.content, GameObject.Find(effect).transform.parent);
		Assert.Same(lm.content, GameObject.Find("BubbleExplosion(Clone)").transform.parent);
		Assert.Equal(piece == "Water", Playing("plouf"));
		Program.Run(0.2f);
		Assert.Equal(0, Bubbles);
	}

	// A tap fires no bubble off the map page, on UI, with two fingers or while a popup is open.
	[Theory]
	[InlineData("shop")]
	[InlineData("ui")]
	[InlineData("fingers")]
	[InlineData("NoVieoAvaible")]
	[InlineData("Alert")]
	public void RefusedTaps(string why)
	{
		Map(false, 1);
		Vector3 p = OnScreen(Cube(0));
		if (why == "shop")
			TestGame.Do("click ShopMap");
		else if (why == "ui")
			p = GameObject.Find("Home").transform.position;
		else if (why != "fingers")
			UIServerNix.main.ShowPageOver(why);
		if (why == "fingers")
		{
			EngineHost.SetPointer(p, true);
			EngineHost.Frame();
			EngineHost.SetTouchCount(2);
			EngineHost.SetPointer(p, false);
			EngineHost.Frame();
		}
		else
			Tap(p);
		Assert.Equal(0, Bubbles);
	}
}
