/*
 * Draws a planned route as a smoothed line through a CustomLineRenderer and puts an end marker on
 * its last point. Init must run first, since it finds the line renderer, the tagged map's
 * MapRenderer and the child marker. SetPath fills mapCoordList with the current location and the
 * route, then calls Render. Render samples each tile step into world points, bends corners along
 * quadratic Bezier curves and sends points, widths and colors to the line. DeactivatePath hides
 * what Render shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PathRenderer : MonoBehaviour
{
	private CustomLineRenderer lineRenderer;
	
	private MapRenderer mapRenderer;
	
	private GameObject lineEndObject;
	
	/// <summary>
	/// Tile route starting at the walker's own tile; the generating branch of Render reads at least
	/// two entries.
	/// </summary>
	public List<MapCoordinate> mapCoordList = new List<MapCoordinate>() { new MapCoordinate(0, 0), new MapCoordinate(0, 1) };
	public List<Vector3> coordList = new List<Vector3>();
	
	public float width = 75.0f;
	public int sectionCount = 15;
	
	/// <summary>
	/// Setting this true runs one Render on the next Update, then clears itself.
	/// </summary>
	public bool render = false;
	
	public bool customMode = false;
	
	private Vector3 pos = new Vector3();
	
	public Color startColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);
	public Color endColor = Color.white;
	
	private float z = -100.0f;
	
	public void Init() {
		if (lineEndObject == null) {
			this.lineEndObject = this.transform.Find("LineEndObject").gameObject;	
		}
		this.lineRenderer = this.GetComponent<CustomLineRenderer>();
		this.mapRenderer = GameObject.FindGameObjectWithTag("Map").GetComponent<MapRenderer>();
	}
	
	void Update() {
		if (render) {
			render = false;
			Render();
		}
	}
	
	public void SetPath(Stack<MapCoordinate> stack, MapCoordinate location) {
		// A route of one step or none leaves the drawn path as it was; longer routes give at least
		// three entries for Render's neighbour lookups.
		if (stack.Count <= 1) {
			return;	
		}
		mapCoordList.Clear();
		mapCoordList.Add(location);
		foreach (MapCoordinate coord in stack) {
			mapCoordList.Add(coord);	
		}
		pos = mapRenderer.ConvertToRealPosition(location);
		
		Render();
	}
	
	public void DeactivatePath() {
		this.lineEndObject.SetActive(false);
		this.renderer.enabled = false;
	}
	
	/// <summary>
	/// Recolors only when location lies on the path; the line's points are not rebuilt.
	/// </summary>
	public void FadePath(MapCoordinate location, Vector3 pos) {
		for (int i = 0; i < mapCoordList.Count; i++) {
			if (mapCoordList[i] == location) {
				this.pos = pos;
				lineRenderer.SetColor(startColor, endColor, this.pos);
				break;
			}
		}
	}
	
	//====================================================================
	// Converts a list of map coordinates to a list of game coordinates.
	//====================================================================
	private void Render() {
		if (!customMode) {
			coordList.Clear();
			
			// Flags tiles where direction changes, with both ends counted as corners. For
			// (0,0),(1,0),(2,0),(2,1) the flags are true, false, true, true, because the step into
			// (2,0) is (1,0) and the step out is (0,1).
			List<bool> isCorner = new List<bool>();
			isCorner.Add(true);
			for (int i = 1; i < mapCoordList.Count - 1; i++) {
				MapCoordinate a = new MapCoordinate(mapCoordList[i].x - mapCoordList[i-1].x, mapCoordList[i].y - mapCoordList[i-1].y);
				MapCoordinate b = new MapCoordinate(mapCoordList[i+1].x - mapCoordList[i].x, mapCoordList[i+1].y - mapCoordList[i].y);
				
				if (a == b) {
					isCorner.Add(false);	
				}
				else {
					isCorner.Add(true);	
				}
			}
			isCorner.Add(true);
			
			z = mapRenderer.ConvertToRealPosition(mapCoordList[0]).z - 10;
			for (int i = 0; i < mapCoordList.Count; i++) {
				MapCoordinate coord1 = mapCoordList[i];
				
				if (i == 0) {
					MapCoordinate a = new MapCoordinate(mapCoordList[i + 1].x - coord1.x, mapCoordList[i + 1].y - coord1.y);
					
					// With sectionCount 15, j runs from 4 to 11, so the first step is drawn from
					// 4/15 to 11/15 of its length.
					for (int j = Mathf.RoundToInt(sectionCount * 0.25f); j <= Mathf.RoundToInt(sectionCount * 0.75f); j++) {
						Vector3 direction = mapRenderer.ConvertToRealPosition(a);
						Vector3 newpos = mapRenderer.ConvertToRealPosition(coord1) + direction * ((float)j / sectionCount);
						newpos.z = z;
						coordList.Add(newpos);
					}
				}
				else if (i-1 >= 0 && i+1 < mapCoordList.Count) {
					MapCoordinate a = new MapCoordinate(coord1.x - mapCoordList[i-1].x, coord1.y - mapCoordList[i-1].y);
					MapCoordinate b = new MapCoordinate(mapCoordList[i+1].x - coord1.x, mapCoordList[i+1].y - coord1.y);
					
					if (a != b) {
						Vector3 P0 = mapRenderer.ConvertToRealPosition(mapCoordList[i-1]);
						Vector3 P1 = mapRenderer.ConvertToRealPosition(coord1);
						Vector3 P2 = mapRenderer.ConvertToRealPosition(mapCoordList[i+1]);
						
						// Calculate corners using a Bezier curve
						for (int t = Mathf.RoundToInt(sectionCount * 0.4f); t <= Mathf.RoundToInt(sectionCount * 0.6f); t++) {
							float tVal = (float)t/sectionCount;
							Vector3 newpos = (Mathf.Pow(1 - tVal, 2) * (P0 + 0.6f * mapRenderer.ConvertToRealPosition(a)) + 2 * (1 - tVal) * tVal * P1 + Mathf.Pow(tVal, 2) * (P1 + 0.4f * mapRenderer.ConvertToRealPosition(b)));
							newpos.z = z;
							coordList.Add(newpos);
						}
						
						Vector3 dir = mapRenderer.ConvertToRealPosition(b);
						// If the next tile also turns, the outgoing straight stops at 10/15,
						// leaving room for that curve. Otherwise it runs the full step.
						if (isCorner[i+1]) {
							for (int t = 5; t <= sectionCount - 5; t++) {
								Vector3 newpos = mapRenderer.ConvertToRealPosition(coord1) + dir * ((float)t / sectionCount);
								newpos.z = z;
								coordList.Add(newpos);
							}
						}
						else {
							for (int t = 4; t <= sectionCount; t++) {
								Vector3 newpos = mapRenderer.ConvertToRealPosition(coord1) + dir * ((float)t / sectionCount);
								newpos.z = z;
								coordList.Add(newpos);
							}
						}
					}
					else {
						// Four sections are trimmed at any end beside a corner so the curve fills
						// that gap. Between two corners with sectionCount 15, t runs 4 to 11.
						int start = isCorner[i-1]? 4 : 1;
						int end = isCorner[i+1] ? sectionCount - 4 : sectionCount;
						
						for (int t = start; t <= end; t++) {
							Vector3 direction = mapRenderer.ConvertToRealPosition(b);
							Vector3 newpos = mapRenderer.ConvertToRealPosition(coord1) + direction * ((float)t / sectionCount);
							newpos.z = z;
							coordList.Add(newpos);
						}
					}
				}
				else if (i == mapCoordList.Count - 1) {
					// The last tile's position is added sectionCount times.
					for (int j = 1; j <= sectionCount; j++) {
						Vector3 newpos = mapRenderer.ConvertToRealPosition(coord1);
						newpos.z = z;
						coordList.Add(newpos);
					}
				}
			}
		}
		
		lineRenderer.SetVertexCount(coordList.Count);

		for (int i = 0; i < coordList.Count; i++) {
			lineRenderer.SetPosition(i, coordList[i]);
			lineRenderer.SetWidth(i, width);
		}
		
		lineRenderer.SetColor(startColor, endColor, pos);
		
		//==============
		// Update Cursor
		//==============
		lineEndObject.transform.position = coordList[coordList.Count - 1] + new Vector3(0.0f, 0.0f, -10.0f);
		lineEndObject.SetActive(true);
		lineEndObject.renderer.enabled = true;
		
		this.renderer.enabled = true;
	}
}
