/*
 * Tests of the cutscene flow and its trigger and event components, run through the simulated
 * engine host. Each test restarts the game with TestGame.Start, then sends commands or advances
 * time with Program.Run, and checks the scenes, log lines, GUI labels and component state. The
 * helpers build fixtures. Loads records the scene names that EngineHost.SceneLoaded raises during
 * one step. Counter builds a cutscene whose events each add 1 to a gravity-free body's x velocity,
 * so that velocity counts the events fired. Zone and Walk move a kinematic walker into or out of a
 * trigger zone and share the static walker field, so Zone must run before Walk in a test.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CutsceneTests
{
	// Scenes loaded while running; the engine's SceneLoaded event is unhooked at the end.
	static List<string> Loads(System.Action run)
	{
		List<string> loads = new List<string>();
		System.Action<string> add = loads.Add;
		EngineHost.SceneLoaded += add;
		try { run(); }
		finally { EngineHost.SceneLoaded -= add; }
		return loads;
	}

	/// <summary>
	/// Expected GUI label of a full-screen fade at alpha a, drawn over the host's 1280x720 screen.
	/// </summary>
	static string Fade(float a) => "texture " + new Rect(0, 0, 1280, 720) + " " + new Color(0, 0, 0, a);

	static AudioSource Loop() => GameObject.Find("SoundCinematic").GetComponent<AudioSource>();

	[Fact]
	public void NewPlayersPlayShowsTheIntroCutsceneToItsEndThenTheGame()
	{
		TestGame.Start();
		Program.Command("click", "Play");
		Program.Run(0.3f);
		Assert.Equal("SceneCutsceneScaffold", TestGame.Scene);
		Assert.Equal(0, LevelsManagerPrefab.Instance.lvToLoad);
		Assert.Contains("Load default level", TestGame.Log);
		Assert.False(Cutscene.Find("Cutscene01").playing); // its start delay, 0.5 s
		// 0.3 s plus 0.4 s gives 0.7 s, which passes the 0.5 s start delay, so the cinematic loop
		// and the opaque fade are expected.
		Program.Run(0.4f);
		Assert.True(Loop().isPlaying);
		Assert.Contains(Fade(1f), EngineHost.GuiLabels);
		Program.Run(0.5f);
		Assert.Contains(Fade(0.5f), EngineHost.GuiLabels);
		Assert.Contains("The bubbles are caught on the scaffold!", EngineHost.GuiLabels);
		Program.Run(1.5f);
		Assert.Equal("CameraClose", Camera.main.name);
		Assert.True(GameObject.Find("Cannon") && GameObject.Find("BB0"));
		// Only the loads raised during these last 5 seconds are recorded. The game scene must be
		// reached through the Loading scene.
		List<string> loads = Loads(() => Program.Run(5f));
		Assert.Equal(new[] { "Loading", "SceneGame" }, loads);
	}

	[Theory]
	[InlineData("click Skip")]
	[InlineData("key escape")]
	public void SkippingStopsTheLoopAndGoesThroughLoadingToTheGame(string command)
	{
		TestGame.Start();
		TestGame.Do("click Play");
		Program.Run(0.5f);
		AudioSource loop = Loop();
		// Only the skip command is wrapped, so both loads must happen within that single command.
		List<string> loads = Loads(() => TestGame.Do(command));
		Assert.False(loop.isPlaying);
		Assert.Equal(new[] { "Loading", "SceneGame" }, loads);
	}

	// A body without gravity whose x velocity counts the events fired: each adds 1.
	static Rigidbody Counter(string cutscene, params float[] times)
	{
		GameObject go = new GameObject("Counter");
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.useGravity = false;
		Event_AddVelocity av = go.AddComponent<Event_AddVelocity>();
		Cutscene cs = new GameObject(cutscene).AddComponent<Cutscene>();
		foreach (float t in times)
			Scenes.Ev(cs, t, av, "AddVelocity", new Vector3(1, 0, 0));
		return rb;
	}

	/// <summary>
	/// Shared by Zone and Walk; Zone replaces it in each test that uses it.
	/// </summary>
	static GameObject walker;
	static T Zone<T>() where T : Component
	{
		walker = new GameObject("Walker");
		walker.AddComponent<BoxCollider>();
		walker.AddComponent<Rigidbody>().isKinematic = true;
		// z = 10 puts the walker outside the zone at (100, 0, 0) before the zone exists, so the
		// zone starts empty.
		Walk(false);
		GameObject go = new GameObject("Zone");
		go.transform.position = new Vector3(100, 0, 0);
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go.AddComponent<T>();
	}
	static void Walk(bool inside)
	{
		walker.transform.position = new Vector3(100, 0, inside ? 0 : 10);
		Program.Run(0.2f);
	}

	/// <summary>
	/// The walker enters twice (true, false, true). Once-only plays 1; repeating plays 2; with the
	/// counter set as the trigger object, the walker's entries play 0.
	/// </summary>
	[Theory]
	[InlineData(true, false, 1)]
	[InlineData(false, false, 2)]
	[InlineData(false, true, 0)]
	public void TriggerPlaysOnEnterOnceOnlyOrEachTimeForItsTriggerObject(bool onceOnly, bool otherTrigger, int plays)
	{
		TestGame.Start();
		Rigidbody c = Counter("Zoned", 0f);
		TriggerCutscene tc = Zone<TriggerCutscene>();
		tc.cutsceneName = "Zoned";
		tc.onceOnly = onceOnly;
		tc.triggerObject = otherTrigger ? c.gameObject : null;
		Walk(true); Walk(false); Walk(true);
		Assert.Equal(plays, c.velocity.x);
	}

	// Another collider inside the zone does not use up the trigger object's press.
	[Fact]
	public void TriggerWithAKeyPlaysOnlyOnAPressInside()
	{
		TestGame.Start();
		Rigidbody c = Counter("Keyed", 0f);
		// The counter gets its own collider and sits inside the zone, so another collider is
		// present when the key is pressed.
		c.gameObject.AddComponent<BoxCollider>();
		c.transform.position = new Vector3(100, 0, 0);
		TriggerCutscene tc = Zone<TriggerCutscene>();
		tc.cutsceneName = "Keyed";
		tc.interactionKey = "e";
		tc.triggerObject = walker;
		// The first press comes while the walker is still outside the zone, so nothing may play.
		TestGame.Do("key e");
		Walk(true);
		Assert.Equal(0f, c.velocity.x);
		TestGame.Do("key e");
		Assert.Equal(1f, c.velocity.x);
	}

	[Fact]
	public void ContinuousTriggerRewindsOnExitAndResumesWhereTheRewindGot()
	{
		TestGame.Start();
		// Events at 0, 1, 2 and 4 s, each adding 1 to the x velocity.
		Rigidbody c = Counter("Both", 0f, 1f, 2f, 4f);
		TriggerCutsceneContinuous z = Zone<TriggerCutsceneContinuous>();
		z.cutsceneName = "Both";
		z.triggerObject = c.gameObject; // another object's: the walker does nothing
		Walk(true);
		Walk(false);
		Assert.Equal(0f, c.velocity.x);
		z.triggerObject = walker;
		Walk(true);
		// The 0.2 s of Walk plus 3 s makes 3.2 s of play, which fires the events at 0, 1 and 2 s:
		// a count of 3.
		Program.Run(3f);
		Assert.Equal(3f, c.velocity.x);
		Walk(false);
		Assert.True(Cutscene.Find("Both").rewinding);
		Walk(true);
		// After the rewind, re-entering must not fire the already-fired events again; the count
		// stays at 3.
		Assert.Equal(3f, c.velocity.x);
		Program.Run(1.5f);
		// Another 1.5 s carries play past the event at 4 s, making the fourth count.
		Assert.Equal(4f, c.velocity.x);
	}

	[Theory]
	[InlineData(20f, "Run")]
	[InlineData(6f, "Walk")]
	public void CharacterRunsPastItsRunDistanceThenArrivesFacingItsLookAt(float distance, string gait)
	{
		TestGame.Start();
		LevelsManagerPrefab.Instance.lvToLoad = 10;
		SceneManager.LoadScene("SceneCutsceneTrain");
		Program.Run(0.6f);
		Cutscene.Find("Cutscene01").Stop();
		CutsceneCharacter hero = Object.FindObjectOfType<CutsceneCharacter>();
		hero.transform.position = new Vector3(-10, 1.25f, -5);
		Transform dest = new GameObject("Dest").transform, look = new GameObject("Look").transform;
		// A distance of 20 must pick the Run clip and 6 the Walk clip, so the run threshold lies
		// between them.
		dest.position = new Vector3(-10 + distance, 0, -5);
		look.position = new Vector3(-10 + distance, 0, 5);
		hero.SetDistination(dest, look, 1f);
		Program.Run(1.5f);
		Assert.Equal(gait, hero.anim.clip.name);
		Program.Run(25f);
		Assert.True(hero.GetDestinationDistance() < 0.3f);
		// The height of 1.25 set above must survive the walk, to 2 decimal places.
		Assert.Equal(1.25f, hero.transform.position.y, 2);
		Assert.Equal("Idle", hero.anim.clip.name);
		Assert.True(Vector3.Angle(hero.transform.forward, new Vector3(0, 0, 1)) < 10f);
	}

	// Both forms: the inspector's component, then an override one.
	[Theory]
	[InlineData("audio", null)]
	[InlineData("transform", "Warning: tried to set enabled state on a component without an enabled variable.")]
	[InlineData("none", "Warning: No component specified.")]
	public void SetEnableStateSetsAnyEnabledMemberOrWarns(string kind, string warning)
	{
		TestGame.Start();
		GameObject go = new GameObject("Lamp");
		Component target = kind == "audio" ? go.AddComponent<AudioSource>() : kind == "renderer" ? go.AddComponent<MeshRenderer>() : kind == "transform" ? go.transform : null;
		Event_SetEnableState e = go.AddComponent<Event_SetEnableState>();
		e.component = target;
		System.Func<bool?> enabled = () => target is Behaviour b ? b.enabled : target is Renderer r ? r.enabled : (bool?)null;
		e.SetState(false);
		// In the warning cases the target is a Transform or null; neither has an enabled member,
		// so the expected value is null.
		Assert.Equal(warning == null ? false : (bool?)null, enabled());
		e.SetState(target, true);
		Assert.Equal(warning == null ? true : (bool?)null, enabled());
		// The warning is expected twice, once per SetState form; with no warning, no null lines
		// are expected in the log.
		Assert.Equal(warning == null ? 0 : 2, TestGame.Log.FindAll(l => l == warning).Count);
	}
}
