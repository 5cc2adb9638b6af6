using UnityEngine;

public class TileInstance : MonoBehaviour
{
	public MapCoordinate coordinates;
	public bool isMoving;
	public TerrainTypeData terrainData;

	/// <summary>
	/// The object standing on this tile, or null.
	/// </summary>
	public GameObject placeableObjectInstance;

	/// <summary>
	/// The terrain's mask; 0 when includeObject is set and an object stands here.
	/// </summary>
	public int GetMovementMask(bool includeObject)
	{
		if (includeObject && placeableObjectInstance != null) {
			return 0;
		}
		return terrainData.movementMask;
	}
}
