/*
 * Moves a camera rig that follows a target transform every physics step. A child camera inside the
 * rig rises for jumps, and dips and tilts for slides under obstacles. Other scripts signal events
 * by setting the public static flags, and FixedUpdate acts on them and clears them. Each lifecycle
 * method first saves achievements and progress. PlayerDied, PlayerRespawn, Restart and
 * StartRunning also choose whether the rig follows target or targetAfterDie, which is frozen where
 * the player died. After a respawn, the rig eases back to target before normal following resumes.
 */
using UnityEngine;

public class CameraMovementScript : MonoBehaviour 
{
    public Transform target;
    public Transform targetAfterDie;
    public Animator animator;
    public RunningScript runningScript;
    private Quaternion rotation;
    private Transform tempTrans;

    private bool _bTurn = false;
    /// <summary>
    /// Set elsewhere to start a turn; FixedUpdate eases the rig's yaw toward _target and clears the
    /// flag when the turn finishes or the player dies.
    /// </summary>
    public static bool ROTAION_STARTED = false;
    public static bool JUMP_STARTED = false;
    public static bool SLIDE_STARTED = false;
    public static bool RESET_ROTATION = false;
    public static bool IS_UNDER_OBSTACLE = false;
    /// <summary>
    /// During a turn, the position snap waits for one step so the first rotation step leaves the
    /// position unchanged.
    /// </summary>
    private int _iCounter = 0;
    private float speed = 0.6f;
    private float speedRotation = 0.6f;
    private float stepRotation;
    /// <summary>
    /// Lerp factor for a turn; it grows by stepRotation on each step and is reset when the turn
    /// ends.
    /// </summary>
    private float r = 0f;

    private Vector3 jumpPositionUp;
    private Vector3 slidePositionDown;
    private Vector3 standartPosition;
    private int _iJumpCounting = 0;
    private int _iSlideCounting = 0;
    private Transform _tCamera;
    private bool _bMoveCameraDown;

    private Quaternion _qStarterRotation;
    private Quaternion _qSlideRotation;
    private Transform _target;

    private bool _bPlayerDead;
    /// <summary>
    /// While true, FixedUpdate only eases the rig toward target and skips all other handling.
    /// </summary>
    private bool _bCameraRespawn = false;

