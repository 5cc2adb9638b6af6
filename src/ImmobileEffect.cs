/*
 * Holds an enemy in place by setting its isStationary flag on apply and again on every tick,
 * leaving heroes untouched; on expiration the flag is cleared unless the enemy is immuneToRoot.
 */
using UnityEngine;
using gaia.rpg;

public class ImmobileEffect : Effect
{

	public ImmobileEffect () : base()
	{
	}

	public override void OnEffectApplied (GameObject target, GameObject src = null)
	{
		base.OnEffectApplied (target, src);
		if (target.tag == "Hero")
		{
			return;
		}else
			if (target.tag == "Enemy")
		{
			EnemyInstance enemy = target.GetComponent<EnemyInstance>();
			if (!enemy.isStationary)
			{
				enemy.isStationary = true;
			}
		}
	}

	public override void OnEffectTick(GameObject target, GameObject src = null)
	{
		// Repeats the apply step without src, so the flag is set again if it was cleared during
		// the effect.
		this.OnEffectApplied (target);
	}

	public override void OnEffectExpiration (GameObject target, GameObject src = null)
	{
		if (target.tag == "Enemy")
		{
			EnemyInstance enemy = target.GetComponent<EnemyInstance>();
			if (!enemy.immuneToRoot)
			{
				enemy.isStationary = false;
			}

		}

	
	}

}
