/*
 * Drives the menus scene with clicks to check the shop and headquarters panels. It reads
 * MenusManager's sprites, labels and button activity, and VarsManager's saved values. Tests that
 * need state call Vars before Load, so the menus open on coins, xp, shop steps or skins already
 * set; the others rely on the defaults. The in-app tests read the store's answer from the console
 * log and AndroidJNI.Calls. Skins and Pets are then checked directly on bare skeletons.
 */
using System.Linq;
using Spine;
using UnityEngine;
using Xunit;

// The shop (tabs, browse, buy with coins or real money, restore) and the headquarters (skins, pets,
// achievements, lost and found, ranks), with the Skins and Pets they dress the animations with.
public class ShopTests : SceneTest
{
	/********************************* shop *********************************/

	[Fact]
	public void BuyingAnUpgradeWithCoinsTakesTheGrowingPriceAndSavesTheStep()
	{
		VarsManager v = Vars();
		v.addCoins(500);
		v.addXp(1100);   // rank 4: the canon's first two steps
		Load("SceneMenus");
		Click("ButtonShop");
		// One right arrow from the opening pack reaches the canon's first step.
		Click("buttonShopRight");
		Assert.Equal("Blaster1", M.spriteItemShop.spriteName);
		Click(M.buttonPrixPiece);
		// Two buys cost 90, then 180: 500 − 270 leaves 230, and 270 is the next step's price.
		Click(M.buttonPrixPiece);
		Assert.Equal(500 - 90 - 180, v.getCoins());
		Assert.Equal(2, v.getObjetShopStep("upgrade_canon"));
		Assert.Equal("230", M.labelPiece.text);
		Assert.Equal("270", M.labelPrixPiece.text);
		// The sprite shows the next step to buy, so two steps owned show Blaster3.
		Assert.Equal("Blaster3", M.spriteItemShop.spriteName);
		NoErrors();
	}

	/// <summary>
	/// In the first row the coins suffice but rank is missing. In the second, xp is enough but 89
	/// coins are one short of the canon's first price of 90.
	/// </summary>
	[Theory]
	[InlineData(0, 1000, "Rank2", "Rank Cadet required")]   // canon step 0 needs rank 1
	[InlineData(100, 89, "coin02", "Not enough coins!")]
	public void ABuyIsRefusedForRankOrCoinsAndNothingIsTaken(int xp, int coins, string icon, string text)
	{
		VarsManager v = Vars();
		v.addCoins(coins);
		v.addXp(xp);
		Load("SceneMenus");
		Click("ButtonShop");
		Click("buttonShopRight");
		Click(M.buttonPrixPiece);
		// Neither coins nor the step change; the banner's icon and text carry the reason instead.
		Assert.Equal(coins, v.getCoins());
		Assert.Equal(0, v.getObjetShopStep("upgrade_canon"));
		Assert.True(Banner.gameObject.activeSelf);
		Assert.Equal(icon, Banner.icon.spriteName);
		Assert.Equal(text, Banner.label.text);
		NoErrors();
	}

	[Fact]
	public void TabsAndArrowsWrapAroundAndTheTabFollowsTheItem()
	{
		Load("SceneMenus");
		Click("ButtonShop");
		// Opens on the upgrades, at the pack sold for real money only.
		Assert.Equal("Present", M.spriteItemShop.spriteName);
		Assert.True(M.buttonPrixInApp.activeSelf);
		Assert.False(M.buttonPrixPiece.activeSelf);
		Assert.Equal("Buy", M.labelPrixInApp.text);
		// The worlds tab opens on the first world's card at 1000 coins. The left arrow from there
		// crosses back into the upgrades tab, which lights white, at its last item.
		Click("ButtonTabWorlds");
		Assert.Equal("PostalCard_Jungle", M.spriteItemShop.spriteName);
		Assert.Equal("1000", M.labelPrixPiece.text);
		Click("buttonShopLeft");
		Assert.Equal("Bonus_CoinsXp", M.spriteItemShop.spriteName);
		Assert.Equal(Color.white, M.spriteTabUpgrades.color);
		// The customs tab shows the skin animation dressed with the default face.
		Click("ButtonTabCustom");
		Assert.True(M.shopAnimSkin.renderer.enabled);
		Assert.Equal("Fireman_Face1", M.shopAnimSkin.skeleton.attachments["Fireman_Face"]);
		NoErrors();
	}

