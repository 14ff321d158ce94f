/*
 * Drives one whole game session per test through Game's typed commands. The tests check coins, the
 * coin bar, power-ups, skin abilities, accessories, resurrection, headstart, pause and the score
 * menu. They read component fields, PlayerPrefs and the output lines each command returns. Saved
 * values are written to a fresh prefs file before Game.Start reads them. Every helper property
 * resolves its component through Game.Get on each access, so it always sees the current session.
 * The game's statics are shared across tests, which is why the assembly turns test parallelization
 * off.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Coins, the coin bar and its abilities, power-ups, revive, headstart, pause,
/// score menu; then the rules they rest on.</summary>
public class CoinsAndPowerUpsTests
{
	/// <summary>
	/// Local y of the bar mask when the bar is empty. Each collected coin value raises it by 0.1
	/// (test 9: six coin values give EmptyBar + 0.6), or by 0.05 while a power-up runs.
	/// </summary>
	const float EmptyBar = -4.69f;
	/// <summary>
	/// These are re-evaluated on every read, so after a restart they return the new scene's
	/// components rather than stale ones.
	/// </summary>
	static UIController UI => Game.Get<UIController>();
	static CoinBarController Bar => Game.Get<CoinBarController>();
	static RunningScript Runner => Game.Get<RunningScript>();
	static AchievementController Achievements => Game.Get<AchievementController>();
	/// <summary>
	/// The mask's height is the fill level of the coin bar.
	/// </summary>
	static float BarLevel => Bar.uiMask.localPosition.y;

	/// <summary>Starts with these saved values ("Key=value"; the tutorial done) and runs.</summary>
	static List<string> Play(params string[] saved)
	{
		string prefs = Game.NewPrefs();
		// Writes "Key\tvalue" lines, the same tab-separated form RunTests writes directly, with
		// the tutorial marked done first.
		File.WriteAllLines(prefs, saved.Prepend("Tutorial=0").Select(s => s.Replace('=', '\t')));
		Game.Start(prefs);
		// Waits in the menu, taps Play, then waits until the runner is running; the joined output
		// lets callers check start-of-run animations.
		return Game.Run("frames 100", "tap UI PlayGame", "frames 100");
	}

	/// <summary>
	/// True while a zone with this tag is laid and active on the track ahead.
	/// </summary>
	static bool Live(string tag) => Program.NearestZone(tag) != null;

	/// <summary>Takes the coins one by one (51 bronze fill the bar) and lets them fly in.</summary>
	static void TakeBronzeCoins(int count)
	{
		for (int i = 0; i < count; i++)
		{
			// Each coin needs fresh track because "enter" touches only the nearest live zone with
			// that tag.
			Game.LayTrackUntil("BronzeCoin");
			Game.Run("enter BronzeCoin");
		}
		// Taken coins fly to the bar before it rises (test 9 shows the bar still empty right after
		// entering), so the helper waits for the flight.
		Game.Run("frames 120");
	}

	/// <summary>Jumps and touches the power-up in the air.</summary>
	static List<string> TakeMidJump(string tag) => Game.Run("swipe up", "frames 6", "enter " + tag);

	/// <summary>Misses a jump: through a jump zone on the ground.</summary>
	static List<string> MissAJump()
	{
		Game.LayTrackUntil("Jump");
		// Entering and leaving without a swipe in between is what counts as missing the jump.
		return Game.Run("enter Jump", "exit Jump");
	}

	// 9
	[Fact]
	public void CoinsCountOneTwoThreeFlyIntoTheBarAndTurnSilverAndGoldPastTheUpgradeDistance()
	{
		Play("CoinsUpgrade=5");
		Game.LayTrackUntil("BronzeCoin");
		// Early in a run only bronze coins are laid.
		Assert.False(Live("SilverCoin") || Live("GoldCoin"));
		while (UI.distanceRun <= 2000) Game.Run("frames 100");
		// Past 2000 metres with the coin upgrade, silver and gold coins start appearing.
		Game.LayTrackUntil("GoldCoin");
		// Bronze is worth 1, silver 2 and gold 3, so the running total goes 1, 3, 6.
		Assert.Contains("text coinsInGame: 1", Game.Run("enter BronzeCoin"));
		Assert.Contains("text coinsInGame: 3", Game.Run("enter SilverCoin"));
		var output = Game.Run("enter GoldCoin");
		Assert.Contains("text coinsInGame: 6", output);
		Assert.Contains(output, l => l.StartsWith("sound coinsSounds"));
		// The bar has not moved yet because the three coins are still in flight.
		Assert.Equal(EmptyBar, BarLevel, 3);
		Game.Run("frames 150");
		Assert.Equal(EmptyBar + 0.1f * 6, BarLevel, 3);
		Assert.Empty(Host.Exceptions);
	}

	// 10
	[Fact]
	public void AFullCoinBarFliesTheIdolOfTheFirstSkinToTheRunnerForFiftyCoins()
	{
		Play();
		TakeBronzeCoins(50);
		Assert.Equal("50", UI.coinsInGame.text);
		Assert.False(Bar.fullBarEffektParticle.activeSelf);
		// The 51st coin fills the bar: 51 coins plus the 50 the idol adds gives 101, and the bar
		// drops back to empty.
		TakeBronzeCoins(1);
		Assert.Equal("101", UI.coinsInGame.text);
		Assert.Equal(EmptyBar, BarLevel, 3);
		Assert.Equal(1, Achievements.abilitiesUsed);
		Assert.Empty(Host.Exceptions);
	}

	// 11
	[Fact]
	public void PowerUpsAreTakenInTheAirRunOutByDistanceAndMissedOnesCount()
	{
		Play("MagnetUpgrade=1", "InvulnerabilityUpgrade=1");
		Game.LayTrackUntil("Idol");
		// An idol touched on the ground is not taken and stays live on the track.
		Game.Run("enter Idol", "frames 40");
		Assert.True(Live("Idol"));
		Assert.Contains("text coinsInGame: 50", TakeMidJump("Idol"));
		Assert.False(Live("Idol"));

		Game.LayTrackUntil("Invulnerability");
		// The jump comes before entering, so the power-up is touched in the air.
		Game.Run("swipe up", "frames 6");
		float from = UI.distanceRun;
		Assert.Contains("anim Andy: sprint", Game.Run("enter Invulnerability"));
		var invulnerability = Game.Get<AudioControllerScript>().sourceForInvulnerability;
		Assert.True(invulnerability.isPlaying);
		MissAJump();
		// While invulnerable, a missed jump does not kill.
		Assert.False(Runner.IsPlayerDead());
		while (invulnerability.isPlaying && UI.distanceRun < from + 1000) Game.Run("frames 1");
		// Invulnerability ends after distanceToRunWithInvulnerability metres, with a slack of one
		// metre for the last frame's step.
		Assert.InRange(UI.distanceRun - from, UI.distanceToRunWithInvulnerability, UI.distanceToRunWithInvulnerability + 1);

		Game.LayTrackUntil("Magnet");
		// Passing the magnet without entering it counts as a missed power-up.
		Game.Run("exit Magnet", "frames 80");
		Assert.False(Live("Magnet"));
		Assert.Equal(1, Achievements.numberOfMissedPowerUp);
		MissAJump();
		// Once invulnerability has run out, a missed jump kills again.
		Assert.True(Runner.IsPlayerDead());
		Assert.Empty(Host.Exceptions);
	}

	// 12
	[Fact]
	public void ABoughtResurrectionRevivesTheRunnerOnceInsteadOfTheScoreMenu()
	{
		Play("RessurectionAvailable=1");
		Assert.True(UI.ressurectionIconInGame.activeSelf);
		MissAJump();
		Assert.True(Runner.IsPlayerDead());
		// The death is followed, after 200 frames, by a revive instead of the score menu.
		Game.Run("frames 200");
		Assert.False(Runner.IsPlayerDead());
		Assert.False(UI.scoreMenu.activeSelf);
		Assert.False(UI.ressurectionIconInGame.activeSelf);
		// The store button becomes usable again once the bought resurrection is spent.
		Assert.True(UI.ressurectionButton.GetComponent<BoxCollider>().enabled);
		Assert.Equal(1, Achievements.usedRessurections);
		MissAJump();
		Game.Run("frames 60");
		// With the resurrection used, the second death falls through to the score menu.
		Assert.True(UI.scoreMenu.activeSelf);
		// The purchase is consumed in the saved prefs as well.
		Assert.Equal(0, PlayerPrefs.GetInt("RessurectionAvailable"));
		Assert.Empty(Host.Exceptions);
	}

	// 13
	[Fact]
	public void ABoughtHeadstartSprintsTheFirstThousandMetresInvulnerable()
	{
		// A bought headstart starts the run already sprinting.
		Assert.Contains("anim Andy: sprint", Play("HeadStartAvailable=1"));
		Assert.False(UI.headstartBoughtIcon.activeSelf);
		Assert.True(UI.headstartButton.GetComponent<BoxCollider>().enabled);
		Assert.True(Achievements.headstartsUsed[0].isCompleted);
		MissAJump();
		Assert.False(Runner.IsPlayerDead());
		var invulnerability = Game.Get<AudioControllerScript>().sourceForInvulnerability;
		while (invulnerability.isPlaying && UI.distanceRun < 2000) Game.Run("frames 1");
		// The headstart ends between 1000 and 1005 metres.
		Assert.InRange(UI.distanceRun, 1000, 1005);
		MissAJump();
		Assert.True(Runner.IsPlayerDead());
		// Like the resurrection, the headstart is consumed in the saved prefs.
		Assert.Equal(0, PlayerPrefs.GetInt("HeadStartAvailable"));
		Assert.Empty(Host.Exceptions);
	}

	// 14
	[Fact]
	public void PauseHoldsTheRunAndResumesAfterACountdownByButtonBackKeyOrAppSwitch()
	{
		Play();
		UI.coinsCollected = 7;
		UI.distanceRun = 71.21f;
		Game.Run("tap UI PauseMenuIn");
		Assert.True(UI.pauseMenu.activeSelf);
		Assert.Equal("7", UI.coinsInPause.text);
		Assert.Equal("71.21 m", UI.distanceInPause.text);
		// Score is (int)(distance × multiplier) + coins × 4 × multiplier; with multiplier 1 that
		// is 71 + 28 = 99.
		Assert.Equal(((int)(UI.distanceRun * UI.multiplier) + 7 * 4 * UI.multiplier).ToString(), UI.scoreInPause.text);
		float held = UI.distanceRun;
		Game.Run("frames 100");
		// Distance does not grow while the pause menu is open.
		Assert.Equal(held, UI.distanceRun);
		Assert.Contains("text countDownAfterResuming: 3", Game.Run("tap UI PauseMenuOut"));
		// The countdown runs from 3 down to 1 over 100 frames and the run stays held during it.
		Assert.Contains("text countDownAfterResuming: 1", Game.Run("frames 100"));
		Assert.Equal(held, UI.distanceRun);
		Game.Run("frames 60");
		Assert.False(UI.countDownAfterResuming.gameObject.activeSelf);
		Assert.True(UI.distanceRun > held);

		Game.Run("key escape");
		Assert.True(RunningScript.GAME_PAUSED);
		// A second escape resumes; the 160 frames cover the countdown.
		Game.Run("key escape", "frames 160");
		Assert.False(RunningScript.GAME_PAUSED);
		// "pause on" stands for the app losing focus, which pauses the run and opens the pause
		// menu.
		Game.Run("pause on", "frames 10");
		Assert.True(RunningScript.GAME_PAUSED);
		Assert.True(UI.pauseMenu.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	// 15
	[Fact]
	public void TheScoreMenuShowsTheRunThenRunAgainOrMenuStartAfreshAndKeepTheRecords()
	{
		Play();
		Game.Run("frames 300");
		Game.LayTrackUntil("BronzeCoin");
		Game.Run("enter BronzeCoin", "enter BronzeCoin");
		MissAJump();
		Game.Run("frames 60");
		Assert.True(UI.scoreMenu.activeSelf);
		// Two coins, so the coin term is 2 × 4 × multiplier.
		int score = (int)(UI.distanceRun * UI.multiplier) + 2 * 4 * UI.multiplier;
		string best = score.ToString();
		Assert.Equal("2", UI.coinsInScore.text);
		Assert.Equal(best, UI.scoreInScore.text);
		Assert.Equal(best, UI.bestScoreInScore.text);
		Assert.Equal((int)UI.distanceRun + " m", UI.bestDistanceInScore.text);
		Assert.Equal(2, PlayerPrefs.GetInt("TotalCoins"));
		// On a first run with fresh prefs, the best score equals this run's score and TotalCoins
		// holds exactly the two coins.
		Assert.Equal(score, PlayerPrefs.GetFloat("BestScore"));

		Game.Run("key escape");
		// Escape on the score menu does nothing.
		Assert.True(UI.scoreMenu.activeSelf);
		Assert.Contains("anim UI: AreYouSureIn", Game.Run("tap UI AreYouSureInNewGame"));
		Game.Run("tap UI YesIAmSure", "frames 20");
		Assert.False(Runner.IsPlayerDead());
		Assert.Equal("0", UI.coinsInGame.text);
		// The new game resets coins and distance.
		Assert.True(UI.distanceRun < 10);

		MissAJump();
		Game.Run("frames 60");
		// The second, shorter run scores differently but leaves the saved best unchanged.
		Assert.NotEqual(best, UI.scoreInScore.text);
		Assert.Equal(best, UI.bestScoreInScore.text);
		Game.Run("tap UI AreYouSureInMenu");
		Assert.Contains("music menuMusic", Game.Run("tap UI YesIAmSure", "frames 60"));
		Assert.False(Runner.enabled);
		// Returning to the menu keeps the banked coins.
		Assert.Equal(2, UI.totalCoins);
		Assert.Empty(Host.Exceptions);
	}

	// Rules

	/// <summary>Puts a coin of the track beside the runner, as running by it would, and returns
	/// what each coin the magnet pulled in with it added.</summary>
	static int CoinBesideTheRunnerCounts()
	{
		Game.LayTrackUntil("BronzeCoin");
		// Every live bronze coin is collected before moving one, so coins the magnet pulls in can
		// be counted afterwards.
		var coins = Host.Objects.Where(g => g.activeInHierarchy && g.tag == "BronzeCoin").ToList();
		var coin = coins[0];
		// Puts the coin one unit ahead of the runner and half a unit up, where the runner reaches
		// it within a few frames.
		coin.transform.position = Runner.transform.position + new Vector3(0, 0.5f, 1);
		int before = UI.coinsCollected;
		for (int i = 0; i < 20 && coin.activeSelf; i++) Game.Run("frames 1");
		Assert.False(coin.activeSelf);
		// Divides the coins gained by the number of coins taken, since the magnet may take several
		// at once. For example, 6 gained over 3 taken coins is 2 per coin. At least the placed
		// coin is inactive, so the divisor is never zero.
		return (UI.coinsCollected - before) / coins.Count(c => !c.activeSelf);
	}

	/// <summary>
	/// Each upgrade level maps to how many metres the magnet lasts and what each coin is worth
	/// under it.
	/// </summary>
	[Theory]
	[InlineData(1, 250, 1)]
	[InlineData(2, 500, 1)]
	[InlineData(3, 500, 2)]
	[InlineData(4, 750, 2)]
	[InlineData(5, 750, 3)]
	public void ATakenMagnetLastsAndCountsCoinsByItsSavedUpgradeLevel(int level, float metres, int coinValue)
	{
		Play("MagnetUpgrade=" + level);
		Game.LayTrackUntil("Magnet");
		TakeMidJump("Magnet");
		float from = UI.distanceRun;
		var magnet = Game.Get<AudioControllerScript>().sourceForMagnet;
		Assert.True(magnet.isPlaying);
		Assert.Equal(coinValue, CoinBesideTheRunnerCounts());
		while (magnet.isPlaying && UI.distanceRun < from + 1000) Game.Run("frames 1");
		// Precision 0 rounds both sides to whole metres.
		Assert.Equal(metres, UI.distanceRun - from, 0);
		// After the magnet ends, a coin is worth 1 again.
		Assert.Contains("text coinsInGame: " + (UI.coinsCollected + 1), Game.Run("enter BronzeCoin"));
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>Level 0 puts no magnet on the track: the magnet skin's ability is its magnet.</summary>
	[Fact]
	public void WithoutMagnetUpgradesTheMagnetSkinsAbilityCountsEachCoinOnceUntilTheBarDrains()
	{
		// Skin 2 with no magnet upgrade.
		Play("AndyTexture=2");
		TakeBronzeCoins(51);
		Assert.True(Game.Get<AudioControllerScript>().sourceForMagnet.isPlaying);
		// The skin's magnet leaves coins at 1 each.
		Assert.Equal(1, CoinBesideTheRunnerCounts());
		Game.Run("frames 400");
		// After 400 frames the bar has drained and the magnet sound has stopped.
		Assert.False(Game.Get<AudioControllerScript>().sourceForMagnet.isPlaying);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void UnderAPowerUpCoinsFillTheBarHalfAsMuch()
	{
		Play("HeadStartAvailable=1");
		TakeBronzeCoins(3);
		// Under the headstart, three coins raise the bar by 0.15 instead of 0.3.
		Assert.Equal(EmptyBar + 0.1f * 3 * 0.5f, BarLevel, 3);
	}

	/// <summary>
	/// Each skin maps to the public static RunningScript flag its ability sets.
	/// </summary>
	[Theory]
	[InlineData(1, "COIN_UPGRADE_ACTIVE")]
	[InlineData(3, "INVULNERABILITY_ACTIVE")]
	[InlineData(4, "IMMORTALITY_PLAYER_ABILITY_ON")]
	public void EachSkinsAbilityRunsWhileTheFullBarDrains(int skin, string ability)
	{
		Play("AndyTexture=" + skin);
		// Reads the static flag by reflection, so one test covers all three flag names.
		bool On() => (bool)typeof(RunningScript).GetField(ability).GetValue(null);
		TakeBronzeCoins(50);
		Assert.False(On());
		TakeBronzeCoins(1);
		Assert.True(On());
		Assert.True(UI.currentActivePowerUp.canRotate);
		float level = BarLevel;
		Game.Run("frames 100");
		Assert.True(On());
		// The bar drains by more than 1 in 100 frames, and the ability stays on meanwhile.
		Assert.True(BarLevel < level - 1);
		Game.Run("frames 300");
		Assert.False(On());
		Assert.False(UI.currentActivePowerUp.canRotate);
		// When the ability ends, the bar is back within 0.1 of empty.
		Assert.InRange(BarLevel, EmptyBar, EmptyBar + 0.1f);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheImmortalitySkinsFullBarRevivesTheRunnerOnce()
	{
		Play("AndyTexture=4");
		TakeBronzeCoins(51);
		// Skin 4's full-bar ability saves the first death.
		MissAJump();
		Game.Run("frames 200");
		Assert.False(Runner.IsPlayerDead());
		Assert.False(UI.scoreMenu.activeSelf);
		MissAJump();
		Game.Run("frames 60");
		Assert.True(UI.scoreMenu.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Each accessory maps to the coins counted at death when 200 were collected, and to a
	/// fractional score bonus.
	/// </summary>
	[Theory]
	[InlineData(0, 200, 0f)]
	[InlineData(1, 200, 0.1f)]
	[InlineData(2, 220, 0f)]
	[InlineData(3, 200, 0f)]
	[InlineData(4, 210, 0.05f)]
	[InlineData(5, 220, 0.1f)]
	[InlineData(6, 230, 0.15f)]
	public void AccessoriesAddTheirCoinAndScoreBonusAtDeath(int accessory, int coins, float scoreBonus)
	{
		Play("AndyAsset=" + accessory);
		UI.coinsCollected = 200;
		MissAJump();
		int score = (int)(UI.distanceRun * UI.multiplier) + coins * 4 * UI.multiplier;
		// The bonus is truncated and added. For example, accessory 4 counts 210 coins and adds
		// (int)(score × 0.05).
		Assert.Equal((score + (int)(score * scoreBonus)).ToString(), UI.scoreInScore.text);
		Assert.Equal(coins.ToString(), UI.coinsInScore.text);
		// The saved total includes the accessory's extra coins.
		Assert.Equal(coins, PlayerPrefs.GetInt("TotalCoins"));
	}

	[Fact]
	public void AnIdolTakenOnEnteringCountsTowardTheIdolsAchievement()
	{
		Play();
		Game.LayTrackUntil("Idol");
		Achievements.collectedIdolsInGame = 14; // as if 14 were taken before in this run
		var output = TakeMidJump("Idol");
		// Taking one more idol raises the count to 15, which completes the first idols-in-one-game
		// achievement and shows its name.
		Assert.True(Achievements.idolsInOneGame[0].isCompleted);
		Assert.Contains("text achievementName: " + Achievements.idolsInOneGame[0].nameOfAchievement.text, output);
	}

	[Fact]
	public void ABoughtResurrectionStillLooksBoughtAfterARestart()
	{
		string prefs = Game.NewPrefs();
		Game.Start(prefs);
		// 1500 coins are exactly the price, as the zero balance afterwards shows.
		UI.totalCoins = 1500;
		Game.Run("frames 100", "tap UI StoreOn", "tap UI BuyRessurection");
		Color bought = UI.ressurectionButton.GetComponentInChildren<tk2dSlicedSprite>().color;
		Assert.Equal(0, UI.totalCoins);
		Game.Run("quit");
		// Reusing the same prefs path makes this a restart with the saved purchase, while
		// Game.Start resets the statics.
		Game.Start(prefs);
		Assert.Equal(bought, UI.ressurectionButton.GetComponentInChildren<tk2dSlicedSprite>().color);
		Assert.False(UI.ressurectionButton.GetComponent<BoxCollider>().enabled);
		Assert.True(UI.ressurecionBoughtIcon.activeSelf);
	}
}
