using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LevelMapTests
{
	readonly ITestOutputHelper o;
	public LevelMapTests(ITestOutputHelper o) { this.o = o; }

	[Theory]
	[InlineData(1, "cube1")]
	[InlineData(1, "cube0")]
	[InlineData(1, "cube2")]
	[InlineData(1, "Tree")]
	[InlineData(1, "Water")]
	[InlineData(1, "Sand")]
	[InlineData(1, "Barrel")]
	[InlineData(22, "cube22")]
	[InlineData(1, "cube4")]
	[InlineData(1, "cube19")]
	[InlineData(1, "cube16")]
	public void Explore(int stars, string what)
	{
		TestGame.Start();
		for (int i = 0; i < stars; i++) PlayerPrefs.SetInt("starPerLevel" + i, 3);
		TestGame.Do("click Play");
		TestGame.Do("wait 1");
		var lm = LevelSelectorManager.Instance;
		var cam = Camera.main;
		Vector3 p;
		if (what.StartsWith("cube")) { int n = int.Parse(what.Substring(4)); p = Object.FindObjectsOfType<LevelSelectorCube>().First(c => c.level == n).transform.position; }
		else p = lm.map[lm.StartLv / 20 + 1].transform.GetChild(0).Find(what).position;
		Vector3 s = cam.WorldToScreenPoint(p);
		o.WriteLine("tap " + what + " " + s);
		TestGame.Log.Clear();
		TestGame.Do($"tap {s.x} {s.y}");
		for (int k = 0; k < 8; k++) { o.WriteLine($"t={Time.time:F2} scene={TestGame.Scene} page={TestGame.Page} objs=" + string.Join(",", Object.FindObjectsOfType<GameObject>().Select(g => g.name).Where(n => n.Contains("Clone")).Distinct())); Program.Run(0.3f); }
		foreach (var l in TestGame.Log) o.WriteLine("log " + l);
	}
}
