using UnityEngine;

public class MapInstance : MonoBehaviour
{
	public Fog fog = new Fog();

	/// <summary>
	/// The teleporter's parent is the tile it stands on.
	/// </summary>
	public GameObject teleporter;

	/// <summary>
	/// The child tile at the coordinate, or null off the map.
	/// </summary>
	public TileInstance GetTile(MapCoordinate coordinate)
	{
		foreach (Transform child in transform) {
			TileInstance tile = child.GetComponent<TileInstance>();
			if (tile != null && tile.coordinates == coordinate) {
				return tile;
			}
		}
		return null;
	}
}
