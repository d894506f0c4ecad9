/*
 * Unlocks PAINBOW when four enemies named EnemyPainbow die in one airborne stretch, and any
 * physics step with the player grounded resets the count.
 */
using UnityEngine;

public class AchievementPainbow : MonoBehaviour
{
    PlayerController playerScript;
    int enemyCount;
    private _ACH _ACH;

    void Start()
    {
        this._ACH = _ACH.instance;
        playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }

    void FixedUpdate()
    {
        if (playerScript.playerAirborne == false)
        {
            enemyCount = 0;
        }
    }

    public void enemyDie(string enemyName)
    {
        if (enemyName == "EnemyPainbow")
        {
            enemyCount++;
            // This is an equality check, so only the fourth kill unlocks, and further kills in the
            // same stretch do not call it again.
            if (enemyCount == 4)
            {
                _ACH.UnlockAchievement(_ACH.AchievementKey.PAINBOW);
            }
        }
    }
}
