using UnityEngine;

/// <summary>
/// Keeps the vertices, widths and colours that the line's mesh is drawn from.
/// </summary>
public class CustomLineRenderer : MonoBehaviour
{
	public Vector3[] vertices = new Vector3[0];
	public float[] widths = new float[0];
	public Color[] colors = new Color[0];

	public void SetVertexCount(int count)
	{
		vertices = new Vector3[count];
		widths = new float[count];
		colors = new Color[count];
	}

	public void SetPosition(int index, Vector3 position)
	{
		vertices[index] = position;
	}

	public void SetWidth(int index, float width)
	{
		widths[index] = width;
	}

	/// <summary>
	/// The start colour up to the vertex nearest point, the end colour after it.
	/// </summary>
	public void SetColor(Color start, Color end, Vector3 point)
	{
		int nearest = 0;
		for (int i = 1; i < vertices.Length; i++) {
			if ((vertices[i] - point).magnitude < (vertices[nearest] - point).magnitude) {
				nearest = i;
			}
		}
		for (int i = 0; i < colors.Length; i++) {
			colors[i] = i <= nearest ? start : end;
		}
	}
}
