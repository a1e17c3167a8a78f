// The cutscenes ("SceneCutsceneScaffold", "SceneCutsceneSmallIsland", "SceneCutsceneTrain"): a Cutscene played
// by PlayCutscene whose timed events call the scene's Action_*/Event_* components and cinematic helpers, a
// CinematicManager with its cameras and skip button, the soundtrack, a walking character and triggers.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	// A root held inactive (shown later by an event), or an inactive child.
	static GameObject Off(GameObject go)
	{
		// A GameObject still listed in roots is only taken off that list and keeps its active
		// state; any other GameObject, such as a child, is deactivated instead.
		if (!roots.Remove(go))
			go.SetActive(false);
		return go;
	}

	// At time t the cutscene calls target's public method with these arguments.
	public static void Ev(Cutscene cs, float t, Component target, string method, params object[] args)
	{
		// The event records the time, the component and the method name; each entry of args
		// becomes one Cutscene.Argument, in the same order.
		Cutscene.TimedEvent e = new Cutscene.TimedEvent { startTime = t, target = target, method = method, arguments = new Cutscene.Argument[args.Length] };
		for (int i = 0; i < args.Length; i++)
		{
			Cutscene.Argument a = e.arguments[i] = new Cutscene.Argument();
			// The boxed runtime type picks the kind, so the literal decides it: 17 is stored as
			// Int and 3f as Float. A GameObject, Transform or other UnityEngine.Object, and also
			// null, falls to the Object case.
			switch (args[i])
			{
				case bool b: a.kind = Cutscene.ArgumentKind.Bool; a.boolValue = b; break;
				case int n: a.kind = Cutscene.ArgumentKind.Int; a.intValue = n; break;
				case float f: a.kind = Cutscene.ArgumentKind.Float; a.floatValue = f; break;
				case string s: a.kind = Cutscene.ArgumentKind.String; a.stringValue = s; break;
				case Vector3 v: a.kind = Cutscene.ArgumentKind.Vector3; a.vector3Value = v; break;
				// Any other value, such as a double or a Vector2, fails this cast with an
				// InvalidCastException.
				default: a.kind = Cutscene.ArgumentKind.Object; a.objectValue = (Object)args[i]; break;
			}
		}
		// Events keep the order of the Ev calls, not their times. Two events with the same time
		// run in the order they were added, so the same-time listings below are ordered with that
		// in mind. Append needs cs.events to be non-null.
		cs.events = cs.events.Append(e).ToArray();
	}

	// What every cutscene scene holds; returns its main cutscene ("Cutscene01", played on start).
	static Cutscene Cinematic(out CinematicManager cm, out SceneLoader sl, out CutsceneCharacter hero)
	{
		// The ground is an 80 by 80 slab whose top face sits at y = 0.
		Solid("Ground", Go("Set").transform, new Vector3(0, -0.5f, 0), new Vector3(80, 1, 80));
		cm = Go("CinematicManager").Add<CinematicManager>();
		// Index 0 is the wide camera and index 1 the close one. These are the numbers the OnCamera
		// events pass.
		cm.cam = new[] { Cam("CameraWide", new Vector3(0, 10, -30), Vector3.zero), Cam("CameraClose", new Vector3(0, 3, -10), Vector3.zero, false) };
		sl = cm.sceneLoader = Go("SceneLoader").Add<SceneLoader>();
		// The Skip button's listener is the manager's skipCinematic.
		Btn("Skip", Canvas("CanvasUI"), cm.skipCinematic);
		SoundCinematic sc = Go("SoundCinematic").Add<SoundCinematic>();
		sc.sounds = Snds("cinematic", 18);
		Cutscene cs = Go("Cutscene01").Add<Cutscene>();
		PlayCutscene pc = Go("PlayCutscene").Add<PlayCutscene>();
		// This name matches the GameObject created for the Cutscene two lines above.
		pc.cutsceneName = "Cutscene01";
		pc.delay = 0.5f;
		// The int 17 goes to PlayLoop as an Int argument.
		Ev(cs, 0f, sc, "PlayLoop", 17);

		// A character walking to its destination, with idle, walk and run loops.
		GameObject h = Go("Hero", null, new Vector3(-10, 1.25f, 0), typeof(Rigidbody));
		h.Add<CapsuleCollider>();
		Animation anim = Go("Model", h.transform).Add<Animation>();
		foreach (string n in new[] { "Idle", "Walk", "Run" })
			anim.AddClip(new AnimationClip { name = n, length = 1f }, n);
		hero = h.Add<CutsceneCharacter>();
		hero.runSpeed = 8f;
		// The hero starts at x = -10, beside its start point at x = -6. At one second the event
		// sends it on toward x = 12.
		hero.startDestinationPoint = Go("HeroStart", null, new Vector3(-6, 0, 0)).transform;
		Ev(cs, 1f, hero, "SetDistination", Go("HeroTarget", null, new Vector3(12, 0, 0)).transform, 3f);
		return cs;
	}

	public static void Scaffold()
	{
		Cutscene cs = Cinematic(out CinematicManager cm, out SceneLoader sl, out CutsceneCharacter hero);
		Action_ScreenFade fade = Go("Fade").Add<Action_ScreenFade>();
		Event_Subtitles sub = Go("Subtitles").Add<Event_Subtitles>();
		// The six bubbles stand on a row at z = 4, with x = -4, -2, 0, 2, 4 and 6.
		GameObject[] bb = new GameObject[6];
		for (int i = 0; i < 6; i++)
			bb[i] = Off(Bubble("BB" + i, null, new Vector3(-4 + 2 * i, 1, 4)));
		// The cannon stands where MoveBBtoCannon and CannonExplosion put the loaded bubble and the blast.
		GameObject cannon = Off(Solid("Cannon", null, new Vector3(-44.45f, 58.3f, -107f), new Vector3(1, 1, 3)));
		GameObject boom = Off(Go("Boom")), target = Off(Go("TargetMark", null, true, typeof(Target)));
		Transform helpers = Go("Helpers").transform;
		AppearBB ab = helpers.gameObject.Add<AppearBB>();
		HiddenBB hb = helpers.gameObject.Add<HiddenBB>();
		// Each Appear/Hidden pair points at the same GameObjects. PopBB shows bb[0..2] at one
		// second and DepopBB takes them away at five.
		ab.BB1 = hb.BB1 = bb[0]; ab.BB2 = hb.BB2 = bb[1]; ab.BB3 = hb.BB3 = bb[2];
		AppearCannon ac = helpers.gameObject.Add<AppearCannon>();
		HiddenCannon hc = helpers.gameObject.Add<HiddenCannon>();
		ac.cannon = hc.cannon = cannon;
		// bb[3] to bb[5] belong to the cannon pair, so they appear with the cannon at two seconds.
		ac.BB4 = hc.BB4 = bb[3]; ac.BB5 = hc.BB5 = bb[4]; ac.BB6 = hc.BB6 = bb[5];
		MoveBBtoCannon mb = helpers.gameObject.Add<MoveBBtoCannon>();
		// The bubble moved into the cannon is bb[3], one of those the cannon helpers show.
		mb.BB = bb[3];
		CannonExplosion ce = helpers.gameObject.Add<CannonExplosion>();
		// The explosion's GameObject is separate from the Boom object that AppearExplosion and
		// HiddenExplosion show and hide.
		ce.explosion = Off(Go("CannonBoom"));
		AppearExplosion ae = helpers.gameObject.Add<AppearExplosion>();
		HiddenExplosion he = helpers.gameObject.Add<HiddenExplosion>();
		ae.explosion = he.explosion = boom;
		AppearTarget at = helpers.gameObject.Add<AppearTarget>();
		HiddenTarget ht = helpers.gameObject.Add<HiddenTarget>();
		at.target = ht.target = target;
		Action_SetPosition camPos = cm.cam[1].gameObject.Add<Action_SetPosition>();
		Action_SetRotation camRot = cm.cam[1].gameObject.Add<Action_SetRotation>();
		// The rotation starts from the close camera's own angles, so SetRotationY at three seconds
		// works from them.
		camRot.rotation = cm.cam[1].transform.localEulerAngles;

		// The screen starts fully faded (1), clears to 0.5 and then to 0 by one second, and fades
		// back to 1 at six seconds, before the game scene loads at seven.
		Ev(cs, 0f, fade, "SetFadeValue", 1f);
		Ev(cs, 0.5f, fade, "SetFadeValue", 0.5f);
		Ev(cs, 0.5f, sub, "ShowSubtitle", "The bubbles are caught on the scaffold!", 3f);
		Ev(cs, 1f, fade, "SetFadeValue", 0f);
		Ev(cs, 1f, ab, "PopBB");
		Ev(cs, 2f, cm, "OnCamera", 1);
		Ev(cs, 2f, ac, "PopCannonAndBB");
		Ev(cs, 2f, at, "TargetNow");
		Ev(cs, 3f, mb, "MoveBB");
		// At three seconds the close camera, switched on at two, is moved next to the distant
		// cannon.
		Ev(cs, 3f, camPos, "SetPosition", new Vector3(-44, 61, -116));
		Ev(cs, 3f, camRot, "SetRotationY", -3f);
		Ev(cs, 4f, ce, "AnExplosiooon");
		Ev(cs, 4f, ae, "PopBoom");
		Ev(cs, 5f, he, "HideBoom");
		Ev(cs, 5f, ht, "TargetNoNow");
		Ev(cs, 5f, hb, "DepopBB");
		// HiddenCannon's method carries the same name as AppearCannon's; here it is the hiding
		// component that is called.
		Ev(cs, 5f, hc, "PopCannonAndBB");
		Ev(cs, 5f, cm, "OnCamera", 0);
		Ev(cs, 6f, fade, "SetFadeValue", 1f);
		Ev(cs, 6f, hero, "ClearDestination");
		CutsceneLoadScene load = Go("LoadGame").Add<CutsceneLoadScene>();
		load.scene = "SceneGame";
		Ev(cs, 7f, load, "letsLoadScene");
	}

	public static void SmallIsland()
	{
		Cutscene cs = Cinematic(out CinematicManager cm, out SceneLoader sl, out CutsceneCharacter hero);
		GameObject[] bb = new GameObject[7];
		// Seven bubbles stand on a row at z = 4, with x running from -6 to 6 in steps of 2.
		for (int i = 0; i < 7; i++)
			bb[i] = Bubble("BB" + i, null, new Vector3(-6 + 2 * i, 1, 4));
		Transform helpers = Go("Helpers").transform;
		// NoRigidNoBody gets all seven bubbles, while gravity only concerns bb[5] and bb[6].
		helpers.gameObject.Add<NoRigidNoBody>().BB = bb;
		ActiveGravity ag = helpers.gameObject.Add<ActiveGravity>();
		ag.BB = new[] { bb[5], bb[6] };
		ag.active = true;
		MoveBBtoCannon2 mb = helpers.gameObject.Add<MoveBBtoCannon2>();
		mb.BB = bb[0];
		AnimBBShake shake = helpers.gameObject.Add<AnimBBShake>();
		DestroyBBAfterShock db = helpers.gameObject.Add<DestroyBBAfterShock>();
		db.BB = bb[1];
		MoveSourcil ms = helpers.gameObject.Add<MoveSourcil>();
		ms.monster = Monster("Monster", null, new Vector3(4, 0.5f, 8));
		ActiveAnimator aa = helpers.gameObject.Add<ActiveAnimator>();
		aa.go = Go("Island", null, true, typeof(Animator));
		// A cage opened for the cutscene, and its cinematic double.
		Transform prefabs = Go("Prefabs", null, false).transform;
		// Cage finds or creates the BubbleBlast and Sparkles templates under prefabs, so the Find
		// for "Sparkles" below has something to return.
		GameObject cage = Cage(null, new Vector3(-4, 0.6f, 8), prefabs);
		CageExplosionForCinematic cc = cage.Add<CageExplosionForCinematic>();
		// BubbleBlastInCage is the child that Cage creates.
		cc.BB = cage.transform.Find("BubbleBlastInCage").gameObject;
		cc.sparkles = prefabs.Find("Sparkles").gameObject;
		GameObject crate = Solid("Crate", null, new Vector3(8, 0.5f, 0), Vector3.one, 1f);
		Event_AddVelocity av = crate.Add<Event_AddVelocity>();
		Event_SetVelocity sv = crate.Add<Event_SetVelocity>();
		Event_AddTorque at = crate.Add<Event_AddTorque>();
		Event_SetTorque st = crate.Add<Event_SetTorque>();

		Ev(cs, 0.5f, shake, "Shake", bb[2], 0.1f, 0.2f, 0.5f, 1f);
		// This is the NoRigidNoBody component added to Helpers above.
		Ev(cs, 1f, helpers.GetComponent<NoRigidNoBody>(), "NoRgdBd");
		Ev(cs, 1f, ag, "GravityOrNot");
		Ev(cs, 1.5f, av, "AddVelocity", new Vector3(0, 3, 0));
		Ev(cs, 1.5f, at, "AddTorque", new Vector3(0, 2, 0));
		Ev(cs, 2f, mb, "MoveBB");
		Ev(cs, 2f, ms, "SourcilMove");
		Ev(cs, 2f, cm, "OnCamera", 1);
		// The four crate events share a time: first the full velocity, then its Y, then the full
		// torque, then its Y, in the order listed.
		Ev(cs, 2.5f, sv, "SetVelocity", new Vector3(1, 2, 0));
		Ev(cs, 2.5f, sv, "SetVelocityY", 4f);
		Ev(cs, 2.5f, st, "SetTorque", new Vector3(0, 1, 0));
		Ev(cs, 2.5f, st, "SetTorqueY", 3f);
		// Both components on the cage are called with the same method name: CageExplosion, which
		// Cage adds, and the cinematic one added here.
		Ev(cs, 3f, cage.GetComponent<CageExplosion>(), "ExploseMeNowForCinematic");
		Ev(cs, 3f, cc, "ExploseMeNowForCinematic");
		Ev(cs, 4f, db, "DestroyBB");
		Ev(cs, 4f, aa, "DisableAnimation", false);
		Ev(cs, 5f, cm, "OnCamera", 0);
		// This scene ends through SceneLoader.LoadCutscene; Scaffold uses CutsceneLoadScene and
		// Train uses Event_LoadLevel.
		Ev(cs, 6f, sl, "LoadCutscene", "SceneGame");
	}

	public static void Train()
	{
		Cutscene cs = Cinematic(out CinematicManager cm, out SceneLoader sl, out CutsceneCharacter hero);
		Transform prefabs = Go("Prefabs", null, false).transform;
		Event_SpawnObject spawn = Go("Spawner", null, new Vector3(0, 3, 6)).Add<Event_SpawnObject>();
		// The smoke template lives under the inactive Prefabs. The spawner is set to spawn on
		// start and is also called at half a second.
		spawn.targetObject = Solid("Smoke", prefabs, Vector3.zero, Vector3.one);
		spawn.spawnOnStart = true;
		GameObject wagon = Solid("Wagon", null, new Vector3(6, 1, 6), new Vector3(4, 2, 2));
		// The passenger is a child of the wagon, which destroys itself at 2.5 seconds with the
		// argument true.
		Go("Passenger", wagon.transform, new Vector3(0, 1, 0));
		Event_DestroyObject destroy = wagon.Add<Event_DestroyObject>();
		GameObject lamp = Go("Lamp", null, new Vector3(-6, 3, 6), typeof(AudioSource));
		Event_SetObjectActiveState active = lamp.Add<Event_SetObjectActiveState>();
		Event_SetEnableState enable = lamp.Add<Event_SetEnableState>();
		// The enable-state events act on the lamp's AudioSource.
		enable.component = lamp.GetComponent<AudioSource>();
		Event_SetMaterialTexture poster = Solid("Poster", null, new Vector3(0, 4, 10), new Vector3(4, 3, 0.1f)).Add<Event_SetMaterialTexture>();
		Event_Subtitles sub = Go("Subtitles").Add<Event_Subtitles>();
		sub.dynamicScale = true;
		Event_LoadLevel load = Go("LevelLoader").Add<Event_LoadLevel>();
		GameObject door = Go("Door", null, new Vector3(4, 1, 0));

		// Walking through the station's zones plays a short cutscene: once, and continuously.
		Cutscene cs2 = Go("Cutscene02").Add<Cutscene>();
		Ev(cs2, 0f, sub, "ShowSubtitle", "All aboard!", 1.5f);
		// The same SetState method name is called with different arguments: (door, false) here,
		// then (false) and (lamp, true) in the main cutscene. Ev stores a GameObject as an Object
		// argument and a bool as a Bool argument.
		Ev(cs2, 1f, active, "SetState", door, false);
		// Only the hero entering this zone starts Cutscene02.
		TriggerCutscene tc = Solid("Zone", null, new Vector3(0, 1, 0), new Vector3(2, 3, 4), 0f, true).Add<TriggerCutscene>();
		tc.cutsceneName = "Cutscene02";
		tc.triggerObject = hero.gameObject;
		// The continuous zone names the same cutscene and sets no trigger object.
		Solid("ZoneContinuous", null, new Vector3(4, 1, 0), new Vector3(2, 3, 4), 0f, true).Add<TriggerCutsceneContinuous>().cutsceneName = "Cutscene02";

		Ev(cs, 0.5f, spawn, "Spawn");
		Ev(cs, 1f, active, "SetState", false);
		Ev(cs, 1.5f, active, "SetState", lamp, true);
		Ev(cs, 1.5f, enable, "SetState", false);
		// The Transform is stored as an Object argument whatever its static type.
		Ev(cs, 2f, enable, "SetState", (Component)lamp.transform, true);
		Ev(cs, 2f, poster, "SetTexture", Tex("poster"));
		Ev(cs, 2.5f, destroy, "DestroyObject", true);
		Ev(cs, 3f, cm, "OnCamera", 1);
		Ev(cs, 3f, sub, "ShowSubtitle", "The train leaves the station.", 2f);
		Ev(cs, 5f, cm, "OnCamera", 0);
		// The last event loads the game scene at eight seconds.
		Ev(cs, 8f, load, "LoadLevel", "SceneGame");
	}
}
