/*
 * Runs a hidden debug level picker. While the debug menu is closed and _IN.InputDown reports both
 * RESET and BACK, a timer starts. That timer either cancels when a button is released or swaps the
 * game menu for the debug menu. setLevel builds the level name from a float, and loadLevel closes
 * the menu and passes the number to MenuController.onDebugLoadLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class DebugLoadLevel : MonoBehaviour
{
	public string levelToLoad;
	public int level;
	public TextMeshProUGUI text;
	public GameObject gameMenu;
	public GameObject debugMenu;
	private bool debugTimerEngaged;
	
	private void Awake() {
		this.levelToLoad = "L00";
		this.level = 0;
		this.text.text = "L00";
		this.deactivate();
	}
	
	private void Update() {
		if(!debugMenu.activeSelf && !debugTimerEngaged && _IN.InputDown["RESET"] && _IN.InputDown["BACK"]) {
			this.startDebugTimer();
			// The flag stops Update from starting a second timer while one is running; both timer
			// callbacks clear it again.
			debugTimerEngaged = true;
		}
	}
	
	public void startDebugTimer() {
		BrariZo.Timer myTimer = new BrariZo.Timer(1f, null, 1, null, false, true);
		BrariZo.Timer.TimerEvent cancelDebug = delegate {
			// Cancels when either input is no longer reported down or the flag has been cleared.
			if(debugTimerEngaged == false || !_IN.InputDown["RESET"] || !_IN.InputDown["BACK"]) {
				myTimer.stop();
				myTimer.destroy();
				myTimer = null;
				debugTimerEngaged = false;
				Debug.Log("Debug menu cancelled!");
			}
			Debug.Log("Debug menu tick!");
		};
		BrariZo.Timer.TimerEvent showDebug = delegate {
			myTimer.stop();
			myTimer.destroy();
			myTimer = null;
			debugTimerEngaged = false;
			this.activate();
			Debug.Log("Debug menu engage!");
		};
		myTimer = new BrariZo.Timer(1000f, showDebug, 5, cancelDebug, false, true);
		myTimer.start();
	}
	
	public void activate() {
		if(gameMenu) {
			gameMenu.SetActive(false);
		}
		if(debugMenu) {
			debugMenu.SetActive(true);
		}
	}
	
	public void deactivate() {
		if(debugMenu) {
			debugMenu.SetActive(false);
		}
		if(gameMenu) {
			gameMenu.SetActive(true);
		}
	}
	
	public void setLevel(float _level) {
		if(_level < 10) {
			// Pads to two digits: 7 gives L07 and 12 gives L12, while level keeps the value cast
			// to int.
			levelToLoad = "L0"+_level.ToString();
		} else {
			levelToLoad = "L"+_level.ToString();
		}
		level = (int)_level;
		text.text = levelToLoad;
	}
	
	public void loadLevel() {
		this.deactivate();
		MenuController.onDebugLoadLevel.Invoke(level);
	}
}
