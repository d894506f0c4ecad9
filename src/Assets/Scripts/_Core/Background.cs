/*
 * Builds a background mesh of slanted, randomly colored quads that covers the object's original
 * mesh plus one tile of margin. Start measures the bounds, resets the scale and shifts the object
 * so the new mesh, which grows from the origin, ends up centered. drawTiles then builds the mesh
 * and sets the final scale.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	float fieldWidth;
	float fieldHeight;
	public float tileWidth;
	public float tileHeight;
	public Gradient tileColors;
	MeshFilter backgroundMesh;
	MeshRenderer bgMeshRender;

	// Use this for initialization
	void Start () {
		GetComponent<MeshRenderer>().enabled = true;
		bgMeshRender = GetComponent<MeshRenderer>();
		// Bounds are read before the scale is reset, so they include any scale set in the scene.
		fieldWidth = bgMeshRender.bounds.size.x + tileWidth;
		fieldHeight = bgMeshRender.bounds.size.y + tileHeight;
		transform.localScale = Vector3.one;
		transform.position -= new Vector3(fieldWidth/2,fieldHeight/2,0);

		drawTiles();
	}

	void drawTiles(){
		float rows = Mathf.Ceil(fieldHeight / tileHeight);
		float columns = Mathf.Ceil(fieldWidth / tileWidth);

		Vector3[] newVertices = new Vector3[Mathf.RoundToInt(rows) * Mathf.RoundToInt(columns) * 4];
		int[] indices = new int[newVertices.Length * 6];
		Color[] colors= new Color[newVertices.Length];

		for(int currentRow = 0; currentRow < rows; currentRow++){
			for(int currentColumn = 0; currentColumn < columns; currentColumn++){
				int vertIndex = ((currentRow*Mathf.RoundToInt(columns)) + currentColumn)*4;
				Vector3 newPos = new Vector3(currentColumn * tileWidth, currentRow * tileHeight, 0);
				// Quads are parallelograms slanted by half a tile, with the first and last columns
				// squared off. With tileWidth 1, a middle tile spans (0,0), (0.5,1), (1,0) and
				// (1.5,1).
				newVertices[vertIndex + 0] = newPos + new Vector3(tileWidth * (currentColumn == 0 ?  .5f : 0), 0, 0);
				newVertices[vertIndex + 1] = newPos + new Vector3(tileWidth * .5f, tileHeight, 0);
				newVertices[vertIndex + 2] = newPos + new Vector3(tileWidth * 1, 0, 0);
				newVertices[vertIndex + 3] = newPos + new Vector3(tileWidth * (currentColumn == columns-1 ? 1 : 1.5f), tileHeight, 0);
				// Each tile gets one random gradient color, shared by its four vertices.
				Color newColor = tileColors.Evaluate(Random.Range(0,1f));
				colors[vertIndex + 0] = newColor;
				colors[vertIndex + 1] = newColor;
				colors[vertIndex + 2] = newColor;
				colors[vertIndex + 3] = newColor;

				indices[(vertIndex) * 6 + 0] = vertIndex+0;	//  0
				indices[(vertIndex) * 6 + 1] = vertIndex+1;	// /.
				indices[(vertIndex) * 6 + 2] = vertIndex+3; // ..

				indices[(vertIndex) * 6 + 3] = vertIndex+0;	// ..
				indices[(vertIndex) * 6 + 4] = vertIndex+3;	// .\
				indices[(vertIndex) * 6 + 5] = vertIndex+2; //  .
			}
		}

		Mesh meshMain = new Mesh ();
		meshMain.vertices = newVertices;
		meshMain.triangles = indices;
		meshMain.colors = colors;
		meshMain.RecalculateBounds();
		meshMain.RecalculateNormals();
		GetComponent<MeshFilter>().mesh = meshMain;
		transform.localScale = new Vector3(fieldWidth/(bgMeshRender.bounds.size.x+tileWidth),fieldHeight/(bgMeshRender.bounds.size.y+tileHeight),1);
	}
}