    private float step;
    private float t;
    /// <summary>
    /// Height at the moment of death; after death the rig keeps this height and follows only x and
    /// z.
    /// </summary>
    private float _fHeight;
    private void Awake()
    {
        RenderSettings.fog = true;
        // Both targets start at the rig's own position, so the first follow step does not jump.
        target.position = transform.position;
        targetAfterDie.position = transform.position;

        _target = target;
        // Converts the speeds into per-step increments; with a 0.02 s fixed step, 0.6 × 0.02 =
        // 0.012 is added each step.
        stepRotation = speedRotation * Time.fixedDeltaTime;
        step = speed * Time.fixedDeltaTime;

        // Child 0 must be the real camera; jump and slide offsets move it locally while the rig
        // follows the target.
        _tCamera = transform.GetChild(0).transform;
        standartPosition = _tCamera.localPosition;
        // The jump pose raises the camera to a local y of 1.65 and the slide pose lowers it to 0,
        // with x and z unchanged.
        jumpPositionUp = new Vector3(_tCamera.localPosition.x, 1.65f, _tCamera.localPosition.z);
        slidePositionDown = new Vector3(_tCamera.localPosition.x, 0, _tCamera.localPosition.z);

        _qStarterRotation = _tCamera.localRotation;
        // The slide tilt pitches the camera to 11 degrees and keeps the starting yaw and roll.
        _qSlideRotation = Quaternion.Euler(new Vector3(11,_qStarterRotation.eulerAngles.y,_qStarterRotation.eulerAngles.z));
    }
    public void TurnOffAnimator()
    {
        animator.enabled = false;

        // When a head start is available, this grants invulnerability with
        // DISTANCE_INVULNERABILITY set to 1000, consumes the head start through UIController, and
        // starts the sprint animation and the invulnerability sound.
        if (RunningScript.HEADSTART_AVAILABLE)
        {
            RunningScript.INVULNERABILITY_ACTIVE = true;
            RunningScript.DISTANCE_INVULNERABILITY = 1000;
            UIController.Instance.UseHeadStart();
            RunningScript.ANIM.SetTrigger("sprint");
            RunningScript.ANIM.SetBool("InvulnerabilityOn",true);
            AudioControllerScript.Instance.PlayInvulnerabilityActive();
        }
    }
    public void PlayGame()
    {
        AchievementController.Instance.SaveData();
        UIController.Instance.SaveProgress();
        animator.SetTrigger("GameStart");
    }
    public void MainMenuIn()
    {
        AchievementController.Instance.SaveData();
        UIController.Instance.SaveProgress();
        UIController.Instance.MainMenuIn();
        CoinBarController.Instance.InstantiatePoolOfCoins();
    }
    public void StartRunning()
    {
        AchievementController.Instance.SaveData();
        UIController.Instance.SaveProgress();
        runningScript.enabled = true;
        _bPlayerDead = false;
        _target = target;

        // Fog distances are set only when running starts.
        RenderSettings.fogStartDistance = 10;
        RenderSettings.fogEndDistance = 22.5f;
    }
    public void PlayerDied()
    {
        AchievementController.Instance.SaveData();
        UIController.Instance.SaveProgress();
        _bPlayerDead = true;
        // Copies target's current position into targetAfterDie and follows that copy, so the rig
        // stays where the player died.
        targetAfterDie.position = target.position;
        _target = targetAfterDie;
        _fHeight = targetAfterDie.position.y;
    }
    public void PlayerRespawn()
    {
        AchievementController.Instance.SaveData();
        UIController.Instance.SaveProgress();
        _bPlayerDead = false;
        _target = target;
        _bCameraRespawn = true;
        // t restarts at 0 so the respawn ease begins from the rig's current position.
        t = 0;
    }
    public void Restart()
    {
        AchievementController.Instance.SaveData();
        UIController.Instance.SaveProgress();
        _bPlayerDead = false;
        _bCameraRespawn = false;
        _target = target;
    }
    private void FixedUpdate()
    {
        if(_bCameraRespawn)
        {
            t += step;
            // Each step lerps from the current position with a growing t, so the rig closes in
            // faster than linearly; at t ≥ 0.95 it is released, and the next follow step snaps it
            // onto target.
            transform.position = Vector3.Lerp(transform.position, target.position, t);
            if (t >= 0.95)
            {
                t = 0;
                _bCameraRespawn = false;
            }
            // Returning here leaves the jump, slide and turn flags pending until the respawn ease
            // ends.
            return;
        }
        if (JUMP_STARTED)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step. The camera rises for 20
            // steps, then eases back down.
            if (_iJumpCounting < 20)
            {
                _iJumpCounting++;
                _tCamera.localPosition = Vector3.Lerp(_tCamera.localPosition, jumpPositionUp, Time.deltaTime * 5);
            }
            else
            {
                _tCamera.localPosition = Vector3.Lerp(_tCamera.localPosition, standartPosition, Time.deltaTime * 5);
                // Once the camera is less than 0.1 above its standard height, it is snapped back
                // and the jump state is cleared.
                if (-standartPosition.y + _tCamera.localPosition.y < 0.1f)
                {
                    _tCamera.localPosition = standartPosition;
                    JUMP_STARTED = false;
                    _iJumpCounting = 0;
                }
            }
        }
        // The dip starts only when this request, the runner's slide state and the under-obstacle
        // flag all hold; the request is cleared only then, so it waits until they line up.
        if (SLIDE_STARTED && RunningScript.SLIDE_STARTED && IS_UNDER_OBSTACLE)
        {
            _bMoveCameraDown = true;
            SLIDE_STARTED = false;
        }
        if (_bMoveCameraDown)
        {
            // For 37 steps the camera moves down and tilts, then it returns to its starting pose.
            if (_iSlideCounting < 37)
            {
                _iSlideCounting++;
                _tCamera.localPosition = Vector3.Lerp(_tCamera.localPosition, slidePositionDown, Time.deltaTime * 8);
                _tCamera.localRotation = Quaternion.Lerp(_tCamera.localRotation, _qSlideRotation, Time.deltaTime * 7);
            }
            else
            {
                _tCamera.localPosition = Vector3.Lerp(_tCamera.localPosition, standartPosition, Time.deltaTime * 5);
                _tCamera.localRotation = Quaternion.Lerp(_tCamera.localRotation, _qStarterRotation, Time.deltaTime * 7);
                // The slide ends once the camera is less than 0.1 below its standard height;
                // position and rotation are then snapped exactly.
                if (standartPosition.y - _tCamera.localPosition.y < 0.1f)
                {
                    _tCamera.localPosition = standartPosition;
                    _tCamera.localRotation = _qStarterRotation;
                    _bMoveCameraDown = false;
                    _iSlideCounting = 0;
                }
            }
        }
        if (ROTAION_STARTED)
        {
            r += stepRotation;
            // Only the yaw is taken from _target. Because r grows on each step, the turn speeds up
            // toward its end.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.eulerAngles.x, _target.eulerAngles.y, transform.eulerAngles.z), r);

            if (_iCounter < 1)
            {
                _iCounter++;
            }
            else
            {
                transform.position = _target.position;
            }
            // A death mid-turn aborts the turn and snaps the rotation to target rather than
            // _target.
            if (_bPlayerDead)
            {
                ROTAION_STARTED = false;
                _iCounter = 0;
                r = 0;
                _bTurn = false;
                transform.rotation = target.rotation;
            }
            // With a 0.02 s fixed step, r reaches 0.9 after 0.9 / 0.012 = 75 steps, and the
            // rotation is then snapped onto _target.
            if (r >= 0.9)
            {
                ROTAION_STARTED = false;
                _iCounter = 0;
                r = 0;
                _bTurn = false;
                transform.rotation = _target.rotation;
            }
        }
        else
        {
            if (_bPlayerDead)
            {
                // While dead, the rig follows only x and z and keeps the height saved at death.
                transform.position = new Vector3(_target.position.x, _fHeight, _target.position.z);
            }
            else
            {
                transform.position = _target.position;
            }
        }

        if (RESET_ROTATION)
        {
            // Snaps the rotation once per request and clears the flag.
            transform.rotation = _target.rotation;
            RESET_ROTATION = false;
        }
    }

}
