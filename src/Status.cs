using UnityEngine;

/// <summary>
/// Something that happened to the hero in a run. The obituary takes its wording from the
/// localization keys named after the asset.
/// </summary>
public class Status : ScriptableObject
{
	public string statusName;
	public string obitPhrase;
	public string obitAdjective = "";
	public int obitWeight;
}
