/*
 * Deactivates its GameObject on Awake whenever ShowOnSwitch is set.
 */
using UnityEngine;

public class ToggleIfSwitch : MonoBehaviour
{

    public bool ShowOnSwitch = false;

    private void Awake()
    {
        gameObject.SetActive(!ShowOnSwitch);
    }
}
