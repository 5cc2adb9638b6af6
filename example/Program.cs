// Plays Unity's part: builds the bootstrap scene in code, runs frames until the title screen
// loads, and prints what the boot decided. Optional argument: the screen height (default 1080).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (!Boot(args.Length > 0 ? int.Parse(args[0]) : 1080)) {
			Console.WriteLine("The title screen did not load.");
			return 1;
		}
		Host.Quit();
		Console.WriteLine("level loaded: " + Application.loadedLevelName);
		Console.WriteLine("tk2d platform: " + tk2dSystem.CurrentPlatform);
		Console.WriteLine("SceneLoader.isHD: " + SceneLoader.isHD);
		Console.WriteLine("gekkoEventOn: " + SceneLoader.gekkoEventOn);
		Console.WriteLine("currentSpecialEvent: " + SceneLoader.currentSpecialEvent);
		Console.WriteLine("cached settings file: " + File.Exists(Application.persistentDataPath + "/globalvars.sav"));
		return 0;
	}

	/// <summary>
	/// The bootstrap scene: a BootStrapManager and an inactive AudioManager object as its
	/// audioInitPrefab. Returns whether the title screen loaded within 3000 frames.
	/// </summary>
	public static bool Boot(int screenHeight)
	{
		Screen.height = screenHeight;
		GameObject audioInit = new GameObject("AudioInit");
		audioInit.AddComponent<AudioManager>();
		audioInit.SetActive(false);

		BootStrapManager boot = new GameObject("BootStrap").AddComponent<BootStrapManager>();
		boot.audioInitPrefab = audioInit;
		boot.supportedEventNames = new List<string> { "Winter", "Halloween" };

		for (int frame = 0; frame < 3000 && Application.loadedLevelName != "titlescreen"; frame++) {
			Host.Frame();
		}
		return Application.loadedLevelName == "titlescreen";
	}
}
