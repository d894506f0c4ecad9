/*
 * Builds the level on load by placing chunkTotal randomly chosen chunks end to end along x, then
 * the end piece after them, and moves PlayerGoal to that piece's GoalLocation.
 */
using UnityEngine;

public class infiniteParkour : MonoBehaviour
{
    float startPoint;
    public int chunkTotal;
    public GameObject chunkHolder;
    public GameObject[] levelChunks;
    public GameObject levelEnd;

	void Awake ()
	{
        startPoint = 0f;
        int indexNum = -1;
        int prevIndexNum = -1;

        for (int i = 0; i < chunkTotal; i++)
	    {
            //Randomize level
            do
            {
                // Rerolls until the pick differs from the previous one, so levelChunks needs at
                // least two entries whenever chunkTotal is more than one.
                indexNum = Random.Range(0, levelChunks.Length);
            }
            while(indexNum == prevIndexNum);

            prevIndexNum = indexNum;

            GameObject chunkTemp = Instantiate(levelChunks[indexNum], new Vector3(startPoint - .01f, 1.5f, 0), Quaternion.identity);
            // Each chunk advances the start by its collider width minus 0.01, so from start 0 a
            // chunk 20 wide sets the next start to 19.99.
            startPoint += chunkTemp.GetComponent<BoxCollider2D>().bounds.size.x - .01f;
            chunkTemp.transform.parent = chunkHolder.transform;
        }

        GameObject end = Instantiate(levelEnd, new Vector3(startPoint, 1.5f, 0), Quaternion.identity);
        GameObject.Find("PlayerGoal").transform.position = end.transform.Find("GoalLocation").transform.position;
        end.transform.parent = chunkHolder.transform;
    }
}
