/*
 * Moves the platform back 47.5 along its own x axis once its local x passes 56.5.
 */
using UnityEngine;

public class InfiniteParkourPlatform : MonoBehaviour
{
    void Update()
    {
        if (transform.localPosition.x > 56.5)
        {
            transform.Translate(new Vector3(-47.5f, 0, 0));
        }

    }
}
