using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
	[Fact]
	public void Probe()
	{
		Host.LoadScene("ScenePlay3");
		Host.Step(1f / 30);
		Run(1);
		Transform p = GameManager.Instance.panelGame.transform;
		for (int i = 0; i < p.childCount; i++) { GameObject g = p.GetChild(i).gameObject;
			Console.WriteLine(g.name + " " + g.transform.localPosition + " " + string.Join(",", g.components.Select(c => c.GetType().Name))); }
		foreach (var e in Host.Exceptions) Console.WriteLine(e);
		Console.WriteLine(GameManager.Instance.Status + " " + Host.LoadedScene);
		NoErrors();
	}
}
