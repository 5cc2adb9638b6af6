/// <summary>
/// Holds one static, writable flag marking a release build, starting false.
/// </summary>
public class BuildInfo
{
	public static bool isReleaseBuild = false;
}
