/*
 * Sways the object one unit either side of its starting x, one full swing about every 1.57
 * seconds.
 */
using UnityEngine;

public class boss4TurretOscellate : MonoBehaviour {

	private float startingX;

	void Start () {
		startingX = transform.position.x;
	}

	void FixedUpdate () {
		transform.position = new Vector3 (startingX + Mathf.Sin(Time.time*4), transform.position.y, transform.position.z);
	}
}
