/*
 * Shows a localized rating prompt; either answer sets PlayerPrefs key "RateUs" plus distance to 1,
 * and OK also opens a store page.
 */
using UnityEngine;

public class RatePanelHandler : MonoBehaviour {
	public UILabel label;
	
	public int distance = 3;
	
	void OnEnable() {
		label.text = Localization.instance.Get("ratepanel_googleplay");
	}
	
	void OnOkClick() {
		PlayerPrefs.SetInt("RateUs" + distance, 1);
		Application.OpenURL("market://details?id=com.fenleno.shatteredplanet");
		CloseWindow();
	}
	
	void OnNoThanksClick() {
		PlayerPrefs.SetInt("RateUs" + distance, 1);
		CloseWindow();
	}
	
	void CloseWindow() {
		this.gameObject.SetActive(false);
	}
}
