/*
 * Shows the controller image that matches the gamepad type. It subscribes to
 * _IN.onControllerChanged in Awake, applies _IN.gamepadTypeGuid in Start, and unsubscribes in
 * OnDestroy so the event keeps no handler for a destroyed object.
 */
using UnityEngine;
using UnityEngine.UI;


public class ControlKeyPicker : MonoBehaviour
{
	public Sprite switchFullKey;
	public Sprite switchJoyConL;
	public Sprite switchJoyConR;
	public Sprite switchDualJoyCon;
	public Sprite switchHandheld;
	public Sprite xboxController;
	public Sprite dualshock4;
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
			spriteRenderer.sprite = xboxController;
			return;
		}
		
		if(_guid == GamepadGuid.DUALSHOCK4) {
			spriteRenderer.sprite = dualshock4;
			return;
		}
		
		// Any GUID other than the Xbox One, Xbox 360 or DualShock 4 ones falls back to this
		// sprite.
		spriteRenderer.sprite = switchFullKey;
	}
}
