/*
 * Picks the skip-button sprite for the gamepad: RT for the Xbox One or 360 GUIDs, R2 for DualShock
 * 4 and ZR for anything else. It updates on each _IN.onControllerChanged event between Awake and
 * OnDestroy.
 */
using UnityEngine;


public class SkipPromptController : MonoBehaviour
{
	public Sprite RT;
	public Sprite R2;
	public Sprite ZR;
	public Sprite SR;
	public SpriteRenderer spriteRenderer;
	
	private void Awake() {
		_IN.onControllerChanged += this.checkController;
	}
	
	private void Start() {
		checkController(_IN.gamepadTypeGuid);
	}
	
	private void OnDestroy() {
		_IN.onControllerChanged -= this.checkController;
	}

	private void checkController(System.Guid _guid) {
		if(_guid == GamepadGuid.XBOX_ONE_CONTROLLER || _guid == GamepadGuid.XBOX_360_CONTROLLER) {
			spriteRenderer.sprite = RT;
			return;
		}
		
		if(_guid == GamepadGuid.DUALSHOCK4) {
			spriteRenderer.sprite = R2;
			return;
		}
		
		spriteRenderer.sprite = ZR;
	}
}
