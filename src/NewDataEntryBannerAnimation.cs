/// <summary>
/// One static flag, justLeveledUpResearch, false until something sets it.
/// </summary>
public class NewDataEntryBannerAnimation
{
	public static bool justLeveledUpResearch;
}
