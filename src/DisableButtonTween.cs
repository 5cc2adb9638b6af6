using UnityEngine;
using System.Collections;

public class DisableButtonTween : MonoBehaviour {

	public UIButtonTween buttonTween;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// On every enable the tween stays off for one second. It then comes back with group 3 after a
	/// research level-up, otherwise group 2.
	/// </summary>
	void OnEnable(){
		buttonTween.enabled = false;
		StartCoroutine(enableButton());
	}
	
	//  necessary for handling sub-panel deactivation/activation
	public void EnableReset(){
		buttonTween.resetOnPlay = true;
	}
	public void DisableReset(){
		buttonTween.resetOnPlay = false;
	}
	IEnumerator enableButton(){
		yield return new WaitForSeconds(1.0f);
		buttonTween.enabled = true;
		if(NewDataEntryBannerAnimation.justLeveledUpResearch){
			buttonTween.tweenGroup = 3;
		}
		else{
			buttonTween.tweenGroup = 2;
		}
	}
}
