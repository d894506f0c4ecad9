using UnityEngine;

public class L30GoalMove : MonoBehaviour
{
    LevelController levelController;

    // Start is called before the first frame update
    void Start()
    {
        levelController = GameObject.Find("GameController").GetComponent<LevelController>();
    }

    void FixedUpdate()
    {
        if (levelController.gameActive)
        {
            // Moves 0.16 units left per physics step, and only while the game is active, so
            // pausing stops it.
            transform.Translate(-0.16f, 0, 0);
        }
    }
}
