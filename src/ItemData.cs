/*
 * Asset listing the effects HeroInstance applies when this item is used.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemData : ScriptableObject
{
	public List<Effect> effects = new List<Effect>();
}
