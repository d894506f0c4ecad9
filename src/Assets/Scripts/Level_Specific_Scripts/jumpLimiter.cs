/*
 * Each triggerRotation call lowers jumpLimit and shows the new count in a text popup at the player
 * for one second. At zero the text turns red and large and the player dies, and LateUpdate must
 * have found the player before the first call.
 */
using UnityEngine;

public class jumpLimiter : MonoBehaviour
{
	public int jumpLimit;
	public GameObject countdownAlert;
	GameObject playerObject;
	PlayerController playerScript;

	void LateUpdate ()
	{
		if (!playerScript) {
			playerScript = GameObject.FindObjectOfType<PlayerController> ();
		}
	}

	public void triggerRotation ()
	{
		jumpLimit--;
		GameObject countdownAlertTemp = Instantiate (countdownAlert, playerScript.transform.position, Quaternion.identity);
		countdownAlertTemp.GetComponent<TextMesh> ().text = jumpLimit.ToString ();
		Destroy (countdownAlertTemp, 1f);

		// This is an exact equality check, so calls after zero drive the count negative without
		// another kill.
		if (jumpLimit == 0) {
			countdownAlertTemp.GetComponent<TextMesh> ().color = Color.red;
			countdownAlertTemp.GetComponent<TextMesh> ().fontSize = 300;
			playerScript.playerDie ();
		}
	}
}
