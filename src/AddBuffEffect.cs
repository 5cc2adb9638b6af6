/*
 * Runs the base effect, then adds a buff built from buff, target and source to the Hero-tagged
 * object's HeroInstance.
 */
using UnityEngine;

public class AddBuffEffect : EventOptionEffect
{
	public BuffData buff;
	
	public override void OnEffectApplied(GameObject target, GameObject src=null)
	{
		base.OnEffectApplied(target, src);
        GameObject heroObj = GameObject.FindGameObjectWithTag("Hero");
        HeroInstance hero = heroObj.GetComponent<HeroInstance>();

		hero.AddBuff(new BuffInstance(buff, target, src));


	}
}
