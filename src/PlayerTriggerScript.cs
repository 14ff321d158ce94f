/*
 * Sits on the player's trigger capsule and turns the tags of the trigger volumes it touches into
 * game reactions. Most reactions are writes to static flags on RunningScript and
 * CameraMovementScript, calls to the player's death methods, and updates on the UI, achievement
 * and audio singletons. OnTriggerEnter opens a window, such as permission to jump or slide, and
 * OnTriggerExit checks whether JUMP_STARTED or SLIDE_STARTED was set before the window closed; if
 * not, the player dies unless invulnerable. Rock and side-hole zones only set local flags. Update
 * later checks those flags against RunningScript.POSITION_ON_LINE. The same tags also trigger
 * track spawning and despawning and the pickup of coins and power-ups. Update also keeps the
 * capsule's centre at hip height.
 */
using UnityEngine;

public class PlayerTriggerScript : MonoBehaviour
{
    public CapsuleCollider col;
    public Transform _hipsPosition;
    public Transform andyPosition;

    /// <summary>
    /// These flags are set on entering a zone and cleared on exit, once Update has evaluated them,
    /// or when RESET_IN_PLAYER_TRIGGER is raised.
    /// </summary>
    bool _bIsInFallingPosition;
    bool _bIsInFallingPositionLeft;
    bool _bIsInFallingPositionRight;

    private void Update()
    {
        // The reset request is one-shot: this script consumes it and lowers it again.
        if (RunningScript.RESET_IN_PLAYER_TRIGGER)
        {
            _bIsInFallingPosition = false;

            _bIsInFallingPositionLeft = false;

            _bIsInFallingPositionRight = false;

            RunningScript.RESET_IN_PLAYER_TRIGGER = false;
        }


        // The check is deferred while a jump is running, and the flag survives until the first
        // frame without a jump. A POSITION_ON_LINE of 1 means falling left and 5 means falling
        // right. Any other value survives, but the flag is still consumed.
        if (_bIsInFallingPosition && !RunningScript.JUMP_STARTED)
        {
            if (RunningScript.POSITION_ON_LINE == 1)
            {
                GetComponentInParent<RunningScript>().PlayerDieFallingLeft();
            }

            else if (RunningScript.POSITION_ON_LINE == 5)
            {
                GetComponentInParent<RunningScript>().PlayerDieFallingRight();
            }

            _bIsInFallingPosition = false;
        }

        if (_bIsInFallingPositionRight && !RunningScript.JUMP_STARTED)
        {
            // In a right side hole, POSITION_ON_LINE values 3, 4 and 5 fall to the right, while 1
            // and 2 are safe. The flag is cleared either way.
            if ((RunningScript.POSITION_ON_LINE == 5 || RunningScript.POSITION_ON_LINE == 4 || RunningScript.POSITION_ON_LINE == 3))
            {
                //umrie padom doprava
                GetComponentInParent<RunningScript>().PlayerDieFallingRight();
            }
            _bIsInFallingPositionRight = false;
        }

        if (_bIsInFallingPositionLeft && !RunningScript.JUMP_STARTED)
        {
            // The left side hole mirrors this: values 1, 2 and 3 die and 4 and 5 survive.
            if ((RunningScript.POSITION_ON_LINE == 1 || RunningScript.POSITION_ON_LINE == 2 || RunningScript.POSITION_ON_LINE == 3))
            {
                //umrie padom dolava
                GetComponentInParent<RunningScript>().PlayerDieFallingLeft();
            }
            _bIsInFallingPositionLeft = false;
        }

        // This runs every frame after the fall checks. Only the y of the centre follows the hips'
        // local height; x and z stay at 0.
        col.center = new Vector3(0, _hipsPosition.localPosition.y, 0);
    }

