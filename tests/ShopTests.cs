using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ShopTests : SceneTest
{
	ITestOutputHelper o;
	public ShopTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Explore()
	{
		PlayerPrefs.SetInt("coins", 500);
		PlayerPrefs.SetInt("xp", 100);
		Load("SceneMenus");
		Click("ButtonShop", 1f);
		MenusManager m = MenusManager.Instance;
		o.WriteLine("shop active " + m.panelShop.activeSelf + " cur " + m.currentPanel.name);
		o.WriteLine("label " + m.labelPrixPiece.text + " coinbtn " + m.buttonPrixPiece.activeSelf + " inapp " + m.buttonPrixInApp.activeSelf + " sprite " + m.spriteItemShop.spriteName);
		Click("buttonShopRight");
		o.WriteLine("label " + m.labelPrixPiece.text + " coinbtn " + m.buttonPrixPiece.activeSelf + " sprite " + m.spriteItemShop.spriteName);
		Click("buttonPrixPiece");
		o.WriteLine("coins " + VarsManager.Instance.getCoins() + " step " + VarsManager.Instance.getObjetShopStep("upgrade_canon") + " label " + m.labelPrixPiece.text);
		foreach (var e in Host.Exceptions) o.WriteLine(e.ToString());
	}
}
