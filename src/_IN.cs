/*
 * Copies the button state of Rewired player 0 for each name in actions into two static tables
 * every frame: InputPress is true only on the frame a button goes down, and InputDown is true
 * while it is held. The -100 execution order runs this Update before behaviours left at order 0,
 * so they read this frame's values.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

[DefaultExecutionOrder(-100)]
public class _IN : MonoBehaviour
{
	public static readonly string[] actions = { "JUMP", "LEFT", "RIGHT", "UP", "DOWN", "SELECT", "BACK", "RESET", "PAUSE" };

	public static Dictionary<string, bool> InputPress = new Dictionary<string, bool>();

	public static Dictionary<string, bool> InputDown = new Dictionary<string, bool>();

	public static Player player;

	public static Joystick joystick;

	public static Guid gamepadTypeGuid;

	public static event Action<Guid> onControllerChanged;

	/// <summary>
	/// Seeds every action with false, so lookups made before Awake find a key.
	/// </summary>
	static _IN()
	{
		foreach (string action in actions)
		{
			InputPress[action] = false;
			InputDown[action] = false;
		}
	}

	private void Awake()
	{
		player = ReInput.players.GetPlayer(0);
		updateInput();
	}

	private void Update()
	{
		updateInput();
	}

	private void updateInput()
	{
		foreach (string action in actions)
		{
			InputPress[action] = player.GetButtonDown(action);
			InputDown[action] = player.GetButton(action);
		}

		joystick = player.controllers.Joysticks.Count > 0 ? player.controllers.Joysticks[0] : null;
		Guid currentGuid = joystick != null ? joystick.hardwareTypeGuid : Guid.Empty;
		// Guid.Empty stands for no joystick; the event fires on each change of the first
		// joystick's type, connect and disconnect included.
		if (currentGuid != gamepadTypeGuid)
		{
			gamepadTypeGuid = currentGuid;
			if (onControllerChanged != null)
			{
				onControllerChanged(gamepadTypeGuid);
			}
		}
	}
}
