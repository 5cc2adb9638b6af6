/*
 * Terrain asset whose movementMask a tile hands to movement checks.
 */
using UnityEngine;

public class TerrainTypeData : ScriptableObject
{
	public bool tileBobs;
	public int movementMask = 1;
}
