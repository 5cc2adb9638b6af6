/*
 * Simulates screen presses to check how the hero's taps and holds resolve. The outcomes checked
 * are a one-tile move toward a revealed target, an item used on the hero, an enemy or a tile, an
 * OnClicked message to an enemy or to a tile's object, the blocked marker, or nothing when the UI
 * catches the press or the turn is locked. The constructor rebuilds one scene per test. Press
 * turns tile coordinates into screen pixels, and Click wraps Press with idle frames and a release.
 * The hero's counting buff stands in for a turn counter in the assertions.
 */
using UnityEngine;
using Xunit;

public class InputTest : GameTest
{
	HeroInstance hero;
	MapInstance map;
	InputHandler input;
	UIRootManager uiRoot;
	Recorder targetSystem;
	/// <summary>
	/// Its ticks are read as the number of turns the clicks advanced, so one move gives 1.
	/// </summary>
	CountingEffect heroBuff = ScriptableObject.CreateInstance<CountingEffect>();
	TerrainTypeData bobbing = ScriptableObject.CreateInstance<TerrainTypeData>();

	// A 6 x 3 map whose tile (4, 1) is blocked and (2, 2) bobs; the hero on (1, 1) with a buff;
	// the main camera maps a screen pixel to a world unit, the UI camera looks far to the right.
	public InputTest()
	{
		// Tagged so the turn-lock test can find it by tag and reach its TurnHandler.
		Add<SceneLoader>("SceneLoader", "SceneLoader");
		map = Add<MapInstance>("Map", "Map");
		map.gameObject.AddComponent<MapRenderer>();
		TerrainTypeData ground = ScriptableObject.CreateInstance<TerrainTypeData>();
		TerrainTypeData wall = ScriptableObject.CreateInstance<TerrainTypeData>();
		// A movement mask of 0 is what the blocked-tile test depends on: clicking (4, 1) shows the
		// marker and passes no turn.
		wall.movementMask = 0;
		bobbing.tileBobs = true;
		// Tiles exist only for x 0 to 5 and y 0 to 2, so (-1, 1) in the edge test lies off the
		// map.
		for (int x = 0; x < 6; x++) {
			for (int y = 0; y < 3; y++) {
				TileInstance tile = Add<TileInstance>("Tile", parent: map);
				tile.coordinates = new MapCoordinate(x, y);
				tile.terrainData = x == 4 && y == 1 ? wall : x == 2 && y == 2 ? bobbing : ground;
			}
		}
		hero = Add<HeroInstance>("Hero", "Hero");
		hero.location = new MapCoordinate(1, 1);
		BuffData buff = ScriptableObject.CreateInstance<BuffData>();
		buff.effects.Add(heroBuff);
		buff.duration = 100;
		// A 100-turn duration keeps the buff alive through the at most 8 turns any test here
		// produces, so its tick count stays usable.
		hero.AddBuff(new BuffInstance(buff, hero.gameObject, null));

		Camera camera = Add<Camera>("MainCamera", "MainCamera");
		camera.orthographicSize = 540;
		input = camera.gameObject.AddComponent<InputHandler>();
		uiRoot = Add<UIRootManager>("UIRoot", "UIRoot");
		Camera uiCamera = Add<Camera>("Camera", parent: uiRoot);
		uiCamera.orthographicSize = 540;
		// Through this camera the same screen pixel lands near world x 10000, far from every tile.
		uiCamera.transform.position = new Vector3(10000, 0, 0);
		// Press(8, 0) sends pixel 960 + 8 × 100 = 1760, which is 800 past the screen centre, and
		// that lands on this collider through the UI camera.
		Add<Collider>("Button", parent: uiRoot).transform.position = new Vector3(10000 + 800, 0, 0);
		uiRoot.blockedMarker = Add<Transform>("Blocked", parent: uiRoot).gameObject;
		uiRoot.messageLabel = Add<UILabel>("Message", parent: uiRoot);
		uiRoot.nonEssentialPanels.Add(Add<Transform>("Inventory", parent: uiRoot).gameObject);
		// Marker and message start hidden so the tests can read activeSelf as "shown by the
		// click".
		uiRoot.blockedMarker.SetActive(false);
		uiRoot.messageLabel.gameObject.SetActive(false);
		targetSystem = Add<Recorder>("TargetSystem");
		// One frame lets the scene update once before any test acts.
		Frames(1);
	}

