// The game's scenes as Unity's editor would have saved them: one builder per scene of the build, and the
// helpers they share. A builder makes its root objects inactive, adds the components and sets their inspector
// values, then activates the roots, so Awake/OnEnable run with the values set, as on a scene load.
// Art and sounds are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static readonly List<GameObject> roots = new List<GameObject>();

	// Build order. MagmaLoading loads index 1 (IntroSceneIndex) once the launch count reaches
	// displayIntroSceneAfterXLaunch, else index 2 (MainGameSceneIndex, also on Amazon). The code names two
	// home scenes: "Menu" (LoadingManager's Home) and "Main2" (its Game, the main scene), so 1 is "Menu" and
	// 2 is "Main2"; both hold the home menu.
	public static void RegisterAll()
	{
		Register("Splash", Boot);
		Register("Menu", Menu);
		Register("Main2", Menu);
		Register("Loading", Loading);
		Register("LevelSelector 1", LevelSelector);
		Register("SceneGame", () => Game(false));
		Register("SceneTuto", () => Game(true));
		Register("SceneCutsceneScaffold", Scaffold);
		Register("SceneCutsceneSmallIsland", SmallIsland);
		Register("SceneCutsceneTrain", Train);
	}

	static void Register(string name, Action build)
	{
		EngineHost.RegisterScene(name, () =>
		{
			roots.Clear();
			build();
			foreach (GameObject r in roots.ToArray())
				r.SetActive(true);
			roots.Clear();
		});
	}

	// ---- helpers ----

	// An object under parent (a UI object under a UI parent), or a root held inactive until the scene is built.
	public static GameObject Go(string name, Transform parent = null, bool active = true, params Type[] comps)
	{
		GameObject go = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		if (parent == null)
		{
			go.SetActive(false);
			if (active)
				roots.Add(go);
		}
		else
		{
			go.transform.SetParent(parent, false);
			go.SetActive(active);
		}
		foreach (Type t in comps)
			go.AddComponent(t);
		return go;
	}

	public static GameObject Go(string name, Transform parent, Vector3 pos, params Type[] comps)
	{
		GameObject go = Go(name, parent, true, comps);
		go.transform.localPosition = pos;
		return go;
	}

	public static T Add<T>(this GameObject go) where T : Component => go.AddComponent<T>();

	// A root canvas with its raycaster.
	public static RectTransform Canvas(string name)
	{
		GameObject go = Go(name);
		go.AddComponent<RectTransform>();
		go.AddComponent<Canvas>();
		go.AddComponent<GraphicRaycaster>();
		return (RectTransform)go.transform;
	}

	// A button whose OnClick list holds these calls.
	public static Button Btn(string name, Transform parent, params UnityAction[] onClick)
	{
		GameObject go = Go(name, parent, true, typeof(Image));
		Button b = go.Add<Button>();
		foreach (UnityAction a in onClick)
			b.onClick.AddListener(a);
		return b;
	}

	public static Text Txt(string name, Transform parent, string text = "")
	{
		Text t = Go(name, parent).Add<Text>();
		t.text = text;
		return t;
	}

	public static Image Img(string name, Transform parent, bool active = true) => Go(name, parent, active).Add<Image>();

	// The scene's page server with its pages; each page is a CPanelNix with its GEAnim.
	public static UIServerNix Server(Transform canvas, string startPage, params string[] pages)
	{
		UIServerNix ui = canvas.gameObject.Add<UIServerNix>();
		ui._currentPage = startPage;
		foreach (string p in pages)
			Go(p, canvas, p == startPage, typeof(CPanelNix), typeof(GEAnim));
		return ui;
	}

	public static Transform Page(UIServerNix ui, string name) => ui.transform.Find(name);

	static readonly Dictionary<string, RefAudioClip> sounds = new Dictionary<string, RefAudioClip>();

	// A blank sound of 0.5 s (one per name, as an asset).
	public static RefAudioClip Snd(string name)
	{
		RefAudioClip r;
		if (!sounds.TryGetValue(name, out r) || r == null)
		{
			r = ScriptableObject.CreateInstance<RefAudioClip>();
			r.name = name;
			r.clips = new[] { AudioClip.Create(name, 22050, 1, 44100, false) };
			sounds[name] = r;
		}
		return r;
	}

	public static RefAudioClip[] Snds(string name, int n)
	{
		RefAudioClip[] a = new RefAudioClip[n];
		for (int i = 0; i < n; i++)
			a[i] = Snd(name + i);
		return a;
	}

	public static Texture2D Tex(string name)
	{
		Texture2D t = new Texture2D(4, 4);
		t.name = name;
		return t;
	}

	public static Sprite Spr(string name) => Sprite.Create(Tex(name), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));

	public static Material Mat(string name)
	{
		Material m = new Material(Shader.Find("Standard"));
		m.name = name;
		return m;
	}

	public static Material[] Mats(string name, int n)
	{
		Material[] a = new Material[n];
		for (int i = 0; i < n; i++)
			a[i] = Mat(name + i);
		return a;
	}

	// A solid piece: renderer and box collider, with a body when mass > 0.
	public static GameObject Solid(string name, Transform parent, Vector3 pos, Vector3 size, float mass = 0f, bool trigger = false)
	{
		GameObject go = Go(name, parent, pos, typeof(MeshFilter), typeof(MeshRenderer));
		go.transform.localScale = size;
		go.GetComponent<MeshRenderer>().sharedMaterial = Mat(name);
		go.Add<BoxCollider>().isTrigger = trigger;
		if (mass > 0f)
			go.Add<Rigidbody>().mass = mass;
		return go;
	}

	// A bubble character: a root with its "BBBody" body (mesh collider, body) and its "BBPoids" weight.
	public static GameObject Bubble(string name, Transform parent, Vector3 pos, float mass = 1f)
	{
		GameObject root = Go(name, parent, pos);
		GameObject body = Go("BBBody", root.transform, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
		body.GetComponent<MeshRenderer>().sharedMaterial = Mat("BB");
		Rigidbody rb = body.Add<Rigidbody>();
		rb.mass = mass;
		rb.useGravity = false;
		Solid("BBPoids", body.transform, Vector3.zero, Vector3.one * 0.5f, 1f).GetComponent<Rigidbody>().isKinematic = true;
		return root;
	}

	public static Camera Cam(string name, Vector3 pos, Vector3 lookAt, bool active = true)
	{
		GameObject go = Go(name, null, active);
		go.tag = "MainCamera";
		go.transform.position = pos;
		go.transform.LookAt(lookAt);
		return go.Add<Camera>();
	}

	// "SoundClick": the UI's click and back sounds.
	static void SoundClick()
	{
		StartClick s = Go("SoundClick").Add<StartClick>();
		s.click = Snd("click");
		s.back = Snd("back");
	}

	// ---- build index 0: the splash, and the kept managers ----
	public static void Boot()
	{
		PluginScript p = Go("Plugin").Add<PluginScript>();
		p.mmusiaEnabled = p.inAppAndroid = p.tracker = p.gameCenter = p.pub = p.interstitiel = p.cloud = true;
		p.packageName = "com.company.game";
		p.idApp = "com.company.game";
		p.googlshare = "https://play.google.com/store/apps/details?id=com.company.game";
		p.minipage = "https://www.company.example/game";
		p.interstitielAndroid = "interstitial-android";
		p.eventHandler = "PluginEventHandler";
		p.listInApp.Add(new PluginProps.InApp { identifier = "com.renrivan.game.bbr2.unlockalllevels" });
		p.listAds.Add(new PluginProps.AdConfig { identifierAndroid = "banner-phone", identifierOnSmallTabletAndroid = "banner-tablet7", identifierOnTabletAndroid = "banner-tablet10", keywords = new[] { "game", "puzzle" } });
		p.listVideoAds.Add(new PluginProps.AdVideoConfig { adcolonyAppID = "video-app", adcolonyZoneID = "video-zone", mediationID = "video-mediation" });
		p.listLeaderboards.Add(new PluginProps.Leaderboard { idIOS = "lb_stars", idAndroid = "gs_lb_stars" });
		p.listEvents.Add(new PluginProps.ServicesEvent { name = "level_won", idAndroid = "gs_ev_level_won" });

		BBPlayerPref pp = Go("BBPlayerPref").Add<BBPlayerPref>();
		pp.Sound = new PlayerPreferenceBool("Sound", true);
		pp.Music = new PlayerPreferenceBool("Music", true);
		pp.Coins = new PlayerPreference("Coins", 300);
		pp.MaxCoins = new PlayerPreference("MaxCoins", 300);
		pp.Nb_useBonus = new PlayerPreference("Nb_useBonus", 0);
		pp.Nb_Purchase = new PlayerPreference("Nb_Purchase", 0);
		pp.bonusCpt = new PlayerPreferenceArrayInt("bonusCpt", 8, 0);
		pp.bonusPrice = new[] { 100, 150, 150, 200, 250, 300, 350, 400 };
		pp.allLevelsUnlock = new PlayerPreferenceBool("allLevelsUnlock", false);
		pp.starPerLevel = new PlayerPreferenceArrayInt("starPerLevel", Levels, 0);
		pp.LevelTutoLocker = new PlayerPreferenceArrayBool("LevelTutoLocker", 9, false);
		pp.pref_buyInApp = new PlayerPreferenceBool("pref_buyInApp", false);
		pp.buy = Snd("buy");
		pp.blocked = Snd("blocked");
		pp.victory = Snd("victory");
		pp.twister = Snd("twister");

		Transform m = Go("Managers", null, true, typeof(DontDestroyForManagersRoot)).transform;
		Go("SoundEventManager", m, true, typeof(SoundEventManager));
		PluginUtils u = Go("PluginUtils", m).Add<PluginUtils>();
		u.shareMessage = "Come and free the bubbles with me!";
		u.shareSubject = "A bubble game";
		u.shareTitle = "Share";
		Go("AppOfTheDay", m, true, typeof(AppOfTheDayU5));
		Go("VideoReward", m, true, typeof(VideoReward));
		Go("Cloud", m, true, typeof(CloudDatas));
		ABTesting ab = Go("ABTesting", m).Add<ABTesting>();
		ab.ngroups = 2;
		ab.repartitions = new[] { 50, 50 };
		ab.version = "1";
		Achievements(m, p, pp);

		LevelsManager();

		// The splash sits under the kept root: it fades out over the loaded scene, then destroys itself.
		RectTransform c = Canvas("Splash");
		c.SetParent(m, false);
		MagmaLoading ml = c.gameObject.Add<MagmaLoading>();
		ml.displayIntroSceneAfterXLaunch = 1;
		ml.back = Go("Back", c).Add<RawImage>();
		ml.mainLogo = Img("Logo", c);
		Cam("Camera", new Vector3(0, 0, -10), Vector3.zero);
	}

	// The counters (BBAchievments), their observers and the services' achievements they unlock.
	static void Achievements(Transform parent, PluginScript p, BBPlayerPref pp)
	{
		BBAchievments bb = Go("BBAchievments", parent).Add<BBAchievments>();
		AchievmentPlayerPref ap = Go("AchievmentPlayerPref", parent).Add<AchievmentPlayerPref>();
		Action<string, int> ach = (id, max) =>
			p.listAchievements.Add(new PluginProps.Achievement { idIOS = id, idAndroid = "gs_" + id, maximum = max });
		foreach (string f in new[] { "world1", "world2", "world3", "world4", "world5", "world6", "world7", "world8", "world9", "world10", "winner", "looser", "games", "news", "social", "share" })
		{
			ap.observers.Add(new AchievmentPlayerPref.A { achievment = "ach_" + f, preference = new ScriptFieldIntObservable { script = bb, fieldName = f } });
			ach("ach_" + f, 1);
		}
		foreach (var f in new[] { ("bbsaved", 100, 1), ("star", 50, 1), ("bblaunched", 100, 10) })
		{
			ap.observers.Add(new AchievmentPlayerPref.A { achievment = "ach_" + f.Item1, incremental = true, maximum = f.Item2, step = f.Item3, preference = new ScriptFieldIntObservable { script = bb, fieldName = f.Item1 } });
			ach("ach_" + f.Item1, f.Item2);
		}
		ap.observersArrayInt.Add(new AchievmentPlayerPref.B { achievment = "ach_level20_3stars", maximum = 3, index = 19, preference = new ScriptFieldPlayerPreferenceArrayInt { script = pp, fieldName = "starPerLevel" } });
		ach("ach_level20_3stars", 1);
		ap.observersBool.Add(new AchievmentPlayerPref.D { achievment = "ach_unlockall", preference = new ScriptFieldPlayerPreferenceBool { script = pp, fieldName = "allLevelsUnlock" } });
		ach("ach_unlockall", 1);
	}

	// ---- "Loading": LoadingScript routes by sceneNeedToLoad, LoadingManager by GlobalManager's sceneToLoad ----
	public static void Loading()
	{
		RectTransform c = Canvas("CanvasLoading");
		c.gameObject.Add<LoadingScript>();
		c.gameObject.Add<LoadingBuildCheck>();
		c.gameObject.Add<LoadingManager>().uiSlider = Go("Slider", c).Add<Slider>();
		Txt("Text", c, "Loading...");
		Cam("Camera", new Vector3(0, 0, -10), Vector3.zero);
	}
}
