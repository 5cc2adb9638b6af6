using UnityEngine;
using System;
using System.IO;

public class SceneLoader : MonoBehaviour
{
	public static bool isHD;
	public static string currentSpecialEvent = string.Empty;
	public static string gekkoEventOn = "no";
	public static DateTime gekkoEventEndDate;

	public MissionInfo missionInfo = new MissionInfo();
	public bool thereIsConnection;
	public ScreenshotManager ScreenshotManager;
	public TurnHandler TurnHandler;

	private EnemyHandler enemyHandler;

	/// <summary>
	/// Makes the turn and enemy handlers and hands the InputHandler on the main camera the
	/// references it keeps hidden from the inspector.
	/// </summary>
	void Awake()
	{
		thereIsConnection = Application.internetReachability != NetworkReachability.NotReachable;
		TurnHandler = new TurnHandler();
		enemyHandler = new EnemyHandler();

		InputHandler input = Camera.main != null ? Camera.main.GetComponent<InputHandler>() : null;
		if (input != null) {
			GameObject map = GameObject.FindGameObjectWithTag("Map");
			input.heroInstance = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>();
			input.map = map.GetComponent<MapInstance>();
			input.mapRenderer = map.GetComponent<MapRenderer>();
			input.turnHandler = TurnHandler;
			input.enemyHandler = enemyHandler;
		}
	}

	public void SaveGlobalData()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Writes the hero's record of the run to persistentDataPath/fileName.
	/// </summary>
	public void SaveDataLog(string fileName)
	{
		HeroInstance hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>();
		File.WriteAllText(Application.persistentDataPath + "/" + fileName,
			"distance=" + hero.levelDepth + "\nlevel=" + hero.level + "\nscrap=" + hero.scrap + "\ntiles=" + hero.totalTiles + "\ncrystals=" + hero.Crystal + "\n");
	}
}

public class MissionInfo
{
	public MissionType missionType;
}

public enum MissionType
{
	Survival,
	Mission
}