    private void OnTriggerEnter(Collider other)
    {
        // The thresholds are tested from the largest down, so the first one exceeded wins. For
        // example, a distanceRun of 4500 fails 10000 and 5000 but passes 4000, giving 1.2. At 1000
        // or less nothing is assigned and the previous multiplier stays.
        if (other.tag == "SpawnForward")
        {
            if (UIController.Instance.distanceRun > 10000)
            {
                RunningScript.SPEED_MULTIPLIER = 1.3f;
            }
            else if (UIController.Instance.distanceRun > 5000)
            {
                RunningScript.SPEED_MULTIPLIER = 1.25f;
            }
            else if (UIController.Instance.distanceRun > 4000)
            {
                RunningScript.SPEED_MULTIPLIER = 1.2f;
            }
            else if (UIController.Instance.distanceRun > 3000)
            {
                RunningScript.SPEED_MULTIPLIER = 1.15f;
            }
            else if (UIController.Instance.distanceRun > 2000)
            {
                RunningScript.SPEED_MULTIPLIER = 1.1f;
            }
            else if (UIController.Instance.distanceRun > 1000)
            {
                RunningScript.SPEED_MULTIPLIER = 1.05f;
            }

            // The next piece is placed at child 1 of the trigger's parent, the same child index
            // PlatformScript uses for its own spawns.
            SpawnerScript.Spawner.SpawnNextPlatform(other.transform.parent.transform.GetChild(1).position);
            CameraMovementScript.IS_UNDER_OBSTACLE = false;
        }

        else if (other.tag == "Jump")
        {
            // Each tag-specific cap (4 here, 5 for Slide, 2 for RotationPlace) stops repeated
            // triggers from pushing the stage past that point.
            if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 4)
            {
                UIController.Instance.tutorialStage += 1;
            }
            // While invulnerable, no jump window is opened, and the exit check for Jump is skipped
            // too.
            if (!RunningScript.INVULNERABILITY_ACTIVE)
            {
                RunningScript.POSITION_FOR_JUMP = true;
                // The jump target is the trigger's first child, so each Jump volume needs a child
                // at index 0.
                RunningScript.POSITION_TO_LERP_ON = other.transform.GetChild(0).position;
            }
            CameraMovementScript.IS_UNDER_OBSTACLE = false;
        }

