/*
 * Drives the runner's menus and HUD. It opens and closes screens through one Animator, counts
 * coins, distance and score during a run, settles the run into lifetime totals, and runs the store
 * for upgrades, one-off purchases, skins, accessories and weather. Instance, set in Awake, lets
 * other scripts call in, and _iIndexOfScreen records the open screen so Escape and app pause can
 * close it. LoadSavedProgress, run at the end of Start, rebuilds state from PlayerPrefs, and
 * SaveProgress writes it back. In the store a cost of zero marks an item as owned, and StoreOff
 * resets the preview indices to the equipped items.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Class for ui controll (main menu)
/// </summary>

public class UIController : MonoBehaviour
{
    /// <summary>
    /// LoadSavedProgress overwrites this from the saved invulnerability level. It is 250 for levels
    /// 0 and 1, then 125 more per level, so level 3 gives 250 + 2 * 125 = 500 and level 5 gives
    /// 750. UpgradeInvulnerability produces the same values step by step.
    /// </summary>
    public float distanceToRunWithInvulnerability = 250;
    /// <summary>
    /// LoadSavedProgress overwrites this and UpgradeMagnet raises it. It is 250 at levels 0 and 1,
    /// 500 at levels 2 and 3, and 750 at levels 4 and 5.
    /// </summary>
    public float distanceToRunWithMagnet = 250f;
    /// <summary>
    /// Next distance milestone for the distance banner. Update raises it by 250 while it is below
    /// 999 and by 500 after that, giving 250, 500, 750, 1000, 1500, 2000 and so on. RunAgain and
    /// ReturnToMainMenu put it back to 250.
    /// </summary>
    public int distanceAfterShowDistanceBar = 250;

    [Header("References to options, score, pause, store, achievements")]
    public GameObject optionsMenu;
    public GameObject scoreMenu;
    public GameObject pauseMenu;
    public GameObject storeMenu;
    public GameObject achievementsMenu;
    public GameObject statsMenu;
    public GameObject informationsMenu;
    [Header("Items in store")]
    public GameObject storeInside;
    public GameObject upgradesMenu;
    public GameObject skinsMenu;
    public GameObject weatherMenu;
    public GameObject storeScroll;
    /// <summary>
    /// Shows the spendable balance in the store. It is rewritten after every purchase and by
    /// SetUpgrades, because totalCoins itself has no change hook.
    /// </summary>
    public TextMeshPro totalCoinsInStore;
    [Header("Camera on player")]
    public Camera playerCamera;
    [Header("Textures of Andy")]
    public Texture[] andyTextures;
    public Material andyMaterial;
    [Header("Andy assets")]
    public GameObject[] andyAssets;

    [Header("Skins scroll in store")]
    public ScrollInStoreForSkinsScript skinsScroll;
    public ScrollInStoreForSkinsScript assetsScroll;
    [Header("Transform for parent of options, score & paused")]
    public Transform groupOfAll;

    [Header("Text mesh of coins & score in game")]
    public TextMeshPro coinsInGame;
    public TextMeshPro scoreInGame;

    /// <summary>
    /// These sliced sprites widen as the coin and score counts gain digits. Their starting widths
    /// are cached in Start and restored by RunAgain and ReturnToMainMenu.
    /// </summary>
    public tk2dSlicedSprite coinsInGameBar;
    public tk2dSlicedSprite scoreInGameBar;

    [Header("Distance, score, coins & multiplier in score menu")]
    public TextMeshPro coinsInScore;
    public TextMeshPro scoreInScore;
    public TextMeshPro multiplierInScore;
    public TextMeshPro distanceInScore;
    public TextMeshPro distanceInDistanceBar;
    public TextMeshPro bestScoreInScore;
    public TextMeshPro bestDistanceInScore;

    [Header("Distance, score, coins & multiplier in pause menu")]
    public TextMeshPro coinsInPause;
    public TextMeshPro scoreInPause;
    public TextMeshPro multiplierInPause;
    public TextMeshPro distanceInPause;

    [Header("Achievement ingame bar")]
    public TextMeshPro achievementName;
    public TextMeshPro achievementTextInside;

    [Header("Count Down after resuming game")]
    public TextMeshPro countDownAfterResuming;

    [Header("Reference to runningScript")]
    public RunningScript runningScript;
    [Header("Collected coins, distance run & score")]
    public int coinsCollected;
    public float distanceRun;
    public int score;
    /// <summary>
    /// Multiplies both the distance part and the coin part of the score. AchievementCompletedIn
    /// raises it by one for each completed achievement.
    /// </summary>
    public int multiplier;
    /// <summary>
    /// Per-coin factor applied while a magnet is active. LoadSavedProgress and UpgradeMagnet set it
    /// to 2 from magnet level 3 and to 3 at level 5.
    /// </summary>
    public int currentBonusToCoinValue = 1;

    [Header("Collected coins, distance run lifetime")]
    public int coinsCollectedLifetime;
    public float distanceRunLifetime;
    [Header("Total coins")]
    public int totalCoins;

    [Header("Ingame UI")]
    public GameObject[] ingameUI;

    [Header("Reference to camera movement script")]
    public CameraMovementScript cameraMovementScript;

    [Header("PowerUps in UI")]
    public GameObject invulnerabilityInUI;
    public GameObject magnetInUI;
    public GameObject idolInUI;
    public GameObject coinUpgradeInUI;
    public GameObject immortalityInUI;

    [Header("Items in Uprades menu")]
    public tk2dSprite[] IdolUpgradeBar;
    public tk2dSprite[] MagnetUpgradeBar;
    public tk2dSprite[] InvulnerabilityUpgradeBar;
    public tk2dSprite[] CoinsUpgradeBar;
    public TextMeshPro idolUpgradeCost;
    public TextMeshPro magnetUpgradeCost;
    public TextMeshPro invulnerabilityUpgradeCost;
    public TextMeshPro coinUpgradesUpgradeCost;

    public TextMeshPro idolUpgradeText;
    public TextMeshPro magnetUpgradeText;
    public TextMeshPro invulnerabilityUpgradeText;
    public TextMeshPro coinUpgradesUpgradeText;

    public GameObject ressurectionButton;
    public GameObject headstartButton;

    public TextMeshPro resurrectionCost;
    public TextMeshPro headStartCost;

    public GameObject ressurecionBoughtIcon;
    public GameObject headstartBoughtIcon;

    public GameObject ressurectionIconInGame;

    [Header("Items in Skins menu")]
    public GameObject skinsBar;
    public GameObject assetsBar;
    public TextMeshPro skinCost;
    public TextMeshPro assetCost;

    public TextMeshPro skinBonus;
    public TextMeshPro assetBonus;

    [Header("Items in stats")]
    public TextMeshPro scoreSingleGameInStats;
    public TextMeshPro distanceSingleGameInStats;
    public TextMeshPro coinsSingleGameInStats;
    public TextMeshPro totalGamesInStats;
    public TextMeshPro distanceLifetimeInStats;
    public TextMeshPro coinsLifetimeInStats;
    public TextMeshPro multiplierInStats;
    public TextMeshPro abilitiesUsedInStats;
    public TextMeshPro headstartsUsedInStats;
    public TextMeshPro ressurectionsUsedInStats;

    [Header("Tutorial")]
    public GameObject tutorialObject;
    public Animator tutorialAnimator;

    public TextMeshPro tutorialText;
    public TextMeshPro tutorialText2;
    public tk2dSlicedSprite tutorialSwipeDirection;
    /// <summary>
    /// True while the tutorial runs. LoadSavedProgress reads it from the Tutorial key, which
    /// defaults to on, and stage 7 of NextTutorialStage turns it off.
    /// </summary>
    public bool tutorialOn;
    /// <summary>
    /// Current step of NextTutorialStage, advanced by one per call. TutorialFailMessage sets it
    /// back to 0.
    /// </summary>
    public int tutorialStage;

    [Header("Idol particle")]
    public ParticleSystem idolParticle;

    [Header("Weather")]
    public Light directionalLight;
    public GameObject rainParticles;
    public GameObject nightCost;
    public GameObject rainyCost;
    public TextMeshPro normalWeatherText;
    public TextMeshPro nightWeatherText;
    public TextMeshPro rainyWeatherText;
    public Material lightForest;

    public GameObject normalWeaterActivated;
    public GameObject nightWeaterActivated;
    public GameObject rainyWeaterActivated;

    [Header("Daily particles")]
    public ParticleSystem dailyParticles;
    public TextMeshPro dailyRewardText;
    public TextMeshPro claimText;

    public NotificationSender notificationSender;

    public Animator _uiAnimator;

    /// <summary>
    /// Seconds left in the resume countdown. Both resume paths set it back to 3, and CountDown
    /// decrements it once per second.
    /// </summary>
    private int _iCountDownToStart = 3;
    /// <summary>
    /// Fraction added to the store scroll's lerp factor each second. Start turns it into a
    /// per-fixed-update step, which is 0.012 with Unity's default 0.02 s fixed step.
    /// </summary>
    private float speed = 0.6f;
    /// <summary>
    /// Price of the next level of any of the four upgrades, indexed by the current level. Buying
    /// from level n costs element n, so going from 0 to 5 costs 16250 coins in all.
    /// </summary>
    private int[] upgradeCostValues = { 250, 1000, 2500, 5000, 7500 };
    /// <summary>
    /// Coins granted per idol, equal to 50 + 50 * idol level. Level 0 gives 50 and level 5 gives
    /// 300.
    /// </summary>
    private int _iValueOfIdol = 50;
    /// <summary>
    /// Price per skin index, where zero means owned. BuySkin sets a bought entry to zero, and the
    /// array round-trips through the SkinsCost string in PlayerPrefs.
    /// </summary>
    private int[] skinsCostValues = { 0, 7500, 15000, 25000, 50000 };
    /// <summary>
    /// Price per accessory index, where zero means owned and index 0 is the bare look. It
    /// round-trips through the AssetsCost string.
    /// </summary>
    private int[] assetsCostValues = { 0, 5000, 10000, 15000, 20000, 35000, 50000 };
    /// <summary>
    /// Ownership of normal, night and rainy weather, indexed like _iActiveWeather.
    /// LoadSavedProgress fills it from the Weather string and the Select methods set an entry after
    /// a purchase.
    /// </summary>
    private bool[] weatherAvailability = { true, false, false };
    /// <summary>
    /// Fixed store prices. BuyHeadstart and BuyRessurection check and deduct them.
    /// </summary>
    private int _iHeadStartCost = 5000;
    private int _iRessurectionCost = 1500;

    /// <summary>
    /// Singleton handle assigned in Awake. It is read by other scripts and by RunAgain and
    /// ReturnToMainMenu for saving.
    /// </summary>
    public static UIController Instance;

    [HideInInspector]
    public PowerUpsRotation currentActivePowerUp;

    /// <summary>
    /// Decides what Escape does at screen code 0. While it is true, or while runningScript is
    /// disabled, Escape opens the quit prompt instead of pausing.
    /// </summary>
    private bool _bIsInMainMenu = true;
    /// <summary>
    /// True while the score screen is up after a death. StoreOn and StoreOff use it to go through
    /// the score-to-store transitions instead of the main-menu ones.
    /// </summary>
    private bool _bScoreMenuIn;

    /// <summary>
    /// The three store page moves that FixedUpdate animates. UpgradesMenu, SkinsMenu and
    /// WeatherMenu set one of them and clear the other two, so at most one lerp runs at a time.
    /// </summary>
    private bool _bMoveToSkins;
    private bool _bMoveToUpgrades;
    private bool _bMoveToWeather;
    /// <summary>
    /// step is the per-fixed-update increment and r is the shared lerp factor. Each page button
    /// resets r to 0, and a finished move also resets it.
    /// </summary>
    private float step;
    private float r;

    /// <summary>
    /// Cleared by PauseMenuIn and set by both resume methods. CountDown checks it on every tick, so
    /// pausing again stops a pending resume.
    /// </summary>
    private bool _bCanPause = true;

    private int _iLevelUpgradeOfIdol;
    private int _iLevelUpgradeOfMagnet;
    private int _iLevelUpgradeOfInvulnerability;
    private int _iLevelUpgradeOfCoins;

    private int _iCurrentAndyTexture;
    private int _iCurrentAndyAsset;

    /// <summary>
    /// Mirrors whether CoinBarController reports a full bar. Update refreshes it every frame.
    /// </summary>
    private bool _bCanUseSpecialAbility;
    
    private float _doubleTapTimeD;
    private bool doubleTapD;

    /// <summary>
    /// Set by whichever confirm opener was used. YesIAmSure reads it to choose between
    /// ReturnToMainMenu and RunAgain.
    /// </summary>
    private bool _bToMainMenu;

    /// <summary>
    /// Widths of the score and coin bars as laid out in the scene. Digit-based widening is added on
    /// top of these.
    /// </summary>
    private float _fStarterDimensionSizeOfScoreInGame;
    private float _fStarterDimensionSizeOfCoinsInGame;

    /// <summary>
    /// Set at the very start of LoadSavedProgress. OnApplicationFocus checks it so a focus loss
    /// before loading does not overwrite saved progress with default field values.
    /// </summary>
    private bool _bProgressLoaded;

    /// <summary>
    /// Make each record banner fire at most once per run. ScoreMenuIn, RunAgain and
    /// ReturnToMainMenu clear them.
    /// </summary>
    private bool _bBestScore;
    private bool _bBestDistance;

    /// <summary>
    /// Holds the running CountDown so a second resume can stop it before starting a new one.
    /// </summary>
    private IEnumerator _coroutineTimer;

    /// <summary>
    /// Ability used by UseSpecialAbility. ChangeAndyTexture sets it from the skin index.
    /// </summary>
    private PlayerAbility _currentAbility;

    /// <summary>
    /// Collected in Start from the scroll children. Icon i is highlighted when i equals the skin or
    /// accessory index, so child order must match index order.
    /// </summary>
    private tk2dSprite[] _IconsInSkinsScrollBar;
    private tk2dSprite[] _IconsInAssetsScrollBar;

    /// <summary>
    /// Number of digits beyond the base count: three for score and two for coins. Each extra digit
    /// widens the matching bar.
    /// </summary>
    private int _iScoreLengthDif;
    private int _iCoinsLengthDif;

    /// <summary>
    /// Lifetime records. A value of 0 means no record yet, which also suppresses the in-run record
    /// banners.
    /// </summary>
    private float _fLifetimeBestScore;
    private int _iLifetimeMostCoins;
    private float _fLifetimeBestDistance;

    /// <summary>
    /// Selected weather: 0 normal, 1 night, 2 rainy. It drives ChangeWeather and is saved as the
    /// entry marked 2 in the Weather string.
    /// </summary>
    private int _iActiveWeather;

    /// <summary>
    /// Skin and accessory currently previewed in the store, which may be unowned. StoreOff copies
    /// the equipped indices back into them.
    /// </summary>
    private int _iAndySkinInPreview;
    private int _iAndyAssetInTexture;

    /// <summary>
    /// Screen code used by Escape and OnApplicationPause: 0 main menu or run, 1 options, 2
    /// achievements, 3 stats, 4 informations, 5 pause, 6 confirm prompt, 7 score, 8 store, 9 quit
    /// prompt.
    /// </summary>
    private int _iIndexOfScreen;

    /// <summary>
    /// Frame counter that throttles the score refresh in Update.
    /// </summary>
    private int _count;

    /// <summary>
    /// Equipped accessory index, read-only from outside. BuyAsset or browsing onto an owned
    /// accessory changes it.
    /// </summary>
    public int CurrentAndyAsset
    {
        get { return _iCurrentAndyAsset; }
    }

    /// <summary>
    /// Unity runs every Awake before any Start, so other scripts can use Instance from their own
    /// Start.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

	/// <summary>
	/// Hides every menu, the store camera, the in-game UI and all power-up icons so the scene opens
	/// on the bare main menu. It then caches the bar widths and icon arrays and loads progress
	/// last, because LoadSavedProgress calls ChangeAndyTexture and ChangeAndyAsset, which use the
	/// icon arrays.
	/// </summary>
	void Start()
    {
        // Asks for 50 frames per second. Update's score refresh is counted in frames, so this also
        // sets how often the score text changes.
        Application.targetFrameRate = 50;
        // Computed once here, so a later change to the fixed time step does not change the store
        // scroll speed.
        step = speed * Time.fixedDeltaTime;
        optionsMenu.SetActive(false);
        scoreMenu.SetActive(false);
        pauseMenu.SetActive(false);
        storeMenu.SetActive(false);
        achievementsMenu.SetActive(false);
        statsMenu.SetActive(false);
        informationsMenu.SetActive(false);

        playerCamera.gameObject.SetActive(false);

        skinsMenu.SetActive(false);

        countDownAfterResuming.gameObject.SetActive(false);

        for (int i = 0; i < ingameUI.Length; i++)
        {
            ingameUI[i].SetActive(false);
        }

        magnetInUI.SetActive(false);
        coinUpgradeInUI.SetActive(false);
        idolInUI.SetActive(false);
        invulnerabilityInUI.SetActive(false);
        immortalityInUI.SetActive(false);

        // Cached before any coins or score can widen the bars. AddCoin methods and Update add
        // their growth to these starting widths.
        _fStarterDimensionSizeOfScoreInGame = scoreInGameBar.dimensions.x;
        _fStarterDimensionSizeOfCoinsInGame = coinsInGameBar.dimensions.x;

        // GetComponentsInChildren returns components in hierarchy order and includes the root
        // object if it has a tk2dSprite. That order has to line up with the skin and accessory
        // indices.
        _IconsInSkinsScrollBar = skinsScroll.transform.GetComponentsInChildren<tk2dSprite>();
        _IconsInAssetsScrollBar = assetsScroll.transform.GetComponentsInChildren<tk2dSprite>();

        // Must follow the caching above, since loading refreshes the store icons and writes the
        // bar-related fields.
        LoadSavedProgress();
	}

    void Update()
    {
        #region Coin bar score

        // No banner appears when there is no record yet (0), while the distance banner is showing,
        // or after death. Because score is refreshed only every few frames, the banner can appear
        // a few frames after the record is actually passed.
        if (!_bBestScore && _fLifetimeBestScore != 0 && !distanceInDistanceBar.IsActive() && !runningScript.IsPlayerDead())
        {
            if (score > _fLifetimeBestScore)
            {
                _bBestScore = true;
                print("score");
                DistanceBarIn(LanguageControllerScript.Instance.GetBestScoreText());
                AudioControllerScript.Instance.PLayNewRecord();
            }
        }
        // Same rule for distance. distanceRun is compared directly, so this check needs no
        // throttled refresh.
        if (!_bBestDistance && _fLifetimeBestDistance != 0 && !distanceInDistanceBar.IsActive() && !runningScript.IsPlayerDead())
        {
            if (distanceRun > _fLifetimeBestDistance)
            {
                _bBestDistance = true;
                print("distance");
                DistanceBarIn(LanguageControllerScript.Instance.GetBestDistanceText());
                AudioControllerScript.Instance.PLayNewRecord();
            }
        }

        // Recomputed every frame, so the flag follows the bar both when it fills and when an
        // ability drains it.
        if (CoinBarController.Instance.IsBarFull())
        {
            _bCanUseSpecialAbility = true;
        }
        else
        {
            _bCanUseSpecialAbility = false;
        }
        #endregion

        #region Show Distance
        // Checked once per frame, so at most one milestone fires per frame. Example: with the
        // threshold at 750, passing 750 m shows "750 m" and moves the threshold to 1000, and
        // passing that shows "1000 m" and moves it to 1500.
        if (distanceRun > distanceAfterShowDistanceBar)
        {
            DistanceBarIn((distanceAfterShowDistanceBar) + " m");
            if (distanceAfterShowDistanceBar < 999)
                distanceAfterShowDistanceBar += 250;
            else
                distanceAfterShowDistanceBar += 500;
        }
        #endregion

        // Sends Escape to the close method of the current screen. Code 7 (score) has no case, so
        // Escape does nothing on the score screen.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (_iIndexOfScreen)
            {
                case 0:
                    // Pauses only during an active run. On the main menu, or while runningScript
                    // is disabled, Escape opens the quit prompt instead.
                    if (!_bIsInMainMenu && runningScript.enabled == true)
                    {
                        PauseMenuIn();
                    }
                    else
                    {
                        QuitGameScreenIn();
                    }
                    break;
                case 1:
                    OptionsOff();
                    break;
                case 2:
                    AchievementsOff();
                    break;
                case 3:
                    StatsOff();
                    break;
                case 4:
                    InformationsOff();
                    break;
                case 5:
                    PauseMenuOut();
                    break;
                case 6:
                    AreYouSureOut();
                    break;
                case 8:
                    StoreOff();
                    break;
                case 9:
                    QuitGameScreenOut();
                    break;
            }
        }
        // The score refresh only runs while unpaused. _count reaches 5 on the sixth unpaused frame
        // and then every five frames after that, which is about ten refreshes a second at the 50
        // fps target.
        if (RunningScript.GAME_PAUSED == false)
        {
            if (_count > 4)
            {
                // Example: 123.7 m at multiplier 2 with 10 coins gives (int)247.4 + 10 * 4 * 2 =
                // 247 + 80 = 327.
                score = (int)(distanceRun * multiplier) + coinsCollected * 4 * multiplier;
                scoreInGame.text = score.ToString();

                // Widens the bar by 65 units per digit beyond three. A score of 12345 has five
                // digits, so the bar is 130 wider than the cached start, with height fixed at 120.
                // Narrowing back only happens in RunAgain and ReturnToMainMenu.
                if (score.ToString().Length > 3)
                {
                    _iScoreLengthDif = score.ToString().Length - 3;
                    scoreInGameBar.dimensions = new Vector2(_fStarterDimensionSizeOfScoreInGame + 65 * _iScoreLengthDif, 120);
                }

                _count = 0;
            }

            _count++;
        }
    }

    /// <summary>
    /// Slides the store strip between pages: upgrades at x 0, skins at x -13, weather at x -26.
    /// Each page button starts one move by resetting r and setting its flag.
    /// </summary>
    void FixedUpdate()
    {
        if (_bMoveToSkins)
        {
            // r grows by step every fixed update and is used as the lerp t from the current
            // position, so the strip moves fast first and then eases in. With step 0.012, r
            // reaches 0.9 after 75 updates, about 1.5 s at the default rate.
            r += step;
            storeScroll.transform.localPosition = Vector3.Lerp(storeScroll.transform.localPosition, new Vector3(-13, 0, -0.7f), r);
            // Once the move is done, the pages that are off to the side are deactivated. The
            // target page was activated by its button before the move started.
            if (r >= 0.9)
            {
                _bMoveToSkins = false;
                r = 0;
                upgradesMenu.SetActive(false);
                
                weatherMenu.SetActive(false);
            }
            else if (r >= 0.4f)
            {
                // The player preview camera turns on partway through the slide to skins, at r 0.4,
                // which is about 34 fixed updates in.
                playerCamera.gameObject.SetActive(true);
            }
        }

        if (_bMoveToUpgrades)
        {
            r += step;
            storeScroll.transform.localPosition = Vector3.Lerp(storeScroll.transform.localPosition, new Vector3(0, 0, -0.7f), r);

            if (r >= 0.9)
            {
                _bMoveToUpgrades = false;
                r = 0;
                skinsMenu.SetActive(false);
                
                weatherMenu.SetActive(false);
            }
        }

        if (_bMoveToWeather)
        {
            r += step;
            storeScroll.transform.localPosition = Vector3.Lerp(storeScroll.transform.localPosition, new Vector3(-26, 0, -0.7f), r);

            if (r >= 0.9)
            {
                _bMoveToWeather = false;
                r = 0;
                skinsMenu.SetActive(false);
                
                upgradesMenu.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unity calls this both when the app is paused and when it resumes, and the switch runs the
    /// same way for both. Codes 5, 7 and 9 have no case, so an open pause menu, score screen or
    /// quit prompt is left as it is.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        switch (_iIndexOfScreen)
        {
            case 0:
                // Only an active run is paused. On the main menu nothing happens.
                if (!_bIsInMainMenu && runningScript.enabled == true)
                {
                    PauseMenuIn();
                }
                break;
            case 1:
                OptionsOff();
                break;
            case 2:
                AchievementsOff();
                break;
            case 3:
                StatsOff();
                break;
            case 4:
                InformationsOff();
                break;
            case 6:
                AreYouSureOut();
                break;
            case 8:
                StoreOff();
                break;
        }
    }

    #region Options
    /// <summary>
    /// Turn off Options
    /// </summary>
    public void OptionsOff()
    {
        // Resets the screen code and plays the shared MenuOut transition. The panel is not
        // deactivated here; the next screen's On method deactivates its siblings.
        _iIndexOfScreen = 0;
        _uiAnimator.SetTrigger("MenuOut");
        AudioControllerScript.Instance.PlayClickButton();
    }
    /// <summary>
    /// Turn on Options
    /// </summary>
    public void OptionsOn()
    {
        // The four main-menu panels share one animator slot. Each On method activates only its own
        // panel and deactivates the others, so the MainMenuOutForMenuItems animation shows the
        // right one.
        _iIndexOfScreen = 1;
        optionsMenu.SetActive(true);

        achievementsMenu.SetActive(false);
        pauseMenu.SetActive(false);
        storeInside.SetActive(false);

        informationsMenu.SetActive(false);
        statsMenu.SetActive(false);
        scoreMenu.SetActive(false);

        _uiAnimator.SetTrigger("MainMenuOutForMenuItems");
        AudioControllerScript.Instance.PlayClickButton();
    }
    #endregion

    #region Achievemnt
    /// <summary>
    /// Turn off Achievements
    /// </summary>
    /// 
    public void AchievementsOff()
    {
        // Same pattern as OptionsOff: screen code 0 and the MenuOut trigger.
        _iIndexOfScreen = 0;
        _uiAnimator.SetTrigger("MenuOut");
        AudioControllerScript.Instance.PlayClickButton();
    }
    /// <summary>
    /// Turn on Achievements
    /// </summary>
    public void AchievementsOn()
    {
        // Code 2 makes Escape and app pause route to AchievementsOff.
        _iIndexOfScreen = 2;
        achievementsMenu.SetActive(true);
        optionsMenu.SetActive(false);
        pauseMenu.SetActive(false);
        storeInside.SetActive(false);

        informationsMenu.SetActive(false);
        statsMenu.SetActive(false);
        scoreMenu.SetActive(false);

        _uiAnimator.SetTrigger("MainMenuOutForMenuItems");
        AudioControllerScript.Instance.PlayClickButton();
    }
    #endregion

    #region Stats
    /// <summary>
    /// Turn on Stats
    /// </summary>
    public void StatsOn()
    {
        // Fills every stats text just before the panel animates in, so the values reflect the
        // lifetime fields at the moment of opening.
        _iIndexOfScreen = 3;
        statsMenu.SetActive(true);
        optionsMenu.SetActive(false);
        pauseMenu.SetActive(false);
        storeInside.SetActive(false);

        achievementsMenu.SetActive(false);
        informationsMenu.SetActive(false);
        scoreMenu.SetActive(false);

        // Truncates to two decimals without rounding. For example, 1234.567 becomes (int)123456.7
        // = 123456, then 123456 * 0.01 = 1234.56, which is cast back to float for display.
        float distance = (float)(((int)(_fLifetimeBestDistance * 100)) * 0.01);
        scoreSingleGameInStats.text = _fLifetimeBestScore.ToString();
        distanceSingleGameInStats.text = distance + "m";
        coinsSingleGameInStats.text = _iLifetimeMostCoins.ToString();
        // The game count and the ability, head start and resurrection counts come from
        // AchievementController rather than from this class.
        totalGamesInStats.text = AchievementController.Instance.iNumberOfGames.ToString();

        // Lifetime distance uses the same two-decimal truncation as the best single run above.
        distance = (float)(((int)(distanceRunLifetime * 100)) * 0.01);
        distanceLifetimeInStats.text = distance + "m";
        coinsLifetimeInStats.text = coinsCollectedLifetime.ToString();
        multiplierInStats.text = LanguageControllerScript.Instance.GetMultiplierInfo(multiplier);

        _uiAnimator.SetTrigger("MainMenuOutForMenuItems");

        abilitiesUsedInStats.text = AchievementController.Instance.abilitiesUsed.ToString();
        headstartsUsedInStats.text = AchievementController.Instance.usedHeadstarts.ToString();
        ressurectionsUsedInStats.text = AchievementController.Instance.usedRessurections.ToString();

        AudioControllerScript.Instance.PlayClickButton();
    }
    /// <summary>
    /// Turn off Stats
    /// </summary>
    public void StatsOff()
    {
        // Same pattern as OptionsOff.
        _iIndexOfScreen = 0;
        _uiAnimator.SetTrigger("MenuOut");
        AudioControllerScript.Instance.PlayClickButton();
    }
    #endregion

    #region Informations
    /// <summary>
    /// Turn on Informations
    /// </summary>
    public void InformationsOn()
    {
        // Code 4 routes Escape to InformationsOff.
        _iIndexOfScreen = 4;
        statsMenu.SetActive(false);
        optionsMenu.SetActive(false);
        pauseMenu.SetActive(false);
        storeInside.SetActive(false);

        achievementsMenu.SetActive(false);
        informationsMenu.SetActive(true);
        scoreMenu.SetActive(false);

        _uiAnimator.SetTrigger("MainMenuOutForMenuItems");

        AudioControllerScript.Instance.PlayClickButton();
    }
    /// <summary>
    /// Turn off Informations
    /// </summary>
    public void InformationsOff()
    {
        // Same pattern as OptionsOff.
        _iIndexOfScreen = 0;
        _uiAnimator.SetTrigger("MenuOut");
        AudioControllerScript.Instance.PlayClickButton();
    }
    #endregion

    #region PauseMenu
    /// <summary>
    /// Turn on pause, runs turn off collider for running charachter to stop him
    /// </summary>
    public void PauseMenuIn()
    {
        // A dead player cannot pause. The score screen handles that state instead.
        if (runningScript.IsPlayerDead()) { return; }
        // When KINGKONG_JUMP_FOR_KILL is false, the chaser animator gets Reset; CountDown later
        // sends it Run again under the same condition.
        if (!RunningScript.KINGKONG_JUMP_FOR_KILL)
        {
            RunningScript.KINGKONG_ANIM.SetTrigger("Reset");
        }

        // Clearing this cancels any CountDown still waiting from an earlier resume, because its
        // loop and final check both require the flag.
        _bCanPause = false;
        _iIndexOfScreen = 5;

        storeInside.SetActive(false);
        // Setting the shared pause flag stops Update's score refresh. runningScript is sent to
        // idle so the character stands still behind the menu.
        RunningScript.GAME_PAUSED = true;
        runningScript.SetTriggerIdle();
        pauseMenu.SetActive(true);
        optionsMenu.SetActive(false);
        scoreMenu.SetActive(false);
        storeMenu.SetActive(false);
        achievementsMenu.SetActive(false);
        statsMenu.SetActive(false);
        informationsMenu.SetActive(false);
        // MenuOut is reset right after MenuIn is set so that a leftover MenuOut from a quick
        // earlier close cannot close the pause menu at once.
        _uiAnimator.SetTrigger("MenuIn");
        _uiAnimator.ResetTrigger("MenuOut");

        coinsInPause.text = coinsCollected.ToString();
        // Two-decimal truncation as in StatsOn, for example 87.239 m shows as 87.23 m.
        distanceInPause.text = (float)(((int)(distanceRun * 100)) * 0.01) + " m";
        // Recomputed here because the in-game value is only refreshed every few frames. This way
        // the pause screen shows the exact current score.
        score = (int)(distanceRun * multiplier) + (coinsCollected * 4 * multiplier);
        scoreInPause.text = score.ToString();
        multiplierInPause.text = multiplier + "x";

        AudioControllerScript.Instance.PlayClickButton();
    }
    /// <summary>
    /// Turn off pause meun, runs coroutine CountDown()
    /// </summary>
    public void PauseMenuOut()
    {
        // In the tutorial, while KINGKONG_IN_AIR is set, the game resumes at once without the
        // three-second countdown.
        if (RunningScript.KINGKONG_IN_AIR && tutorialOn)
        {
            PauseMenuOutWithoutCountDown();
            return;
        }
        // Re-enabling pause lets CountDown run its loop. Jumping and sliding are allowed again
        // even though GAME_PAUSED stays true until the countdown finishes.
        _bCanPause = true;
        runningScript.SetCanJumpAndSlideTrue();
        _iIndexOfScreen = 0;
        // Every resume restarts from 3, even if a previous countdown had already dropped it.
        _iCountDownToStart = 3;
        _uiAnimator.SetTrigger("MenuOut");
        _uiAnimator.ResetTrigger("MenuIn");
        countDownAfterResuming.gameObject.SetActive(true);
        // Stops the earlier countdown, if any, so two coroutines never decrement the same counter.
        // Without this, a second resume could finish the countdown in half the time.
        if (_coroutineTimer != null)
        {
            print(_coroutineTimer);
            StopCoroutine(_coroutineTimer);
        }
        // A new enumerator is created each time, because a finished or stopped IEnumerator cannot
        // be restarted.
        _coroutineTimer = CountDown();
        StartCoroutine(_coroutineTimer);
        AudioControllerScript.Instance.PlayClickButton();
    }

    /// <summary>
    /// Does the same as PauseMenuOut but clears GAME_PAUSED and returns the player to running at
    /// once, with the countdown text hidden.
    /// </summary>
    public void PauseMenuOutWithoutCountDown()
    {
        _bCanPause = true;
        runningScript.SetCanJumpAndSlideTrue();
        _iIndexOfScreen = 0;
        _iCountDownToStart = 3;
        _uiAnimator.SetTrigger("MenuOut");
        _uiAnimator.ResetTrigger("MenuIn");
        RunningScript.GAME_PAUSED = false;
        countDownAfterResuming.gameObject.SetActive(false);
        runningScript.PutPlayerBackToRunning();
        AudioControllerScript.Instance.PlayClickButton();
    }
    #endregion

    #region Daily bonus
    /// <summary>
    /// Daily bonus in
    /// </summary>
    public void DailyIn()
    {
        // Fills the localized texts before triggering DailyIn, so the panel never appears with
        // stale text.
        dailyRewardText.text = LanguageControllerScript.Instance.GetDailyBonus();
        claimText.text = LanguageControllerScript.Instance.GetClaim();
        _uiAnimator.SetTrigger("DailyIn");
    }
    /// <summary>
    /// Daily bonus out
    /// </summary>
    public void DailyOut()
    {
        // Claiming adds 5000 coins straight to totalCoins. The new balance is stored at the next
        // SaveProgress, not here.
        dailyParticles.Play();
        _uiAnimator.SetTrigger("DailyOut");
        totalCoins += 5000;
        notificationSender.SendNotification(81800);
    }
    #endregion

    #region CountDown
    /// <summary>
    /// Count down after resuming game, if not canceled, after 3 seconds player turn on collider and run
    /// </summary>
    /// <returns></returns>
    private IEnumerator CountDown()
    {
        // Shows 3, 2 and 1, waiting one second after each. After the third wait the counter is 0
        // and the loop ends. If PauseMenuIn clears _bCanPause during a wait, the loop stops at its
        // next check.
        while (_iCountDownToStart > 0 && _bCanPause)
        {
            countDownAfterResuming.text = _iCountDownToStart + string.Empty;
            yield return new WaitForSeconds(1f);
            _iCountDownToStart--;
        }
        // Resumes only when the count reached zero and no new pause happened. A cancelled
        // countdown ends without touching GAME_PAUSED.
        if (_iCountDownToStart == 0 && _bCanPause)
        {
            RunningScript.GAME_PAUSED = false;
            countDownAfterResuming.gameObject.SetActive(false);
            runningScript.PutPlayerBackToRunning();

            if (!RunningScript.KINGKONG_JUMP_FOR_KILL)
            {
                RunningScript.KINGKONG_ANIM.SetTrigger("Run");
            }
        }
    }
    #endregion

    #region Delay after death
    /// <summary>
    /// Waits 0.7 s after death before sliding the score menu in. ScoreMenuIn fills the texts during
    /// that gap.
    /// </summary>
    private IEnumerator DelayAfterDeathCoroutine()
    {
        yield return new WaitForSeconds(0.7f);
        _uiAnimator.SetTrigger("MenuIn");
    }
    #endregion

    /// <summary>
    /// Shared by the distance milestones and the record banners. Update checks whether this text is
    /// active to avoid stacking a record banner on a showing one.
    /// </summary>
    public void DistanceBarIn(string text)
    {
        _uiAnimator.SetTrigger("DistanceIn");
        distanceInDistanceBar.text = text;
    }

    #region AreYouSureMenu
    /// <summary>
    /// In are you sure menu play button togheter with pause and score menu turn to false
    /// </summary>
    public void AreYouSureInMenu()
    {
        // Opener used from the pause menu. Code 6 lets Escape and app pause close the prompt, and
        // _bToMainMenu makes confirmation leave to the main menu.
        _iIndexOfScreen = 6;
        _uiAnimator.SetTrigger("AreYouSureIn");
        _bToMainMenu = true;
        AudioControllerScript.Instance.PlayClickButton();
    }

    /// <summary>
    /// Opener for starting a new run. It leaves _iIndexOfScreen unchanged, so Escape keeps acting
    /// on the screen underneath.
    /// </summary>
    public void AreYouSureInNewGame()
    {
        _uiAnimator.SetTrigger("AreYouSureIn");
        _bToMainMenu = false;
        AudioControllerScript.Instance.PlayClickButton();
    }

    /// <summary>
    /// Are you sure out
    /// </summary>
    public void AreYouSureOut()
    {
        // Closes the confirm prompt without acting on it.
        _iIndexOfScreen = 0;
        _uiAnimator.SetTrigger("AreYouSureOut");
        AudioControllerScript.Instance.PlayClickButton();
    }

    /// <summary>
    /// Yes, I am sure on AreYouSureOut menu
    /// </summary>
    public void YesIAmSure()
    {
        // Folds the abandoned run's score and distance into the records before leaving, since this
        // path skips ScoreMenuIn. Coins are banked by the chosen follow-up method.
        AudioControllerScript.Instance.PlayClickButton();
        _iIndexOfScreen = 0;
        if (score > _fLifetimeBestScore)
        {
            _fLifetimeBestScore = score;
        }
        if (distanceRun > _fLifetimeBestDistance)
        {
            _fLifetimeBestDistance = distanceRun;
        }
        // The follow-up method is chosen by which opener was used. Both branches hide the
        // countdown text in case a resume countdown was showing.
        if (_bToMainMenu)
        {
            ReturnToMainMenu();
            countDownAfterResuming.gameObject.SetActive(false);
        }
        else
        {
            RunAgain();
            countDownAfterResuming.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Player dies
    /// <summary>
    /// Turn on score after player crash into an object, turn of jumping and sliding for character
    /// </summary>
    public void ScoreMenuIn()
    {
        // Called when the player dies. It applies the equipped accessory's bonus, shows the
        // results, banks the coins and records, then saves. Code 7 has no Escape case.
        _iIndexOfScreen = 7;

        float scoreBonus = 0;
        // Accessory bonuses: 1 adds 10% to score; 2 adds 10% to coins; 4 adds 5% to both; 5 adds
        // 10% to both; 6 adds 15% to both. Accessories 0 and 3 give nothing. Percentages are
        // truncated by the int casts.
        switch (_iCurrentAndyAsset)
        {
            case 1:
                scoreBonus = 0.1f;
                break;
            case 2:
                // Example: 95 coins with accessory 2 adds (int)9.5 = 9, for 104 coins.
                coinsCollected += (int)(coinsCollected * (0.1f));
                break;
            case 4:
                coinsCollected += (int)(coinsCollected * (0.05f));
                scoreBonus = 0.05f;
                break;
            case 5:
                coinsCollected += (int)(coinsCollected * 0.1f);
                scoreBonus = 0.1f;
                break;
            case 6:
                // Example: 95 coins with accessory 6 adds (int)14.25 = 14, for 109 coins.
                coinsCollected += (int)(coinsCollected * 0.15f);
                scoreBonus = 0.15f;
                break;
        }

        // Jumping and sliding are re-enabled here, and GAME_PAUSED freezes the score refresh while
        // the menu is up.
        runningScript.SetCanJumpAndSlideTrue();
        RunningScript.GAME_PAUSED = true;
        _bScoreMenuIn = true;
        scoreMenu.SetActive(true);
        optionsMenu.SetActive(false);
        pauseMenu.SetActive(false);
        storeInside.SetActive(false);

        informationsMenu.SetActive(false);
        achievementsMenu.SetActive(false);
        statsMenu.SetActive(false);

        StartCoroutine(DelayAfterDeathCoroutine());
        // Shows the coin count after the accessory bonus, which is also what gets banked below.
        coinsInScore.text = coinsCollected.ToString();
        // Distance to show, max 2 decimal
        distanceInScore.text = (float)(((int)(distanceRun * 100)) * 0.01) + " m";
        // Score is recomputed from the bonus-adjusted coin count, then the accessory's score bonus is added.
        score = (int)(distanceRun * multiplier) + (coinsCollected * 4 * multiplier);
        // Example: 500 m at multiplier 1 with 109 coins gives 500 + 436 = 936, and a 0.15 bonus
        // adds (int)140.4 = 140 for 1076.
        score += (int)(score * scoreBonus);
        scoreInScore.text = score.ToString();
        multiplierInScore.text = multiplier + "x";
        // Banks the run's coins, then zeroes them. Because coinsCollected is cleared here, a
        // most-coins record has to be taken by UpdateMaxLifetimeValues before this method runs.
        totalCoins += coinsCollected;
        coinsCollectedLifetime += coinsCollected;
        coinsCollected = 0;

        // Records are updated before their texts are written, so a record-breaking run shows its
        // own values as the best.
        if (distanceRun > _fLifetimeBestDistance)
        {
            _fLifetimeBestDistance = distanceRun;
        }
        if (score > _fLifetimeBestScore)
        {
            _fLifetimeBestScore = score;
        }

        distanceRunLifetime += distanceRun;
        // Best distance is shown as a whole number of metres here, while the run distance above
        // keeps two decimals.
        bestDistanceInScore.text = ((int)(_fLifetimeBestDistance)) + " m";
        bestScoreInScore.text = _fLifetimeBestScore.ToString();
        // Resetting these allows the next run to show record banners again.
        _bBestScore = false;
        _bBestDistance = false;

        // Saves both this class's progress and the achievement data at every death, so a crash
        // after dying loses nothing from the run.
        SaveProgress();
        AchievementController.Instance.SaveData();
    }

    /// <summary>
    /// Turn of score menu by back button
    /// </summary>
    public void ScoreMenuOut()
    {
        // Leaves the score screen and clears GAME_PAUSED. RunAgain relies on this to restart the
        // run.
        _iIndexOfScreen = 0;
        _bScoreMenuIn = false;
        _uiAnimator.SetTrigger("MenuOut");
        RunningScript.GAME_PAUSED = false;
        AudioControllerScript.Instance.PlayClickButton();

    }
    #endregion

    #region Store
    /// <summary>
    /// Turn off store, remove andy from upgrade / skins screen
    /// </summary>
    public void StoreOff()
    {
        // Stops any store page lerp in progress so FixedUpdate does not keep moving a hidden
        // strip.
        AudioControllerScript.Instance.PlayClickButton();
        _bMoveToSkins = false;
        _bMoveToUpgrades = false;
        _bMoveToWeather = false;
        // After a death the store returns to the score screen (code 7). Otherwise it returns to
        // the main menu (code 0). In both cases the preview camera is turned off.
        if (_bScoreMenuIn)
        {
            _iIndexOfScreen = 7;
            _uiAnimator.SetTrigger("StoreToScore");
            playerCamera.gameObject.SetActive(false);
        }
        else
        {
            _iIndexOfScreen = 0;

            playerCamera.gameObject.SetActive(false);
            _uiAnimator.SetTrigger("MenuOut");
        }

        // Drops any unowned preview and reapplies the equipped skin and accessory, so closing the
        // store never leaves an unbought look on the character.
        _iAndyAssetInTexture = _iCurrentAndyAsset;
        _iAndySkinInPreview = _iCurrentAndyTexture;
        ChangeAndyAsset(_iCurrentAndyAsset);
        ChangeAndyTexture(_iCurrentAndyTexture);
    }

    public void TurnOffStoreInside()
    {
        storeInside.SetActive(false);
        AudioControllerScript.Instance.PlayClickButton();
    }

    /// <summary>
    /// Turn on store, activate andy model and " panle " where it is displayed, turn off running + move run game object back to starter pos
    /// </summary>
    public void StoreOn()
    {
        // Code 8 routes Escape to StoreOff. The balance, upgrade bars and weather buttons are
        // refreshed before the panel appears.
        _iIndexOfScreen = 8;
        totalCoinsInStore.text = totalCoins.ToString();
        SetUpgrades();
        AudioControllerScript.Instance.PlayClickButton();
        ChangeWeather();

        // Opened from the score screen, the store uses the ScoreToStore transition. Both branches
        // open on the upgrades page with the strip snapped to x 0 and the player set to idle.
        if (_bScoreMenuIn)
        {
            storeInside.SetActive(true);
            _uiAnimator.SetTrigger("ScoreToStore");
            runningScript.PutPlayerToIdle();

            pauseMenu.SetActive(false);
            upgradesMenu.SetActive(true);
            skinsMenu.SetActive(false);
            weatherMenu.SetActive(false);
            informationsMenu.SetActive(false);
            statsMenu.SetActive(false);
            storeScroll.transform.localPosition = new Vector3(0, 0, -0.7f);
        }
        else
        {
            scoreMenu.SetActive(false);
            storeInside.SetActive(true);
            _bMoveToUpgrades = false;
            upgradesMenu.SetActive(true);
            skinsMenu.SetActive(false);
            weatherMenu.SetActive(false);
            achievementsMenu.SetActive(false);
            _bMoveToSkins = false;
            optionsMenu.SetActive(false);
            pauseMenu.SetActive(false);
            informationsMenu.SetActive(false);
            statsMenu.SetActive(false);
            // The strip is placed directly rather than lerped, so the store always opens on the
            // upgrades page whichever page was open last.
            storeScroll.transform.localPosition = new Vector3(0, 0, -0.7f);
            runningScript.PutPlayerToIdle();
            _uiAnimator.SetTrigger("MainMenuOutForStore");

        }
        // Reapplies the equipped skin and accessory so the preview and the scroll highlights start
        // on what the player owns.
        ChangeAndyTexture(_iCurrentAndyTexture);
        ChangeAndyAsset(_iCurrentAndyAsset);

    }
    /// <summary>
    /// UPGRADES MENU "BUTTON"
    /// </summary>
    public void UpgradesMenu()
    {
        // Reset r for lerp function
        r = 0;
        // Starts the slide back to the upgrades page and hides the preview camera at once.
        // FixedUpdate deactivates the skins and weather pages when the slide ends.
        _bMoveToUpgrades = true;
        _bMoveToSkins = false;
        _bMoveToWeather = false;
        upgradesMenu.SetActive(true);
        AudioControllerScript.Instance.PlayClickButton();
        playerCamera.gameObject.SetActive(false);
    }
    /// <summary>
    /// SKINS MENU "BUTTON"
    /// </summary>
    public void SkinsMenu()
    {
        // Reset r for lerp function
        r = 0;
        // Activates the skins page before sliding. The camera is left for FixedUpdate to enable
        // partway through the slide.
        _bMoveToUpgrades = false;
        _bMoveToSkins = true;
        _bMoveToWeather = false;
        skinsMenu.SetActive(true);
        AudioControllerScript.Instance.PlayClickButton();
    }

    public void WeatherMenu()
    {
        // Reset r for lerp function
        r = 0;
        // Starts the slide to the weather page and hides the preview camera, which is only used on
        // the skins page.
        _bMoveToUpgrades = false;
        _bMoveToSkins = false;
        _bMoveToWeather = true;
        weatherMenu.SetActive(true);
        playerCamera.gameObject.SetActive(false);
        AudioControllerScript.Instance.PlayClickButton();
    }
    #endregion

    public void MainMenuIn()
    {
        // Also clears the score-menu flag, so the store goes back to its main-menu transitions
        // afterwards.
        _iIndexOfScreen = 0;
        _bScoreMenuIn = false;
        _uiAnimator.SetTrigger("MainMenuIn");
    }

    public void NextTutorialStage()
    {
        // Advances the tutorial one step per call. Even stages show an instruction text (texts 0
        // to 3) and odd stages show a swipe hint rotated 0, 90 or -90 degrees. Stage 6 adds the
        // tilt hint and stage 7 writes the last text and ends the tutorial.
        print("stage je " + tutorialStage);
        switch (tutorialStage)
        {
            case 0:
                tutorialText.text = LanguageControllerScript.Instance.GetNextTutorialStage(0);
                tutorialAnimator.SetTrigger("AnimIn");
                break;
            case 1:
                tutorialSwipeDirection.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                tutorialAnimator.SetTrigger("SwipeIn");
                break;
            case 2:

                tutorialText.text = LanguageControllerScript.Instance.GetNextTutorialStage(1);
                tutorialAnimator.SetTrigger("AnimIn");
                break;
            case 3:
                tutorialSwipeDirection.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                tutorialAnimator.SetTrigger("SwipeUp");
                break;
            case 4:

                tutorialText.text = LanguageControllerScript.Instance.GetNextTutorialStage(2);
                tutorialAnimator.SetTrigger("AnimIn");
                break;
            case 5:
                tutorialSwipeDirection.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
                tutorialAnimator.SetTrigger("SwipeDown");
                break;
            case 6:
                tutorialText.text = LanguageControllerScript.Instance.GetNextTutorialStage(3);
                tutorialAnimator.SetTrigger("AnimIn");
                tutorialAnimator.SetTrigger("TiltIn");
                break;
            case 7:
                tutorialText2.text = LanguageControllerScript.Instance.GetNextTutorialStage(4);
                // Turning tutorialOn off here makes SaveProgress store Tutorial = 0, so the
                // tutorial does not return on the next launch.
                tutorialOn = false;
                break;
            default:
                break;
        }
        // Increments after every call, even past 7. Extra calls then hit the empty default case.
        tutorialStage++;
        print(tutorialOn + "    " + (tutorialStage));
    }

    public void TutorialFailMessage()
    {
        // Clears every pending tutorial trigger so a queued swipe or tilt animation cannot play
        // over the failure text. It then restarts at stage 0.
        tutorialText.text = LanguageControllerScript.Instance.GetTutorialFailMessage();
        tutorialAnimator.ResetTrigger("TiltIn");
        tutorialAnimator.ResetTrigger("LastIn");
        tutorialAnimator.ResetTrigger("SwipeDown");
        tutorialAnimator.ResetTrigger("SwipeUp");
        tutorialAnimator.ResetTrigger("SwipeIn");
        tutorialAnimator.SetTrigger("AnimIn");
        tutorialStage = 0;

    }

    #region Main menu - exit
    /// <summary>
    /// Play another time, remove in score menu, and zero itens on screen
    /// </summary>
    public void RunAgain()
    {
        // Restores the bar widths and clears all per-run counters before moving the player back to
        // the start, so a new run starts from zero.
        coinsInGameBar.dimensions = new Vector2(_fStarterDimensionSizeOfCoinsInGame, 210);
        scoreInGameBar.dimensions = new Vector2(_fStarterDimensionSizeOfScoreInGame, 120);

        _bBestDistance = false;
        _bBestScore = false;
        RunningScript.SPEED_MULTIPLIER = 1;
        // Banks coins that were not banked yet. After ScoreMenuIn this adds zero, but after
        // YesIAmSure from the pause menu it adds the abandoned run's coins.
        totalCoins += coinsCollected;
        coinsCollected = 0;
        distanceRun = 0;
        distanceAfterShowDistanceBar = 250;
        score = 0;
        scoreInGame.text = score.ToString();
        coinsInGame.text = coinsCollected.ToString();
        // Clears run-scoped state kept in other scripts: the obstacle flag, the coin bar and the
        // per-game achievement counters.
        CameraMovementScript.IS_UNDER_OBSTACLE = false;
        CoinBarController.Instance.ResetBar();
        AchievementController.Instance.collectedMagnetsInGame = 0;
        AchievementController.Instance.collectedIdolsInGame = 0;
        AchievementController.Instance.collectedInvulnerabilitisInGame = 0;
        AchievementController.Instance.numberOfcloseUpsWithChaser = 0;
        AchievementController.Instance.numberOfMissedPowerUp = 0;
        runningScript.MovePlayerToStarterPos();

        _uiAnimator.ResetTrigger("MenuIn");
        _uiAnimator.SetTrigger("MenuOut");

        // ScoreMenuOut clears GAME_PAUSED and sets the screen code to 0, which lets the new run's
        // score refresh start.
        ScoreMenuOut();
        AchievementController.Instance.AddPlayedGame();
        AudioControllerScript.Instance.PlayClickButton();
        // An unfinished tutorial starts again from its first stage on every new run.
        if (tutorialOn)
        {
            tutorialStage = 0;
        }
        if (tutorialOn && tutorialStage > 6)
        {
            tutorialObject.SetActive(false);
            tutorialOn = false;
            tutorialStage = 0;
        }

        // Saves before the spawner restarts and stops any looping power-up sounds from the
        // previous run.
        AchievementController.Instance.SaveData();
        Instance.SaveProgress();

        SpawnerScript.Spawner.StartAgain();
        AudioControllerScript.Instance.StopInvulnerabilityActive();
        AudioControllerScript.Instance.StopMagnetActive();
    }
    #endregion

    public void PlayGame()
    {
        // Leaving the main menu changes what Escape does at code 0. GAME_PAUSED is cleared so the
        // score refresh runs once the player is moving.
        _bIsInMainMenu = false;
        _iIndexOfScreen = 0;
        AudioControllerScript.Instance.PlayGameMusic();
        achievementsMenu.SetActive(false);
        optionsMenu.SetActive(false);
        _uiAnimator.SetTrigger("MainMenuOutToGame");
        RunningScript.GAME_PAUSED = false;
        // The MenuOutInMainMenu bool is cleared so later MenuOut triggers do not take the
        // main-menu path. ReturnToMainMenu sets it again.
        _uiAnimator.SetBool("MenuOutInMainMenu", false);
        _uiAnimator.ResetTrigger("MenuIn");
        AudioControllerScript.Instance.PlayClickButton();
    }

    /// <summary>
    /// Trigger turn on player run and pause menu in
    /// </summary>
    public void TriggerPlayerRunning()
    {
        //  Sent player to run!
        cameraMovementScript.PlayGame();
    }

    /// <summary>
    /// Turn on exit
    /// </summary>
    public void QuitGameScreenIn()
    {
        // Code 9 lets Escape close the quit prompt again. The opposite trigger is reset so a
        // queued QuitOut cannot close it at once.
        _iIndexOfScreen = 9;
        _uiAnimator.SetTrigger("QuitIn");
        _uiAnimator.ResetTrigger("QuitOut");
    }

    /// <summary>
    /// Turn off exit
    /// </summary>
    public void QuitGameScreenOut()
    {
        // Mirrors QuitGameScreenIn.
        _iIndexOfScreen = 0;
        _uiAnimator.SetTrigger("QuitOut");
        _uiAnimator.ResetTrigger("QuitIn");
    }

    #region Main menu - exit
    /// <summary>
    /// Quit game
    /// </summary>
    public void QuitGame()
    {
        // Application.Quit is ignored in the Unity editor. OnApplicationQuit saves progress when
        // the player actually exits.
        Application.Quit();
    }
    #endregion

    #region Main menu - menu
    /// <summary>
    /// Return to main menu + save in scores
    /// </summary>
    public void ReturnToMainMenu()
    {
        // Shares the per-run reset with RunAgain but ends in the menu. It banks any unbanked
        // coins, sends the camera animator to the menu and disables runningScript.
        coinsInGameBar.dimensions = new Vector2(_fStarterDimensionSizeOfCoinsInGame, 210);
        scoreInGameBar.dimensions = new Vector2(_fStarterDimensionSizeOfScoreInGame, 120);
        _bBestScore = false;
        _bBestDistance = false;
        _bIsInMainMenu = true;
        _iIndexOfScreen = 0;
        totalCoins += coinsCollected;
        coinsCollected = 0;
        distanceRun = 0;
        distanceAfterShowDistanceBar = 250;
        score = 0;
        scoreInGame.text = score.ToString();
        coinsInGame.text = coinsCollected.ToString();
        // Re-enables the camera animator before triggering ToMenu, since a trigger on a disabled
        // animator would not play.
        cameraMovementScript.animator.enabled = true;
        cameraMovementScript.animator.SetTrigger("ToMenu");
        runningScript.MovePlayerToStarterPos();
        _uiAnimator.SetBool("MenuOutInMainMenu", true);
        _uiAnimator.SetTrigger("MenuOut");
        _uiAnimator.SetTrigger("MainMenuIn");
        // Disabling runningScript makes Escape at code 0 open the quit prompt instead of pausing.
        runningScript.enabled = false;
        AudioControllerScript.Instance.PlayMenuMusic();
        AudioControllerScript.Instance.PlayClickButton();
        CoinBarController.Instance.ResetBar();
        AchievementController.Instance.SaveData();
        AudioControllerScript.Instance.StopInvulnerabilityActive();
        AudioControllerScript.Instance.StopMagnetActive();
        Instance.SaveProgress();
    }
    #endregion

    #region Max stats in lifetime
    /// <summary>
    /// Folds the current run into the three single-run records. It must run while coinsCollected
    /// still holds the run's coins, that is, before ScoreMenuIn or a restart clears it.
    /// </summary>
    public void UpdateMaxLifetimeValues()
    {
        if (score > _fLifetimeBestScore)
        {
            _fLifetimeBestScore = score;
        }
        if (distanceRun > _fLifetimeBestDistance)
        {
            _fLifetimeBestDistance = distanceRun;
        }
        if (coinsCollected > _iLifetimeMostCoins)
        {
            _iLifetimeMostCoins = coinsCollected;
        }
    }
    #endregion

    /// <summary>
    /// Load saved upgrades, purchases, scores and settings
    /// </summary>
    public void LoadSavedProgress()
    {
        // Set first so that OnApplicationFocus saves from now on. Every key below falls back to 0
        // when absent, which is a fresh start.
        _bProgressLoaded = true;


        _iCurrentAndyTexture = PlayerPrefs.GetInt("AndyTexture", 0);
        _iCurrentAndyAsset = PlayerPrefs.GetInt("AndyAsset", 0);
        _iLevelUpgradeOfIdol = PlayerPrefs.GetInt("IdolUpgrade", 0);
        _iLevelUpgradeOfMagnet = PlayerPrefs.GetInt("MagnetUpgrade", 0);
        _iLevelUpgradeOfInvulnerability = PlayerPrefs.GetInt("InvulnerabilityUpgrade", 0);
        _iLevelUpgradeOfCoins = PlayerPrefs.GetInt("CoinsUpgrade", 0);
        distanceRunLifetime = PlayerPrefs.GetFloat("DistanceLifetime", 0);
        coinsCollectedLifetime = PlayerPrefs.GetInt("CoinsLifetime", 0);
        _iLifetimeMostCoins = PlayerPrefs.GetInt("MostCoins", 0);
        _fLifetimeBestDistance = PlayerPrefs.GetFloat("BestDistance", 0);
        _fLifetimeBestScore = PlayerPrefs.GetFloat("BestScore", 0);
        totalCoins = PlayerPrefs.GetInt("TotalCoins", 0);
        // Invulnerability powerup
        distanceToRunWithInvulnerability = 250 + (_iLevelUpgradeOfInvulnerability > 0 ? _iLevelUpgradeOfInvulnerability - 1 : 0) * 125;
        // Magnet powerup
        distanceToRunWithMagnet = 250;
        // Magnet level mapping, matching UpgradeMagnet: levels 0 to 1 give 250; 2 gives 500; 3
        // gives 500 with coin factor 2; 4 gives 750 with factor 2; 5 gives 750 with factor 3.
        if (_iLevelUpgradeOfMagnet == 1)
        {
            distanceToRunWithMagnet = 250;
        }
        else if (_iLevelUpgradeOfMagnet == 2)
        {
            distanceToRunWithMagnet = 500;
        }
        else if (_iLevelUpgradeOfMagnet == 3)
        {
            distanceToRunWithMagnet = 500;
            currentBonusToCoinValue = 2;
        }
        else if (_iLevelUpgradeOfMagnet == 4)
        {
            distanceToRunWithMagnet = 750;
            currentBonusToCoinValue = 2;
        }
        else if (_iLevelUpgradeOfMagnet == 5)
        {
            distanceToRunWithMagnet = 750;
            currentBonusToCoinValue = 3;
        }
        // Coins upgrades
        if (_iLevelUpgradeOfCoins == 1)
        {
            // Coin upgrade mapping, matching UpgradeCoins: level 1 starts double coins at 1500;
            // level 2 moves that to 1000; levels 3, 4 and 5 also add triple coins at 3000, 2500
            // and 2000. Each level restates the lower levels' settings because the spawner starts
            // without them.
            SpawnerScript.Spawner.startAddingDouble = true;
            SpawnerScript.Spawner.distanceForAddingDouble = 1500;
        }
        else if (_iLevelUpgradeOfCoins == 2)
        {
            SpawnerScript.Spawner.distanceForAddingDouble = 1000;
            SpawnerScript.Spawner.startAddingDouble = true;
        }
        else if (_iLevelUpgradeOfCoins == 3)
        {
            SpawnerScript.Spawner.distanceForAddingTripple = 3000;
            SpawnerScript.Spawner.startAddingTripple = true;
            SpawnerScript.Spawner.distanceForAddingDouble = 1000;
            SpawnerScript.Spawner.startAddingDouble = true;
        }
        else if (_iLevelUpgradeOfCoins == 4)
        {
            SpawnerScript.Spawner.distanceForAddingTripple = 2500;
            SpawnerScript.Spawner.startAddingTripple = true;
            SpawnerScript.Spawner.distanceForAddingDouble = 1000;
            SpawnerScript.Spawner.startAddingDouble = true;
        }
        else if (_iLevelUpgradeOfCoins == 5)
        {
            SpawnerScript.Spawner.distanceForAddingTripple = 2000;
            SpawnerScript.Spawner.startAddingTripple = true;
            SpawnerScript.Spawner.distanceForAddingDouble = 1000;
            SpawnerScript.Spawner.startAddingDouble = true;
        }

        // Example: idol level 3 gives 50 + 150 = 200 coins per idol.
        _iValueOfIdol = 50 + 50 * _iLevelUpgradeOfIdol;

        // 1 means a resurrection is owned. The owned branch sets IMMORTALITY_ACTIVE, shows the
        // in-game icon, greys the store button and disables its collider so it cannot be bought
        // twice. The other branch reverses all of that.
        int isToggledOn = PlayerPrefs.GetInt("RessurectionAvailable", 0);
        if (isToggledOn == 0)
        {
            ressurectionIconInGame.gameObject.SetActive(false);
            RunningScript.IMMORTALITY_ACTIVE = false;
            ressurecionBoughtIcon.gameObject.SetActive(false);
            resurrectionCost.gameObject.SetActive(true);
            ressurectionButton.GetComponentInChildren<tk2dSlicedSprite>().color = new Color(1, 1, 1, 1);
            ressurectionButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            ressurectionIconInGame.gameObject.SetActive(true);
            RunningScript.IMMORTALITY_ACTIVE = true;
            ressurecionBoughtIcon.gameObject.SetActive(true);
            resurrectionCost.gameObject.SetActive(false);
            ressurectionButton.GetComponentInChildren<tk2dSlicedSprite>().color = new Color(0.8f, 0.8f, 0.8f, 1f);
            ressurectionButton.GetComponent<BoxCollider>().enabled = false;
        }

        // Same owned and not-owned handling for the head start, through HEADSTART_AVAILABLE.
        isToggledOn = PlayerPrefs.GetInt("HeadStartAvailable", 0);
        if (isToggledOn == 0)
        {
            RunningScript.HEADSTART_AVAILABLE = false;
            headstartBoughtIcon.gameObject.SetActive(false);
            headStartCost.gameObject.SetActive(true);
            headstartButton.GetComponentInChildren<tk2dSlicedSprite>().color = new Color(1, 1, 1, 1);
            headstartButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            RunningScript.HEADSTART_AVAILABLE = true;
            headstartBoughtIcon.gameObject.SetActive(true);
            headStartCost.gameObject.SetActive(false);
            headstartButton.GetComponentInChildren<tk2dSlicedSprite>().color = new Color(0.8f, 0.8f, 0.8f, 1f);
            headstartButton.GetComponent<BoxCollider>().enabled = false;
        }

        // Prices are stored as space-separated integers, with the starting prices as defaults. A
        // bought item is saved as 0, which is how ownership persists.
        string[] skinsCost = (PlayerPrefs.GetString("SkinsCost", "0 7500 15000 25000 50000")).Split(' ');
        string[] assetsCost = (PlayerPrefs.GetString("AssetsCost", "0 5000 10000 15000 20000 35000 50000")).Split(' ');

        _iAndySkinInPreview = _iCurrentAndyTexture;
        _iAndyAssetInTexture = _iCurrentAndyAsset;
        // Each entry overwrites the matching array slot. A stored string with more entries than
        // the array, or a non-numeric entry, makes this loop throw.
        for (int i = 0; i < skinsCost.Length; i++)
        {
            skinsCostValues[i] = int.Parse(skinsCost[i]);
        }
        for (int i = 0; i < assetsCost.Length; i++)
        {
            assetsCostValues[i] = int.Parse(assetsCost[i]);
        }

        // The idol is always spawnable. The magnet and invulnerability are added to the spawn pool
        // only once their first upgrade level is owned, matching what the first purchase does in
        // UpgradeMagnet and UpgradeInvulnerability.
        SpawnerScript.Spawner.AddIdolToPool();
        if (_iLevelUpgradeOfMagnet > 0)
        {
            SpawnerScript.Spawner.AddMagnetToSpawnPool();
        }
        if (_iLevelUpgradeOfInvulnerability > 0)
        {
            SpawnerScript.Spawner.AddInvulnerabilityToSpawnPool();
        }

        // Defaults to 1, so a first launch starts in the tutorial.
        int isTutorialOn = PlayerPrefs.GetInt("Tutorial", 1);

        if (isTutorialOn == 1)
        {
            tutorialObject.SetActive(true);
            tutorialOn = true;
            tutorialStage = 0;
        }
        else
        {
            tutorialObject.SetActive(false);
            tutorialOn = false;
        }

        // 2 available and chosen
        // 1 available and not chosen
        // 0 unavailable

        string[] weatherChosen = (PlayerPrefs.GetString("Weather", "1 0 0")).Split(' ');
        // Reads exactly three entries. If none is 2, _iActiveWeather keeps its current value,
        // which is 0 on a fresh start.
        for (int i = 0; i < 3; i++)
        {
            if (weatherChosen[i].Equals("1"))
            {
                weatherAvailability[i] = true;
            }
            else if (weatherChosen[i].Equals("2"))
            {
                weatherAvailability[i] = true;
                _iActiveWeather = i;
            }
            else
            {
                weatherAvailability[i] = false;
            }
        }
        // Applies the loaded weather, skin and accessory to the scene and refreshes the upgrade
        // bars, so the menu matches the save before the player opens the store.
        ChangeWeather();
        ChangeAndyTexture(_iCurrentAndyTexture);
        ChangeAndyAsset(_iCurrentAndyAsset);
        SetUpgrades();
    }


    /// <summary>
    /// Applies the lighting, fog, emission colour and rain for _iActiveWeather, and sets the three
    /// store buttons. The active one shows an activated marker, owned ones show the select text,
    /// and unowned ones show the buy text and price.
    /// </summary>
    public void ChangeWeather()
    {
        switch (_iActiveWeather)
        {
            case 0:
                directionalLight.color = new Color32(249, 214, 125, 255);
                RenderSettings.ambientIntensity = 1f;
                directionalLight.intensity = 0.95f;
                RenderSettings.fogColor = new Color32(151, 169, 174, 255);
                lightForest.SetColor("_EmissionColor", new Color(0.9791984f, 0.9852941f, 0.5433607f));
                normalWeatherText.text = LanguageControllerScript.Instance.GetSelect();
                normalWeaterActivated.gameObject.SetActive(true);
                nightWeaterActivated.gameObject.SetActive(false);
                rainyWeaterActivated.gameObject.SetActive(false);
                // Night and rainy show their price only while not owned. The normal option is
                // always available.
                if (weatherAvailability[1])
                {
                    nightWeatherText.text = LanguageControllerScript.Instance.GetSelect();
                    nightCost.SetActive(false);
                }
                else
                {
                    nightWeatherText.text = LanguageControllerScript.Instance.GetBuy();
                    nightCost.SetActive(true);
                }
                if (weatherAvailability[2])
                {
                    rainyWeatherText.text = LanguageControllerScript.Instance.GetSelect();
                    rainyCost.SetActive(false);
                }
                else
                {
                    rainyWeatherText.text = LanguageControllerScript.Instance.GetBuy();
                    rainyCost.SetActive(true);
                }
                rainParticles.SetActive(false);
                break;
            case 1:
                // Night is only reachable through SelectNightWeather after ownership is confirmed,
                // so this case hides its price without checking.
                nightCost.SetActive(false);
                directionalLight.color = new Color32(70, 114, 176, 100);
                directionalLight.intensity = 0.4f;
                lightForest.SetColor("_EmissionColor", new Color(0.7132353f, 0.8932047f, 1));
                RenderSettings.ambientIntensity = 0.4f;
                RenderSettings.fogColor = new Color32(15, 29, 43, 255);
                nightWeatherText.text = LanguageControllerScript.Instance.GetSelect();
                normalWeaterActivated.gameObject.SetActive(false);
                nightWeaterActivated.gameObject.SetActive(true);
                rainyWeaterActivated.gameObject.SetActive(false);
                if (weatherAvailability[2])
                {
                    rainyWeatherText.text = LanguageControllerScript.Instance.GetSelect();
                    rainyCost.SetActive(false);
                }
                else
                {
                    rainyWeatherText.text = LanguageControllerScript.Instance.GetBuy();
                    rainyCost.SetActive(true);
                }
                normalWeatherText.text = LanguageControllerScript.Instance.GetSelect();
                rainParticles.SetActive(false);
                break;
            case 2:
                directionalLight.color = new Color32(111, 136, 156, 255);
                RenderSettings.ambientIntensity = 0.7f;
                directionalLight.intensity = 0.8f;
                RenderSettings.fogColor = new Color32(179, 179, 179, 255);
                // As with night, rainy being active implies it is owned, so its price is hidden
                // here.
                rainyCost.SetActive(false);
                lightForest.SetColor("_EmissionColor", new Color(0.6020542f, 0.6026654f, 0.5583518f));
                normalWeaterActivated.gameObject.SetActive(false);
                nightWeaterActivated.gameObject.SetActive(false);
                rainyWeaterActivated.gameObject.SetActive(true);
                rainyWeatherText.text = LanguageControllerScript.Instance.GetSelect();
                if (weatherAvailability[1])
                {
                    nightWeatherText.text = LanguageControllerScript.Instance.GetSelect();
                    nightCost.SetActive(false);
                }
                else
                {
                    nightWeatherText.text = LanguageControllerScript.Instance.GetBuy();
                    nightCost.SetActive(true);
                }
                normalWeatherText.text = LanguageControllerScript.Instance.GetSelect();
                rainParticles.SetActive(true);
                break;
        }
    }

    public void SelectNormalWeather()
    {
        // Switches only when the weather changes, which avoids reapplying identical lighting.
        if (_iActiveWeather != 0)
        {
            _iActiveWeather = 0;
            ChangeWeather();
        }
    }

    public void SelectNightWeather()
    {
        // If night is owned, it is selected. If not, and at least 10000 coins are available, it is
        // bought and selected at once. Otherwise the price text blinks. The purchase is stored at
        // the next SaveProgress.
        if (weatherAvailability[1])
        {
            if (_iActiveWeather != 1)
            {
                _iActiveWeather = 1;
                ChangeWeather();
            }
        }
        else if (totalCoins >= 10000)
        {
            weatherAvailability[1] = true;
            totalCoins -= 10000;
            totalCoinsInStore.text = totalCoins.ToString();
            _iActiveWeather = 1;
            ChangeWeather();
        }
        else
        {
            // The InsufficientScript on the price object drives the blink coroutine. This class
            // only starts it.
            StartCoroutine(nightCost.GetComponentInChildren<InsufficientScript>().TextBlik());
        }
    }

    public void SelectRainyWeather()
    {
        // Same flow as SelectNightWeather for rainy, also at 10000 coins.
        if (weatherAvailability[2])
        {
            if (_iActiveWeather != 2)
            {
                _iActiveWeather = 2;
                ChangeWeather();
            }
        }
        else if (totalCoins >= 10000)
        {
            weatherAvailability[2] = true;
            totalCoins -= 10000;
            totalCoinsInStore.text = totalCoins.ToString();
            _iActiveWeather = 2;
            ChangeWeather();
        }
        else
        {
            StartCoroutine(rainyCost.GetComponentInChildren<InsufficientScript>().TextBlik());
        }
    }





    /// <summary>
    /// Idol upgrade in store
    /// </summary>
    public void UpgradeIdol()
    {
        // Level 5 is the maximum, so taps at that level do nothing. The current level indexes
        // upgradeCostValues, so going from level 2 to 3 costs 2500.
        if (_iLevelUpgradeOfIdol < 5)
        {
            if (totalCoins >= upgradeCostValues[_iLevelUpgradeOfIdol])
            {
                AudioControllerScript.Instance.PlayClickButton();
                totalCoins -= upgradeCostValues[_iLevelUpgradeOfIdol];
                _iLevelUpgradeOfIdol++;
                // Keeps the idol value equal to 50 + 50 * level, the formula LoadSavedProgress
                // uses, so the value is the same before and after a restart.
                _iValueOfIdol += 50;
                SetUpgrades();
                // Maxing an upgrade counts once toward the bought-power-up achievement.
                if (_iLevelUpgradeOfIdol == 5)
                {
                    AchievementController.Instance.AddBoughtPowerUp();
                }
            }
            else
            {
                StartCoroutine(idolUpgradeCost.GetComponent<InsufficientScript>().TextBlik());
            }
        }
    }
    /// <summary>
    /// Magnet upgrade in store
    /// </summary>
    public void UpgradeMagnet()
    {
        if (_iLevelUpgradeOfMagnet < 5)
        {
            // Buying from each level: 0 adds the magnet to the spawn pool at 250; 1 raises the
            // distance to 500; 2 sets coin factor 2; 3 raises the distance to 750; 4 sets factor
            // 3. These match the load mapping.
            if (totalCoins >= upgradeCostValues[_iLevelUpgradeOfMagnet])
            {
                totalCoins -= upgradeCostValues[_iLevelUpgradeOfMagnet];
                if (_iLevelUpgradeOfMagnet == 0)
                {
                    SpawnerScript.Spawner.AddMagnetToSpawnPool();
                    distanceToRunWithMagnet = 250;
                }
                else if (_iLevelUpgradeOfMagnet != 2 && _iLevelUpgradeOfMagnet != 4)
                {
                    distanceToRunWithMagnet += 250;
                }
                else if (_iLevelUpgradeOfMagnet == 2)
                {
                    currentBonusToCoinValue = 2;
                }
                else
                {
                    currentBonusToCoinValue = 3;
                }
                AudioControllerScript.Instance.PlayClickButton();
                // The level is raised after the effect is chosen, because the branches above test
                // the level being bought from.
                _iLevelUpgradeOfMagnet++;
                SetUpgrades();
                if (_iLevelUpgradeOfMagnet == 5)
                {
                    AchievementController.Instance.AddBoughtPowerUp();
                }
            }
            else
            {
                StartCoroutine(magnetUpgradeCost.GetComponent<InsufficientScript>().TextBlik());
            }
        }
    }
    /// <summary>
    /// Invulnerability upgrade in store
    /// </summary>
    public void UpgradeInvulnerability()
    {
        if (_iLevelUpgradeOfInvulnerability < 5)
        {
            if (totalCoins >= upgradeCostValues[_iLevelUpgradeOfInvulnerability])
            {
                totalCoins -= upgradeCostValues[_iLevelUpgradeOfInvulnerability];
                // The first purchase adds invulnerability to the spawn pool at 250. Each later one
                // adds 125, reaching 750 at level 5.
                if (_iLevelUpgradeOfInvulnerability == 0)
                {
                    SpawnerScript.Spawner.AddInvulnerabilityToSpawnPool();
                    distanceToRunWithInvulnerability = 250;
                }
                else
                {
                    distanceToRunWithInvulnerability += 125;
                }

                _iLevelUpgradeOfInvulnerability++;
				// Pushes the new distance into RunningScript at once, so the next invulnerability
				// pickup uses it.
				RunningScript.DISTANCE_INVULNERABILITY = distanceToRunWithInvulnerability;
                SetUpgrades();

                if (_iLevelUpgradeOfInvulnerability == 5)
                {
                    AchievementController.Instance.AddBoughtPowerUp();
                }
                AudioControllerScript.Instance.PlayClickButton();
            }
            else
            {
                StartCoroutine(invulnerabilityUpgradeCost.GetComponent<InsufficientScript>().TextBlik());
            }
        }
    }
    /// <summary>
    /// Coins upgrade in store
    /// </summary>
    public void UpgradeCoins()
    {
        if (_iLevelUpgradeOfCoins < 5)
        {
            if (totalCoins >= upgradeCostValues[_iLevelUpgradeOfCoins])
            {
                // Applies the spawner setting for the level being bought, using the same
                // thresholds as the load mapping. The cost is taken afterward from the same
                // unchanged level index.
                if (_iLevelUpgradeOfCoins == 0)
                {
                    SpawnerScript.Spawner.startAddingDouble = true;
                    SpawnerScript.Spawner.distanceForAddingDouble = 1500;
                }
                else if (_iLevelUpgradeOfCoins == 1)
                {
                    SpawnerScript.Spawner.distanceForAddingDouble = 1000;
                    SpawnerScript.Spawner.startAddingDouble = true;
                }
                else if (_iLevelUpgradeOfCoins == 2)
                {
                    SpawnerScript.Spawner.distanceForAddingTripple = 3000;
                    SpawnerScript.Spawner.startAddingTripple = true;
                }
                else if (_iLevelUpgradeOfCoins == 3)
                {
                    SpawnerScript.Spawner.distanceForAddingTripple = 2500;
                    SpawnerScript.Spawner.startAddingTripple = true;
                }
                else
                {
                    SpawnerScript.Spawner.distanceForAddingTripple = 2000;
                    SpawnerScript.Spawner.startAddingTripple = true;
                }
                totalCoins -= upgradeCostValues[_iLevelUpgradeOfCoins];
                _iLevelUpgradeOfCoins++;
                SetUpgrades();
                if (_iLevelUpgradeOfCoins == 5)
                {
                    AchievementController.Instance.AddBoughtPowerUp();
                }
                AudioControllerScript.Instance.PlayClickButton();
            }
            else
            {
                StartCoroutine(coinUpgradesUpgradeCost.GetComponent<InsufficientScript>().TextBlik());
            }
        }
    }

    /// <summary>
    /// Set upgrade costs, and set bar of progression
    /// </summary>
    public void SetUpgrades()
    {

        // Marks the first level-count segments of each bar as filled. Segments above the level are
        // not reset, since levels only go up.
        for (int i = 0; i < _iLevelUpgradeOfIdol; i++)
        {
            IdolUpgradeBar[i].SetSprite(29);
        }
        for (int i = 0; i < _iLevelUpgradeOfMagnet; i++)
        {
            MagnetUpgradeBar[i].SetSprite(29);
        }
        for (int i = 0; i < _iLevelUpgradeOfInvulnerability; i++)
        {
            InvulnerabilityUpgradeBar[i].SetSprite(29);
        }
        for (int i = 0; i < _iLevelUpgradeOfCoins; i++)
        {
            CoinsUpgradeBar[i].SetSprite(29);
        }
        totalCoinsInStore.text = totalCoins.ToString();
        // A maxed upgrade shows the fully-upgraded text in both its price and description slots.
        // Otherwise the next price comes from upgradeCostValues at the current level.
        if (_iLevelUpgradeOfIdol >= 5)
        {
            idolUpgradeCost.text = LanguageControllerScript.Instance.GetFullyUpgradedText();
            idolUpgradeText.text = LanguageControllerScript.Instance.GetFullyUpgradedText();
        }
        else
        {
            idolUpgradeCost.text = upgradeCostValues[_iLevelUpgradeOfIdol].ToString();
            // (level + 1) * 50 equals the current _iValueOfIdol. At level 2 this passes 150.
            idolUpgradeText.text = LanguageControllerScript.Instance.GetIdolUpgradeText((_iLevelUpgradeOfIdol + 1) * 50);
        }

        if (_iLevelUpgradeOfMagnet >= 5)
        {
            magnetUpgradeCost.text = LanguageControllerScript.Instance.GetFullyUpgradedText();
            magnetUpgradeText.text = LanguageControllerScript.Instance.GetFullyUpgradedText();
        }
        else
        {
            magnetUpgradeCost.text = upgradeCostValues[_iLevelUpgradeOfMagnet].ToString();
            magnetUpgradeText.text = LanguageControllerScript.Instance.GetMagnetUpgradeText(_iLevelUpgradeOfMagnet);
        }
        if (_iLevelUpgradeOfInvulnerability >= 5)
        {
            invulnerabilityUpgradeCost.text = LanguageControllerScript.Instance.GetFullyUpgradedText();
            invulnerabilityUpgradeText.text = LanguageControllerScript.Instance.GetFullyUpgradedText();
        }
        else
        {
            invulnerabilityUpgradeCost.text = upgradeCostValues[_iLevelUpgradeOfInvulnerability].ToString();
            invulnerabilityUpgradeText.text = LanguageControllerScript.Instance.GetInvulnerabilityUpgradeText(_iLevelUpgradeOfInvulnerability, distanceToRunWithInvulnerability);
        }
        if (_iLevelUpgradeOfCoins >= 5)
        {
            coinUpgradesUpgradeCost.text = LanguageControllerScript.Instance.GetFullyUpgradedText();
            coinUpgradesUpgradeText.text = LanguageControllerScript.Instance.GetFullyUpgradedText();
        }
        else
        {
            coinUpgradesUpgradeCost.text = upgradeCostValues[_iLevelUpgradeOfCoins].ToString();
            // Levels 0 and 1 describe the double-coin distance. Later levels describe the
            // triple-coin distance, since levels 3 to 5 are the ones that set it.
            if (_iLevelUpgradeOfCoins <= 1)
                coinUpgradesUpgradeText.text = LanguageControllerScript.Instance.GetCoinsUpgradeText(_iLevelUpgradeOfCoins, SpawnerScript.Spawner.distanceForAddingDouble);
            else
                coinUpgradesUpgradeText.text = LanguageControllerScript.Instance.GetCoinsUpgradeText(_iLevelUpgradeOfCoins, SpawnerScript.Spawner.distanceForAddingTripple);

        }

    }

    void OnApplicationFocus(bool focus)
    {
        // Saves when the app loses focus, which on mobile is often the last chance before the
        // process is killed. It waits until progress has loaded so defaults cannot overwrite the
        // save.
        if (!focus && _bProgressLoaded)
        {
            SaveProgress();
        }
    }

    void OnApplicationQuit()
    {
        // Saves unconditionally on quit.
        SaveProgress();
    }

    /// <summary>
    /// Save upgrades + scores
    /// </summary>
    public void SaveProgress()
    {
        // Writes every persisted field under the same keys LoadSavedProgress reads, so the two
        // methods must keep their key names in step.
        PlayerPrefs.SetInt("AndyTexture", _iCurrentAndyTexture);
        PlayerPrefs.SetInt("AndyAsset", _iCurrentAndyAsset);
        PlayerPrefs.SetInt("IdolUpgrade", _iLevelUpgradeOfIdol);
        PlayerPrefs.SetInt("MagnetUpgrade", _iLevelUpgradeOfMagnet);
        PlayerPrefs.SetInt("InvulnerabilityUpgrade", _iLevelUpgradeOfInvulnerability);
        PlayerPrefs.SetInt("CoinsUpgrade", _iLevelUpgradeOfCoins);
        PlayerPrefs.SetFloat("DistanceLifetime", distanceRunLifetime);
        PlayerPrefs.SetInt("CoinsLifetime", coinsCollectedLifetime);
        PlayerPrefs.SetInt("MostCoins", _iLifetimeMostCoins);
        PlayerPrefs.SetFloat("BestDistance", _fLifetimeBestDistance);
        PlayerPrefs.SetFloat("BestScore", _fLifetimeBestScore);
        PlayerPrefs.SetInt("TotalCoins", totalCoins);

        // Builds the weather string LoadSavedProgress parses. For example, night owned and active
        // with rainy not owned gives "1 2 0".
        string dataToSave = string.Empty;
        // 2 available and chosen
        // 1 available and not chosen
        // 0 unavailable
        if (weatherAvailability[0])
        {
            if (_iActiveWeather == 0)
            {
                dataToSave += 2;
            }
            else
            {
                dataToSave += 1;
            }
        }
        else
        {
            dataToSave += 0;
        }
        if (weatherAvailability[1])
        {
            if (_iActiveWeather == 1)
            {
                dataToSave += " " + 2;
            }
            else
            {
                dataToSave += " " + 1;
            }
        }
        else
        {
            dataToSave += " " + 0;
        }
        if (weatherAvailability[2])
        {
            if (_iActiveWeather == 2)
            {
                dataToSave += " " + 2;
            }
            else
            {
                dataToSave += " " + 1;
            }
        }
        else
        {
            dataToSave += " " + 0;
        }
        PlayerPrefs.SetString("Weather", dataToSave);

        // Ownership is stored as 1 or 0 from RunningScript's flags, which the Buy and Use methods
        // keep in step with the store buttons.
        if (RunningScript.IMMORTALITY_ACTIVE)
        {
            PlayerPrefs.SetInt("RessurectionAvailable", 1);
        }
        else
        {
            PlayerPrefs.SetInt("RessurectionAvailable", 0);
        }
        if (RunningScript.HEADSTART_AVAILABLE)
        {
            PlayerPrefs.SetInt("HeadStartAvailable", 1);
        }
        else
        {
            PlayerPrefs.SetInt("HeadStartAvailable", 0);
        }

        // Joins the price arrays with single spaces, the format the Split calls in
        // LoadSavedProgress expect. Zeros mark owned items.
        dataToSave = skinsCostValues[0].ToString();
        for (int i = 1; i < skinsCostValues.Length; i++)
        {
            dataToSave += " " + skinsCostValues[i];
        }
        PlayerPrefs.SetString("SkinsCost", dataToSave);

        dataToSave = assetsCostValues[0].ToString();
        for (int i = 1; i < assetsCostValues.Length; i++)
        {
            dataToSave += " " + assetsCostValues[i];
        }

        if (tutorialOn)
        {
            PlayerPrefs.SetInt("Tutorial", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Tutorial", 0);
        }

        PlayerPrefs.SetString("AssetsCost", dataToSave);
    }


    #region Alteredd ressources

    /// <summary>
    /// Use special ability of the current skin
    /// </summary>
    public void UseSpecialAbility()
    {
        // Counts the use and then fires the ability tied to the equipped skin. Each case sets its
        // RunningScript flags and drains the coin bar through CoinBarController, passing 1 to 4
        // depending on the ability.
        AchievementController.Instance.AddAbilityUse();
        print("a current abilitka je jaka " + _currentAbility);

        switch (_currentAbility)
        {
            //Idol
            case PlayerAbility.Idol:
                // The idol ability empties the bar toward the idol icon's position and then resets
                // it, instead of using DecreaseCoinBar like the others.
                CoinBarController.Instance.EmptyCoinBar(idolInUI.transform.position);
                CoinBarController.Instance.ResetBar();
                break;
            case PlayerAbility.Magnet:
                RunningScript.MAGNET_ACTIVE = true;
                RunningScript.MAGNET_PLAYER_ABILITY_ON = true;
                CoinBarController.Instance.DecreaseCoinBar(1);
                AudioControllerScript.Instance.PlayMagnetActive();
                break;
            case PlayerAbility.Invulnerability:
                RunningScript.INVULNERABILITY_ACTIVE = true;
                RunningScript.INVULNERABILITY_PLAYER_ABILITY_ON = true;
				// Invulnerability also switches the player animator to sprint with its
				// InvulnerabilityOn bool and starts the looping sound. RunAgain and
				// ReturnToMainMenu stop that sound.
				RunningScript.DISTANCE_TO_TRANSFORM_FOR_ROTATION = 1.1f;
				RunningScript.ANIM.SetTrigger ("sprint");
				RunningScript.ANIM.SetBool ("InvulnerabilityOn", true);
                CoinBarController.Instance.DecreaseCoinBar(2);
                AudioControllerScript.Instance.PlayInvulnerabilityActive();
                break;
            case PlayerAbility.Immortality:
                RunningScript.IMMORTALITY_ACTIVE = true;
                RunningScript.IMMORTALITY_PLAYER_ABILITY_ON = true;
                CoinBarController.Instance.DecreaseCoinBar(3);
                break;
            case PlayerAbility.CoinUpgrade:
                RunningScript.COIN_UPGRADE_ACTIVE = true;
                CoinBarController.Instance.DecreaseCoinBar(4);
                break;
        }
    }

    #endregion

    public void BestScore(string nameofAchievement, string textInside)
    {
        // Reuses the DistanceIn animation but writes into the achievement texts.
        _uiAnimator.SetTrigger("DistanceIn");
        achievementName.text = nameofAchievement;
        achievementTextInside.text = textInside;
    }

    public void AchievementCompletedIn(string nameofAchievement, string textInside)
    {
        _uiAnimator.SetTrigger("AchievementIn");
        achievementName.text = nameofAchievement;
        achievementTextInside.text = textInside;
        // Each completed achievement raises the score multiplier by one, which scales both the
        // distance and the coin parts of every later score.
        multiplier++;
    }

    public void UseRessurection()
    {
        // Consumes the owned resurrection and restores the store button to its buyable state, the
        // same as the not-owned branch of LoadSavedProgress.
        ressurectionIconInGame.gameObject.SetActive(false);
        RunningScript.IMMORTALITY_ACTIVE = false;
        ressurecionBoughtIcon.gameObject.SetActive(false);
        resurrectionCost.gameObject.SetActive(true);
        ressurectionButton.GetComponentInChildren<tk2dSlicedSprite>().color = new Color(1, 1, 1, 1);
        ressurectionButton.GetComponent<BoxCollider>().enabled = true;
        AchievementController.Instance.AddRessurection();
    }
    public void UseHeadStart()
    {
        // Consumes the head start and makes it buyable again, then counts the use for
        // achievements.
        RunningScript.HEADSTART_AVAILABLE = false;
        headstartBoughtIcon.gameObject.SetActive(false);
        headStartCost.gameObject.SetActive(true);
        headstartButton.GetComponentInChildren<tk2dSlicedSprite>().color = new Color(1, 1, 1, 1);
        headstartButton.GetComponent<BoxCollider>().enabled = true;
        AchievementController.Instance.AddHeadStart();
    }
    /// <summary>
    /// Fucntions for collecting coins
    /// </summary>
    public void AddCoinBronze()
    {
        // With a magnet, bronze coins are worth currentBonusToCoinValue. That is 1 until the
        // magnet reaches level 3, then 2, and 3 at level 5.
        if (RunningScript.MAGNET_ACTIVE)
        {
            coinsCollected += currentBonusToCoinValue;
        }
        else
        {
            coinsCollected++;
        }
        // Widens the coin bar by 50 units per digit beyond two, with height fixed at 210. For
        // example, 150 coins (three digits) adds 50.
        coinsInGame.text = coinsCollected.ToString();
        if (coinsCollected.ToString().Length > 2)
        {
            _iCoinsLengthDif = coinsCollected.ToString().Length - 2;
            coinsInGameBar.dimensions = new Vector2(_fStarterDimensionSizeOfCoinsInGame + 50 * _iCoinsLengthDif, 210);
        }
        AchievementController.Instance.AddCoins();
    }
    public void AddCoinSilver()
    {
        if (RunningScript.MAGNET_ACTIVE)
        {
            // Silver is worth 2 and is scaled by the magnet factor. At magnet level 5 (factor 3)
            // one silver coin adds 6.
            coinsCollected += 2 * currentBonusToCoinValue;
        }
        else
        {
            coinsCollected += 2;
        }
        coinsInGame.text = coinsCollected.ToString();
        if (coinsCollected.ToString().Length > 2)
        {
            _iCoinsLengthDif = coinsCollected.ToString().Length - 2;
            coinsInGameBar.dimensions = new Vector2(_fStarterDimensionSizeOfCoinsInGame + 50 * _iCoinsLengthDif, 210);
        }
        AchievementController.Instance.AddCoins();
    }
    public void AddCoinGold()
    {
        if (RunningScript.MAGNET_ACTIVE)
        {
            // Gold is worth 3, so with factor 2 from magnet level 3 or 4 it adds 6.
            coinsCollected += 3 * currentBonusToCoinValue;
        }
        else
        {
            coinsCollected += 3;
        }
        coinsInGame.text = coinsCollected.ToString();
        if (coinsCollected.ToString().Length > 2)
        {
            _iCoinsLengthDif = coinsCollected.ToString().Length - 2;
            coinsInGameBar.dimensions = new Vector2(_fStarterDimensionSizeOfCoinsInGame + 50 * _iCoinsLengthDif, 210);
        }
        AchievementController.Instance.AddCoins();
    }
    public void AddIdol()
    {
        idolParticle.Play();
        // The idol value is not scaled by the magnet factor. It depends only on the idol upgrade
        // level.
        coinsCollected += _iValueOfIdol;
        coinsInGame.text = coinsCollected.ToString();
        if (coinsCollected.ToString().Length > 2)
        {
            _iCoinsLengthDif = coinsCollected.ToString().Length - 2;
            coinsInGameBar.dimensions = new Vector2(_fStarterDimensionSizeOfCoinsInGame + 50 * _iCoinsLengthDif, 210);
        }
        AchievementController.Instance.AddCoins();
    }

    /// <summary>
    /// Buy headstart in store
    /// </summary>
    public void BuyHeadstart()
    {
        // Buys one head start for 5000 coins. The button is greyed and its collider disabled so it
        // cannot be bought again until UseHeadStart consumes it.
        if (totalCoins >= _iHeadStartCost)
        {
            totalCoins -= _iHeadStartCost;

            RunningScript.HEADSTART_AVAILABLE = true;
            headstartBoughtIcon.gameObject.SetActive(true);
            headStartCost.gameObject.SetActive(false);
            headstartButton.GetComponentInChildren<tk2dSlicedSprite>().color = new Color(0.8f, 0.8f, 0.8f, 1f);
            headstartButton.GetComponent<BoxCollider>().enabled = false;
            totalCoinsInStore.text = totalCoins.ToString();
            AudioControllerScript.Instance.PlayClickButton();
        }
        else
        {
            StartCoroutine(headStartCost.GetComponent<InsufficientScript>().TextBlik());
        }

    }
    /// <summary>
    /// Buy ressurection in store
    /// </summary>
    public void BuyRessurection()
    {
        // Buys one resurrection for 1500 coins. It sets the same flags and visuals as the owned
        // branch of LoadSavedProgress.
        if (totalCoins >= _iRessurectionCost)
        {
            ressurectionIconInGame.gameObject.SetActive(true);
            totalCoins -= _iRessurectionCost;

            RunningScript.IMMORTALITY_ACTIVE = true;
            ressurecionBoughtIcon.gameObject.SetActive(true);
            resurrectionCost.gameObject.SetActive(false);
            ressurectionButton.GetComponentInChildren<tk2dSlicedSprite>().color = new Color(0.8f, 0.8f, 0.8f, 1f);
            ressurectionButton.GetComponent<BoxCollider>().enabled = false;
            totalCoinsInStore.text = totalCoins.ToString();
            AudioControllerScript.Instance.PlayClickButton();
        }
        else
        {
            StartCoroutine(resurrectionCost.GetComponent<InsufficientScript>().TextBlik());
        }
    }
    /// <summary>
    /// Buy skin in store
    /// </summary>
    public void BuySkin()
    {
        // Buys the previewed skin. Setting its price to 0 is what records ownership, both in
        // memory and through SkinsCost in SaveProgress. The skin is also equipped at once.
        if (totalCoins >= skinsCostValues[_iAndySkinInPreview])
        {
            totalCoins -= skinsCostValues[_iAndySkinInPreview];
            skinsCostValues[_iAndySkinInPreview] = 0;
            _iCurrentAndyTexture = _iAndySkinInPreview;
            AchievementController.Instance.AddBoughtSkin();
            skinsBar.SetActive(false);
            totalCoinsInStore.text = totalCoins.ToString();
            AudioControllerScript.Instance.PlayClickButton();
			AudioControllerScript.Instance.PLayChangeOutfit ();
        }
        else
        {
            StartCoroutine(skinCost.GetComponent<InsufficientScript>().TextBlik());
        }
    }
    /// <summary>
    /// Buy asset in store
    /// </summary>
    public void BuyAsset()
    {
        // Buys the previewed accessory in the same way: price set to 0 and equipped at once.
        if (totalCoins >= assetsCostValues[_iAndyAssetInTexture])
        {
            totalCoins -= assetsCostValues[_iAndyAssetInTexture];
            assetsCostValues[_iAndyAssetInTexture] = 0;
            _iCurrentAndyAsset = _iAndyAssetInTexture;
            assetsBar.SetActive(false);
            totalCoinsInStore.text = totalCoins.ToString();
            AudioControllerScript.Instance.PlayClickButton();
			AudioControllerScript.Instance.PLayChangeOutfit ();
        }
        else
        {
            StartCoroutine(assetCost.GetComponent<InsufficientScript>().TextBlik());
        }
    }

    /// <summary>
    /// Next button to skin
    /// </summary>
    public void NextSkin()
    {
        // Steps the preview forward, stopping at the last texture. Browsing onto an owned skin
        // (price 0) equips it right away, while an unowned one stays a preview that StoreOff
        // reverts.
        _iAndySkinInPreview++;
        if (_iAndySkinInPreview >= andyTextures.Length)
        {
            _iAndySkinInPreview = andyTextures.Length - 1;
        }
        andyMaterial.mainTexture = andyTextures[_iAndySkinInPreview];
        AudioControllerScript.Instance.PlayClickButton();
        ChangeAndyTexture(_iAndySkinInPreview);
        if (skinsCostValues[_iAndySkinInPreview] == 0)
        {
            _iCurrentAndyTexture = _iAndySkinInPreview;
        }
        skinsScroll.SetTargetPosition(_iAndySkinInPreview);
    }
    /// <summary>
    /// Previous button to skin
    /// </summary>
    public void PreviousSkin()
    {
        // Steps back, stopping at 0. Owned skins are equipped on arrival, as in NextSkin.
        _iAndySkinInPreview--;
        if (_iAndySkinInPreview <= 0)
        {
            _iAndySkinInPreview = 0;
        }
        andyMaterial.mainTexture = andyTextures[_iAndySkinInPreview];
        AudioControllerScript.Instance.PlayClickButton();
        ChangeAndyTexture(_iAndySkinInPreview);
        if (skinsCostValues[_iAndySkinInPreview] == 0)
        {
            _iCurrentAndyTexture = _iAndySkinInPreview;
        }
        skinsScroll.SetTargetPosition(_iAndySkinInPreview);
    }


    /// <summary>
    /// Next button to asset
    /// </summary>
    public void NextAsset()
    {
        // Steps the preview forward, stopping at andyAssets.Length, because accessory i uses model
        // i - 1. All models are hidden first so only one shows.
        _iAndyAssetInTexture++;
        if (_iAndyAssetInTexture > andyAssets.Length)
        {
            _iAndyAssetInTexture = andyAssets.Length;
        }
        for (int i = 0; i < andyAssets.Length; i++)
        {
            andyAssets[i].SetActive(false);
        }
        andyAssets[_iAndyAssetInTexture - 1].SetActive(true);
        AudioControllerScript.Instance.PlayClickButton();

        // Highlights the current accessory's icon at full colour and 1.2 scale and dims the rest
        // to half grey.
        for (int i = 0; i < _IconsInAssetsScrollBar.Length; i++)
        {
            if (i == _iAndyAssetInTexture)
            {
                _IconsInAssetsScrollBar[i].color = new Color(1, 1, 1, 1);
                _IconsInAssetsScrollBar[i].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            }
            else
            {
                _IconsInAssetsScrollBar[i].color = new Color(0.5f, 0.5f, 0.5f, 1f);
                _IconsInAssetsScrollBar[i].transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }

        // An owned accessory is equipped as soon as it is browsed to. An unowned one shows its
        // price bar until bought or until StoreOff reverts it.
        if (assetsCostValues[_iAndyAssetInTexture] == 0)
        {
            _iCurrentAndyAsset = _iAndyAssetInTexture;

        }
        if (assetsCostValues[_iAndyAssetInTexture] != 0)
        {
            assetsBar.SetActive(true);
            assetCost.text = assetsCostValues[_iAndyAssetInTexture].ToString();
        }
        else
        {
            assetsBar.SetActive(false);
        }
        assetBonus.text = LanguageControllerScript.Instance.GetCurrentAssetsUpgrade(_iAndyAssetInTexture);
        assetsScroll.SetTargetPosition(_iAndyAssetInTexture);
    }
    /// <summary>
    /// Previous button to asset
    /// </summary>
    public void PreviousAsset()
    {
        // Steps back, stopping at 0. Index 0 is the bare look, so no model is turned on for it.
        _iAndyAssetInTexture--;
        if (_iAndyAssetInTexture < 0)
        {
            _iAndyAssetInTexture = 0;
        }
        for (int i = 0; i < andyAssets.Length; i++)
        {
            andyAssets[i].SetActive(false);
        }
        if (_iAndyAssetInTexture != 0)
        {
            andyAssets[_iAndyAssetInTexture - 1].SetActive(true);
        }

        for (int i = 0; i < _IconsInAssetsScrollBar.Length; i++)
        {
            if (i == _iAndyAssetInTexture)
            {
                _IconsInAssetsScrollBar[i].color = new Color(1, 1, 1, 1);
                _IconsInAssetsScrollBar[i].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            }
            else
            {
                _IconsInAssetsScrollBar[i].color = new Color(0.5f, 0.5f, 0.5f, 1f);
                _IconsInAssetsScrollBar[i].transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        if (assetsCostValues[_iAndyAssetInTexture] == 0)
        {
            _iCurrentAndyAsset = _iAndyAssetInTexture;
        }
        if (assetsCostValues[_iAndyAssetInTexture] != 0)
        {
            assetsBar.SetActive(true);
            assetCost.text = assetsCostValues[_iAndyAssetInTexture].ToString();
        }
        else
        {
            assetsBar.SetActive(false);
        }
        assetBonus.text = LanguageControllerScript.Instance.GetCurrentAssetsUpgrade(_iAndyAssetInTexture);
        assetsScroll.SetTargetPosition(_iAndyAssetInTexture);
        AudioControllerScript.Instance.PlayClickButton();
    }
    /// <summary>
    /// Set andy skin + set powerup that should be displayed
    /// </summary>
    public void ChangeAndyTexture(int texture)
    {
        // Previews or equips a skin. It moves the scroll, shows the price bar if the skin is
        // unowned, picks the matching power-up icon and ability, sets the character texture and
        // highlights the icon.
        skinsScroll.SetTargetPosition(texture);
        skinBonus.text = LanguageControllerScript.Instance.GetCurrentSkinsUpgrade(texture);
        if (skinsCostValues[texture] != 0)
        {
            skinsBar.SetActive(true);
            skinCost.text = skinsCostValues[texture].ToString();
        }
        else
        {
            skinsBar.SetActive(false);
        }

        // Skin to ability: 0 idol, 1 coin upgrade, 2 magnet, 3 invulnerability, 4 immortality.
        // Each case shows one power-up icon, hides the other four, and sets both
        // currentActivePowerUp and _currentAbility, which UseSpecialAbility reads.
        switch (texture)
        {
            case 0:
                idolInUI.SetActive(true);

                magnetInUI.SetActive(false);
                coinUpgradeInUI.SetActive(false);
                immortalityInUI.SetActive(false);
                invulnerabilityInUI.SetActive(false);
                currentActivePowerUp = idolInUI.GetComponent<PowerUpsRotation>();
                _currentAbility = PlayerAbility.Idol;
                break;
            case 2:
                magnetInUI.SetActive(true);
                idolInUI.SetActive(false);

                coinUpgradeInUI.SetActive(false);
                immortalityInUI.SetActive(false);
                invulnerabilityInUI.SetActive(false);
                currentActivePowerUp = magnetInUI.GetComponent<PowerUpsRotation>();
                _currentAbility = PlayerAbility.Magnet;
                break;
            case 1:
                coinUpgradeInUI.SetActive(true);
                idolInUI.SetActive(false);

                magnetInUI.SetActive(false);
                immortalityInUI.SetActive(false);
                invulnerabilityInUI.SetActive(false);
                currentActivePowerUp = coinUpgradeInUI.GetComponent<PowerUpsRotation>();
                _currentAbility = PlayerAbility.CoinUpgrade;
                break;
            case 4:
                immortalityInUI.SetActive(true);
                idolInUI.SetActive(false);

                magnetInUI.SetActive(false);
                coinUpgradeInUI.SetActive(false);
                invulnerabilityInUI.SetActive(false);
                currentActivePowerUp = immortalityInUI.GetComponent<PowerUpsRotation>();
                _currentAbility = PlayerAbility.Immortality;
                break;
            case 3:
                invulnerabilityInUI.SetActive(true);
                idolInUI.SetActive(false);

                magnetInUI.SetActive(false);
                coinUpgradeInUI.SetActive(false);
                immortalityInUI.SetActive(false);
                currentActivePowerUp = invulnerabilityInUI.GetComponent<PowerUpsRotation>();
                _currentAbility = PlayerAbility.Invulnerability;
                break;
        }

        // Writes to the shared material, so every renderer that uses andyMaterial changes texture
        // together.
        andyMaterial.mainTexture = andyTextures[texture];
        for (int i = 0; i < _IconsInSkinsScrollBar.Length; i++)
        {

            if (i == texture)
            {
                _IconsInSkinsScrollBar[i].color = new Color(1, 1, 1, 1);
                _IconsInSkinsScrollBar[i].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            }
            else
            {
                _IconsInSkinsScrollBar[i].color = new Color(0.5f, 0.5f, 0.5f, 1f);
                _IconsInSkinsScrollBar[i].transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }
    /// <summary>
    /// Set asset
    /// </summary>
    /// <param name="asset"></param>
    public void ChangeAndyAsset(int asset)
    {
        // Applies an accessory by index: scroll position, bonus text, price bar if unowned, the
        // single matching model, and the icon highlight.
        assetsScroll.SetTargetPosition(asset);
        assetBonus.text = LanguageControllerScript.Instance.GetCurrentAssetsUpgrade(asset);
        if (assetsCostValues[asset] != 0)
        {
            assetsBar.SetActive(true);
            assetCost.text = assetsCostValues[asset].ToString();
        }
        else
        {
            assetsBar.SetActive(false);
        }
        for (int i = 0; i < andyAssets.Length; i++)
        {
            andyAssets[i].SetActive(false);
        }
        // Index 0 leaves all models hidden. Any other index shows the model one slot lower.
        if (asset > 0)
        {
            andyAssets[asset - 1].SetActive(true);
        }
        for (int i = 0; i < _IconsInAssetsScrollBar.Length; i++)
        {
            if (i == asset)
            {
                _IconsInAssetsScrollBar[i].color = new Color(1, 1, 1, 1);
                _IconsInAssetsScrollBar[i].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            }
            else
            {
                _IconsInAssetsScrollBar[i].color = new Color(0.5f, 0.5f, 0.5f, 1f);
                _IconsInAssetsScrollBar[i].transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }
}
