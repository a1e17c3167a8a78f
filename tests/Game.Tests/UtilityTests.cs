/*
 * Exercises small helpers and behaviours: colour conversion, number padding, time text, shuffles,
 * a sprite-number mesh, panel show and hide timing, ice and glass layer animations, and physics
 * pushes. Body builds a gravity-free box at y 100, away from the scene, and z keeps two such
 * bodies apart. Child places a new object under a freshly made parent named as given. Round keeps
 * three decimals so float results compare exactly. Most tests call TestGame.Start first, then run
 * the engine for a set time and read the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class UtilityTests
{
	/// <summary>
	/// Receives a panel's broadcasts by method name and records "+" for Shown and "-" for Hidden,
	/// in order.
	/// </summary>
	class Ear : MonoBehaviour { public string heard = ""; void Shown() { heard += "+"; } void Hidden() { heard += "-"; } }

	// A weightless box body, away from the scene.
	static Rigidbody Body(string name, float z, params Type[] comps)
	{
		// The caller's components are added first, then a BoxCollider and a Rigidbody.
		Rigidbody rb = new GameObject(name, comps.Append(typeof(BoxCollider)).Append(typeof(Rigidbody)).ToArray()).GetComponent<Rigidbody>();
		rb.transform.position = new Vector3(0, 100, z);
		rb.useGravity = false;
		return rb;
	}

	static float Round(float x) => (float)Math.Round(x, 3);

	static GameObject Child(string name, string parent)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps the default local transform, so the child sits at its parent's
		// origin.
		go.transform.SetParent(new GameObject(parent).transform, false);
		return go;
	}

	[Theory]
	[InlineData(1f, 0f, 0f, 0, 1f, 0.5f)]
	[InlineData(0f, 1f, 0f, 120, 1f, 0.5f)]
	[InlineData(1f, 0f, 1f, 300, 1f, 0.5f)]
	[InlineData(0.2f, 0.4f, 0.6f, 210, 0.5f, 0.4f)]
	[InlineData(0.5f, 0.5f, 0.5f, 0, 0f, 0.5f)]
	public void HslRoundTrip(float r, float g, float b, int h, float s, float l)
	{
		// Worked case (0.2, 0.4, 0.6): max 0.6 and min 0.2 give l = 0.4, s = 0.4 / 0.8 = 0.5, and
		// blue is largest, so h = 60 × (−0.2 / 0.4 + 4) = 210. A grey colour gives s = 0 and h =
		// 0, and the 0.5 alpha survives the round trip.
		ColorHsl c = new ColorHsl(new Color(r, g, b, 0.5f));
		Assert.Equal((h, s, l), (c.h, Round(c.s), Round(c.l)));
		Color back = c.getRGBColor();
		Assert.Equal(new[] { r, g, b, 0.5f }, new[] { back.r, back.g, back.b, back.a }.Select(Round));
	}

	[Fact]
	public void Padding() => Assert.Equal(new[] { "07", "123", "042", "0005", "12345" },
		new[] { Common.int2String00(7), Common.int2String00(123), Common.int2String000(42), Common.int2String0000(5), Common.int2String0000(12345) });

	// Hundredths only when asked.
	[Fact]
	public void TimeFormat() => Assert.Equal(new[] { "01:15", "01:15.50" }, new[] { Common.FormatSeconds(75.5f, false), Common.FormatSeconds(75.5f, true) });

	[Fact]
	public void ShufflesKeepEveryElement()
	{
		int[] a = Enumerable.Range(0, 50).ToArray();
		// shuffleClone leaves its source in order, while shuffleMe reorders the array or list in
		// place; every result keeps all 50 values.
		int[] copy = a.shuffleClone();
		Assert.Equal(Enumerable.Range(0, 50), a);
		a.shuffleMe();
		List<int> list = Enumerable.Range(0, 50).ToList();
		list.shuffleMe();
		foreach (IEnumerable<int> x in new IEnumerable<int>[] { copy, a, list })
		{
			Assert.NotEqual(Enumerable.Range(0, 50), x); // 1 chance in 50! of the same order
			Assert.Equal(Enumerable.Range(0, 50), x.OrderBy(i => i));
		}
	}

	// "16" at size 10: two quads 8 apart from x = -10, atlas cells of 1 and 6.
	[Fact]
	public void SpriteTextQuads()
	{
		TestGame.Start();
		LSSpriteText t = new GameObject("Number").AddComponent<LSSpriteText>();
		t.size = 10f;
		t.initText(16);
		Mesh m = t.GetComponent<MeshFilter>().mesh;
		// The quad for '1' spans x −10 to 0 and the quad for '6' spans −2 to 8. Each quad's two
		// triangles use its own four vertices, offset by 4 for the second, and each samples its
		// own atlas cell.
		Assert.Equal(new[] { -10f, 0f, 0f, -10f, -2f, 8f, 8f, -2f }, m.vertices.Select(v => v.x));
		Assert.Equal(new[] { 3, 1, 0, 3, 2, 1, 7, 5, 4, 7, 6, 5 }, m.triangles);
		Assert.Equal(new[] { 0.25f, 0.75f, 0.5f, 1f, 0.5f, 0.5f, 0.75f, 0.75f }, new[] { 0, 2, 4, 6 }.SelectMany(i => new[] { m.uv[i].x, m.uv[i].y }));
		// A single digit leaves one quad of four vertices.
		t.initText(0);
		Assert.Equal(4, t.GetComponent<MeshFilter>().mesh.vertexCount);
	}

	// A closed panel stays up for its move-out (1 s, or 0.01 s), in real time while paused.
	[Theory]
	[InlineData(false, 1f)]
	[InlineData(false, 0f)]
	[InlineData(true, 0f)]
	public void PanelDeactivatesAfterMoveOut(bool immediate, float timeScale)
	{
		TestGame.Start();
		CPanelNix p = new GameObject("Panel", typeof(GEAnim)).AddComponent<CPanelNix>();
		p.immediateDeactivation = immediate;
		Time.timeScale = timeScale;
		// Without immediate deactivation the panel is still up at 0.9 s and gone by 1.1 s, even at
		// time scale 0, so the delay runs in real time; with it, the panel is gone within 0.9 s.
		p.SetActive(false);
		Program.Run(0.9f);
		Assert.Equal(!immediate, p.gameObject.activeSelf);
		Program.Run(0.2f);
		Assert.False(p.gameObject.activeSelf);
	}

	[Fact]
	public void PanelBroadcastsOnEnableAndDisable()
	{
		TestGame.Start();
		Ear ear = new GameObject("Ear").AddComponent<Ear>();
		CPanelNix p = new GameObject("Panel", typeof(GEAnim)).AddComponent<CPanelNix>();
		// Starting inactive makes SetActive(true) a real show; the 1.1 s run lets the move-out
		// finish so Hidden arrives after Shown.
		p.gameObject.SetActive(false);
		p.BroadcastTarget = ear.gameObject;
		p.BroadcastOnEnable = "Shown";
		p.BroadcastOnDisable = "Hidden";
		p.SetActive(true);
		p.SetActive(false);
		Program.Run(1.1f);
		Assert.Equal("+-", ear.heard);
	}

	// Grows flat (x and y under "Soltrou") or to its given size, then drops its component.
	[Theory]
	[InlineData("Roof", 0f, 0f, 0f, 1.04f, 1.04f, 1.04f)]
	[InlineData("Soltrou", 0f, 0f, 0f, 1.04f, 1.04f, 1.04f)]
	[InlineData("Wall", 2f, 0.5f, 1f, 2f, 0.5f, 1f)]
	public void IceLayerGrowsThenStops(string parent, float sx, float sy, float sz, float ex, float ey, float ez)
	{
		TestGame.Start();
		GameObject go = Child("IceLayer", parent);
		BBIceLayer ice = go.AddComponent<BBIceLayer>();
		ice.specificSize = new Vector3(sx, sy, sz);
		// After 4 s the component has removed itself, and each axis ends within 0.021 above its
		// target, 1.04 when the given size is zero. Only under Roof is the layer moved to z 0.005.
		Program.Run(4f);
		Assert.True(ice == null);
		Vector3 s = go.transform.localScale;
		foreach ((float got, float want) in new[] { (s.x, ex), (s.y, ey), (s.z, ez) })
			Assert.InRange(got, want, want + 0.021f);
		Assert.Equal(parent == "Roof" ? 0.005f : 0f, go.transform.localPosition.z);
	}

	[Fact]
	public void GlassLayerShrinksAway()
	{
		TestGame.Start();
		GameObject go = Child("GlassLayer", "Glass");
		go.AddComponent<BBGlassLayer>();
		Program.Run(3f);
		// At 3 s the layer is between 0.05 and 0.15 high; half a second later the object is
		// destroyed.
		Assert.InRange(go.transform.localScale.y, 0.05f, 0.15f);
		Program.Run(0.5f);
		Assert.True(go == null); // after 100 frames
	}

	// Level 8's meteor lands: blast above it, only bodies listed by name or tag pushed.
	[Theory]
	[InlineData("Crate", "BBObj", true)]
	[InlineData("BubbleBlastInCage", "Untagged", true)]
	[InlineData("Crate", "Untagged", false)]
	public void MeteorPushesListedBodies(string name, string tag, bool pushed)
	{
		TestGame.Start();
		// lvToLoad counts from 0, so 7 loads level 8, and Skip passes its intro.
		LevelsManagerPrefab.Instance.lvToLoad = 7;
		SceneManager.LoadScene("SceneGame");
		Program.Run(0.1f);
		TestGame.Do("click Skip");
		GameObject near = Scenes.Solid(name, null, new Vector3(-2, 0.5f, 6), Vector3.one, 1f);
		near.tag = tag;
		near.SetActive(true);
		GameObject meteor = GameObject.Find("Meteor");
		Program.Run(3f);
		Assert.True(meteor == null);
		Assert.InRange(GameObject.Find("MeteorBlast(Clone)").transform.position.y, 1f, 1.6f);
		// A body counts as pushed when it moves in +x faster than 1 after the meteor lands.
		Assert.Equal(pushed, near.GetComponent<Rigidbody>().velocity.x > 1f); // away from the impact
	}

	// Lift below the float height, none above it, nor with a float height of zero.
	[Theory]
	[InlineData(-0.5f, 1f, true)]
	[InlineData(1.5f, 1f, false)]
	[InlineData(-0.5f, 0f, false)]
	public void FloaterLiftsBelowFloatHeight(float y, float floatHeight, bool lifted)
	{
		TestGame.Start();
		Rigidbody rb = Body("Raft", 0f, typeof(Floater));
		// The raft is lifted only when it sits below a float height greater than zero.
		rb.transform.position = new Vector3(0, y, 0);
		rb.GetComponent<Floater>().floatHeight = floatHeight;
		Program.Run(0.1f);
		Assert.Equal(lifted, rb.velocity.y > 0f);
	}

	// A box is thrown only by a shot's body; a bumper is pushed along -Z by any touch.
	[Theory]
	[InlineData(typeof(CollideMonster), "BBBody", 1, 1)]
	[InlineData(typeof(CollideMonster), "Stone", 0, 0)]
	[InlineData(typeof(BBAddForce), "Stone", 0, -1)]
	public void TouchedObjectPushed(Type effect, string shot, int up, int forward)
	{
		TestGame.Start();
		// The second body starts 3 units behind the box and is launched toward it at 20 along +z.
		// The signs of the box's vertical and z velocities tell whether it was thrown up or pushed
		// back.
		Rigidbody box = Body("Box", 0f, effect), b = Body(shot, -3f);
		b.velocity = new Vector3(0, 0, 20);
		Program.Run(0.3f);
		Vector3 v = box.velocity;
		Assert.Equal((up, forward), (Math.Sign(v.y), Math.Sign(v.z)));
	}
}
