// The two scenes that Unity's scene files would hold, built in code: "Loader" (SceneLoader only)
// and "Runner". Art is left out. What the scripts read is set here (references, children by index,
// names, tags, trigger zones, array lengths, inspector numbers); every other reference gets a
// blank object from Fill. Objects are created in the order that lets the singletons wake first.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Each name maps to a builder that Host.LoadScene runs; the loader scene is a single object
	/// holding SceneLoader.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene("Loader", () => new GameObject("SceneLoader").AddComponent<SceneLoader>());
		Host.RegisterScene("Runner", BuildRunner);
	}

	/// <summary>
	/// Parenting keeps local coordinates, so x, y and z are applied relative to the parent
	/// afterwards; activation comes last, after the tag and the position.
	/// </summary>
	static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null, bool active = true)
	{
		var go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Creates a child object at the given local position and returns the new component.
	/// </summary>
	static T Add<T>(GameObject parent, string name, float x = 0, float y = 0, float z = 0) where T : Component, new() => Go(name, parent, x, y, z).AddComponent<T>();

	/// <summary>
	/// Fill skips component types from this assembly, which holds the game's own scripts.
	/// </summary>
	static readonly Assembly Game = typeof(UIController).Assembly;

	/// <summary>
	/// Gives every empty inspector reference of a behaviour (public or [SerializeField], not hidden)
	/// whose type is an engine or plug-in component, GameObject, Material, Texture or AudioClip a
	/// blank object named after the field. Arrays and the game's own scripts are set by hand.
	/// </summary>
	public static T Fill<T>(T behaviour) where T : Component
	{
		// Walks from the concrete type up to MonoBehaviour, with DeclaredOnly so each level's
		// fields are seen once; private fields count only when they carry SerializeField.
		for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				Type t = f.FieldType;
				// A field that already holds a value is kept, which is why hand-set references
				// come before each Fill call.
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector)) || f.GetValue(behaviour) != null) continue;
				// Collider and Renderer are abstract, so they become a BoxCollider and a
				// MeshRenderer; any other type, such as numbers, strings and arrays, gives null
				// and stays unset.
				object blank = t == typeof(Material) ? new Material(f.Name) : t == typeof(Texture) ? new Texture(f.Name)
					: t == typeof(AudioClip) ? new AudioClip(f.Name)
					: t == typeof(GameObject) ? Go(f.Name, behaviour.gameObject)
					: t == typeof(Transform) ? Go(f.Name, behaviour.gameObject).transform
					: typeof(Component).IsAssignableFrom(t) && t.Assembly != Game
						? Go(f.Name, behaviour.gameObject).AddComponent(t == typeof(Collider) ? typeof(BoxCollider) : t == typeof(Renderer) ? typeof(MeshRenderer) : t)
					: null;
				if (blank != null) f.SetValue(behaviour, blank);
			}
		return behaviour;
	}

	static void BuildRunner()
	{
		// One material shared by UIController and RunningScript.
		var andyMaterial = new Material("andyMaterial");

		// The UI is built first: AchievementController's Awake raises
		// UIController.Instance.multiplier, starting from the 1 set below, once for each
		// achievement already completed.
		var uiGo = Go("UI");
		var ui = uiGo.AddComponent<UIController>();
		ui._uiAnimator = uiGo.AddComponent<Animator>();
		// Registers TriggerPlayerRunning at 0.5 into the MainMenuOutToGame clip.
		ui._uiAnimator.AddEvent("MainMenuOutToGame", 0.5f, "TriggerPlayerRunning");
		ui.notificationSender = uiGo.AddComponent<NotificationSender>();
		var uiCamera = Add<Camera>(uiGo, "UICamera");
		ui.multiplier = 1;
		ui.andyMaterial = andyMaterial;
		// Five skin textures; the two scrolls get five and seven icons.
		ui.andyTextures = Enumerable.Range(0, 5).Select(i => new Texture("andySkin" + i)).ToArray();
		ui.optionsMenu = Go("optionsMenu", uiGo);
		Fill(Go("Tutorial", ui.optionsMenu).AddComponent<RadioButtonScript>());
		ui.skinsScroll = Scroll(uiGo, "skinsScroll", 5);
		ui.assetsScroll = Scroll(uiGo, "assetsScroll", 7);
		ui.IdolUpgradeBar = Sprites(uiGo, "idolUpgradeBar", 5);
		ui.MagnetUpgradeBar = Sprites(uiGo, "magnetUpgradeBar", 5);
		ui.InvulnerabilityUpgradeBar = Sprites(uiGo, "invulnerabilityUpgradeBar", 5);
		ui.CoinsUpgradeBar = Sprites(uiGo, "coinsUpgradeBar", 5);
		ui.ingameUI = new[] { Go("coinsPanel", uiGo), Go("scorePanel", uiGo) };
		ui.ressurectionButton = Button(uiGo, "ressurectionButton");
		ui.headstartButton = Button(uiGo, "headstartButton");
		ui.nightCost = Go("nightCost", uiGo);
		ui.rainyCost = Go("rainyCost", uiGo);
		CostText(ui.nightCost, "nightCostText");
		CostText(ui.rainyCost, "rainyCostText");
		ui.idolUpgradeCost = CostText(uiGo, "idolUpgradeCost");
		ui.magnetUpgradeCost = CostText(uiGo, "magnetUpgradeCost");
		ui.invulnerabilityUpgradeCost = CostText(uiGo, "invulnerabilityUpgradeCost");
		ui.coinUpgradesUpgradeCost = CostText(uiGo, "coinUpgradesUpgradeCost");
		ui.resurrectionCost = CostText(uiGo, "resurrectionCost");
		ui.headStartCost = CostText(uiGo, "headStartCost");
		ui.skinCost = CostText(uiGo, "skinCost");
		ui.assetCost = CostText(uiGo, "assetCost");
		ui.idolInUI = Add<PowerUpsRotation>(uiGo, "idolInUI").gameObject;
		ui.magnetInUI = Add<PowerUpsRotation>(uiGo, "magnetInUI").gameObject;
		ui.invulnerabilityInUI = Add<PowerUpsRotation>(uiGo, "invulnerabilityInUI").gameObject;
		ui.coinUpgradeInUI = Add<PowerUpsRotation>(uiGo, "coinUpgradeInUI").gameObject;
		ui.immortalityInUI = Add<PowerUpsRotation>(uiGo, "immortalityInUI").gameObject;
		// Fill comes after the hand-set fields so they are kept; the next lines use references it
		// has just created, such as distanceInDistanceBar and tutorialText.
		Fill(ui);
		// The distance bar is hidden between banners (its clip shows it); the new-best banners
		// wait for it to be hidden.
		ui.distanceInDistanceBar.gameObject.SetActive(false);
		// The UI's small effects (in Unity its clips move the alpha values): the tutorial text and
		// swipe arrow fade, the play button and the daily bonus coin spin.
		ui.tutorialText.gameObject.AddComponent<TextMeshProAlpha>().alphaValue = 1;
		ui.tutorialSwipeDirection.gameObject.AddComponent<AlphaSlicedSpriteController>().alpha = 1;
		Add<PlayButtonRotate>(uiGo, "PlayButton");
		var dailyCoin = Add<tk2dSprite>(uiGo, "DailyCoin");
		dailyCoin.gameObject.AddComponent<CoinInDailyRewardRotation>();
		dailyCoin.gameObject.AddComponent<AlphaSpriteController>().alpha = 1;

		var audioGo = Go("Audio");
		var audio = audioGo.AddComponent<AudioControllerScript>();
		audio.mainMusicsource = Add<AudioSource>(audioGo, "mainMusicsource");
		// The music source loops; the three coin clips and both volume sliders are set by hand
		// before Fill.
		audio.mainMusicsource.loop = true;
		audio.coinsSounds = Enumerable.Range(0, 3).Select(i => new AudioClip("coinsSounds" + i)).ToArray();
		audio.musicVolume = Slider("MusicSlider", uiCamera);
		audio.soundVolume = Slider("SoundSlider", uiCamera);
		Fill(audio);

		BuildAchievements(Go("Achievements").AddComponent<AchievementController>());
		// LanguageControllerScript has to exist only by the time AchievementController.Start reads
		// its texts, so it can be created after the achievements.
		Go("Language").AddComponent<LanguageControllerScript>();

		var bar = Go("CoinBar").AddComponent<CoinBarController>();
		// increaseValue, the UI camera and the three coin colours, given as RGB in 0 to 1, are set
		// by hand.
		bar.increaseValue = 0.1f;
		bar.uiCamera = uiCamera;
		bar.bronzeColor = new Color(0.8f, 0.5f, 0.2f);
		bar.silverColor = new Color(0.75f, 0.75f, 0.75f);
		bar.goldColor = new Color(1, 0.84f, 0);
		// Two target points on the bar object, 4 to the right and 3 or 2.5 up.
		bar.positionForCoinsToMove = Go("positionForCoinsToMove", bar.gameObject, 4, 3, 0).transform;
		bar.semenoVrch = Go("semenoVrch", bar.gameObject, 4, 2.5f, 0).transform;
		bar.coinToMovePrefab = Go("CoinToMove", active: false);
		bar.coinToMovePrefab.AddComponent<tk2dSprite>();
		bar.coinToMovePrefab.AddComponent<CoinMoveToBarScript>();
		// The flying idol starts inactive; its playerTransform is set further down, once Andy
		// exists.
		bar.idolForMovingFromBarToPlayer = Go("FlyingIdol", bar.gameObject, active: false);
		var flyingIdol = bar.idolForMovingFromBarToPlayer.AddComponent<IdolMovingScript>();

		Fill(Go("Graphics").AddComponent<GraphicsSettingsController>());

		// The rig sits at the runner's height of -4.7; the main camera is 1.2 up and 2.5 behind
		// it, pitched 6 degrees down.
		var rigGo = Go("CameraRig", null, 0, -4.7f, 0);
		var rig = rigGo.AddComponent<CameraMovementScript>();
		rig.animator = rigGo.AddComponent<Animator>();
		var mainCamera = Add<Camera>(rigGo, "MainCamera", 0, 1.2f, -2.5f);
		mainCamera.tag = "MainCamera";
		mainCamera.transform.localRotation = Quaternion.Euler(6, 0, 0);
		rig.targetAfterDie = Go("CameraTargetAfterDie").transform;
		// Camera clip events: GameStart sends StartRunning at 1 and TurnOffAnimator at 1.1, and
		// the Intro trigger is set while the scene is built.
		rig.animator.AddEvent("Intro", 1.5f, "MainMenuIn");
		rig.animator.AddEvent("ToMenu", 1f, "MainMenuIn");
		rig.animator.AddEvent("GameStart", 1f, "StartRunning");
		rig.animator.AddEvent("GameStart", 1.1f, "TurnOffAnimator");
		rig.animator.SetTrigger("Intro");
		// mainCamera is assigned before Fill(bar) so Fill does not replace it with a blank camera.
		bar.mainCamera = mainCamera;
		Fill(bar);

		var andyGo = Go("Andy", null, 0, -4.7f, 0);
		// The capsule spans y 0 to 1.8 above the feet, from centre 0.9 and height 1.8, with a
		// radius of 0.3.
		var capsule = andyGo.AddComponent<CapsuleCollider>();
		capsule.center = new Vector3(0, 0.9f, 0);
		capsule.height = 1.8f;
		capsule.radius = 0.3f;
		// A kinematic rigidbody lets the collider raise trigger messages without physics moving
		// the runner.
		andyGo.AddComponent<Rigidbody>().isKinematic = true;
		var andyAnimator = andyGo.AddComponent<Animator>();
		// In both jump and slide, the end event comes before SetCanJumpAndSlideTrue: 0.7 then
		// 0.75, and 0.8 then 0.85.
		andyAnimator.AddEvent("jump", 0.1f, "EventJumpStarted");
		andyAnimator.AddEvent("jump", 0.7f, "EventJumpEnded");
		andyAnimator.AddEvent("jump", 0.75f, "SetCanJumpAndSlideTrue");
		andyAnimator.AddEvent("slide", 0.05f, "EventSlideStarted");
		andyAnimator.AddEvent("slide", 0.8f, "EventSlideEnded");
		andyAnimator.AddEvent("slide", 0.85f, "SetCanJumpAndSlideTrue");
		var run = andyGo.AddComponent<RunningScript>();
		run.enabled = false;
		// Head sits 0.4 above Spine, which sits 0.3 above Hips at 0.9.
		var hips = Bone("Hips", andyGo, 0, 0.9f);
		var spine = Bone("Spine", hips, 0, 0.3f);
		var head = Bone("Head", spine, 0, 0.4f);
		Bone("UpperArmL", spine, -0.25f, 0.2f);
		Bone("LowerArmL", spine, -0.5f, 0.2f);
		Bone("UpperArmR", spine, 0.25f, 0.2f);
		Bone("LowerArmR", spine, 0.5f, 0.2f);
		Bone("UpperLegL", hips, -0.15f, -0.4f);
		Bone("UpperLegR", hips, 0.15f, -0.4f);
		// Six accessories hang on the head.
		ui.andyAssets = Enumerable.Range(1, 6).Select(i => Go("accessory" + i, head)).ToArray();
		var trigger = andyGo.AddComponent<PlayerTriggerScript>();
		// col is the root capsule, the same collider that Program's Touch finds with
		// GetComponent<Collider>.
		trigger.col = capsule;
		trigger._hipsPosition = hips.transform;
		trigger.andyPosition = andyGo.transform;
		rig.target = Go("CameraTarget", andyGo).transform;
		rig.runningScript = run;

		// King Kong waits inactive 3 behind the runner; KillEmAll is sent at 0.8 into JumpKill.
		var kingKong = Go("KingKong", null, 0, -4.7f, -3, active: false);
		kingKong.AddComponent<KingKongKillScript>().runningScript = run;
		var kingKongAnimator = kingKong.AddComponent<Animator>();
		kingKongAnimator.AddEvent("JumpKill", 0.8f, "KillEmAll");

		run.playerTexture = andyMaterial;
		run.uiCamera = uiCamera;
		run.cameraMovement = rig;
		run.kingKong = kingKong;
		run.kingKongAnimator = kingKongAnimator;
		run.kingKongDistancePos = Go("KingKongDistancePos", andyGo, 0, 0, -3).transform;
		run.timeForRefreshFromStumble = 3;
		// Fill runs only after every hand-set reference of RunningScript is in place.
		Fill(run);
		ui.runningScript = run;
		ui.cameraMovementScript = rig;
		flyingIdol.playerTransform = andyGo.transform;

		// The track comes last, once Andy exists to serve as every piece's player transform.
		BuildTrack(Go("Spawner").AddComponent<SpawnerScript>(), andyGo);
	}

	static ScrollInStoreForSkinsScript Scroll(GameObject parent, string name, int icons)
	{
		var scroll = Add<ScrollInStoreForSkinsScript>(parent, name);
		// Icons are laid 1.3 apart along x.
		for (int i = 0; i < icons; i++) Add<tk2dSprite>(scroll.gameObject, "icon" + i, 1.3f * i);
		return scroll;
	}

	static tk2dSprite[] Sprites(GameObject parent, string name, int count) =>
		Enumerable.Range(0, count).Select(i => Add<tk2dSprite>(parent, name + i)).ToArray();

	static GameObject Button(GameObject parent, string name)
	{
		var button = Go(name, parent);
		// A collider on the button object, with a sliced sprite child.
		button.AddComponent<BoxCollider>();
		Add<tk2dSlicedSprite>(button, name + "Sprite");
		return button;
	}

	static TextMeshPro CostText(GameObject parent, string name)
	{
		var text = Add<TextMeshPro>(parent, name);
		// Every cost text carries InsufficientScript.
		text.gameObject.AddComponent<InsufficientScript>();
		return text;
	}

	static SliderScript Slider(string name, Camera uiCamera)
	{
		var slider = Go(name).AddComponent<SliderScript>();
		slider.uiCamera = uiCamera;
		Go("knob", slider.gameObject);
		return slider;
	}

	static GameObject Bone(string name, GameObject parent, float x, float y)
	{
		var bone = Go(name, parent, x, y);
		// Each bone is a kinematic body with a 0.2 by 0.3 by 0.2 box.
		bone.AddComponent<Rigidbody>().isKinematic = true;
		bone.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.3f, 0.2f);
		return bone;
	}

	static void BuildAchievements(AchievementController achievements)
	{
		// Field names and thresholds per kind. The number of entries in each kind must match its
		// row in AchievementController's text tables, six for distanceInOneGame, since that class
		// indexes the rows by entry.
		var kinds = new (string field, int[] conditions)[]
		{
			("distanceInOneGame", new[] { 500, 1000, 2000, 3000, 5000, 10000 }),
			("distanceLifetime", new[] { 100000, 250000, 500000, 750000, 1000000 }),
			("coinsInOneGame", new[] { 100, 250, 500, 750, 1000, 1500, 2500 }),
			("coinsLifetime", new[] { 10000, 50000, 100000, 250000 }),
			("powerUpsFullyUpgraded", new[] { 1, 4 }),
			("magnetsInOneGame", new[] { 2, 10 }),
			("invulnerabilitiesInOneGame", new[] { 7 }),
			("idolsInOneGame", new[] { 15 }),
			("skinsBought", new[] { 1, 2, 4 }),
			("abilitiesInOneGame", new[] { 7, 15 }),
			("abilitiesLifetime", new[] { 1000 }),
			("scoreInOneGame", new[] { 5000, 10000, 25000, 50000 }),
			("gamesPlayed", new[] { 10, 50, 100, 250, 500 }),
			("ranWithoutPowerUp", new[] { 1000, 2000, 5000 }),
			("gameOverWithMagnet", new[] { 1 }),
			("missedPowerUpsInOneGame", new[] { 3, 7 }),
			("fallsIntoWater", new[] { 5 }),
			("closeUpsInOneGame", new[] { 5 }),
			("ranWithoutAnyCoin", new[] { 1500 }),
			("ranWithoutTripping", new[] { 1750 }),
			("headstartsUsed", new[] { 1, 20 }),
			("ressurectionsUsed", new[] { 1, 15 }),
		};
		foreach (var (field, conditions) in kinds)
			typeof(AchievementController).GetField(field).SetValue(achievements, conditions.Select((condition, i) =>
			{
				// Entries are children named after the field plus their index, so coinsInOneGame2
				// gets condition 500.
				var entry = Add<AchievementData>(achievements.gameObject, field + i);
				entry.condition = condition;
				// A trophy not yet won is shown dimmed; SetToComplete makes it full white.
				Fill(entry).trophy.color = new Color(0.4f, 0.4f, 0.4f, 0.5f);
				return entry;
			}).ToArray());
	}
}
