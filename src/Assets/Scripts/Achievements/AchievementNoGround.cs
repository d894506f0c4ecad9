/*
 * Records whether the player is ever grounded during the level, and unlocks
 * GRAVITY_WONT_KEEP_US_DOWN when levelDone finds that they never were.
 */
using UnityEngine;

public class AchievementNoGround : MonoBehaviour
{
    PlayerController playerScript;
    bool playerTouchGround;
    private _ACH _ACH;

    void Start()
    {
        this._ACH = _ACH.instance;
        playerTouchGround = false;
        playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }

    void FixedUpdate()
    {
        if (playerScript.playerAirborne == false && !playerTouchGround)
        {
            playerTouchGround = true;
        }
    }

    /// <summary>
    /// Start is the only place that resets the flag, so one grounded step anywhere in the level
    /// forfeits the unlock.
    /// </summary>
    public void levelDone()
    {
        if (!playerTouchGround)
        {
            _ACH.UnlockAchievement(_ACH.AchievementKey.GRAVITY_WONT_KEEP_US_DOWN);
        }
    }
}
