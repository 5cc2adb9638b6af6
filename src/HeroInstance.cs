using UnityEngine;
using System.Collections.Generic;

public class HeroInstance : MovingObject
{
	public int levelDepth;
	public int level = 1;
	public int scrap;
	public int totalTiles;
	public float crystalReward;
	public string heroName = string.Empty;
	public string gender = "male";

	public bool distanceHighScore;
	public bool xpHighScore;
	public bool scrapHighScore;

	public List<StatusInstance> statusList = new List<StatusInstance>();
	public List<BuffInstance> buffs = new List<BuffInstance>();

	public ItemInstance SelectedItem;
	public bool isUsingItemAbility;

	/// <summary>
	/// Set by input; the next TurnHandler.AdvanceTurn carries it out.
	/// </summary>
	private System.Action nextAction;

	/// <summary>
	/// The crystal total, kept in PlayerPrefs.
	/// </summary>
	public int Crystal {
		get { return PlayerPrefs.GetInt("Crystal"); }
		set { PlayerPrefs.SetInt("Crystal", value); }
	}

	public void AddBuff(BuffInstance buff)
	{
		buffs.Add(buff);
		buff.Apply();
	}

	public void SetMoveAction(MapCoordinate destination)
	{
		nextAction = () => StepToward(destination);
	}

	/// <summary>
	/// The item's effects go to the target and the item is used up.
	/// </summary>
	public void SetUseItemAction(GameObject target)
	{
		ItemInstance item = SelectedItem;
		nextAction = () => {
			ApplyItem(item, target);
			SelectedItem = null;
		};
	}

	/// <summary>
	/// The item's ability applies the same effects and keeps the item.
	/// </summary>
	public void SetUseItemAbilityAction(GameObject target)
	{
		ItemInstance item = SelectedItem;
		nextAction = () => ApplyItem(item, target);
	}

	public void OnEdgeClicked(MapCoordinate coordinate)
	{
		GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRootManager>().ShowMessage(Localization.instance.Get("worldText_mapEdge"), transform.position, false);
	}

	public void PerformAction()
	{
		System.Action action = nextAction;
		nextAction = null;
		if (action != null) {
			action();
		}
	}

	private void ApplyItem(ItemInstance item, GameObject target)
	{
		foreach (Effect effect in item.itemData.effects) {
			effect.OnEffectApplied(target, gameObject);
		}
	}

	/// <summary>
	/// One step (of eight directions) toward the destination, onto a tile this hero can enter.
	/// The coordinate and the eight around it are revealed, the map's edge too; each newly revealed
	/// tile counts in totalTiles.
	/// </summary>
	private void StepToward(MapCoordinate destination)
	{
		MapCoordinate next = new MapCoordinate(location.x + System.Math.Sign(destination.x - location.x), location.y + System.Math.Sign(destination.y - location.y));
		GameObject mapObject = GameObject.FindGameObjectWithTag("Map");
		MapInstance map = mapObject.GetComponent<MapInstance>();
		TileInstance tile = map.GetTile(next);
		if (next == location || tile == null || (tile.GetMovementMask(true) & movementMask) == 0) {
			return;
		}
		location = next;
		transform.position = mapObject.GetComponent<MapRenderer>().ConvertToRealPosition(next);
		for (int x = -1; x <= 1; x++) {
			for (int y = -1; y <= 1; y++) {
				MapCoordinate near = new MapCoordinate(next.x + x, next.y + y);
				if (map.fog.Reveal(near) && map.GetTile(near) != null) {
					totalTiles++;
				}
			}
		}
	}
}
