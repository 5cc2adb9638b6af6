/*
 * Points a radar sweep toward the map's teleporter tile. Start finds the hero and map, spawns a
 * hidden sweep under this object and a hidden dot under its parent, and finds the tile that holds
 * the teleporter. CalculateDirection runs as a coroutine. It places the dot along the
 * hero-to-teleporter direction and shows it as the sweep passes that bearing, twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Radar : MonoBehaviour
{	
	private HeroInstance hero;
	private MapInstance map;
	private MapRenderer mapRenderer;
	
	private TileInstance telTile = null;
	
	public GameObject radarPrefab;
	public GameObject radarDotPrefab;
	
	private GameObject radarAnim;
	private GameObject radarDotAnim;
	
	private float totalTime = 0.0f;
	
	public bool activateRadar = false;
	
	private void Start() {
		this.hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>();
		GameObject mapObj = GameObject.FindGameObjectWithTag("Map");
		this.map = mapObj.GetComponent<MapInstance>();
		this.mapRenderer = mapObj.GetComponent<MapRenderer>();
		
		this.radarAnim = Instantiate(this.radarPrefab) as GameObject;
		this.radarAnim.transform.parent = this.transform;
		this.radarAnim.transform.localPosition = Vector3.zero;
		this.radarAnim.transform.localScale = Vector3.one * 1.5f;
		
		this.radarDotAnim = Instantiate(this.radarDotPrefab) as GameObject;
		this.radarDotAnim.transform.parent = this.transform.parent;
		this.radarDotAnim.transform.localScale = Vector3.one;
		this.radarDotAnim.transform.localPosition = Vector3.zero;
		
		this.radarAnim.SetActive(false);
		this.radarDotAnim.SetActive(false);
		
		GameObject teleporter = this.map.teleporter;
		if (teleporter == null) {
			Debug.Log("Didn't find teleporter");
			return;
		}
		
		// Only a teleporter whose parent has a TileInstance counts; otherwise telTile stays null
		// and CalculateDirection shows the no-teleport message.
		if (teleporter.transform.parent != null 
			&& teleporter.transform.parent.GetComponent<TileInstance>() != null) {
			Debug.Log("Found teleporter");
			telTile = teleporter.transform.parent.GetComponent<TileInstance>();
		}
	}
	
	public IEnumerator CalculateDirection() {
		if (telTile == null) {
			GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRootManager>().ShowMessage(Localization.instance.Get("worldText_noTeleport"), hero.transform.position, false);
			yield break;
		}
		
		MapCoordinate heroCoord = hero.GetComponent<LocatableObject>().location;
		Vector3 heroPos = mapRenderer.ConvertToRealPosition(heroCoord);
		Vector3 telPos = mapRenderer.ConvertToRealPosition(telTile.coordinates);
		
		Vector3 normVector = Vector3.Normalize(telPos - heroPos);
		
		int chebyshevDist = MapCoordinate.CalculateChebyshevDistanceBetweenCoordinates(heroCoord, telTile.coordinates);
		// Adding 270 measures the bearing from straight up: a target above gives 90+270=360,
		// wrapped to 0; one to the right gives 270.
		float angle = Mathf.Atan2(normVector.y, normVector.x) * Mathf.Rad2Deg + 270;
		if (angle >= 360) {
			angle -= 360f;	
		}
		
		// Fourteen units per tile, capped at 215: 10 tiles away gives 140, and 20 away stops at
		// 215.
		float magnitude = Mathf.Min(chebyshevDist * 14, 215);

		radarDotAnim.transform.localPosition = new Vector3(normVector.x * magnitude, normVector.y * magnitude, -2);
		float radarDotTime = angle / 360f;
				
		float curTime = 0f;
		int radarAnimCount = 0;
		radarAnim.SetActive(true);
		
		while (radarAnimCount < 2) {
			// Each pass waits one unit longer; for radarDotTime 0.75 the dot plays at 0.95, then
			// 1.95.
			while (curTime < radarDotTime + radarAnimCount + 0.2f) {
				curTime += Time.deltaTime;
				yield return null;
			}
			
			radarAnimCount++;
			AudioManager.TriggerEvent("Play_ItemRadar", null);
			radarDotAnim.SetActive(true);
			radarDotAnim.GetComponent<SmoothMoves.BoneAnimation>().Play();
		}
	}
}