	[Fact]
	public void WithoutInAppTheArrowsStepOverItemsSoldOnlyForMoney()
	{
		// The platform is a static, so it is saved here and restored in finally for the other
		// tests.
		AppConfig.PlatformEnum platform = AppConfig.Platform;
		AppConfig.Platform = AppConfig.PlatformEnum.AndroidiDTGV;
		try {
			Load("SceneMenus");
			Click("ButtonShop");
			Assert.Equal("Blaster1", M.spriteItemShop.spriteName);   // not the pack before it
			Assert.False(M.buttonPrixInApp.activeSelf);
			// Left from the first item wraps round to the last one, the eighth pet in the customs
			// tab.
			Click("buttonShopLeft");
			Assert.Same(SpineData.Instance.dataPet8, M.shopAnimPet.skeletonDataAsset);
			Assert.Equal(Color.white, M.spriteTabCustoms.color);
			Click("buttonShopRight");
			Click("buttonShopRight");
			Click("buttonShopRight");
			Assert.Equal("Bonus_Life1", M.spriteItemShop.spriteName);
			Click("buttonShopRight");   // over the three doubles, round to the first world
			Assert.Equal("PostalCard_Jungle", M.spriteItemShop.spriteName);
			NoErrors();
		} finally {
			AppConfig.Platform = platform;
		}
	}

	[Fact]
	public void ABuyForMoneyReachesTheStoreComesBackUnpaidAndUnlocksNothing()
	{
		Load("SceneMenus");
		Click("ButtonShop");
		AndroidJNI.Calls.Clear();
		// The click runs inside Logged, because the refusal travels back through the receiver to
		// InAppManager during the click.
		string log = Logged(() => Click(M.buttonPrixInApp));
		Assert.Contains("Inapp.purchase", AndroidJNI.Calls);
		// The store's refusal comes back through the phone's event receiver to InAppManager.
		Assert.Contains("InApp/buyNOK/com.renrivan.game.fireman.all", log);
		// No item gained a step and the ads stay on.
		Assert.All(M.listItemShop, i => Assert.Equal(0, VarsManager.Instance.getObjetShopStep(i.id)));
		Assert.False(VarsManager.Instance.hideAllPub());
		NoErrors();
	}

	[Fact]
	public void RestorePurchasesInTheSettingsReachesTheStore()
	{
		Load("SceneMenus");
		Click("SmallButtonSettings");
		Click("ButtonRestorePurchase");
		Assert.Contains("Inapp.restorePurchases", AndroidJNI.Calls);
		NoErrors();
	}

	/********************************* headquarters *********************************/

	[Fact]
	public void SkinArrowsStepOverUnownedSkinsAndDressTheFireman()
	{
		VarsManager v = Vars();
		// Only head skins 2 and 5 are owned, so at skin 0 the left arrow is hidden.
		v.setObjetShopStep("custom_fireman_skin2", 1);
		v.setObjetShopStep("custom_fireman_skin5", 1);
		Load("SceneMenus");
		Click("ButtonQG");
		Assert.False(M.buttonQGSkinHeadLeft.activeSelf);
		// The right arrow skips unowned skin 1 and lands on 2. The head slots change while the
		// jacket stays at 0.
		Click("buttonQGSkinHeadRight");
		Assert.Equal(2, v.getSkinHead());
		Skeleton s = M.qgAnimSkin.skeleton;
		Assert.Equal("blank", s.attachments["Fireman_Helmet"]);
		Assert.Equal("Fireman_Face2", s.attachments["Fireman_Face"]);
		Assert.Equal("Fireman_Jacket0", s.attachments["Fireman_Jacket"]);
		Assert.True(M.buttonQGSkinHeadRight.activeSelf);   // skin 5 is owned too
		Click("buttonQGSkinHeadRight");
		Assert.Equal(5, v.getSkinHead());
		Assert.False(M.buttonQGSkinHeadRight.activeSelf);
		// The jacket skin also writes the Fireman_Face slot, replacing the face the head skin had
		// set.
		Click("buttonQGSkinJacketRight");
		Assert.Equal(2, v.getSkinJacket());
		Assert.Equal("Fireman_Jacket2", s.attachments["Fireman_Jacket"]);
		Assert.Equal("PereNoel_Face", s.attachments["Fireman_Face"]);
		Click("buttonQGSkinJacketLeft");   // over nothing owned: back to the fireman's own
		Assert.Equal(0, v.getSkinJacket());
		Assert.False(M.buttonQGSkinJacketLeft.activeSelf);
		NoErrors();
	}

