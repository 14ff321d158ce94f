/*
 * Tests achievements through what the player would see: buying skins and fully upgrading power-ups
 * completes achievements, and so does running 500 m in one game. Each completion shows a banner
 * with a sound, whitens the trophy and raises the score multiplier to one plus the number
 * completed. The completions, the purchase counts and the multiplier are kept in PlayerPrefs
 * across a restart. A last test reads the stats screen after two games. Every test starts a fresh
 * game with Game.Start, drives it with Game.Run commands and asserts on the returned log lines or
 * on component fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTests
{
	/// <summary>
	/// Completed achievements show their trophy in this opaque white; the first test checks that an
	/// uncompleted trophy has some other colour.
	/// </summary>
	static readonly Color Full = new Color(1, 1, 1, 1);

	/// <summary>Opens the store with the given coins (no input earns them that fast) and runs the taps.</summary>
	static List<string> Buy(int coins, params string[] taps)
	{
		// Setting the coins after the start frames, then opening the store and its skins page,
		// makes only the log of the given taps come back. The 80 frames let the store settle
		// before the taps.
		Game.Run("frames 100");
		Game.Get<UIController>().totalCoins = coins;
		Game.Run("tap UI StoreOn", "tap UI SkinsMenu", "frames 80");
		return Game.Run(taps.Select(t => "tap UI " + t).ToArray());
	}

	[Fact]
	public void ACompletedAchievementShowsItsBannerRaisesTheMultiplierAndIsSaved()
	{
		Game.Start();
		var ui = Game.Get<UIController>();
		var fashionista = Game.Get<AchievementController>().skinsBought[0];
		Assert.NotEqual(Full, fashionista.trophy.color);

		Buy(7500, "NextSkin");
		// The buy runs on its own so that this output holds exactly the lines the purchase caused.
		var output = Game.Run("tap UI BuySkin");
		Assert.Contains("anim UI: AchievementIn", output);
		Assert.Contains("text achievementName: Fashionista", output);
		Assert.Contains("text achievementTextInside: Unlock 1 skin", output);
		Assert.Contains("sound achievemntCompletedSound", output);
		// One completed achievement: 1 + 1 = 2.
		Assert.Equal(2, ui.multiplier);
		Assert.Equal(Full, fashionista.trophy.color);

		// Completed once: no second banner, the multiplier stays.
		output = Game.Run("frames 100", "tap UI StoreOff", "frames 50", "tap UI AchievementsOn");
		// A second round through the menus must not bring the banner back, so each achievement is
		// counted once.
		Assert.DoesNotContain("anim UI: AchievementIn", output);
		Assert.Equal(2, ui.multiplier);
		Assert.True(ui.achievementsMenu.activeSelf);
		Assert.Equal("Fashionista", fashionista.nameOfAchievement.text);

		Game.Run("focus off");
		// Losing focus is what writes the completed achievements here; the saved string is
		// compared exactly as written.
		Assert.Equal("88", PlayerPrefs.GetString("Achievements"));
		Assert.Empty(Host.Exceptions);
	}

	// Purchases in groups; after each group the multiplier (1 + achievements completed).
	// Skins complete theirs at 1, 2 and 4 bought; fully upgraded power-ups at 1 and 4.
	[Theory]
	[InlineData("NextSkin BuySkin,NextSkin BuySkin,NextSkin BuySkin,NextSkin BuySkin", "2 3 3 4")]
	[InlineData("UpgradeIdol UpgradeIdol UpgradeIdol UpgradeIdol,UpgradeIdol,UpgradeMagnet UpgradeMagnet UpgradeMagnet UpgradeMagnet UpgradeMagnet,"
		+ "UpgradeInvulnerability UpgradeInvulnerability UpgradeInvulnerability UpgradeInvulnerability UpgradeInvulnerability,"
		+ "UpgradeCoins UpgradeCoins UpgradeCoins UpgradeCoins,UpgradeCoins", "1 2 2 2 2 3")]
	public void AchievementsCompleteWhenTheirCountReachesTheCondition(string groups, string multipliers)
	{
		Game.Start();
		var ui = Game.Get<UIController>();
		// With no taps this only opens the store, with coins enough for every purchase in both
		// rows.
		Buy(200000);
		// Groups are split on commas and taps on spaces, and the multiplier is read after each
		// group. In the second row, four idol upgrades leave it at 1 and the fifth makes 2: the
		// first fully upgraded power-up. Magnet and invulnerability, fully upgraded second and
		// third, leave it at 2. Coins, fully upgraded fourth on its fifth tap, make 3.
		var seen = groups.Split(',').Select(g => { Game.Run(g.Split(' ').Select(t => "tap UI " + t).ToArray()); return ui.multiplier; }).ToList();
		Assert.Equal(multipliers, string.Join(" ", seen));
		Assert.Empty(Host.Exceptions);
	}

	// Distance is checked every frame: "Warm-up" (500 m in one game) comes as the run passes 500 m.
	[Fact]
	public void RunningPastTheDistanceOfAnAchievementCompletesItDuringTheGame()
	{
		Game.Start();
		var ui = Game.Get<UIController>();
		var warmUp = Game.Get<AchievementController>().distanceInOneGame[0];
		// Switching the tutorial off makes this a normal game, so the distance achievement can
		// complete.
		Game.Run("frames 100", "tap UI OptionsOn", "tap Tutorial TutorialOff", "tap UI OptionsOff", "frames 50", "tap UI PlayGame");
		var output = new List<string>();
		// Steps of 10 frames are used until 490 m, then single frames, so the check at the top
		// shows the achievement stays open until 500 m is passed.
		while (ui.distanceRun < 500)
		{
			Assert.False(warmUp.isCompleted);
			output = Game.Run(ui.distanceRun < 490 ? "frames 10" : "frames 1");
		}
		// Only the last step's output is kept above; the banner must show in it or in the next 6
		// frames.
		output.AddRange(Game.Run("frames 6"));
		Assert.True(warmUp.isCompleted);
		Assert.Contains("text achievementName: Warm-up", output);
		Assert.Equal(2, ui.multiplier);
		Assert.True(ui.score >= 1000);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void CompletedAchievementsTheirTrophiesAndTheMultiplierSurviveARestart()
	{
		// Both Game.Start calls get the same prefs, so the second start loads what the first
		// saved.
		string prefs = Game.NewPrefs();
		Game.Start(prefs);
		// Two skins complete the achievements for 1 and 2 skins bought: 1 + 2 = 3.
		Buy(22500, "NextSkin", "BuySkin", "NextSkin", "BuySkin");
		Assert.Equal(3, Game.Get<UIController>().multiplier);
		Game.Run("quit");

		var output = Game.Start(prefs);
		var skins = Game.Get<AchievementController>().skinsBought;
		var ui = Game.Get<UIController>();
		Assert.DoesNotContain("anim UI: AchievementIn", output);
		// The third achievement needs 4 skins bought, so it stays open.
		Assert.Equal(new[] { true, true, false }, skins.Select(a => a.isCompleted));
		Assert.Equal(new[] { true, true, false }, skins.Select(a => a.trophy.color == Full));
		Assert.Equal(3, ui.multiplier);
		Game.Run("frames 100", "tap UI StatsOn");
		Assert.Equal("Your score multiplier is 3x. Complete objectives to raise it.", ui.multiplierInStats.text);

		// The count of bought skins was kept too: the fourth completes the third achievement.
		Game.Run("tap UI StatsOff");
		// This buys the third and fourth skins; only the fourth reaches a condition, so exactly
		// one banner appears.
		output = Buy(75000, "NextSkin", "BuySkin", "NextSkin", "BuySkin");
		Assert.Single(output, "anim UI: AchievementIn");
		Assert.True(skins[2].isCompleted);
		Assert.Equal(4, ui.multiplier);
		Game.Run("quit");
		// One saved entry for each of the three completed achievements.
		Assert.Equal("88 90 92", PlayerPrefs.GetString("Achievements"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void StatsShowTheBestGameAndTheLifetimeTotals()
	{
		Game.Start();
		var ui = Game.Get<UIController>();
		// Tutorial off, so a death ends the game; each game ends with two side swipes (the ape's kill).
		Game.Run("frames 100", "tap UI OptionsOn", "tap Tutorial TutorialOff", "tap UI OptionsOff", "frames 50", "tap UI PlayGame",
			"frames 300", "enter SpawnForward", "enter SpawnForward", "enter SpawnForward", "frames 50", "enter BronzeCoin", "enter BronzeCoin", "enter BronzeCoin");
		int coins = ui.coinsCollected;
		Assert.True(coins > 0);
		// Per the test's own note, two side swipes end the game; the 200 frames let the score menu
		// come in.
		Game.Run("swipe left", "frames 20", "swipe right", "frames 200");
		Assert.True(ui.scoreMenu.activeSelf);
		string bestScore = ui.scoreInScore.text, bestDistance = ui.distanceInScore.text;
		// The score menu shows the distance with a space before the m, so the space and unit are
		// cut off and the number is parsed culture-independently.
		float firstDistance = float.Parse(bestDistance.Replace(" m", ""), CultureInfo.InvariantCulture);

		Game.Run("tap UI RunAgain", "frames 100", "swipe left", "frames 20", "swipe right", "frames 200");
		Assert.True(ui.scoreMenu.activeSelf);
		float secondDistance = float.Parse(ui.distanceInScore.text.Replace(" m", ""), CultureInfo.InvariantCulture);
		// The second game dies after only 100 frames of running, so the first stays the best game.
		Assert.True(secondDistance < firstDistance);

		var output = Game.Run("tap UI AreYouSureInMenu", "tap UI YesIAmSure", "frames 100", "tap UI StatsOn");
		Assert.True(ui.statsMenu.activeSelf);
		Assert.Contains("anim UI: MainMenuOutForMenuItems", output);
		Assert.Equal(bestScore, ui.scoreSingleGameInStats.text);
		// The stats screen writes the same distance without the space.
		Assert.Equal(bestDistance.Replace(" ", ""), ui.distanceSingleGameInStats.text);
		// Lifetime distance is the sum of both games, within the rounding of the shown texts.
		Assert.True(Math.Abs(firstDistance + secondDistance - float.Parse(ui.distanceLifetimeInStats.text.TrimEnd('m'), CultureInfo.InvariantCulture)) < 0.05f);
		// The second game collected no coins, so best and lifetime coins both equal the first
		// game's count.
		Assert.Equal((coins.ToString(), coins.ToString()), (ui.coinsSingleGameInStats.text, ui.coinsLifetimeInStats.text));
		Assert.Equal(("2", 2), (ui.totalGamesInStats.text, PlayerPrefs.GetInt("NumberOfGames")));
		Assert.Equal("Your score multiplier is 1x. Complete objectives to raise it.", ui.multiplierInStats.text);
		Assert.Equal(new[] { "0", "0", "0" }, new[] { ui.abilitiesUsedInStats.text, ui.headstartsUsedInStats.text, ui.ressurectionsUsedInStats.text });
		Assert.Contains("anim UI: MenuOut", Game.Run("tap UI StatsOff"));
		Assert.Empty(Host.Exceptions);
	}
}
