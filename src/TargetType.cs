/// <summary>
/// Whom a special attack is aimed at. The scripts name no value of it.
/// </summary>
public enum TargetType
{
}