	[Fact]
	public void PetsOfferBuyOrChooseAndTheChoiceIsSaved()
	{
		VarsManager v = Vars();
		// Only pet 2 is owned, so pet 1 offers Buy it and not Choose.
		v.setObjetShopStep("custom_pet2", 1);
		Load("SceneMenus");
		Click("ButtonQG");
		Click("buttonQGPets");   // no pet worn: opens on the first
		Assert.Same(SpineData.Instance.dataPet1, M.qgAnimPet.skeletonDataAsset);
		Assert.True(M.boutonQGPetBuyIt.activeSelf);
		Assert.False(M.buttonQGPetChoose.activeSelf);
		Click("buttonQGPetRight");
		Assert.Same(SpineData.Instance.dataPet2, M.qgAnimPet.skeletonDataAsset);
		Assert.False(M.boutonQGPetBuyIt.activeSelf);
		Click("buttonQGPetChoose");
		Assert.Equal(2, v.getPetSkin());
		Assert.True(M.spriteQGPetCheck.gameObject.activeSelf);
		Assert.False(M.buttonQGPetChoose.activeSelf);
		Click("buttonQGPetLeft");
		// Two lefts from pet 2 reach slot 0, where the pet animation is hidden.
		Click("buttonQGPetLeft");   // the "no pet" slot: nothing to buy, may be chosen
		Assert.True(M.spriteNoPets.gameObject.activeSelf);
		Assert.False(M.qgAnimPet.renderer.enabled);
		Assert.False(M.boutonQGPetBuyIt.activeSelf);
		Click("buttonQGPetChoose");
		Assert.Equal(0, v.getPetSkin());
		NoErrors();
	}

	[Fact]
	public void BuyItOnAnUnownedPetOpensTheShopAtThatPet()
	{
		Load("SceneMenus");
		Click("ButtonQG");
		Click("buttonQGPets");
		Click("buttonQGPetRight");
		Click("buttonQGPetRight");
		// Two rights from pet 1 reach unowned pet 3. Buy it switches to the shop's customs tab at
		// that pet, priced 250, and leaves selectItemShop at −1.
		Click("boutonQGPetBuyIt");
		Assert.Same(M.panelShop, M.currentPanel);
		Assert.Same(SpineData.Instance.dataPet3, M.shopAnimPet.skeletonDataAsset);
		Assert.Equal(Color.white, M.spriteTabCustoms.color);
		Assert.Equal("250", M.labelPrixPiece.text);
		Assert.Equal(-1, VarsManager.Instance.selectItemShop);
		NoErrors();
	}

