using UnityEngine;

/// <summary>
/// A singleton that gives the texts of the TextConfigData table (Resources) in the system language.
/// Texts that take a number hold {0}.
/// </summary>
public class LanguageControllerScript : MonoBehaviour {
	public static LanguageControllerScript Instance;

	private TextConfigData _textConfig;
	private int _iLanguage;

	void Awake()
	{
		Instance = this;
		_textConfig = Resources.Load<TextConfigData>("TextConfigData");
		switch (Application.systemLanguage)
		{
			case SystemLanguage.German:
				_iLanguage = _textConfig.DE;
				break;
			case SystemLanguage.French:
				_iLanguage = _textConfig.FR;
				break;
			case SystemLanguage.Portuguese:
				_iLanguage = _textConfig.PT;
				break;
			case SystemLanguage.Spanish:
				_iLanguage = _textConfig.ES;
				break;
			case SystemLanguage.Italian:
				_iLanguage = _textConfig.IT;
				break;
			default:
				_iLanguage = _textConfig.EN;
				break;
		}
	}

	public string GetText(int index)
	{
		return _textConfig.allTexts[index].texts[_iLanguage];
	}

	public string GetBestDistanceText()
	{
		return GetText(_textConfig.iNewBestDistance);
	}

	public string GetBestScoreText()
	{
		return GetText(_textConfig.iNewBestScore);
	}

	public string GetBuy()
	{
		return GetText(_textConfig.iBuy);
	}

	public string GetSelect()
	{
		return GetText(_textConfig.iSelect);
	}

	public string GetClaim()
	{
		return GetText(_textConfig.iClaim);
	}

	public string GetDailyBonus()
	{
		return GetText(_textConfig.iDailyBonus);
	}

	public string GetFullyUpgradedText()
	{
		return GetText(_textConfig.iFullyUpgraded);
	}

	public string GetMultiplierInfo(int multiplier)
	{
		return string.Format(GetText(_textConfig.iMultiplierInfo), multiplier);
	}

	/// <summary>
	/// The texts of the tutorial's message stages 0 to 4 (UIController's stages 0, 2, 4, 6 and 7).
	/// </summary>
	public string GetNextTutorialStage(int stage)
	{
		switch (stage)
		{
			case 0:
				return GetText(_textConfig.Welcome);
			case 1:
				return GetText(_textConfig.Nice) + " " + GetText(_textConfig.PrepareToJumpOverObstacle);
			case 2:
				return GetText(_textConfig.Great) + " " + GetText(_textConfig.PrepareToSlideUnderObstacle);
			case 3:
				return GetText(_textConfig.Excellent) + " " + GetText(_textConfig.OneLastThing);
			default:
				return GetText(_textConfig.WellDone);
		}
	}

	public string GetTutorialFailMessage()
	{
		return GetText(_textConfig.NeverMind);
	}

	/// <summary>
	/// value is the idol's current worth in coins.
	/// </summary>
	public string GetIdolUpgradeText(int value)
	{
		return string.Format(GetText(_textConfig.IncreaseIdolValue), value);
	}

	/// <summary>
	/// What UpgradeMagnet buys at this level: 0 unlocks, 2 doubles, 4 triples, the others add duration.
	/// </summary>
	public string GetMagnetUpgradeText(int level)
	{
		if (level == 0)
			return GetText(_textConfig.UnlockCoinMagnet);
		if (level == 2)
			return GetText(_textConfig.CoinMagnetDoubles);
		if (level == 4)
			return GetText(_textConfig.CoinMagnetTriples);
		return GetText(_textConfig.IncreaseMagnetDuration);
	}

	/// <summary>
	/// distance is the current invulnerability distance in meters.
	/// </summary>
	public string GetInvulnerabilityUpgradeText(int level, float distance)
	{
		if (level == 0)
			return string.Format(GetText(_textConfig.UnlockInvulnerability), distance);
		return string.Format(GetText(_textConfig.IncreaseInvulnerabilityDuration), distance);
	}

	/// <summary>
	/// distance is where double coins (levels 0-1) or triple coins (later) start.
	/// </summary>
	public string GetCoinsUpgradeText(int level, float distance)
	{
		if (level <= 1)
			return string.Format(GetText(_textConfig.SilverCoinsStart), distance);
		return string.Format(GetText(_textConfig.GoldenCoinStart), distance);
	}

	/// <summary>
	/// The special ability each skin gives (see UIController.ChangeAndyTexture).
	/// </summary>
	public string GetCurrentSkinsUpgrade(int skin)
	{
		switch (skin)
		{
			case 0:
				return GetText(_textConfig.BonusIdol);
			case 1:
				return GetText(_textConfig.AllCoinsGolden);
			case 2:
				return GetText(_textConfig.BonusMagnet);
			case 3:
				return GetText(_textConfig.BonusInvulnerability);
			default:
				return GetText(_textConfig.BonusRevive);
		}
	}

	/// <summary>
	/// The bonus each accessory gives (UIController.ScoreMenuIn, SpawnerScript's power-up luck);
	/// accessory 0 is none and has no text.
	/// </summary>
	public string GetCurrentAssetsUpgrade(int asset)
	{
		switch (asset)
		{
			case 1:
				return GetText(_textConfig.ScoreBonus);
			case 2:
				return GetText(_textConfig.CoinBonus);
			case 3:
				return GetText(_textConfig.iHigherLuck);
			case 4:
				return GetText(_textConfig.i5ScoreAndCoinsBonus);
			case 5:
				return GetText(_textConfig.i10ScoreAndCoinsBonus);
			case 6:
				return GetText(_textConfig.i15ScoreAndCoinsAndLuckBonus);
			default:
				return "";
		}
	}
}
