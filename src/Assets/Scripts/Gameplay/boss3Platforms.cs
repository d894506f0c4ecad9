/*
 * Wraps the platform 42 units right once it passes x -21.
 */
using UnityEngine;

public class boss3Platforms : MonoBehaviour {

	void FixedUpdate () {
		if (transform.position.x < -21) {
			transform.Translate(new Vector3(42,0,0));
		}
	}
}