	[Fact]
	public void AchievementsShowTheirProgressAndRefreshOnTheNextVisit()
	{
		VarsManager v = Vars();
		// Only achievement 1 is complete; achievement 2 starts at zero.
		v.setAchievement(1, 1, false);
		Load("SceneMenus");
		Click("ButtonQG");
		Click("buttonQGAchievements");
		Transform grid = M.uiGridAchiev.transform;
		ItemAchiev[] items = Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).GetComponent<ItemAchiev>()).ToArray();
		Assert.Equal(3, items.Length);
		ItemAchiev done = items.Single(i => i.id == 1), later = items.Single(i => i.id == 2);
		Assert.Equal("Messenger", done.labelTitre.text);
		Assert.Equal("100%", done.labelPourcentage.text);
		Assert.Equal("0%", later.labelPourcentage.text);
		// An unstarted achievement hides its percentage with alpha 0 and shows the grey icon.
		Assert.Equal(0f, later.labelPourcentage.alpha);
		Assert.Equal("AchievementGris", later.spriteIcone.spriteName);
		Click("ButtonBackQG");
		// The two More Games clicks bring achievement 2 to 100%. The same ItemAchiev objects are
		// updated on the next visit, not rebuilt, so later is still valid.
		Click("ButtonMoreGames");
		Click("ButtonMoreGames");
		Click("ButtonQG");
		Click("buttonQGAchievements");
		Assert.Equal("100%", later.labelPourcentage.text);
		Assert.Equal("Achievement3", later.spriteIcone.spriteName);
		NoErrors();
	}

	[Fact]
	public void LostAndFoundLightsOnlyTheObjectsFoundInEachWorld()
	{
		VarsManager v = Vars();
		// Only object 1 of world 2 is found, so world 2's object 0 and world 1's object 1 stay
		// black.
		v.setObjetCache(2, 1);
		Load("SceneMenus");
		Click("ButtonQG");
		Click("buttonQGLostAndFound");
		UISprite found = Obj("ObjetCache2_1").GetComponent<UISprite>();
		Assert.Equal("objetCache_2_1", found.spriteName);
		Assert.Equal(Color.white, found.color);
		Assert.Equal(Color.black, Obj("ObjetCache2_0").GetComponent<UISprite>().color);
		Assert.Equal(Color.black, Obj("ObjetCache1_1").GetComponent<UISprite>().color);
		Assert.False(M.buttonWorldQGUp.activeSelf);
		// The up arrow is hidden on the first world; two steps down reach the last one, where down
		// is hidden.
		Click("buttonWorldQGDown");
		Assert.True(M.buttonWorldQGUp.activeSelf);
		Assert.True(M.buttonWorldQGDown.activeSelf);
		Click("buttonWorldQGDown");
		Assert.False(M.buttonWorldQGDown.activeSelf);
		NoErrors();
	}

	/// <summary>
	/// Xp counts from the rank's start: 450 − 300 (100 + 200) is 150 of the next 300. The fill is
	/// not the plain ratio: 0/100 shows 0.1, and the full last rank shows 0.9.
	/// </summary>
	[Theory]
	[InlineData(0, null, "Recruit", "0/100", 0.1f)]
	[InlineData(450, "Rank2", "Firefighter", "150/300", 0.5f)]
	[InlineData(20000, "Rank9", "Chief", "2200/2200", 0.9f)]   // the last rank's bar stops full
	public void RanksShowTheTitleAndTheXpEarnedInsideTheRank(int xp, string icon, string title, string label, float fill)
	{
		Vars().addXp(xp);
		Load("SceneMenus");
		Click("ButtonQG");
		Click("buttonQGRangs");
		ItemRang r = Obj("ItemRang").GetComponent<ItemRang>();
		// The first rank has no icon, so the sprite is inactive there.
		Assert.Equal(icon != null, r.spriteIcone.gameObject.activeSelf);
		if (icon != null) Assert.Equal(icon, r.spriteIcone.spriteName);
		Assert.Equal(title, r.labelRang.text);
		Assert.Equal(label, r.labelXp.text);
		Assert.Equal(fill, r.spriteBarre.fillAmount, 4);
		NoErrors();
	}

	/********************************* Skins and Pets *********************************/

	[Fact]
	public void EverySkinDressesThreeHeadSlotsAndTenBodySlots()
	{
		// Each skin's head sets exactly three slots, and its body adds ten more for 13. The
		// jetpack slot is left to SetJetPack.
		foreach (Skins.Skin skin in Skins.All) {
			Skeleton s = new Skeleton();
			skin.SetHead(s);
			Assert.Equal(new[] { "Fireman_Eyes", "Fireman_Face", "Fireman_Helmet" }, s.attachments.Keys.OrderBy(k => k));
			skin.SetBody(s);
			Assert.Equal(13, s.attachments.Count);
			Assert.DoesNotContain("Fireman_Jetpack", s.attachments.Keys);
		}
		Skeleton yeti = new Skeleton();
		// Skin 4's body puts Yeti_Body on the jacket slot and blanks the ankle.
		Skins.All[4].SetBody(yeti);
		Skins.All[4].SetJetPack(yeti, 2);
		Assert.Equal("Yeti_Body", yeti.attachments["Fireman_Jacket"]);
		Assert.Equal("blank", yeti.attachments["Fireman_Left_Ankle"]);
		Assert.Equal("Yeti_Right_Foot", yeti.attachments["Fireman_Right_Foot"]);
		Assert.Equal("Fireman_Jetpack2", yeti.attachments["Fireman_Jetpack"]);
	}

	[Fact]
	public void PetsSetupGivesThatPetsDataAndAFreshSkeletonOnlyForPetsOneToEight()
	{
		SkeletonAnimation anim = null;
		Host.Build(() => {
			Scenes.Fill(Scenes.Make<SpineData>("SpineData", null));
			anim = Scenes.Make<SkeletonAnimation>("Pet", null);
		});
		// Indices 0 to 7 map to pets 1 to 8, so 7 gives dataPet8.
		Pets.Setup(anim, 7);
		Assert.Same(SpineData.Instance.dataPet8, anim.skeletonDataAsset);
		Skeleton s = anim.skeleton;
		s.SetAttachment("Pet_Head", "x");
		// Index 8, index −1 and a null animation each change nothing: the same skeleton keeps its
		// Pet_Head attachment.
		Pets.Setup(anim, 8);
		Pets.Setup(anim, -1);
		Pets.Setup(null, 0);
		Assert.Same(SpineData.Instance.dataPet8, anim.skeletonDataAsset);
		Assert.Same(s, anim.skeleton);
		// A valid index that changes the pet installs a fresh skeleton with no attachments.
		Pets.Setup(anim, 0);
		Assert.Same(SpineData.Instance.dataPet1, anim.skeletonDataAsset);
		Assert.NotSame(s, anim.skeleton);
		Assert.Empty(anim.skeleton.attachments);
	}
}
