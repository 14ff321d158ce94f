/// <summary>
/// Two quality settings, where LOW is 0 and HIGH is 1.
/// </summary>
public enum QualityMode
{
	LOW,
	HIGH
}
