/*
 * Once the platform's world x reaches maxX, moves it by transformX along its own x axis.
 */
using UnityEngine;

public class movingPlatformScript : MonoBehaviour
{
    public float maxX;
    public float transformX;
    void FixedUpdate()
    {
        if (transform.position.x >= maxX)
        {
            transform.Translate(new Vector3(transformX, 0, 0));
        }

    }
}
