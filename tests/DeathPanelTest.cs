/*
 * Builds the death panel's scene by hand, then drives DeathPanelManager through SetupDeathPanel,
 * frames and sent messages. The tests check the stats labels, the crystal reward saved to
 * PlayerPrefs and the save file, and the obituary typed out over frames in English and German.
 * They also check that a tap finishes the obituary at once, that the share button stays hidden
 * offline, that screenshot shares run one at a time, and that EndLevel resets the time scale and
 * sounds. Each test starts from BuildScene, given a mission type and 1 to 3 statuses.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DeathPanelTest : GameTest
{
	DeathPanelManager panel;
	HeroInstance hero;
	SceneLoader sceneLoader;
	UILabel distance, reward, rewardAmount, obit;
	TweenAlpha flash, glow;
	Collider shareCollider;

	// The panel's scene: SceneLoader with its screenshot manager, the hero and the panel.
	void BuildScene(MissionType missionType, int statuses)
	{
		Host.serverFolder = dataPath;
		sceneLoader = Add<SceneLoader>("SceneLoader", "SceneLoader");
		sceneLoader.missionInfo.missionType = missionType;
		sceneLoader.ScreenshotManager = sceneLoader.gameObject.AddComponent<ScreenshotManager>();

		hero = Add<HeroInstance>("Hero", "Hero");
		hero.heroName = "Bob";
		hero.levelDepth = 7;
		hero.level = 3;
		hero.scrap = 40;
		hero.totalTiles = 12;
		hero.crystalReward = 5.6f;
		hero.distanceHighScore = true;
		string[] names = { "Burn", "Poison", "Frost" };
		string[] adjectives = { "x", "", "x" };
		for (int i = 0; i < statuses; i++) {
			Status status = ScriptableObject.CreateInstance<Status>();
			status.name = names[i];
			status.obitAdjective = adjectives[i];
			status.obitWeight = 3 - i;
			hero.statusList.Insert(0, new StatusInstance { statusData = status });
		}
		hero.statusList.Add(null);

		panel = Add<DeathPanelManager>("DeathPanel");
		panel.obitLabel = obit = Add<UILabel>("Obit", parent: panel);
		panel.distanceLabel = distance = Add<UILabel>("Distance", parent: panel);
		panel.cloneLevelLabel = Add<UILabel>("Level", parent: panel);
		panel.scrapLabel = Add<UILabel>("Scrap", parent: panel);
		panel.exploredLabel = Add<UILabel>("Explored", parent: panel);
		panel.rewardPanel = Add<Transform>("RewardPanel", parent: panel).gameObject;
		panel.distanceRewardLabel = reward = Add<UILabel>("Reward", parent: panel);
		panel.rewardAmountLabel = rewardAmount = Add<UILabel>("RewardAmount", parent: panel);
		panel.recordParent = Add<Transform>("Records", parent: panel).gameObject;
		panel.continueButton = Add<Transform>("Continue", parent: panel).gameObject;
		// Both start hidden, so the tests can see the panel show them once the obituary is fully
		// typed.
		panel.recordParent.SetActive(false);
		panel.continueButton.SetActive(false);
		panel.twitterSprite = Add<UISprite>("Twitter", parent: panel);
		panel.twitterBackground = Add<UISprite>("TwitterBackground", parent: panel);
		panel.screenshotFlash = Add<UISprite>("Flash", parent: panel);
		flash = panel.screenshotFlash.gameObject.AddComponent<TweenAlpha>();
		// Starts disabled, so the flash becoming enabled is the sign that a share has begun.
		flash.enabled = false;
		UIShareButton share = Add<UIShareButton>("ShareButton", parent: panel);
		share.deathPanel = panel;
		shareCollider = share.gameObject.AddComponent<Collider>();
		panel.screenshotButton = share.gameObject;
		share.gameObject.SetActive(false);

		// The glow tweens sit under BottomRightAnchor/RewardWindow. GlowParent reports its end to
		// the panel as OnStop, and both tweens start disabled so that a restarted glow can be told
		// apart.
		Transform window = Add<Transform>("RewardWindow", parent: Add<Transform>("BottomRightAnchor", parent: panel));
		TweenScale glowScale = Add<TweenScale>("GlowParent", parent: window);
		glow = Add<TweenAlpha>("GlowSprite", parent: glowScale);
		glowScale.eventReceiver = panel.gameObject;
		glowScale.callWhenFinished = "OnStop";
		glowScale.enabled = glow.enabled = false;
		Frames(1);
	}

	/// <summary>
	/// 200 frames is about three times the length of any expected sentence here, none of which
	/// reaches 70 characters.
	/// </summary>
	string TypeOut()
	{
		panel.SetupDeathPanel();
		Frames(200);
		return obit.text;
	}

	[Fact]
	public void SurvivalDeathFillsTheStatsTypesTheObituaryAndSavesTheReward()
	{
		PlayerPrefs.SetInt("Crystal", 10);
		BuildScene(MissionType.Survival, 3);
		panel.SetupDeathPanel();

		Assert.Equal("[8FB2FF]7 New record!", distance.text);
		Assert.Equal("3 ", panel.cloneLevelLabel.text);
		Assert.Equal("[FFBC70]40 ", panel.scrapLabel.text);
		Assert.Equal("[8FB2FF]12m²", panel.exploredLabel.text);
		Assert.Equal("Reward for reaching distance 7", reward.text);
		Assert.Equal("[B5FFC5]5.6[-]", rewardAmount.text);
		// y is 70 with the reward shown, and 120 in a mission, where the reward is hidden.
		Assert.Equal(new Vector3(-170, 70, 0), panel.continueButton.transform.localPosition);
		// 10 stored crystals plus the 5.6 reward give 15, so only the whole part of the reward is
		// added.
		Assert.Equal(15, hero.Crystal);
		Assert.Equal(7, PlayerPrefs.GetInt("LastDistanceAchieved"));
		Assert.Contains("crystals=15", File.ReadAllText(Path.Combine(dataPath, DataLogManager.SaveFileName)));
		Assert.Contains("Crystal\t15", File.ReadAllText(Path.Combine(dataPath, "playerprefs.txt")));

		string sentence = "Bob, the poison_name_male, frost_adj_male clone, burn_phrase_male.";
		Frames(10);
		// After 10 frames only a prefix shorter than 15 characters is typed, and the record panel
		// is still hidden.
		Assert.True(obit.text.Length > 0 && obit.text.Length < 15 && sentence.StartsWith(obit.text));
		Assert.False(panel.recordParent.activeSelf);
		// sentence.Length more frames are enough for the rest, after which the records, continue
		// and share buttons show.
		Frames(sentence.Length);
		Assert.Equal(sentence, obit.text);
		Assert.True(panel.recordParent.activeSelf && panel.continueButton.activeSelf && panel.screenshotButton.activeSelf);

		panel.gameObject.SendMessage("OnStop");
		// The glow comes back between 80 and 100 frames after OnStop, which is about 2.7 to 3.3 s
		// at 1/30 s a frame.
		Frames(80);
		Assert.False(glow.enabled);
		Frames(20);
		Assert.True(glow.enabled && panel.tweenIsPlaying);

		Time.timeScale = 0.5f;
		// EndLevel puts the time scale back to 1 before the hub loads, and stops these three
		// sounds in this order.
		panel.EndLevel();
		Assert.Equal("hubloadscreen", Application.loadedLevelName);
		Assert.Equal(1.0f, Time.timeScale);
		Assert.Equal(new List<string> { "Stop_Death", "StopAmbientSound", "StopExploreMusic" }, AudioManager.events);
	}

	[Fact]
	public void MissionHidesTheRewardAndKeepsTheCrystals()
	{
		BuildScene(MissionType.Mission, 1);
		panel.SetupDeathPanel();
		Assert.False(panel.rewardPanel.activeSelf || reward.gameObject.activeSelf || rewardAmount.gameObject.activeSelf);
		Assert.Equal(new Vector3(-170, 120, 0), panel.continueButton.transform.localPosition);
		Assert.Equal(0, hero.Crystal);
	}

	[Theory]
	[InlineData("English", 2, "Bob, the poison_name_male, clone, burn_phrase_male.")]
	[InlineData("English", 1, "Bob, the clone, burn_phrase_male.")]
	[InlineData("German", 2, "Hier ruht Bob. poison_name_male. Todesursache: burn_phrase_male.")]
	[InlineData("German", 1, "Hier ruht Bob.  Todesursache: burn_phrase_male.")]
	public void ObituaryFitsTheNumberOfStatusesInEachLanguage(string language, int statuses, string expected)
	{
		Localization.instance.currentLanguage = language;
		BuildScene(MissionType.Survival, statuses);
		Assert.Equal(expected, TypeOut());
	}

	[Fact]
	public void TapWhileTypingShowsTheWholeObituary()
	{
		BuildScene(MissionType.Survival, 1);
		panel.SetupDeathPanel();
		Frames(3);
		// The tap ends typing at once: the full sentence shows, and five more frames add nothing
		// to it.
		panel.gameObject.SendMessage("BackgroundClicked");
		Assert.Equal("Bob, the clone, burn_phrase_male.", obit.text);
		Assert.True(panel.recordParent.activeSelf && panel.continueButton.activeSelf);
		Frames(5);
		Assert.Equal("Bob, the clone, burn_phrase_male.", obit.text);
	}

	[Fact]
	public void OfflineDeathLeavesTheScreenshotButtonHidden()
	{
		BuildScene(MissionType.Survival, 1);
		sceneLoader.thereIsConnection = false;
		TypeOut();
		Assert.False(panel.screenshotButton.activeSelf);
		Assert.True(panel.recordParent.activeSelf);
	}

	[Fact]
	public void ShareCapturesTheObituaryOnceAndReenablesTheButton()
	{
		BuildScene(MissionType.Survival, 1);
		string sentence = TypeOut();
		panel.screenshotButton.SendMessage("OnClick");
		// This second click lands while the first share is running and adds no capture, so after
		// 10 frames the count is still 1.
		panel.screenshotButton.SendMessage("OnClick");
		Assert.False(shareCollider.enabled);
		Assert.True(flash.enabled && panel.isSharing);
		Assert.Equal(sentence, sceneLoader.ScreenshotManager.subtitle);
		Frames(10);
		Assert.Equal(1, sceneLoader.ScreenshotManager.captures);
		Assert.True(shareCollider.enabled);
		Assert.False(panel.isSharing);

		// With Twitter bound, a share ends with the button's collider left off, the check sprite
		// shown and the Twitter background hidden.
		Twitter.instance.IsBinded = true;
		panel.screenshotButton.SendMessage("OnClick");
		Frames(10);
		Assert.Equal(2, sceneLoader.ScreenshotManager.captures);
		Assert.False(shareCollider.enabled);
		Assert.Equal("SettingsCheck", panel.twitterSprite.spriteName);
		Assert.False(panel.twitterBackground.enabled);
	}
}
