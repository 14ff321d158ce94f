/*
 * Tracks per-game and lifetime counts and completes menu achievements when a count reaches an
 * entry's condition. Awake loads the saved lifetime counts and marks saved completions again,
 * Start fills each entry's name and description, Update polls values read from UIController, and
 * each Add method raises one count and checks its kind. During play an entry completes only
 * through Check, which sets the trophy, shows a banner through UIController and plays a sound
 * through AudioControllerScript. The row order of _achievements is shared with the two text-index
 * tables, and SaveData writes completions as name indices when focus is lost or the app quits.
 */
using UnityEngine;

/// <summary>
/// Counts what the player does, completes the achievements of the achievements menu when a count
/// reaches their condition, and saves the lifetime counts and the completed achievements.
/// </summary>
public class AchievementController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach the controller through it.
    /// </summary>
    public static AchievementController Instance;

    /// <summary>
    /// Each array's length must match its row in _iNameTexts and _iDescriptionTexts, because Awake,
    /// Start and SaveData index those rows by entry.
    /// </summary>
    [Header("Achievements in the menu by kind; the condition of each is its threshold")]
    public AchievementData[] distanceInOneGame;
    public AchievementData[] distanceLifetime;
    public AchievementData[] coinsInOneGame;
    public AchievementData[] coinsLifetime;
    public AchievementData[] powerUpsFullyUpgraded;
    public AchievementData[] magnetsInOneGame;
    public AchievementData[] invulnerabilitiesInOneGame;
    public AchievementData[] idolsInOneGame;
    public AchievementData[] skinsBought;
    public AchievementData[] abilitiesInOneGame;
    public AchievementData[] abilitiesLifetime;
    public AchievementData[] scoreInOneGame;
    public AchievementData[] gamesPlayed;
    public AchievementData[] ranWithoutPowerUp;
    public AchievementData[] gameOverWithMagnet;
    public AchievementData[] missedPowerUpsInOneGame;
    public AchievementData[] fallsIntoWater;
    public AchievementData[] closeUpsInOneGame;
    public AchievementData[] ranWithoutAnyCoin;
    public AchievementData[] ranWithoutTripping;
    public AchievementData[] headstartsUsed;
    public AchievementData[] ressurectionsUsed;

    [Header("Counts in one game")]
    public int collectedMagnetsInGame;
    public int collectedIdolsInGame;
    public int collectedInvulnerabilitisInGame;
    public int numberOfcloseUpsWithChaser;
    public int numberOfMissedPowerUp;
    public float distanceWithoutAnyCoin;
    public float distanceWithoutPowerUp;
    public float distanceWithoutTripping;

    // RunningScript adds to the distances above only while some achievement still reads them.
    [HideInInspector]
    public bool _bCanCheckRanWithoutAnyCoin = true;
    [HideInInspector]
    public bool _bCanCheckRanWithoutPoweUp = true;
    [HideInInspector]
    public bool _bCanCheckRanWithoutTripping = true;

    [Header("Counts in lifetime")]
    public int iNumberOfGames;
    public int abilitiesUsed;
    public int usedHeadstarts;
    public int usedRessurections;

    /// <summary>
    /// _iAbilitiesUsedInGame lasts one game and is not saved; the other three are lifetime counts,
    /// loaded in Awake and saved in SaveData.
    /// </summary>
    private int _iAbilitiesUsedInGame;
    private int _iBoughtPowerUps;
    private int _iBoughtSkins;
    private int _iFallsIntoWater;

    /// <summary>
    /// Holds the same arrays as the public fields, so row k lines up with row k of both text
    /// tables.
    /// </summary>
    private AchievementData[][] _achievements;

    // TextConfigData indices of each entry's name and description, kind by kind in the order of
    // _achievements. The name index also keys the entry in the saved list.
    private static readonly int[][] _iNameTexts =
    {
        new[] { 50, 52, 53, 54, 55, 56 }, new[] { 57, 59, 60, 61, 62 }, new[] { 63, 65, 66, 67, 68, 69, 70 },
        new[] { 72, 73, 74, 75 }, new[] { 76, 78 }, new[] { 80, 82 }, new[] { 84 }, new[] { 86 },
        new[] { 88, 90, 92 }, new[] { 94, 96 }, new[] { 98 }, new[] { 100, 102, 103, 104 },
        new[] { 105, 107, 108, 109, 110 }, new[] { 111, 113, 115 }, new[] { 117 }, new[] { 119, 121 },
        new[] { 123 }, new[] { 125 }, new[] { 127 }, new[] { 129 }, new[] { 131, 133 }, new[] { 135, 137 }
    };
    /// <summary>
    /// A description index repeats when the entries of a kind share one text; Start formats it with
    /// each entry's own condition, so entry 1 of distanceInOneGame gets text 51 formatted with
    /// 1000.
    /// </summary>
    private static readonly int[][] _iDescriptionTexts =
    {
        new[] { 51, 51, 51, 51, 51, 51 }, new[] { 58, 58, 58, 58, 58 }, new[] { 64, 64, 64, 64, 64, 64, 64 },
        new[] { 71, 71, 71, 71 }, new[] { 77, 79 }, new[] { 81, 83 }, new[] { 85 }, new[] { 87 },
        new[] { 89, 91, 93 }, new[] { 95, 97 }, new[] { 99 }, new[] { 101, 101, 101, 101 },
        new[] { 106, 106, 106, 106, 106 }, new[] { 112, 114, 116 }, new[] { 118 }, new[] { 120, 122 },
        new[] { 124 }, new[] { 126 }, new[] { 128 }, new[] { 130 }, new[] { 132, 134 }, new[] { 136, 138 }
    };

    void Awake()
    {
        Instance = this;
        _achievements = new AchievementData[][]
        {
            distanceInOneGame, distanceLifetime, coinsInOneGame, coinsLifetime, powerUpsFullyUpgraded,
            magnetsInOneGame, invulnerabilitiesInOneGame, idolsInOneGame, skinsBought, abilitiesInOneGame,
            abilitiesLifetime, scoreInOneGame, gamesPlayed, ranWithoutPowerUp, gameOverWithMagnet,
            missedPowerUpsInOneGame, fallsIntoWater, closeUpsInOneGame, ranWithoutAnyCoin,
            ranWithoutTripping, headstartsUsed, ressurectionsUsed
        };

        // Each count starts at 0 when nothing is saved.
        iNumberOfGames = PlayerPrefs.GetInt("NumberOfGames", 0);
        abilitiesUsed = PlayerPrefs.GetInt("AbilitiesUsed", 0);
        usedHeadstarts = PlayerPrefs.GetInt("UsedHeadstarts", 0);
        usedRessurections = PlayerPrefs.GetInt("UsedRessurections", 0);
        _iBoughtPowerUps = PlayerPrefs.GetInt("BoughtPowerUps", 0);
        _iBoughtSkins = PlayerPrefs.GetInt("BoughtSkins", 0);
        _iFallsIntoWater = PlayerPrefs.GetInt("FallsIntoWater", 0);

        // Each achievement completed before raises the multiplier, as AchievementCompletedIn does
        // when one completes.
        string completed = " " + PlayerPrefs.GetString("Achievements", "") + " ";
        for (int k = 0; k < _achievements.Length; k++)
        {
            for (int i = 0; i < _achievements[k].Length; i++)
            {
                if (completed.Contains(" " + _iNameTexts[k][i] + " "))
                {
                    _achievements[k][i].SetToComplete();
                    // No banner or sound is played here, unlike in Check.
                    UIController.Instance.multiplier++;
                }
            }
        }
    }

    /// <summary>
    /// The texts come in Start, once LanguageControllerScript has woken.
    /// </summary>
    void Start()
    {
        for (int k = 0; k < _achievements.Length; k++)
        {
            for (int i = 0; i < _achievements[k].Length; i++)
            {
                _achievements[k][i].nameOfAchievement.text = LanguageControllerScript.Instance.GetText(_iNameTexts[k][i]);
                // Each description is a format string filled with the entry's condition.
                _achievements[k][i].textInside.text = string.Format(LanguageControllerScript.Instance.GetText(_iDescriptionTexts[k][i]), _achievements[k][i].condition);
            }
        }
    }

    /// <summary>
    /// Distance and score change every frame, the lifetime values at each game over.
    /// </summary>
    void Update()
    {
        // Distances, score and lifetime coins are polled each frame; the other kinds are checked
        // only when their Add method runs.
        Check(distanceInOneGame, UIController.Instance.distanceRun);
        Check(distanceLifetime, UIController.Instance.distanceRunLifetime);
        Check(scoreInOneGame, UIController.Instance.score);
        Check(coinsLifetime, UIController.Instance.coinsCollectedLifetime);
        _bCanCheckRanWithoutAnyCoin = Check(ranWithoutAnyCoin, distanceWithoutAnyCoin);
        _bCanCheckRanWithoutPoweUp = Check(ranWithoutPowerUp, distanceWithoutPowerUp);
        _bCanCheckRanWithoutTripping = Check(ranWithoutTripping, distanceWithoutTripping);
    }

    void OnApplicationFocus(bool focus)
    {
        // Progress is saved when focus is lost as well as on quit.
        if (!focus)
        {
            SaveData();
        }
    }

    void OnApplicationQuit()
    {
        SaveData();
    }

    /// <summary>
    /// Completes, once, each entry whose condition the value reaches: trophy, banner (which
    /// raises the multiplier) and sound. Returns whether an entry is still to complete.
    /// </summary>
    private bool Check(AchievementData[] achievements, float value)
    {
        // An entry completes at most once because completed ones are skipped. With conditions 500,
        // 1000 and 2000 and a value of 1200, the first two complete, each with its own banner and
        // sound, and true is returned for the third; an empty array returns false.
        bool left = false;
        for (int i = 0; i < achievements.Length; i++)
        {
            if (!achievements[i].isCompleted && value >= achievements[i].condition)
            {
                achievements[i].SetToComplete();
                UIController.Instance.AchievementCompletedIn(achievements[i].nameOfAchievement.text, achievements[i].textInside.text);
                AudioControllerScript.Instance.PlayAchievement();
            }
            left |= !achievements[i].isCompleted;
        }
        return left;
    }

    /// <summary>
    /// Called as each game starts, so it also clears the abilities used in one game.
    /// </summary>
    public void AddPlayedGame()
    {
        // The count rises before the check, so the tenth game completes an entry with condition
        // 10.
        iNumberOfGames++;
        _iAbilitiesUsedInGame = 0;
        Check(gamesPlayed, iNumberOfGames);
    }

    public void AddAbilityUse()
    {
        abilitiesUsed++;
        _iAbilitiesUsedInGame++;
        // One use counts toward both the per-game kind and the lifetime kind.
        Check(abilitiesInOneGame, _iAbilitiesUsedInGame);
        Check(abilitiesLifetime, abilitiesUsed);
    }

    /// <summary>
    /// A power-up reached its last upgrade level.
    /// </summary>
    public void AddBoughtPowerUp()
    {
        _iBoughtPowerUps++;
        Check(powerUpsFullyUpgraded, _iBoughtPowerUps);
    }

    public void AddBoughtSkin()
    {
        _iBoughtSkins++;
        Check(skinsBought, _iBoughtSkins);
    }

    public void AddCloseUp()
    {
        numberOfcloseUpsWithChaser++;
        Check(closeUpsInOneGame, numberOfcloseUpsWithChaser);
    }

    /// <summary>
    /// Called after UIController has added the coins of the game.
    /// </summary>
    public void AddCoins()
    {
        Check(coinsInOneGame, UIController.Instance.coinsCollected);
    }

    public void AddFallingToWater()
    {
        _iFallsIntoWater++;
        Check(fallsIntoWater, _iFallsIntoWater);
    }

    public void AddHeadStart()
    {
        usedHeadstarts++;
        Check(headstartsUsed, usedHeadstarts);
    }

    public void AddIdol()
    {
        collectedIdolsInGame++;
        Check(idolsInOneGame, collectedIdolsInGame);
    }

    public void AddInvulnerability()
    {
        collectedInvulnerabilitisInGame++;
        Check(invulnerabilitiesInOneGame, collectedInvulnerabilitisInGame);
    }

    public void AddMagnet()
    {
        collectedMagnetsInGame++;
        Check(magnetsInOneGame, collectedMagnetsInGame);
    }

    public void AddMissedPowerUp()
    {
        numberOfMissedPowerUp++;
        Check(missedPowerUpsInOneGame, numberOfMissedPowerUp);
    }

    public void AddRessurection()
    {
        usedRessurections++;
        Check(ressurectionsUsed, usedRessurections);
    }

    public void DieWithMagnet()
    {
        // Passes 1, so every uncompleted entry whose condition is 1 or less completes.
        Check(gameOverWithMagnet, 1);
    }

    /// <summary>
    /// Saves the lifetime counts and the completed achievements, the latter as the text indices
    /// of their names, e.g. "50 52 105".
    /// </summary>
    public void SaveData()
    {
        // Per-game counts are not saved.
        PlayerPrefs.SetInt("NumberOfGames", iNumberOfGames);
        PlayerPrefs.SetInt("AbilitiesUsed", abilitiesUsed);
        PlayerPrefs.SetInt("UsedHeadstarts", usedHeadstarts);
        PlayerPrefs.SetInt("UsedRessurections", usedRessurections);
        PlayerPrefs.SetInt("BoughtPowerUps", _iBoughtPowerUps);
        PlayerPrefs.SetInt("BoughtSkins", _iBoughtSkins);
        PlayerPrefs.SetInt("FallsIntoWater", _iFallsIntoWater);
        // The list is rebuilt from every entry's isCompleted, so completions loaded in Awake are
        // written back too; Trim drops the trailing space.
        string completed = string.Empty;
        for (int k = 0; k < _achievements.Length; k++)
        {
            for (int i = 0; i < _achievements[k].Length; i++)
            {
                if (_achievements[k][i].isCompleted)
                {
                    completed += _iNameTexts[k][i] + " ";
                }
            }
        }
        PlayerPrefs.SetString("Achievements", completed.Trim());
    }
}
