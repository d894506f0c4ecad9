/*
 * Opens, closes or locks a goal gate by setting Animator parameters. It keeps the BoxCollider2D
 * enabled exactly when isGoalOpen is true.
 */
using UnityEngine;

public class GoalController : MonoBehaviour
{
    public GameObject goalClosed;
    public GameObject goalOpen;
    private GameObject currentGoalObject;
    [HideInInspector] public bool isGoalOpen;

    /// <summary>
    /// Change goal into an open or closed state
    /// </summary>
    public void changeGateState(bool isOpen)
    {
        isGoalOpen = isOpen;
        transform.GetComponent<Animator>().SetBool("isGateOpen", isOpen);
        gameObject.GetComponent<BoxCollider2D>().enabled = isOpen;
    }
    
    public void setGateOpenAtStart()
    {
        isGoalOpen = true;
        // Uses the startOpen trigger rather than the isGateOpen bool, so the Animator's bool is
        // left unchanged.
        transform.GetComponent<Animator>().SetTrigger("startOpen");
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
    }

    public void platinumLockGoal()
    {
        transform.GetComponent<Animator>().SetTrigger("platinumLock");
    }
}
