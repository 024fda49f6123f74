using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	static MenusManager M { get { return MenusManager.Instance; } }

	[Fact]
	public void Smoke()
	{
		Load("SceneMenus");
		NoErrors();
		Assert.Same(M.panelHome, M.currentPanel);
		Click("ButtonPlay", 1f);
		System.Console.WriteLine(Host.LoadedScene + " " + M);
	}
}
