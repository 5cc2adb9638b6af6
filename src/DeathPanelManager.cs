/*
 * Builds and plays the end-of-run death screen. SetupDeathPanel reads the hero and scene loader,
 * fills the stat labels and composes a localized obituary from the hero's statuses, ranked by
 * obitWeight. It then applies the survival reward, saves, and starts a letter-by-letter reveal of
 * the obituary. When the reveal ends, or a background tap cuts it short, ObitFinished shows the
 * screenshot button (only with a connection), the records and the continue button. Update replays
 * the reward glow tweens three seconds after OnStop clears tweenIsPlaying, and CaptureScreenshot
 * waits on ScreenshotManager's takingScreenshot flag before re-enabling sharing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DeathPanelManager : MonoBehaviour {

	SceneLoader sceneLoader;

	HeroInstance hero;

	public UILabel obitLabel;
	public UISprite spotlight;

	public GameObject screenshotButton;
	public UISprite screenshotFlash;
	public GameObject continueButton;

	public GameObject recordParent;
	public UILabel distanceLabel;
	public UILabel cloneLevelLabel;
	public UILabel scrapLabel;
	public UILabel exploredLabel;

	public GameObject rewardPanel;
	public UILabel distanceRewardLabel;
	public UILabel rewardAmountLabel;

	public UISprite twitterSprite;
	public UISprite twitterBackground;
	ScreenshotManager screenshotManager;

	/// <summary>
	/// Continue button positions: survival keeps the reward panel visible, so its button sits lower
	/// than the mission one.
	/// </summary>
	Vector3 survivalPos = new Vector3(-170, 70, 0);
	Vector3 missionPos = new Vector3(-170, 120, 0);

	public bool tweenIsPlaying;
	TweenAlpha tweenAlpha;
	TweenScale tweenScale;
	float tweenTimer;
	/// <summary>
	/// Seconds of pause between glow replays, counted in Update.
	/// </summary>
	float tweenDelay = 3.0f;

	public bool isSharing = false;
	/// <summary>
	/// True only while ShowTextSlowly is revealing text, so a background tap only acts mid-reveal.
	/// </summary>
	private bool AnimatingText;
	/// <summary>
	/// Kept as a field so BackgroundClicked can show the finished sentence at once.
	/// </summary>
	string fullSentence = string.Empty;

	public void Start(){
		Time.timeScale = 1.0f;
	}

	/// <summary>
	/// Must run before Update, ObitFinished or CaptureScreenshot use sceneLoader, the tweens or
	/// screenshotManager, since they are only assigned here.
	/// </summary>
	public void SetupDeathPanel(){
		sceneLoader = GameObject.FindGameObjectWithTag( "SceneLoader" ).GetComponent<SceneLoader>();
		MissionType missionType = sceneLoader.missionInfo.missionType;

		hero = GameObject.FindGameObjectWithTag( "Hero" ).GetComponent<HeroInstance>();
		screenshotManager = sceneLoader.ScreenshotManager;

		if (!sceneLoader.thereIsConnection){
			screenshotButton.SetActive(false);
		}

		// Found by child path, so renaming these objects in the hierarchy makes GetComponent fail
		// here.
		tweenScale = transform.Find( "BottomRightAnchor/RewardWindow/GlowParent" ).GetComponent<TweenScale>();
		tweenAlpha = transform.Find( "BottomRightAnchor/RewardWindow/GlowParent/GlowSprite" ).GetComponent<TweenAlpha>();
		tweenIsPlaying = true;

		// The record text is appended only when the matching high-score flag is set; otherwise the
		// label ends in a bare space.
		distanceLabel.text = "[8FB2FF]" + hero.levelDepth + " " + (hero.distanceHighScore ? Localization.instance.Get("death_newrecord") : "");
		cloneLevelLabel.text = hero.level + " " + (hero.xpHighScore ? Localization.instance.Get("death_newrecord") : "");
		scrapLabel.text = "[FFBC70]" + hero.scrap + " " + (hero.scrapHighScore ? Localization.instance.Get("death_newrecord") : "");
		Debug.Log("Discovered tiles: " + hero.totalTiles);
		exploredLabel.text = "[8FB2FF]" + hero.totalTiles + "m²";
		distanceRewardLabel.text = Localization.instance.Get("death_distancereward").Replace("[distance]",hero.levelDepth.ToString());

		switch( missionType )
		{
			case MissionType.Survival:
				rewardAmountLabel.text = "[B5FFC5]" + hero.crystalReward + "[-]";
				continueButton.transform.localPosition = survivalPos;
			break;
			
			case MissionType.Mission:
				rewardPanel.SetActive(false);
				continueButton.transform.localPosition = missionPos;
			break;
		}
		
		string heroName = hero.heroName;

		fullSentence = Localization.instance.Get("death_obituary");
		Debug.Log(fullSentence);
		// List.Remove drops only the first null, so the loop below still checks each entry.
		hero.statusList.Remove(null);//  remove nulls
		List<Status> hitList = new List<Status>();
		foreach( StatusInstance statusInstance in hero.statusList ){
			if(statusInstance != null && statusInstance.statusData != null){//  guard nulls
				hitList.Add(statusInstance.statusData); // fill list with statusinstances registered during player's run
			}
		}
		// Highest obitWeight first: hitList[0] supplies the phrase, and hitList[1] and hitList[2]
		// the adjectives.
		hitList = hitList.OrderByDescending(o => o.obitWeight).ToList();//   sort list by "obitWeight" (precedence in obit)
		//hitlist contains Status scriptables

		foreach(Status stat in hitList){//   track all statuses
		 	if(stat == null) Debug.Log("Status is null! This is impossible and should never happen!");
			else Debug.Log("Examining " + stat.name);
			if(stat.statusName == null) Debug.Log("Status name is null!");
			if(stat.obitPhrase == null) Debug.Log("Obituary phrase is null!");
			Debug.Log("NAME: " + stat.statusName);
			Debug.Log("PHRASE: " + stat.obitPhrase);
		}
		
		// Keys are built as status name + "_phrase_" + gender; with no statuses, hitList[0] throws
		// ArgumentOutOfRangeException.
		string phrase = Localization.instance.Get(hitList[0].name + "_phrase_" + hero.gender).ToLower();

		string adj1 = "";
		string adj2 = "";
		
		if(hitList.Count >= 3){// condition: at least 3 unique instances of the damage
			
			// An empty obitAdjective falls back to the status's "_name_" key instead of its
			// "_adj_" key.
			adj1 = (hitList[1].obitAdjective == "") ? Localization.instance.Get(hitList[1].name + "_name_" + hero.gender).ToLower() : Localization.instance.Get(hitList[1].name + "_adj_" + hero.gender).ToLower();
			adj2 = (hitList[2].obitAdjective == "") ? Localization.instance.Get(hitList[2].name + "_name_" + hero.gender).ToLower() : Localization.instance.Get(hitList[2].name + "_adj_" + hero.gender).ToLower();
			fullSentence = fullSentence.Replace("[adj1]",adj1);
			fullSentence = fullSentence.Replace("[adj2]",adj2);
			fullSentence = fullSentence.Replace("[heroName]",heroName);
			fullSentence = fullSentence.Replace("[phrase]",phrase);
		}
		else if(hitList.Count == 2){// condition 2 unique instances of damage
			adj1 = (hitList[1].obitAdjective == "") ? Localization.instance.Get(hitList[1].name + "_name_" + hero.gender).ToLower() : Localization.instance.Get(hitList[1].name + "_adj_" + hero.gender).ToLower();
			// The German template joins the adjectives with "und", so that word is removed
			// together with the unused [adj2] slot.
			if(Localization.instance.currentLanguage == "German"){
				fullSentence = fullSentence.Replace("[adj1] ",adj1);
				fullSentence = fullSentence.Replace("und [adj2]",string.Empty);
			} else {
				fullSentence = fullSentence.Replace("[adj1]",adj1);
				fullSentence = fullSentence.Replace("[adj2] ",string.Empty);
			}
			fullSentence = fullSentence.Replace("[heroName]",heroName);
			fullSentence = fullSentence.Replace("[phrase]",phrase);
		}
		else if(hitList.Count == 1){
			if(Localization.instance.currentLanguage == "German"){
				// With one status, both adjective slots and their separators are cut, leaving only
				// the name and phrase.
				fullSentence = fullSentence.Replace("[adj1] und [adj2].",string.Empty);
			} else {
				fullSentence = fullSentence.Replace("[adj1], ",string.Empty);
				fullSentence = fullSentence.Replace("[adj2] ",string.Empty);
			}
			fullSentence = fullSentence.Replace("[heroName]",heroName);
			fullSentence = fullSentence.Replace("[phrase]",phrase);
		}
		Debug.Log(fullSentence);
		// The period is added after all replacements, so templates are expected to end without
		// one.
		fullSentence += ".";
		StartCoroutine(ShowTextSlowly(fullSentence,obitLabel));
		switch( missionType ){
			case MissionType.Survival://    province real-time distance and reward updating
				// Crystals are granted during setup, so each call to SetupDeathPanel adds the
				// reward again.
				hero.Crystal += (int)hero.crystalReward;
				PlayerPrefs.SetInt("LastDistanceAchieved",hero.levelDepth);
				break;
			case MissionType.Mission://     prevent mission reward updating and hide survival stat reward UI
				distanceRewardLabel.gameObject.SetActive(false);
				rewardAmountLabel.gameObject.SetActive(false);
				break;
		}

		//  stat saving
		sceneLoader.SaveGlobalData();
		// Saving comes after the crystal update so the saved data includes this run's reward.
		sceneLoader.SaveDataLog( DataLogManager.SaveFileName );
	}
	void Update(){
		#region tweenreset
		// OnStop clears tweenIsPlaying; the timer then counts up to tweenDelay before replaying
		// both tweens from their reset state.
		if(!tweenIsPlaying){
			tweenTimer += Time.deltaTime;
			if(tweenTimer > tweenDelay){
				ResetTweens();
				tweenTimer = 0;
				tweenAlpha.Play(true);
				tweenScale.Play(true);
				tweenIsPlaying = true;
			}
		}
		#endregion
	}
	void OnStop(){
		tweenIsPlaying = false;
	}
	private void ResetTweens(){
		if(tweenAlpha){
			tweenAlpha.Reset();
			tweenAlpha.enabled = true;
		}
		if(tweenScale){
			tweenScale.Reset();
			tweenScale.enabled = true;
		}
	}

	public void OnShareClick()
	{
		// The collider is disabled on every click, and isSharing also blocks a second capture
		// while one is running.
		if (!screenshotButton.collider.enabled) Debug.Log("Collider is already disabled?");
		screenshotButton.collider.enabled = false;
		if( !isSharing )
		{
			isSharing = true;
			Debug.Log( "Screenshot button clicked" );
			StartCoroutine( "CaptureScreenshot" );
		}
		else
		{
			Debug.Log( "Already taking screenshot" );
		}
	}

	public IEnumerator CaptureScreenshot()
	{
		TweenAlpha tween = screenshotFlash.GetComponent<TweenAlpha>();
		tween.Reset();
		tween.Play(true);

		// These flags hand the capture to ScreenshotManager, with the obituary text as its
		// subtitle.
		screenshotManager.takeHiResShot = true;
		screenshotManager.takingScreenshot = true;
		screenshotManager.subtitle = obitLabel.text;

		// A short wait lets the flash tween start before polling.
		yield return new WaitForSeconds(0.2f);

		// Polls once per frame until ScreenshotManager clears takingScreenshot.
		while( screenshotManager.takingScreenshot ){
			yield return null;
		}

		isSharing = false;

		// Once Twitter is bound, the button stays disabled and shows a check mark instead of
		// becoming clickable again.
		if( Twitter.instance.IsBinded )
		{
			screenshotButton.collider.enabled = false;
			twitterSprite.spriteName = "SettingsCheck";
			twitterBackground.enabled = false;
		}
		else
		{
			screenshotButton.collider.enabled = true;
		}
	}

	public void EndLevel(){
		AudioManager.TriggerEvent("Stop_Death",this.gameObject);
		AudioManager.StopAmbientSound();
		AudioManager.StopExploreMusic();
		Debug.Log ("Loading new level");
		Application.LoadLevel( "hubloadscreen" );
		// Application.LoadLevel completes at the end of the frame, so this reset still runs before
		// the hub scene loads.
		Time.timeScale = 1.0f;
	}

	IEnumerator ShowTextSlowly(string aniMessage, UILabel messageLabel)
	{
		AnimatingText = true;
		int lettersInText = 0;
		// Letter count
		foreach (char letter in aniMessage)
		{
			//Total count of chars
			lettersInText++;
		}
		
		// About 55 letters per second, though WaitForSeconds cannot be shorter than a frame, so
		// slow frames reveal fewer letters per second.
		float timePerLetter = 0.0180180180f;
		
		//Start at 0 and show letter by letter
		int letterIndex = 0;
		// Using <= includes a final pass with the whole string: for "Hi." (3 letters) the label
		// shows "", "H", "Hi" and then "Hi.".
		while( letterIndex <= lettersInText )
		{
			messageLabel.text = aniMessage.Substring(0, letterIndex);
			yield return new WaitForSeconds(timePerLetter);
			letterIndex++;
		}
		AnimatingText = false;

		ObitFinished ();
	}
	
	private void BackgroundClicked(){//  tap obit to skip to end
		if(AnimatingText){
			// StopAllCoroutines halts every coroutine on this component, including a
			// CaptureScreenshot still in progress.
			StopAllCoroutines();//  stop showtextslowly coroutine
			AnimatingText = false;//  set flags for potential race conditions
			obitLabel.text = fullSentence;//    set text manually to display all text at once
			ObitFinished();
		}
	}

	private void ObitFinished(){
		// Matches the connection check in SetupDeathPanel, so the screenshot button only appears
		// when a connection exists.
		if(sceneLoader.thereIsConnection){
			screenshotButton.SetActive(true);//    enable screenshots
		}
		recordParent.SetActive(true);
		continueButton.SetActive(true);
	}
}
