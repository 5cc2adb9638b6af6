// Stand-in for the renderer's screen capture (plain): the frame after takeHiResShot is set, it
// "captures" by logging the subtitle and clears both flags.
using UnityEngine;

public class ScreenshotManager : MonoBehaviour
{
	public bool takeHiResShot;
	public bool takingScreenshot;
	public string subtitle;
	public int captures;

	void Update()
	{
		if (takeHiResShot) {
			captures++;
			Debug.Log("Screenshot captured: " + subtitle);
			takeHiResShot = false;
			takingScreenshot = false;
		}
	}
}
