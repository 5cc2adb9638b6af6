/*
 * Gives a component a map coordinate, which EnemyHandler and the hero's step compare by value.
 */
using UnityEngine;

public class LocatableObject : MonoBehaviour
{
	public MapCoordinate location;
}
