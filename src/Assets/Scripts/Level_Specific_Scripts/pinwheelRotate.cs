/*
 * Adds -0.4 degrees to the object's z rotation every physics step.
 */
using UnityEngine;

public class pinwheelRotate : MonoBehaviour
{
    void FixedUpdate ()
	{
		transform.eulerAngles += (new Vector3 (0, 0, -.4f));
  	}
}
