using UnityEngine;
using System.Collections;

/// <summary>
/// Maps tile coordinates to world positions, linearly, so step directions convert the same way.
/// </summary>
public class MapRenderer : MonoBehaviour
{
	public float tileSize = 100.0f;

	public Vector3 ConvertToRealPosition(MapCoordinate coordinate)
	{
		return new Vector3(coordinate.x * tileSize, coordinate.y * tileSize, 0);
	}

	public MapCoordinate ConvertToCoordinates(Vector3 position)
	{
		return new MapCoordinate(Mathf.RoundToInt(position.x / tileSize), Mathf.RoundToInt(position.y / tileSize));
	}

	/// <summary>
	/// Lifts the tile by height and lets it fall back to where it was over duration; isMoving is
	/// set meanwhile.
	/// </summary>
	public static IEnumerator TileBob(Transform tile, float duration, float height)
	{
		TileInstance tileInstance = tile.GetComponent<TileInstance>();
		Vector3 start = tile.localPosition;
		tileInstance.isMoving = true;
		for (float t = 0; t < duration; t += Time.deltaTime) {
			tile.localPosition = start + new Vector3(0, height * (float)System.Math.Sin(System.Math.PI * t / duration), 0);
			yield return null;
		}
		tile.localPosition = start;
		tileInstance.isMoving = false;
	}
}
