/*
 * Wraps the platform down 32 units once it rises past y 17.
 */
using UnityEngine;

public class boss2Platforms : MonoBehaviour {

	void FixedUpdate () {
		if (transform.position.y > 17) {
			transform.Translate(new Vector3(0,-32,0));
		}
	}
}
