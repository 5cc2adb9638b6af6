public class DataLogManager
{
	/// <summary>
	/// The save file in persistentDataPath.
	/// </summary>
	public static string SaveFileName = "datalog.sav";
}
