/*
 * While the level is active, keeps this object on the player's position with the player sprite's
 * rotation, and copies the player's airborne state into the Animator's blinder flag. When the
 * level is inactive, the flag is forced off instead.
 */
using UnityEngine;

public class blindersController : MonoBehaviour
{
	GameObject playerObject;
	Transform playerSprite;
	PlayerController playerScript;
	LevelController levelScript;
	Animator blinderAnimator;
	// Use this for initialization
	void Start ()
	{
		playerObject = GameObject.FindGameObjectWithTag ("Player");
		playerSprite = playerObject.transform.Find ("SpriteHolder").Find ("PlayerSprite");
		playerScript = playerObject.GetComponent<PlayerController> ();
		levelScript = GameObject.FindGameObjectWithTag ("GameController").GetComponent<LevelController> ();
		blinderAnimator = GetComponent<Animator> ();
		blinderAnimator.SetBool ("blinder", false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (levelScript.gameActive) {
			transform.position = playerObject.transform.position;
			transform.rotation = playerSprite.rotation;

			// It writes only when the value differs, so the parameter is not set again on every
			// frame.
			if (blinderAnimator.GetBool ("blinder") != playerScript.playerAirborne) {
				blinderAnimator.SetBool ("blinder", playerScript.playerAirborne);
			}
		} else {
			blinderAnimator.SetBool("blinder", false);
		}
	}
}
