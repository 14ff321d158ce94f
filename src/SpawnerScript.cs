/*
 * Builds an endless track ahead of the player out of pooled platform pieces, obstacles, coins,
 * decor and power-ups, which are moved, shown and hidden rather than destroyed. Outside callers
 * pass an anchor position to SpawnNextPlatform, SpawnNextStraight, SpawnPlatformsForT or
 * SpawnPlatformForSpecial. Each of these takes a piece, usually from GetRandomMapParts, and places
 * it relative to RunningScript.PLAYER_DIRECTION and PLAYER_ROTATION; forward pieces then go to
 * SpawnNextObstacles, which schedules SpawnCoins for the end of the frame. Which piece comes next
 * depends on shared state: currentMapSet, a short history of recent piece codes in _liLastParts,
 * and counters that end a set and bring in the next set's starter. Coin placement also carries the
 * chosen lane from one platform to the next, and StartAgain resets this state and hides the pools
 * for a new run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Single scene instance reachable through the static Spawner property. Awake stores the instance,
/// so the property returns null until Awake has run.
/// </summary>
public class SpawnerScript : MonoBehaviour
{

    #region PUBLIC_VARS

    [Header("MapParts")]
    public GameObject[] mapPartsSimple; //map parts Array for map set 1
    /// <summary>
    /// GetRandomMapParts records an index into this array (or the matching rock or wooden specials
    /// array) in _liLastParts, with code 6 meaning a plain road. Indices 2, 4 and 5 get extra
    /// ordering rules there, and SpawnPlatformsForT may use element 5 as a left branch and element
    /// 4 as a right branch.
    /// </summary>
    public GameObject[] mapPartsSpecials; //map parts - with special obstacle for map set 1
    /// <summary>
    /// Returned directly as the first piece when the run switches back to set 1. It is not taken
    /// from a pool, so its active state is not checked before it is handed out.
    /// </summary>
    public GameObject simpleStarter; //First map part in Set 1
    public GameObject[] mapPartsRock; //map parts Array for map set 2
    public GameObject[] mapPartsRockSpecials; //map parts - with special obstacle for map set 2
    /// <summary>
    /// Starter used when the run switches into set 2. Set 3 has no starter of its own and begins
    /// with a plain wooden road instead.
    /// </summary>
    public GameObject rockStarter; //First map part in Set 2
    public GameObject[] mapPartsWodden; //map parts Array for map set 3
    public GameObject[] mapPartsWoodenSpecials;//map parts - with special obstacle for map set 3
    [SerializeField]
    public GameObject simpleRoadPrefab;
    [SerializeField]
    public GameObject woodenRoadPrefab;
    [SerializeField]
    public GameObject rockRoadPrefab;
    /// <summary>
    /// Each obstacle source from here down is cloned four times in Awake, except
    /// slideOrJumpInWoodenPrefab, which is cloned seven times. Awake then writes the clones into
    /// the obstacle arrays under ObstaclePrefs.
    /// </summary>
    public GameObject treeJumpPrefab;
    public GameObject treeSlidePrefab;
    public GameObject flamesPrefab;
    public GameObject stoneStumblePrefab;
    public GameObject jumpInRockPrefab;
    public GameObject slideInRockPrefab;
    public GameObject slideOrJumpInWoodenPrefab;
    public GameObject bombermanPrefab;

    [Header("Player")]
    public GameObject player;

    [Header("ObstaclePrefs")]
    [SerializeField]
    public GameObject[] obstaclesForJump; //Tree we can jump over
    [SerializeField]
    public GameObject[] obstaclesForSlide; //Tree we can slide under
    [SerializeField]
    public GameObject[] obstaclesFire; //Fires on simple platforms
    [SerializeField]
    public GameObject[] obstaclesForJumpInRock; //Stones obstacles we can jump over
    [SerializeField]
    public GameObject[] obstaclesForSlideInRock; //Stone obstacles we can slide under
    [SerializeField]
    public GameObject[] obstaclesForJumpOrSlideWooden; //Log we can jump over or slide under
    [SerializeField]
    public GameObject[] obstaclesForStumble; //Stone obstacle we need to run against
    /// <summary>
    /// Filled from bombermanPrefab. SpawnNextObstacles places any obstacle tagged "Stumble" on the
    /// platform's stone positions, and for one whose name contains "Bomber" it also activates that
    /// obstacle's first child.
    /// </summary>
    public GameObject[] obstaclesForBomb;

    [SerializeField]
    public GameObject[] advancedObstaclesSimple; //AdvancedObstacles on Simple platform

    [SerializeField]
    public GameObject[] advancedObstaclesRock; //AdvancedObstacles on Rock platform

    [SerializeField]
    public GameObject[] advancedObstaclesWooden; //AdvancedObstacles on Wood platform

    [SerializeField]
    public GameObject[] proObstaclesSimple; //Pro obstacles on simple platform

    [SerializeField]
    public GameObject[] proObstaclesRock;

    [SerializeField]
    public GameObject[] proObstaclesWooden;

    [Header("Minimum mapParts in set")]
    public int minMapPartsInSet; //Minimum map parts with obstacles other than simpleRoad in one set
    [SerializeField]
    public int maxMapPartsInSet; //Maximum map parts with obstacles other than simpleRoad in one set

    [Header("CoinsPool")]
    [SerializeField]
    public GameObject coinPrefab;
    /// <summary>
    /// Sized to numberOfCoins in Awake. Every coin-laying loop scans the pool in order for inactive
    /// coins and stops once it has placed the coins it needs, or when the pool is exhausted, which
    /// leaves a shorter row.
    /// </summary>
    public GameObject[] coinsPool;
    /// <summary>
    /// SpawnCoins overwrites this for the current set (0.9, 1.4 or 0.5), and StartAgain resets it
    /// to 0.9. SpawnCoinsForSpecial and SpawnPowerUps read whatever value the most recent
    /// SpawnCoins call left.
    /// </summary>
    public float heightForCoins;
    public int numberOfCoins;
    [Header("Coin materials")]
    public Material coinGolden;
    public Material coinSilver;
    public Material coinBronze;
    [HideInInspector]
    public bool startAddingDouble;
    [HideInInspector]
    public bool startAddingTripple;
    public float distanceForAddingDouble = 1000;
    public float distanceForAddingTripple = 3000;

    [Header("Temple")]
    public GameObject temple; //Temple off in the distance

    [Header("Decors")]
    [SerializeField]
    public GameObject cave; //cave decor (set2)
    [SerializeField]
    public GameObject forest; //Forest decor (set 1)
    [SerializeField]
    public GameObject[] decors; //Another decors spawned on the platform (set 1)
    [Header("Decor prefabs")]
    [SerializeField]
    public GameObject cavePrefab;
    [SerializeField]
    public GameObject forestPrefab;
    [SerializeField]
    public GameObject[] decorPrefabs;

    [Header("power ups")]
    public GameObject magnetPrefab;
    public GameObject idolPrefab;
    public GameObject shieldPrefab;

    [Header("Chance of spawnpowerUp")]
    [SerializeField]
    public float chanceOfSpawnPowerUp;

    [HideInInspector]
    public GameObject currentSpawnPlatform;

    [HideInInspector]
    public int currentMapSet = 1;
    #endregion
    #region PRIVATE_VARS
    /// <summary>
    /// Backing field for Spawner, assigned in Awake.
    /// </summary>
    static SpawnerScript _instance;
    /// <summary>
    /// Captured in Awake from the player's starting pose; it is not read again in this class.
    /// </summary>
    Vector3 _v3PlayerStarterPos;
    Quaternion _qStarterPlayerRotation;

    /// <summary>
    /// Ring cursor that SpawnPlatformsForT moves through the plain-road array of the current set.
    /// It is reset to 0 on each set change and in StartAgain.
    /// </summary>
    int _iNextMap = 0;
    /// <summary>
    /// Reset to 0 in StartAgain.
    /// </summary>
    int _iNextObstacle = 0;


    /// <summary>
    /// Codes of the last few pieces, newest last: 6 for a plain road, otherwise an index into the
    /// current set's special array. It is trimmed to four entries by dropping the oldest. Start and
    /// StartAgain seed it with 6 so that reading the last element always finds a value.
    /// </summary>
    List<int> _liLastParts = new List<int>();
    int _iLastUsedParts = 0;
    /// <summary>
    /// Counts standard picks since the last set change. Once it exceeds _iCurrentMapPartsInSet,
    /// GetRandomMapParts starts the two-call set change.
    /// </summary>
    int _iNumberOfMapPartsInCurrentSet;
    /// <summary>
    /// Alternation flag for the standard pick. After a plain road with the flag clear, a special
    /// follows and the flag is set. With the flag set, another plain road comes only on a random
    /// roll, which also clears the flag.
    /// </summary>
    bool _bNextIsSimple;
    /// <summary>
    /// True between the two calls of a set change: the first call returns a plain road and sets it,
    /// the second returns the starter and clears it.
    /// </summary>
    bool _bChangeSet;
    /// <summary>
    /// Set when GetRandomMapParts returns a starter. The next SpawnNextPlatform call consumes it
    /// and pushes its piece one unit further along the heading.
    /// </summary>
    bool _bPlatformChanged;
    /// <summary>
    /// Reset to 0.6 in StartAgain.
    /// </summary>
    float _fLimitForRandomNumberForSpawnbstacle = 0.6f;

    /// <summary>
    /// With _iPositionOfCoins, carries the lane (0 left, 1 middle, 2 right) of the previous coin
    /// row and whether that row reached the platform's far end. SpawnCoinsForSpecial reuses the
    /// lane so the coins continue onto the next piece.
    /// </summary>
    bool _bCoinsEndOnTheEndOfPlatform;
    int _iPositionOfCoins;
    /// <summary>
    /// Set when SpawnDecors picks a forest or cave. The next GetRandomMapParts call then returns a
    /// plain simple road before any other piece.
    /// </summary>
    bool _bIsSpawnedDecor;
    /// <summary>
    /// Grows by one fresh instance for each Add call, so calling an Add method twice doubles that
    /// power-up's weight in the random pick. SpawnPowerUps can pick an instance that is already
    /// placed and move it onto the new platform.
    /// </summary>
    List<GameObject> _lAvailablePowerUps = new List<GameObject>();
    /// <summary>
    /// Random target length of the current set, drawn from minMapPartsInSet and maxMapPartsInSet in
    /// Start, on each set change and in StartAgain.
    /// </summary>
    int _iCurrentMapPartsInSet = 0;
    /// <summary>
    /// Counts SpawnPowerUps calls since the last spawn. A spawn is possible only once it exceeds 3.
    /// </summary>
    int _iCounterToSpawnPowerUp = 0;
    /// <summary>
    /// Counts simple-road platforms seen by SpawnDecors and wraps to 0 on the fourth, when a forest
    /// or cave is considered.
    /// </summary>
    int _iCounterForCave;
    #endregion

    private void Awake()
    {
        // The static accessor depends on this being assigned before any other script calls
        // Spawner.
        _instance = this;

        // Six plain roads per set are enough for the track ahead. The clones are active when made
        // and are hidden at the end of Awake by TurnOffEverything.
        mapPartsSimple = new GameObject[6];
        mapPartsWodden = new GameObject[6];
        mapPartsRock = new GameObject[6];

        obstaclesForJump = new GameObject[4];
        obstaclesForSlide = new GameObject[4];
        obstaclesFire = new GameObject[4];
        obstaclesForStumble = new GameObject[4];
        obstaclesForJumpInRock = new GameObject[4];
        obstaclesForSlideInRock = new GameObject[4];
        obstaclesForJumpOrSlideWooden = new GameObject[7];
        obstaclesForBomb = new GameObject[4];

        // The player reference must be assigned in the inspector before Awake runs, because its
        // transform is read here.
        _v3PlayerStarterPos = player.transform.position;
        _qStarterPlayerRotation = player.transform.rotation;

        // Each pass clones one road of each set, so the three arrays stay the same length.
        for (int i = 0; i < 6; i++){
            mapPartsSimple[i] = Instantiate(simpleRoadPrefab);
            mapPartsWodden[i] = Instantiate(woodenRoadPrefab);
            mapPartsRock[i] = Instantiate(rockRoadPrefab);
        }

        // The source objects are deactivated only after the loop, so the clones above copy them
        // while active.
        simpleRoadPrefab.SetActive(false);
        woodenRoadPrefab.SetActive(false);
        rockRoadPrefab.SetActive(false);

        for (int i = 0; i < 4; i++){
            obstaclesForJump[i] = Instantiate(treeJumpPrefab);
            obstaclesForSlide[i] = Instantiate(treeSlidePrefab);
            obstaclesFire[i] = Instantiate(flamesPrefab);
            obstaclesForStumble[i] = Instantiate(stoneStumblePrefab);
            obstaclesForSlideInRock[i] = Instantiate(slideInRockPrefab);
            obstaclesForJumpInRock[i] = Instantiate(jumpInRockPrefab);
            obstaclesForBomb[i] = Instantiate(bombermanPrefab);
        }
        for (int i = 0; i < 7; i++){
            obstaclesForJumpOrSlideWooden[i] = Instantiate(slideOrJumpInWoodenPrefab);
        }

        // A numberOfCoins of zero gives an empty pool, and every coin loop then places nothing.
        coinsPool = new GameObject[numberOfCoins];

        for (int i = 0; i < numberOfCoins; i++){
            coinsPool[i] = Instantiate(coinPrefab);
        }
        // Decor must exist before TurnOffEverything, which deactivates cave and forest.
        // TurnOffEverything also calls GetComponent<PlatformScript> on every special piece and
        // starter, so those must be assigned by now.
        InstantiateDecors();
        TurnOffEverything();
    }

    public static SpawnerScript Spawner
    {
        get
        {
            return _instance;
        }

    }

    // Use this for initialization
    void Start(){
        // Seeds the history with a plain-road code so the first GetRandomMapParts call treats the
        // previous piece as a plain road and offers specials.
        _liLastParts.Add(6);
        _iCurrentMapPartsInSet = UnityEngine.Random.Range(minMapPartsInSet, maxMapPartsInSet);
    }

    // Update is called once per frame
    void Update(){

    }

    public void AddMagnetToSpawnPool()
    {
        // Each call instantiates a new magnet; repeated calls add more copies rather than reusing
        // one.
        _lAvailablePowerUps.Add(Instantiate(magnetPrefab));
    }

    public void AddIdolToPool()
    {
        // Same pattern as AddMagnetToSpawnPool, for the idol.
        _lAvailablePowerUps.Add(Instantiate(idolPrefab));
    }

    public void AddInvulnerabilityToSpawnPool()
    {
        // Same pattern as AddMagnetToSpawnPool, for the shield.
        _lAvailablePowerUps.Add(Instantiate(shieldPrefab));
    }

    //Spawn normal platform - set currnt position pos
    public void SpawnNextPlatform(Vector3 pos)
    {

        // GetRandomMapParts may advance a set change or queue coins for turn pieces as a side
        // effect, so it runs before the piece is placed. The piece is placed pos_z ahead of pos
        // along the current heading and shifted sideways by diff in sets 2 and 3.
        GameObject go = GetRandomMapParts();
        PlatformScript platform = go.GetComponent<PlatformScript>();

        // Both values come from the piece's PlatformScript: transformPosDistance is the forward
        // offset from the anchor, and diff is a sideways shift used only for sets 2 and 3.
        float pos_z = platform.transformPosDistance;
        float diff = platform.diff;

        go.transform.rotation = RunningScript.PLAYER_ROTATION;

        // GetRandomMapParts sets the flag when it returns a starter, so the starter itself lands
        // one unit further than a normal piece.
        if (_bPlatformChanged){ // Map is changed on middle of platform, set next platform position is bigger
            pos_z++;
            _bPlatformChanged = false;
        }

        // Set 1 keeps the piece on the heading line at height -5.05. For example, heading Forward
        // from (0,0,100) with pos_z 30 gives (0,-5.05,130).
        if (currentMapSet == 1){  
            switch(RunningScript.PLAYER_DIRECTION)  {
                case PlayerDirection.Forward:
                    go.transform.position = new Vector3(pos.x, -5.05f, pos.z + pos_z);
                    break;
                case PlayerDirection.Right:
                    go.transform.position = new Vector3(pos.x + pos_z, -5.05f, pos.z);
                    break;
                case PlayerDirection.Backward:
                    go.transform.position = new Vector3(pos.x, -5.05f, pos.z - pos_z);
                    break;
                case PlayerDirection.Left:
                    go.transform.position = new Vector3(pos.x - pos_z, -5.05f, pos.z);
                    break;
            }
        }
        else if (currentMapSet == 2){
            //Spawn for rock set
            switch(RunningScript.PLAYER_DIRECTION){
                case PlayerDirection.Forward:
                    // Rock pieces sit at -4.8 and shift diff toward the heading's right-hand side.
                    // For example, heading Forward with diff 2 moves x by +2; heading Right moves
                    // z by -2.
                    go.transform.position = new Vector3(pos.x + diff, -4.8f, pos.z + pos_z);
                    break;
                case PlayerDirection.Right:
                    go.transform.position = new Vector3(pos.x + pos_z, -4.8f, pos.z - diff);
                    break;
                case PlayerDirection.Backward:
                    go.transform.position = new Vector3(pos.x - diff, -4.8f, pos.z - pos_z);
                    break;
                case PlayerDirection.Left:
                    go.transform.position = new Vector3(pos.x - pos_z, -4.8f, pos.z + diff);
                    break;
            }
        }
        else if (currentMapSet == 3){
            //Spawn for wooden set
            switch(RunningScript.PLAYER_DIRECTION){
                case PlayerDirection.Forward:
                    // Wooden pieces use the opposite sign from rock, so they shift diff toward the
                    // heading's left-hand side, at height -5.05.
                    go.transform.position = new Vector3(pos.x - diff, -5.05f, pos.z + pos_z);
                    break;
                case PlayerDirection.Right:
                    go.transform.position = new Vector3(pos.x + pos_z, -5.05f, pos.z + diff);
                    break;
                case PlayerDirection.Backward:
                    go.transform.position = new Vector3(pos.x + diff, -5.05f, pos.z - pos_z);
                    break;
                case PlayerDirection.Left:
                    go.transform.position = new Vector3(pos.x - pos_z, -5.05f, pos.z - diff);
                    break;
            }
        }

        // The coroutine waits for the end of the frame, so SpawnDecors runs after the piece has
        // been positioned and activated below.
        StartCoroutine(SpawnDecorsInNextFrame(platform));
        go.SetActive(true);


        // Only straight pieces get obstacles here. During the tutorial they appear from stage 3
        // on, and outside the tutorial on every straight piece.
        if (platform.platformShape == PlatformState.Forward){
            if ((UIController.Instance.tutorialStage > 2 && UIController.Instance.tutorialOn) || !UIController.Instance.tutorialOn){
                SpawnNextObstacles(platform);
            }

        }
    }

    public void SpawnNextStraight(Vector3 pos){  
        GameObject go = null;

        // The loop has no break, so it keeps the highest-index inactive simple road. If none is
        // inactive, index 0 is reused even though it is already showing.
        for (int i = 0; i < mapPartsSimple.Length; i++){ //we need next simple forward platform -> we need to test all of them
            if (!mapPartsSimple[i].activeSelf){
                go = mapPartsSimple[i];
            }
        }

        if ( go == null){
            go = mapPartsSimple[0];
        }

        // The piece always uses the set-1 road and height, whatever currentMapSet is, and it is
        // not recorded in _liLastParts.
        float diff = go.GetComponent<PlatformScript>().transformPosDistance;

        go.transform.rotation = RunningScript.PLAYER_ROTATION;

        switch(RunningScript.PLAYER_DIRECTION)
        {
            case PlayerDirection.Forward:
                go.transform.position = new Vector3(pos.x, -5.05f, pos.z + diff);
                break;
            case PlayerDirection.Right:
                go.transform.position = new Vector3(pos.x + diff, -5.05f, pos.z);
                break;
            case PlayerDirection.Backward:
                go.transform.position = new Vector3(pos.x, -5.05f, pos.z - diff);
                break;
            case PlayerDirection.Left:
                go.transform.position = new Vector3(pos.x - diff, -5.05f, pos.z);
                break;
        }

        go.SetActive(true);

        // SpawnNextObstacles reads currentSpawnPlatform for boundaries and coins, so this must be
        // assigned before that call.
        currentSpawnPlatform = go;

        SpawnNextObstacles(go.GetComponent<PlatformScript>());
    }

    public void InstantiateDecors(){
        forest = Instantiate(forestPrefab);
        // Each large decor gets the player's transform so its DespawnDecorScript can compare
        // distances against the player.
        forest.GetComponent<DespawnDecorScript>().playerPosition = player.transform;
        cave = Instantiate(cavePrefab);
        cave.GetComponent<DespawnDecorScript>().playerPosition = player.transform;
        // One instance per prefab, in the same order. An empty decorPrefabs leaves decors empty.
        decors = new GameObject[decorPrefabs.Length];
        for (int i = 0; i < decorPrefabs.Length; i++){
            decors[i] = Instantiate(decorPrefabs[i]);
        }
    }

    public void SpawnDecors(PlatformScript platform){
        // No forest or cave appears while the tutorial is on.
        if (UIController.Instance.tutorialOn){
            return;
        }
        print("spawnujem dajaky decor "+platform.name);
        // Only platforms whose name contains "SimpleRoad" count. With the counter going 1, 2, 3
        // and then 4, every fourth such platform resets it and rolls 50/50 between forest and
        // cave.
        if (platform.name.Contains("SimpleRoad")){
            
            _iCounterForCave++;
            if (_iCounterForCave > 3){
                _iCounterForCave = 0;
                // Set before checking whether the chosen decor is free, so the next piece is a
                // plain road even if nothing gets placed here.
                _bIsSpawnedDecor = true;
                if(UnityEngine.Random.value >= 0.5f){
                    if (!forest.activeSelf){
                        // Position comes from the platform's child 1 and rotation from child 0.
                        // The local height is then forced to -5.55 (or -4.78 for the cave) while
                        // keeping the x and z just set.
                        forest.transform.position = platform.transform.GetChild(1).transform.position;
                        forest.transform.rotation = platform.transform.GetChild(0).transform.rotation;
                        forest.transform.localPosition = new Vector3(forest.transform.localPosition.x, -5.55f, forest.transform.localPosition.z);
                        forest.SetActive(true);
                    }
                }
                else{
                    if (!cave.activeSelf){
                        cave.transform.position = platform.transform.GetChild(1).transform.position;
                        cave.transform.rotation = platform.transform.GetChild(0).transform.rotation;
                        cave.transform.localPosition = new Vector3(cave.transform.localPosition.x, -4.78f, cave.transform.localPosition.z);
                        cave.SetActive(true);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Tries one random decor and, if it is already showing, one more random pick. It returns the
    /// decor it placed at the platform's child 0, or null when both picks were busy.
    /// </summary>
    public GameObject SpawnSimpleDecor(PlatformScript platform){
        GameObject instantiatedDecor = null;
        Vector3 targetRotation;
        Vector3 targetPosition;
        targetRotation = platform.transform.GetChild(0).transform.position;
        targetPosition = platform.transform.GetChild(0).transform.position;

        int numberDecor = UnityEngine.Random.Range(0, decors.Length);
        if (!decors[numberDecor].activeSelf){
            decors[numberDecor].transform.position = platform.transform.GetChild(0).transform.position;
            decors[numberDecor].transform.rotation = platform.transform.GetChild(0).transform.rotation;
            decors[numberDecor].SetActive(true);
            instantiatedDecor = decors[numberDecor];
        }
        else{
            numberDecor = UnityEngine.Random.Range(0, decors.Length);
            if (!decors[numberDecor].activeSelf){
                decors[numberDecor].transform.position = platform.transform.GetChild(0).transform.position;
                decors[numberDecor].transform.rotation = platform.transform.GetChild(0).transform.rotation;
                decors[numberDecor].SetActive(true);
                instantiatedDecor = decors[numberDecor];
            }
        }
        return instantiatedDecor;
    }

    IEnumerator SpawnCoinsInNextFrame(GameObject platform){
        // WaitForEndOfFrame resumes after the current frame finishes rendering. The platform
        // reference is captured when the coroutine starts, so a later change to
        // currentSpawnPlatform does not redirect these coins.
        yield return new WaitForEndOfFrame();
        SpawnCoins(platform);
    }

    public IEnumerator SpawnDecorsInNextFrame(PlatformScript platform){
        yield return new WaitForEndOfFrame();
        SpawnDecors(platform);
    }

    public void SpawnCoins(GameObject platform){
        // Coins are withheld in the tutorial until stage 6.
        if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 6){
            return;
        }
        // The int overload excludes the upper bound, giving lane 0 (left), 1 (middle) or 2 (right)
        // with equal chance.
        int randomPosition = UnityEngine.Random.Range(0,3); //spawn coins on the left, right or middle of platform
        Vector3 coinStartPosition = Vector3.zero;
        Vector3 coinFinishPosition = Vector3.zero;
        PlatformScript platformScript = platform.GetComponent<PlatformScript>();
        List<GameObject> instantiatedCoins = new List<GameObject>();
        float heightOfTheCoins = 0;

        // Only straight pieces are handled. For any other shape the method places nothing and does
        // not call SpawnPowerUps.
        if (platformScript.platformShape == PlatformState.Forward){

            // In set 1 the lanes sit at x = -0.674, 0 or 0.674 at height 0.9. The row starts at a
            // random z in [-7, 18] and runs 18 to 30 units, clamped at 30. For example, a start of
            // 10 plus 25 is clamped to 30.
            if (currentMapSet == 1){
                heightForCoins = 0.9f;
                if (randomPosition == 0){ // parameters: heightForCoins and random(range) - left position
                    
                    coinStartPosition = new Vector3(-0.674f,heightForCoins, UnityEngine.Random.Range(-7f, 18f));
                    coinFinishPosition = new Vector3(-0.674f, heightForCoins, Mathf.Min(coinStartPosition.z + UnityEngine.Random.Range(18f, 30f), 30f));
                }
                else if(randomPosition == 1){ // middle position
                    coinStartPosition = new Vector3(0f, heightForCoins, UnityEngine.Random.Range(-7f, 18f)); 
                    coinFinishPosition = new Vector3(0f, heightForCoins, Mathf.Min(coinStartPosition.z + UnityEngine.Random.Range(18f, 30f), 30f));
                }
                else{ //right position
                    coinStartPosition = new Vector3(0.674f,heightForCoins, UnityEngine.Random.Range(-7f, 18f));
                    coinFinishPosition = new Vector3(0.674f, heightForCoins, Mathf.Min(coinStartPosition.z + UnityEngine.Random.Range(18f, 30f), 30f));
                }

                _iPositionOfCoins = randomPosition;
                
                // A row ending past z 29, such as any clamped row, marks the lane to be carried
                // onto the next piece.
                if (coinFinishPosition.z > 29f){
                    _bCoinsEndOnTheEndOfPlatform = true;
                }
                else{
                    _bCoinsEndOnTheEndOfPlatform = false;
                }
            }
            else if (currentMapSet == 2){
                // In set 2 the lanes are x = -0.45, 0 or 0.45 at height 1.4. The row starts in
                // [-28, -15] and runs 0 to 20 units, clamped at 12; an end beyond 10 marks the
                // lane for carrying.
                heightForCoins = 1.4f;
                if (randomPosition == 0){ // parameters: heightForCoins and random(range) - left position
                    
                    coinStartPosition = new Vector3(-0.45f,heightForCoins, UnityEngine.Random.Range(-28f, -15f));
                    coinFinishPosition = new Vector3(-0.45f, heightForCoins, Mathf.Min(coinStartPosition.z + UnityEngine.Random.Range(0f, 20f), 12f));
                }
                else if(randomPosition == 1){ // middle position
                    
                    coinStartPosition = new Vector3(0f, heightForCoins, UnityEngine.Random.Range(-28f, -15f));
                    coinFinishPosition = new Vector3(0f, heightForCoins, Mathf.Min(coinStartPosition.z + UnityEngine.Random.Range(0f, 20f), 12f));
                }
                else{ //right position
                    
                    coinStartPosition = new Vector3(0.45f,heightForCoins, UnityEngine.Random.Range(-28f, -15f));
                    coinFinishPosition = new Vector3(0.45f, heightForCoins, Mathf.Min(coinStartPosition.z + UnityEngine.Random.Range(0f, 20f), 12f));
                }

                _iPositionOfCoins = randomPosition;

                if (coinFinishPosition.z > 10f){
                    _bCoinsEndOnTheEndOfPlatform = true;
                }
                else{
                    _bCoinsEndOnTheEndOfPlatform = false;
                }
            }
            else{
                // In set 3 the lanes are as in set 1 but at height 0.5. The row starts in [-28,
                // -17] and runs 0 to 25 units, clamped at 9; an end beyond 8 marks the lane for
                // carrying.
                heightForCoins = 0.5f;
                if (randomPosition == 0){ // parameters: heightForCoins and random(range) - left position
                    
                    coinStartPosition = new Vector3(-0.674f,heightForCoins, UnityEngine.Random.Range(-28f, -17f));
                    coinFinishPosition = new Vector3(-0.674f, heightForCoins, Mathf.Min(coinStartPosition.z + UnityEngine.Random.Range(0f, 25f), 9f));
                }
                else if(randomPosition == 1){ // middle position
                    
                    coinStartPosition = new Vector3(0f, heightForCoins, UnityEngine.Random.Range(-28f, -17f));
                    coinFinishPosition = new Vector3(0f, heightForCoins, Mathf.Min(coinStartPosition.z + UnityEngine.Random.Range(0f, 25f), 9f));
                }
                else{ //right position
                  
                    coinStartPosition = new Vector3(0.674f,heightForCoins, UnityEngine.Random.Range(-28f, -17f));
                    coinFinishPosition = new Vector3(0.674f, heightForCoins, Mathf.Min(coinStartPosition.z + UnityEngine.Random.Range(0f, 25f), 9f));
                }

                _iPositionOfCoins = randomPosition;

                if (coinFinishPosition.z > 8f){
                    _bCoinsEndOnTheEndOfPlatform = true;
                }
                else{
                    _bCoinsEndOnTheEndOfPlatform = false;
                }
            }

            // Start and end share x and y, so the distance is the z span. Coins are one unit
            // apart: a span of 20 gives 21 coins, and 12.6 truncates to 12 plus one, giving 13.
            int numberOfInstantiatedCoins = (int)Vector3.Distance(coinStartPosition, coinFinishPosition) + 1;
            float currentInstantiatedCoinsPosition = coinStartPosition.z;

            float xCoordinateForCoin = coinStartPosition.x;
            float yCoordinateForCoin = coinStartPosition.y;
            // -1 stands for "no obstacle" when a boundary marker is inactive. Otherwise the
            // boundaries' local z values give the stretch of the row that will be raised into an
            // arc.
            float obstaclePosStart = -1;
            float obstaclePosEnd = -1;
            if (platformScript.obstacleBoundaries[0].gameObject.activeSelf){
                obstaclePosStart = platformScript.obstacleBoundaries[0].localPosition.z;
            }

            if (platformScript.obstacleBoundaries[1].gameObject.activeSelf){
                obstaclePosEnd = platformScript.obstacleBoundaries[1].localPosition.z;
            }

            // Despite its name this is the z midpoint of the obstacle, for example 6 for
            // boundaries at 4 and 8. The two- and three-coin arcs below use it to decide which
            // side the peak falls on.
            heightOfTheCoins = (obstaclePosStart + obstaclePosEnd) * 0.5f;

            Quaternion coinRotation;
            coinRotation = new Quaternion();
            float rotationValue = 0;


            // The triple pattern needs both the flag and a distance beyond
            // distanceForAddingTripple (3000 by default); otherwise the double pattern is tried,
            // then plain bronze.
            if (startAddingTripple && UIController.Instance.distanceRun > distanceForAddingTripple){
                int countForCoins = 0;
                GameObject coin;
                for (int i= 0; i < coinsPool.Length; i++){
                    // The counter rises for every pool slot scanned, including active ones, so the
                    // colour sequence depends on pool occupancy. Over 15 consecutive free slots it
                    // gives 5 bronze, then 5 silver, then 5 gold. The reset to 0 only happens when
                    // a coin is placed.
                    countForCoins++;
                    if (!coinsPool[i].activeSelf){
                        if (countForCoins > 10){
                            coinsPool[i].tag = "GoldCoin";
                            coinsPool[i].GetComponent<Renderer>().material = coinGolden;
                        }
                        else if(countForCoins > 5){
                            coinsPool[i].tag = "SilverCoin";
                            coinsPool[i].GetComponent<Renderer>().material = coinSilver;
                        }
                        else{
                            coinsPool[i].tag = "BronzeCoin";
                            coinsPool[i].GetComponent<Renderer>().material = coinBronze;
                        }


                        if (countForCoins >= 15){
                            countForCoins = 0;
                        }
                        coin = coinsPool[i];

                        coin.SetActive(true);
                        // Coins are parented to the platform and positioned in its local space, so
                        // they follow it. They keep activeSelf true, and so stay out of the free
                        // pool, until something deactivates them directly.
                        coin.transform.SetParent(platform.transform);
                        numberOfInstantiatedCoins--;

                        // Only coins whose z lies between the two obstacle boundaries are
                        // collected; these get raised into an arc afterwards.
                        if (obstaclePosStart != -1 && currentInstantiatedCoinsPosition >= obstaclePosStart && currentInstantiatedCoinsPosition <= obstaclePosEnd){
                            instantiatedCoins.Add(coin);
                        }

                        

                        coin.transform.localPosition = new Vector3(xCoordinateForCoin, yCoordinateForCoin, currentInstantiatedCoinsPosition);
                        coinRotation.eulerAngles = new Vector3(0f, rotationValue, 90f);
                        coin.transform.localRotation = coinRotation;
                        // Each coin's yaw is 10 degrees more than the previous one, so
                        // neighbouring coins are staggered; the 90-degree roll stands the coin on
                        // edge.
                        rotationValue += 10f;
                        currentInstantiatedCoinsPosition++;
                    }

                    // The loop ends once the needed count reaches zero. If the pool runs out
                    // first, the row is simply shorter.
                    if (numberOfInstantiatedCoins == 0){
                        break;
                    }
                }
            }
            else if (startAddingDouble && UIController.Instance.distanceRun > distanceForAddingDouble){
                // Double pattern: over 10 consecutive free slots it gives 5 bronze, then 5 silver,
                // and then repeats.
                int countForCoins = 0;
                GameObject coin;
                for (int i= 0; i < coinsPool.Length; i++){
                    countForCoins++;
                    if (!coinsPool[i].activeSelf){
                        if (countForCoins > 5){
                            coinsPool[i].tag = "SilverCoin";
                            coinsPool[i].GetComponent<Renderer>().material = coinSilver;
                        }
                        else{
                            coinsPool[i].tag = "BronzeCoin";
                            coinsPool[i].GetComponent<Renderer>().material = coinBronze;
                        }


                        if (countForCoins >= 10){
                            countForCoins = 0;
                        }
                        coin = coinsPool[i];

                        coin.SetActive(true);
                        coin.transform.SetParent(platform.transform);
                        numberOfInstantiatedCoins--;

                        if (obstaclePosStart != -1 && currentInstantiatedCoinsPosition >= obstaclePosStart && currentInstantiatedCoinsPosition <= obstaclePosEnd){
                            instantiatedCoins.Add(coin);
                        }

                        

                        coin.transform.localPosition = new Vector3(xCoordinateForCoin, yCoordinateForCoin, currentInstantiatedCoinsPosition);
                        coinRotation.eulerAngles = new Vector3(0f, rotationValue, 90f);
                        coin.transform.localRotation = coinRotation;
                        rotationValue += 10f;
                        currentInstantiatedCoinsPosition++;
                    }

                    if (numberOfInstantiatedCoins == 0){
                        break;
                    }
                }
            }
            else{
                GameObject coin;
                for (int i= 0; i < coinsPool.Length; i++){
                    if (!coinsPool[i].activeSelf){
                        // Base pattern: every coin is set back to bronze, undoing any tag and
                        // material left from an earlier rich pattern.
                        coinsPool[i].tag = "BronzeCoin";
                        coinsPool[i].GetComponent<Renderer>().material = coinBronze;

                        coin = coinsPool[i];

                        coin.SetActive(true);
                        coin.transform.SetParent(platform.transform);
                        numberOfInstantiatedCoins--;

                        if (obstaclePosStart != -1 && currentInstantiatedCoinsPosition >= obstaclePosStart && currentInstantiatedCoinsPosition <= obstaclePosEnd){
                            instantiatedCoins.Add(coin);
                        }

                        

                        coin.transform.localPosition = new Vector3(xCoordinateForCoin, yCoordinateForCoin, currentInstantiatedCoinsPosition);
                        coinRotation.eulerAngles = new Vector3(0f, rotationValue, 90f);
                        coin.transform.localRotation = coinRotation;
                        rotationValue += 10f;
                        currentInstantiatedCoinsPosition++;
                    }

                    if (numberOfInstantiatedCoins == 0){
                        break;
                    }
                }
            }

            // Raises the coins that fall over the obstacle into an arc above heightForCoins. Five
            // coins get +0.3, +0.7, +0.96, +0.7, +0.3, and four coins get +0.7, +0.96, +0.96,
            // +0.7.
            if (instantiatedCoins.Count > 1){
                if (instantiatedCoins.Count == 5){
                    instantiatedCoins[0].transform.localPosition = new Vector3(instantiatedCoins[0].transform.localPosition.x, heightForCoins + 0.3f, instantiatedCoins[0].transform.localPosition.z);  
                    instantiatedCoins[4].transform.localPosition = new Vector3(instantiatedCoins[4].transform.localPosition.x, heightForCoins + 0.3f, instantiatedCoins[4].transform.localPosition.z);  
                    instantiatedCoins[1].transform.localPosition = new Vector3(instantiatedCoins[1].transform.localPosition.x, heightForCoins + 0.7f, instantiatedCoins[1].transform.localPosition.z);  
                    instantiatedCoins[3].transform.localPosition = new Vector3(instantiatedCoins[3].transform.localPosition.x, heightForCoins + 0.7f, instantiatedCoins[3].transform.localPosition.z);  
                    instantiatedCoins[2].transform.localPosition = new Vector3(instantiatedCoins[2].transform.localPosition.x, heightForCoins + 0.96f, instantiatedCoins[2].transform.localPosition.z);  
                }
                else if(instantiatedCoins.Count == 4){
                    instantiatedCoins[0].transform.localPosition = new Vector3(instantiatedCoins[0].transform.localPosition.x, heightForCoins + 0.7f, instantiatedCoins[0].transform.localPosition.z);  
                    instantiatedCoins[1].transform.localPosition = new Vector3(instantiatedCoins[1].transform.localPosition.x, heightForCoins + 0.96f, instantiatedCoins[1].transform.localPosition.z);  
                    instantiatedCoins[3].transform.localPosition = new Vector3(instantiatedCoins[3].transform.localPosition.x, heightForCoins + 0.7f, instantiatedCoins[3].transform.localPosition.z);  
                    instantiatedCoins[2].transform.localPosition = new Vector3(instantiatedCoins[2].transform.localPosition.x, heightForCoins + 0.96f, instantiatedCoins[2].transform.localPosition.z);  
                }else if (instantiatedCoins.Count == 2){
                    // With two coins, the one past the obstacle midpoint goes higher (+0.7) and
                    // the other lower (+0.4).
                    if (instantiatedCoins[0].transform.localPosition.z > heightOfTheCoins){
                        instantiatedCoins[0].transform.localPosition = new Vector3(instantiatedCoins[0].transform.localPosition.x, heightForCoins + 0.7f, instantiatedCoins[0].transform.localPosition.z);  
                        instantiatedCoins[1].transform.localPosition = new Vector3(instantiatedCoins[1].transform.localPosition.x, heightForCoins + 0.4f, instantiatedCoins[1].transform.localPosition.z);
                    }
                    else{
                        instantiatedCoins[0].transform.localPosition = new Vector3(instantiatedCoins[0].transform.localPosition.x, heightForCoins + 0.4f, instantiatedCoins[0].transform.localPosition.z);
                        instantiatedCoins[1].transform.localPosition = new Vector3(instantiatedCoins[1].transform.localPosition.x, heightForCoins + 0.7f, instantiatedCoins[1].transform.localPosition.z);
                    }
                }  
                else{
                    // Any other count of three or more compares the second coin with the midpoint.
                    // The first three coins then step down (0.96, 0.7, 0.3) or up (0.3, 0.7,
                    // 0.96); with six or more, the rest stay at base height.
                    if (instantiatedCoins[1].transform.localPosition.z > heightOfTheCoins){
                        instantiatedCoins[0].transform.localPosition = new Vector3(instantiatedCoins[0].transform.localPosition.x, heightForCoins + 0.96f, instantiatedCoins[0].transform.localPosition.z);  
                        instantiatedCoins[1].transform.localPosition = new Vector3(instantiatedCoins[1].transform.localPosition.x, heightForCoins + 0.7f, instantiatedCoins[1].transform.localPosition.z);
                        instantiatedCoins[2].transform.localPosition = new Vector3(instantiatedCoins[2].transform.localPosition.x, heightForCoins + 0.3f, instantiatedCoins[2].transform.localPosition.z);
                    }
                    else{
                        instantiatedCoins[0].transform.localPosition = new Vector3(instantiatedCoins[0].transform.localPosition.x, heightForCoins + 0.3f, instantiatedCoins[0].transform.localPosition.z);
                        instantiatedCoins[1].transform.localPosition = new Vector3(instantiatedCoins[1].transform.localPosition.x, heightForCoins + 0.7f, instantiatedCoins[1].transform.localPosition.z);
                        instantiatedCoins[2].transform.localPosition = new Vector3(instantiatedCoins[2].transform.localPosition.x, heightForCoins + 0.96f, instantiatedCoins[2].transform.localPosition.z);
                    }
                }
            }

            // Passes the obstacle's z bounds, or -1 when there is none, so the power-up avoids the
            // obstacle.
            SpawnPowerUps(obstaclePosStart, obstaclePosEnd);
        }
    }

    IEnumerator SpawnCoinsForSpecialInNextFrame(GameObject platform){
        yield return new WaitForEndOfFrame();
        SpawnCoinsForSpecial(platform);
    }

    public void SpawnCoinsForSpecial(GameObject platform){
        // Same tutorial gate as SpawnCoins: nothing until stage 6.
        if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 6){
            return;
        }
        int randomPosition = UnityEngine.Random.Range(0,3);
        PlatformScript platformScript = platform.GetComponent<PlatformScript>();

        Quaternion coinRotation;
        coinRotation = new Quaternion();
        float rotationValue = 0;


        // For left and right turns, isRight mirrors the geometry: +1 for a right turn, -1 for a
        // left one. The row runs straight along z to the turn point (child 1's local z) and then
        // sideways along x toward 2.8 times isRight.
        if (platformScript.platformShape == PlatformState.Right || platformScript.platformShape == PlatformState.Left){ //Zatacka na mape (plocha, lava i prava je specialna) - napr v SET 2 (kamen)

            int isRight = 1;
            if (platformScript.platformShape == PlatformState.Left){
                isRight = -1;
            }

            // If the previous row reached the far end, its lane is reused so the coins continue
            // unbroken. The 50% skip below is rolled after this.
            if (_bCoinsEndOnTheEndOfPlatform){
                randomPosition = _iPositionOfCoins;
            }

            if (UnityEngine.Random.value > 0.5f){
                    return;
                }

            Vector3 coinStartPosition;
            Vector3 coinFinishPosition;
            Vector3 coinCornerPosition;


            if (randomPosition == 0){ // parameters: heightForCoins and random(range) - left position
                    
                // The outer lane of the turn runs 0.674 further before turning and the inner lane
                // 0.674 less. For a right turn (isRight 1) the left lane is the outer one.
                coinStartPosition = new Vector3(-0.674f,heightForCoins,-2.5f);
                coinFinishPosition = new Vector3(-0.674f, heightForCoins, platformScript.transform.GetChild(1).transform.localPosition.z + 0.674f * isRight);
                coinCornerPosition = new Vector3(2.8f * isRight, heightForCoins, platformScript.transform.GetChild(1).transform.localPosition.z + 0.674f * isRight);
            }
            else if(randomPosition == 1){ // middle position
                coinStartPosition = new Vector3(0f, heightForCoins, -2.5f); 
                coinFinishPosition = new Vector3(0f, heightForCoins, platformScript.transform.GetChild(1).transform.localPosition.z);
                coinCornerPosition = new Vector3(2.8f * isRight, heightForCoins, platformScript.transform.GetChild(1).transform.localPosition.z);
            }
            else{ //right position
                coinStartPosition = new Vector3(0.674f,heightForCoins, -2.5f);
                coinFinishPosition = new Vector3(0.674f, heightForCoins, platformScript.transform.GetChild(1).transform.localPosition.z - 0.674f * isRight);
                coinCornerPosition = new Vector3(2.8f * isRight, heightForCoins, platformScript.transform.GetChild(1).transform.localPosition.z - 0.674f * isRight);
            }

            // Example: turn point z 6 in the middle lane gives (int)8.5 + 1 = 9 coins from z -2.5
            // to 5.5, then (int)2.8 + 1 = 3 coins at x 1, 2 and 3. The left lane on a right turn
            // spans 3.474, giving 4 sideways coins.
            int numberOfInstantiatedCoins1 = (int)(coinFinishPosition.z - coinStartPosition.z) + 1;
            int numberOfInstantiatedCoins2 = (int)((coinCornerPosition.x - coinFinishPosition.x)*isRight) + 1;


            float currentInstantiatedCoins1 = coinStartPosition.z;
            float xCoordinateForCoin1 = coinStartPosition.x;
            float yCoordinateForCoin1 = coinStartPosition.y;

            float currentInstantiatedCoins2 = coinFinishPosition.z;
            float xCoordinateForCoin2 = coinFinishPosition.x;
            float yCoordinateForCoin2 = coinFinishPosition.y;
            
            float currentXCoordinateForCoin2 = xCoordinateForCoin2;

            // Free coins fill the straight leg first, then the sideways leg; the loop ends when
            // the sideways count reaches zero.
            for (int i= 0; i < coinsPool.Length; i++){
                if (!coinsPool[i].activeSelf){
                    if (numberOfInstantiatedCoins1 > 0){
                        coinsPool[i].SetActive(true);
                        coinsPool[i].transform.SetParent(platform.transform);
                        numberOfInstantiatedCoins1--;

                        coinsPool[i].transform.localPosition = new Vector3(xCoordinateForCoin1, yCoordinateForCoin1, currentInstantiatedCoins1);
                        coinRotation.eulerAngles = new Vector3(0f, rotationValue, 90f);
                        coinsPool[i].transform.localRotation = coinRotation;
                        rotationValue += 10f;

                        currentInstantiatedCoins1++;
                    }
                    else{
                        // x is advanced before placement, so the first sideways coin sits one unit
                        // past the lane's x.
                        currentXCoordinateForCoin2 += isRight;
                        coinsPool[i].SetActive(true);
                        coinsPool[i].transform.SetParent(platform.transform);
                        numberOfInstantiatedCoins2--;
                        coinsPool[i].transform.localPosition = new Vector3(currentXCoordinateForCoin2, yCoordinateForCoin2, currentInstantiatedCoins2);
                    }
                    coinRotation.eulerAngles = new Vector3(0f, rotationValue, 90f);
                    coinsPool[i].transform.localRotation = coinRotation;
                    rotationValue += 10f;
                }
                if (numberOfInstantiatedCoins2 == 0){
                    break;
                }
            }


        }else if (platformScript.platformShape == PlatformState.HoleRight || platformScript.platformShape == PlatformState.HoleLeft){ //zatacka s dierou - napr v SET 1 (les)
            // On a hole turn the coins go on the lane on the opposite side from the turn: x -0.674
            // (lane code 0) for a right turn, and x 0.674 (code 2) for a left one. The carry flag
            // is set before the skip roll.
            int isRight = 1;
            _iPositionOfCoins = 0;
            if (platformScript.platformShape == PlatformState.HoleLeft){
                isRight = -1;
                _iPositionOfCoins = 2;
            }

            _bCoinsEndOnTheEndOfPlatform = true;

            // A roll above 0.55 skips, so coins appear on about 55% of these pieces.
            if (UnityEngine.Random.value > 0.55f){
                    return;
                }

            Vector3 coinStartPosition;
            Vector3 coinFinishPosition;

            // Start is in [-10, 5] and the run is 5 to 10 units, clamped at z 10. For example,
            // start 3 plus 9 is clamped to 10, giving (int)7 + 1 = 8 coins.
            coinStartPosition = new Vector3(-0.674f * isRight,heightForCoins, UnityEngine.Random.Range(-10f, 5f));
            coinFinishPosition = new Vector3(-0.674f * isRight, heightForCoins, Mathf.Min(coinStartPosition.z + UnityEngine.Random.Range(5f, 10f), 10f));

            int numberOfInstantiatedCoins1 = (int)(coinFinishPosition.z - coinStartPosition.z)+1;
            
            float currentInstantiatedCoins1 = coinStartPosition.z;
            float xCoordinateForCoin1 = coinStartPosition.x;
            float yCoordinateForCoin1 = coinStartPosition.y;

            for (int i= 0; i < coinsPool.Length; i++){
                if (!coinsPool[i].activeSelf){
                    coinsPool[i].SetActive(true);
                    coinsPool[i].transform.SetParent(platform.transform);
                    numberOfInstantiatedCoins1--;

                    coinsPool[i].transform.localPosition = new Vector3(xCoordinateForCoin1, yCoordinateForCoin1, currentInstantiatedCoins1);

                    currentInstantiatedCoins1++;

                    coinRotation.eulerAngles = new Vector3(0f, rotationValue, 90f);
                    coinsPool[i].transform.localRotation = coinRotation;
                    rotationValue += 10f;
                }
                if (numberOfInstantiatedCoins1 == 0){
                    break;
                }
            }
        }else if (platformScript.platformShape == PlatformState.Hole){ //ruky trochu (v set 1 usek v lese)
            
            // Coins appear half the time. When they do, the lane carried from the previous row is
            // reused if that row reached the far end.
            if (UnityEngine.Random.value > 0.5f){
                    return;
                }

            if (_bCoinsEndOnTheEndOfPlatform){
                randomPosition = _iPositionOfCoins;
            }

            Vector3 coinStartPosition;
            Vector3 coinFinishPosition;

            // A fixed run from z -3 to 3 in the chosen lane.
            if (randomPosition == 0){
                coinStartPosition = new Vector3(-0.674f, heightForCoins, -3f);
                coinFinishPosition = new Vector3(-0.674f, heightForCoins, 3f);
            }
            else if (randomPosition == 1){
                coinStartPosition = new Vector3(0f, heightForCoins, -3f);
                coinFinishPosition = new Vector3(0f, heightForCoins, 3f);
            }
            else{
                coinStartPosition = new Vector3(0.674f, heightForCoins, -3f);
                coinFinishPosition = new Vector3(0.674f, heightForCoins, 3f);
            }

            // This run reaches the piece's end, so the lane is handed on to the next platform.
            _bCoinsEndOnTheEndOfPlatform = true;
            _iPositionOfCoins = randomPosition;

            // No +1 here: the span of 6 gives six coins at z -3 to 2. Coins 0 and 5 stay at base
            // height, 1 and 4 rise by 0.4, and 2 and 3 by 0.7, forming a hump.
            int numberOfInstantiatedCoins = (int)(coinFinishPosition.z - coinStartPosition.z);
            float currentInstantiatedCoins1 = coinStartPosition.z;
            float xCoordinateForCoin1 = coinStartPosition.x;
            float yCoordinateForCoin1 = coinStartPosition.y;

            int counting = 0;
            for (int i= 0; i < coinsPool.Length; i++){
                if (!coinsPool[i].activeSelf){
                    coinsPool[i].SetActive(true);
                    coinsPool[i].transform.SetParent(platform.transform);
                    numberOfInstantiatedCoins--;
                    if (counting == 0 || counting == 5){
                        coinsPool[i].transform.localPosition = new Vector3(xCoordinateForCoin1, yCoordinateForCoin1, currentInstantiatedCoins1);
                    }
                    else if (counting == 1 || counting == 4){
                        coinsPool[i].transform.localPosition = new Vector3(xCoordinateForCoin1, yCoordinateForCoin1 + 0.4f, currentInstantiatedCoins1);
                    }
                    else{
                        coinsPool[i].transform.localPosition = new Vector3(xCoordinateForCoin1, yCoordinateForCoin1 + 0.7f, currentInstantiatedCoins1);
                    }

                    counting++;
                    currentInstantiatedCoins1++;

                    coinRotation.eulerAngles = new Vector3(0f, rotationValue, 90f);
                    coinsPool[i].transform.localRotation = coinRotation;
                    rotationValue += 10f;
                }
                if (numberOfInstantiatedCoins == 0){
                    break;
                }
            }

        }else if (platformScript.platformShape == PlatformState.T){
            // Skips on a roll above 0.6, except when the previous row ended at the far end in the
            // middle lane; coins are then always placed so that row continues.
            if (UnityEngine.Random.value > 0.6f){
                if (!_bCoinsEndOnTheEndOfPlatform || _iPositionOfCoins != 1)
                    return;
            }

            Vector3 coinStartPosition;
            Vector3 coinFinishPosition;
            Vector3 coinTwistPosition;

            // The stem runs along the middle lane from -2.5 to child 1's local z. Then three coins
            // go right at x 1, 2, 3 and three go left at x -1, -2, -3 along the crossbar.
            float angle = platformScript.transform.GetChild(1).transform.localPosition.z;
            coinStartPosition = new Vector3(0f, heightForCoins, -2.5f);
            coinFinishPosition = new Vector3(0, heightForCoins, angle);
            coinTwistPosition = new Vector3(3, heightForCoins, angle);

            int numberOfInstantiatedCoins1 = (int)(coinFinishPosition.z - coinStartPosition.z) + 1;
            // (int)(3 - 0) gives 3 coins for each arm. The copy in
            // numberOfInstantiatedCoinsForBreak counts down the left arm and ends the loop.
            int numberOfInstantiatedCoins2 = (int)(coinTwistPosition.x - coinFinishPosition.x);
            int numberOfInstantiatedCoinsForBreak = numberOfInstantiatedCoins2;

            float currentInstantiatedCoins1 = coinStartPosition.z;
            float xCoordinateForCoin1 = coinStartPosition.x;
            float yCoordinateForCoin1 = coinStartPosition.y;

            float currentInstantiatedCoins2 = coinFinishPosition.z;
            float xCoordinateForCoin2 = coinFinishPosition.x;
            float yCoordinateForCoin2 = coinFinishPosition.y;

            float xCoordinateForCoin3 = xCoordinateForCoin2;

            for (int i= 0; i < coinsPool.Length; i++){
                if (!coinsPool[i].activeSelf){
                    if (numberOfInstantiatedCoins1 > 0){
                        coinsPool[i].SetActive(true);
                        coinsPool[i].transform.SetParent(platform.transform);
                        numberOfInstantiatedCoins1--;

                        coinsPool[i].transform.localPosition = new Vector3(xCoordinateForCoin1, yCoordinateForCoin1, currentInstantiatedCoins1);

                        currentInstantiatedCoins1++;
                    }
                    else if (numberOfInstantiatedCoins2 > 0){
                        xCoordinateForCoin2++;

                        coinsPool[i].SetActive(true);
                        coinsPool[i].transform.SetParent(platform.transform);
                        numberOfInstantiatedCoins2--;

                        coinsPool[i].transform.localPosition = new Vector3(xCoordinateForCoin2, yCoordinateForCoin2, currentInstantiatedCoins2);
                    }
                    else{
                        xCoordinateForCoin3--;

                        coinsPool[i].SetActive(true);
                        coinsPool[i].transform.SetParent(platform.transform);
                        numberOfInstantiatedCoinsForBreak--;

                        coinsPool[i].transform.localPosition = new Vector3(xCoordinateForCoin3, yCoordinateForCoin2, currentInstantiatedCoins2);
                    }
                }

                coinRotation.eulerAngles = new Vector3(0f, rotationValue, 90f);
                coinsPool[i].transform.localRotation = coinRotation;
                rotationValue += 10f;

                if (numberOfInstantiatedCoinsForBreak == 0){
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Chooses the next piece and updates the history and set counters. It also calls
    /// SpawnCoinsForSpecial, which only acts on turn, hole and T shapes, so callers get a piece
    /// that may already carry coins but is not yet placed or activated.
    /// </summary>
    public  GameObject GetRandomMapParts(){

        #region Spawn simple map part before second part of map set

        GameObject return_value = null;
        // After a forest or cave, the first inactive simple road is returned whatever the current
        // set is. If none is free, selection carries on as normal below. This path returns before
        // the set counter and the coin step.
        if (_bIsSpawnedDecor){
            _bIsSpawnedDecor = false;
            for (int i = 0; i < mapPartsSimple.Length; i++){
                if (!mapPartsSimple[i].activeSelf){
                    return_value = mapPartsSimple[i];
                    currentSpawnPlatform = return_value;
                    _liLastParts.Add(6);
                    if (_liLastParts.Count > 4){
                        _liLastParts.RemoveAt(0);
                    }
                    return return_value;
                }
            }
        }
        #endregion
            // Collects the codes allowed this time: 6 for a plain road, or an index into the
            // current set's special array.
            List<int> candidateParts = new List<int>();
        // Once the set's random length of parts is passed, the set change takes two calls.
        // The first returns a plain road of the current set, and the next returns the starter of
        // the new set.
        if (_iNumberOfMapPartsInCurrentSet > _iCurrentMapPartsInSet || _bChangeSet){
            // First call of a set change: returns the first inactive plain road of the current
            // set, or element 0 even if it is in use.
            if (!_bChangeSet){
            #region Change set but not spawn starter - only spawn map part for next starter

                #region Set 1

                if (currentMapSet == 1){
                    for (int i = 0; i < mapPartsSimple.Length; i++){
                        if (!mapPartsSimple[i].activeSelf){
                            return_value = mapPartsSimple[i];
                            break;
                        }
                    }

                    if (return_value == null){
                        return_value = mapPartsSimple[0];
                    }

                    _liLastParts.Add(6);
                }
                #endregion

                #region Set 2

                else if (currentMapSet == 2){
                    for (int i = 0; i < mapPartsRock.Length; i++){
                        if (!mapPartsRock[i].activeSelf){
                            return_value = mapPartsRock[i];
                            break;
                        }
                    }
                    if (return_value == null){
                        return_value = mapPartsRock[0];
                    }

                    _liLastParts.Add(6);
                }
                #endregion

                #region Set 3

                else if (currentMapSet == 3){
                    for (int i = 0; i < mapPartsWodden.Length; i++){
                        if (!mapPartsWodden[i].activeSelf){
                            return_value = mapPartsWodden[i];
                            break;
                        }
                    }
                    if (return_value == null){
                        return_value = mapPartsWodden[0];
                    }
                    _liLastParts.Add(6);
                }
                #endregion

                _bChangeSet = true;
                currentSpawnPlatform = return_value;
                return return_value;
            #endregion
            }
            else

            #region Next set starting, spawn starter for set

            {
                
                // Second call: moves to a new set, restarts the piece counter and ring cursor, and
                // draws a fresh set length.
                if (currentMapSet == 1){
                    if (UnityEngine.Random.value >= 0.5f){
                        currentMapSet = 2;
                    }
                    else{
                        currentMapSet = 3;
                    }
                    _iNumberOfMapPartsInCurrentSet = 0;
                    _iNextMap = 0;
                    _iCurrentMapPartsInSet = UnityEngine.Random.Range(minMapPartsInSet, maxMapPartsInSet);
                }
                else{
                    currentMapSet = 1;
                    _iNumberOfMapPartsInCurrentSet = 0;
                    _iNextMap = 0;
                    _iCurrentMapPartsInSet = UnityEngine.Random.Range(minMapPartsInSet, maxMapPartsInSet);
                }


                // The starter is simpleStarter for set 1, rockStarter for set 2, and the first
                // free plain wooden road for set 3.
                if (currentMapSet == 1){
                    return_value = simpleStarter;
                    _liLastParts.Add(6);
                }
                else if(currentMapSet == 2){
                    return_value = rockStarter;
                    _liLastParts.Add(6);
                }
                else if(currentMapSet == 3){
                    
                    for (int i = 0; i < mapPartsWodden.Length; i++){
                        if (!mapPartsWodden[i].activeSelf){
                            return_value = mapPartsWodden[i];
                            break;
                        }
                    }
                    if (return_value == null){
                        return_value = mapPartsWodden[0];
                    }
                    _liLastParts.Add(6);
                }
                _bChangeSet = false;

                currentSpawnPlatform = return_value;
                // Coins for the starter are laid at the end of the frame, after the caller has
                // placed it. The flag set next is read by SpawnNextPlatform right after this
                // returns; if the caller is SpawnPlatformForSpecial instead, it stays set for the
                // next SpawnNextPlatform.
                StartCoroutine(SpawnCoinsForSpecialInNextFrame(currentSpawnPlatform));

                _bPlatformChanged = true;
                return return_value;
            }
        #endregion
        }
        else{
            #region Standart spawning map parts

            #region Set 1
            if (currentMapSet == 1){
                // Counts standard picks toward the set length checked above.
                _iNumberOfMapPartsInCurrentSet++;
                // After a plain road, the next piece is a special not among the last four codes,
                // falling back to a plain road if every special is recent. Once _bNextIsSimple is
                // set, a further plain road comes only on a roll above 0.8, which also clears the
                // flag.
                if (_liLastParts[_liLastParts.Count-1] == 6){
                    if (!_bNextIsSimple){
                        _bNextIsSimple = true;
                        for (int i = 0; i < mapPartsSpecials.Length; i++){
                            if (!_liLastParts.Contains(i)){
                                candidateParts.Add(i);
                            }
                        }
                        if (candidateParts.Count == 0){
                            candidateParts.Add(6);
                        }
                    }
                    else if(UnityEngine.Random.value > 0.8f){
                        _bNextIsSimple = false;
                        candidateParts.Add(6);
                    }
                    else{
                        for (int i = 0; i < mapPartsSpecials.Length; i++){
                            if (!_liLastParts.Contains(i)){
                                candidateParts.Add(i);
                            }
                        }
                        if (candidateParts.Count == 0){
                            candidateParts.Add(6);
                        }
                    }
                }
                else if(_liLastParts[_liLastParts.Count-1] == 4 || _liLastParts[_liLastParts.Count-1] == 5){
                    candidateParts.Add(6);
                    for (int i = 0; i < mapPartsSpecials.Length; i++){
                        if (!_liLastParts.Contains(i)){
                            candidateParts.Add(i);
                        }
                    }
                    if (candidateParts.Count == 0){
                        candidateParts.Add(6);
                    }
                }
                else{
                    candidateParts.Add(6);
                }
                // The tutorial replaces the candidates. Stage 0 forces a plain road and advances;
                // stage 1 forces special 0 if it is free and advances; stage 7 forces a plain road
                // and advances the stage twice; all other stages force a plain road.
                if (UIController.Instance.tutorialOn){
                    print(UIController.Instance.tutorialStage);
                    if (UIController.Instance.tutorialStage == 0){
                        candidateParts.Clear();
                        candidateParts.Add(6);
                        UIController.Instance.NextTutorialStage();
                    }
                    else if (UIController.Instance.tutorialStage == 1){
                        if (!mapPartsSpecials[0].activeSelf){
                            
                            candidateParts.Clear();
                            candidateParts.Add(0);
                            UIController.Instance.NextTutorialStage();
                        }
                    }
                    else if (UIController.Instance.tutorialStage == 7){
                        
                        candidateParts.Clear();
                        candidateParts.Add(6);
                        UIController.Instance.NextTutorialStage();
                        UIController.Instance.tutorialStage++;
                    }
                    else{
                        candidateParts.Clear();
                        candidateParts.Add(6);
                    }
                }
                 // Draws candidates at random until one passes the rules. A plain road is always
                 // accepted. If either of the last two codes is 2, only 4 or 5 pass. After 4 or 5,
                 // neither 4 nor 5 passes. Otherwise the candidate must differ from the last code.
                 while (true)
                {

                    int whichRoadDeside = UnityEngine.Random.Range(0, candidateParts.Count);


                    // A plain road is the first inactive one in the set, or element 0 if all are
                    // showing.
                    if (candidateParts[whichRoadDeside] == 6){
                        for (int i = 0; i < mapPartsSimple.Length; i++){
                        if (!mapPartsSimple[i].activeSelf){
                            return_value = mapPartsSimple[i];
                            break;
                        }
                    }
    
                        if (return_value == null){
                            return_value = mapPartsSimple[0];
                        }

                        _liLastParts.Add(6);
                        break;
                    }

                    if (_liLastParts.Count > 1){
                        if (_liLastParts[_liLastParts.Count-1] == 2 || _liLastParts[_liLastParts.Count-2] == 2){
                            if (candidateParts[whichRoadDeside] == 6 || candidateParts[whichRoadDeside] == 4 || candidateParts[whichRoadDeside] == 5){
                                return_value = mapPartsSpecials[candidateParts[whichRoadDeside]];
                                _liLastParts.Add(candidateParts[whichRoadDeside]);
                                break;
                            }
                            else
                                continue;
                        }
                    }

                    if (_liLastParts[_liLastParts.Count-1] == 4 || _liLastParts[_liLastParts.Count-1] == 5){
                        
                        if (candidateParts[whichRoadDeside] != 4 && candidateParts[whichRoadDeside] != 5){
                            return_value = mapPartsSpecials[candidateParts[whichRoadDeside]];
                            _liLastParts.Add(candidateParts[whichRoadDeside]);
                            break;
                        }
                        else{
                            continue;
                        }
                    }

                    if (candidateParts[whichRoadDeside] != _liLastParts[_liLastParts.Count-1]){
                        return_value = mapPartsSpecials[candidateParts[whichRoadDeside]];
                        _liLastParts.Add(candidateParts[whichRoadDeside]);
                        break;
                    }
                }
            }
            #endregion

            #region Set2

            else if (currentMapSet == 2){
                // Set 2 follows set 1's rules without tutorial overrides. A second plain road
                // needs a roll above 0.9, and after any special only a plain road is offered.
                _iNumberOfMapPartsInCurrentSet++;
                if (_liLastParts[_liLastParts.Count-1] == 6){
                    if (!_bNextIsSimple){
                        _bNextIsSimple = true;
                        for (int i = 0; i < mapPartsRockSpecials.Length; i++){
                            if (!_liLastParts.Contains(i)){
                                candidateParts.Add(i);
                            }
                        }
                        if (candidateParts.Count == 0){
                            candidateParts.Add(6);
                        }
                    }
                    else if(UnityEngine.Random.value > 0.9f){
                        _bNextIsSimple = false;
                        candidateParts.Add(6);
                    }
                    else{
                        for (int i = 0; i < mapPartsRockSpecials.Length; i++){
                            if (!_liLastParts.Contains(i)){
                                candidateParts.Add(i);
                            }
                        }
                        if (candidateParts.Count == 0){
                            candidateParts.Add(6);
                        }
                    }
                }
                else{
                    candidateParts.Add(6);
                }
                while (true){
                    int whichRoadDeside = UnityEngine.Random.Range(0, candidateParts.Count);
                    if (whichRoadDeside < 0){
                        whichRoadDeside = 0;
                    }

                    if (candidateParts[whichRoadDeside] == 6){
                        for (int i = 0; i < mapPartsRock.Length; i++){
                        if (!mapPartsRock[i].activeSelf){
                            return_value = mapPartsRock[i];
                            break;
                        }
                    }
    
                        if (return_value == null){
                            return_value = mapPartsRock[0];
                        }

                        _liLastParts.Add(6);
                        break;
                    }

                    if (_liLastParts.Count > 1){
                        if (_liLastParts[_liLastParts.Count-1] == 2 || _liLastParts[_liLastParts.Count-2] == 2){
                            if (candidateParts[whichRoadDeside] == 6 || candidateParts[whichRoadDeside] == 4 || candidateParts[whichRoadDeside] == 5){
                                return_value = mapPartsRockSpecials[candidateParts[whichRoadDeside]];
                                _liLastParts.Add(candidateParts[whichRoadDeside]);
                                break;
                            }
                            else
                                continue;
                        }
                    }

                    if (_liLastParts[_liLastParts.Count-1] == 4 || _liLastParts[_liLastParts.Count-1] == 5){
                        
                        if (candidateParts[whichRoadDeside] != 4 && candidateParts[whichRoadDeside] != 5){
                            return_value = mapPartsRockSpecials[candidateParts[whichRoadDeside]];
                            _liLastParts.Add(candidateParts[whichRoadDeside]);
                            break;
                        }
                        else{
                            continue;
                        }
                    }

                    if (candidateParts[whichRoadDeside] != _liLastParts[_liLastParts.Count-1]){
                        return_value = mapPartsRockSpecials[candidateParts[whichRoadDeside]];
                        _liLastParts.Add(candidateParts[whichRoadDeside]);
                        break;
                    }
                }
            }
            #endregion

            #region Set3
            else if (currentMapSet == 3){
                // Set 3 repeats set 2's rules using the wooden arrays.
                _iNumberOfMapPartsInCurrentSet++;
                if (_liLastParts[_liLastParts.Count-1] == 6){
                    if (!_bNextIsSimple){
                        _bNextIsSimple = true;
                        for (int i = 0; i < mapPartsWoodenSpecials.Length; i++){
                            if (!_liLastParts.Contains(i)){
                                candidateParts.Add(i);
                            }
                        }
                        if (candidateParts.Count == 0){
                            candidateParts.Add(6);
                        }
                    }
                    else if(UnityEngine.Random.value > 0.9f){
                        _bNextIsSimple = false;
                        candidateParts.Add(6);
                    }
                    else{
                        for (int i = 0; i < mapPartsWoodenSpecials.Length; i++){
                            if (!_liLastParts.Contains(i)){
                                candidateParts.Add(i);
                            }
                        }
                        if (candidateParts.Count == 0){
                            candidateParts.Add(6);
                        }
                    }
                }
                else{
                    candidateParts.Add(6);
                }
                while (true){
                    int whichRoadDeside = UnityEngine.Random.Range(0, candidateParts.Count);
                    if (whichRoadDeside < 0){
                        whichRoadDeside = 0;
                    }

                    if (candidateParts[whichRoadDeside] == 6){
                        for (int i = 0; i < mapPartsWodden.Length; i++){
                        if (!mapPartsWodden[i].activeSelf){
                            return_value = mapPartsWodden[i];
                            break;
                        }
                    }
    
                        if (return_value == null){
                            return_value = mapPartsWodden[0];
                        }

                        _liLastParts.Add(6); 
                        break;
                    }

                    if (_liLastParts.Count > 1){
                        if (_liLastParts[_liLastParts.Count-1] == 2 || _liLastParts[_liLastParts.Count-2] == 2){
                            if (candidateParts[whichRoadDeside] == 6 || candidateParts[whichRoadDeside] == 4 || candidateParts[whichRoadDeside] == 5){
                                return_value = mapPartsWoodenSpecials[candidateParts[whichRoadDeside]];
                                _liLastParts.Add(candidateParts[whichRoadDeside]);
                                break;
                            }
                            else
                                continue;
                        }
                    }

                    if (_liLastParts[_liLastParts.Count-1] == 4 || _liLastParts[_liLastParts.Count-1] == 5){
                        
                        if (candidateParts[whichRoadDeside] != 4 && candidateParts[whichRoadDeside] != 5){
                            return_value = mapPartsWoodenSpecials[candidateParts[whichRoadDeside]];
                            _liLastParts.Add(candidateParts[whichRoadDeside]);
                            break;
                        }
                        else{
                            continue;
                        }
                    }

                    if (candidateParts[whichRoadDeside] != _liLastParts[_liLastParts.Count-1]){
                        return_value = mapPartsWoodenSpecials[candidateParts[whichRoadDeside]];
                        _liLastParts.Add(candidateParts[whichRoadDeside]);
                        break;
                    }
                }
            }
            #endregion

            #endregion
        }

        // Keeps the history to four entries, makes the chosen piece the current platform, and lays
        // turn coins on it straight away rather than a frame later.
        if (_liLastParts.Count > 4){
            _liLastParts.RemoveAt(0);
        }
        currentSpawnPlatform = return_value;
        SpawnCoinsForSpecial(currentSpawnPlatform);

        return return_value;

    }

    /// <summary>
    /// Waits two frames before showing and filling the left branch and three more before the right,
    /// so each branch gets its coins in a different frame. Branches named "HoleRight" or "HoleLeft"
    /// get turn coins, and all others get straight-platform coins using currentMapSet at that
    /// moment.
    /// </summary>
    IEnumerator SpawnCoinsForTDelayed(GameObject left, GameObject right){
        for (int i = 0; i < 2; i++){
            yield return null;
        }
        left.SetActive(true);
        if (left.gameObject.name.Contains("HoleRight") || left.gameObject.name.Contains("HoleLeft")){
            SpawnCoinsForSpecial(left);
        }
        else{
            SpawnCoins(left);
        }

        for (int i = 0; i < 3; i++){
            yield return null;
        }

        right.SetActive(true);
        if (right.gameObject.name.Contains("HoleRight") || right.gameObject.name.Contains("HoleLeft")){
            SpawnCoinsForSpecial(right);
        }
        else{
            SpawnCoins(right);
        }
    }
    public void SpawnPlatformsForT(Vector3 pos1, Vector3 pos2, out GameObject left, out GameObject right)
    {
        GameObject goLeft;
        GameObject goRight;

        if (currentMapSet == 1){
            // For set 1, _iNextMap walks around the plain-road ring to the next inactive road. The
            // second walk also skips checkNumber, because the left road is not activated until
            // after both are chosen.
            int checkNumber = 0;

            while (mapPartsSimple[_iNextMap].activeSelf){
                _iNextMap++;
                if (_iNextMap >= mapPartsSimple.Length){
                    _iNextMap = 0;
                }
            }
            checkNumber = _iNextMap;
            goLeft = mapPartsSimple[_iNextMap];


            while(mapPartsSimple[_iNextMap].activeSelf || checkNumber == _iNextMap){
                _iNextMap++;
                if (_iNextMap >= mapPartsSimple.Length){
                    _iNextMap = 0;
                }
            }
            goRight = mapPartsSimple[_iNextMap];


            // Each branch independently has an 8% chance (roll of 0.92 or more) to be replaced by
            // the left-turn special 5 or right-turn special 4, provided that special is not
            // showing.
            if (!mapPartsSpecials[5].activeSelf){
                if (UnityEngine.Random.value >= 0.92f){
                    goLeft = mapPartsSpecials[5];
                }
            }

            if (!mapPartsSpecials[4].activeSelf){
                if (UnityEngine.Random.value >= 0.92f){
                    goRight = mapPartsSpecials[4];
                }
            }

            goLeft.gameObject.SetActive(true);
            goRight.gameObject.SetActive(true);
        }else if (currentMapSet == 2){
            // Sets 2 and 3 activate the left road before the second search, so the search
            // naturally moves past it.
            while (mapPartsRock[_iNextMap].activeSelf){
                _iNextMap++;
                if (_iNextMap >= mapPartsRock.Length){
                    _iNextMap = 0;
                }
            }
            goLeft = mapPartsRock[_iNextMap];
            goLeft.gameObject.SetActive(true);

            while (mapPartsRock[_iNextMap].activeSelf){
                _iNextMap++;
                if (_iNextMap >= mapPartsRock.Length){
                    _iNextMap = 0;
                }
            }
            goRight = mapPartsRock[_iNextMap];
            goRight.gameObject.SetActive(true);
        }
        else{
            while (mapPartsWodden[_iNextMap].activeSelf){
                _iNextMap++;
                if (_iNextMap >= mapPartsWodden.Length){
                    _iNextMap = 0;
                }
            }
            goLeft = mapPartsWodden[_iNextMap];
            goLeft.gameObject.SetActive(true);

            while (mapPartsWodden[_iNextMap].activeSelf){
                _iNextMap++;
                if (_iNextMap >= mapPartsWodden.Length){
                    _iNextMap = 0;
                }
            }
            goRight = mapPartsWodden[_iNextMap];
            goRight.gameObject.SetActive(true);
        }

        float height = 0f;
        float pos1_z = goLeft.GetComponent<PlatformScript>().transformPosDistance;
        float pos2_z = goRight.GetComponent<PlatformScript>().transformPosDistance;

        // The sideways shift is -1.5 times the piece's diff, so a diff of 2 gives -3. It is added
        // to the world coordinate along the heading axis.
        float diffLeft = goLeft.GetComponent<PlatformScript>().diff * -1.5f;
        float diffRight = goRight.GetComponent<PlatformScript>().diff * -1.5f;

        

        if (currentMapSet == 1){
            height = -5.05f;
        }
        else if (currentMapSet == 2){
            height = -4.8f;
        }
        else{
            height = -5.05f;
        }

        goLeft.transform.rotation = RunningScript.PLAYER_ROTATION;
        goRight.transform.rotation = RunningScript.PLAYER_ROTATION;
        // Both branches start from the player's rotation. The left one turns -90 degrees and sits
        // pos1_z to the heading's left of pos1; the right one turns +90 and sits pos2_z to its
        // right of pos2.
        switch(RunningScript.PLAYER_DIRECTION)
        {
            case PlayerDirection.Forward:
                goLeft.transform.Rotate(Vector3.up * -90);
                goLeft.transform.position = new Vector3(pos1.x - pos1_z, height, pos1.z + diffLeft);

                goRight.transform.Rotate(Vector3.up * 90);
                goRight.transform.position = new Vector3(pos2.x + pos2_z, height, pos2.z + diffRight);
                break;
            case PlayerDirection.Right:
                goLeft.transform.Rotate(Vector3.up * -90);
                goLeft.transform.position = new Vector3(pos1.x + diffLeft, height, pos1.z + pos1_z);

                goRight.transform.Rotate(Vector3.up * 90);
                goRight.transform.position = new Vector3(pos2.x + diffRight, height, pos2.z - pos2_z);
                break;
            case PlayerDirection.Backward:
                goLeft.transform.Rotate(Vector3.up * -90);
                goLeft.transform.position = new Vector3(pos1.x + pos1_z, height, pos1.z + diffLeft);

                goRight.transform.Rotate(Vector3.up * 90);
                goRight.transform.position = new Vector3(pos2.x - pos2_z, height, pos2.z + diffRight);
                break;
            case PlayerDirection.Left:
                goLeft.transform.Rotate(Vector3.up * -90);
                goLeft.transform.position = new Vector3(pos1.x + diffLeft, height, pos1.z - pos1_z);

                goRight.transform.Rotate(Vector3.up * 90);
                goRight.transform.position = new Vector3(pos2.x + diffRight, height, pos2.z + pos2_z);
                break;
        }
        // Branches are recorded by name: a name containing "Left" becomes 5, "Right" becomes 4,
        // and anything else 6. The history is trimmed after each of the two additions.
        if (goLeft.name.Contains("Left")){
            _liLastParts.Add(5);
        }
        else if(goLeft.name.Contains("Right")){
            _liLastParts.Add(4);
        }
        else{
            _liLastParts.Add(6);
        }
        if (_liLastParts.Count > 4){
            _liLastParts.RemoveAt(0);
        }

        if (goRight.name.Contains("Left")){
            _liLastParts.Add(5);
        }
        else if(goRight.name.Contains("Right")){
            _liLastParts.Add(4);
        }
        else{
            _liLastParts.Add(6);
        }
        if (_liLastParts.Count > 4){
            _liLastParts.RemoveAt(0);
        }
        // Both branches are already active when returned; their coins arrive frames later through
        // the coroutine.
        left = goLeft;
        right = goRight;
        

        StartCoroutine(SpawnCoinsForTDelayed(goLeft, goRight));
        
    }

    public GameObject SpawnPlatformForSpecial(Vector3 pos, bool isLeft){
        // GetRandomMapParts may progress a set change here as well, and it lays turn coins before
        // placement. Those coins are parented and positioned locally, so moving the piece carries
        // them along.
        GameObject goTurn = GetRandomMapParts();

        float pos_z = goTurn.GetComponent<PlatformScript>().transformPosDistance;
        // Same sideways shift as in SpawnPlatformsForT: -1.5 times diff.
        float diff = goTurn.GetComponent<PlatformScript>().diff * -1.5f;

        float height = 0f;

        if (currentMapSet == 1){
            height = -5.05f;
        }
        else if (currentMapSet == 2){
            height = -4.8f;
        }
        else if (currentMapSet == 3){
            height = -5.05f;
        }

        // The piece turns -90 or +90 from the player's rotation depending on isLeft, and is placed
        // pos_z toward that side of pos.
        goTurn.transform.rotation = RunningScript.PLAYER_ROTATION;
        switch(RunningScript.PLAYER_DIRECTION)
        {
            case PlayerDirection.Forward:
                if (isLeft){
                    goTurn.transform.Rotate(Vector3.up * -90);
                    goTurn.transform.position = new Vector3(pos.x - pos_z, height, pos.z + diff);
                }
                else{
                    goTurn.transform.Rotate(Vector3.up * 90);
                    goTurn.transform.position = new Vector3(pos.x + pos_z, height, pos.z + diff);
                }
                break;
            case PlayerDirection.Right:
                if (isLeft){
                    goTurn.transform.Rotate(Vector3.up * -90);
                    goTurn.transform.position = new Vector3(pos.x + diff, height, pos.z + pos_z);
                }
                else{
                    goTurn.transform.Rotate(Vector3.up * 90);
                    goTurn.transform.position = new Vector3(pos.x + diff, height, pos.z - pos_z);
                }
                break;
            case PlayerDirection.Backward:
                if (isLeft){
                    goTurn.transform.Rotate(Vector3.up * -90);
                    goTurn.transform.position = new Vector3(pos.x + pos_z, height, pos.z + diff);
                }
                else{
                    goTurn.transform.Rotate(Vector3.up * 90);
                    goTurn.transform.position = new Vector3(pos.x - pos_z, height, pos.z + diff);
                }
                break;
            case PlayerDirection.Left:
                if (isLeft){
                    goTurn.transform.Rotate(Vector3.up * -90);
                    goTurn.transform.position = new Vector3(pos.x + diff, height, pos.z - pos_z);
                }
                else{
                    goTurn.transform.Rotate(Vector3.up * 90);
                    goTurn.transform.position = new Vector3(pos.x + diff, height, pos.z + pos_z);
                }
                break;
        }

        goTurn.SetActive(true);
        // Only plain roads of the three sets, recognised by name, get an obstacle and coins.
        if (goTurn.name.Contains("SimpleRoad") || goTurn.name.Contains("RockSimple") || goTurn.name.Contains("WoodenSimple")){
            SpawnNextObstacles(goTurn.GetComponent<PlatformScript>());
        }
        return goTurn;
        
    }

    public void SpawnNextObstacles(PlatformScript platform){

        GameObject go = null;
        // Lane 0, 1 or 2. Obstacles named "Advanced" are limited to lanes 0 and 1, and "Pro" ones
        // to lane 0.
        int randomPosition = UnityEngine.Random.Range(0,3);
        bool spawnNextObstacle = true;



        // Outside the tutorial spawnNextObstacle stays true; in the tutorial obstacles start at
        // stage 3.
        if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage > 2){
            spawnNextObstacle = true;
        }else if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage < 3){
            spawnNextObstacle = false;
        }

        if (spawnNextObstacle == true){
            go = GetRandomObstacle();
            if(go != null){
                if (go.name.Contains("Advanced")){
                    randomPosition = UnityEngine.Random.Range(0,2);
                }
                else if(go.name.Contains("Pro")){
                    randomPosition = 0;
                }

                if (UIController.Instance.tutorialOn){
                    // Tutorial stages 3 and 6 put the obstacle in the middle lane.
                    if (UIController.Instance.tutorialStage == 3 || UIController.Instance.tutorialStage == 6){
                        randomPosition = 1;
                    }
                }


                // The obstacle's tag selects which of the platform's marker arrays to use;
                // "woodenObstacle" shares the flame markers. An obstacle with another tag keeps
                // its previous transform.
                if (go.tag == "TreeSlide"){
                    go.transform.position = platform.obstaclesSlidePositions[randomPosition].transform.position;
                    go.transform.rotation = platform.obstaclesSlidePositions[randomPosition].transform.rotation;
                }
                else if (go.tag == "TreeJump"){
                    go.transform.position = platform.obstaclesJumpPositions[randomPosition].transform.position;
                    go.transform.rotation = platform.obstaclesJumpPositions[randomPosition].transform.rotation;
                }
                else if (go.tag == "Flames"){
                    go.transform.position = platform.obstaclesFlamesPositions[randomPosition].transform.position;
                    go.transform.rotation = platform.obstaclesFlamesPositions[randomPosition].transform.rotation;
                }
                else if (go.tag == "Stumble"){
                    go.transform.position = platform.obstaclesStonePositions[randomPosition].transform.position;
                    go.transform.rotation = platform.obstaclesStonePositions[randomPosition].transform.rotation;

                    if (go.name.Contains("Bomber")){
                        go.transform.GetChild(0).gameObject.SetActive(true);
                    }
                }
                else if (go.tag == "woodenObstacle"){
                    go.transform.position = platform.obstaclesFlamesPositions[randomPosition].transform.position;
                    go.transform.rotation = platform.obstaclesFlamesPositions[randomPosition].transform.rotation;
                }

                go.SetActive(true);

                // Hands the obstacle to the platform so the platform can track it.
                platform.AddObstacle(go);
            }
        }

        //Setup obstacles for creating coins between two obstacles - set variables

        PlatformScript platformScript = currentSpawnPlatform.GetComponent<PlatformScript>();

        // Boundaries are written to currentSpawnPlatform, not to the platform argument. SpawnCoins
        // reads the boundaries' active state and local z to decide where to arc.
        if (go != null){
            // Jump and stumble obstacles, and flames half the time, copy their two child points
            // into boundaries 0 and 1, which SpawnCoins reads to arc coins over them.
            if (go.tag == "TreeJump" || go.tag == "Stumble"){
            platformScript.obstacleBoundaries[0].gameObject.SetActive(true);
            platformScript.obstacleBoundaries[1].gameObject.SetActive(true);

            platformScript.obstacleBoundaries[0].position = go.transform.GetChild(0).position;
            platformScript.obstacleBoundaries[1].position = go.transform.GetChild(1).position;
            }
            else if(go.tag == "Flames" && UnityEngine.Random.value >= 0.5f){
                platformScript.obstacleBoundaries[0].gameObject.SetActive(true);
                platformScript.obstacleBoundaries[1].gameObject.SetActive(true);

                platformScript.obstacleBoundaries[0].position = go.transform.GetChild(0).position;
                platformScript.obstacleBoundaries[1].position = go.transform.GetChild(1).position;
            }
            else{
                // Inactive boundaries make SpawnCoins use its -1 sentinel and lay a flat row.
                platformScript.obstacleBoundaries[0].gameObject.SetActive(false);
                platformScript.obstacleBoundaries[1].gameObject.SetActive(false);
            }
        }
        else{
            platformScript.obstacleBoundaries[0].gameObject.SetActive(false);
            platformScript.obstacleBoundaries[1].gameObject.SetActive(false);
        }


        // Coins follow at the end of the frame, after the obstacle and boundaries are in place; in
        // the tutorial they start at stage 5.
        if ((UIController.Instance.tutorialOn && UIController.Instance.tutorialStage > 4) || !UIController.Instance.tutorialOn){
            StartCoroutine(SpawnCoinsInNextFrame(currentSpawnPlatform));
        }
    }
    
    GameObject GetRandomObstacle(){
        
        print("chcem prekazku "+ UIController.Instance.tutorialStage);
        // The tutorial hands out fixed obstacles: jump element 0 at stage 3 and slide element 0 at
        // stage 5, or null if that one is already showing. Any other tutorial stage gets no
        // obstacle.
        if (UIController.Instance.tutorialOn && UIController.Instance.tutorialStage == 3){
            if (obstaclesForJump[0].activeSelf){
                return null;
            }
            else{
                return obstaclesForJump[0];
            }
        }
        else if(UIController.Instance.tutorialOn && UIController.Instance.tutorialStage == 5){
            if (obstaclesForSlide[0].activeSelf){
                return null;
            }
            else{
                return obstaclesForSlide[0];
            }
        }
        else if(UIController.Instance.tutorialOn){
            return null;
        }


          GameObject go = null;
        int randomPosition = 0;

        if (currentMapSet == 1){
            // Difficulty tiers: past 3500 units a 60% roll picks pro; failing that, past 1500 a
            // second 60% roll picks advanced. Past 3500 that makes 60% pro, 24% advanced and 16%
            // basic. If the chosen pool has no free obstacle, null is returned without trying
            // another tier.
            if (UIController.Instance.distanceRun > 3500 && UnityEngine.Random.value > 0.4f){
                
                for (int i = 0; i < proObstaclesSimple.Length; i++){
                    if (!proObstaclesSimple[i].activeSelf){
                        go = proObstaclesSimple[i];
                        break;
                    }
                }
            }
            else if(UIController.Instance.distanceRun > 1500 && UnityEngine.Random.value > 0.4f){
                
                for (int i = 0; i < advancedObstaclesSimple.Length; i++){
                    if (!advancedObstaclesSimple[i].activeSelf){
                        go = advancedObstaclesSimple[i];
                        break;
                    }
                }
            }
            else{
                // Range(0, 5) gives 0 to 4 with equal chance: jump, slide, fire, bomb or stumble.
                randomPosition = UnityEngine.Random.Range(0, 5);
                if (randomPosition == 0){
                    for (int i = 0; i < obstaclesForJump.Length; i++){
                        if (!obstaclesForJump[i].activeSelf){
                            go = obstaclesForJump[i];
                            break;
                        }
                    }


                }else if (randomPosition == 1){

                    for (int i = 0; i < obstaclesForSlide.Length; i++){
                        if (!obstaclesForSlide[i].activeSelf){
                            go = obstaclesForSlide[i];
                            break;
                        }
                    }
                    
                }else if(randomPosition == 2){
                    for (int i = 0; i < obstaclesFire.Length; i++){
                        if (!obstaclesFire[i].activeSelf){
                            go = obstaclesFire[i];
                            break;
                        }
                    }
                }else if(randomPosition == 3){
                    for (int i = 0; i < obstaclesForBomb.Length; i++){
                        if (!obstaclesForBomb[i].activeSelf){
                            go = obstaclesForBomb[i];
                            break;
                        }
                    }
                }else{
                    for (int i = 0; i < obstaclesForStumble.Length; i++){
                        if (!obstaclesForStumble[i].activeSelf){
                            go = obstaclesForStumble[i];
                            break;
                        }
                    }
                }
            }

            return go;
        }else if (currentMapSet == 2){

            if (UIController.Instance.distanceRun > 3500 && UnityEngine.Random.value > 0.4f){
                
                for (int i = 0; i < proObstaclesRock.Length; i++){
                    if (!proObstaclesRock[i].activeSelf){
                        go = proObstaclesRock[i];
                        break;
                    }
                }
            }
            else if(UIController.Instance.distanceRun > 1500 && UnityEngine.Random.value > 0.4f){
                for (int i = 0; i < advancedObstaclesRock.Length; i++){
                    if (!advancedObstaclesRock[i].activeSelf){
                        go = advancedObstaclesRock[i];
                        break;
                    }
                }
            }
            else if(UnityEngine.Random.value >= 0.5f){
                for (int i = 0; i < obstaclesForJumpInRock.Length; i++){
                    if (!obstaclesForJumpInRock[i].activeSelf){
                        go = obstaclesForJumpInRock[i];
                        break;
                    }
                }
            }
            else{
                for (int i = 0; i < obstaclesForSlideInRock.Length; i++){
                    if (!obstaclesForSlideInRock[i].activeSelf){
                        go = obstaclesForSlideInRock[i];
                        break;
                    }
                }
                
            }
            return go;


        }else{
            if (UIController.Instance.distanceRun > 3500 && UnityEngine.Random.value > 0.4f){
                
                for (int i = 0; i < proObstaclesWooden.Length; i++){
                    if (!proObstaclesWooden[i].activeSelf){
                        go = proObstaclesWooden[i];
                        break;
                    }
                }
            }
            else if(UIController.Instance.distanceRun > 1500 && UnityEngine.Random.value > 0.4f){
                for (int i = 0; i < advancedObstaclesWooden.Length; i++){
                    if (!advancedObstaclesWooden[i].activeSelf){
                        go = advancedObstaclesWooden[i];
                        break;
                    }
                }
            }
            else{
                // The basic wooden choice is the first free log.
                for (int i = 0; i < obstaclesForJumpOrSlideWooden.Length; i++){
                    if (!obstaclesForJumpOrSlideWooden[i].activeSelf){
                        go = obstaclesForJumpOrSlideWooden[i];
                        break;
                    }
                }
            }
            

            if (go == null){
                return null;
            }
            return  go;
        }
    }

    public void SpawnPowerUps(float startOfObstacle, float endOfObstacle){
        // Nothing happens until at least one Add method has been called.
        if (_lAvailablePowerUps.Count == 0){
            return;
        }

        // The counter rises before the active-power-up and platform checks, so calls that return
        // early still count toward the four needed.
        _iCounterToSpawnPowerUp++;
        if (RunningScript.MAGNET_ACTIVE || RunningScript.INVULNERABILITY_ACTIVE){
            return;
        }
        // Only the current platform whose name contains "Simple" can hold a power-up.
        if (!currentSpawnPlatform.name.Contains("Simple")){
            return;
        }
        float beginPosition;
        float endPosition;
        float magnetAndInvulnerabilityFactor = 0f;

        // For asset values 3 and 6 the spawn chance is raised by 0.05 and 0.15.
        if (UIController.Instance.CurrentAndyAsset == 3){
             magnetAndInvulnerabilityFactor = 0.05f;
        }
        else if(UIController.Instance.CurrentAndyAsset == 6){
            magnetAndInvulnerabilityFactor = 0.15f;
        }
        // Needs at least four calls since the last spawn. Each failing call, including the first
        // three, adds 0.03: after a spawn the chance goes 0.25, 0.28, 0.31, and the fourth call
        // rolls against 0.34 plus the factor.
        if (UnityEngine.Random.value < chanceOfSpawnPowerUp + magnetAndInvulnerabilityFactor && _iCounterToSpawnPowerUp > 3){
            
            _iCounterToSpawnPowerUp = 0;
            chanceOfSpawnPowerUp = 0.25f;

            GameObject powerUp;
            if(currentMapSet == 1){

                // In set 1, when an obstacle exists (its start is above the -1 sentinel), the
                // power-up goes between z -1 and two units before it; an obstacle at 10 gives [-1,
                // 8]. Without one, the end value -1 gives [1, 24].
                if (startOfObstacle > -1f){
                    beginPosition = -1f;
                    endPosition = startOfObstacle - 2f;

                    
                }else{
                    
                    beginPosition = endOfObstacle + 2f;
                    endPosition = 24f;
                }

                powerUp = _lAvailablePowerUps[UnityEngine.Random.Range(0, _lAvailablePowerUps.Count)].gameObject;

                powerUp.transform.SetParent(currentSpawnPlatform.transform);
                // The power-up sits in the middle lane, 0.7 above the current coin height,
                // parented to the platform.
                powerUp.transform.localPosition = new Vector3(0, heightForCoins + 0.7f, UnityEngine.Random.Range(beginPosition ,endPosition));
                powerUp.SetActive(true);


            } else if (currentMapSet == 2){

                // Sets 2 and 3 use -19 as the threshold, so the -1 sentinel takes this branch:
                // [-19, -3] when there is no obstacle. The other branch is only used for an
                // obstacle starting at -19 or earlier.
                if (startOfObstacle > -19f){
                    beginPosition = -19f;
                    endPosition = startOfObstacle - 2f;

                    
                }else{
                    
                    beginPosition = endOfObstacle + 2f;
                    endPosition = 1f;
                }

                powerUp = _lAvailablePowerUps[UnityEngine.Random.Range(0, _lAvailablePowerUps.Count)].gameObject;

                powerUp.transform.SetParent(currentSpawnPlatform.transform);
                powerUp.transform.localPosition = new Vector3(0, heightForCoins + 0.7f, UnityEngine.Random.Range(beginPosition ,endPosition));
                powerUp.SetActive(true);

            }else{

                if (startOfObstacle > -19f){
                    beginPosition = -19f;
                    endPosition = startOfObstacle - 2f;

                    
                }else{
                    
                    beginPosition = endOfObstacle + 2f;
                    endPosition = 0f;
                }
                powerUp = _lAvailablePowerUps[UnityEngine.Random.Range(0, _lAvailablePowerUps.Count)].gameObject;

                powerUp.transform.SetParent(currentSpawnPlatform.transform);
                powerUp.transform.localPosition = new Vector3(0, heightForCoins + 0.7f, UnityEngine.Random.Range(beginPosition ,endPosition));
                powerUp.SetActive(true);
            }
        }else{
            chanceOfSpawnPowerUp += 0.03f;
        }
    }

    public void StartAgain(){
        // The history is reseeded with a plain-road code, as in Start, so the first pick offers
        // specials.
        _liLastParts.Clear();
        _liLastParts.Add(6);
        _iNumberOfMapPartsInCurrentSet = 0;
        // Restores set 1's coin height, because SpawnCoinsForSpecial and SpawnPowerUps read this
        // before SpawnCoins next sets it.
        heightForCoins = 0.9f;
        _bChangeSet = false;
        _bIsSpawnedDecor = false;
        currentMapSet = 1;
        _iCurrentMapPartsInSet = UnityEngine.Random.Range(minMapPartsInSet, maxMapPartsInSet);
        _iNextMap = 0;
        _iNextObstacle = 0;
        _bNextIsSimple = false;
        _bPlatformChanged = false;
        _bCoinsEndOnTheEndOfPlatform = false;
        _iPositionOfCoins = 0;
        _fLimitForRandomNumberForSpawnbstacle = 0.6f;
        _iCounterToSpawnPowerUp = 0;
        // Hides platforms, starters, coins, cave and forest. The power-up list,
        // chanceOfSpawnPowerUp, _iCounterForCave and obstacles are not reset here.
        TurnOffEverything();
        temple.SetActive(true);
    } 

    private void TurnOffEverything(){
        
        // Clearing canHide and both trigger flags before deactivating returns each piece to a
        // fresh state for the next time it is handed out.
        for (int i = 0; i < mapPartsSimple.Length; i++){
            mapPartsSimple[i].GetComponent<PlatformScript>().canHide = false;
            mapPartsSimple[i].GetComponent<PlatformScript>().triggerLeft = false;
            mapPartsSimple[i].GetComponent<PlatformScript>().triggerRight = false;
            mapPartsSimple[i].SetActive(false);
        }

        for (int i = 0; i < mapPartsSpecials.Length; i++){
            mapPartsSpecials[i].GetComponent<PlatformScript>().canHide = false;
            mapPartsSpecials[i].GetComponent<PlatformScript>().triggerLeft = false;
            mapPartsSpecials[i].GetComponent<PlatformScript>().triggerRight = false;
            mapPartsSpecials[i].SetActive(false);
        }

        for (int i = 0; i < mapPartsWodden.Length; i++){
            mapPartsWodden[i].GetComponent<PlatformScript>().canHide = false;
            mapPartsWodden[i].GetComponent<PlatformScript>().triggerLeft = false;
            mapPartsWodden[i].GetComponent<PlatformScript>().triggerRight = false;
            mapPartsWodden[i].SetActive(false);
        }

        for (int i = 0; i < mapPartsWoodenSpecials.Length; i++){
            mapPartsWoodenSpecials[i].GetComponent<PlatformScript>().canHide = false;
            mapPartsWoodenSpecials[i].GetComponent<PlatformScript>().triggerLeft = false;
            mapPartsWoodenSpecials[i].GetComponent<PlatformScript>().triggerRight = false;
            mapPartsWoodenSpecials[i].SetActive(false);
        }

        for (int i = 0; i < mapPartsRockSpecials.Length; i++){
            mapPartsRockSpecials[i].GetComponent<PlatformScript>().canHide = false;
            mapPartsRockSpecials[i].GetComponent<PlatformScript>().triggerLeft = false;
            mapPartsRockSpecials[i].GetComponent<PlatformScript>().triggerRight = false;
            mapPartsRockSpecials[i].SetActive(false);
        }

        for (int i = 0; i < mapPartsRock.Length; i++){
            mapPartsRock[i].GetComponent<PlatformScript>().canHide = false;
            mapPartsRock[i].GetComponent<PlatformScript>().triggerLeft = false;
            mapPartsRock[i].GetComponent<PlatformScript>().triggerRight = false;
            mapPartsRock[i].SetActive(false);
        }

        
        // Starters are not in any array, so they are hidden separately.
        simpleStarter.SetActive(false);
        rockStarter.SetActive(false);

        // Deactivating returns every coin to the free pool. The coins stay parented to whichever
        // platform they were last placed on.
        for (int i = 0; i < coinsPool.Length; i++){
            
            coinsPool[i].SetActive(false);
        }

        cave.SetActive(false);
        forest.SetActive(false);
    }
}
