using UnityEngine;

public class itFollowsController : MonoBehaviour
{
	public float xClampMin;
	public float xClampMax;
	GameObject playerObject;

	// Use this for initialization
	void Start ()
	{
		playerObject = GameObject.FindGameObjectWithTag ("Player");
	}

	void FixedUpdate ()
	{
		//Move only the x position and clamp the values so we won't get outside the boundaries
		transform.position = new Vector3 (Mathf.Clamp (Mathf.Lerp (transform.position.x, playerObject.transform.position.x, 0.1f), xClampMin, xClampMax), transform.position.y, transform.position.z);
	}
}
