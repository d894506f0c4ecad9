/*
 * Static helpers that call SetVibration or StopVibration on _IN.joystick; the rumble option can
 * turn vibration off.
 */
using UnityEngine;

public class Rumble
{
    public static void start(float magnitude = 0, float duration = 0.1f, RumbleType rumbleType = RumbleType.DEFAULT, bool haltOtherRumbles = false)
    {
        if (GameOptionsManager.getUseRumble())
        {
            // Vibration is skipped when there is no joystick or the magnitude is 0, which is the
            // default; both motors get the same strength and duration.
            if (_IN.joystick != null && magnitude != 0)
            {
                _IN.joystick.SetVibration(magnitude, magnitude, duration, duration);
            }
        }
    }

    public static void stop(int player = 0)
    {
        if(_IN.joystick != null)
        {
            _IN.joystick.StopVibration();
        }
    }
}

[System.Serializable]
public class RumbleObject
{
    public RumbleType type;
    public TextAsset file;
}
