// Stand-in for Rewired's Joystick (gamepad library not available here): a hardware type GUID and vibration kept as state.
using System;

namespace Rewired
{
    public sealed class Joystick
    {
        public readonly Guid hardwareTypeGuid;

        // State read back by tests.
        public float vibrationLeft;
        public float vibrationRight;

        public Joystick(Guid hardwareTypeGuid)
        {
            this.hardwareTypeGuid = hardwareTypeGuid;
        }

        public void SetVibration(float leftMotor, float rightMotor, float leftDuration, float rightDuration)
        {
            vibrationLeft = leftMotor;
            vibrationRight = rightMotor;
        }

        public void StopVibration()
        {
            vibrationLeft = 0f;
            vibrationRight = 0f;
        }
    }
}
