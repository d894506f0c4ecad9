/*
 * Lifts the block 87 along its own y axis once its world y drops below -19.
 */
using UnityEngine;

public class WaterfallLvlBlockJump : MonoBehaviour
{
    void FixedUpdate()
    {
        if (transform.position.y < -19)
        {
            transform.Translate(new Vector3(0, 87, 0));
        }

    }
}
