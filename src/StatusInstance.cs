/// <summary>
/// A hero's record of one Status, kept in HeroInstance.statusList.
/// </summary>
public class StatusInstance
{
	public Status statusData;
}
