/*
 * Moves the platform back 52.5 along its own x axis once its world x passes 11.
 */
using UnityEngine;

public class levelColorJumperPlatform : MonoBehaviour
{
    void FixedUpdate()
    {
        if (transform.position.x > 11)
        {
            transform.Translate(new Vector3(-52.5f, 0, 0));
        }

    }
}