	void Press(int x, int y)
	{
		// Tile (x, y) becomes pixel (960 + 100x, 540 + 100y), which is world (100x, 100y) at one
		// unit per pixel. For example, tile (2, 1) gives world (200, 100), the hero position
		// asserted after a step.
		Host.Press(new Vector3(960 + x * 100, 540 + y * 100, 0));
	}

	void Click(int x, int y, int idleFrames = 20)
	{
		// Idling first and releasing after one held frame makes each call a single tap. The hold
		// test calls Press directly so the press stays down.
		Frames(idleFrames);
		Press(x, y);
		Frames(1);
		Host.Release();
	}

	ItemInstance SelectItem(CountingEffect effect)
	{
		ItemData data = ScriptableObject.CreateInstance<ItemData>();
		data.effects.Add(effect);
		// A fresh ItemData holding only the given effect means effect.targets records exactly this
		// item's uses.
		hero.SelectedItem = new ItemInstance { itemData = data };
		return hero.SelectedItem;
	}

	[Fact]
	public void ClickOnARevealedTileTwoAwayStepsTheHeroOneTileAndAdvancesTheTurn()
	{
		// Only the target is revealed, yet the hero steps one tile toward it, from (1, 1) to (2,
		// 1). Afterward (1, 0) is no longer fully fogged while the wall at (4, 1) still is.
		map.fog.Reveal(new MapCoordinate(3, 1));
		Click(3, 1);
		Assert.Equal(new MapCoordinate(2, 1), hero.location);
		Assert.Equal(new Vector3(200, 100, 0), hero.transform.position);
		Assert.Equal(8, hero.totalTiles);
		Assert.False(map.fog.IsTotallyFoggedAtCoordinate(new MapCoordinate(1, 0)));
		Assert.True(map.fog.IsTotallyFoggedAtCoordinate(new MapCoordinate(4, 1)));
		Assert.Equal(1, heroBuff.ticks);
		Assert.False(uiRoot.nonEssentialPanels[0].activeSelf);
	}

	[Fact]
	public void ClickOnAFoggedTileDropsTheItemAndMoves()
	{
		// (1, 2) is never revealed, but the click still moves the hero there and drops the
		// selected item without using it.
		SelectItem(ScriptableObject.CreateInstance<CountingEffect>());
		Click(1, 2);
		Assert.Null(hero.SelectedItem);
		Assert.Equal(new MapCoordinate(1, 2), hero.location);
	}

	[Fact]
	public void UiHitsAndALockedTurnLeaveTheMapAlone()
	{
		// This press is taken by the UI button. The next click is stopped by the turn lock, so
		// neither click moves the hero, ticks the buff or shows the marker.
		Click(8, 0);
		SceneLoader sceneLoader = GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>();
		sceneLoader.TurnHandler.lockTurn = true;
		Click(1, 2);
		Assert.Equal(new MapCoordinate(1, 1), hero.location);
		Assert.Equal(0, heroBuff.ticks);
		Assert.False(uiRoot.blockedMarker.activeSelf);
	}

	[Fact]
	public void HoldingRepeatsMovesEveryFifthOfASecondAndOwnTileClicksEveryHalf()
	{
		for (int x = 0; x < 6; x++) {
			map.fog.Reveal(new MapCoordinate(x, 0));
		}
		hero.location = new MapCoordinate(0, 0);
		Frames(20);
		// Held from (0, 0) toward (5, 0) along the revealed row 0, 30 frames give five one-tile
		// moves and five ticks.
		Press(5, 0);
		Frames(30);
		Assert.Equal(5, heroBuff.ticks);
		Assert.Equal(new MapCoordinate(5, 0), hero.location);
		Host.Release();
		Frames(20);
		// The hero now stands on the pressed tile, and 45 held frames add only three ticks (5 →
		// 8), so own-tile repeats come slower than moves.
		Press(5, 0);
		Frames(45);
		Assert.Equal(8, heroBuff.ticks);
	}

