using UnityEngine;

public class BuffInstance
{
	public BuffData buffData;
	public GameObject target;
	public GameObject src;
	public int turnsLeft;

	public BuffInstance(BuffData buffData, GameObject target, GameObject src)
	{
		this.buffData = buffData;
		this.target = target;
		this.src = src;
		turnsLeft = buffData.duration;
	}

	public void Apply()
	{
		foreach (Effect effect in buffData.effects) {
			effect.OnEffectApplied(target, src);
		}
	}

	/// <summary>
	/// One turn: the effects tick; once the duration has run out they expire and this returns false.
	/// </summary>
	public bool Tick()
	{
		foreach (Effect effect in buffData.effects) {
			effect.OnEffectTick(target, src);
		}
		turnsLeft--;
		if (turnsLeft > 0) {
			return true;
		}
		foreach (Effect effect in buffData.effects) {
			effect.OnEffectExpiration(target, src);
		}
		return false;
	}
}
