/*
 * Drives the player character: touch swipes (through Lean Touch) and device tilt are turned into
 * lane position, jumps, slides, 90° turns at junctions and stumbles, and the character is moved
 * forward every physics step. OnFingerSwipe only records intent in flags, the queued action and
 * stumble state. Update turns that intent into animation triggers and sideways easing. FixedUpdate
 * applies forward motion, power-up countdowns, the chaser object's pursuit, height changes and
 * turns. Most run state sits in public static fields shared by every instance and open to any
 * script. A death method ragdolls the body and then restarts the tutorial, revives through
 * RevivePlayer or opens the score menu, and MovePlayerToStarterPos and ResetEverything restore the
 * start state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lean.Touch;

/// <summary>
/// Needs an Animator on the same object, at least one Collider among this object and its children,
/// and all particle, chaser and camera references assigned, because Awake and the reset paths use
/// each of them without checks.
/// </summary>
public class RunningScript : MonoBehaviour {
	/// <summary>
	/// Set to opaque white on start, reset and revive, and darkened to 0.3 grey by the explosion
	/// and burn deaths.
	/// </summary>
	public Material playerTexture;
	public GameObject body;
	/// <summary>
	/// Awake refills this with every Rigidbody on this object and its children, replacing any
	/// Inspector value. The death methods make these bodies physical, and the reset paths make them
	/// kinematic again.
	/// </summary>
	public Rigidbody[] bones;
	/// <summary>
	/// Awake also refills this. Element 0 is the only collider left on while running, and the rest
	/// are enabled only while the body is ragdolled. An empty result would make every access to
	/// element 0 throw.
	/// </summary>
	public Collider[] collidersInChildren;

	[Header ("Reference to UI camera")]
	public Camera uiCamera;

	[Header ("Reference to camera movement script")]
	public CameraMovementScript cameraMovement;

	[Header ("KingKong")]
	public GameObject kingKong;
	public Animator kingKongAnimator;
	/// <summary>
	/// Marker that the chaser copies for position and rotation during a chase. Moving its
	/// localPosition along z changes the gap between chaser and player.
	/// </summary>
	public Transform kingKongDistancePos;

	[Header ("Refresh from stumble time")]
	public float timeForRefreshFromStumble;

	[Header ("Particles")]
	public ParticleSystem slideDust;
	public ParticleSystem jumpDust;
	public ParticleSystem waterPlop;
	/// <summary>
	/// Update shows or hides the magnet pair to follow MAGNET_ACTIVE, and the invulnerability pair
	/// to follow the invulnerability flags.
	/// </summary>
	public ParticleSystem magnetParticle;
	public ParticleSystem magnetParticleIn;
	public ParticleSystem invulnerabilityParticleGlow;
	public ParticleSystem invulnerabilityParticlesTrail;

	[Header ("Min length for swipe")]
	public int minLength;

	/// <summary>
	/// Shared run state. Each static has one copy for the whole game. ResetEverything and
	/// MovePlayerToStarterPos return most of them to the values given here.
	/// </summary>
	public static Quaternion PLAYER_ROTATION = Quaternion.identity;
	/// <summary>
	/// Current heading, which decides the forward and sideways world axes. Forward runs along +z
	/// with x sideways, Right along +x with z sideways, Backward along -z and Left along -x.
	/// </summary>
	public static PlayerDirection PLAYER_DIRECTION = PlayerDirection.Forward;
	/// <summary>
	/// While true, a horizontal swipe asks for a turn instead of causing a lane-change stumble.
	/// </summary>
	public static bool CAN_ROTATE = false;
	/// <summary>
	/// Junction point. A pending turn fires once the player is within
	/// DISTANCE_TO_TRANSFORM_FOR_ROTATION of it on both x and z.
	/// </summary>
	public static Vector3 POSITION_FOR_ROTATE = Vector3.zero;
	public static bool FALLING = false;
	public static bool POSITION_FOR_JUMP = false;
	public static bool JUMP_STARTED = false;
	public static bool POSITION_FOR_SLIDE = false;
	public static bool SLIDE_STARTED = false;
	public static bool POSITION_JUMP_ON_ROCKS = false;
	public static bool POSITION_JUMP_ON_SIMPLE_FROM_WOODEN = false;
	public static bool POSITION_JUMP_ON_SIMPLE_FROM_ROCK = false;
	public static bool POSITION_JUMP_ON_WOODEN = false;
	/// <summary>
	/// Starts true, and OnEnable and ResetEverything set it true again. The first live, unpaused
	/// FixedUpdate of a run therefore takes the stumble branch, which brings the chaser on and
	/// slows the runner.
	/// </summary>
	public static bool STUMBLED = true;
	/// <summary>
	/// True while speed recovers after a stumble. A second stumble during this window starts the
	/// chaser's kill jump instead of a new chase.
	/// </summary>
	public static bool REFRESHING_AFTER_STUMBLE = false;

	public static Vector3 POSITION_TO_LERP_ON = Vector3.zero;
	/// <summary>
	/// Lane index from 1 to 5, with 3 in the centre. While the player is alive, Update rewrites it
	/// from tilt every frame and maps it to a sideways offset of -0.6, -0.3, 0, 0.3 or 0.6.
	/// </summary>
	public static int POSITION_ON_LINE = 3;
	/// <summary>
	/// Pending turn requests. A swipe sets them and FixedUpdate clears them when the turn is taken.
	/// </summary>
	public static bool MOVE_RIGHT = false;
	public static bool MOVE_LEFT = false;
	/// <summary>
	/// Lane centre copied into currentPositionOfMiddle when a turn is taken or while a height
	/// transition runs.
	/// </summary>
	public static Vector3 NEW_POSITION_OF_MIDDLE = Vector3.zero;

	/// <summary>
	/// Awake fills both with the animators, so that any script can set triggers without holding a
	/// reference.
	/// </summary>
	public static Animator ANIM;
	public static Animator KINGKONG_ANIM;
	public static bool GAME_PAUSED = false;
	Animator _anim;
	public static bool MAGNET_ACTIVE = false;
	public static bool MAGNET_COLLECTED_IN_GAME = false;
	public static bool INVULNERABILITY_ACTIVE = false;
	public static bool INVULNERABILITY_COLLECTED_IN_GAME = false;
	public static bool JUMP_ON_ROCK = false;
	public static bool JUMP_ON_SIMPLE = false;
	public static bool IMMORTALITY_ACTIVE = false;
	public static bool HEADSTART_AVAILABLE = false;
	public static bool COIN_UPGRADE_ACTIVE = false;
	public static bool REFRESH_AFTER_DEATH = false;
	public static bool TURN_LEFT_WHEN_DEAD = false;
	public static float DISTANCE_TO_TRANSFORM_FOR_ROTATION;
	public static bool MAGNET_PLAYER_ABILITY_ON = false;
	public static bool INVULNERABILITY_PLAYER_ABILITY_ON = false;
	public static bool IMMORTALITY_PLAYER_ABILITY_ON = false;
	/// <summary>
	/// Remaining magnet distance, counted down in FixedUpdate. Awake stores the starting value (250
	/// unless changed before Awake), and expiry and resets restore it.
	/// </summary>
	public static float DISTANCE_MAGNET = 250f;
	/// <summary>
	/// Remaining invulnerability distance, counted down in FixedUpdate. The starting value is
	/// stored in Awake for resets, but expiry refills it from UIController instead.
	/// </summary>
	public static float DISTANCE_INVULNERABILITY = 250f;
	public static bool RESET_IN_PLAYER_TRIGGER = false;
	/// <summary>
	/// Multiplies the forward step and the distance counters in FixedUpdate. The reset paths put it
	/// back to 1.
	/// </summary>
	public static float SPEED_MULTIPLIER = 1f;

	/// <summary>
	/// While true, FixedUpdate pulls the chaser toward the player each physics step. A stumble
	/// during recovery sets it, and PlayerDieAfterKingKongAttack clears it.
	/// </summary>
	public static bool KINGKONG_JUMP_FOR_KILL = false;
	public static bool KINGKONG_IN_AIR = false;

	Vector3 lastPosition;
	int counter = 0;
	bool isDown = false;
	float startX = 0f;
	float startY = 0f;
	int countMove = 0;
	float yStarter = 0f;
	float xStarter = 0f;
	bool jump = false;
	/// <summary>
	/// True from a death until revival or restart. FixedUpdate does nothing while it is set, and
	/// Update stops reading tilt into the lane.
	/// </summary>
	bool playerDead = false;
	/// <summary>
	/// Lane-centre reference. Update eases the sideways axis toward it plus _fLaneOffset.
	/// </summary>
	Vector3 currentPositionOfMiddle = Vector3.zero;
	Vector3 _v3StarterPlayerPosition;
	Quaternion _qStarterPlayerRotation;
	bool _sNextAnimmova = true;
	bool _bCanSlide = true;
	bool _bCanJump = true;
	bool _bWasTriggeredStumble = false;
	/// <summary>
	/// Queued action: "jump", "slide" or null. A swipe fills it only when it is empty, and Update
	/// consumes it when the action is allowed.
	/// </summary>
	string _sNextAnim = null;
	[HideInInspector]
	public float currentRotation;
	/// <summary>
	/// Device tilt on x, read in FixedUpdate and mapped to a lane in Update.
	/// </summary>
	float accelerometerValue = 0f;
	float accelerationSpeed = 3f;
	/// <summary>
	/// Scale applied to the forward step while jumping at a jump point: 1.3 for a far target,
	/// otherwise 1.
	/// </summary>
	float _fTranslateKoeficient = 1f;

	/// <summary>
	/// First chase phase after a stumble, during which the chaser closes in. It lasts 13 physics
	/// steps, counted by _iCounterForRun.
	/// </summary>
	bool _bKingKongRun = false;
	/// <summary>
	/// Second chase phase, during which the chaser follows the marker until recovery from the
	/// stumble ends.
	/// </summary>
	bool _bKingKongRunConstant = false;
	int _iCounterForRun = 0;
	/// <summary>
	/// Seconds since the last stumble, accumulated only while REFRESHING_AFTER_STUMBLE is set.
	/// </summary>
	float _fCounterForRefreshFromStumble;
	/// <summary>
	/// Divisor of the forward step. At 5 the step is 0.2 units at SPEED_MULTIPLIER 1. A stumble
	/// raises it to 7, about 0.143 units, and recovery lowers it back to 5.
	/// </summary>
	float _fDivideMultiplierForSpeed = 5f;

	/// <summary>
	/// Saved local gaps of the chaser marker: the starting gap and the close gap used right after a
	/// stumble.
	/// </summary>
	Vector3 _v3StarterKingKongDistance;
	Vector3 _v3CloseKingKongDistance;

	bool _bCanSwipe = true;

	/// <summary>
	/// Starting magnet and invulnerability distances, saved in Awake so they can be restored later.
	/// </summary>
	float _fDistanceWithMagnetStarter;
	float _fDistanceBoostStarter;

	/// <summary>
	/// Remember whether each particle set is shown, so Update switches them only when the state
	/// changes.
	/// </summary>
	bool _bMagnetParticlesOn;
	bool _bInvulnerabilityParticlesOn;

	/// <summary>
	/// Ensures the kill jump starts at most once per life. The reset and revive paths clear it.
	/// </summary>
	bool _bKilledByKingkong = false;

	/// <summary>
	/// Sideways offset from the lane centre for the current lane. Update sets it and uses it in the
	/// same frame.
	/// </summary>
	float _fLaneOffset;

	/// <summary>
	/// Caches components and the starting transforms, gaps and distances that every later reset
	/// reads back, so it must run before any reset.
	/// </summary>
	void Awake () {
		_anim = GetComponent<Animator> ();
		RunningScript.ANIM = _anim;
		RunningScript.KINGKONG_ANIM = kingKongAnimator;
		// Junction tolerance in world units on each of x and z. Resets restore 0.7 after
		// invulnerability ends.
		RunningScript.DISTANCE_TO_TRANSFORM_FOR_ROTATION = 0.7f;
		_fDistanceWithMagnetStarter = RunningScript.DISTANCE_MAGNET;
		_fDistanceBoostStarter = RunningScript.DISTANCE_INVULNERABILITY;
		// The marker is first put on the chaser, so the saved local position is the chaser's
		// actual starting gap.
		kingKongDistancePos.position = kingKong.transform.position;
		_v3StarterKingKongDistance = kingKongDistancePos.localPosition;
		// The close gap keeps the starting x and y and sets local z to -0.06. It is used when the
		// chaser moves in after a stumble.
		_v3CloseKingKongDistance = new Vector3 (_v3StarterKingKongDistance.x, _v3StarterKingKongDistance.y, -0.06f);
		_v3StarterPlayerPosition = transform.position;
		_qStarterPlayerRotation = transform.rotation;
		currentPositionOfMiddle = transform.position;
		RunningScript.PLAYER_ROTATION = transform.rotation;
		playerTexture.color = new Color (1,1,1,1);
		bones = GetComponentsInChildren<Rigidbody> ();
		_anim = GetComponent<Animator> ();
		collidersInChildren = GetComponentsInChildren<Collider> ();
		// Every collider is switched off and then element 0 alone is switched back on, so the limb
		// colliders stay off while the animated body runs.
		foreach(Collider col in collidersInChildren) {
			col.enabled = false; 
		}  
		collidersInChildren[0].enabled = true;
		_anim.SetTrigger ("run");
		// Both effects start hidden. The _b…ParticlesOn flags default to false, which matches.
		MagnetParticlesOff ();
		InvulnerabilityParticlesOff ();
	}

	/// <summary>
	/// Each enable starts a fresh run. It resets state, subscribes to swipes, counts a played game
	/// and rewinds the tutorial to stage 0. OnDisable removes the handler, so enabling again does
	/// not add a second subscription.
	/// </summary>
	void OnEnable () {
		ResetEverything ();
		RunningScript.STUMBLED = true;
		_bKilledByKingkong = false;
		LeanTouch.OnFingerSwipe += OnFingerSwipe;
		AchievementController.Instance.AddPlayedGame ();
		if (UIController.Instance.tutorialOn) {
			UIController.Instance.tutorialStage = 0;
		}
		if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage > 5) {
			UIController.Instance.tutorialOn = false;
			UIController.Instance.tutorialStage = 0;
		}
	}

	public bool IsPlayerDead () {
		return playerDead; 
	}

	/// <summary>
	/// JUMP_STARTED combines with POSITION_FOR_JUMP in FixedUpdate to pick the jump-point movement
	/// branch.
	/// </summary>
	public void EventJumpStarted () {
		RunningScript.JUMP_STARTED = true;
		AudioControllerScript.Instance.PlayJump ();
	}

	/// <summary>
	/// Landing clears JUMP_STARTED, so FixedUpdate goes back to the normal movement branch.
	/// </summary>
	public void EventJumpEnded () {
		jumpDust.Play ();
		RunningScript.JUMP_STARTED = false;
		AudioControllerScript.Instance.PlaySlideAfterJump ();
	}

	/// <summary>
	/// SLIDE_STARTED is cleared again by EventSlideEnded, SetCanJumpAndSlideTrue and the
	/// queued-action code in Update.
	/// </summary>
	public void EventSlideStarted () {
		slideDust.Play ();
		RunningScript.SLIDE_STARTED = true;
		AudioControllerScript.Instance.PlaySlide ();
	}

	public void EventSlideEnded () {
		RunningScript.SLIDE_STARTED = false;
	}

	protected virtual void OnDisable () {
		LeanTouch.OnFingerSwipe -= OnFingerSwipe;
	}

	/// <summary>
	/// Sorts a swipe by its dominant axis: left when x &lt; -|y|, right when x &gt; |y|, down when
	/// y &lt; -|x| and up when y &gt; |x|. An exact diagonal matches none of these. The swipe is
	/// ignored while paused and unless Lean Touch reports exactly one finger.
	/// </summary>
	public void OnFingerSwipe (LeanFinger finger) {
		if (RunningScript.GAME_PAUSED) return;
		if (LeanTouch.GetFingers(false, 0, null).Count == 1)
		{
			var swipe = finger.SwipeScreenDelta;

			// Left or right?
			if (swipe.x < -Mathf.Abs (swipe.y)) {
				// If a turn is available and invulnerability is off, a left swipe records a turn
				// request, unless the camera's rotation has already started. FixedUpdate takes the
				// turn once the player reaches the junction.
				if (RunningScript.CAN_ROTATE && !RunningScript.INVULNERABILITY_ACTIVE) {
					if (!CameraMovementScript.ROTAION_STARTED) {
						RunningScript.MOVE_LEFT = true;
						RunningScript.MOVE_RIGHT = false;
					} 
					isDown = false;
				} else {
					// Otherwise a sideways swipe becomes a stumble. The runner is snapped to the
					// outer left offset and STUMBLED is raised. Invulnerability ignores the swipe,
					// and _bWasTriggeredStumble allows only one snap until FixedUpdate sees button
					// 0 released.
					if (!RunningScript.INVULNERABILITY_ACTIVE) {
						if (!_bWasTriggeredStumble) {
							float dx = 0f;
							// dx carries the runner from the current lane offset to -0.6. Lane 5
							// at 0.6 moves by -1.2, lane 4 at 0.3 by -0.9, lane 3 by -0.6 and lane
							// 2 at -0.3 by -0.3. Lane 1 is already there, so it moves by 0.
							switch (RunningScript.POSITION_ON_LINE) {
							case 5:
								dx = -1.2f;
								break;
							case 2:
								dx = -0.3f;
								break;
							case 3:
								dx = -0.6f;
								break;
							case 4:
								dx = -0.9f;
								break;
							default:
								dx = 0f;
								break;
							}
							// A lateral offset maps to a world axis according to the heading: +x
							// when going Forward, -z going Right, -x going Backward and +z going
							// Left. Update applies the same mapping.
							if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
								transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z + dx);
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
								transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z - dx);
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
								transform.position = new Vector3 (transform.position.x + dx, transform.position.y, transform.position.z);
							} else {
								transform.position = new Vector3 (transform.position.x - dx, transform.position.y, transform.position.z);
							}
							// While alive, Update recomputes the lane from tilt on its next frame,
							// so this value holds only until then.
							RunningScript.POSITION_ON_LINE = 1;
							// If the runner is already low, below y -4.9, the snap sends them into
							// the water instead of stumbling.
							if (transform.position.y < -4.9f) {
								PlayerDieFallingLeft ();
							} else {
								RunningScript.STUMBLED = true;
							}
						}
						_bWasTriggeredStumble = true;
					}
				}
			}

			// Mirror of the left swipe. Turns are requested the same way, and a stumble snaps the
			// runner to +0.6; for example, lane 2 at -0.3 moves by +0.9.
			if (swipe.x > Mathf.Abs (swipe.y)) {
				if (RunningScript.CAN_ROTATE && !RunningScript.INVULNERABILITY_ACTIVE) {
					if (!CameraMovementScript.ROTAION_STARTED) {
						RunningScript.MOVE_RIGHT = true;
						RunningScript.MOVE_LEFT = false;
					} 
					isDown = false;
				} else {
					// Unlike the left branch, _bWasTriggeredStumble is set only when a snap
					// actually happens.
					if (!RunningScript.INVULNERABILITY_ACTIVE && !_bWasTriggeredStumble) {
						float dx = 0f;
						switch (RunningScript.POSITION_ON_LINE) {
						case 1:
							dx = 1.2f;
							break;
						case 2:
							dx = 0.9f;
							break;
						case 3:
							dx = 0.6f;
							break;
						case 4:
							dx = 0.3f;
							break;
						default:
							dx = 0f;
							break;
						}
						if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
							transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z + dx);
						} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
							transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z - dx);
						} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
							transform.position = new Vector3 (transform.position.x + dx, transform.position.y, transform.position.z);
						} else {
							transform.position = new Vector3 (transform.position.x - dx, transform.position.y, transform.position.z);
						}
						RunningScript.POSITION_ON_LINE = 5;
						if (transform.position.y < -4.9f) {
							PlayerDieFallingRight ();
						} else {
							RunningScript.STUMBLED = true;
						}
						_bWasTriggeredStumble = true;
					}
				}
			}

			// Vertical swipes only queue an action. If an action is already queued the new one is
			// dropped, and Update fires the queued one once jumping or sliding is allowed.
			if (swipe.y < -Mathf.Abs (swipe.x))
			{
				if (_sNextAnim == null) {
					_sNextAnim = "slide";
				}
				isDown = false;
			}

			if (swipe.y > Mathf.Abs (swipe.x))
			{
				if (_sNextAnim == null) {
					_sNextAnim = "jump";
				}
				isDown = false;
			}
		}
	}

	/// <summary>
	/// Restores every static and instance value to its start, puts the player and chaser at their
	/// saved positions, and restarts the run animations for player and chaser. It depends on the
	/// values Awake saved.
	/// </summary>
	public void ResetEverything () {
		RunningScript.RESET_IN_PLAYER_TRIGGER = true;
		RunningScript.DISTANCE_TO_TRANSFORM_FOR_ROTATION = 0.7f;
		// The chaser is moved before the marker's local position is restored. It is moved again
		// further down, after the marker is back at its start.
		kingKong.transform.position = kingKongDistancePos.position;
		kingKongDistancePos.localPosition = _v3StarterKingKongDistance;
		transform.position = _v3StarterPlayerPosition;
		transform.rotation = _qStarterPlayerRotation;
		RunningScript.SPEED_MULTIPLIER = 1f;
		currentPositionOfMiddle = transform.position;
		RunningScript.PLAYER_ROTATION = transform.rotation;
		playerTexture.color = new Color (1,1,1,1);
		RunningScript.PLAYER_ROTATION = Quaternion.identity;
		RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
		RunningScript.CAN_ROTATE = false;
		RunningScript.POSITION_FOR_ROTATE = Vector3.zero;
		RunningScript.FALLING = false;
		RunningScript.POSITION_FOR_JUMP = false;
		RunningScript.JUMP_STARTED = false;
		RunningScript.POSITION_FOR_SLIDE = false;
		RunningScript.SLIDE_STARTED = false;
		RunningScript.POSITION_JUMP_ON_ROCKS = false;
		RunningScript.POSITION_JUMP_ON_SIMPLE_FROM_WOODEN = false;
		RunningScript.POSITION_JUMP_ON_SIMPLE_FROM_ROCK = false;
		RunningScript.POSITION_JUMP_ON_WOODEN = false;
		// STUMBLED is set true here, so the next run opens with the stumble branch in FixedUpdate.
		STUMBLED = true;
		REFRESHING_AFTER_STUMBLE = false;
		RunningScript.POSITION_TO_LERP_ON = Vector3.zero;
		RunningScript.POSITION_ON_LINE = 3;
		RunningScript.MOVE_RIGHT = false;
		RunningScript.MOVE_LEFT = false;
		RunningScript.NEW_POSITION_OF_MIDDLE = Vector3.zero;
		RunningScript.GAME_PAUSED = false;
		RunningScript.MAGNET_ACTIVE = false;
		RunningScript.INVULNERABILITY_ACTIVE = false;
		INVULNERABILITY_COLLECTED_IN_GAME = false;
		RunningScript.JUMP_ON_ROCK = false;
		RunningScript.JUMP_ON_SIMPLE = false;
		RunningScript.COIN_UPGRADE_ACTIVE = false;
		RunningScript.REFRESH_AFTER_DEATH = false;
		RunningScript.TURN_LEFT_WHEN_DEAD = false;
		RunningScript.MAGNET_PLAYER_ABILITY_ON = false;
		RunningScript.INVULNERABILITY_PLAYER_ABILITY_ON = false;
		RunningScript.IMMORTALITY_PLAYER_ABILITY_ON = false;
		RunningScript.DISTANCE_MAGNET = _fDistanceWithMagnetStarter;
		RunningScript.DISTANCE_INVULNERABILITY = _fDistanceBoostStarter;
		// Per-run achievement distances start from zero, and the coin bar is reset.
		AchievementController.Instance.distanceWithoutAnyCoin = 0f;
		AchievementController.Instance.distanceWithoutPowerUp = 0f;
		AchievementController.Instance.distanceWithoutTripping = 0f;
		CoinBarController.Instance.ResetBar ();

		lastPosition = Vector3.zero;
		counter = 0;
		isDown = false;
		startX = 0f;
		startY = 0f;
		countMove = 0;
		yStarter = 0f;
		xStarter = 0f;
		jump = false;
		playerDead = false;
		_sNextAnimmova = true;
		_bCanSlide = true;
		_bCanJump = true;
		_bWasTriggeredStumble = false;
		_sNextAnim = null;
		currentRotation = 0f;
		accelerometerValue = 0f;
		accelerationSpeed = 3f;
		_fTranslateKoeficient = 1f;
		_bKingKongRun = false;
		_bKingKongRunConstant = false;
		_iCounterForRun = 0;
		_fCounterForRefreshFromStumble = 0f;
		_fDivideMultiplierForSpeed = 5f;
		RunningScript.KINGKONG_JUMP_FOR_KILL = false;
		RunningScript.KINGKONG_IN_AIR = false;

		_bCanSwipe = true;

		_bMagnetParticlesOn = false;
		// The flag is left true while invulnerability is off. The next unpaused Update therefore
		// calls InvulnerabilityParticlesOff once more and clears the flag.
		_bInvulnerabilityParticlesOn = true;
		kingKong.transform.position = kingKongDistancePos.transform.position;
		kingKongAnimator.SetTrigger ("Run");
		_bKilledByKingkong = false;

		// Element 0 is switched on again below, but the other colliders and the bones are not
		// changed here.
		_anim.SetTrigger ("run");
		collidersInChildren[0].enabled = true;
		MagnetParticlesOff ();
		InvulnerabilityParticlesOff ();
	}

	/// <summary>
	/// Full restart for a new run. It rebuilds the animated body and transform, resets shared state
	/// and the camera, runs ResetEverything, applies a head start if one is available, saves, and
	/// restarts spawning.
	/// </summary>
	public void MovePlayerToStarterPos () {
		RunningScript.SPEED_MULTIPLIER = 1f;
		_anim.enabled = true;
		transform.position = _v3StarterPlayerPosition;
		transform.rotation = _qStarterPlayerRotation;
		// All colliders are switched off except element 0. Every bone is made kinematic with its
		// position frozen and its velocity zeroed, which undoes the ragdoll left by a death.
		foreach(Collider col in collidersInChildren) {
			col.enabled = false;  
		} 
		foreach(Rigidbody bone in bones) {
			bone.isKinematic = true;
			bone.constraints = RigidbodyConstraints.FreezePosition;
			bone.velocity = Vector3.zero;
		}
		collidersInChildren[0].enabled = true;
		// Tells the camera to restore its rotation to match the restored heading.
		CameraMovementScript.RESET_ROTATION = true;
		playerDead = false;
		RunningScript.PLAYER_ROTATION = _qStarterPlayerRotation;
		RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
		RunningScript.CAN_ROTATE = false;
		RunningScript.POSITION_FOR_ROTATE = Vector3.zero;
		RunningScript.FALLING = false;
		RunningScript.POSITION_FOR_JUMP = false;
		RunningScript.JUMP_STARTED = false;
		RunningScript.POSITION_FOR_SLIDE = false;
		RunningScript.SLIDE_STARTED = false;
		RunningScript.POSITION_JUMP_ON_ROCKS = false;
		RunningScript.POSITION_JUMP_ON_SIMPLE_FROM_WOODEN = false;
		RunningScript.POSITION_JUMP_ON_SIMPLE_FROM_ROCK = false;
		RunningScript.POSITION_JUMP_ON_WOODEN = false;
		REFRESHING_AFTER_STUMBLE = false;
		RunningScript.POSITION_TO_LERP_ON = Vector3.zero;
		RunningScript.POSITION_ON_LINE = 3;
		RunningScript.MOVE_RIGHT = false;
		RunningScript.MOVE_LEFT = false;
		RunningScript.NEW_POSITION_OF_MIDDLE = Vector3.zero;
		RunningScript.GAME_PAUSED = false;
		RunningScript.MAGNET_ACTIVE = false;
		RunningScript.INVULNERABILITY_COLLECTED_IN_GAME = false;
		RunningScript.INVULNERABILITY_ACTIVE = false;
		RunningScript.JUMP_ON_ROCK = false;
		RunningScript.JUMP_ON_SIMPLE = false;
		RunningScript.DISTANCE_TO_TRANSFORM_FOR_ROTATION = 0.7f;
		_bKilledByKingkong = false;
		RunningScript.COIN_UPGRADE_ACTIVE = false;
		RunningScript.MAGNET_PLAYER_ABILITY_ON = false;
		RunningScript.INVULNERABILITY_PLAYER_ABILITY_ON = false;
		RunningScript.IMMORTALITY_PLAYER_ABILITY_ON = false;
		RunningScript.DISTANCE_MAGNET = _fDistanceWithMagnetStarter;
		currentRotation = 0f;
		currentPositionOfMiddle = _v3StarterPlayerPosition;
		kingKongAnimator.SetTrigger ("Run");
		kingKong.transform.position = kingKongDistancePos.position;
		// The chaser stays hidden until the next stumble switches it on.
		kingKong.SetActive (false);
		playerTexture.color = new Color (1,1,1,1);
		_anim.SetBool ("InvulnerabilityOn", false);
		_anim.SetTrigger ("run");
		_sNextAnim = null;
		_bCanSwipe = true;
		_bCanSlide = true;
		_bCanJump = true;
		cameraMovement.Restart ();
		MagnetParticlesOff ();
		InvulnerabilityParticlesOff ();
		_fDivideMultiplierForSpeed = 5f;
		if (UIController.Instance.tutorialOn) {
			UIController.Instance.tutorialStage = 0;
		}
		if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage > 5) {
			UIController.Instance.tutorialOn = false;
			UIController.Instance.tutorialStage = 0;
		}
		// ResetEverything must run before the head-start block, because it clears
		// INVULNERABILITY_ACTIVE and restores DISTANCE_INVULNERABILITY, which would cancel the
		// head start.
		ResetEverything ();
		// The head start gives 1000 units of invulnerability with the sprint animation and
		// effects. Each physics step spends 5/divisor, so this lasts 1000 steps at divisor 5.
		// HEADSTART_AVAILABLE is cleared later, by ResetVariablesOnDie.
		if (HEADSTART_AVAILABLE) {
			INVULNERABILITY_ACTIVE = true;
			DISTANCE_INVULNERABILITY = 1000f;
			InvulnerabilityParticlesOn ();
			_bInvulnerabilityParticlesOn = true;
			UIController.Instance.UseHeadStart ();
			ANIM.SetTrigger ("sprint");
			ANIM.SetBool("InvulnerabilityOn", true);
			AudioControllerScript.Instance.PlayInvulnerabilityActive ();
		}
		// Progress is saved before SpawnerScript restarts spawning.
		AchievementController.Instance.SaveData ();
		UIController.Instance.SaveProgress ();
		SpawnerScript.Spawner.StartAgain ();
	}

	public void SetTriggerIdle () {
		_anim.SetTrigger ("idle");
	}

	/// <summary>
	/// Sprint while invulnerable, otherwise run, so the animation matches the current speed mode.
	/// </summary>
	public void PutPlayerBackToRunning () {
		if (INVULNERABILITY_ACTIVE) {
			_anim.SetTrigger ("sprint");
		} else {
			_anim.SetTrigger ("run");
		}
	}

	/// <summary>
	/// Puts the body back under animation and plays idle. Unlike the restart path, the bones are
	/// made kinematic without freezing their position.
	/// </summary>
	public void PutPlayerToIdle () {
		_anim.enabled = true;
		foreach(Collider col in collidersInChildren) {
			col.enabled = false; 
		}
		foreach(Rigidbody bone in bones) {
			bone.isKinematic = true;
			bone.constraints = RigidbodyConstraints.None;
			bone.velocity = Vector3.zero;
		}
		SetTriggerIdle ();
		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
	}

	/// <summary>
	/// Tutorial failure path. It waits for unpause, shows the fail message, zeroes the per-game
	/// counters, waits a second and restarts. It then adds the collected coins to the total and
	/// zeroes this run's coins, distance and score.
	/// </summary>
	IEnumerator CoroutineAfterDIeInTutorial () {
		while (RunningScript.GAME_PAUSED) {
			yield return null;
		}
		UIController.Instance.TutorialFailMessage ();
		AchievementController.Instance.numberOfcloseUpsWithChaser = 0;
		AchievementController.Instance.collectedMagnetsInGame = 0;
		AchievementController.Instance.collectedIdolsInGame = 0;
		AchievementController.Instance.collectedInvulnerabilitisInGame = 0;
		AchievementController.Instance.numberOfMissedPowerUp = 0;
		yield return new WaitForSeconds (1f);
		MovePlayerToStarterPos ();
		UIController.Instance.totalCoins += UIController.Instance.coinsCollected;
		UIController.Instance.coinsCollected = 0;
		UIController.Instance.distanceRun = 0f;
		UIController.Instance.score = 0;
		KINGKONG_IN_AIR = false;
	}

	/// <summary>
	/// Ragdoll death that pushes each bone forward (60), up (50) and slightly to the right (2), and
	/// greys the material.
	/// </summary>
	public void PlayerDieExplosion () {
		// Index 0 is skipped. It is the first Rigidbody GetComponentsInChildren returned, which is
		// this object's own if it has one.
		for (int i = 1; i < bones.Length; i++) {
			bones[i].isKinematic = false;
			bones[i].constraints = RigidbodyConstraints.None;
			bones[i].AddForce (transform.forward * 60f, ForceMode.Impulse);
			bones[i].AddForce (transform.right * 2f, ForceMode.Impulse);
			bones[i].AddForce (transform.up * 50f, ForceMode.Impulse);
		}
		// All colliders are switched on for the limbs, then element 0, the running collider, is
		// switched off.
		foreach(Collider col in collidersInChildren) {
			col.enabled = true;
		}
		playerTexture.color = new Color (0.3f, 0.3f, 0.3f, 1f);
		collidersInChildren[0].enabled = false;
		// With the animator disabled, physics moves the bones.
		_anim.enabled = false;
		playerDead = true;
		cameraMovement.PlayerDied ();
		UIController.Instance.UpdateMaxLifetimeValues ();
		AudioControllerScript.Instance.PlayExplosion ();
		// This check must come before ResetVariablesOnDie, because that method clears
		// MAGNET_ACTIVE.
		if (MAGNET_ACTIVE) {
			AchievementController.Instance.DieWithMagnet ();
		}
		// Here ResetVariablesOnDie runs before the tutorial check, so the tutorial path is reset
		// too. The other death methods reset only outside the tutorial. IMMORTALITY flags survive
		// the reset, so the check below still sees them.
		ResetVariablesOnDie ();
		// Tutorial stages below 6 restart the tutorial. Otherwise a held immortality, either the
		// pickup or the player ability, revives the player, and without one the score menu opens.
		if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 6) {
			UIController.Instance.tutorialStage = 0;
			StartCoroutine (CoroutineAfterDIeInTutorial ());
		} else {
			if (IMMORTALITY_ACTIVE || IMMORTALITY_PLAYER_ABILITY_ON) {
				StartCoroutine (RevivePlayer (false));
			} else {
				UIController.Instance.ScoreMenuIn ();
			}
		}
	}

	/// <summary>
	/// Ragdoll death with a forward impulse of 30 on every bone but index 0. The rest follows the
	/// shared death sequence.
	/// </summary>
	public void PlayerDieAfterNotJump () {
		for (int i = 1; i < bones.Length; i++) {
			bones[i].isKinematic = false;
			bones[i].constraints = RigidbodyConstraints.None;
			bones[i].AddForce (transform.forward * 30f, ForceMode.Impulse);
		}
		foreach(Collider col in collidersInChildren) {
			col.enabled = true;
		}
		collidersInChildren[0].enabled = false;
		_anim.enabled = false;
		playerDead = true;
		cameraMovement.PlayerDied ();
		UIController.Instance.UpdateMaxLifetimeValues ();
		AudioControllerScript.Instance.PlayDamageDead ();
		if (MAGNET_ACTIVE) {
			AchievementController.Instance.DieWithMagnet ();
		}
		if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 6) {
			UIController.Instance.tutorialStage = 0;
			StartCoroutine (CoroutineAfterDIeInTutorial ());
		} else {
			ResetVariablesOnDie ();
			if (IMMORTALITY_ACTIVE || IMMORTALITY_PLAYER_ABILITY_ON) {
				StartCoroutine (RevivePlayer (false));
			} else {
				UIController.Instance.ScoreMenuIn ();
			}
		}
	}

	/// <summary>
	/// No impulse is applied. Every bone, index 0 included, is released to gravity, and the
	/// material is greyed as in the explosion.
	/// </summary>
	public void PlayerDieAfterBurn () {
		foreach(Rigidbody bone in bones) {
			bone.isKinematic = false;
			bone.constraints = RigidbodyConstraints.None;
		}
		foreach(Collider col in collidersInChildren) {
			col.enabled = true;
		}
		collidersInChildren[0].enabled = false;
		_anim.enabled = false;
		playerDead = true;
		playerTexture.color = new Color (0.3f, 0.3f, 0.3f, 1f);
		cameraMovement.PlayerDied ();
		UIController.Instance.UpdateMaxLifetimeValues ();
		AudioControllerScript.Instance.PlayBurn ();
		if (MAGNET_ACTIVE) {
			AchievementController.Instance.DieWithMagnet ();
		}
		if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 6) {
			UIController.Instance.tutorialStage = 0;
			StartCoroutine (CoroutineAfterDIeInTutorial ());
		} else {
			ResetVariablesOnDie ();
			if (IMMORTALITY_ACTIVE || IMMORTALITY_PLAYER_ABILITY_ON) {
				StartCoroutine (RevivePlayer (false));
			} else {
				UIController.Instance.ScoreMenuIn ();
			}
		}
	}

	/// <summary>
	/// Clears the kill jump and the stumble and recovery flags, so the chaser stops homing in. It
	/// plays a roar along with the death sound.
	/// </summary>
	public void PlayerDieAfterKingKongAttack () {
		foreach(Rigidbody bone in bones) {
			bone.isKinematic = false;
			bone.constraints = RigidbodyConstraints.None;
		}
		foreach(Collider col in collidersInChildren) {
			col.enabled = true;
		}
		collidersInChildren[0].enabled = false;
		_anim.enabled = false;
		playerDead = true;
		RunningScript.KINGKONG_JUMP_FOR_KILL = false;
		STUMBLED = false;
		REFRESHING_AFTER_STUMBLE = false;
		cameraMovement.PlayerDied ();
		UIController.Instance.UpdateMaxLifetimeValues ();
		AudioControllerScript.Instance.PlayDamageDead ();
		AudioControllerScript.Instance.PlayRoar ();
		if (MAGNET_ACTIVE) {
			AchievementController.Instance.DieWithMagnet ();
		}
		if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 6) {
			UIController.Instance.tutorialStage = 0;
			StartCoroutine (CoroutineAfterDIeInTutorial ());
		} else {
			ResetVariablesOnDie ();
			if (IMMORTALITY_ACTIVE || IMMORTALITY_PLAYER_ABILITY_ON) {
				StartCoroutine (RevivePlayer (false));
			} else {
				UIController.Instance.ScoreMenuIn ();
			}
		}
	}

	/// <summary>
	/// Bones 2 to 6 are pushed forward by 20 and all others but index 0 backward by 10, folding the
	/// body. The tutorial restart here applies below stage 7, not stage 6.
	/// </summary>
	public void PlayerDieAfterNotSlide () {
		float forceForward = 20f;
		float forceBackward = -10f;
		for (int i = 1; i < bones.Length; i++) {
			bones[i].isKinematic = false;
			bones[i].constraints = RigidbodyConstraints.None;
			if (i >= 2 && i <= 6) {
				bones[i].AddForce (transform.forward * forceForward, ForceMode.Impulse);
			} else {
				bones[i].AddForce (transform.forward * forceBackward, ForceMode.Impulse);
			}
		}
		foreach(Collider col in collidersInChildren) {
			col.enabled = true;
		}
		collidersInChildren[0].enabled = false;
		_anim.enabled = false;
		playerDead = true;
		cameraMovement.PlayerDied ();
		UIController.Instance.UpdateMaxLifetimeValues ();
		AudioControllerScript.Instance.PlayDamageDead ();
		if (MAGNET_ACTIVE) {
			AchievementController.Instance.DieWithMagnet ();
		}
		if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 7) {
			UIController.Instance.tutorialStage = 0;
			StartCoroutine (CoroutineAfterDIeInTutorial ());
		} else {
			ResetVariablesOnDie ();
			if (IMMORTALITY_ACTIVE || IMMORTALITY_PLAYER_ABILITY_ON) {
				StartCoroutine (RevivePlayer(false));
			} else {
				UIController.Instance.ScoreMenuIn ();
			}
		}
	}

	/// <summary>
	/// Water death after a missed turn: a forward impulse of 10, a splash and FALLING set. It is
	/// the only death that revives with turn = true, which puts the player onto the new heading at
	/// the junction.
	/// </summary>
	public void PlayerDieAfterNotSwipe () {
		float forceForward = 10f;
		for (int i = 1; i < bones.Length; i++) {
			bones[i].isKinematic = false;
			bones[i].constraints = RigidbodyConstraints.None;
			bones[i].AddForce (transform.forward * forceForward, ForceMode.Impulse);
		}
		foreach(Collider col in collidersInChildren) {
			col.enabled = true;
		}
		waterPlop.Play ();
		collidersInChildren[0].enabled = false;
		_anim.enabled = false;
		FALLING = true;
		playerDead = true;
		cameraMovement.PlayerDied ();
		UIController.Instance.UpdateMaxLifetimeValues ();
		AchievementController.Instance.AddFallingToWater ();
		AudioControllerScript.Instance.PlayWaterSplash ();
		if (MAGNET_ACTIVE) {
			AchievementController.Instance.DieWithMagnet ();
		}
		if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 6) {
			UIController.Instance.tutorialStage = 0;
			StartCoroutine (CoroutineAfterDIeInTutorial ());
		} else {
			ResetVariablesOnDie ();
			if (IMMORTALITY_ACTIVE || IMMORTALITY_PLAYER_ABILITY_ON) {
				StartCoroutine (RevivePlayer(true));
			} else {
				UIController.Instance.ScoreMenuIn ();
			}
		}
	}

	/// <summary>
	/// Water death straight ahead: a forward impulse of 10, a splash, and a count added to the
	/// water-fall achievement.
	/// </summary>
	public void PlayerDieFalling () {
		float forceForward = 10f;
		for (int i = 1; i < bones.Length; i++) {
			bones[i].isKinematic = false;
			bones[i].constraints = RigidbodyConstraints.None;
			bones[i].AddForce (transform.forward * forceForward, ForceMode.Impulse);
		}
		foreach(Collider col in collidersInChildren) {
			col.enabled = true;
		}
		waterPlop.Play ();
		collidersInChildren[0].enabled = false;
		_anim.enabled = false;
		FALLING = true;
		playerDead = true;
		cameraMovement.PlayerDied ();
		UIController.Instance.UpdateMaxLifetimeValues ();
		AchievementController.Instance.AddFallingToWater ();
		AudioControllerScript.Instance.PlayWaterSplash ();
		if (MAGNET_ACTIVE) {
			AchievementController.Instance.DieWithMagnet ();
		}
		if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 6) {
			UIController.Instance.tutorialStage = 0;
			StartCoroutine (CoroutineAfterDIeInTutorial ());
		} else {
			ResetVariablesOnDie ();
			if (IMMORTALITY_ACTIVE || IMMORTALITY_PLAYER_ABILITY_ON) {
				StartCoroutine (RevivePlayer(false));
			} else {
				UIController.Instance.ScoreMenuIn ();
			}
		}
	}

	/// <summary>
	/// Same as PlayerDieFalling, plus an impulse of -9 along transform.right, toward the player's
	/// left.
	/// </summary>
	public void PlayerDieFallingLeft () {
		float forceForward = 10f;
		float forceRight = -9f;
		for (int i = 1; i < bones.Length; i++) {
			bones[i].isKinematic = false;
			bones[i].constraints = RigidbodyConstraints.None;
			bones[i].AddForce (transform.right * forceRight, ForceMode.Impulse);
			bones[i].AddForce (transform.forward * forceForward, ForceMode.Impulse);
		}
		foreach(Collider col in collidersInChildren) {
			col.enabled = true;
		}
		waterPlop.Play ();
		collidersInChildren[0].enabled = false;
		_anim.enabled = false;
		FALLING = true;
		playerDead = true;
		cameraMovement.PlayerDied ();
		UIController.Instance.UpdateMaxLifetimeValues ();
		AchievementController.Instance.AddFallingToWater ();
		AudioControllerScript.Instance.PlayWaterSplash ();
		if (MAGNET_ACTIVE) {
			AchievementController.Instance.DieWithMagnet ();
		}
		if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 6) {
			UIController.Instance.tutorialStage = 0;
			StartCoroutine (CoroutineAfterDIeInTutorial ());
		} else {
			ResetVariablesOnDie ();
			if (IMMORTALITY_ACTIVE || IMMORTALITY_PLAYER_ABILITY_ON) {
				StartCoroutine (RevivePlayer(false));
			} else {
				UIController.Instance.ScoreMenuIn ();
			}
		}
	}

	/// <summary>
	/// Same as PlayerDieFalling, plus an impulse of +9 along transform.right, toward the player's
	/// right.
	/// </summary>
	public void PlayerDieFallingRight () {
		float forceForward = 10f;
		float forceRight = 9f;
		for (int i = 1; i < bones.Length; i++) {
			bones[i].isKinematic = false;
			bones[i].constraints = RigidbodyConstraints.None;
			bones[i].AddForce (transform.right * forceRight, ForceMode.Impulse);
			bones[i].AddForce (transform.forward * forceForward, ForceMode.Impulse);
		}
		foreach(Collider col in collidersInChildren) {
			col.enabled = true;
		}
		waterPlop.Play ();
		collidersInChildren[0].enabled = false;
		_anim.enabled = false;
		FALLING = true;
		playerDead = true;
		cameraMovement.PlayerDied ();
		UIController.Instance.UpdateMaxLifetimeValues ();
		AchievementController.Instance.AddFallingToWater ();
		AudioControllerScript.Instance.PlayWaterSplash ();
		if (MAGNET_ACTIVE) {
			AchievementController.Instance.DieWithMagnet ();
		}
		if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 6) {
			UIController.Instance.tutorialStage = 0;
			StartCoroutine (CoroutineAfterDIeInTutorial ());
		} else {
			ResetVariablesOnDie ();
			if (IMMORTALITY_ACTIVE || IMMORTALITY_PLAYER_ABILITY_ON) {
				StartCoroutine (RevivePlayer (false));
			} else {
				UIController.Instance.ScoreMenuIn ();
			}
		}
	}

	/// <summary>
	/// Ends every power-up, uses up any head start, clears the jump and height-transition flags and
	/// the queued action, and returns to the centre lane. It also zeroes the per-game achievement
	/// counters, leaves the tutorial once past stage 5 and resets the coin bar. The immortality
	/// flags are left alone so a revive can still use them.
	/// </summary>
	public void ResetVariablesOnDie () {
		RunningScript.MAGNET_ACTIVE = false;
		RunningScript.INVULNERABILITY_COLLECTED_IN_GAME = false;
		RunningScript.MAGNET_PLAYER_ABILITY_ON = false;
		RunningScript.INVULNERABILITY_ACTIVE = false;
		RunningScript.INVULNERABILITY_PLAYER_ABILITY_ON = false;
		RunningScript.HEADSTART_AVAILABLE = false;
		RunningScript.COIN_UPGRADE_ACTIVE = false;
		RunningScript.RESET_IN_PLAYER_TRIGGER = true;
		RunningScript.JUMP_ON_ROCK = false;
		RunningScript.JUMP_ON_SIMPLE = false;
		RunningScript.JUMP_STARTED = false;
		_sNextAnim = null;
		RunningScript.POSITION_FOR_JUMP = false;
		RunningScript.POSITION_FOR_SLIDE = false;
		RunningScript.POSITION_JUMP_ON_ROCKS = false;
		RunningScript.POSITION_JUMP_ON_SIMPLE_FROM_ROCK = false;
		RunningScript.POSITION_JUMP_ON_SIMPLE_FROM_WOODEN = false;
		RunningScript.POSITION_JUMP_ON_WOODEN = false;
		RunningScript.POSITION_ON_LINE = 3;
		AchievementController.Instance.numberOfcloseUpsWithChaser = 0;
		AchievementController.Instance.collectedMagnetsInGame = 0;
		AchievementController.Instance.collectedIdolsInGame = 0;
		AchievementController.Instance.collectedInvulnerabilitisInGame = 0;
		AchievementController.Instance.numberOfMissedPowerUp = 0;
		if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage > 5) {
			UIController.Instance.tutorialOn = false;
			UIController.Instance.tutorialStage = 0;
		}
		CoinBarController.Instance.ResetBar ();
	}

	/// <summary>
	/// Revival sequence. It waits one second, rebuilds the animated body and makes it invulnerable,
	/// and uses up one immortality. It then turns the player or steps them back, keeps them still
	/// for 1.5 s, and sprints with invulnerability for one second before running normally.
	/// </summary>
	IEnumerator RevivePlayer (bool turn) {
		// The ragdoll stays visible for one second before the body is reset.
		yield return new WaitForSeconds (1f);
		_anim.enabled = true;
		foreach(Collider col in collidersInChildren) {
			col.enabled = false;
		} 
		foreach(Rigidbody bone in bones) {
			bone.isKinematic = true;
			bone.constraints = RigidbodyConstraints.FreezePosition;
			bone.velocity = Vector3.zero;
		}
		collidersInChildren[0].enabled = true;
		_anim.enabled = true;
		_anim.SetTrigger ("idle");
		FALLING = false;
		MOVE_LEFT = false;
		MOVE_RIGHT = false;
		CAN_ROTATE = false;
		// REFRESH_AFTER_DEATH stays true for the four end-of-frame waits below, then clears.
		REFRESH_AFTER_DEATH = true;
		INVULNERABILITY_ACTIVE = true;
		AudioControllerScript.Instance.PlayInvulnerabilityActive ();
		INVULNERABILITY_PLAYER_ABILITY_ON = true;
		// The player ability is used up first. Only when it is off is the collected immortality
		// used up instead.
		if (IMMORTALITY_PLAYER_ABILITY_ON) {
			IMMORTALITY_PLAYER_ABILITY_ON = false;
		} else {
			IMMORTALITY_ACTIVE = false;
		}
		RunningScript.DISTANCE_MAGNET = _fDistanceWithMagnetStarter;
		kingKongAnimator.SetTrigger ("Run");
		kingKong.transform.position = kingKongDistancePos.position;
		kingKong.SetActive (false);
		playerTexture.color = new Color (1,1,1,1);
		_anim.SetBool ("InvulnerabilityOn", false);
		_anim.SetTrigger("run");
		_sNextAnim = null;
		_bCanSwipe = true;
		_bCanSlide = true;
		_bCanJump = true;
		_bKilledByKingkong = false;
		cameraMovement.PlayerRespawn ();
		MagnetParticlesOff ();
		InvulnerabilityParticlesOff ();
		_fDivideMultiplierForSpeed = 5f;
		// turn is true only from PlayerDieAfterNotSwipe. The player then takes the missed turn and
		// is placed on the junction's x and z. Otherwise the player steps back one unit along the
		// heading.
		if (turn) {
			TurnPlayer ();
			transform.position = new Vector3(POSITION_FOR_ROTATE.x, transform.position.y, POSITION_FOR_ROTATE.z);
		} else {
			MovePlayerBackABit ();
		}
		print ("18 kusa pica");
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		REFRESH_AFTER_DEATH = false;
		// playerDead stays true for 1.5 s more, so FixedUpdate keeps the player still. Then
		// running resumes at sprint.
		yield return new WaitForSeconds (1.5f);
		playerDead = false;
		_anim.SetTrigger ("sprint");
		print (INVULNERABILITY_ACTIVE + " " + RunningScript.DISTANCE_INVULNERABILITY);
		// Setting the camera's rotation flag here means a swipe arriving during the next second
		// does not queue a turn.
		CameraMovementScript.ROTAION_STARTED = true;
		yield return new WaitForSeconds (1f);
		// After one second of sprinting, all invulnerability is turned off and the resurrection is
		// reported to UIController.
		INVULNERABILITY_ACTIVE = false;
		INVULNERABILITY_COLLECTED_IN_GAME = false;
		AudioControllerScript.Instance.StopInvulnerabilityActive ();
		INVULNERABILITY_PLAYER_ABILITY_ON = false;
		UIController.Instance.UseRessurection ();
		_anim.SetTrigger ("run");
		CAN_ROTATE = false;
	}

	/// <summary>
	/// Steps one unit back along the heading. For example, a Forward runner at z 10 moves to z 9.
	/// Right steps back along -x, Backward along +z and Left along +x.
	/// </summary>
	void MovePlayerBackABit () {
		if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
			transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z - 1f);
		} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
			transform.position = new Vector3 (transform.position.x - 1f, transform.position.y, transform.position.z);
		} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
			transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z + 1f);
		} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
			transform.position = new Vector3 (transform.position.x + 1f, transform.position.y, transform.position.z);
		}
	}

	/// <summary>
	/// Takes the junction turn during a revival, using the same rotation and heading tables that
	/// FixedUpdate uses for a swiped turn. TURN_LEFT_WHEN_DEAD chooses left or right.
	/// </summary>
	void TurnPlayer () {
		if (RunningScript.TURN_LEFT_WHEN_DEAD) {
			currentPositionOfMiddle = NEW_POSITION_OF_MIDDLE;
			// A left turn steps currentRotation 0 → 270 → 180 → 90 → 0 and sets the matching local
			// yaw. PLAYER_DIRECTION goes Forward → Left → Backward → Right → Forward. Any other
			// currentRotation matches no row and leaves the rotation unchanged.
			if (currentRotation == 0f) {
				Quaternion rotationVector = Quaternion.identity;
				rotationVector.eulerAngles = new Vector3 (0f, -90f, 0f);
				transform.localRotation = rotationVector;
				currentRotation = 270f;
				RunningScript.MOVE_LEFT = false;
				if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
				}
			} else if (currentRotation == 270f) {
				Quaternion rotationVector = Quaternion.identity;
				rotationVector.eulerAngles = new Vector3 (0f, 180f, 0f);
				transform.localRotation = rotationVector;
				currentRotation = 180f;
				RunningScript.MOVE_LEFT = false;
				if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
				}
			} else if (currentRotation == 180) {
				Quaternion rotationVector = Quaternion.identity;
				rotationVector.eulerAngles = new Vector3 (0f, 90f, 0f);
				transform.localRotation = rotationVector;
				currentRotation = 90;
				RunningScript.MOVE_LEFT = false;
				if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
				}
			} else if (currentRotation == 90) {
				Quaternion rotationVector = Quaternion.identity;
				rotationVector.eulerAngles = new Vector3 (0f, 0f, 0f);
				transform.localRotation = rotationVector;
				currentRotation = 0;
				RunningScript.MOVE_LEFT = false;
				if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
				}
			}
			// PLAYER_ROTATION keeps the new world rotation for other readers.
			RunningScript.PLAYER_ROTATION = transform.rotation;
		} else {
			// A right turn steps 0 → 90 → 180 → 270 → 0, with 270 written as a yaw of -90.
			// PLAYER_DIRECTION goes Forward → Right → Backward → Left → Forward.
			currentPositionOfMiddle = NEW_POSITION_OF_MIDDLE;
			if (currentRotation == 180) {
				Quaternion rotationVector = Quaternion.identity;
				rotationVector.eulerAngles = new Vector3 (0f, -90f, 0f);
				transform.localRotation = rotationVector;
				currentRotation = 270;
				RunningScript.MOVE_RIGHT = false;
				if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
				}
			} else if (currentRotation == 0) {
				Quaternion rotationVector = Quaternion.identity;
				rotationVector.eulerAngles = new Vector3 (0f, 90f, 0f);
				transform.localRotation = rotationVector;
				currentRotation = 90;
				RunningScript.MOVE_RIGHT = false;
				if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
				}
			} else if (currentRotation == 270) {
				Quaternion rotationVector = Quaternion.identity;
				rotationVector.eulerAngles = new Vector3 (0f, 0f, 0f);
				transform.localRotation = rotationVector;
				currentRotation = 0;
				RunningScript.MOVE_RIGHT = false;
				if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
				}
			} else if (currentRotation == 90) {
				Quaternion rotationVector = Quaternion.identity;
				rotationVector.eulerAngles = new Vector3 (0f, 180f, 0f);
				transform.localRotation = rotationVector;
				currentRotation = 180;
				RunningScript.MOVE_RIGHT = false;
				if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
				} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
					RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
				}
			}
			RunningScript.PLAYER_ROTATION = transform.rotation;
		}
	}

	/// <summary>
	/// Per-frame work: matches particles to the power-up flags, fires the queued jump or slide,
	/// reads the lane from tilt and eases sideways. Forward motion is left to FixedUpdate.
	/// </summary>
	void Update () {
		if (RunningScript.GAME_PAUSED)
			return;

		// The state flags make each toggle run only when the state changes, not every frame.
		if (RunningScript.MAGNET_ACTIVE && !_bMagnetParticlesOn) {
			MagnetParticlesOn ();
			_bMagnetParticlesOn = true;
		}
		if (RunningScript.MAGNET_ACTIVE == false && _bMagnetParticlesOn) {
			MagnetParticlesOff ();
			_bMagnetParticlesOn = false;
		}
		// Invulnerability effects switch on for any of the three flags, but switch off only when
		// INVULNERABILITY_ACTIVE is false.
		if (RunningScript.INVULNERABILITY_ACTIVE || RunningScript.INVULNERABILITY_PLAYER_ABILITY_ON || RunningScript.INVULNERABILITY_COLLECTED_IN_GAME) {
			if (!_bInvulnerabilityParticlesOn) {
				InvulnerabilityParticlesOn ();
				_bInvulnerabilityParticlesOn = true;
			}
		}
		if (RunningScript.INVULNERABILITY_ACTIVE == false && _bInvulnerabilityParticlesOn) {
			InvulnerabilityParticlesOff ();
			_bInvulnerabilityParticlesOn = false;
		}

		if (Input.GetMouseButtonUp (0)) {
			_bCanSwipe = true;
		}

		// A queued jump or slide fires only while it is allowed, and firing clears both
		// permissions. SetCanJumpAndSlideTrue, SetCanJumpTrue or the invulnerability particle
		// methods restore them, and until then a later action waits in _sNextAnim.
		if (_sNextAnim == "jump" && _bCanJump) {
			SLIDE_STARTED = false;
			JUMP_STARTED = false;
			// At a jump point, a target more than 2.5 units away makes each forward step 1.3 times
			// longer during the jump. A nearer target keeps the normal step.
			if (RunningScript.POSITION_FOR_JUMP) {
				if (Vector3.Distance (RunningScript.POSITION_TO_LERP_ON, transform.position) > 2.5f) {
					_fTranslateKoeficient = 1.3f;
				} else {
					_fTranslateKoeficient = 1f;
				}
			}
			GetComponent<Animator> ().SetTrigger ("jump");
			CameraMovementScript.JUMP_STARTED = true;
			// A jump that starts at a rock or wood-to-ground point sets the matching height easing
			// that FixedUpdate runs.
			if (RunningScript.POSITION_JUMP_ON_ROCKS) {
				RunningScript.JUMP_ON_ROCK = true;
			}
			if (RunningScript.POSITION_JUMP_ON_SIMPLE_FROM_WOODEN) {
				RunningScript.JUMP_ON_SIMPLE = true;
			}
			_sNextAnim = null;
			_bCanJump = false;
			_bCanSlide = false;
		} else if (_sNextAnim == "slide" && _bCanSlide) {
			SLIDE_STARTED = false;
			JUMP_STARTED = false;
			GetComponent<Animator> ().SetTrigger ("slide");
			CameraMovementScript.SLIDE_STARTED = true;
			_sNextAnim = null;
			_bCanSlide = false;
			_bCanJump = false;
		}

		// Tilt is mapped to a lane: ≤ -0.11 is lane 1, up to -0.065 is lane 2, under 0.065 is lane
		// 3, under 0.11 is lane 4, and higher is lane 5. For example, a tilt of 0.08 gives lane 4
		// and an offset of 0.3.
		if (!playerDead) {
			if (accelerometerValue <= -0.11f) {
				RunningScript.POSITION_ON_LINE = 1;
			} else if (accelerometerValue > -0.11f && accelerometerValue <= -0.065f) {
				RunningScript.POSITION_ON_LINE = 2;
			} else if (accelerometerValue > -0.065f && accelerometerValue < 0.065f) {
				RunningScript.POSITION_ON_LINE = 3;
			} else if (accelerometerValue < 0.11f && accelerometerValue >= 0.065f) {
				RunningScript.POSITION_ON_LINE = 4;
			} else if (accelerometerValue >= 0.11f) {
				RunningScript.POSITION_ON_LINE = 5;
			}
		}

		// While invulnerable and above y -4.6, the outer lanes narrow to ±0.3, the same offset as
		// lanes 2 and 4.
		switch (RunningScript.POSITION_ON_LINE) {
		case 1:
			if (RunningScript.INVULNERABILITY_ACTIVE && transform.position.y > -4.6f) {
				_fLaneOffset = -0.3f;
			} else {
				_fLaneOffset = -0.6f;
			}
			break;
		case 2:
			_fLaneOffset = -0.3f;
			break;
		case 3:
			_fLaneOffset = 0f;
			break;
		case 4:
			_fLaneOffset = 0.3f;
			break;
		default:
			if (RunningScript.INVULNERABILITY_ACTIVE && transform.position.y > -4.6f) {
				_fLaneOffset = 0.3f;
			} else {
				_fLaneOffset = 0.6f;
			}
			break;
		}

		// The runner eases toward the lane centre plus _fLaneOffset, at 3.5×deltaTime per frame. Only
		// the sideways axis is changed, and the forward axis is left to FixedUpdate.
		if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
			transform.position = Vector3.Lerp (transform.position, new Vector3 (transform.position.x, transform.position.y, currentPositionOfMiddle.z + _fLaneOffset), Time.deltaTime * 3.5f);
		} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
			transform.position = Vector3.Lerp (transform.position, new Vector3 (transform.position.x, transform.position.y, currentPositionOfMiddle.z - _fLaneOffset), Time.deltaTime * 3.5f);
		} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
			transform.position = Vector3.Lerp (transform.position, new Vector3 (currentPositionOfMiddle.x + _fLaneOffset, transform.position.y, transform.position.z), Time.deltaTime * 3.5f);
		} else {
			transform.position = Vector3.Lerp (transform.position, new Vector3 (currentPositionOfMiddle.x - _fLaneOffset, transform.position.y, transform.position.z), Time.deltaTime * 3.5f);
		}
	}

	/// <summary>
	/// Re-allows both actions and clears the started flags, so the next queued jump or slide can
	/// fire.
	/// </summary>
	public void SetCanJumpAndSlideTrue () {
		_bCanJump = true;
		_bCanSlide = true;
		SLIDE_STARTED = false;
		JUMP_STARTED = false;
	}

	public void SetCanJumpTrue () {
		_bCanJump = true;
	}

	/// <summary>
	/// A fixed start colour is set before showing the effect. This undoes the fade FixedUpdate
	/// applies as the magnet runs out.
	/// </summary>
	public void MagnetParticlesOn () {
		magnetParticle.startColor = new Color32 (255, 171, 146, 255);
		magnetParticle.gameObject.SetActive (true);
		magnetParticleIn.gameObject.SetActive (true);
	}

	public void MagnetParticlesOff () {
		magnetParticle.gameObject.SetActive (false);
		magnetParticleIn.gameObject.SetActive (false);
	}

	/// <summary>
	/// Resets the glow colour that the countdown fades, shows both effects, and re-allows jumping
	/// and sliding.
	/// </summary>
	public void InvulnerabilityParticlesOn () {
		invulnerabilityParticleGlow.startColor = new Color32 (83, 102, 197, 255);
		invulnerabilityParticleGlow.gameObject.SetActive (true);
		invulnerabilityParticlesTrail.gameObject.SetActive (true);
		_bCanJump = true;
		_bCanSlide = true;
	}

	/// <summary>
	/// Hides both effects and re-allows jumping and sliding through SetCanJumpAndSlideTrue.
	/// </summary>
	public void InvulnerabilityParticlesOff () {
		invulnerabilityParticleGlow.gameObject.SetActive (false);
		invulnerabilityParticlesTrail.gameObject.SetActive (false);
		SetCanJumpAndSlideTrue ();
	}

	/// <summary>
	/// Physics-step work: reads tilt, moves forward, runs the chaser, counts down power-ups,
	/// handles stumbles and recovery, eases height changes and takes junction turns. Time.deltaTime
	/// here returns the fixed step length.
	/// </summary>
	void FixedUpdate () {
		if (RunningScript.GAME_PAUSED)
			return;

		if (playerDead)
			return;

		accelerometerValue = Input.acceleration.x;

		// While falling, a fixed forward step of 0.05 units replaces everything else below.
		if (RunningScript.FALLING) {
			transform.Translate(Vector3.forward / 20f);
			return;
		} else {
			// After a stumble, the marker eases toward the close gap at 10×deltaTime for 13 steps,
			// until the counter passes 12. The chase then changes to the holding phase.
			if (_bKingKongRun) {
				kingKongDistancePos.localPosition = Vector3.Lerp (kingKongDistancePos.localPosition, _v3CloseKingKongDistance, Time.deltaTime * 10f);
				kingKong.transform.rotation = kingKongDistancePos.rotation;
				kingKong.transform.position = kingKongDistancePos.position;
				_iCounterForRun++;
				if (_iCounterForRun > 12) {
					_bKingKongRun = false;
					_iCounterForRun = 0;
					_bKingKongRunConstant = true;
				}
			}
			// The chaser stays close until the recovery timer passes timeForRefreshFromStumble,
			// then drifts back at 0.3×deltaTime. It is hidden as soon as recovery ends.
			if (_bKingKongRunConstant) {
				if (_fCounterForRefreshFromStumble > timeForRefreshFromStumble) {
					kingKongDistancePos.localPosition = Vector3.Lerp (kingKongDistancePos.localPosition, _v3StarterKingKongDistance, Time.deltaTime * 0.3f);
				}
				kingKong.transform.rotation = kingKongDistancePos.rotation;
				kingKong.transform.position = kingKongDistancePos.position;
				if (!RunningScript.REFRESHING_AFTER_STUMBLE) {
					_bKingKongRunConstant = false;
					kingKong.gameObject.SetActive (false);
				}
			}
			// The chaser's position is pulled toward the player at 10×deltaTime each step, closing
			// most of the gap within a few dozen steps.
			if (RunningScript.KINGKONG_JUMP_FOR_KILL) {
				kingKong.transform.rotation = kingKongDistancePos.rotation;
				kingKong.transform.position = Vector3.Lerp(kingKong.transform.position, transform.position, Time.deltaTime * 10f);
			}
			// The jump-point branch applies _fTranslateKoeficient. The else branch further down
			// handles ordinary running.
			if (RunningScript.POSITION_FOR_JUMP && RunningScript.JUMP_STARTED) {
				// While invulnerable, the step is 2.5/divisor (0.5 at divisor 5). When the
				// distance left drops to 70 or less without the ability, it falls back to the
				// normal step. Distance and budget move by 5/divisor, 1 per step at divisor 5, so
				// 250 lasts 250 steps.
				if (RunningScript.INVULNERABILITY_ACTIVE) {
					if (RunningScript.DISTANCE_INVULNERABILITY <= 70f && RunningScript.INVULNERABILITY_PLAYER_ABILITY_ON == false) {						
						transform.Translate(Vector3.forward / _fDivideMultiplierForSpeed * _fTranslateKoeficient * RunningScript.SPEED_MULTIPLIER);
					} else {
						transform.Translate(Vector3.forward / _fDivideMultiplierForSpeed * 2.5f);
					}
					UIController.Instance.distanceRun += 1f / _fDivideMultiplierForSpeed * 5f;
					if (AchievementController.Instance._bCanCheckRanWithoutAnyCoin) {
						AchievementController.Instance.distanceWithoutAnyCoin += 1f / _fDivideMultiplierForSpeed * 5f;
					}
					if (AchievementController.Instance._bCanCheckRanWithoutPoweUp) {
						AchievementController.Instance.distanceWithoutPowerUp += 1f / _fDivideMultiplierForSpeed * 5f;
					}
					if (AchievementController.Instance._bCanCheckRanWithoutTripping) {
						AchievementController.Instance.distanceWithoutTripping += 1f / _fDivideMultiplierForSpeed * 5f;
					}
					RunningScript.DISTANCE_INVULNERABILITY -= 1f / _fDivideMultiplierForSpeed * 5f;
					// On expiry, pickup invulnerability ends but the player ability does not. The
					// budget is refilled from UIController's distanceToRunWithInvulnerability.
					if (RunningScript.DISTANCE_INVULNERABILITY <= 0f) {
						if (RunningScript.INVULNERABILITY_PLAYER_ABILITY_ON == false) {
							RunningScript.INVULNERABILITY_ACTIVE = false;
							_anim.SetBool ("InvulnerabilityOn", false);
							RunningScript.DISTANCE_TO_TRANSFORM_FOR_ROTATION = 0.7f;
							if (_bCanJump && _bCanSlide) {
								_anim.SetTrigger ("run");
							}
							AudioControllerScript.Instance.StopInvulnerabilityActive ();
						}
						RunningScript.INVULNERABILITY_COLLECTED_IN_GAME = false;
						RunningScript.DISTANCE_INVULNERABILITY = UIController.Instance.distanceToRunWithInvulnerability;
					} else if (RunningScript.DISTANCE_INVULNERABILITY <= 120f && RunningScript.INVULNERABILITY_PLAYER_ABILITY_ON == false) {
						invulnerabilityParticleGlow.startColor = Color.Lerp (invulnerabilityParticleGlow.startColor, new Color(1f,1f,1f, 0f), Time.deltaTime);
					}
				} else {
					// A normal jump step is 1/divisor × coefficient × multiplier. For example, 0.2
					// × 1.3 = 0.26 units at divisor 5 with a far target.
					transform.Translate(Vector3.forward / _fDivideMultiplierForSpeed * _fTranslateKoeficient * RunningScript.SPEED_MULTIPLIER);
					UIController.Instance.distanceRun += 1f / _fDivideMultiplierForSpeed * _fTranslateKoeficient * RunningScript.SPEED_MULTIPLIER;
					if (AchievementController.Instance._bCanCheckRanWithoutAnyCoin) {
						AchievementController.Instance.distanceWithoutAnyCoin += 1f / _fDivideMultiplierForSpeed * _fTranslateKoeficient * RunningScript.SPEED_MULTIPLIER;
					}
					if (AchievementController.Instance._bCanCheckRanWithoutPoweUp) {
						AchievementController.Instance.distanceWithoutPowerUp += 1f / _fDivideMultiplierForSpeed * _fTranslateKoeficient * RunningScript.SPEED_MULTIPLIER;
					}
					if (AchievementController.Instance._bCanCheckRanWithoutTripping) {
						AchievementController.Instance.distanceWithoutTripping += 1f / _fDivideMultiplierForSpeed * _fTranslateKoeficient * RunningScript.SPEED_MULTIPLIER;
					}
				}
				// The magnet spends 2/divisor × coefficient × multiplier per step, 0.4 at divisor
				// 5, so 250 lasts 625 steps. Below 70 the particles fade, and at zero the magnet
				// ends and its budget returns to the starting value.
				if (RunningScript.MAGNET_ACTIVE && RunningScript.MAGNET_PLAYER_ABILITY_ON == false) {
					RunningScript.DISTANCE_MAGNET -= 1f / _fDivideMultiplierForSpeed * _fTranslateKoeficient * RunningScript.SPEED_MULTIPLIER * 2f;
					if (RunningScript.DISTANCE_MAGNET <= 0f) {
						if (RunningScript.MAGNET_PLAYER_ABILITY_ON == false) {
							AudioControllerScript.Instance.StopMagnetActive ();
							RunningScript.MAGNET_ACTIVE = false;
						}
						RunningScript.MAGNET_COLLECTED_IN_GAME = false;
						RunningScript.DISTANCE_MAGNET = _fDistanceWithMagnetStarter;
					} else if (RunningScript.DISTANCE_MAGNET <= 70f && RunningScript.MAGNET_PLAYER_ABILITY_ON == false) {
						magnetParticle.startColor = Color.Lerp (magnetParticle.startColor, new Color (1f, 1f, 1f, 0f), Time.deltaTime);
					}
				}
			} else {
				
				// Same invulnerability handling as in the jump branch, except that the budget is
				// spent only when the player ability is off.
				if (RunningScript.INVULNERABILITY_ACTIVE) {
					if (RunningScript.DISTANCE_INVULNERABILITY <= 70f && RunningScript.INVULNERABILITY_PLAYER_ABILITY_ON == false) {						
						transform.Translate(Vector3.forward / _fDivideMultiplierForSpeed * _fTranslateKoeficient * RunningScript.SPEED_MULTIPLIER);
					} else {
						transform.Translate(Vector3.forward / _fDivideMultiplierForSpeed * 2.5f);
					}
					UIController.Instance.distanceRun += 1f / _fDivideMultiplierForSpeed * 5f;
					if (AchievementController.Instance._bCanCheckRanWithoutAnyCoin) {
						AchievementController.Instance.distanceWithoutAnyCoin += 1f / _fDivideMultiplierForSpeed * 5f;
					}
					if (AchievementController.Instance._bCanCheckRanWithoutPoweUp) {
						AchievementController.Instance.distanceWithoutPowerUp += 1f / _fDivideMultiplierForSpeed * 5f;
					}
					if (AchievementController.Instance._bCanCheckRanWithoutTripping) {
						AchievementController.Instance.distanceWithoutTripping += 1f / _fDivideMultiplierForSpeed * 5f;
					}
					if (RunningScript.INVULNERABILITY_PLAYER_ABILITY_ON == false) {
						RunningScript.DISTANCE_INVULNERABILITY -= 1f / _fDivideMultiplierForSpeed * 5f;
						if (RunningScript.DISTANCE_INVULNERABILITY <= 0f) {
							if (RunningScript.INVULNERABILITY_PLAYER_ABILITY_ON == false) {
								_anim.SetBool ("InvulnerabilityOn", false);
								RunningScript.INVULNERABILITY_ACTIVE = false;
								RunningScript.DISTANCE_TO_TRANSFORM_FOR_ROTATION = 0.7f;
								if (_bCanJump && _bCanSlide) {
									_anim.SetTrigger ("run");
								}
								AudioControllerScript.Instance.StopInvulnerabilityActive ();
							}
							RunningScript.INVULNERABILITY_COLLECTED_IN_GAME = false;
							RunningScript.DISTANCE_INVULNERABILITY = UIController.Instance.distanceToRunWithInvulnerability;
						} else if (RunningScript.DISTANCE_INVULNERABILITY <= 120f && RunningScript.INVULNERABILITY_PLAYER_ABILITY_ON == false) {
							invulnerabilityParticleGlow.startColor = Color.Lerp (invulnerabilityParticleGlow.startColor, new Color(1f,1f,1f, 0f), Time.deltaTime);
						}
					}
				} else {
					// Ordinary running moves 1/divisor × multiplier per step, 0.2 at divisor 5.
					// The displayed distance grows at twice that rate and the achievement
					// distances at the same rate.
					transform.Translate(Vector3.forward / _fDivideMultiplierForSpeed * RunningScript.SPEED_MULTIPLIER);
					UIController.Instance.distanceRun += 1f / _fDivideMultiplierForSpeed * 2f * RunningScript.SPEED_MULTIPLIER;
					if (AchievementController.Instance._bCanCheckRanWithoutAnyCoin) {
						AchievementController.Instance.distanceWithoutAnyCoin += 1f / _fDivideMultiplierForSpeed * RunningScript.SPEED_MULTIPLIER;
					}
					if (AchievementController.Instance._bCanCheckRanWithoutPoweUp) {
						AchievementController.Instance.distanceWithoutPowerUp += 1f / _fDivideMultiplierForSpeed * RunningScript.SPEED_MULTIPLIER;
					}
					if (AchievementController.Instance._bCanCheckRanWithoutTripping) {
						AchievementController.Instance.distanceWithoutTripping += 1f / _fDivideMultiplierForSpeed * RunningScript.SPEED_MULTIPLIER;
					}
				}
				// Same magnet countdown as in the jump branch, without the jump coefficient.
				if (RunningScript.MAGNET_ACTIVE && RunningScript.MAGNET_PLAYER_ABILITY_ON == false) {
					RunningScript.DISTANCE_MAGNET -= 1f / _fDivideMultiplierForSpeed * RunningScript.SPEED_MULTIPLIER * 2f;
					if (RunningScript.DISTANCE_MAGNET <= 0f) {
						if (RunningScript.MAGNET_PLAYER_ABILITY_ON == false) {
							AudioControllerScript.Instance.StopMagnetActive ();
							RunningScript.MAGNET_ACTIVE = false;
						}
						RunningScript.MAGNET_COLLECTED_IN_GAME = false;
						RunningScript.DISTANCE_MAGNET = _fDistanceWithMagnetStarter;
					} else if (RunningScript.DISTANCE_MAGNET <= 70f && RunningScript.MAGNET_PLAYER_ABILITY_ON == false) {
						magnetParticle.startColor = Color.Lerp (magnetParticle.startColor, new Color (1f, 1f, 1f, 0f), Time.deltaTime);
					}
				}
			}

			if (RunningScript.STUMBLED) {
				// The stumble animation and damage sound play only while sliding is allowed.
				if (_bCanSlide) {
					_anim.SetTrigger ("stumble");
					AudioControllerScript.Instance.PlayDamage ();
				}
				// A second stumble during recovery starts the chaser's kill jump, once per life. A
				// first stumble brings the chaser on at its starting gap and starts it closing in.
				if (RunningScript.REFRESHING_AFTER_STUMBLE) {
					if (!_bKilledByKingkong) {
						_bKilledByKingkong = true;
						RunningScript.KINGKONG_JUMP_FOR_KILL = true;
						RunningScript.KINGKONG_IN_AIR = true;
						_bKingKongRun = false;
						_bKingKongRunConstant = false;
						_iCounterForRun = 0;
						kingKongAnimator.SetTrigger ("JumpKill");
						RunningScript.STUMBLED = false;
					}
				} else {
					_bKingKongRun = true;
					kingKongDistancePos.localPosition = _v3StarterKingKongDistance;
					kingKong.gameObject.SetActive (true);
					kingKong.transform.position = kingKongDistancePos.position;
					kingKong.transform.rotation = kingKongDistancePos.rotation;
					AchievementController.Instance.AddCloseUp ();
				}
				// Every stumble restarts recovery: the timer goes to 0, the divisor to 7, and the
				// no-tripping distance is zeroed.
				RunningScript.STUMBLED = false;
				AchievementController.Instance.distanceWithoutTripping = 0f;
				_fCounterForRefreshFromStumble = 0f;
				_fDivideMultiplierForSpeed = 7f;
				RunningScript.REFRESHING_AFTER_STUMBLE = true;
			}
			// Recovery: once timeForRefreshFromStumble has passed, the divisor falls by 0.012 per
			// step, so going from 7 to 5 takes about 167 steps. When it reaches 5, recovery ends,
			// which also hides the chaser.
			if (RunningScript.REFRESHING_AFTER_STUMBLE) {
				_fCounterForRefreshFromStumble += Time.deltaTime;
				if (_fCounterForRefreshFromStumble > timeForRefreshFromStumble) {
					_fDivideMultiplierForSpeed -= 0.012f;
					if (_fDivideMultiplierForSpeed <= 5f) {
						RunningScript.REFRESHING_AFTER_STUMBLE = false;
						_fDivideMultiplierForSpeed = 5f;
					}
				}
			}
			// Landing on rock eases local y toward -3.8, at 4×deltaTime while invulnerable and 2×
			// otherwise. It snaps to -3.8 and finishes once y is above -3.9.
			if (RunningScript.JUMP_ON_ROCK) {
				if (RunningScript.INVULNERABILITY_ACTIVE) {
					transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, -3.8f, transform.localPosition.z), Time.deltaTime * 4f);
				} else {
					transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, -3.8f, transform.localPosition.z), Time.deltaTime * 2f);
				}
				currentPositionOfMiddle = NEW_POSITION_OF_MIDDLE;
				if (-transform.localPosition.y - 3.8f < 0.1f) {
					RunningScript.JUMP_ON_ROCK = false;
					RunningScript.POSITION_JUMP_ON_ROCKS = false;
					transform.localPosition = new Vector3(transform.localPosition.x, -3.8f, transform.localPosition.z);
				}
			}

			// Jump-to-ground eases y toward -4.7 at 1×deltaTime. It finishes once y is above -4.8.
			// Coming down from rock uses half that rate and finishes once y is below -4.6.
			if (RunningScript.JUMP_ON_SIMPLE) {
				transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, -4.7f, transform.localPosition.z), Time.deltaTime);
				currentPositionOfMiddle = NEW_POSITION_OF_MIDDLE;
				if (-transform.localPosition.y - 4.7f < 0.1f) {
					RunningScript.JUMP_ON_SIMPLE = false;
					RunningScript.POSITION_JUMP_ON_SIMPLE_FROM_WOODEN = false;
					transform.localPosition = new Vector3(transform.localPosition.x, -4.7f, transform.localPosition.z);
				}
			}

			if (RunningScript.POSITION_JUMP_ON_SIMPLE_FROM_ROCK) {
				transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, -4.7f, transform.localPosition.z), Time.deltaTime/2f);
				currentPositionOfMiddle = NEW_POSITION_OF_MIDDLE;
				if (transform.localPosition.y + 4.7f < 0.1f) {
					RunningScript.POSITION_JUMP_ON_SIMPLE_FROM_ROCK = false;
					transform.localPosition = new Vector3(transform.localPosition.x, -4.7f, transform.localPosition.z);
				}
			}

			// Landing on wood eases y toward -5.09 and snaps once y is below -4.99. As in the
			// descent from rock, the test is signed the other way from the climbs because the
			// runner comes down to this target.
			if (RunningScript.POSITION_JUMP_ON_WOODEN) {
				transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, -5.09f, transform.localPosition.z), Time.deltaTime * 5f);
				currentPositionOfMiddle = NEW_POSITION_OF_MIDDLE;
				if (transform.localPosition.y + 5.09f < 0.1f) {
					RunningScript.POSITION_JUMP_ON_WOODEN = false;
					transform.localPosition = new Vector3(transform.localPosition.x, -5.09f, transform.localPosition.z);
				}
			}

			// A pending right turn waits until the player is within the tolerance of the junction
			// on both axes. It then rotates one row of the right-turn table.
			if (RunningScript.MOVE_RIGHT) {
				if (Mathf.Abs (transform.position.x - RunningScript.POSITION_FOR_ROTATE.x) <= DISTANCE_TO_TRANSFORM_FOR_ROTATION) {
					if (Mathf.Abs (transform.position.z - RunningScript.POSITION_FOR_ROTATE.z) <= DISTANCE_TO_TRANSFORM_FOR_ROTATION) {
						// In the early tutorial, a right turn moves the tutorial on from stage 2.
						if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 6) {
							UIController.Instance.tutorialStage = 2;
							UIController.Instance.NextTutorialStage ();
						}
						CameraMovementScript.ROTAION_STARTED = true;
						currentPositionOfMiddle = NEW_POSITION_OF_MIDDLE;
						// Same table as the right turn in TurnPlayer: 0 → 90 → 180 → 270 → 0, with
						// PLAYER_DIRECTION going Forward → Right → Backward → Left.
						if (currentRotation == 180) {
							Quaternion rotationVector = Quaternion.identity;
							rotationVector.eulerAngles = new Vector3 (0f, -90f, 0f);
							transform.localRotation = rotationVector;
							currentRotation = 270;
							RunningScript.MOVE_RIGHT = false;
							if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
							}
						} else if (currentRotation == 0) {
							Quaternion rotationVector = Quaternion.identity;
							rotationVector.eulerAngles = new Vector3 (0f, 90f, 0f);
							transform.localRotation = rotationVector;
							currentRotation = 90;
							RunningScript.MOVE_RIGHT = false;
							if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
							}
						} else if (currentRotation == 270) {
							Quaternion rotationVector = Quaternion.identity;
							rotationVector.eulerAngles = new Vector3 (0f, 0f, 0f);
							transform.localRotation = rotationVector;
							currentRotation = 0;
							RunningScript.MOVE_RIGHT = false;
							if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
							}
						} else if (currentRotation == 90) {
							Quaternion rotationVector = Quaternion.identity;
							rotationVector.eulerAngles = new Vector3 (0f, 180f, 0f);
							transform.localRotation = rotationVector;
							currentRotation = 180;
							RunningScript.MOVE_RIGHT = false;
							if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
							}
						}
						RunningScript.PLAYER_ROTATION = transform.rotation;
					}	
				}
			}
			// A pending left turn uses the left table from TurnPlayer: 0 → 270 → 180 → 90 → 0.
			// There is no tutorial step here.
			if (RunningScript.MOVE_LEFT) {
				if (Mathf.Abs (transform.position.x - RunningScript.POSITION_FOR_ROTATE.x) <= DISTANCE_TO_TRANSFORM_FOR_ROTATION) {
					if (Mathf.Abs (transform.position.z - RunningScript.POSITION_FOR_ROTATE.z) <= DISTANCE_TO_TRANSFORM_FOR_ROTATION) {
						CameraMovementScript.ROTAION_STARTED = true;
						currentPositionOfMiddle = NEW_POSITION_OF_MIDDLE;
						if (currentRotation == 0) {
							Quaternion rotationVector = Quaternion.identity;
							rotationVector.eulerAngles = new Vector3 (0f, -90f, 0f);
							transform.localRotation = rotationVector;
							currentRotation = 270;
							RunningScript.MOVE_LEFT = false;
							if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
							}
						} else if (currentRotation == 270) {
							Quaternion rotationVector = Quaternion.identity;
							rotationVector.eulerAngles = new Vector3 (0f, 180f, 0f);
							transform.localRotation = rotationVector;
							currentRotation = 180;
							RunningScript.MOVE_LEFT = false;
							if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
							}
						} else if (currentRotation == 180) {
							Quaternion rotationVector = Quaternion.identity;
							rotationVector.eulerAngles = new Vector3 (0f, 90f, 0f);
							transform.localRotation = rotationVector;
							currentRotation = 90;
							RunningScript.MOVE_LEFT = false;
							if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
							}
						} else if (currentRotation == 90) {
							Quaternion rotationVector = Quaternion.identity;
							rotationVector.eulerAngles = new Vector3 (0f, 0f, 0f);
							transform.localRotation = rotationVector;
							currentRotation = 0;
							RunningScript.MOVE_LEFT = false;
							if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Forward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Left;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Right) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Forward;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Backward) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Right;
							} else if (RunningScript.PLAYER_DIRECTION == PlayerDirection.Left) {
								RunningScript.PLAYER_DIRECTION = PlayerDirection.Backward;
							}
						}
						RunningScript.PLAYER_ROTATION = transform.rotation;
					}	
				}
			}
			// Releasing button 0 allows OnFingerSwipe to snap the runner sideways again.
			if (Input.GetMouseButtonUp(0)) {
				isDown = false;
				_bWasTriggeredStumble = false;
			}
		}
	}
}
