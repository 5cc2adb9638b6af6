/*
 * Enemy state and its buffs: AddBuff applies a buff's effects at once, and each turn TurnHandler
 * ticks them and drops expired ones.
 */
using System.Collections.Generic;

public class EnemyInstance : MovingObject
{
	public int health;
	public int maxHealth;
	public bool isFollower;
	public bool isStationary;
	public bool immuneToRoot;

	public List<BuffInstance> buffs = new List<BuffInstance>();

	public void AddBuff(BuffInstance buff)
	{
		buffs.Add(buff);
		buff.Apply();
	}
}
