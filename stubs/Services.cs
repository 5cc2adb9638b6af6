// Stand-ins for outside services (plain): the Chartboost ad service, the Twitter plug-in and the
// platform achievements service. None of them reaches the network.
using System.Collections.Generic;
using UnityEngine;

namespace Chartboost
{
	public static class CBBinding
	{
		public static bool initialized;

		public static void init()
		{
			initialized = true;
			Debug.Log("Ad service initialised");
		}
	}
}

public class Twitter
{
	public static Twitter instance = new Twitter();
	public bool IsBinded;
}

// Records the progress reported for each achievement id.
public class SocialPlatformManager : MonoBehaviour
{
	public Dictionary<string, float> reported = new Dictionary<string, float>();

	public void ReportAchievement(float progress, string id)
	{
		reported[id] = progress;
		Debug.Log("Achievement " + id + ": " + progress);
	}
}