	[Fact]
	public void SelectedItemGoesToTheHeroAnEnemyOrATile()
	{
		map.fog.Reveal(new MapCoordinate(1, 1));
		map.fog.Reveal(new MapCoordinate(3, 0));
		map.fog.Reveal(new MapCoordinate(0, 0));
		EnemyInstance enemy = Add<EnemyInstance>("Enemy", "Enemy");
		enemy.location = new MapCoordinate(3, 0);
		CountingEffect effect = ScriptableObject.CreateInstance<CountingEffect>();

		SelectItem(effect);
		// Without the item ability, using the item on the hero's own tile clears the selection.
		Click(1, 1);
		Assert.Null(hero.SelectedItem);
		// With isUsingItemAbility set, the item stays selected after each use, so one item reaches
		// the enemy at (3, 0) and then tile (0, 0).
		hero.isUsingItemAbility = true;
		ItemInstance item = SelectItem(effect);
		Click(3, 0);
		Click(0, 0);
		Assert.Same(item, hero.SelectedItem);
		// Targets are recorded in click order. Each of the three uses passes a turn, and the
		// target system receives three messages in all.
		Assert.Equal(new[] { hero.gameObject, enemy.gameObject, map.GetTile(new MapCoordinate(0, 0)).gameObject }, effect.targets);
		Assert.Equal(3, heroBuff.ticks);
		Assert.Equal(3, targetSystem.messages.Count);
	}

	[Fact]
	public void EnemiesGetTheClickButFollowersCountAsTheirTile()
	{
		map.fog.Reveal(new MapCoordinate(2, 1));
		map.fog.Reveal(new MapCoordinate(2, 0));
		// The Recorder on the enemy makes its OnClicked message visible. The follower gets none
		// because its click should count as a click on its tile.
		Recorder enemy = Add<Recorder>("Enemy", "Enemy");
		enemy.gameObject.AddComponent<EnemyInstance>().location = new MapCoordinate(2, 1);
		EnemyInstance follower = Add<EnemyInstance>("Follower", "Enemy");
		follower.location = new MapCoordinate(2, 0);
		follower.isFollower = true;

		// The enemy is adjacent, but clicking it sends OnClicked and leaves the hero on (1, 1).
		Click(2, 1);
		Assert.Equal(new[] { "OnClicked" }, enemy.messages);
		Assert.Equal(new MapCoordinate(1, 1), hero.location);
		// The follower's tile is entered diagonally from (1, 1). Both clicks tick the buff.
		Click(2, 0);
		Assert.Equal(new MapCoordinate(2, 0), hero.location);
		Assert.Equal(2, heroBuff.ticks);
	}

	[Fact]
	public void BlockedTilesShowTheMarkerOrPassTheClickToTheirObject()
	{
		map.fog.Reveal(new MapCoordinate(4, 1));
		map.fog.Reveal(new MapCoordinate(0, 1));
		// The marker lands on the wall's world position (400, 100), and no turn passes.
		Click(4, 1);
		Assert.True(uiRoot.blockedMarker.activeSelf);
		Assert.Equal(new Vector3(400, 100, 0), uiRoot.blockedMarker.transform.position);
		Assert.Equal(0, heroBuff.ticks);

		Recorder crate = Add<Recorder>("Crate");
		// Setting a placeable object on (0, 1) makes the click an OnClicked message to it. The
		// hero stays put, but a turn still passes.
		map.GetTile(new MapCoordinate(0, 1)).placeableObjectInstance = crate.gameObject;
		Click(0, 1);
		Assert.Equal(new[] { "OnClicked" }, crate.messages);
		Assert.Equal(new MapCoordinate(1, 1), hero.location);
		Assert.Equal(1, heroBuff.ticks);
	}

	[Fact]
	public void BobbingTileRisesAndFallsBack()
	{
		map.fog.Reveal(new MapCoordinate(2, 2));
		TileInstance tile = map.GetTile(new MapCoordinate(2, 2));
		Vector3 start = tile.transform.position;
		Click(2, 2);
		// Two frames after the click the tile is above its start, and ten more frames return it to
		// exactly the start position.
		Frames(2);
		Assert.True(tile.isMoving);
		Assert.True(tile.transform.position.y > start.y);
		Frames(10);
		Assert.False(tile.isMoving);
		Assert.Equal(start, tile.transform.position);
	}

	[Fact]
	public void ClickOffTheMapShowsTheEdgeMessage()
	{
		// Revealed like other targets; the click then shows the marker one tile left of column 0,
		// at world (-100, 100), together with the edge text.
		map.fog.Reveal(new MapCoordinate(-1, 1));
		Click(-1, 1);
		Assert.True(uiRoot.blockedMarker.activeSelf);
		Assert.Equal(new Vector3(-100, 100, 0), uiRoot.blockedMarker.transform.position);
		Assert.Equal("This is the edge of the map.", uiRoot.messageLabel.text);
		Assert.True(uiRoot.messageLabel.gameObject.activeSelf);
	}
}
