using System.Collections.Generic;

/// <summary>
/// Every coordinate is fogged until the hero reveals it.
/// </summary>
public class Fog
{
	private HashSet<MapCoordinate> revealed = new HashSet<MapCoordinate>();

	public bool IsTotallyFoggedAtCoordinate(MapCoordinate coordinate)
	{
		return !revealed.Contains(coordinate);
	}

	/// <summary>
	/// Returns true when the coordinate was still fogged.
	/// </summary>
	public bool Reveal(MapCoordinate coordinate)
	{
		return revealed.Add(coordinate);
	}
}
