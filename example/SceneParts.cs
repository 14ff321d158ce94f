// The track of the "Runner" scene: the spawner with its prefabs (built inactive; SpawnerScript
// clones them), the special pieces, starters and long obstacles it uses in place, the temple start
// piece and the decor. A piece runs along its local +z; child 0 is its decor anchor, child 1 (and
// child 2 for a T) is where the next piece starts. Trigger zones carry the tags that
// PlayerTriggerScript compares; a zone's child 0 is the point it reads.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Fills every track field of the spawner. All prefabs are built inactive and take the runner's
	/// transform as playerPosition, while the temple is left active in the scene. The coin
	/// materials are set before the coin prefab so that it can take the bronze one.
	/// </summary>
	static void BuildTrack(SpawnerScript spawner, GameObject andy)
	{
		Transform player = andy.transform;
		spawner.player = andy;
		spawner.minMapPartsInSet = 6;
		spawner.maxMapPartsInSet = 12;
		spawner.numberOfCoins = 120;
		spawner.heightForCoins = 0.9f;
		spawner.chanceOfSpawnPowerUp = 0.25f;
		spawner.coinGolden = new Material("coinGolden");
		spawner.coinSilver = new Material("coinSilver");
		spawner.coinBronze = new Material("coinBronze");

		// Road takes name, start, end and firstAnchor: the simple road starts 10 behind its
		// origin, hands on at z 30 and puts its obstacle anchors at z 2, 10 and 18.
		spawner.simpleRoadPrefab = Road("SimpleRoad", -10, 30, 2, player);
		spawner.rockRoadPrefab = Road("RockSimple", -30, 12, -20, player);
		// A 4-deep boundary zone centred at z -8 on the rock road.
		Zone(spawner.rockRoadPrefab, "RockBoundary", -8, 4);
		spawner.woodenRoadPrefab = Road("WoodenSimple", -30, 9, -20, player);
		Zone(spawner.woodenRoadPrefab, "JumpOnWooden", -27);
		// Turn sides: 1 gives one exit to the right, -1 one to the left, and both together give a
		// T.
		spawner.mapPartsSpecials = new[]
		{
			Turn("SimpleRight", PlatformState.Right, player, 1), Turn("SimpleLeft", PlatformState.Left, player, -1),
			Turn("SimpleT", PlatformState.T, player, -1, 1), Hole(player),
			SideHole("SimpleHoleRight", PlatformState.HoleRight, "FallingSideHoleRight", 1, player),
			SideHole("SimpleHoleLeft", PlatformState.HoleLeft, "FallingSideHole", -1, player)
		};
		spawner.mapPartsRockSpecials = new[]
		{
			Turn("RockRight", PlatformState.RockRight, player, 1), Turn("RockLeft", PlatformState.RockLeft, player, -1),
			Turn("RockT", PlatformState.RockT, player, -1, 1)
		};
		spawner.mapPartsWoodenSpecials = new[]
		{
			Turn("WoodenRight", PlatformState.WoodenRight, player, 1), Turn("WoodenLeft", PlatformState.WoodenLeft, player, -1),
			Turn("WoodenT", PlatformState.WoodenT, player, -1, 1)
		};
		spawner.simpleStarter = Starter("SimpleStarter", PlatformState.SimpleStarter, "JumpOnSimple", player);
		// The rock starter passes the Straight shape, so Starter gives it a SpawnForward zone.
		spawner.rockStarter = Starter("RockStarter", PlatformState.Straight, "JumpOnRocks", player);

		// Each (tag, z) pair becomes a trigger zone, and the end marker sits 1 past the farthest
		// zone, here at z 1.
		spawner.treeJumpPrefab = Obstacle("TreeJump", "TreeJump", ("TutorialJump", -6), ("Jump", 0));
		spawner.treeSlidePrefab = Obstacle("TreeSlide", "TreeSlide", ("TutorialSlide", -6), ("Slide", 0));
		spawner.flamesPrefab = Obstacle("Flames", "Flames", ("JumpOrSlide", 0));
		spawner.stoneStumblePrefab = Obstacle("StoneStumble", "Stumble", ("Stumble", 0));
		spawner.jumpInRockPrefab = Obstacle("RockJump", "TreeJump", ("Jump", 0));
		spawner.slideInRockPrefab = Obstacle("RockSlide", "TreeSlide", ("Slide", 0));
		spawner.slideOrJumpInWoodenPrefab = Obstacle("WoodenLog", "woodenObstacle", ("JumpOrSlide", 0));
		// The bomberman is tagged like the stone and carries an Explosion zone, an end marker at z
		// 1 and an explosion particle child.
		spawner.bombermanPrefab = Go("Bomberman", tag: "Stumble", active: false);
		Zone(spawner.bombermanPrefab, "Explosion", 0);
		Go("end", spawner.bombermanPrefab, 0, 0, 1);
		Add<ParticleSystem>(spawner.bombermanPrefab, "explosion");
		// Multi-part obstacles space their zones 8 apart, so the advanced ones end at z 9 and the
		// pro ones at z 17.
		spawner.advancedObstaclesSimple = new[] { Obstacle("AdvancedTrees", "TreeJump", ("Jump", 0), ("Slide", 8)) };
		spawner.proObstaclesSimple = new[] { Obstacle("ProTrees", "TreeJump", ("Jump", 0), ("Slide", 8), ("Jump", 16)) };
		spawner.advancedObstaclesRock = new[] { Obstacle("AdvancedRocks", "TreeJump", ("Jump", 0), ("Slide", 8)) };
		spawner.proObstaclesRock = new[] { Obstacle("ProRocks", "TreeJump", ("Jump", 0), ("Slide", 8), ("Jump", 16)) };
		spawner.advancedObstaclesWooden = new[] { Obstacle("AdvancedLogs", "woodenObstacle", ("JumpOrSlide", 0), ("JumpOrSlide", 8)) };
		spawner.proObstaclesWooden = new[] { Obstacle("ProLogs", "woodenObstacle", ("JumpOrSlide", 0), ("JumpOrSlide", 8), ("JumpOrSlide", 16)) };

		// The coin is tagged BronzeCoin and has a trigger box, and its CoinRotation reads the
		// runner's transform.
		spawner.coinPrefab = Go("Coin", tag: "BronzeCoin", active: false);
		spawner.coinPrefab.AddComponent<MeshRenderer>().material = spawner.coinBronze;
		spawner.coinPrefab.AddComponent<BoxCollider>().isTrigger = true;
		spawner.coinPrefab.AddComponent<CoinRotation>().playerPosition = player;
		spawner.magnetPrefab = PowerUp("Magnet", "Magnet");
		spawner.idolPrefab = PowerUp("Idol", "Idol");
		spawner.shieldPrefab = PowerUp("Shield", "Invulnerability");

		spawner.forestPrefab = Decor("Forest");
		spawner.cavePrefab = Decor("Cave");
		spawner.decorPrefabs = new[] { Go("Statue", active: false), Go("Ruins", active: false), Go("Bushes", active: false) };

		// The temple sits 5.05 below the origin; its SpawnForward zone at z 2 lies inside its
		// 13-deep DespawnTemple zone centred at z 1.5.
		spawner.temple = Go("Temple", null, 0, -5.05f, 0);
		Go("entrance", spawner.temple, 0, 0, -5);
		Go("end", spawner.temple, 0, 0, 8);
		Zone(spawner.temple, "SpawnForward", 2);
		Zone(spawner.temple, "DespawnTemple", 1.5f, 13);
	}

	/// <summary>
	/// The zone object is named after its tag and raised 1, so its 4-high box covers piece heights
	/// -1 to 3. Its point child sits on the box's far face: a default zone at z 5 puts the point at
	/// z 6 on the piece.
	/// </summary>
	static GameObject Zone(GameObject parent, string tag, float z, float depth = 2, float x = 0, float width = 3)
	{
		var zone = Go(tag, parent, x, 1, z, tag);
		var box = zone.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(width, 4, depth);
		Go("point", zone, 0, 0, depth / 2);
		return zone;
	}

	/// <summary>
	/// Children must be added in this order: decorAnchor is child 0 and the next points are
	/// children 1 and 2, because GetChild(1) becomes positionForDespawn. transformPosDistance is
	/// the start's distance behind the origin, so start -10 gives 10.
	/// </summary>
	static PlatformScript Piece(string name, PlatformState shape, float start, Transform player, params Vector3[] next)
	{
		var go = Go(name, active: false);
		var piece = go.AddComponent<PlatformScript>();
		piece.platformShape = shape;
		piece.transformPosDistance = -start;
		piece.playerPosition = player;
		Go("decorAnchor", go, 2.5f, 0, start / 2);
		foreach (var p in next) Go("next", go, p.x, p.y, p.z);
		piece.positionForDespawn = go.transform.GetChild(1);
		// One object serves as both middleLine and rotationTransform.
		piece.middleLine = piece.rotationTransform = Go("middleLine", go).transform;
		// Four inactive boundary children and two inactive decor children, the decor at x -2.5 and
		// 2.5, halfway back to the start.
		piece.obstacleBoundaries = Enumerable.Range(0, 4).Select(i => Go("obstacleBoundary" + i, go, active: false).transform).ToArray();
		piece.simpleDecors = new[] { Go("stones", go, -2.5f, 0, start / 2, active: false), Go("bushes", go, 2.5f, 0, start / 2, active: false) };
		return piece;
	}

	static GameObject Road(string name, float start, float end, float firstAnchor, Transform player)
	{
		var piece = Piece(name, PlatformState.Forward, start, player, new Vector3(0, 0, end));
		// Three anchors per kind, 8 apart from firstAnchor; all four kinds share the same
		// positions.
		Transform[] Anchors(string kind) => Enumerable.Range(0, 3).Select(i => Go(kind + i, piece.gameObject, 0, 0, firstAnchor + 8 * i).transform).ToArray();
		piece.obstaclesJumpPositions = Anchors("jumpPosition");
		piece.obstaclesSlidePositions = Anchors("slidePosition");
		piece.obstaclesFlamesPositions = Anchors("flamesPosition");
		piece.obstaclesStonePositions = Anchors("stonePosition");
		// SpawnForward sits 2 past the start and Despawn 2 before the end, so the simple road gets
		// them at z -8 and z 28.
		Zone(piece.gameObject, "SpawnForward", start + 2);
		Zone(piece.gameObject, "Despawn", end - 2);
		return piece.gameObject;
	}

	// A corner (one side) or T junction (both sides) 1.5 past its centre; -1 is left, 1 right.
	static GameObject Turn(string name, PlatformState shape, Transform player, params float[] sides)
	{
		// Exits lie at x -1.5 or 1.5, level with the origin. Because child 1 would be an exit,
		// positionForDespawn is moved to the middle line.
		var piece = Piece(name, shape, -8, player, sides.Select(side => new Vector3(1.5f * side, 0, 0)).ToArray());
		var go = piece.gameObject;
		piece.positionForDespawn = piece.middleLine;
		Zone(go, "SetNewMiddle", -5);
		Zone(go, "RotationPlace", 0, 3);
		Zone(go, "FallingHole", 3);
		// A corner has one 1-deep Despawn zone; a T instead has a 1-wide zone 2.5 to each side.
		if (sides.Length == 1) Zone(go, "Despawn", -1, 1);
		else
		{
			Zone(go, "DespawnLeft", 0, 3, -2.5f, 1);
			Zone(go, "DespawnRight", 0, 3, 2.5f, 1);
		}
		return go;
	}

	static GameObject Hole(Transform player)
	{
		var go = Piece("SimpleHole", PlatformState.Hole, -10, player, new Vector3(0, 0, 10)).gameObject;
		// The hole runs from z -10 to z 10, with a 3-deep Falling zone across its middle.
		Zone(go, "Falling", 0, 3);
		Zone(go, "Despawn", 8);
		return go;
	}

	static GameObject SideHole(string name, PlatformState shape, string tag, float side, Transform player)
	{
		var go = Piece(name, shape, -12, player, new Vector3(0, 0, 12)).gameObject;
		Zone(go, "SpawnForward", -10);
		// The falling zone covers only the hole's side: 1.5 wide and centred at 0.75 times side,
		// so x 0 to 1.5 for the right hole and x -1.5 to 0 for the left.
		Zone(go, tag, 0, 6, 0.75f * side, 1.5f);
		Zone(go, "Despawn", 10);
		return go;
	}

	// The first piece of a set: it climbs (or drops) to the set's level; the set 1 starter spawns
	// its follow-on straight by itself.
	static GameObject Starter(string name, PlatformState shape, string climb, Transform player)
	{
		var go = Piece(name, shape, -10, player, new Vector3(0, 0, 10)).gameObject;
		// Only the SimpleStarter shape goes without a SpawnForward zone; the climb zone's tag
		// comes from the caller.
		if (shape != PlatformState.SimpleStarter) Zone(go, "SpawnForward", -8);
		Zone(go, climb, -5);
		Zone(go, "Despawn", 8);
		return go;
	}

	static GameObject Obstacle(string name, string tag, params (string tag, float z)[] zones)
	{
		var go = Go(name, tag: tag, active: false);
		// The start marker sits 1 before z 0. At least one zone is required, since Max throws on
		// an empty list.
		Go("start", go, 0, 0, -1);
		Go("end", go, 0, 0, zones.Max(zone => zone.z) + 1);
		foreach (var (zoneTag, z) in zones) Zone(go, zoneTag, z);
		return go;
	}

	static GameObject PowerUp(string name, string tag)
	{
		var go = Go(name, tag: tag, active: false);
		// Power-ups are trigger boxes tagged by kind; the shield carries the Invulnerability tag.
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<PowerUpsRotation>().canRotate = true;
		return go;
	}

	static GameObject Decor(string name)
	{
		var go = Go(name, active: false);
		// The despawn point is the decor's own origin and the distance is 30; a 6-deep
		// DespawnDecor zone sits at its centre.
		var despawn = go.AddComponent<DespawnDecorScript>();
		despawn.positionForDespawn = Go("despawnPoint", go).transform;
		despawn.distanceForDespawn = 30;
		Zone(go, "DespawnDecor", 0, 6);
		return go;
	}
}
