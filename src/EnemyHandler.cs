using UnityEngine;

public class EnemyHandler
{
	/// <summary>
	/// The enemy at the coordinate; followers only when includeFollowers is set.
	/// </summary>
	public EnemyInstance GetEnemy(MapCoordinate coordinate, bool includeFollowers)
	{
		foreach (GameObject enemyObject in GameObject.FindGameObjectsWithTag("Enemy")) {
			EnemyInstance enemy = enemyObject.GetComponent<EnemyInstance>();
			if (enemy.location == coordinate && (includeFollowers || !enemy.isFollower)) {
				return enemy;
			}
		}
		return null;
	}
}
