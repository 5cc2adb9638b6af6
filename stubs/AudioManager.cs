// Stand-in for the game's sound layer over its sound middleware (a device, plain): each event is
// recorded in events and logged.
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;
	public static List<string> events = new List<string>();

	void Awake()
	{
		instance = this;
	}

	public static void TriggerEvent(string eventName, GameObject source)
	{
		Record(eventName);
	}

	public static void StopAmbientSound()
	{
		Record("StopAmbientSound");
	}

	public static void StopExploreMusic()
	{
		Record("StopExploreMusic");
	}

	static void Record(string eventName)
	{
		events.Add(eventName);
		Debug.Log("Sound event: " + eventName);
	}
}
