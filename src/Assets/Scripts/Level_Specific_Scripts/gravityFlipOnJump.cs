/*
 * Turns off normal jumping by setting jumpPower to zero on the first Update that finds the player,
 * then flips the sign of gravity on each JUMP press while the player touches walls.
 */
using UnityEngine;

public class gravityFlipOnJump : MonoBehaviour
{
	PlayerController playerController;

	// Update is called once per frame
	void Update ()
	{
		if (!playerController) {
			playerController = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ();
			playerController.jumpPower = 0;
		}

		if (_IN.InputPress ["JUMP"]) {
			if (playerController.isTouchingWalls ()) {
				playerController.gravity *= -1;
			}
		}
	}
}
