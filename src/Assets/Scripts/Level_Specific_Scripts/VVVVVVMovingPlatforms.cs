/*
 * Moves the platform back 54 along its own x axis once its world x passes 92.5.
 */
using UnityEngine;

public class VVVVVVMovingPlatforms : MonoBehaviour
{

    void FixedUpdate()
    {
        if (transform.position.x > 92.5f)
        {
            transform.Translate(-54, 0, 0);
        }

    }
}
