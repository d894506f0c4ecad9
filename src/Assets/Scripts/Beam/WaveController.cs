/*
 * Rebuilds the beam's wavy ribbon mesh every physics step. It places meshDetail + 1 pairs of top
 * and bottom vertices along beamLength, shifts each pair by a moving sine wave plus random jitter,
 * and stitches each segment into two triangles. BeamController overwrites beamLength and
 * waveFrequency with the measured beam distance.
 */
using UnityEngine;


[RequireComponent(typeof(MeshFilter))]
public class WaveController : MonoBehaviour {
    public float beamWidth;
    public float beamLength;

    int frameCounter;

    [Range(2, 30)]
    public int meshDetail;

    [Range(0f, 1f)]
    public float waveAmplitude;

    [Range(0f, 5f)]
    public float waveFrequency;

    [Range(0, 100)]
    public float waveSpeed;

    [Range(0, 1)]
    public float meshNoise;

    MeshFilter beamMesh;


    // Use this for initialization
    void Start () {
        beamWidth = 0.7f;
        beamLength = 5;
        frameCounter = 5;
        beamMesh = GetComponent<MeshFilter>();
    }

    void FixedUpdate () {
        beamLength += 0.01f;

        // create new vericies and triangles for the wave mesh
        Vector3[] vericies = new Vector3[meshDetail * 2 + 2];
        // Each of the meshDetail segments needs two triangles of three indices, so a meshDetail of
        // 2 gives 6 vertices and 12 indices.
        int[] triangles = new int[meshDetail * 3 * 2];

        for (int i = 0; i < vericies.Length; i += 2) {
            // Columns run from x = -0.01 to beamLength - 0.01; for example, with beamLength 5 and
            // meshDetail 5, the fourth pair (i = 6) sits at 2.99.
            float xCord = ((beamLength/(meshDetail)) * (i / 2)) - 0.01f;
            float deltaX = Time.time * waveSpeed - xCord;

            float waveY = Mathf.Sin(deltaX * waveFrequency)
               * waveAmplitude;

            vericies[i] = new Vector3(xCord, beamWidth / 2 +
                Random.Range(-meshNoise / 2, meshNoise / 2) + waveY);

            vericies[i + 1] = new Vector3(xCord, -beamWidth / 2 +
                Random.Range(-meshNoise / 2, meshNoise / 2) + waveY);

            
            // The last pair has no pair after it, so no segment starts there.
            if (i < vericies.Length - 2) {
                triangles[(i * 3) + 0] = i + 0;
                triangles[(i * 3) + 1] = i + 2;
                triangles[(i * 3) + 2] = i + 1;

                triangles[(i * 3) + 3] = i + 2;
                triangles[(i * 3) + 4] = i + 3;
                triangles[(i * 3) + 5] = i + 1;
               
            }
            
        }
        

        Mesh waveMesh = new Mesh();
        waveMesh.vertices = vericies;
        waveMesh.triangles = triangles;
        waveMesh.RecalculateBounds();
        waveMesh.RecalculateNormals();

        // The first five steps leave the previous shared mesh in place, and after that the
        // previous mesh is destroyed before the new one replaces it.
        if (frameCounter > 0)
            frameCounter--;
        else
            DestroyImmediate(beamMesh.sharedMesh);
        beamMesh.mesh = waveMesh;
    }

}
