/*
 * Exercises UI handlers, one per test, each built on bare objects with its references assigned by
 * hand. Input arrives through SendMessage with the button message names the handlers answer, such
 * as OnClick or OnYesClick. Results are read from component state, AudioManager.events,
 * Application.openedURL, PlayerPrefs and the messages a Recorder collects. Some tests advance
 * frames, with an explicit 0.05 s step where tween timing matters.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UiTest : GameTest
{
	[Fact]
	public void QuestionLocksTheTurnAndSendsTheAnswerToItsSource()
	{
		// Present so the popup sound is recorded in AudioManager.events.
		Add<AudioManager>("Audio");
		SceneLoader sceneLoader = Add<SceneLoader>("SceneLoader", "SceneLoader");
		UIRootManager uiRoot = Add<UIRootManager>("UIRoot", "UIRoot");
		uiRoot.nonEssentialPanels.Add(Add<Transform>("Inventory", parent: uiRoot).gameObject);
		QuestionPanelHandler panel = Add<QuestionPanelHandler>("Question");
		panel.questionWindow = Add<Transform>("Window", parent: panel).gameObject;
		panel.questionLabel = Add<UILabel>("Label", parent: panel);
		panel.questionWindow.SetActive(false);
		Recorder source = Add<Recorder>("Source");
		// The source starts inactive, so its activeSelf after OnYesClick shows that answering
		// reactivates it.
		source.gameObject.SetActive(false);
		Frames(1);

		// The third argument is a text key, and "worldText_mapEdge" resolves to the same edge
		// message the input tests see.
		panel.ShowQuestion(source.gameObject, "Answer", "worldText_mapEdge");
		Assert.Equal("This is the edge of the map.", panel.questionLabel.text);
		Assert.Equal(new List<string> { "Play_UIPopUpAppear" }, AudioManager.events);
		Assert.False(uiRoot.nonEssentialPanels[0].activeSelf);
		Assert.True(panel.questionWindow.activeSelf && sceneLoader.TurnHandler.lockTurn);

		// Yes sends "Answer True" to the source, hides the window and unlocks the turn.
		panel.gameObject.SendMessage("OnYesClick");
		Assert.True(source.gameObject.activeSelf);
		Assert.False(panel.questionWindow.activeSelf || sceneLoader.TurnHandler.lockTurn);
		panel.ShowQuestion(source.gameObject, "Answer", "q");
		panel.gameObject.SendMessage("OnNoClick");
		panel.ShowQuestion(source.gameObject, "Answer", "q");
		// Close answers like No, so both send "Answer False".
		panel.gameObject.SendMessage("OnCloseButtonClick");
		Assert.Equal(new List<string> { "Answer True", "Answer False", "Answer False" }, source.messages);
		Assert.False(panel.questionWindow.activeSelf || sceneLoader.TurnHandler.lockTurn);
	}

	[Theory]
	[InlineData("OnOkClick", "market://details?id=com.fenleno.shatteredplanet")]
	[InlineData("OnNoThanksClick", null)]
	public void RatePromptSetsItsFlagAndCloses(string button, string url)
	{
		RatePanelHandler rate = Add<RatePanelHandler>("Rate");
		rate.label = Add<UILabel>("Label", parent: rate);
		// The prompt text is checked only after the object has been inactive for one frame and
		// then enabled again.
		rate.gameObject.SetActive(false);
		Frames(1);
		rate.gameObject.SetActive(true);
		Assert.Equal("Enjoying the game? Please take a moment to rate it.", rate.label.text);
		// Either button stores 1 under the rate key and hides the prompt. Only OK opens a URL, and
		// No Thanks leaves openedURL null.
		rate.gameObject.SendMessage(button);
		Assert.Equal(url, Application.openedURL);
		Assert.Equal(1, PlayerPrefs.GetInt("RateUs3"));
		Assert.False(rate.gameObject.activeSelf);
	}

	[Fact]
	public void HealthBarHidesAtFullHealthAndTweensToTheShareLeft()
	{
		Add<Camera>("MainCamera", "MainCamera");
		Add<UIRoot>("UIRoot", "UIRoot");
		EnemyHealthBar bar = Add<EnemyHealthBar>("HealthBar");
		bar.enemy = Add<EnemyInstance>("Enemy", "Enemy");
		bar.healthBar = Add<UISlider>("Slider", parent: bar);
		// Health equals its maximum, so the first update hides the slider.
		bar.enemy.health = bar.enemy.maxHealth = 120;
		Frames(1);

		bar.UpdateHealthBar();
		Assert.False(bar.healthBar.gameObject.activeSelf);
		// 30 of 120 is 0.25. After three 0.05 s frames the slider is still on its way down, and
		// two frames later it sits exactly on 0.25.
		bar.enemy.health = 30;
		bar.UpdateHealthBar();
		Assert.True(bar.healthBar.gameObject.activeSelf);
		Frames(3, 0.05f);
		Assert.InRange(bar.healthBar.sliderValue, 0.26f, 0.99f);
		Frames(2, 0.05f);
		Assert.Equal(0.25f, bar.healthBar.sliderValue);

		// At zero health the slider reaches 0 within five frames and the whole bar object is
		// deactivated.
		bar.enemy.health = 0;
		bar.UpdateHealthBar();
		Frames(5, 0.05f);
		Assert.Equal(0f, bar.healthBar.sliderValue);
		Assert.False(bar.gameObject.activeSelf);
	}

	[Fact]
	public void CheckboxTogglesAndSets()
	{
		CheckboxHandler box = Add<CheckboxHandler>("Checkbox");
		box.checkmark = Add<UISprite>("Mark", parent: box);
		// The checkmark starts enabled, so the first click clears it and the second restores it;
		// SetCheckbox sets it directly.
		box.gameObject.SendMessage("OnClick");
		Assert.False(box.checkmark.enabled);
		box.gameObject.SendMessage("OnClick");
		Assert.True(box.checkmark.enabled);
		box.SetCheckbox(false);
		Assert.False(box.checkmark.enabled);
	}

	[Fact]
	public void ButtonSendsItsStringOnlyWithAMethodName()
	{
		ButtonMessageWithString button = Add<ButtonMessageWithString>("Button");
		Recorder target = Add<Recorder>("Target");
		button.target = target.gameObject;
		button.functionName = "Say";
		button.parameter = "hello";
		button.gameObject.SendMessage("OnClick");
		// An empty function name makes the click send nothing, so only one message, "Say hello",
		// is recorded.
		button.functionName = string.Empty;
		button.gameObject.SendMessage("OnClick");
		Assert.Equal(new List<string> { "Say hello" }, target.messages);
	}

	[Fact]
	public void ButtonTweenIsOffForASecondThenOnWithItsGroup()
	{
		DisableButtonTween panel = Add<DisableButtonTween>("Panel");
		panel.buttonTween = panel.gameObject.AddComponent<UIButtonTween>();
		Frames(1);
		// After one frame the tween is disabled. Thirty-five frames later it is enabled again with
		// group 2.
		Assert.False(panel.buttonTween.enabled);
		Frames(35);
		Assert.True(panel.buttonTween.enabled);
		Assert.Equal(2, panel.buttonTween.tweenGroup);

		// The static flag makes re-enabling pick group 3. It is cleared before the assertion so a
		// failure cannot carry it into other tests.
		NewDataEntryBannerAnimation.justLeveledUpResearch = true;
		panel.gameObject.SetActive(false);
		panel.gameObject.SetActive(true);
		Frames(35);
		NewDataEntryBannerAnimation.justLeveledUpResearch = false;
		Assert.Equal(3, panel.buttonTween.tweenGroup);
		panel.EnableReset();
		Assert.True(panel.buttonTween.resetOnPlay);
		panel.DisableReset();
		Assert.False(panel.buttonTween.resetOnPlay);
	}

	[Fact]
	public void SpawnerPutsOneInstanceOfItsPrefabAtItsOrigin()
	{
		AnimationSpawner spawner = Add<AnimationSpawner>("Spawner");
		// Layer 5 is set on the spawner to check that the clone takes the spawner's layer.
		spawner.gameObject.layer = 5;
		spawner.transform.position = new Vector3(10, 20, 0);
		spawner.animationPrefab = new GameObject("Spark");
		// The prefab's scale 2 and position (7, 7, 7) do not carry over: the clone sits at the
		// spawner's position with unit scale.
		spawner.animationPrefab.transform.localScale = new Vector3(2, 2, 2);
		spawner.animationPrefab.transform.position = new Vector3(7, 7, 7);
		// A spawner with no prefab must leave no child after the same two frames.
		AnimationSpawner empty = Add<AnimationSpawner>("Empty");
		Frames(2);

		Transform spark = spawner.transform.Find("Spark(Clone)");
		Assert.Single(spawner.transform);
		Assert.Equal(new Vector3(10, 20, 0), spark.position);
		Assert.Equal(Vector3.one, spark.localScale);
		Assert.Equal(5, spark.gameObject.layer);
		Assert.Empty(empty.transform);
	}
}
