/*
 * Checks the geometry and colouring of the path line. SetPath takes a start coordinate and a stack
 * of following steps, then fills the line's vertices, widths and colours, places the end object
 * and enables the renderers. FadePath restores the start colour up to a coordinate on the path,
 * and DeactivatePath hides the line and end object. The constructor wires a line renderer, a
 * disabled renderer and a hidden end object to the path before Init, and the tests read results
 * straight from the line's arrays.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PathTest : GameTest
{
	PathRenderer path;
	CustomLineRenderer line;
	GameObject lineEnd;

	public PathTest()
	{
		Add<MapRenderer>("Map", "Map");
		path = Add<PathRenderer>("Path");
		line = path.gameObject.AddComponent<CustomLineRenderer>();
		path.gameObject.AddComponent<Renderer>().enabled = false;
		lineEnd = Add<Renderer>("LineEndObject", parent: path).gameObject;
		lineEnd.SetActive(false);
		path.Init();
	}

	// The steps after the start, first step on top.
	static Stack<MapCoordinate> Steps(params int[] xy)
	{
		// Pairs are pushed from the last one back, so Steps(1, 0, 2, 0) pushes (2, 0) then (1, 0),
		// and Pop returns (1, 0) first.
		Stack<MapCoordinate> stack = new Stack<MapCoordinate>();
		for (int i = xy.Length - 2; i >= 0; i -= 2) {
			stack.Push(new MapCoordinate(xy[i], xy[i + 1]));
		}
		return stack;
	}

	[Fact]
	public void PathAroundACornerGivesCapRunCurveAndDestination()
	{
		// From (0, 0) the path runs right to (2, 0) and turns up to (2, 1), giving one corner at
		// (2, 0) with 100 world units per tile.
		path.SetPath(Steps(1, 0, 2, 0, 2, 1), new MapCoordinate(0, 0));

		// Start cap 8, straight run pulled back at the corner 8, curve 4, short run 6, end 15.
		Assert.Equal(41, line.vertices.Length);
		// Vertex 20 at x = 200 is where the curve meets the upward run, and every vertex from 26
		// to 40 sits on the destination (200, 100).
		Assert.Equal(new Vector3(400 / 15f, 0, -10), line.vertices[0]);
		Assert.Equal(new Vector3(100 + 400 / 15f, 0, -10), line.vertices[8]);
		Assert.Equal(new Vector3(185.6f, 6.4f, -10), line.vertices[16]);
		Assert.Equal(new Vector3(200, 100 / 3f, -10), line.vertices[20]);
		Assert.Equal(new Vector3(200, 100, -10), line.vertices[26]);
		Assert.Equal(new Vector3(200, 100, -10), line.vertices[40]);
		Assert.All(line.widths, w => Assert.Equal(75f, w));
		// The end object sits on the destination at z -20, 10 further toward negative z than the
		// line.
		Assert.Equal(new Vector3(200, 100, -20), lineEnd.transform.position);
		Assert.True(lineEnd.activeSelf && lineEnd.GetComponent<Renderer>().enabled && path.renderer.enabled);
		Assert.Equal(path.startColor, line.colors[0]);
		Assert.Equal(Color.white, line.colors[1]);

		// A coordinate off the path, (5, 5), changes nothing. Fading at the corner (2, 0) returns
		// vertex 16 to the start colour, while vertex 20, past the corner, stays white.
		path.FadePath(new MapCoordinate(5, 5), new Vector3(200, 0, 0));
		Assert.Equal(Color.white, line.colors[16]);
		path.FadePath(new MapCoordinate(2, 0), new Vector3(200, 0, 0));
		Assert.Equal(path.startColor, line.colors[16]);
		Assert.Equal(Color.white, line.colors[20]);

		path.DeactivatePath();
		Assert.False(lineEnd.activeSelf || path.renderer.enabled);
	}

	[Fact]
	public void StraightPathHasNoCurveAndOneStepLeavesTheLine()
	{
		path.SetPath(Steps(1, 0, 2, 0), new MapCoordinate(0, 0));
		Assert.Equal(31, line.vertices.Length);
		Assert.Equal(new Vector3(100 + 1100 / 15f, 0, -10), line.vertices[15]);

		// A single step still gives 31 vertices, the same count the two-step straight path
		// produced.
		path.SetPath(Steps(1, 1), new MapCoordinate(0, 0));
		Assert.Equal(31, line.vertices.Length);

		path.width = 20f;
		// Setting render makes the next frame apply the new width to every vertex and clear the
		// flag.
		path.render = true;
		Frames(1);
		Assert.Equal(20f, line.widths[30]);
		Assert.False(path.render);
	}
}
