// The level map ("LevelSelector 1"): LevelSelectorManager's world blocks (pooled templates), their level cubes,
// the map's effects, the camera that fires a bubble on a tap, and the map's pages with the shop.
using UnityEngine;
using UnityEngine.UI;
using W = LevelSelectorManager.enumLevelSelectorWorldType;

public static partial class Scenes
{
	public static void LevelSelector()
	{
		LevelSelectorManager lm = Go("LevelSelectorManager").Add<LevelSelectorManager>();
		SceneLoader sl = Go("SceneLoader").Add<SceneLoader>();
		SoundClick();
		PlaySFX sfx = Go("SFX").Add<PlaySFX>();
		sfx.volume = new PlayerPreferenceFloat("sfxVolume", 1f);
		sfx.cutsound = Snd("cut");
		sfx.click = Snd("click");

		RectTransform c = Canvas("CanvasUI");
		UIServerNix ui = Server(c, "LvSelectUI", "LvSelectUI", "Shop", "Alert");
		c.gameObject.Add<LvSelectUIManager>();
		Transform sel = Page(ui, "LvSelectUI");
		// Screen-space UI: Home at the top left, the shop at the top right, the banner at the bottom.
		Btn("Home", sel, () => sfx.PlaySFXNow(sfx.click), () => sl.letsLoadScene("Menu")).transform.localPosition = new Vector3(50, 670, 0);
		Btn("ShopMap", sel, () => sfx.PlaySFXNow(sfx.click), () => ui.ShowPage("Shop")).transform.localPosition = new Vector3(1230, 670, 0);
		GameObject banner = Img("Banner", sel).gameObject;
		banner.transform.localPosition = new Vector3(640, 25, 0);
		((RectTransform)banner.transform).sizeDelta = new Vector2(320, 50);
		lm.adsSprites = new[] { banner.Add<AdsSprite>() };
		banner.Add<CheckPub>();
		Txt("AlertText", Page(ui, "Alert"));
		Btn("AlertOk", Page(ui, "Alert"), () => ui.ShowPage("LvSelectUI"));
		Shop(ui, () => ui.ShowPage("LvSelectUI"));
		Transform noVideo = ui.transform.Find("PopupNoVieoAvaible");
		// Unlocking all levels is offered there; the purchase belongs to the kept PluginScript, which a
		// scene's button cannot reach, so it has no call.
		lm.btnInAppFromNoVideo = Btn("UnlockAll", noVideo).gameObject;

		// The scrolling map: its content holds the world blocks, the camera looks at them from the front, close
		// enough that a world is wider than the view until the intro move pulls it back; its far plane gives
		// the width within which blocks show their cubes.
		RectTransform map = Canvas("Map");
		RectTransform content = (RectTransform)Go("Content", map).transform;
		lm.scrollView = map.gameObject.Add<ScrollRect>();
		lm.scrollView.content = content;
		lm.content = content;
		GameObject middle = Go("MiddleScene", null, true);
		middle.transform.position = new Vector3(0, -70, -10);

		Transform prefabs = Go("Prefabs", null, false).transform;
		LevelSelectorCube cube = LevelCube(prefabs);
		lm.haloForNextLv = Go("Halo", prefabs);
		lm.MaterialButtonOn = Mat("ButtonOn");
		lm.MaterialButtonOff = Mat("ButtonOff");
		lm.listWorlds = new System.Collections.Generic.List<W>();
		for (W w = W.EmptyBegin; w <= W.EmptyEnd; w++)
		{
			lm.listWorlds.Add(w);
			LevelSelectorBG b = Block(w, prefabs, cube);
			typeof(LevelSelectorManager).GetField(w + "Prefab").SetValue(lm, b);
		}

		Camera cam = Cam("Main Camera", new Vector3(0, -70, -30), new Vector3(0, -70, 0));
		cam.farClipPlane = 60f;
		cam.gameObject.Add<TestScrollview_clicObj>();
		LevelSelectorCamera2 lc = cam.gameObject.Add<LevelSelectorCamera2>();
		lc.MiddleScene = middle;
		lc.content = content;
		lc.UIserv = ui;
		lc.PopupNoVieoAvaible = noVideo.gameObject;
		lc.popupAlert = Page(ui, "Alert").gameObject;
		lc.worldparts = new GameObject[0];
		// The bubble fired at a tap: its body ("BBBody", as the cubes check) bursts on what it touches.
		GameObject fire = Go("BubbleBlastFire", prefabs);
		GameObject body = Go("BBBody", fire.transform, true, typeof(MeshFilter), typeof(MeshRenderer), typeof(SphereCollider));
		Rigidbody rb = body.Add<Rigidbody>();
		rb.mass = 20f;
		rb.useGravity = false;
		LevelSelectorBubbleBlast bl = body.Add<LevelSelectorBubbleBlast>();
		bl.explosion = Go("BubbleExplosion", prefabs);
		bl.bubbleshout = Snds("shout", 5);
		bl.sfx_lock = Snd("lock");
		lc.BubbleBlastFire = fire;
	}

