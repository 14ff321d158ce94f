/// <summary>
/// Fifteen platform kinds; SimpleStarter is 0 and the rest follow declaration order.
/// </summary>
public enum PlatformState
{
	SimpleStarter,
	Straight,
	Forward,
	Left,
	Right,
	T,
	Hole,
	HoleLeft,
	HoleRight,
	RockLeft,
	RockRight,
	RockT,
	WoodenLeft,
	WoodenRight,
	WoodenT
}
