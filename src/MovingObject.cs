using UnityEngine;

public class MovingObject : LocatableObject
{
	/// <summary>
	/// A tile can be entered when its movement mask shares a bit with this one.
	/// </summary>
	public int movementMask = 1;
}
