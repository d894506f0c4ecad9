/// <summary>
/// Three fixed GUIDs, one per named gamepad model, kept as read-only statics that are set once when
/// the class is first used.
/// </summary>
public static class GamepadGuid
{
	public static readonly System.Guid XBOX_ONE_CONTROLLER = new System.Guid("19002688-7406-4f4a-8340-8d25335406c8");
	public static readonly System.Guid XBOX_360_CONTROLLER = new System.Guid("d74a350e-fe8b-4e9e-bbcd-efff16d34115");
	public static readonly System.Guid DUALSHOCK4 = new System.Guid("cd9718bf-a87a-44bc-8716-60a0def28a9f");
}
