using UnityEngine;
using System.Collections.Generic;

public class TurnHandler
{
	public bool lockTurn;
	public bool turnStillProcessing;

	/// <summary>
	/// The hero carries out its action, then each buff on the hero and on the enemies ticks once.
	/// </summary>
	public void AdvanceTurn()
	{
		turnStillProcessing = true;
		HeroInstance hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>();
		hero.PerformAction();
		TickBuffs(hero.buffs);
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) {
			TickBuffs(enemy.GetComponent<EnemyInstance>().buffs);
		}
		turnStillProcessing = false;
	}

	private void TickBuffs(List<BuffInstance> buffs)
	{
		foreach (BuffInstance buff in buffs.ToArray()) {
			if (!buff.Tick()) {
				buffs.Remove(buff);
			}
		}
	}
}
