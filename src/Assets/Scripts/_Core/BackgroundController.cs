/*
 * Randomizes a background palette and redraws an animated triangle mesh every frame. Start picks a
 * primary color with two variants, tints the flat and tile backgrounds, centers the tile object
 * and places one or two gradient sprites at random corners. Update decays jiggleAmount, then
 * rebuilds a strip of alternating triangles whose odd columns brighten as a sine wave passes over
 * them.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour {
	Color primary;
	Color secondary;
	Color tertiary;
    public GameObject whiteGradient;

    [HideInInspector]
    public float jiggleAmount;
    float timeOffset;
    GameObject backgroundTile;
	float fieldWidth;
	float fieldHeight;
	Mesh meshMain;

	// Use this for initialization
	void Start () {  
        // The integer overload gives a value from -10 to 19.
        timeOffset = Random.Range(-10,20);
        jiggleAmount = 0.01f;

        primary = new Color(Random.Range(0.2f,0.5f),Random.Range(0.2f,0.5f),Random.Range(0.2f,0.5f), 1);
        secondary = primary + new Color(Random.Range(-0.05f,0.05f),Random.Range(-0.05f,0.05f),Random.Range(-0.05f,0.05f));
        tertiary = primary + new Color(Random.Range(-0.5f,0.5f),Random.Range(-0.5f,0.5f),Random.Range(-0.5f,0.5f));

        GameObject.Find("BackgroundFlat").GetComponent<Renderer>().material.color = primary;

		backgroundTile = GameObject.Find("BackgroundTile");
        backgroundTile.GetComponent<Renderer>().material.color = primary;
		fieldWidth = backgroundTile.GetComponent<MeshRenderer>().bounds.size.x;
		fieldHeight = backgroundTile.GetComponent<MeshRenderer>().bounds.size.y;
		backgroundTile.transform.localScale = Vector3.one;
		backgroundTile.transform.position -= new Vector3(fieldWidth/2,fieldHeight/2,0);

        // Picks one of four corners at x ±17.5 and y ±10, at z 30.
        GameObject g = Instantiate(whiteGradient,new Vector3(17.5f * (Random.Range(0f,1) > 0.5f ? 1 : -1),10 * (Random.Range(0f,1) > 0.5f ? 1 : -1),30), Quaternion.identity);
        g.transform.parent = transform;
        g.GetComponent<SpriteRenderer>().color = secondary;

        // A second gradient appears 90% of the time; if it lands on the first one's corner, it is
        // moved to the opposite corner.
        if (Random.Range(0f,1f) > 0.1f) {
            GameObject g2 = Instantiate(whiteGradient,new Vector3(17.5f * (Random.Range(0f,1) > 0.5f ? 1 : -1),10 * (Random.Range(0f,1) > 0.5f ? 1 : -1),30), Quaternion.identity);
            if (g.transform.position == g2.transform.position) {
                g2.transform.position = new Vector3(g.transform.position.x * -1f, g.transform.position.y * -1f, 30);
            }
            g2.transform.parent = transform;
            g2.GetComponent<SpriteRenderer>().color = tertiary;
        }
	}

	void Update () {
        if (jiggleAmount > 0) {     
            jiggleAmount -= 0.01f;  
        } else {
            jiggleAmount = 0;
        }
        float tileHeight = 1;
        float tileWidth = 0.75f;

		float rows = Mathf.Ceil(fieldHeight / tileHeight);
		float columns = Mathf.Ceil(fieldWidth / tileWidth);

		Vector3[] newVertices = new Vector3[Mathf.RoundToInt(rows) * Mathf.RoundToInt(columns) * 3];
		int[] indices = new int[newVertices.Length * 3];
		Color[] colors= new Color[newVertices.Length];

		for(int currentRow = 0; currentRow < rows; currentRow++){
			for(int currentColumn = 0; currentColumn < columns; currentColumn++){
                // mod alternates the triangle direction: even columns point up and odd columns
                // point down. Each triangle spans two tile widths, so neighbouring triangles
                // interlock.
                int mod = currentColumn % 2 == 0 ? -1 : 1;
				int vertIndex = ((currentRow*Mathf.RoundToInt(columns)) + currentColumn)*3;
				Vector3 newPos = new Vector3(currentColumn * tileWidth, currentRow * tileHeight, 0);
                newPos += new Vector3(Random.Range(-jiggleAmount,jiggleAmount),Random.Range(-jiggleAmount,jiggleAmount),0);
				newVertices[vertIndex + 0] = newPos + new Vector3(0, tileHeight/2*mod, 0);
				newVertices[vertIndex + 1] = newPos + new Vector3(tileWidth * 1, tileHeight/2*-mod, 0);
				newVertices[vertIndex + 2] = newPos + new Vector3(tileWidth * 2, tileHeight/2*mod, 0);
                Color newColor = primary;
                if(mod == 1){
                    // The wave moves with time and across the grid. Brightening starts above 0.7
                    // and adds up to 0.3 to each channel.
                    float c = Mathf.Sin((Time.time+timeOffset - (float)currentColumn/columns*20 + (float)currentRow/rows*20) / 10);
                    if(c > 0.7f){
                        newColor.r += (c-0.7f);
                        newColor.g += (c-0.7f);
                        newColor.b += (c-0.7f);
                    }
                } else {
                    newColor = secondary;
                }
                newColor.a = 1;
				colors[vertIndex + 0] = newColor;
				colors[vertIndex + 1] = newColor;
				colors[vertIndex + 2] = newColor;

				indices[(vertIndex) * 3 + 0] = vertIndex+0;	
				indices[(vertIndex) * 3 + 1] = vertIndex+1;	
				indices[(vertIndex) * 3 + 2] = vertIndex+2;
			}
		}

		// The mesh is rebuilt every frame, so the previous one is destroyed to keep meshes from
		// piling up.
		if (meshMain) Destroy(meshMain);
		meshMain = new Mesh ();
		meshMain.vertices = newVertices;
		meshMain.triangles = indices;
		meshMain.colors = colors;
		meshMain.RecalculateBounds();
		meshMain.RecalculateNormals();
		backgroundTile.GetComponent<MeshFilter>().mesh = meshMain;
	}
}
