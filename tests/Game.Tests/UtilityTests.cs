using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

public class UtilityTests
{
	readonly ITestOutputHelper o;
	public UtilityTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void ProbeMap()
	{
		TestGame.Start();
		for (int i = 0; i < 2; i++) BBPlayerPref.Instance.starPerLevel[i] = 3;
		TestGame.Do("click Play");
		Program.Run(4f);
		o.WriteLine($"t={Time.time:F2} scene={TestGame.Scene} page={TestGame.Page}");
		LevelSelectorCube cube = Object.FindObjectsOfType<LevelSelectorCube>().FirstOrDefault(c => c.level == 2);
		Vector3 sp = Camera.main.WorldToScreenPoint(cube.transform.position);
		var mf = cube.nbLvImage.GetComponent<MeshFilter>();
		o.WriteLine($"cube {cube.name} {cube.level} lock={cube.isLock} sp={sp} digits={mf?.mesh?.vertexCount}");
		TestGame.Do($"tap {sp.x} {sp.y}");
		for (int k = 0; k < 8; k++)
		{
			o.WriteLine($"t={Time.time:F2} scene={TestGame.Scene} page={TestGame.Page} lv={LevelsManagerPrefab.Instance.lvToLoad}");
			Program.Run(0.5f);
		}
		foreach (string l in TestGame.Log) o.WriteLine("log: " + l);
	}
}
