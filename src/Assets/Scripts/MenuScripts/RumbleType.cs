/// <summary>
/// Four rumble kinds; PlayerController passes DEFAULT to Rumble.start when the player dies.
/// </summary>
public enum RumbleType
{
    DEFAULT,
    RESET,
    UI_LIGHT,
    UI_HEAVY
}
