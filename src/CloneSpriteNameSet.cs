/*
 * Holds one clone's sprite names and atlas name; Serializable so Unity shows it in the Inspector,
 * with body-part names hidden.
 */
using UnityEngine;

[System.Serializable]
public class CloneSpriteNameSet
{
    public string uiHead;
    public string id = "A";
    [HideInInspector]
	public string frontTorso;
	[HideInInspector]
	public string frontHead;
	[HideInInspector]
	public string backHead;
	[HideInInspector]
	public string frontHair;
	[HideInInspector]
	public string backHair;
	[HideInInspector]
	public string ponytail;
	public string atlasName;
}
