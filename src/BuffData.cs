/*
 * Lists a buff's effects, which tick once per turn until its duration runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffData : ScriptableObject
{
	public List<Effect> effects = new List<Effect>();

	/// <summary>
	/// In turns.
	/// </summary>
	public int duration = 1;
}
