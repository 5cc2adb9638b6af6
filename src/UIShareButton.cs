/*
 * On click, disables this object's collider, then calls the death panel's share handler.
 */
using UnityEngine;

public class UIShareButton : MonoBehaviour
{
	public DeathPanelManager deathPanel;
		
	void OnClick()
	{

		 collider.enabled = false;
		Debug.Log("warg");
		
		deathPanel.OnShareClick();
		
	}
}
