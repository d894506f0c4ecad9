using UnityEngine;

public class boss1ShockwaveController : MonoBehaviour {
	//Moves two shockwaves outwards across the room while the level is active.

	//Public References
	public GameObject shockwaveRight;
	public GameObject shockwaveLeft;

	//Private References
	private LevelController levelController;


	// Use this for initialization
	void Start () {
		levelController = FindObjectOfType<LevelController>();
	}
	
	void FixedUpdate () {
		if (levelController.gameActive) {
			// 0.5 units per physics step, which is 25 units per second at a 0.02 s fixed step.
			shockwaveRight.transform.Translate(new Vector3(0.5f,0,0));
			shockwaveLeft.transform.Translate(new Vector3(-0.5f,0,0));
		}
	}
}