	// A level cube: its body, level number, stars and video lock.
	static LevelSelectorCube LevelCube(Transform prefabs)
	{
		GameObject go = Go("LevelSelectorCube", prefabs);
		go.Add<BoxCollider>().isTrigger = true;
		go.transform.localScale = Vector3.one * 2.5f;
		LevelSelectorCube cube = go.Add<LevelSelectorCube>();
		cube.body = Go("Body", go.transform, true, typeof(MeshFilter)).Add<MeshRenderer>();
		GameObject number = Go("Number", go.transform, new Vector3(0, 0, -0.6f), typeof(MeshRenderer));
		cube.nbLvImage = number.Add<LSSpriteText>();
		cube.nbLvImage.size = 0.3f;
		cube.starImage = Go("Stars", go.transform, new Vector3(0, 0.6f, 0)).Add<MeshRenderer>();
		cube.videoImage = Go("Video", go.transform, new Vector3(0, -0.6f, 0)).Add<MeshRenderer>();
		cube.starTabMat = Mats("Stars", 4);
		cube.starTab = new[] { Spr("stars0"), Spr("stars1"), Spr("stars2"), Spr("stars3") };
		return cube;
	}

	// A world block: its reperes, 20 level points and effects (child 0), its cubes (child 1), its edges. The
	// intro frames a world from Repere1 (about the left edge) to Repere2, Repere3 at the bottom; the points sit
	// in what it shows.
	static LevelSelectorBG Block(W type, Transform prefabs, LevelSelectorCube cube)
	{
		LevelSelectorBG b = Go("Block" + type, prefabs).Add<LevelSelectorBG>();
		b.worldType = type;
		b.LevelSelectorCubePrefab = cube;
		Transform decor = Go("Decor", b.transform).transform;
		Go("Cubes", b.transform);
		Go("Left", b.transform, new Vector3(-37.5f, 0, 0));
		Go("Right", b.transform, new Vector3(37.5f, 0, 0));
		Go("Repere1", decor, new Vector3(-24, 0, 0), typeof(LevelSelectorRepere));
		Go("Repere2", decor, new Vector3(24, 0, 0), typeof(LevelSelectorRepere));
		Go("Repere3", decor, new Vector3(0, -15, 0), typeof(LevelSelectorRepere));
		if (type == W.EmptyBegin)
			b.BeginSign = Go("BeginSign", decor).Add<TMPro.TextMeshPro>();
		if (type == W.EmptyBegin || type == W.EmptyEnd)
			return b;
		for (int i = 0; i < 20; i++)
			Go("Point" + i, decor, new Vector3(-14 + 10 * (i % 4), 10 - 5 * (i / 4), 0), typeof(LevelSelectorPoint));
		// What a bubble touches right of the cubes: water, sand, a tree and a barrel.
		Solid("Water", decor, new Vector3(23, -7.5f, 0), new Vector3(1.5f, 1.5f, 1.5f), 0f, true).Add<LevelSelectorSplash>().splash = Go("Splash", prefabs);
		decor.Find("Water").GetComponent<LevelSelectorSplash>().plouf = Snd("plouf");
		Solid("Sand", decor, new Vector3(23, -2.5f, 0), new Vector3(1.5f, 1.5f, 1.5f), 0f, true).Add<LevelSelectorDust>().dust = Go("Dust", prefabs);
		Solid("Tree", decor, new Vector3(23, 7.5f, 0), new Vector3(1.5f, 1.5f, 1.5f), 0f, true).Add<LevelSelectorGreen>().shake = Go("Shake", prefabs);
		Solid("Barrel", decor, new Vector3(23, 2.5f, 0), new Vector3(1.5f, 1.5f, 1.5f), 0f, true).Add<LevelSelectorExplosion>().explosion = Go("Explosion", prefabs);
		return b;
	}
}
