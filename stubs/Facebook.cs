// Stand-in for the Facebook SDK (social sign-in, plain): Init answers at once, nobody is logged in,
// and PublishInstall only counts and answers.
using System;

public class FBResult
{
	public string Text;

	public FBResult(string text)
	{
		Text = text;
	}
}

public static class FB
{
	public static object FacebookImpl;
	public static int installsPublished;

	public static bool IsLoggedIn { get { return false; } }

	public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
	{
		FacebookImpl = new object();
		onInitComplete();
	}

	public static void PublishInstall(Action<FBResult> callback)
	{
		installsPublished++;
		callback(new FBResult("install published"));
	}
}
