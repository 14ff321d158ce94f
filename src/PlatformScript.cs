/*
 * Each track piece runs this component, which spawns the track that follows it, places its decor
 * and deactivates itself once the player has passed. When enabled, it may switch on one random
 * built-in decor, and for Straight pieces it asks for one more decor a frame later. Depending on
 * platformShape, it then asks SpawnerScript.Spawner for the next piece or pieces, after a few
 * frames' delay, at the positions of child 1 and child 2. PlayerTriggerScript sets canHide,
 * triggerLeft or triggerRight when the player crosses a despawn trigger. Update then turns the
 * piece off once the player is more than 6 units from positionForDespawn. OnDisable switches off
 * the coins, boundaries, obstacles and decors tied to the piece and clears those flags, so the
 * piece starts clean when enabled again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformScript : MonoBehaviour
{
    /// <summary>
    /// Shape of platform
    /// </summary>
    [Header("Shape of platform")]
    public PlatformState platformShape;

    /// <summary>
    /// Transform for player rotation
    /// </summary>
    [Header("Transform for player rotation")]
    public Transform rotationTransform;

    /// <summary>
    /// Obstacles position
    /// </summary>
    
    [Header("Obstacles position")]
    public Transform[] obstaclesJumpPositions;
    public Transform[] obstaclesSlidePositions;
    public Transform[] obstaclesFlamesPositions;
    public Transform[] obstaclesStonePositions;

    /// <summary>
    /// Player transform
    /// </summary>
    [Header("Player transform")]
    public Transform playerPosition;

    /// <summary>
    /// Position for despawn
    /// </summary>
    [Header("Position for despawn")]
    public Transform positionForDespawn;

    /// <summary>
    /// PlayerTriggerScript copies middleLine.position into RunningScript.NEW_POSITION_OF_MIDDLE on
    /// the JumpOnRocks, JumpOnSimple, JumpOnWooden and SetNewMiddle triggers.
    /// </summary>
    [Header("positionOfNewMiddleLine")]
    public Transform middleLine;

    /// <summary>
    /// Simple decors
    /// </summary>
    [Header("Simple Decors")]
    public GameObject[] simpleDecors;

    /// <summary>
    /// Transform of start and end for coins spawning
    /// </summary>
    [Header("Transform of start and end for coins spawning")]
    public Transform[] obstacleBoundaries;

    /// <summary>
    /// Length of platform
    /// </summary>
    [Header("Length of platform")]
    public float lengthOfPlatform;

    /// <summary>
    /// For T-shaped pieces, these are filled by the out parameters of SpawnPlatformsForT. Update
    /// deactivates one of them together with this piece.
    /// </summary>
    public GameObject roadLeft;
    public GameObject roadRight;

    Vector3 _lastBound;
    Vector3 _nextBound;
    Vector3 _nextBoundLeft;
    Vector3 _nextBoundRight;

    /// <summary>
    /// List of attached obstacles to platform
    /// </summary>
    [SerializeField]
    public List<GameObject> obstaclesAttached = new List<GameObject>();

    /// <summary>
    /// List of attached decors to platform
    /// </summary>
    [SerializeField]
    public List<GameObject> decorsAttached = new List<GameObject>();

    [HideInInspector]
    public float transformPosDistance;

    [HideInInspector]
    public float diff;

    /// <summary>
    /// Set by PlayerTriggerScript on a "Despawn" trigger. Update only acts on it once the player is
    /// far enough away, and OnDisable resets it.
    /// </summary>
    [HideInInspector]
    public bool canHide;

    /// <summary>
    /// Set on a "DespawnLeft" trigger. When Update acts on it, it also deactivates roadRight, and
    /// triggerRight does the same with roadLeft.
    /// </summary>
    [HideInInspector]
    public bool triggerLeft;

    [HideInInspector]
    public bool triggerRight;

    float widthOfPlatform;

    void Awake()
	{
    }

    /// <summary>
    /// Adds obstacle to list of attached obstacles above line, so we can disable it when despawned
    /// </summary>
    /// <param name="obj"> GameObject of obstacle </param>
    public void AddObstacle(GameObject obj)
    {
        // There is no null or duplicate check. A duplicate entry is simply deactivated twice in
        // TurnOffAttachedObstacles.
        obstaclesAttached.Add(obj);
    }

    /// <summary>
    /// Turn of attacheded obstacles above running line
    /// </summary>
    public void TurnOffAttachedObstacles()
    {
        // If the list is null, the method returns before the boundaries are touched and before
        // Clear.
        if (obstaclesAttached == null)
            return;

        foreach (var obj in obstaclesAttached)
        {
            // Unity's overloaded != also treats destroyed objects as null, so entries whose
            // objects were destroyed are skipped.
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }

        for (int i = 0; i < obstacleBoundaries.Length; i++)
        {
            obstacleBoundaries[i].gameObject.SetActive(false);
        }

        // Clearing the list means obstacles added after this call belong to the piece's next use.
        obstaclesAttached.Clear();
    }

    /// <summary>
    /// Waits five frames, then asks for the two branch roads at the positions of child 1 and child
    /// 2. The out parameters store the spawned roads in roadLeft and roadRight, which Update needs.
    /// </summary>
    IEnumerator SpawnPlatformForTInNextFrame()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return null;
        }

        print("idem spawnuvat pre Tcko");

        SpawnerScript.Spawner.SpawnPlatformsForT(transform.GetChild(1).transform.position, transform.GetChild(2).transform.position, out roadLeft, out roadRight);
    }

    /// <summary>
    /// Waits three frames before spawning from child 1. OnEnable passes false for the Right shapes
    /// and true for the Left shapes, so what the flag means is decided inside
    /// SpawnPlatformForSpecial.
    /// </summary>
    IEnumerator SpawnPlatformForSpecialInNextFrame(bool isRight)
    {
        for (int i = 0; i < 3; i++)
        {
            yield return null;
        }

        SpawnerScript.Spawner.SpawnPlatformForSpecial(transform.GetChild(1).transform.position, isRight);
    }

    /// <summary>
    /// Waits two frames, then spawns a single following piece at pos. Only the Hole shape uses it.
    /// </summary>
    IEnumerator SpawnSimplePlatformInNextFrame(Vector3 pos)
    {
        for (int i = 0; i < 2; i++)
        {
            yield return null;
        }

        SpawnerScript.Spawner.SpawnNextPlatform(pos);
    }

    private void OnDisable()
    {
        // Only coins that are still children are found, inactive ones included, as the piece is
        // already inactive here; coins already collected were detached from the piece when picked up.
        CoinRotation[] rotateCoins = GetComponentsInChildren<CoinRotation>(true);

        foreach (var item in rotateCoins)
        {
            item.gameObject.SetActive(false);
        }

        //turn off boundaries for obstacles
        for (int i = 0; i < obstacleBoundaries.Length; i++)
        {
            obstacleBoundaries[i].gameObject.SetActive(false);
        }

        //turn off obstacles attached to platform
        TurnOffAttachedObstacles();

        // The list holds both the built-in decor picked by SpawnSimpleDecor and the decor returned
        // by the spawner. Both are switched off and forgotten here.
        if (decorsAttached != null && decorsAttached.Count > 0)
        {
            for (int i = 0; i < decorsAttached.Count; i++)
            {
                if (decorsAttached[i] != null)
                {
                    decorsAttached[i].SetActive(false);
                }
            }

            decorsAttached.Clear();
        }

        // Without this reset, a piece enabled again would still carry a despawn flag. Its Update
        // would then turn it off as soon as the player was 6 units away, before the player reached
        // its despawn trigger.
        triggerLeft = false;
        triggerRight = false;
        canHide = false;
    }

    IEnumerator SpawnDecorsInNextFrame()
    {
        yield return null;

        // The returned decor is recorded so that OnDisable can deactivate it. A null result is
        // skipped there by the null check.
        decorsAttached.Add(SpawnerScript.Spawner.SpawnSimpleDecor(this));
    }

    /// <summary>
    /// The spawner decor for Straight is scheduled first, and every shape then gets the chance of a
    /// built-in decor. Shapes not named in the chain below, such as Straight, spawn nothing here;
    /// their next piece comes from the SpawnForward trigger handled in PlayerTriggerScript.
    /// SimpleStarter spawns immediately, without a coroutine.
    /// </summary>
    private void OnEnable()
    {
        //spawnut decory

        if (platformShape == PlatformState.Straight)
        {
            StartCoroutine(SpawnDecorsInNextFrame());
        }


        SpawnSimpleDecor();


        if (platformShape == PlatformState.T)
        {
            StartCoroutine(SpawnPlatformForTInNextFrame());
        }

        else if (platformShape == PlatformState.RockT)
        {
            StartCoroutine(SpawnPlatformForTInNextFrame());
        }

        else if (platformShape == PlatformState.Right)
        {
            StartCoroutine(SpawnPlatformForSpecialInNextFrame(false));
        }
        else if (platformShape == PlatformState.Left)
        {
            StartCoroutine(SpawnPlatformForSpecialInNextFrame(true));
        }

        else if (platformShape == PlatformState.Hole)
        {
            StartCoroutine(SpawnSimplePlatformInNextFrame(transform.GetChild(1).transform.position));
        }

        else if (platformShape == PlatformState.RockRight)
        {
            StartCoroutine(SpawnPlatformForSpecialInNextFrame(false));
        }

        else if (platformShape == PlatformState.RockLeft)
        {
            StartCoroutine(SpawnPlatformForSpecialInNextFrame(true));
        }

        else if (platformShape == PlatformState.WoodenRight)
        {
            StartCoroutine(SpawnPlatformForSpecialInNextFrame(false));
        }

        else if (platformShape == PlatformState.WoodenLeft)
        {
            StartCoroutine(SpawnPlatformForSpecialInNextFrame(true));
        }

        else if (platformShape == PlatformState.WoodenT)
        {
            StartCoroutine(SpawnPlatformForTInNextFrame());
        }

        else if (platformShape == PlatformState.SimpleStarter)
        {
            SpawnerScript.Spawner.SpawnNextStraight(transform.GetChild(1).transform.position);
        }
    }

    /// <summary>
    /// spawn dekoracii chodnika
    /// </summary>
    void SpawnSimpleDecor()
    {
        //spawn kamenov v strede
        if (simpleDecors != null && simpleDecors.Length > 0)
        {
            // The int overload of Random.Range excludes the upper bound, so the result runs from 0
            // to Length and 0 means no decor. For example, with 3 decors each of 0 to 3 has a 1 in
            // 4 chance, and 2 activates simpleDecors[1].
            int randomNum = UnityEngine.Random.Range(0, simpleDecors.Length + 1);

            if (randomNum == 0)
            {
                return;
            }

            simpleDecors[randomNum - 1].SetActive(true);

            decorsAttached.Add(simpleDecors[randomNum - 1]);
        }
    }

    void Update()
	{
        // The distance is straight-line from the player to the despawn marker in any direction, so
        // the piece waits until the player is more than 6 units past it.
        if (canHide && Vector3.Distance(playerPosition.position, positionForDespawn.position) > 6)
        {
            
            // SetActive(false) runs OnDisable at once, and OnDisable resets all three flags. The
            // checks below therefore do not fire again in this same Update call.
            gameObject.SetActive(false);
            canHide = false;
        }

        // Here the piece and roadRight are switched off, leaving roadLeft in place.
        if (triggerLeft && Vector3.Distance(playerPosition.position, positionForDespawn.position) > 6)
        {
            gameObject.SetActive(false);
            roadRight.SetActive(false);
            triggerLeft = false;
        }

        if (triggerRight && Vector3.Distance(playerPosition.position, positionForDespawn.position) > 6)
        {
            gameObject.SetActive(false);
            roadLeft.SetActive(false);
            triggerRight = false;
        }
    }
}