        else if (other.tag == "Slide")
        {
            if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 5)
            {
                UIController.Instance.tutorialStage += 1;
            }
            if (!RunningScript.INVULNERABILITY_ACTIVE)
            {
                RunningScript.POSITION_FOR_SLIDE = true;
            }
            // Unlike POSITION_FOR_SLIDE, this camera flag is set even while invulnerable.
            CameraMovementScript.IS_UNDER_OBSTACLE = true;
        }

        else if (other.tag == "JumpOrSlide")
        {
            // Both windows are opened, so either action counts. OnTriggerExit only kills the
            // player if neither JUMP_STARTED nor SLIDE_STARTED is set.
            if (!RunningScript.INVULNERABILITY_ACTIVE)
            {
                RunningScript.POSITION_FOR_JUMP = true;
                RunningScript.POSITION_FOR_SLIDE = true;
                RunningScript.POSITION_TO_LERP_ON = other.transform.GetChild(0).position;
                CameraMovementScript.IS_UNDER_OBSTACLE = true;
            }
        }

        else if (other.tag == "Despawn")
        {
            // These three despawn tags only mark the owning PlatformScript. Its Update deactivates
            // the piece later, once the player is more than 6 units away.
            other.GetComponentInParent<PlatformScript>().canHide = true;
        }

        else if (other.tag == "DespawnRight")
        {
            other.GetComponentInParent<PlatformScript>().triggerRight = true;
        }

        else if (other.tag == "DespawnLeft")
        {
            other.GetComponentInParent<PlatformScript>().triggerLeft = true;
        }

        else if (other.tag == "RotationPlace")
        {
            CameraMovementScript.IS_UNDER_OBSTACLE = false;

            if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 2)
            {
                UIController.Instance.tutorialStage += 1;
            }
            

            // Turning stays allowed until the player leaves this volume, and the pivot is the
            // owning piece's rotationTransform.
            RunningScript.CAN_ROTATE = true;
            RunningScript.POSITION_FOR_ROTATE = other.GetComponentInParent<PlatformScript>().rotationTransform.position;

            // The side is taken from the parent's object name. "Left" is tested before "Right",
            // and a name with neither picks a side at random. Random.value >= 0.5 gives left, so
            // both outcomes are about equally likely.
            if (RunningScript.IMMORTALITY_ACTIVE || RunningScript.IMMORTALITY_PLAYER_ABILITY_ON)
            {
                if (other.transform.parent.gameObject.name.Contains("Left"))
                {
                    RunningScript.TURN_LEFT_WHEN_DEAD = true;
                }

                else if (other.transform.parent.gameObject.name.Contains("Right"))
                {
                    RunningScript.TURN_LEFT_WHEN_DEAD = false;
                }

                else
                {
                    if (Random.value >= 0.5f)
                    {
                        //vlavo
                        RunningScript.TURN_LEFT_WHEN_DEAD = true;
                    }

                    else
                    {
                        RunningScript.TURN_LEFT_WHEN_DEAD = false;
                    }
                }
            }

            // While invulnerable, the player is steered automatically using the same name rule,
            // but not while REFRESH_AFTER_DEATH is set.
            if (RunningScript.INVULNERABILITY_ACTIVE)
            {
                //check if now we are not refreshing, so we dont move after death
                if (!RunningScript.REFRESH_AFTER_DEATH)
                {
                    if (other.transform.parent.gameObject.name.Contains("Left"))
                    {
                        RunningScript.MOVE_LEFT = true;
                    }

                    else if (other.transform.parent.gameObject.name.Contains("Right"))
                    {
                        RunningScript.MOVE_RIGHT = true;
                    }

                    else
                    {
                        if (Random.value >= 0.5f)
                        {
                            //vlavo
                            RunningScript.MOVE_LEFT = true;
                        }

                        else
                        {
                            RunningScript.MOVE_RIGHT = true;
                        }
                    }
                }
            }
        }

        else if (other.tag == "Falling")
        {
            // Falling opens the jump window just as Jump does. Its exit check calls
            // PlayerDieFalling instead of PlayerDieAfterNotJump.
            if (!RunningScript.INVULNERABILITY_ACTIVE)
            {
                RunningScript.POSITION_FOR_JUMP = true;
                RunningScript.POSITION_TO_LERP_ON = other.transform.GetChild(0).position;
            }
        }

        else if (other.tag == "RockBoundary")
        {
            if (!RunningScript.INVULNERABILITY_ACTIVE)
            {
                // The death itself is decided in Update, from POSITION_ON_LINE, once no jump is
                // running.
                _bIsInFallingPosition = true;
            }
        }

        else if (other.tag == "FallingHole")
        {
            //spadneš do diery bez skoku
            if (!RunningScript.INVULNERABILITY_ACTIVE)
            {
                // A hole straight ahead kills at once on entry, with no chance to jump afterwards.
                // Only invulnerability prevents it.
                GetComponentInParent<RunningScript>().PlayerDieAfterNotSwipe();
            }
        }

        else if (other.tag == "FallingSideHole")
        {
            if (!RunningScript.INVULNERABILITY_ACTIVE)
            {
                _bIsInFallingPositionLeft = true;
            }
        }

        else if (other.tag == "FallingSideHoleRight")
        {
            if (!RunningScript.INVULNERABILITY_ACTIVE)
            {
                _bIsInFallingPositionRight = true;
            }
        }

        else if (other.tag == "JumpOnRocks")
        {
            //triggerujeme sa na kameni, aj ked nevieme ci skocime na kameni alebo na simple
            RunningScript.POSITION_JUMP_ON_ROCKS = true;
            // The landing point and the new middle line are recorded even when invulnerable. In
            // that case a jump onto the rocks is also forced by setting JUMP_STARTED and
            // JUMP_ON_ROCK.
            RunningScript.POSITION_TO_LERP_ON = other.transform.GetChild(0).position;
            RunningScript.NEW_POSITION_OF_MIDDLE = other.GetComponentInParent<PlatformScript>().middleLine.position;

            if (RunningScript.INVULNERABILITY_ACTIVE)
            {
                RunningScript.JUMP_STARTED = true;
                RunningScript.JUMP_ON_ROCK = true;
            }
        }

        else if (other.tag == "JumpOnSimple")
        {
            //triggerujeme sa na dreve
            //ak sme na dreve
            if (andyPosition.localPosition.y < -4.7f)
            {
                //skok na balvan
                RunningScript.POSITION_JUMP_ON_SIMPLE_FROM_WOODEN = true;
                RunningScript.POSITION_TO_LERP_ON = other.transform.GetChild(0).position;
                RunningScript.NEW_POSITION_OF_MIDDLE = other.GetComponentInParent<PlatformScript>().middleLine.position;

                if (RunningScript.INVULNERABILITY_ACTIVE)
                {
                    RunningScript.JUMP_STARTED = true;
                    RunningScript.JUMP_ON_SIMPLE = true;
                }
            }
        }

        else if (other.tag == "JumpOnWooden")
        {
            //triggerujeme sa na dreve
            //ak sme na kameni
            if (andyPosition.localPosition.y > -5.57f)
            {
                //skok na drevo
                RunningScript.POSITION_JUMP_ON_WOODEN = true;
                RunningScript.NEW_POSITION_OF_MIDDLE = other.GetComponentInParent<PlatformScript>().middleLine.position;
            }
        }

        else if (other.tag == "Stumble")
        {
            // A stumble is ignored while jumping or invulnerable.
            if (!RunningScript.INVULNERABILITY_ACTIVE && !RunningScript.JUMP_STARTED)
            {
                RunningScript.STUMBLED = true;
            }
        }

        else if (other.tag == "Explosion")
        {
            if (!RunningScript.INVULNERABILITY_ACTIVE && !RunningScript.JUMP_STARTED)
            {
                // The first ParticleSystem under the trigger's parent is played. The trigger is
                // then deactivated so the explosion cannot fire again before the death call.
                other.transform.parent.GetComponentInChildren<ParticleSystem>().Play();
                other.gameObject.SetActive(false);
                GetComponentInParent<RunningScript>().PlayerDieExplosion();
            }
        }

        else if (other.tag == "DespawnDecor")
        {
            // The owning DespawnDecorScript only gets a flag here. Hiding is left to that script.
            other.GetComponentInParent<DespawnDecorScript>().hide = true;
        }

        else if (other.tag == "SetNewMiddle")
        {
            RunningScript.NEW_POSITION_OF_MIDDLE = other.GetComponentInParent<PlatformScript>().middleLine.position;
        }

        else if (other.tag == "Magnet")
        {
            // A power-up is only collected while a jump is running. OnTriggerStay repeats this
            // test each physics step, so a jump started while already inside the volume still
            // collects it.
            if (RunningScript.JUMP_STARTED)
            {
                // The magnet distance is reset to the full UIController value even if a magnet is
                // already active.
                RunningScript.DISTANCE_MAGNET = UIController.Instance.distanceToRunWithMagnet;

                print(RunningScript.DISTANCE_MAGNET);

                print("zobral som magnet");
                RunningScript.MAGNET_ACTIVE = true;
                RunningScript.MAGNET_COLLECTED_IN_GAME = true;
                other.gameObject.SetActive(false);

                AchievementController.Instance.distanceWithoutPowerUp = 0;
                AchievementController.Instance.AddMagnet();
                AudioControllerScript.Instance.PlayCollectPowerUp();
                AudioControllerScript.Instance.PlayMagnetActive();
            }
        }

        else if (other.tag == "Invulnerability")
        {
            if (RunningScript.JUMP_STARTED)
            {
                RunningScript.DISTANCE_INVULNERABILITY = UIController.Instance.distanceToRunWithInvulnerability;
                print("zobral som nesmrtelnost " + RunningScript.DISTANCE_INVULNERABILITY);
                RunningScript.INVULNERABILITY_ACTIVE = true;
                RunningScript.INVULNERABILITY_COLLECTED_IN_GAME = true;
                // Invulnerability also switches the animator to sprint and sets
                // DISTANCE_TO_TRANSFORM_FOR_ROTATION to 1.1.
                RunningScript.ANIM.SetTrigger("sprint");
                RunningScript.DISTANCE_TO_TRANSFORM_FOR_ROTATION = 1.1f;
                RunningScript.ANIM.SetBool("InvulnerabilityOn", true);
                other.gameObject.SetActive(false);
                AchievementController.Instance.AddInvulnerability();
                AchievementController.Instance.distanceWithoutPowerUp = 0;
                AudioControllerScript.Instance.PlayCollectPowerUp();
                AudioControllerScript.Instance.PlayInvulnerabilityActive();
            }
        }

        else if (other.tag == "Idol")
        {
            if (RunningScript.JUMP_STARTED)
            {
                other.gameObject.SetActive(false);
                UIController.Instance.AddIdol();
                AchievementController.Instance.AddIdol();
                AchievementController.Instance.distanceWithoutPowerUp = 0;
                AudioControllerScript.Instance.PlayCollectPowerUp();
            }
        }

        else if (other.tag == "BronzeCoin")
        {
            // Coins are collected here only without a magnet. The no-coin achievement distance is
            // reset either way. Detaching the coin from its parent first keeps
            // PlatformScript.OnDisable from finding it among the piece's children later.
            if (!RunningScript.MAGNET_ACTIVE)
            {
                other.transform.parent = null;
                CoinBarController.Instance.AddCoinBronze(other.transform.position);
                UIController.Instance.AddCoinBronze();
                other.gameObject.SetActive(false);
                AudioControllerScript.Instance.PlayCoinSound();
            }
            AchievementController.Instance.distanceWithoutAnyCoin = 0;
        }

        else if (other.tag == "SilverCoin")
        {
            if (!RunningScript.MAGNET_ACTIVE)
            {
                other.transform.parent = null;
                CoinBarController.Instance.AddCoinSilver(other.transform.position);
                UIController.Instance.AddCoinSilver();
                other.gameObject.SetActive(false);
                AudioControllerScript.Instance.PlayCoinSound();
            }
            AchievementController.Instance.distanceWithoutAnyCoin = 0;
        }

        else if (other.tag == "GoldCoin")
        {
            if (!RunningScript.MAGNET_ACTIVE)
            {
                other.transform.parent = null;
                CoinBarController.Instance.AddCoinGold(other.transform.position);
                UIController.Instance.AddCoinGold();
                other.gameObject.SetActive(false);
                AudioControllerScript.Instance.PlayCoinSound();
            }
            AchievementController.Instance.distanceWithoutAnyCoin = 0;
        }

        else if (other.tag == "TutorialSlide")
        {

            // Unlike the increments above, these two tags set the stage directly (5 for slide, 3
            // for jump) and then call NextTutorialStage. Both do so only while the stage is below
            // 6.
            if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 6)
            {
                UIController.Instance.tutorialStage = 5;
                UIController.Instance.NextTutorialStage();
            }
        }

        else if (other.tag == "TutorialJump")
        {

            if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 6)
            {
                UIController.Instance.tutorialStage = 3;
                UIController.Instance.NextTutorialStage();
            }
        }
    }

    /// <summary>
    /// Exit is where jump, slide and fall windows are judged: the required action must have started
    /// by the time the player leaves the volume.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {

        if (other.tag == "Jump")
        {

            if ((RunningScript.INVULNERABILITY_ACTIVE == false))
            {
                // Without a started jump, the player dies, and the window is closed either way. A
                // successful jump during the tutorial sets the stage to 4 and advances it.
                if (!RunningScript.JUMP_STARTED)
                {
                    print("vysiel si z jumpu");
                    GetComponentInParent<RunningScript>().PlayerDieAfterNotJump();
                }
                RunningScript.POSITION_FOR_JUMP = false;

                if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 7 && RunningScript.JUMP_STARTED)
                {
                    UIController.Instance.tutorialStage = 4;
                    UIController.Instance.NextTutorialStage();
                }
            }
        }

        else if (other.tag == "Slide")
        {

            if ((RunningScript.INVULNERABILITY_ACTIVE == false))
            {
                // Same rule for sliding, using SLIDE_STARTED. Success in the tutorial sets the
                // stage to 6 and advances it.
                if (!RunningScript.SLIDE_STARTED)
                {
                    print("vysiel si zo slidu");
                    GetComponentInParent<RunningScript>().PlayerDieAfterNotSlide();
                }
                RunningScript.POSITION_FOR_SLIDE = false;
                CameraMovementScript.IS_UNDER_OBSTACLE = false;

                if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 7 && RunningScript.SLIDE_STARTED)
                {
                    UIController.Instance.tutorialStage = 6;
                    UIController.Instance.NextTutorialStage();
                }
            }
        }

        else if (other.tag == "JumpOrSlide")
        {
            //skoc alebo sklzni
            if ((RunningScript.INVULNERABILITY_ACTIVE == false))
            {
                if (!RunningScript.SLIDE_STARTED && !RunningScript.JUMP_STARTED)
                {
                    // The obstacle type comes from the parent's tag: "Flames" gives a burn death,
                    // and anything else counts as a missed slide.
                    if (other.transform.parent.gameObject.tag == "Flames")
                    {
                        //umrie od plamena
                        GetComponentInParent<RunningScript>().PlayerDieAfterBurn();
                    }

                    else
                    {
                        GetComponentInParent<RunningScript>().PlayerDieAfterNotSlide();
                    }
                }
                CameraMovementScript.IS_UNDER_OBSTACLE = false;
                RunningScript.POSITION_FOR_SLIDE = false;
                RunningScript.POSITION_FOR_JUMP = false;
            }

        }

        else if (other.tag == "RotationPlace")
        {
            // Turning is allowed only while the player is inside the RotationPlace volume.
            RunningScript.CAN_ROTATE = false;
        }

        else if (other.tag == "Falling" || other.tag == "JumpOnRocks")
        {
            if ((RunningScript.INVULNERABILITY_ACTIVE == false))
            {
                if (!RunningScript.JUMP_STARTED)
                {
                    GetComponentInParent<RunningScript>().PlayerDieFalling();
                }
                RunningScript.POSITION_FOR_JUMP = false;
            }
        }

        else if (other.tag == "RockBoundary")
        {
            // Leaving a rock or side-hole zone cancels any fall check still pending. A player who
            // jumps over the whole zone is therefore never judged by Update.
            _bIsInFallingPosition = false;
        }

        else if (other.tag == "FallingSideHole")
        {
            _bIsInFallingPositionLeft = false;
        }

        else if (other.tag == "FallingSideHoleRight")
        {
            _bIsInFallingPositionRight = false;
        }

        else if (other.tag == "JumpOnSimple")
        {
            // A fall is only judged here below -4.8 and when not invulnerable. Every other case,
            // including invulnerability, records a jump from rock onto simple ground.
            if (andyPosition.localPosition.y < -4.8f && !RunningScript.INVULNERABILITY_ACTIVE)
            {
                if (!RunningScript.JUMP_STARTED)
                {
                    print("vysiel si z jumpu");
                    GetComponentInParent<RunningScript>().PlayerDieFalling();
                }
                RunningScript.POSITION_FOR_JUMP = false;
            }

            else
            {
                RunningScript.NEW_POSITION_OF_MIDDLE = other.GetComponentInParent<PlatformScript>().middleLine.position;
                RunningScript.POSITION_JUMP_ON_SIMPLE_FROM_ROCK = true;
                RunningScript.POSITION_TO_LERP_ON = other.transform.GetChild(0).position;
            }
        }

        else if (other.tag == "DespawnTemple")
        {
            // Temple pieces are switched off as soon as the player leaves their trigger, without
            // PlatformScript's distance wait.
            other.transform.parent.gameObject.SetActive(false);
        }

        else if (other.tag == "Magnet")
        {
            // Leaving a power-up that was not collected counts it as missed and starts its delayed
            // hide in PowerUpsRotation.
            AchievementController.Instance.AddMissedPowerUp();
            other.GetComponent<PowerUpsRotation>().TurnOff();
        }

        else if (other.tag == "Invulnerability")
        {
            AchievementController.Instance.AddMissedPowerUp();
            other.GetComponent<PowerUpsRotation>().TurnOff();
        }

        else if (other.tag == "Idol")
        {
            AchievementController.Instance.AddMissedPowerUp();
            other.GetComponent<PowerUpsRotation>().TurnOff();
        }
    }

    /// <summary>
    /// Repeats the entry pickup logic for each physics step spent inside the volume, so a jump
    /// begun mid-overlap still collects the power-up.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Magnet")
        {
            print(RunningScript.DISTANCE_MAGNET);
            if (RunningScript.JUMP_STARTED)
            {
                RunningScript.DISTANCE_MAGNET = UIController.Instance.distanceToRunWithMagnet;

                print(RunningScript.DISTANCE_MAGNET);

                RunningScript.MAGNET_ACTIVE = true;
                RunningScript.MAGNET_COLLECTED_IN_GAME = true;
                other.gameObject.SetActive(false);

                AchievementController.Instance.distanceWithoutPowerUp = 0;
                AchievementController.Instance.AddMagnet();
                AudioControllerScript.Instance.PlayCollectPowerUp();
                AudioControllerScript.Instance.PlayMagnetActive();
            }
        }

        else if (other.tag == "Invulnerability")
        {
            if (RunningScript.JUMP_STARTED)
            {
                RunningScript.DISTANCE_INVULNERABILITY = UIController.Instance.distanceToRunWithInvulnerability;
                print("zobral som nesmrtelnost " + RunningScript.DISTANCE_INVULNERABILITY);
                RunningScript.INVULNERABILITY_ACTIVE = true;
                RunningScript.INVULNERABILITY_COLLECTED_IN_GAME = true;
                RunningScript.ANIM.SetTrigger("sprint");
                RunningScript.DISTANCE_TO_TRANSFORM_FOR_ROTATION = 1.1f;
                RunningScript.ANIM.SetBool("InvulnerabilityOn", true);
                other.gameObject.SetActive(false);
                AchievementController.Instance.AddInvulnerability();
                AchievementController.Instance.distanceWithoutPowerUp = 0;
                AudioControllerScript.Instance.PlayCollectPowerUp();
                AudioControllerScript.Instance.PlayInvulnerabilityActive();
            }
        }

        else if (other.tag == "Idol")
        {
            if (RunningScript.JUMP_STARTED)
            {
                UIController.Instance.AddIdol();
                other.gameObject.SetActive(false);
                AchievementController.Instance.AddIdol();
                AchievementController.Instance.distanceWithoutPowerUp = 0;
                AudioControllerScript.Instance.PlayCollectPowerUp();
            }
        }
    }
}
