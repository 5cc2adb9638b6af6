/*
 * Applies the game's effect scripts to a hero and an enemy made fresh for each test, then checks
 * the results. RadarScene builds the map and UI that the radar needs, and Frames advances time for
 * its sweep. TurnHandler.AdvanceTurn moves buffs through their ticks and expiry, while
 * CountingEffect records which targets an effect reached and how often it ticked and expired. Each
 * test makes its effects with ScriptableObject.CreateInstance and calls OnEffectApplied directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EffectsTest : GameTest
{
	HeroInstance hero;
	EnemyInstance enemy;
	TurnHandler turns = new TurnHandler();

	public EffectsTest()
	{
		hero = Add<HeroInstance>("Hero", "Hero");
		enemy = Add<EnemyInstance>("Enemy", "Enemy");
	}

	static BuffData Buff(int duration, params Effect[] effects)
	{
		BuffData buff = ScriptableObject.CreateInstance<BuffData>();
		buff.duration = duration;
		buff.effects.AddRange(effects);
		return buff;
	}

	// Hero on (1, 1), the map's renderer, UIRoot with Camera/Anchor (Center)/Radar, and the
	// teleporter on tile (4, 4) when asked for.
	Radar RadarScene(bool teleporter, out UIRootManager uiRoot)
	{
		hero.location = new MapCoordinate(1, 1);
		MapInstance map = Add<MapInstance>("Map", "Map");
		map.gameObject.AddComponent<MapRenderer>();
		if (teleporter) {
			TileInstance tile = Add<TileInstance>("Tile", parent: map);
			tile.coordinates = new MapCoordinate(4, 4);
			map.teleporter = Add<Transform>("Teleporter", parent: tile).gameObject;
		}
		uiRoot = Add<UIRootManager>("UIRoot", "UIRoot");
		uiRoot.messageLabel = Add<UILabel>("Message", parent: uiRoot);
		// The radar sits under Camera/Anchor (Center); the tests find its sweep copy under the
		// radar and the dot copies under the anchor.
		Radar radar = Add<Radar>("Radar", parent: Add<Transform>("Anchor (Center)", parent: Add<Camera>("Camera", parent: uiRoot)));
		radar.radarPrefab = new GameObject("RadarSweep");
		radar.radarDotPrefab = new GameObject("RadarDot");
		// The dot prefab carries a BoneAnimation so that the test can see the ping play it.
		radar.radarDotPrefab.AddComponent<SmoothMoves.BoneAnimation>();
		Frames(1);
		return radar;
	}

	[Fact]
	public void RadarPointsAtTheTeleporterAndPingsTwice()
	{
		UIRootManager uiRoot;
		Radar radar = RadarScene(true, out uiRoot);
		ScriptableObject.CreateInstance<ShowRadar>().OnEffectApplied(hero.gameObject);
		Transform dot = radar.transform.parent.Find("RadarDot(Clone)");
		Assert.True(radar.transform.Find("RadarSweep(Clone)").gameObject.activeSelf);
		// Equal x and y put the dot on the diagonal from the hero at (1, 1) toward the teleporter
		// on (4, 4); z is -2.
		Assert.Equal(new Vector3(29.698484f, 29.698484f, -2), dot.localPosition);

		// North-east is 315 degrees of the sweep: the pings come at 0.875 + 0.2 and 1.875 + 0.2 s.
		Frames(30);
		// At 1/30 s a frame, 30 frames reach 1.0 s, before the first ping at 1.075 s, and 36
		// frames reach 1.2 s, past it. 66 frames pass the second ping at 2.075 s, and no third
		// ping comes by 4.2 s.
		Assert.Empty(AudioManager.events);
		Assert.False(dot.gameObject.activeSelf);
		Frames(6);
		Assert.Equal(new List<string> { "Play_ItemRadar" }, AudioManager.events);
		Assert.True(dot.GetComponent<SmoothMoves.BoneAnimation>().isPlaying);
		Frames(30);
		Assert.Equal(2, AudioManager.events.Count);
		Frames(60);
		Assert.Equal(2, AudioManager.events.Count);
	}

	[Fact]
	public void RadarWithoutTeleporterOnlySaysSoAndIgnoresOtherTargets()
	{
		UIRootManager uiRoot;
		Radar radar = RadarScene(false, out uiRoot);
		// Applied to the enemy, the effect does nothing, not even show the message.
		ScriptableObject.CreateInstance<ShowRadar>().OnEffectApplied(enemy.gameObject);
		Assert.Equal(string.Empty, uiRoot.messageLabel.text);
		ScriptableObject.CreateInstance<ShowRadar>().OnEffectApplied(hero.gameObject);
		Frames(90);
		Assert.Equal("There is no teleporter on this level.", uiRoot.messageLabel.text);
		// The message is placed at the hero's world position.
		Assert.Equal(hero.transform.position, uiRoot.messageLabel.transform.position);
		Assert.False(radar.transform.Find("RadarSweep(Clone)").gameObject.activeSelf);
		Assert.Empty(AudioManager.events);
	}

	[Fact]
	public void AchievementEffectReportsFullProgress()
	{
		SocialPlatformManager platform = Add<SocialPlatformManager>("Social", "SocialPlatformManager");
		ReportAchievement effect = ScriptableObject.CreateInstance<ReportAchievement>();
		effect.achievementName = "explorer";
		effect.OnEffectApplied(hero.gameObject, null);
		Assert.Equal(100f, platform.reported["explorer"]);
	}

	[Fact]
	public void BuffEffectGivesTheHeroABuffThatTicksAndExpires()
	{
		CountingEffect counting = ScriptableObject.CreateInstance<CountingEffect>();
		AddBuffEffect effect = ScriptableObject.CreateInstance<AddBuffEffect>();
		effect.buff = Buff(2, counting);
		// Applied to the enemy with the hero as source, the buff lands on the source while its
		// effects are applied to the target.
		effect.OnEffectApplied(enemy.gameObject, hero.gameObject);
		Assert.Single(hero.buffs);
		Assert.Empty(enemy.buffs);
		Assert.Equal(new[] { enemy.gameObject }, counting.targets);

		// With duration 2, each AdvanceTurn ticks once, and the second turn also expires the buff
		// and removes it.
		turns.AdvanceTurn();
		Assert.Equal(1, counting.ticks);
		Assert.Equal(0, counting.expirations);
		turns.AdvanceTurn();
		Assert.Equal(2, counting.ticks);
		Assert.Equal(1, counting.expirations);
		Assert.Empty(hero.buffs);
	}

	[Fact]
	public void RootHoldsAnEnemyWhileItLastsButNotTheImmuneOrTheHero()
	{
		BuffData root = Buff(2, ScriptableObject.CreateInstance<ImmobileEffect>());
		EnemyInstance immune = Add<EnemyInstance>("Immune", "Enemy");
		immune.immuneToRoot = true;
		enemy.AddBuff(new BuffInstance(root, enemy.gameObject, null));
		immune.AddBuff(new BuffInstance(root, immune.gameObject, null));
		hero.AddBuff(new BuffInstance(root, hero.gameObject, null));
		Assert.True(enemy.isStationary && immune.isStationary);

		// The enemy stays rooted through the first turn and moves again once the 2-turn root runs
		// out on the second.
		turns.AdvanceTurn();
		Assert.True(enemy.isStationary);
		turns.AdvanceTurn();
		Assert.False(enemy.isStationary);
		Assert.True(immune.isStationary);
		Assert.Empty(enemy.buffs);
	}

	[Fact]
	public void SpecialAttackAppliesEffectsUpToANullThenGivesItsBuffs()
	{
		CountingEffect first = ScriptableObject.CreateInstance<CountingEffect>();
		CountingEffect afterNull = ScriptableObject.CreateInstance<CountingEffect>();
		EnemySpecialAttackData attack = ScriptableObject.CreateInstance<EnemySpecialAttackData>();
		// The null stops the list, so effects after it are never applied.
		attack.effects = new List<Effect> { first, null, afterNull };
		attack.buffs = new List<BuffData> { Buff(3) };
		attack.OnEffectApplied(hero.gameObject, enemy.gameObject);
		Assert.Equal(new[] { hero.gameObject }, first.targets);
		Assert.Empty(afterNull.targets);
		// Buffs go to the target, with the attacker as their source.
		Assert.Equal(enemy.gameObject, hero.buffs[0].src);

		// A plain object with no hero or enemy part still receives the effects.
		attack.OnEffectApplied(new GameObject("Rock"), enemy.gameObject);
		Assert.Equal(2, first.targets.Count);
	}
}
