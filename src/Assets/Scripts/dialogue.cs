/// <summary>
/// An enum with one named value, BossUp, equal to 10.
/// </summary>
public enum dialogue
{
	BossUp = 10
}
