/*
 * Replays a recorded run: setGhostMovement supplies the frames, and each physics step parses the
 * next one into position and z rotation. Playback pauses while the tagged LevelController reports
 * the game inactive, and stops after the last frame or at a malformed one.
 */
using System.Globalization;
using UnityEngine;

public class ghostController : MonoBehaviour {
    string[] ghostFrames = new string[0];
    int frameIndex;
    LevelController levelController;

    void Start () {
        GameObject gameController = GameObject.FindWithTag("GameController");
        if (gameController) {
            levelController = gameController.GetComponent<LevelController>();
        }
    }

    //frames are "x|y|rotation", one per physics frame, as LevelController records them
    public void setGhostMovement (string[] frames) {
        ghostFrames = frames;
        frameIndex = 0;
    }

    void FixedUpdate () {
        // With no LevelController found, playback never pauses. While paused, the index does not
        // advance.
        if (levelController && !levelController.gameActive) {
            return;
        }
        if (frameIndex >= ghostFrames.Length) {
            return;
        }
        string[] frame = ghostFrames[frameIndex].Split('|');
        // Moving the index to the end stops playback until setGhostMovement resets it.
        if (frame.Length < 3) {
            frameIndex = ghostFrames.Length;
            return;
        }
        frameIndex++;
        // Keeps the ghost's own z. Invariant culture makes "1.5" parse the same in every locale.
        transform.position = new Vector3(float.Parse(frame[0], CultureInfo.InvariantCulture), float.Parse(frame[1], CultureInfo.InvariantCulture), transform.position.z);
        transform.eulerAngles = new Vector3(0, 0, float.Parse(frame[2], CultureInfo.InvariantCulture));
    }
}
