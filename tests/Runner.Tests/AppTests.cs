/*
 * Tests the app around the runner and the rules behind it, then the command-line options of
 * Program.Main. Each test starts with Game.Start, with a prefs location, system language or GPU
 * name where the case needs one, and steps the game with Game.Run commands. It then checks the
 * returned log lines or the state of components. The helpers build on each other in order: Play
 * reaches a running game, ToTheCorner and TurnRight play the first tutorial pieces, and
 * TurnJumpAndSlideLessons chains them with the jump and slide lessons. So a test that uses a later
 * helper must first have called Play.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Informations and quit, daily bonus, tutorial, saved progress, languages,
/// graphics quality, camera, UI effects; then the rules they rest on.</summary>
public class AppTests
{
	/// <summary>
	/// Looked up anew on each use, not cached.
	/// </summary>
	static UIController UI => Game.Get<UIController>();

	/// <summary>From the main menu to a running runner (the UI and camera clips take ~1.5 s).</summary>
	static void Play() => Game.Run("frames 100", "tap UI PlayGame", "frames 100");

	/// <summary>The tutorial's first two pieces: the welcome, then the corner with the swipe arrow.</summary>
	static List<string> ToTheCorner() => Game.Run("enter SpawnForward", "frames 20", "enter SpawnForward", "frames 20");

	/// <summary>Turns right at the corner: the swipe in the turn zone, then the runner runs on to the turn point.</summary>
	static List<string> TurnRight()
	{
		var output = Game.Run("enter RotationPlace", "swipe right");
		// PLAYER_DIRECTION is static, so the loop watches it frame by frame until the runner has
		// turned. The 300-frame cap stops the loop if the turn never happens.
		for (int i = 0; i < 300 && RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward; i++) output.AddRange(Game.Run("frames 1"));
		output.AddRange(Game.Run("frames 100"));
		return output;
	}

	/// <summary>Turn, jump and slide lessons of the tutorial, up to its last stage (tilt).</summary>
	static List<string> TurnJumpAndSlideLessons()
	{
		var output = ToTheCorner();
		output.AddRange(TurnRight());
		// The swipe falls between entering the TutorialJump trigger and the Jump obstacle; the
		// slide lesson below follows the same pattern with Slide.
		output.AddRange(Game.Run("enter SpawnForward", "frames 20", "enter TutorialJump", "swipe up", "enter Jump", "frames 10", "exit Jump", "frames 50"));
		output.AddRange(Game.Run("enter SpawnForward", "frames 20", "enter TutorialSlide", "swipe down", "enter Slide", "frames 10", "exit Slide", "frames 50"));
		return output;
	}

	// 24
	[Fact]
	public void InformationsOpenAndCloseAndTheBackKeyAsksBeforeQuitting()
	{
		Game.Start();
		Game.Run("frames 100");
		Assert.Contains("anim UI: MainMenuOutForMenuItems", Game.Run("tap UI InformationsOn"));
		Assert.True(UI.informationsMenu.activeSelf);
		// Escape first closes the informations menu, then opens the quit dialog, closes it, and
		// opens it again, so the quit tap lands on an open dialog.
		Assert.Contains("anim UI: MenuOut", Game.Run("key escape"));
		Assert.Contains("anim UI: QuitIn", Game.Run("key escape"));
		Assert.Contains("anim UI: QuitOut", Game.Run("key escape"));
		Assert.Contains("anim UI: QuitIn", Game.Run("key escape"));
		UI.totalCoins = 321;
		Game.Run("tap UI QuitGame");
		Assert.True(Host.HasQuit);
		// Quitting from the dialog saves the total coins.
		Assert.Equal(321, PlayerPrefs.GetInt("TotalCoins"));
		Assert.Empty(Host.Exceptions);
	}

	// 25
	[Fact]
	public void DailyBonusGivesFiveThousandCoinsAndSchedulesTheNextReminder()
	{
		Game.Start();
		var shown = Game.Run("frames 100", "tap UI DailyIn");
		Assert.Contains("text dailyRewardText: Daily bonus", shown);
		Assert.Contains("text claimText: Claim", shown);
		// The reminder is scheduled when the daily dialog closes.
		Assert.Contains("notification in 81800 s: Daily bonus ready! - Come back and claim your coins.", Game.Run("tap UI DailyOut"));
		// The fresh game's store then shows the 5000 bonus coins.
		Assert.Contains("text totalCoinsInStore: 5000", Game.Run("tap UI StoreOn"));
		Assert.Empty(Host.Exceptions);
	}

	// 26
	[Fact]
	public void TutorialFailedAtTheCornerStartsAgainFromTheWelcome()
	{
		Game.Start();
		Play();
		Assert.Contains("text tutorialText: Welcome! Let's learn to run.", Game.Run("enter SpawnForward"));
		Assert.Contains("anim tutorialAnimator: SwipeIn", Game.Run("frames 20", "enter SpawnForward"));

		float distance = UI.distanceRun;
		var failed = Game.Run("frames 20", "enter FallingHole", "frames 60");
		Assert.Contains("text tutorialText: Never mind, let's try again.", failed);
		Assert.False(UI.scoreMenu.activeSelf);
		// Failing sends the runner back: the distance falls below half of what it was, and no
		// score menu appears.
		Assert.True(UI.distanceRun < distance / 2);
		Assert.Contains("text tutorialText: Welcome! Let's learn to run.", Game.Run("enter SpawnForward"));
		Assert.Empty(Host.Exceptions);
	}

	// 27
	[Fact]
	public void ProgressIsSavedAndLoadedOnTheNextStart()
	{
		string prefs = Game.NewPrefs();
		Game.Start(prefs);
		Game.Run("frames 100");
		UI.totalCoins = 20000;
		Game.Run("tap UI StoreOn", "tap UI UpgradeIdol", "tap UI WeatherMenu", "tap UI SelectNightWeather", "tap UI StoreOff", "quit");

		var restart = Game.Start(prefs);
		// 20000 coins less the idol upgrade and the night weather leaves 9750, so the two buys
		// cost 10250 together.
		Assert.Contains("text totalCoinsInStore: 9750", restart);
		Assert.Contains("text idolUpgradeCost: 1000", restart);
		Assert.Contains("text idolUpgradeText: Increase idol value (now 100 coins)", restart);
		Assert.True(UI.nightWeaterActivated.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	// 28
	[Fact]
	public void GermanPhoneGetsGermanStatsTutorialAndReminder()
	{
		Game.Start(language: SystemLanguage.German);
		Assert.Contains("text multiplierInStats: Dein Punktemultiplikator ist 1x. Erfülle Ziele, um ihn zu erhöhen.", Game.Run("frames 100", "tap UI StatsOn"));
		Assert.Contains("notification in 81800 s: Tagesbonus bereit! - Komm zurück und hol dir deine Münzen.", Game.Run("tap UI StatsOff", "tap UI DailyIn", "tap UI DailyOut"));
		Play();
		Assert.Contains("text tutorialText: Willkommen! Lernen wir zu laufen.", Game.Run("enter SpawnForward"));
		Assert.Empty(Host.Exceptions);
	}

	// 29
	[Fact]
	public void LowEndGpuGetsVertexLitRenderingAndBrighterAmbientLight()
	{
		var start = Game.Start(gpu: "Mali-400 MP");
		// The debug line shows the GPU name, then two spaces, the quality, three spaces and the
		// rendering path.
		Assert.Contains("text textMesh: Mali-400 MP  LOW   VertexLit", start);
		Assert.Equal(RenderingPath.VertexLit, Camera.main.renderingPath);
		Assert.Equal(new Color(100 / 255f, 130 / 255f, 148 / 255f), RenderSettings.ambientLight);
		Assert.Empty(Host.Exceptions);
	}

	// 30
	[Fact]
	public void CameraFollowsBobsAndTurnsWithTheRunnerAndStaysWhereItFell()
	{
		Game.Start();
		Play();
		var rig = Game.Get<CameraMovementScript>().transform;
		var camera = rig.GetChild(0);
		var runner = Game.Get<RunningScript>().transform;
		Assert.True(runner.position.z > 3);
		// After Play the runner has moved forward, and the camera rig keeps within 0.3 of it.
		Assert.True(Vector3.Distance(rig.position, runner.position) < 0.3f);

		Game.Run("swipe up", "frames 19");
		// Nineteen frames into a jump, the camera child is above 1.5; sixty frames later it is
		// back at 1.2.
		Assert.True(camera.localPosition.y > 1.5f);
		Game.Run("frames 60");
		Assert.Equal(1.2f, camera.localPosition.y, 3);

		ToTheCorner();
		TurnRight();
		// After the right turn, the rig faces 90 degrees and the runner has moved off along x.
		Assert.Equal(90, rig.eulerAngles.y, 1);
		Assert.True(runner.position.x > 10);
		Assert.True(Vector3.Distance(rig.position, runner.position) < 0.3f);

		Game.Run("enter FallingHole");
		Vector3 fall = runner.position;
		Game.Run("frames 20");
		// For 20 frames after the fall, the rig stays where the runner fell instead of following
		// it.
		Assert.True(Vector3.Distance(fall, rig.position) < 0.01f);
		Game.Run("frames 40");
		// By then the runner is back at x 0, facing forward, with the rig beside it again.
		Assert.Equal(0, runner.position.x, 2);
		Assert.Equal(0, rig.eulerAngles.y, 1);
		Assert.True(Vector3.Distance(rig.position, runner.position) < 0.3f);
		Assert.Empty(Host.Exceptions);
	}

	// 31
	[Fact]
	public void StoreScrollsSlideAndUiEffectsSpinAndFade()
	{
		Game.Start();
		Game.Run("frames 100", "tap UI StoreOn", "tap UI SkinsMenu", "frames 40");
		// After 40 frames the store has slid to its skins position and the skins camera is on; 40
		// frames more turn the upgrades menu off.
		Assert.True(Vector3.Distance(new Vector3(-13, 0, -0.7f), UI.storeScroll.transform.localPosition) < 0.001f);
		Assert.True(UI.playerCamera.gameObject.activeSelf);
		Game.Run("frames 40");
		Assert.False(UI.upgradesMenu.activeSelf);
		Game.Run("tap UI NextSkin", "frames 10");
		Assert.Equal(-1.3f, UI.skinsScroll.transform.localPosition.x, 3);

		Transform playButton = GameObject.Find("PlayButton").transform, dailyCoin = GameObject.Find("DailyCoin").transform;
		float play = playButton.eulerAngles.z, coin = dailyCoin.eulerAngles.y;
		Game.Run("frames 10");
		// Over 10 frames the play button turns 10 degrees backwards about z and the daily coin 80
		// degrees about y. Adding 360 before the remainder keeps the difference right when an
		// angle wraps past 0.
		Assert.Equal(10, (play - playButton.eulerAngles.z + 360) % 360, 2);
		Assert.Equal(80, (dailyCoin.eulerAngles.y - coin + 360) % 360, 2);

		// Their clips set the alpha values; no input reaches them.
		UI.tutorialText.GetComponent<TextMeshProAlpha>().alphaValue = 0.3f;
		UI.tutorialSwipeDirection.GetComponent<AlphaSlicedSpriteController>().alpha = 0.4f;
		dailyCoin.GetComponent<AlphaSpriteController>().alpha = 0.5f;
		// One frame lets each effect copy its alpha into the colour it drives.
		Game.Run("frames 1");
		Assert.Equal(new Color(1, 1, 1, 0.3f), UI.tutorialText.color);
		Assert.Equal(new Color(1, 1, 1, 0.4f), UI.tutorialSwipeDirection.color);
		Assert.Equal(new Color(1, 1, 1, 0.5f), dailyCoin.GetComponent<tk2dSprite>().color);
		Assert.Empty(Host.Exceptions);
	}

	// Rules: the tutorial's stages advance lesson by lesson and end it for good.
	[Fact]
	public void TutorialLessonsAdvanceToWellDoneAndTheTutorialStaysOff()
	{
		string prefs = Game.NewPrefs();
		Game.Start(prefs);
		Play();
		var lessons = TurnJumpAndSlideLessons();
		string[] shown = {
			"text tutorialText: Welcome! Let's learn to run.", "anim tutorialAnimator: SwipeIn",
			"text tutorialText: Nice! Get ready to jump over the obstacle.", "anim tutorialAnimator: SwipeUp",
			"text tutorialText: Great! Get ready to slide under the obstacle.", "anim tutorialAnimator: SwipeDown",
			"text tutorialText: Excellent! One last thing: tilt your phone to change lanes.", "anim tutorialAnimator: TiltIn" };
		// Where keeps only the expected lines in their order of output, so each must appear
		// exactly once and in this order.
		Assert.Equal(shown, lessons.Where(shown.Contains));
		// The next piece after the tilt stage ends the tutorial.
		Assert.Contains("text tutorialText2: Well done! You are ready to run.", Game.Run("enter SpawnForward"));
		Assert.False(UI.tutorialOn);

		Game.Run("quit");
		Game.Start(prefs);
		// The finished tutorial stays off after a restart with the same prefs.
		Assert.False(UI.tutorialOn);
		Assert.False(UI.tutorialObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	// Rules: after the slide lesson a death no longer restarts the tutorial; it ends it.
	[Fact]
	public void DeathAfterTheSlideLessonEndsTheTutorialWithTheScoreMenu()
	{
		Game.Start();
		Play();
		TurnJumpAndSlideLessons();
		var died = Game.Run("enter FallingHole", "frames 60");
		// Past the slide lesson, death shows no retry text and ends the tutorial with the score
		// menu.
		Assert.DoesNotContain("text tutorialText: Never mind, let's try again.", died);
		Assert.True(UI.scoreMenu.activeSelf);
		Assert.False(UI.tutorialOn);
		Assert.Empty(Host.Exceptions);
	}

	// Rules: the language is the system one if the game has it, English otherwise.
	[Theory]
	[InlineData(SystemLanguage.English, "Ability: bonus idol")]
	[InlineData(SystemLanguage.German, "Fähigkeit: Bonus-Idol")]
	[InlineData(SystemLanguage.French, "Capacité : idole bonus")]
	[InlineData(SystemLanguage.Portuguese, "Habilidade: ídolo bónus")]
	[InlineData(SystemLanguage.Spanish, "Habilidad: ídolo extra")]
	[InlineData(SystemLanguage.Italian, "Abilità: idolo bonus")]
	[InlineData(SystemLanguage.Slovak, "Ability: bonus idol")]
	[InlineData(SystemLanguage.Unknown, "Ability: bonus idol")]
	public void StoreShowsTheSkinAbilityInTheSystemLanguageOrEnglish(SystemLanguage language, string text)
	{
		// Slovak and Unknown have no translation, so they get the English text.
		Assert.Contains("text skinBonus: " + text, Game.Start(language: language));
	}

	// Rules: quality from the GPU name alone (plain substring tests; PowerVR always low).
	[Theory]
	[InlineData("Adreno (TM) 640", "HIGH")]
	[InlineData("Adreno (TM) 306", "LOW")]
	[InlineData("Adreno (TM) 320", "LOW")]
	[InlineData("Adreno (TM) 1300", "LOW")]
	[InlineData("Mali-T624", "LOW")]
	[InlineData("Mali-400 MP4", "HIGH")]
	[InlineData("Mali-G76", "HIGH")]
	[InlineData("PowerVR Rogue GE8100", "LOW")]
	[InlineData("NVIDIA Tegra 3", "HIGH")]
	[InlineData("Intel HD 200", "HIGH")]
	public void GpuNameDecidesGraphicsQuality(string gpu, string quality)
	{
		var start = Game.Start(gpu: gpu);
		// Only the start of the line is checked; the rendering path that follows is checked on the
		// camera instead.
		Assert.Contains(start, line => line.StartsWith($"text textMesh: {gpu}  {quality}   "));
		Assert.Equal(quality == "LOW" ? RenderingPath.VertexLit : RenderingPath.UsePlayerSettings, Camera.main.renderingPath);
	}

	// The start: a wrong option prints the options line instead of starting.
	[Theory]
	[InlineData("--language", "Japanese")]
	[InlineData("--seed", "x")]
	[InlineData("--size", "5")]
	public void AWrongOptionPrintsTheOptionsLine(string option, string value)
	{
		var output = new System.IO.StringWriter();
		var console = System.Console.Out;
		// Console output is redirected to capture what Main prints, and the finally restores it
		// even if Main throws.
		System.Console.SetOut(output);
		try { Program.Main(new[] { option, value }); }
		finally { System.Console.SetOut(console); }
		// Each wrong value makes Main print the options line, which begins with these options.
		Assert.StartsWith("options: --prefs FILE --seed N", output.ToString());
	}
}
