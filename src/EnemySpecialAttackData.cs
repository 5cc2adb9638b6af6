/*
 * Holds an enemy special attack's settings and applies it: effects run in list order on the
 * target, then each buff becomes a new buff sent to the target by message.
 */
using UnityEngine;
using System.Collections.Generic;
public class EnemySpecialAttackData : ScriptableObject
{
    public string refID;
    public string specialName;
    [Multiline]
    public string description;
    public int activationChance;
    public List<Effect> effects;
    public List<BuffData> buffs;
    public TargetType targetType;

    public void OnEffectApplied(GameObject target, GameObject src)
    {
        if (target == null)
        {
            Debug.Log("Target is null?!");
        }
        foreach (Effect effect in effects)
        {
            if (effect == null)
            {
                Debug.Log("Effect is null!");
                // A null entry ends the loop, so effects after it are skipped.
                break;
            }
            effect.OnEffectApplied(target, src);
        }
        // A null target gets no buffs.
        if (target == null)
        {
            return;
        }
        foreach (BuffData buff in buffs)
        {
            // Objects without an AddBuff receiver ignore the message instead of raising an error.
            target.SendMessage("AddBuff", new BuffInstance(buff, target, src), SendMessageOptions.DontRequireReceiver);
        }
    }
}
