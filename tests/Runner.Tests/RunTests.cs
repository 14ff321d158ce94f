// Start, play, run, track, jump/slide, turns, lanes and the ape, deaths, and the rules they rest
// on. The scene has no physics: the runner meets a zone only when a test types
// "enter TAG" / "exit TAG", and the track ahead grows on "enter SpawnForward".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	static UIController UI => Game.Get<UIController>();
	static RunningScript Runner => Game.Get<RunningScript>();
	/// <summary>
	/// First throws if no object carries the ape's kill script.
	/// </summary>
	static GameObject Ape => Host.Objects.First(g => g.GetComponent<KingKongKillScript>() != null);

	/// <summary>A start with these saved prefs lines (the tutorial done unless given); the game
	/// waits in the menu.</summary>
	static List<string> Launch(params string[] saved)
	{
		string prefs = Game.NewPrefs();
		// The tutorial line is appended only when the caller gave none, so a caller can still
		// start with the tutorial on.
		File.WriteAllLines(prefs, saved.Any(s => s.StartsWith("Tutorial")) ? saved : saved.Append("Tutorial\t0"));
		var output = Game.Start(prefs);
		output.AddRange(Game.Run("frames 100"));
		return output;
	}

	/// <summary>Play, and the camera's run-in until the runner runs.</summary>
	static List<string> Play() => Game.Run("tap UI PlayGame", "frames 80");

	/// <summary>The zone "enter TAG" touches: the nearest live one.</summary>
	static GameObject Zone(string tag) => Program.NearestZone(tag)?.gameObject;

	/// <summary>
	/// When a parent tag is given, the zone's parent must carry it, for example a JumpOrSlide zone
	/// that belongs to Flames.
	/// </summary>
	static bool Live(string tag, string parentTag = null) => Zone(tag) is GameObject z && (parentTag == null || z.transform.parent.tag == parentTag);

	/// <summary>The runner, waiting at the start, passes every piece laid so far: they hide.</summary>
	static void PassAllPieces()
	{
		// Both kinds of despawn zone are entered each round until none stays live, with at most 10
		// rounds.
		for (int i = 0; i < 10 && (Zone("Despawn") ?? Zone("DespawnLeft")) != null; i++) Game.Run("enter Despawn", "enter DespawnLeft");
		Assert.Null(Zone("Despawn") ?? Zone("DespawnLeft"));
	}

	/// <summary>Lays track from the temple while the runner waits at the start, piece after piece,
	/// until the wanted zones are there.</summary>
	static void BuildTrackUntil(Func<bool> found)
	{
		for (int i = 0; i < 80 && !found(); i++)
		{
			// Clearing passed pieces first makes each SpawnForward lay one new piece ahead; the
			// 80-round cap stops a search that never succeeds.
			PassAllPieces();
			Game.Run("enter SpawnForward", "frames 12");
		}
		Assert.True(found(), "the zones wanted never came on the track");
	}

	static void AssertScoreMenuShown(List<string> output)
	{
		Assert.True(Runner.IsPlayerDead());
		Assert.True(UI.scoreMenu.activeSelf);
		Assert.Contains("anim UI: MenuIn", output);
		// The score menu must show UI.score itself.
		Assert.Equal(UI.score.ToString(), UI.scoreInScore.text);
	}

	[Fact]
	public void FirstStartLoadsTheRunnerSceneWithMenuMusicAndTheTutorialOn()
	{
		// Without a prefs file the tutorial is not marked done, so it comes on.
		var output = Game.Start();
		output.AddRange(Game.Run("frames 100"));
		Assert.Equal("Runner", Host.CurrentScene);
		Assert.Contains("music menuMusic", output);
		Assert.Contains("anim UI: MainMenuIn", output);
		Assert.True(UI.tutorialOn);
		Assert.True(UI.tutorialObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void StartLoadsSavedProgressAndSettings()
	{
		string prefs = Game.NewPrefs();
		File.WriteAllLines(prefs, new[] { "TotalCoins\t4321", "IdolUpgrade\t2", "Tutorial\t0", "MusicVolume\t0.3" });
		var output = Game.Start(prefs);
		output.AddRange(Game.Run("frames 2"));
		Assert.Contains("text totalCoinsInStore: 4321", output);
		// The idol upgrade text at level 2 contains 150.
		Assert.Contains(output, l => l.StartsWith("text idolUpgradeText:") && l.Contains("150"));
		Assert.False(UI.tutorialOn);
		Assert.False(UI.tutorialObject.activeSelf);
		Assert.Equal(0.3f, Game.Get<AudioControllerScript>().mainMusicsource.volume);
	}

	[Fact]
	public void PlayMovesTheCameraInThenTheRunnerRunsWithTheApeBehind()
	{
		Launch();
		// The runner script stays off in the menu until Play.
		Assert.False(Runner.enabled);
		var output = Play();
		Assert.Contains("music gameMusic", output);
		Assert.Contains("anim UI: MainMenuOutToGame", output);
		Assert.Contains("anim CameraRig: GameStart", output);
		Assert.True(Runner.enabled);
		Assert.True(Runner.transform.position.z > 0);
		Assert.True(UI.distanceRun > 0);
		Assert.True(Ape.activeSelf);
		Assert.Contains("sound roarSound", output);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void RunningCountsDistanceAndScoreWithDistanceAndNewBestBanners()
	{
		// Low saved bests make both record banners appear within the first few hundred frames.
		Launch("BestScore\t10", "BestDistance\t60");
		Play();
		var banners = Game.Run("frames 100", "frames 300", "frames 500");
		Assert.Contains("text distanceInDistanceBar: New best score!", banners);
		Assert.Contains("text distanceInDistanceBar: New best distance!", banners);
		Assert.Contains("text distanceInDistanceBar: 250 m", banners);
		Assert.Contains("sound newRecordSound", banners);
		Assert.Equal(UI.score.ToString(), UI.scoreInGame.text);
		// With no coins and multiplier 1, the score trails the distance by at most 3.
		Assert.InRange(UI.score, (int)UI.distanceRun - 3, (int)UI.distanceRun);
		// Two side swipes away from any corner end the run, and RunAgain then starts a second one.
		Game.Run("swipe left", "frames 20", "swipe right", "frames 200", "tap UI RunAgain");
		Assert.Contains("anim UI: DistanceIn", Game.Run("frames 100", "frames 300", "frames 500"));
		Assert.Equal("250 m", UI.distanceInDistanceBar.text);
		// The 250 m banner shows again in the second run, and the distance constant is unchanged.
		Assert.Equal(250f, RunningScript.DISTANCE_INVULNERABILITY);
	}

	[Fact]
	public void TrackSpawnsPiecesOfThreeSetsAheadWithObstaclesCoinsDecorAndPowerUps()
	{
		Launch();
		var spawner = Game.Get<SpawnerScript>();
		var seen = new HashSet<string>();
		for (int i = 0; i < 64; i++)
		{
			PassAllPieces();
			Game.Run("enter SpawnForward", "frames 12");
			Assert.True(spawner.currentSpawnPlatform.transform.position.z > Runner.transform.position.z);
			// Records every active piece and object as name without "(Clone)", a slash, and tag,
			// so pieces are matched by name prefix and objects by tag suffix.
			foreach (var g in Host.Objects.Where(g => g.activeInHierarchy)) seen.Add(g.name.Replace("(Clone)", "") + "/" + g.tag);
		}
		foreach (string piece in new[] { "SimpleRoad", "RockSimple", "WoodenSimple", "SimpleHole", "SimpleT", "SimpleLeft", "RockRight" })
			Assert.Contains(seen, s => s.StartsWith(piece + "/"));
		foreach (string tag in new[] { "TreeJump", "TreeSlide", "Flames", "Stumble", "woodenObstacle", "BronzeCoin", "Idol", "DespawnDecor" })
			Assert.Contains(seen, s => s.EndsWith("/" + tag));
		Assert.Contains(seen, s => s.StartsWith("stones/") || s.StartsWith("bushes/"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PassedPiecesAreHiddenWithTheirObstaclesAndCoins()
	{
		Launch();
		// Waits for a SimpleRoad piece with exactly one obstacle attached, so Single below cannot
		// fail.
		BuildTrackUntil(() => Zone("Despawn") is GameObject z && z.transform.parent.name.StartsWith("SimpleRoad")
			&& z.GetComponentInParent<PlatformScript>().obstaclesAttached.Count == 1);
		var road = Zone("Despawn").transform.parent.gameObject;
		var obstacle = road.GetComponent<PlatformScript>().obstaclesAttached.Single();
		var coins = road.GetComponentsInChildren<CoinRotation>();
		Assert.True(obstacle.activeSelf);
		Assert.NotEmpty(coins);
		Play();
		// Leaving the temple hides it, and entering the road's despawn zone hides the road
		// together with its obstacle and coins.
		Game.Run("exit DespawnTemple", "enter Despawn", "frames 1");
		Assert.False(Game.Get<SpawnerScript>().temple.activeSelf);
		Assert.False(road.activeSelf);
		Assert.False(obstacle.activeSelf);
		Assert.All(coins, c => Assert.False(c.gameObject.activeSelf));
	}

	[Theory]
	[InlineData("Jump", "up", "jump", "jumpSound")]
	[InlineData("Slide", "down", "slide", "slideSound")]
	public void ASwipeClearsItsZoneAndPassingItWithoutTheSwipeKills(string zone, string swipe, string anim, string sound)
	{
		Launch();
		BuildTrackUntil(() => Live(zone));
		Play();
		// A swipe between entering and leaving clears the zone; the second pass has no swipe.
		var cleared = Game.Run("enter " + zone, "swipe " + swipe, "frames 10", "exit " + zone, "frames 40");
		Assert.Contains("anim Andy: " + anim, cleared);
		Assert.Contains("sound " + sound, cleared);
		Assert.False(Runner.IsPlayerDead());
		var missed = Game.Run("enter " + zone, "exit " + zone, "frames 40");
		Assert.Contains("sound damageDeadSound", missed);
		AssertScoreMenuShown(missed);
	}

	// The branch kept at a T junction: TJunctionBranchTakenIsKeptAndTheOtherHidden below.
	[Theory]
	[InlineData("right", PlayerDirection.Right, 90f)]
	[InlineData("left", PlayerDirection.Left, 270f)]
	public void SideSwipeAtACornerTurnsTheRunner(string swipe, PlayerDirection direction, float yaw)
	{
		Launch();
		BuildTrackUntil(() => Live("RotationPlace"));
		Play();
		// SetNewMiddle and then RotationPlace put the runner at the corner; the 150 frames let the
		// turn finish. Right ends at yaw 90, left at yaw 270.
		var output = Game.Run("enter SetNewMiddle", "enter RotationPlace", "swipe " + swipe, "frames 150");
		Assert.Equal(direction, RunningScript.PLAYER_DIRECTION);
		Assert.Equal(yaw, Runner.transform.eulerAngles.y, 1);
		Assert.DoesNotContain("anim Andy: stumble", output);
	}

	[Fact]
	public void TiltPicksTheLaneAndASideSwipeStumblesWithTheApeBehindThenASecondOneKills()
	{
		Launch();
		Play();
		// A tilt of -0.2 puts the runner in lane 1 and 0.2 puts it in lane 5.
		Game.Run("tilt -0.2");
		Assert.Equal(1, RunningScript.POSITION_ON_LINE);
		Game.Run("tilt 0.2");
		Assert.Equal(5, RunningScript.POSITION_ON_LINE);
		// After 400 steady frames the ape has fallen away and is hidden.
		Game.Run("tilt 0", "frames 400");
		Assert.False(Ape.activeSelf);
		// A side swipe with no corner stumbles and brings the ape back.
		var stumble = Game.Run("swipe left", "frames 1");
		Assert.Contains("anim Andy: stumble", stumble);
		Assert.Contains("sound damageSound", stumble);
		Assert.Contains("sound roarSound", stumble);
		Assert.True(Ape.activeSelf);
		// A second stumble while the ape is behind ends in its kill animation.
		var second = Game.Run("swipe right", "frames 80");
		Assert.Contains("anim KingKong: JumpKill", second);
		Assert.Contains("sound roarSound", second);
		AssertScoreMenuShown(second);
	}

	[Theory]
	[InlineData("Explosion", null, "explosionSound", "enter Explosion")]
	[InlineData("JumpOrSlide", "Flames", "burnSound", "enter JumpOrSlide", "exit JumpOrSlide")]
	[InlineData("Falling", null, "vodaSplashSound", "enter Falling", "exit Falling")]
	[InlineData("FallingHole", null, "vodaSplashSound", "enter FallingHole")]
	[InlineData("FallingSideHole", null, "vodaSplashSound", "enter FallingSideHole", "frames 1")]
	public void MissingAnObstacleOrHoleKillsAndShowsTheScoreMenu(string zone, string parentTag, string sound, params string[] commands)
	{
		Launch();
		BuildTrackUntil(() => Live(zone, parentTag));
		Play();
		// The fractional distance checks the format of the score menu's distance, which allows up
		// to two decimals.
		UI.distanceRun = 71.21f;
		var output = Game.Run(commands.Append("frames 40").ToArray());
		Assert.Contains("sound " + sound, output);
		AssertScoreMenuShown(output);
		Assert.Matches(@"^\d+(\.\d\d?)? m$", UI.distanceInScore.text);
		string score = UI.scoreInScore.text;
		// After death the runner's collider is off, so the zone has no effect and the score stays
		// as it was.
		Assert.Contains("no contact: the runner's collider is disabled", Game.Run("enter " + zone, "frames 40"));
		Assert.Equal(score, UI.scoreInScore.text);
	}

	// Rules
	[Theory]
	[InlineData(1, 0)]
	[InlineData(1, 25)]
	[InlineData(3, 25)]
	public void ScoreIsDistancePlusFourTimesCoinsTimesTheMultiplier(int multiplier, int coins)
	{
		Launch();
		Play();
		UI.multiplier = multiplier;
		UI.coinsCollected = coins;
		// A side swipe this soon after the start, with the ape still behind, ends the run.
		Game.Run("frames 100", "swipe left", "frames 60");
		Assert.True(UI.scoreMenu.activeSelf);
		// For example, multiplier 3, 25 coins and 100.4 m give (int)301.2 + 300 = 601.
		Assert.Equal(((int)(UI.distanceRun * multiplier) + 4 * coins * multiplier).ToString(), UI.scoreInScore.text);
		Assert.Equal(multiplier + "x", UI.multiplierInScore.text);
		Assert.Equal(coins.ToString(), UI.coinsInScore.text);
	}

	[Theory]
	[InlineData(900, 1f)]
	[InlineData(1500, 1.05f)]
	[InlineData(2500, 1.1f)]
	[InlineData(3500, 1.15f)]
	[InlineData(4500, 1.2f)]
	[InlineData(6000, 1.25f)]
	[InlineData(12000, 1.3f)]
	public void SpeedStepsUpByDistanceAtEachNewPiece(float distance, float speed)
	{
		Launch();
		Play();
		UI.distanceRun = distance;
		// The speed step is applied only when the next piece is laid. For example, 2500 m gives
		// 1.1.
		Game.Run("enter SpawnForward");
		Assert.Equal(speed, RunningScript.SPEED_MULTIPLIER);
	}

	[Theory]
	[InlineData("Jump", null, "enter Jump", "exit Jump")]
	[InlineData("Slide", null, "enter Slide", "exit Slide")]
	[InlineData("Explosion", null, "enter Explosion")]
	[InlineData("JumpOrSlide", "Flames", "enter JumpOrSlide", "exit JumpOrSlide")]
	[InlineData("Falling", null, "enter Falling", "exit Falling")]
	[InlineData("FallingHole", null, "enter FallingHole")]
	[InlineData("FallingSideHole", null, "enter FallingSideHole", "frames 1")]
	public void AZoneMissedWhileInvulnerableDoesNotKill(string zone, string parentTag, params string[] commands)
	{
		// A bought headstart makes the runner invulnerable from the start of the run.
		Launch("HeadStartAvailable\t1");
		BuildTrackUntil(() => Live(zone, parentTag));
		Play();
		Assert.True(RunningScript.INVULNERABILITY_ACTIVE);
		Game.Run(commands.Append("frames 40").ToArray());
		Assert.False(Runner.IsPlayerDead());
		Assert.False(UI.scoreMenu.activeSelf);
	}

	[Fact]
	public void ARockBoundaryLeftMidJumpSparesTheOuterLaneButKillsThereOnTheGround()
	{
		Launch();
		BuildTrackUntil(() => Live("RockBoundary"));
		Play();
		// A boundary passed mid-jump in lane 1 leaves the runner alive in that lane.
		Game.Run("tilt -0.2", "swipe up", "frames 10", "enter RockBoundary", "exit RockBoundary", "frames 60");
		Assert.Equal(1, RunningScript.POSITION_ON_LINE);
		Assert.False(Runner.IsPlayerDead());
		// The same boundary entered on the ground ends in the water.
		var output = Game.Run("enter RockBoundary", "frames 40");
		Assert.Contains("sound vodaSplashSound", output);
		AssertScoreMenuShown(output);
	}

	[Fact]
	public void FromRockHeightTheRunnerEasesDownToTheGround()
	{
		Launch();
		BuildTrackUntil(() => Live("JumpOnRocks"));
		Play();
		Game.Run("enter JumpOnRocks", "swipe up", "frames 6", "exit JumpOnRocks", "frames 100");
		// Coming off rock height, the runner settles at local y -3.8.
		Assert.Equal(-3.8f, Runner.transform.localPosition.y, 3);
		Game.LayTrackUntil("JumpOnSimple");
		Game.Run("enter JumpOnSimple", "exit JumpOnSimple", "frames 20");
		// After a jump onto plain track the runner is partway down, then reaches -4.7 after 300
		// more frames.
		Assert.InRange(Runner.transform.localPosition.y, -4.6f, -3.85f);
		Game.Run("frames 300");
		Assert.Equal(-4.7f, Runner.transform.localPosition.y, 3);
		Assert.False(Runner.IsPlayerDead());
	}

	[Theory]
	[InlineData("DespawnLeft", -1)]
	[InlineData("DespawnRight", 1)]
	public void TJunctionBranchTakenIsKeptAndTheOtherHidden(string branchZone, int side)
	{
		Launch();
		BuildTrackUntil(() => Live("DespawnLeft"));
		// The T piece is the parent of its DespawnLeft zone; both branches are active before the
		// choice.
		var t = Zone("DespawnLeft").GetComponentInParent<PlatformScript>();
		var branches = new[] { t.roadLeft, t.roadRight };
		Assert.All(branches, b => Assert.True(b.activeSelf));
		Play();
		Game.Run("enter " + branchZone, "frames 1");
		Assert.False(t.gameObject.activeSelf);
		// Only the branch entered stays active, and its x relative to the T piece gives the side.
		Assert.Equal(side, Math.Sign(branches.Single(b => b.activeSelf).transform.position.x - t.transform.position.x));
	}

	[Theory]
	[InlineData("left", -1)]
	[InlineData("right", 1)]
	public void SideSwipeOnTheLowWoodenTrackFallsIntoTheWaterOnThatSide(string swipe, int side)
	{
		Launch();
		BuildTrackUntil(() => Live("JumpOnWooden"));
		Play();
		Game.Run("enter JumpOnWooden", "frames 40");
		// On the low wooden track the runner sits below y -4.9.
		Assert.True(Runner.transform.position.y < -4.9f);
		var output = Game.Run("swipe " + swipe, "frames 40");
		Assert.Contains("sound vodaSplashSound", output);
		AssertScoreMenuShown(output);
		// All ragdoll bones but the first move toward the swiped side, measured along the runner's
		// right vector.
		Assert.All(Runner.bones.Skip(1), b => Assert.Equal(side, Math.Sign(Vector3.Dot(b.velocity, Runner.transform.right))));
	}
}
