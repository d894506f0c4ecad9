/*
 * Moves the platform 84 along its own x axis once its world x reaches -18.
 */
using UnityEngine;

public class LevelSkippingPlatform : MonoBehaviour
{
    void FixedUpdate()
    {
        if (transform.position.x <= -18)
        {
            transform.Translate(new Vector3(84, 0, 0));
        }

    }
}
