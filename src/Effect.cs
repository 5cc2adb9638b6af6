using UnityEngine;

/// <summary>
/// Something an item, buff or event does to a target. The base does nothing.
/// </summary>
public class Effect : ScriptableObject
{
	public virtual void OnEffectApplied(GameObject target, GameObject src = null)
	{
	}

	public virtual void OnEffectTick(GameObject target, GameObject src = null)
	{
	}

	public virtual void OnEffectExpiration(GameObject target, GameObject src = null)
	{
	}
}
