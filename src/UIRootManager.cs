/*
 * UI root holding optional panels, a blocked-path marker and a message label; each method here
 * only moves or toggles these objects, and nothing in this class shows the marker or label hidden
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRootManager : MonoBehaviour
{
	public List<GameObject> nonEssentialPanels = new List<GameObject>();
	public GameObject blockedMarker;
	public UILabel messageLabel;

	public void CloseNonEssentialUI()
	{
		foreach (GameObject panel in nonEssentialPanels) {
			panel.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the blocked marker at the tile the hero cannot enter.
	/// </summary>
	public void PathBlocked(Vector3 position)
	{
		blockedMarker.transform.position = position;
		blockedMarker.SetActive(true);
	}

	public void ShowMessage(string message, Vector3 position, bool flag)
	{
		messageLabel.text = message;
		// The label goes to the world position passed in, such as the hero's position from
		// OnEdgeClicked.
		messageLabel.transform.position = position;
		messageLabel.gameObject.SetActive(true);
	}
}
