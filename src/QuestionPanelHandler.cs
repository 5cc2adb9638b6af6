/*
 * Shows a modal yes/no question and answers the requester by sending its named method true or
 * false. The turn stays locked from ShowQuestion until an answer closes the window.
 */
using UnityEngine;

public class QuestionPanelHandler : MonoBehaviour
{
	public GameObject questionWindow;
	public UILabel questionLabel;
	
	private GameObject src;
	private string callbackFunction;
	
	private TurnHandler turnHandler;

	public void ShowQuestion(GameObject src, string callbackFunction, string question) {
		AudioManager.TriggerEvent("Play_UIPopUpAppear", AudioManager.instance.gameObject);
		if (turnHandler == null) {
			// Cached because CloseWindow unlocks the turn through it, so ShowQuestion must run
			// before any button is used.
			turnHandler = GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().TurnHandler;
		}
		GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().TurnHandler.lockTurn = true;
		questionLabel.text = Localization.instance.Get(question);
		this.src = src;
		this.callbackFunction = callbackFunction;
		GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRootManager>().CloseNonEssentialUI();
		this.questionWindow.SetActive(true);
		turnHandler.lockTurn = true;
	}
	
	void OnYesClick() {
		Debug.Log((src != null ? src.name : "null") + ", " + callbackFunction);
		if (src != null && callbackFunction != string.Empty) {
			// The requester is activated before it is sent the answer.
			if (src.activeSelf == false) {
				src.SetActive(true);
			}
			src.SendMessage(callbackFunction, true, SendMessageOptions.DontRequireReceiver);	
		}
		CloseWindow();
	}
	
	void OnNoClick() {
		if (src != null && callbackFunction != string.Empty) {
			if (src.activeSelf == false) {
				src.SetActive(true);
			}
			src.SendMessage(callbackFunction, false, SendMessageOptions.DontRequireReceiver);	
		}
		CloseWindow();
	}
	
	void OnCloseButtonClick() {
		// Closing the window counts as answering no.
		OnNoClick();
	}
	
	private void CloseWindow() {
		this.questionWindow.SetActive(false);
		turnHandler.lockTurn = false;
	}
}
