/// <summary>
/// Five ability kinds, numbered from Idol at 0 to CoinUpgrade at 4.
/// </summary>
public enum PlayerAbility
{
	Idol,
	Magnet,
	Invulnerability,
	Immortality,
	CoinUpgrade
}
