/*
 * Drives the in-game store through a scripted game host: each test starts a game, runs frames and
 * taps named UI colliders, then checks UIController fields, text meshes and saved PlayerPrefs.
 * StoreWith gives every purchase test the same start: it lets startup finish, sets the coin total
 * directly, then opens the store. Persistence tests quit to write prefs, then start again with the
 * same prefs string and check what was loaded. Most tests end by asserting the host recorded no
 * exceptions.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class StoreTests
{
	/// <summary>A fresh start with the given coins (no input earns them that fast), store open.</summary>
	static UIController StoreWith(int coins, string prefs = null)
	{
		Game.Start(prefs);
		Game.Run("frames 100");
		var ui = Game.Get<UIController>();
		// Coins are set after the 100 startup frames and before the store opens, so the store's
		// coin label shows this value.
		ui.totalCoins = coins;
		Game.Run("tap UI StoreOn", "frames 5");
		return ui;
	}

	/// <summary>
	/// Returns the TextMeshPro on the first host object whose name matches exactly, so a theory can
	/// pick a price label by its object name.
	/// </summary>
	static TextMeshPro Text(string name) => Host.Objects.First(g => g.name == name).GetComponent<TextMeshPro>();

	[Fact]
	public void UpgradeCostsCoinsAndShowsTheNextLevel()
	{
		// Worked costs: 1300 - 250 = 1050, after which the next level costs 1000. Then 1050 - 1000
		// = 50, and the third level at 2500 cannot be paid.
		var ui = StoreWith(1300);
		Assert.Equal("1300", ui.totalCoinsInStore.text);
		Assert.Equal("250", ui.idolUpgradeCost.text);

		Game.Run("tap UI UpgradeIdol");
		Assert.Equal("1050", ui.totalCoinsInStore.text);
		Assert.Equal("1000", ui.idolUpgradeCost.text);
		Assert.Equal("Increase idol value (now 100 coins)", ui.idolUpgradeText.text);
		Assert.Equal(new[] { 29, 0, 0, 0, 0 }, ui.IdolUpgradeBar.Select(s => s.spriteId));

		Game.Run("tap UI UpgradeIdol");
		Assert.Equal("50", ui.totalCoinsInStore.text);
		Assert.Equal("2500", ui.idolUpgradeCost.text);

		Game.Run("tap UI UpgradeIdol");
		// The unaffordable third tap only turns the price red, and the total stays at 50.
		Assert.Equal(Color.red, ui.idolUpgradeCost.color);
		Assert.Equal(50, ui.totalCoins);
		Game.Run("quit");
		// Two levels are saved because the failed third tap added none.
		Assert.Equal(2, PlayerPrefs.GetInt("IdolUpgrade"));
		Assert.Equal(50, PlayerPrefs.GetInt("TotalCoins"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BoughtHeadstartAndResurrectionStayOwnedAcrossARestart()
	{
		string prefs = Game.NewPrefs();
		var ui = StoreWith(6600, prefs);
		// 6600 - 5000 for the headstart - 1500 for resurrection leaves 100.
		Game.Run("tap UI BuyHeadstart", "tap UI BuyRessurection");
		Assert.Equal("100", ui.totalCoinsInStore.text);
		Assert.True(RunningScript.HEADSTART_AVAILABLE && RunningScript.IMMORTALITY_ACTIVE);
		Game.Run("quit");

		// Restarting with the same prefs checks that loading alone restores both flags, hides
		// their prices and disables their buy colliders.
		Game.Start(prefs);
		ui = Game.Get<UIController>();
		Assert.True(RunningScript.HEADSTART_AVAILABLE && RunningScript.IMMORTALITY_ACTIVE);
		Assert.True(ui.headstartBoughtIcon.activeSelf && ui.ressurecionBoughtIcon.activeSelf && ui.ressurectionIconInGame.activeSelf);
		Assert.False(ui.headStartCost.gameObject.activeSelf || ui.resurrectionCost.gameObject.activeSelf);
		Assert.False(ui.headstartButton.GetComponent<BoxCollider>().enabled || ui.ressurectionButton.GetComponent<BoxCollider>().enabled);
		Assert.Equal(100, ui.totalCoins);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SkinsAreBrowsedWithTheirPriceAndBoughtOnesAreWorn()
	{
		var ui = StoreWith(7500);
		Game.Run("tap UI SkinsMenu", "frames 80", "tap UI NextSkin");
		Assert.True(ui.skinsBar.activeSelf);
		// The first skin after the default costs 7500, the second entry of the saved SkinsCost
		// list "0 7500 15000 25000 50000".
		Assert.Equal("7500", ui.skinCost.text);
		Assert.Equal("Ability: all coins golden", ui.skinBonus.text);

		var output = Game.Run("tap UI BuySkin");
		Assert.Contains("sound changeOutfitSound", output);
		Assert.Equal("0", ui.totalCoinsInStore.text);
		Assert.False(ui.skinsBar.activeSelf);

		// A skin only browsed is taken off again when the store closes.
		Game.Run("tap UI NextSkin");
		Assert.Equal("15000", ui.skinCost.text);
		Game.Run("tap UI StoreOff");
		// The bought skin's texture is still worn after a later, unbought skin was browsed.
		Assert.Equal("andySkin1", ui.andyMaterial.mainTexture.name);
		// The worn skin decides which bonus icon shows: this one shows the coin-upgrade icon,
		// while the second skin shows the magnet icon.
		Assert.True(ui.coinUpgradeInUI.activeSelf);
		Assert.False(ui.idolInUI.activeSelf || ui.magnetInUI.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AccessoriesAreBrowsedWithTheirBonusAndBoughtOnesAreWorn()
	{
		var ui = StoreWith(5000);
		Game.Run("tap UI SkinsMenu", "frames 80", "tap UI NextAsset");
		Assert.True(ui.assetsBar.activeSelf);
		Assert.Equal("5000", ui.assetCost.text);
		Assert.Equal("+10% score", ui.assetBonus.text);
		// Asset list entry 1 is shown by andyAssets[0]: the cost list has seven entries with a
		// free entry 0, and there are six asset objects.
		Assert.True(ui.andyAssets[0].activeSelf);

		Game.Run("tap UI BuyAsset");
		Assert.Equal("0", ui.totalCoinsInStore.text);
		Assert.False(ui.assetsBar.activeSelf);
		Assert.Equal(1, ui.CurrentAndyAsset);

		Game.Run("tap UI NextAsset");
		Assert.True(ui.andyAssets[1].activeSelf);
		Game.Run("tap UI StoreOff");
		// Only the bought accessory stays visible after closing. The browsed one is hidden, and
		// the bonus text returns to the bought one's.
		Assert.Equal(new[] { true, false, false, false, false, false }, ui.andyAssets.Select(a => a.activeSelf));
		Assert.Equal("+10% score", ui.assetBonus.text);
		Assert.Equal(1, ui.CurrentAndyAsset);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void WeatherIsBoughtOnceThenSelectedFreely()
	{
		var ui = StoreWith(10000);
		Game.Run("tap UI WeatherMenu", "frames 80", "tap UI SelectNightWeather");
		// Night weather costs all 10000 coins. Buying it also selects it and hides its price.
		Assert.Equal("0", ui.totalCoinsInStore.text);
		Assert.True(ui.nightWeaterActivated.activeSelf);
		Assert.False(ui.normalWeaterActivated.activeSelf || ui.nightCost.activeSelf);
		Assert.Equal("Select", ui.nightWeatherText.text);
		// Night lowers both the light and the ambient intensity to 0.4, and normal weather raises
		// the light to 0.95.
		Assert.Equal(0.4f, ui.directionalLight.intensity);
		Assert.Equal(0.4f, RenderSettings.ambientIntensity);

		Game.Run("tap UI SelectNormalWeather");
		Assert.True(ui.normalWeaterActivated.activeSelf);
		Assert.Equal(0.95f, ui.directionalLight.intensity);

		Game.Run("tap UI SelectNightWeather");
		Assert.True(ui.nightWeaterActivated.activeSelf);
		// Selecting night again is free, and rainy weather stays unbought with its price shown.
		Assert.Equal(0, ui.totalCoins);
		Assert.Equal("Buy", ui.rainyWeatherText.text);
		Assert.True(ui.rainyCost.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void OptionsSetTheVolumesAndTheTutorialAndKeepThem()
	{
		string prefs = Game.NewPrefs();
		Game.Start(prefs);
		var audio = Game.Get<AudioControllerScript>();
		var ui = Game.Get<UIController>();
		Game.Run("frames 100");
		// Music starts at 0.8 before any slider is dragged.
		Assert.Equal(0.8f, audio.mainMusicsource.volume);
		// Each slider is pressed, the mouse is moved, then it is released. The last mouse move
		// comes after the sound slider is let go, so it must not change that volume.
		Game.Run("tap UI OptionsOn",
			"tap MusicSlider SliderDown", "mouse -1 0", "tap MusicSlider SliderUp",
			"tap SoundSlider SliderDown", "mouse 0.5 0", "tap SoundSlider SliderUp", "mouse 1 0");
		Assert.Equal(0.1665f, audio.mainMusicsource.volume, 3);
		Assert.Equal(0.666f, audio.soundssource.volume, 3);
		// The magnet sound source follows the sound slider.
		Assert.Equal(0.666f, audio.sourceForMagnet.volume, 3);

		var radio = Game.Get<RadioButtonScript>();
		Assert.True(ui.tutorialOn);
		Game.Run("tap Tutorial TutorialOff", "tap UI OptionsOff", "quit");
		Assert.False(ui.tutorialObject.activeSelf);
		Assert.Equal(Color.white, radio.tutorialButtonOff.color);
		// A default of 1 is passed, so 0 can only come from the saved off setting.
		Assert.Equal(0, PlayerPrefs.GetInt("Tutorial", 1));

		Game.Start(prefs);
		// One frame after a restart is enough for the saved volumes and the tutorial setting to be
		// applied.
		Game.Run("frames 1");
		Assert.Equal(0.1665f, Game.Get<AudioControllerScript>().mainMusicsource.volume, 3);
		Assert.Equal(0.666f, Game.Get<AudioControllerScript>().soundssource.volume, 3);
		Assert.False(Game.Get<UIController>().tutorialOn);
		Assert.False(Game.Get<UIController>().tutorialObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	// Each buy with one coin too few: its price blinks red and white for 0.8 s, nothing is bought.
	[Theory]
	[InlineData(249, "UpgradeIdol", "idolUpgradeCost")]
	[InlineData(249, "UpgradeMagnet", "magnetUpgradeCost")]
	[InlineData(249, "UpgradeInvulnerability", "invulnerabilityUpgradeCost")]
	[InlineData(249, "UpgradeCoins", "coinUpgradesUpgradeCost")]
	[InlineData(4999, "BuyHeadstart", "headStartCost")]
	[InlineData(1499, "BuyRessurection", "resurrectionCost")]
	[InlineData(7499, "NextSkin", "skinCost", "BuySkin")]
	[InlineData(4999, "NextAsset", "assetCost", "BuyAsset")]
	[InlineData(9999, "SelectNightWeather", "nightCostText")]
	[InlineData(9999, "SelectRainyWeather", "rainyCostText")]
	public void TooFewCoinsBlinkThePriceAndBuyNothing(int coins, string tap, string price, string buy = null)
	{
		var ui = StoreWith(coins);
		// For skins and accessories, the first tap browses to the priced item, and the buy tap
		// becomes the one under test.
		if (buy != null) { Game.Run("tap UI " + tap); tap = buy; }
		// The four upgrade prices are recorded so the test can show that a failed buy changes none
		// of them.
		string[] before = { ui.idolUpgradeCost.text, ui.magnetUpgradeCost.text, ui.invulnerabilityUpgradeCost.text, ui.coinUpgradesUpgradeCost.text };

		Game.Run("tap UI " + tap);
		// Blink timing traced: red on the tap, white after 4 frames, red after 8, and white for
		// good after 48 more.
		Assert.Equal(Color.red, Text(price).color);
		Game.Run("frames 4");
		Assert.Equal(Color.white, Text(price).color);
		Game.Run("frames 4");
		Assert.Equal(Color.red, Text(price).color);
		Game.Run("frames 40");
		Assert.Equal(Color.white, Text(price).color);

		Assert.Equal(coins, ui.totalCoins);
		Assert.Equal(before, new[] { ui.idolUpgradeCost.text, ui.magnetUpgradeCost.text, ui.invulnerabilityUpgradeCost.text, ui.coinUpgradesUpgradeCost.text });
		Game.Run("tap UI StoreOff", "quit");
		// None of the four ownership or choice keys was written as nonzero.
		Assert.Equal((0, 0, 0, 0), (PlayerPrefs.GetInt("HeadStartAvailable"), PlayerPrefs.GetInt("RessurectionAvailable"), PlayerPrefs.GetInt("AndyTexture"), PlayerPrefs.GetInt("AndyAsset")));
		// The saved price lists and weather string keep their defaults: entry 0 is the free
		// default, and "2 0 0" means normal is owned and chosen.
		Assert.Equal(("0 7500 15000 25000 50000", "0 5000 10000 15000 20000 35000 50000", "2 0 0"),
			(PlayerPrefs.GetString("SkinsCost"), PlayerPrefs.GetString("AssetsCost"), PlayerPrefs.GetString("Weather")));
		Assert.Empty(Host.Exceptions);
	}

	// Each power-up has five levels at 250, 1000, 2500, 5000 and 7500 coins; a sixth buy takes nothing.
	[Theory]
	[InlineData("UpgradeIdol", "idolUpgradeCost", "IdolUpgrade")]
	[InlineData("UpgradeMagnet", "magnetUpgradeCost", "MagnetUpgrade")]
	[InlineData("UpgradeInvulnerability", "invulnerabilityUpgradeCost", "InvulnerabilityUpgrade")]
	[InlineData("UpgradeCoins", "coinUpgradesUpgradeCost", "CoinsUpgrade")]
	public void UpgradesCostTheirLevelsPriceUpToFiveLevels(string upgrade, string price, string saved)
	{
		string prefs = Game.NewPrefs();
		var ui = StoreWith(16550, prefs);
		// The five levels sum to 16250, so 16550 leaves 300. The sixth tap finds the power-up
		// fully upgraded and takes nothing.
		var coins = new[] { 16550, 16300, 15300, 12800, 7800, 300, 300 };
		var prices = new[] { "250", "1000", "2500", "5000", "7500", "Fully upgraded", "Fully upgraded" };
		for (int level = 0; level <= 5; level++)
		{
			Assert.Equal((coins[level], prices[level]), (ui.totalCoins, Text(price).text));
			Game.Run("tap UI " + upgrade);
		}
		Assert.Equal((300, "Fully upgraded"), (ui.totalCoins, Text(price).text));
		Game.Run("quit");
		Assert.Equal(5, PlayerPrefs.GetInt(saved));

		ui = StoreWith(0, prefs);
		var costs = new[] { ui.idolUpgradeCost, ui.magnetUpgradeCost, ui.invulnerabilityUpgradeCost, ui.coinUpgradesUpgradeCost };
		// Sorting makes the check independent of which upgrade was maxed: three untouched ones
		// still cost 250.
		Assert.Equal(new[] { "250", "250", "250", "Fully upgraded" }, costs.Select(c => c.text).OrderBy(t => t));
		Assert.Equal("Fully upgraded", Text(price).text);
		var bars = new[] { ui.IdolUpgradeBar, ui.MagnetUpgradeBar, ui.InvulnerabilityUpgradeBar, ui.CoinsUpgradeBar };
		// Exactly one power-up bar has all five segments at sprite 29.
		Assert.Single(bars, bar => bar.All(s => s.spriteId == 29));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void MagnetAndInvulnerabilityLevelsLengthenThemTheSameAfterARestart()
	{
		string prefs = Game.NewPrefs();
		// Both power-ups maxed cost 2 × 16250 = 32500, so each level is affordable.
		var ui = StoreWith(32500, prefs);
		// Per level, the magnet distance grows by 250 on every second level, the coin-value bonus
		// follows the same steps, and the invulnerability distance grows by 125 each level.
		var expected = new[] { (250f, 1, 250f), (500f, 1, 375f), (500f, 2, 500f), (750f, 2, 625f), (750f, 3, 750f) };
		for (int level = 0; level < 5; level++)
		{
			Game.Run("tap UI UpgradeMagnet", "tap UI UpgradeInvulnerability");
			Assert.Equal(expected[level], (ui.distanceToRunWithMagnet, ui.currentBonusToCoinValue, ui.distanceToRunWithInvulnerability));
			Game.Run("quit");
			// Restarting with the leftover coins checks that the saved levels rebuild the same
			// values.
			ui = StoreWith(ui.totalCoins, prefs);
			Assert.Equal(expected[level], (ui.distanceToRunWithMagnet, ui.currentBonusToCoinValue, ui.distanceToRunWithInvulnerability));
		}
		Assert.Empty(Host.Exceptions);
	}

	// Weather is saved as three digits: 2 owned and chosen, 1 owned, 0 not owned.
	[Theory]
	[InlineData("SelectNormalWeather", "2 0 0", 0)]
	[InlineData("SelectNightWeather", "1 2 0", 1)]
	[InlineData("SelectNightWeather SelectNormalWeather", "2 1 0", 0)]
	[InlineData("SelectRainyWeather SelectNightWeather", "1 2 1", 1)]
	public void WeatherIsSavedAndLoadedAsOwnedAndChosen(string taps, string saved, int chosen)
	{
		string prefs = Game.NewPrefs();
		// 20000 coins pays for both paid weathers at 10000 each.
		StoreWith(20000, prefs);
		Game.Run(taps.Split(' ').Select(t => "tap UI " + t).Append("quit").ToArray());
		Assert.Equal(saved, PlayerPrefs.GetString("Weather"));

		var ui = StoreWith(0, prefs);
		// Finds which of the three chosen markers is active, in normal, night, rainy order.
		Assert.Equal(chosen, new[] { ui.normalWeaterActivated, ui.nightWeaterActivated, ui.rainyWeaterActivated }.ToList().FindIndex(g => g.activeSelf));
		// Characters 2 and 4 of the saved string are the night and rainy digits. A price shows
		// only while that digit is 0.
		Assert.Equal(saved[2] == '0', ui.nightCost.activeSelf);
		Assert.Equal(saved[4] == '0', ui.rainyCost.activeSelf);
		Game.Run("quit");
		// Quitting again writes back the same string that was loaded.
		Assert.Equal(saved, PlayerPrefs.GetString("Weather"));
	}

	[Fact]
	public void BoughtSkinsAndAccessoriesAreSavedAsFreeAndWornAfterARestart()
	{
		string prefs = Game.NewPrefs();
		// 25000 buys the second skin at 15000 and the second accessory at 10000. Their saved
		// prices become 0 to mark them owned.
		var ui = StoreWith(25000, prefs);
		Game.Run("tap UI SkinsMenu", "frames 80", "tap UI NextSkin", "tap UI NextSkin", "tap UI BuySkin",
			"tap UI NextAsset", "tap UI NextAsset", "tap UI BuyAsset", "tap UI StoreOff", "quit");
		Assert.Equal("0 7500 0 25000 50000", PlayerPrefs.GetString("SkinsCost"));
		Assert.Equal("0 5000 0 15000 20000 35000 50000", PlayerPrefs.GetString("AssetsCost"));

		ui = StoreWith(0, prefs);
		// After a restart the bought skin and accessory are worn, and the skin brings its magnet
		// icon.
		Assert.Equal("andySkin2", ui.andyMaterial.mainTexture.name);
		Assert.True(ui.magnetInUI.activeSelf);
		Assert.True(ui.andyAssets[1].activeSelf);
		Assert.Equal(2, ui.CurrentAndyAsset);
		Assert.False(ui.skinsBar.activeSelf || ui.assetsBar.activeSelf);

		// Stepping back shows the unbought first items with their prices. Stepping forward again
		// returns to owned items, whose buy bars stay hidden and cost nothing.
		Game.Run("tap UI SkinsMenu", "frames 80", "tap UI PreviousSkin", "tap UI PreviousAsset");
		Assert.Equal("7500", ui.skinCost.text);
		Assert.Equal("5000", ui.assetCost.text);
		Game.Run("tap UI NextSkin", "tap UI NextAsset");
		Assert.False(ui.skinsBar.activeSelf || ui.assetsBar.activeSelf);
		Assert.Equal(0, ui.totalCoins);
		Assert.Empty(Host.Exceptions);
	}
}
