/// <summary>
/// Four directions, numbered from Forward at 0 to Left at 3.
/// </summary>
public enum PlayerDirection
{
	Forward,
	Right,
	Backward,
	Left
}
