/*
 * Plays a sprite-sheet flame by moving the material's texture offset over a grid of cells at a
 * fixed frame rate. It keeps the flame at its starting rotation and, when a head is set, places it
 * above that head.
 */
using UnityEngine;

public class GhostFire : MonoBehaviour
{

	public int colCount = 4;
	public int rowCount = 4;
	public int rowNumber = 0;
	public int colNumber = 0;
	public int totalCells = 4;
	public int fps = 10;
	public Transform ghostHead = null;
	public Vector3 positionOffset = Vector3.zero;

	private Vector3 orgRotation;
	private Vector2 size;

	void Awake()
	{
		orgRotation = this.transform.rotation.eulerAngles;
		float fractionalWidth = 1.0f / colCount;
		float fractionalHeight = 1.0f / rowCount;
		size = new Vector2(fractionalWidth, fractionalHeight);

		this.GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
	}

	void LateUpdate()
	{
		
		SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);

	}

	private void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps)
	{
		// Example with 4 columns, 4 cells, fps 10 and zero row and column numbers: at time 0.35
		// the index is 3, u is 3 and v is 0. The offset is then (0.75, 0.75).
		int index = (int)(Time.time * fps);
		index = index % totalCells;

		int u = index % colCount;
		int v = index / colCount;

		float offsetX = (u + colNumber) * size.x;
		float offsetY = 1.0f - size.y - (v + rowNumber) * size.y;
		Vector2 offset = new Vector2(offsetX, offsetY);

		this.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
		this.transform.rotation = Quaternion.Euler (orgRotation);
		if (ghostHead != null) {
			this.transform.position = ghostHead.position + ghostHead.up * 0.5f + positionOffset;
		}
	}
}
