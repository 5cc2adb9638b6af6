/*
 * Grid coordinate compared by x and y, with a hash that agrees with that equality, so Fog's
 * HashSet finds revealed tiles by value.
 */
using UnityEngine;

[System.Serializable]
public struct MapCoordinate
{
	public int x;
	public int y;

	public MapCoordinate(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public static bool operator ==(MapCoordinate a, MapCoordinate b)
	{
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(MapCoordinate a, MapCoordinate b)
	{
		return !(a == b);
	}

	public override bool Equals(object other)
	{
		return other is MapCoordinate && this == (MapCoordinate)other;
	}

	public override int GetHashCode()
	{
		// Multiplication binds tighter than XOR, so (1, 2) gives 397 ^ 2 = 399.
		return x * 397 ^ y;
	}

	/// <summary>
	/// Steps between two coordinates when diagonal steps are allowed: max(|dx|, |dy|).
	/// </summary>
	public static int CalculateChebyshevDistanceBetweenCoordinates(MapCoordinate a, MapCoordinate b)
	{
		// Example: from (0, 0) to (3, -1) is 3 steps.
		return System.Math.Max(System.Math.Abs(a.x - b.x), System.Math.Abs(a.y - b.y));
	}
}
