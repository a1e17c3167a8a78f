// The levels: LevelsManagerPrefab's level list and the prefabs it names (kept with it), the game scene
// ("SceneGame", laid out by LevelsManagerPrefab) and the tutorial scene ("SceneTuto", which holds its layout),
// and the shop, also used by the level map.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	public const int Levels = 200; // the map: 10 worlds of 20 levels
	/// <summary>
	/// Layout cycles these three: levels 0–19 use Garden, 20–39 Train, 40–59 Raft, then 60–79
	/// Garden again, and so on.
	/// </summary>
	static readonly string[] worlds = { "WorldGarden", "WorldTrain", "WorldRaft" };
	static readonly string[] monsters = { "MonsterCube", "MonsterRectangle", "MonsterTriangle", "MonsterBaril" };
	/// <summary>
	/// Index 0 is null, so a level whose number is a multiple of 8 gets no extra object.
	/// LevelsManager starts at 1 for the same reason.
	/// </summary>
	static readonly string[] extras = { null, "Box", "Ice", "Glass", "Geyser", "Bumper", "Rain", "Meteor" };

	static void LevelsManager()
	{
		LevelsManagerPrefab lm = Go("LevelsManager").Add<LevelsManagerPrefab>();
		// Index 0 stands for "no cutscene". nbCinematic below picks 1 (Scaffold) for level 0, 3
		// (Train) for level 10 and 2 (SmallIsland) for level 20.
		lm.cinematicName = new[] { "", "SceneCutsceneScaffold", "SceneCutsceneSmallIsland", "SceneCutsceneTrain" };
		// The prefabs: inactive templates kept under the manager.
		Transform t = Go("Prefabs", lm.transform, false).transform;
		// ObjList and ObjNameList grow together, so a name and its prefab share one index.
		Action<GameObject> prefab = go => { lm.ObjList.Add(go); lm.ObjNameList.Add(go.name); };
		foreach (string w in worlds)
			prefab(World(w, t));
		foreach (string m in monsters)
			prefab(Monster(m, t, Vector3.zero));
		// This Cage call passes the same Prefabs transform as parent and as template holder. The
		// BubbleBlast and Sparkles templates therefore end up beside the other prefabs.
		prefab(Cage(t, Vector3.zero, t));
		for (int i = 1; i < extras.Length; i++)
			prefab(Extra(extras[i], t));

		// Tutorials (nbTuto: tutorial shown as getNumTuto says) and cutscenes (cinematicName index).
		int[] tutoLevels = { 4, 9, 14, 24, 34, 44, 54, 64 }, tutoIds = { 4, 5, 6, 1, 7, 3, 2, 8 };
		for (int i = 0; i < Levels; i++)
		{
			LevelProfile l = Layout(i);
			// Only level 0 starts unlocked.
			l.isLocked = i > 0;
			int k = Array.IndexOf(tutoLevels, i);
			l.nbTuto = k >= 0 ? tutoIds[k] : 0;
			l.nbCinematic = i == 0 ? 1 : i == 10 ? 3 : i == 20 ? 2 : 0;
			lm.LevelList.Add(l);
		}
		for (int i = 0; i < 8; i++)
		{
			LevelProfile l = Layout(i);
			l.nbTuto = i + 1;
			// Layout always adds the world first and at least one monster after it, so index 1 is
			// always a monster.
			l.sceneObjects[1].tutoTarget = true; // its first monster
			lm.TutoList.Add(l);
		}
	}

	// Level i: its world, 1 to 3 monsters on the line through the middle, three cages aside, maybe an object.
	static LevelProfile Layout(int i)
	{
		LevelProfile l = new LevelProfile();
		// Every object of level i gets HatType i % 3.
		Action<string, Vector3> put = (n, p) => l.sceneObjects.Add(new LevelProfile.SceneObject { name = n, position = p, HatType = i % 3 });
		put(worlds[i / 20 % 3], Vector3.zero);
		// Level i has i % 3 + 1 monsters, at z = 0, 3 and 6. Level 5, for example, has Garden,
		// then Rectangle, Triangle and Baril (indices 1, 2, 3), a Bumper at (-4, 0.5, 6), and
		// HatType 2.
		for (int k = 0; k <= i % 3; k++)
			put(monsters[(i + k) % 4], new Vector3(0, 0.5f, 3 * k));
		// The three cages match the three cage icons the game UI creates.
		put("Cage", new Vector3(-6, 0.6f, -3));
		put("Cage", new Vector3(6, 0.6f, -3));
		put("Cage", new Vector3(6, 0.6f, 4));
		if (extras[i % 8] != null)
			put(extras[i % 8], new Vector3(-4, extras[i % 8] == "Meteor" ? 15f : 0.5f, 6));
		return l;
	}

	static GameObject World(string name, Transform parent)
	{
		// The name picks the world's component type: the train and raft worlds get their own
		// subclasses, and any other name gets BBWorld.
		GameObject w = Go(name, parent, Vector3.zero, name == "WorldTrain" ? typeof(BBWorld_TrainWorld) : name == "WorldRaft" ? typeof(BBWorld_WorldRaft) : typeof(BBWorld));
		Solid("Ground", w.transform, new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60));
		if (name == "WorldRaft")
		{
			// The raft floats on water a unit above the ground (Floater's lift balances gravity at the water for a mass of 1).
			Floater f = Solid("Raft", w.transform, new Vector3(12, 0.5f, 12), new Vector3(4, 1, 4), 1f).Add<Floater>();
			f.waterLevel = 1f;
			f.floatHeight = 1f;
			f.bounceDamp = 0.05f;
		}
		return w;
	}

	static GameObject Monster(string name, Transform parent, Vector3 pos)
	{
		GameObject m = Solid(name, parent, pos, Vector3.one, 1f);
		// The body and the hat child carry separate tags, BBEnemyBody and BBEnemyHat.
		m.tag = "BBEnemyBody";
		BBMonster b = m.Add<BBMonster>();
		// Only the first sourcil starts active.
		b.sourcils = new[] { Go("Sourcil0", m.transform), Go("Sourcil1", m.transform, false) };
		Go("Hat", m.transform, new Vector3(0, 0.6f, 0)).tag = "BBEnemyHat";
		return m;
	}

	// A cage: body, bars, top and bottom, its collider, the friend inside and what frees it.
	static GameObject Cage(Transform parent, Vector3 pos, Transform prefabs)
	{
		GameObject c = Go("Cage", parent, pos, typeof(BBCage));
		c.Add<Rigidbody>().mass = 2f;
		Solid("CageCollider", c.transform, Vector3.zero, Vector3.one * 1.2f).tag = "CageCollider";
		Go("BubbleBlastInCage", c.transform, Vector3.zero, typeof(BBGreenInCage), typeof(SphereCollider));
		Solid("CageBarreau", c.transform, Vector3.zero, new Vector3(1.2f, 1.2f, 0.1f));
		Solid("CageHaut", c.transform, new Vector3(0, 0.55f, 0), new Vector3(1.2f, 0.1f, 1.2f));
		Solid("CageBas", c.transform, new Vector3(0, -0.55f, 0), new Vector3(1.2f, 0.1f, 1.2f));
		CageExplosion e = c.Add<CageExplosion>();
		// Find returns null when there is no template yet, and ?. then leaves BubbleBlast null.
		// The first cage built under a given prefabs transform therefore creates the templates,
		// and later cages reuse them.
		e.BubbleBlast = prefabs.Find("BubbleBlast")?.gameObject;
		if (e.BubbleBlast == null)
		{
			e.BubbleBlast = Bubble("BubbleBlast", prefabs, Vector3.zero);
			// Gravity is switched on for the Rigidbody of the bubble template's first child.
			e.BubbleBlast.transform.GetChild(0).GetComponent<Rigidbody>().useGravity = true;
			// Sparkles is created alongside BubbleBlast, so the Find on the next line succeeds
			// after a first creation.
			Go("Sparkles", prefabs);
		}
		e.Sparkles = prefabs.Find("Sparkles").gameObject;
		// Each cage gets its own bouncy material.
		e.BouncyEffect = new PhysicMaterial("Bouncy") { bounciness = 0.8f };
		return c;
	}

	// The level objects and effects.
	static GameObject Extra(string name, Transform parent)
	{
		if (name == "Rain")
			return Go(name, parent, true, typeof(BBWeather));
		// Meteor and Geyser are built with 0f and true; every other extra is built with 1f and
		// false.
		GameObject o = Solid(name, parent, Vector3.zero, Vector3.one, name == "Meteor" || name == "Geyser" ? 0f : 1f, name == "Geyser" || name == "Meteor");
		o.tag = "BBObj";
		o.Add<BBObject>();
		switch (name)
		{
			case "Box": o.Add<CollideMonster>(); break;
			case "Ice": Go("IceLayer", Go("Roof", o.transform).transform, true, typeof(BBIceLayer)); break;
			case "Glass": Go("GlassLayer", o.transform, true, typeof(BBGlassLayer)); break;
			case "Geyser": o.Add<Geyser>(); Go("HiddenForce", o.transform, true, typeof(BoxCollider)); break;
			case "Bumper": o.Add<BBAddForce>(); o.GetComponent<Rigidbody>().drag = 2f; break; // drag: the ground's friction
			case "Meteor":
				// A meteor falling on the level: it bursts on what it touches.
				o.Add<Rigidbody>();
				MeteorExplosion m = o.Add<MeteorExplosion>();
				// The blast object is created under the same parent as the meteor template.
				m.explosion = Go("MeteorBlast", parent);
				m.radius = 3f;
				m.power = 800f;
				m.meteor = Snd("meteor");
				break;
		}
		return o;
	}

	// ---- "SceneGame" and "SceneTuto" ----
	public static void Game(bool tuto)
	{
		GameManager gm = Go("GameManager", null, true, typeof(LevelsCapture)).Add<GameManager>();
		SceneLoader sl = Go("SceneLoader").Add<SceneLoader>();
		SoundClick();
		Go("SpellBook", null, true, typeof(SpellBook));
		GameObject cube = Go("CubePointer", null, true);

		Camera cam = Cam("Main Camera", new Vector3(0, 8, -20), Vector3.zero);
		cam.gameObject.Add<BBCameraShaker>();
		SceneBBChanger changer = cam.gameObject.Add<SceneBBChanger>();
		MainGameCamera mc = cam.gameObject.Add<MainGameCamera>();
		mc.CubePointer = cube;
		mc.begin = Snd("begin");
		Transform prefabs = Go("Prefabs", null, false).transform;
		mc.fireBubble = Bubble("BubbleBlastShoot", prefabs, Vector3.zero, 10f);
		mc.GigaBubble = Bubble("BubbleBlastGiga", prefabs, Vector3.zero, 100f);
		mc.GlassBubble = Bubble("BubbleBlastGlass", prefabs, Vector3.zero, 10f);
		mc.IceBubble = Bubble("BubbleBlastIce", prefabs, Vector3.zero, 10f);

		RectTransform c = Canvas("Canvas");
		// The name before the page list picks the page shown first: TutoPannel in the tutorial,
		// SkipIntro otherwise. Both also appear in the list.
		UIServerNix ui = gm.UIServ = Server(c, tuto ? "TutoPannel" : "SkipIntro", "GameUI", "Pause", "Shop", "WinPanel", "LosePanel", "SkipIntro", "TutoPannel",
			"ConfirmRetry", "Ask4Rate", "BonusMeteors", "BonusBB", "BonusCataclysm", "Star1", "Star2", "Star3");
		// One cast is needed for the conditional's two method groups to have a common type. The
		// chosen retry is shared by ConfirmYes and RetryLose.
		UnityAction retry = tuto ? (UnityAction)gm.retryThisTutoLevel : gm.retryLevel;

		Transform g = Page(ui, "GameUI");
		gm.btnsSpellCallers = new[] { Btn("SpellMeteors", g, () => gm.callSpellPanel("BonusMeteors")), Btn("SpellBB", g, () => gm.callSpellPanel("BonusBB")),
			Btn("SpellCataclysm", g, () => gm.callSpellPanel("BonusCataclysm")) };
		// The last three entries are the same Button objects as the spell callers, not copies.
		gm.btnLockedEndGame = new[] { Btn("Pause", g, () => gm.callAPanel("Pause")), Btn("Retry", g, gm.showConfirmRetry), gm.btnsSpellCallers[0], gm.btnsSpellCallers[1], gm.btnsSpellCallers[2] };
		gm.LvDisplay = Txt("Level", g);
		gm.BBPanel = (RectTransform)Go("BBPanel", g).transform;
		gm.CageIconList = new GameObject[3];
		for (int i = 0; i < 3; i++)
			gm.CageIconList[i] = Img("CageDead" + i, gm.BBPanel, false).gameObject;
		gm.MonsterPanel = (RectTransform)Go("MonsterPanel", g).transform;

		// The spell panels: the bubble kinds (SceneBBChanger) and the power-ups' texts (DisplayInfo).
		Transform bb = Page(ui, "BonusBB");
		string[] shots = { "ShotNormal", "ShotGiga", "ShotGlass", "ShotIce" };
		for (int i = 0; i < 4; i++)
		{
			// The loop index is copied so each lambda keeps its own value. Capturing i directly
			// would make every button pass 4.
			int k = i;
			// Each shot button first switches the fire kind, then calls callSpellPanel again with
			// "BonusBB".
			Btn(shots[i], bb, () => changer.BBFireChange(k), () => gm.callSpellPanel("BonusBB"));
		}
		DisplayInfo di = bb.gameObject.Add<DisplayInfo>();
		di.info = Txt("Info", bb);
		Btn("InfoGiga", bb, di.InfoBBGiga); Btn("InfoGlass", bb, di.InfoBBGlass); Btn("InfoIce", bb, di.InfoBBIce);
		// Reusing di is fine: each button's method group was bound to the DisplayInfo that di held
		// at the moment the button was made.
		di = Page(ui, "BonusMeteors").gameObject.Add<DisplayInfo>();
		di.info = Txt("Info", di.transform);
		Btn("InfoMeteor", di.transform, di.InfoMeteor); Btn("InfoIceMeteor", di.transform, di.InfoIceMeteor);
		di = Page(ui, "BonusCataclysm").gameObject.Add<DisplayInfo>();
		di.info = Txt("Info", di.transform);
		Btn("InfoGeyser", di.transform, di.InfoGeyser); Btn("InfoTornado", di.transform, di.InfoTornado);
		Btn("InfoThunder", di.transform, di.InfoThunder); Btn("InfoBuy", di.transform, di.InfoBuy);

		Transform p = Page(ui, "Pause");
		Btn("Resume", p, gm.callReturn);
		Btn("PauseShop", p, gm.showShop);
		Btn("PauseRetry", p, gm.showConfirmRetry);
		// The pause is lifted before the map scene is loaded.
		Btn("PauseMap", p, gm.unactivePauseNow, () => sl.letsLoadScene("LevelSelector 1"));
		Btn("PauseMoreGames", p, gm.callMoreGames);
		GameObject banner = Img("Banner", p).gameObject;
		gm.adsSprites = new[] { banner.Add<AdsSprite>() };
		banner.Add<CheckPub>();

		Transform cr = Page(ui, "ConfirmRetry");
		gm.confirmRetry = Txt("Text", cr);
		Btn("ConfirmYes", cr, gm.unactivePauseNow, retry);
		Btn("ConfirmNo", cr, gm.callReturn);

		Transform w = Page(ui, "WinPanel");
		gm.LvDisplayWin = Txt("Level", w);
		gm.DisplayCoinsReward = Txt("Coins", w);
		Button next = Btn("Next", w, gm.clickQuitWinPanel, gm.nextLevel);
		// In the tutorial, the extra listener is added after clickQuitWinPanel and nextLevel.
		if (tuto) // after a tutorial, Next plays its level as a level
			next.onClick.AddListener(() => LevelsManagerPrefab.Instance.ImNotATutoLevel());
		Btn("RetryWin", w, gm.clickQuitWinPanel, tuto ? (UnityAction)gm.retryThisTutoLevel : gm.retryLevelAfterWin);
		Btn("ShopWin", w, gm.showShop);
		Btn("WinMap", w, gm.clickQuitWinPanel, () => sl.letsLoadScene("LevelSelector 1"));
		Transform l = Page(ui, "LosePanel");
		Btn("RetryLose", l, retry);
		Btn("ShopLose", l, gm.showShop);
		Btn("LoseMap", l, () => sl.letsLoadScene("LevelSelector 1"));
		for (int i = 1; i <= 3; i++)
			Img("Star", Page(ui, "Star" + i));

		Btn("Skip", Page(ui, "SkipIntro"), gm.SkipIntro);
		Transform tp = Page(ui, "TutoPannel");
		Img("Img1", tp);
		Img("Img2", tp);
		Btn("TutoNext", tp, gm.TutoPannelBtnNext);

		Transform ask = Go("Panel", Page(ui, "Ask4Rate")).transform;
		Toggle never = Go("Toggle", ask, true, typeof(Image)).Add<Toggle>();
		// The toggle starts off and is handed to both rating answers.
		never.isOn = false;
		Btn("RateYes", ask, () => gm.Ask4RateYes(never));
		Btn("RateNo", ask, () => gm.Ask4RateNo(never));

		Shop(ui, gm.callReturn);

		// A monster type's icon: its picture, the cross shown when none is left, and its count.
		Transform uiPrefabs = Go("UIPrefabs", c, false).transform;
		gm.MonsterIcon = Go("MonsterIcon", uiPrefabs);
		// The cross is a child of the icon's picture and starts inactive.
		Img("Cross", Img("Image", gm.MonsterIcon.transform).transform, false);
		Txt("Count", gm.MonsterIcon.transform);
		// The order is cage first, then the monsters in the order of the monsters array.
		gm.SpriteEntity = new[] { Spr("cage"), Spr("cube"), Spr("rectangle"), Spr("triangle"), Spr("baril") };

		gm.SoundManager = Go("SoundManager");
		// The counter is kept under the key "Ask4RateCpt" and starts at 0.
		gm.Ask4RateCpt = new PlayerPreference("Ask4RateCpt", 0);
		gm.star1 = Snd("star1"); gm.star2 = Snd("star2"); gm.star3 = Snd("star3");
		gm.clic = Snd("click"); gm.back = Snd("back"); gm.boxopen = Snd("boxopen"); gm.musicGameOver = Snd("gameover");
		gm.square1 = Snd("square1"); gm.square2 = Snd("square2"); gm.square3 = Snd("square3"); gm.square4 = Snd("square4");
		gm.square5 = Snd("square5"); gm.square6 = Snd("square6"); gm.square7 = Snd("square7");
		gm.bounceMat = new PhysicMaterial("Bounce") { bounciness = 0.8f };
		gm.redGlassMat = Mat("RedGlass"); gm.yellowGlassMat = Mat("YellowGlass"); gm.blueGlassMat = Mat("BlueGlass");
		gm.cubeGlassObj = Solid("CubeGlass", prefabs, Vector3.zero, Vector3.one);
		gm.rectangleGlassObj = Solid("RectangleGlass", prefabs, Vector3.zero, new Vector3(2, 1, 1));
		gm.tri111GlassObj = Solid("Tri111Glass", prefabs, Vector3.zero, Vector3.one);
		gm.tri221GlassObj = Solid("Tri221Glass", prefabs, Vector3.zero, new Vector3(2, 2, 1));
		gm.tri222GlassObj = Solid("Tri222Glass", prefabs, Vector3.zero, new Vector3(2, 2, 2));
		gm.barilGlassObj = Solid("BarilGlass", prefabs, Vector3.zero, new Vector3(1, 1.5f, 1));

		if (tuto)
		{
			// The tutorial's own layout, its bonus and the mark that sends it to the tutorial panel. Tutorial k (its
			// level's nbTuto) teaches bonus k - 1, the one that its win opens in the shop.
			LevelsManagerPrefab lm = LevelsManagerPrefab.Instance;
			// With no level to load, k is 0 and Math.Max clamps the bonus to 0. Level 4 (nbTuto 4)
			// tests bonus 3; level 24 (nbTuto 1) tests bonus 0.
			int k = lm.lvToLoad >= 0 ? lm.LevelList[lm.lvToLoad].nbTuto : 0;
			Go("TutoManager", null, true, typeof(TutoCaller)).Add<TutoManager>().BonusToTest = (ShopManager.EBonusType)Math.Max(0, k - 1);
			Transform lay = Go("Layout").transform;
			World("WorldGarden", lay);
			Monster("MonsterCube", lay, new Vector3(0, 0.5f, 0)).GetComponent<BBMonster>().isTutoTarget = true;
			// The two cages at x = -6 and 6 share the scene's Prefabs, so the first call creates
			// the BubbleBlast template and the second reuses it.
			foreach (float x in new[] { -6f, 6f })
				Cage(lay, new Vector3(x, 0.6f, -3), prefabs);
		}
	}

	// The shop page and its popups, run by a ShopManager on the scene's canvas: awake from the scene's load, as
	// GameManager.showShop uses ShopManager.Instance before the shop page is first shown.
	static ShopManager Shop(UIServerNix ui, UnityAction back)
	{
		Transform shop = Page(ui, "Shop");
		// The manager is a child of the UI server's transform, not of the shop page.
		ShopManager s = Go("ShopManager", ui.transform).Add<ShopManager>();
		s.UIServ = ui;
		s.click = Snd("click");
		s.blocked = Snd("blocked");
		CanBuy cb = shop.gameObject.Add<CanBuy>();
		cb.buy = Snd("buy");
		cb.block = Snd("blocked");
		s.displayCoins = Txt("Coins", shop);
		s.displayNameBonus = Txt("BonusName", shop);
		s.displayInfoBonus = Txt("BonusInfo", shop);
		// Every per-bonus array has eight slots, filled at index i by the loop below.
		s.displayBonusUse = new Text[8];
		s.resNameBonus = new[] { "res_BBR2_bbgiga", "res_BBR2_bbglass", "res_BBR2_bbice", "res_BBR2_meteor", "res_BBR2_icemeteor", "res_BBR2_geyser", "res_BBR2_tornado", "res_BBR2_thunder" };
		s.resInfoBonus = new string[8];
		s.buttonbonus = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			int k = i;
			// Each info key is the name key plus "effect", for example "res_BBR2_bbgiga" becomes
			// "res_BBR2_bbgigaeffect".
			s.resInfoBonus[i] = s.resNameBonus[i] + "effect";
			// Each button is named after bonus type i. Clicking it shows that bonus's info and
			// then opens the confirm popup with true; its BuyThis child does the same with false.
			Transform b = Btn(((ShopManager.EBonusType)i).ToString(), shop, () => s.DisplayBonusInfo(k), () => s.openConfirmPopup(true)).transform;
			s.BonusBtn[i] = b;
			s.buttonbonus[i] = b.gameObject;
			Img("Over", b, false);
			Btn("BuyThis", b, () => s.DisplayBonusInfo(k), () => s.openConfirmPopup(false));
			s.displayBonusUse[i] = Txt("NbUse", b);
		}
		Btn("FreeCoins", shop, s.clickVideoReward);
		s.FbBtn = Btn("ShopFacebook", shop).gameObject;
		Btn("ShopBack", shop, back);

		// The popups are inactive children of the UI server, not pages of it. The map scene finds
		// "PopupNoVieoAvaible" by this exact name.
		Transform cp = Go("PopupConfirmPurchase", ui.transform, false, typeof(CPanelNix), typeof(GEAnim)).transform;
		s.DisplayItemName = Txt("Item", cp);
		Btn("ConfirmBuy", cp, s.buyABonus, s.closeConfirmPopup);
		Btn("CancelBuy", cp, s.closeConfirmPopup);
		Transform nm = Go("PopupNeedMoney", ui.transform, false, typeof(CPanelNix), typeof(GEAnim)).transform;
		Btn("NeedMoneyVideo", nm, s.clickVideoReward);
		Btn("NeedMoneyOk", nm, () => ui.HidePageOver("NeedMoney"), s.closeConfirmPopup);
		Transform nv = Go("PopupNoVieoAvaible", ui.transform, false, typeof(CPanelNix), typeof(GEAnim)).transform;
		Btn("NoVideoOk", nv, () => ui.HidePageOver("NoVieoAvaible"), s.closeConfirmPopup);
		return s;
	}
}
