/*
 * Sets up and runs one level scene: Awake picks section sounds and music from the current level
 * number, fills the HUD labels, sets the goal gate and spawns the player, camera target and any
 * saved ghost path. Start gathers the wall, beam, turret and enemy scripts, and the activateLevel
 * coroutine then sets gameActive and starts the timer. FixedUpdate ticks those scripts in a fixed
 * order, records the player's path and redraws the HUD, while Update handles pause, reset and the
 * convention countdown. winLevel, loseLevel and exitLevel hand the result back to _GC and _AC.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{
	[HideInInspector]
	public string sceneName;

	public string levelName;
	public string levelName_UK;
	public string levelName_FR;
	public string levelName_RU;
	public string levelName_DE;
	public float levelTimeGoal;
	public int levelRotationGoal;
	private Color goldTextColor = new Color(0.886f, 0.858f, 0.047f, 1f);
	private Color grayTextColor = new Color(0.76f, 0.76f, 0.76f, 1f);
	private Color greenTextColor = new Color(0.035f, 0.975f, 0.043f, 1f);
	private Color redTextColor = new Color(1f, 0.258f, 0.258f, 1f);
	private bool displayPBTime;
	private string displayGoalTime;
	public float platinumLevelTime;
	/// <summary>
	/// One "x|y|rotation," entry is appended per active physics step; winLevel may save it as this
	/// level's ghost.
	/// </summary>
	private string playerMovementRecord;
	/// <summary>
	/// Saved ghost path for this level, or "" when none is stored; its comma-split entries drive
	/// the ghost and are the length a new run must beat.
	/// </summary>
	private string playerMovementPlaybackRaw;
	private string[] playerMovementPlayback;

	public GameObject playerObject;
	public GameObject ghostObject;

	private AudioClip levelMusic;
	[HideInInspector]
	public AudioClip blueWallSFX, greenWallSFX, redWallSFX, yellowWallSFX;
	[HideInInspector]
	public AudioClip blueBeamSFX, greenBeamSFX, redBeamSFX, yellowBeamSFX;

	private TextMesh timerText, rotationText, levelNameText, rotationPBText, deathCountText;
	/// <summary>
	/// Eased degree value shown by the rotation counter, so the number slides toward its target
	/// instead of jumping.
	/// </summary>
	private float rotationDisplay;
	private Material timeTextMaterial, rotateTextMaterial;

	public bool lockX, lockY;
	public float cameraZoom;

	public bool gameActive;
	/// <summary>
	/// Keeps FixedUpdate from opening the gate again on every step once the enemy count reads zero.
	/// </summary>
	private bool gateUnlocked;

	private _GC _GC;
	private _AC _AC;
	private _ACH _ACH;

	[HideInInspector]
	public GameObject player;
	private GoalController goalController;
	private CameraController cameraController;
	[HideInInspector]
	public PlayerController playerScript;
	private BeamController[] beamScripts;
	private HazardBlock[] wallScripts;
	private TurretController[] turretScripts;
	private EnemyController[] enemyScripts;
	private List<ProjectileController> projectileScripts;

	private bool conventionTimerDone;
	/// <summary>
	/// Time.time before which JUMP is ignored on the convention popup.
	/// </summary>
	private float conventionDoneCooldown;

	private void Awake()
	{
		sceneName = SceneManager.GetActiveScene().name;
		// When _GC.instance is missing, nothing below runs: the references stay null and the else
		// branch loads the "Init" scene additively, so FixedUpdate and activateLevel check _GC
		// before touching them.
		if (_GC.instance)
		{
			_GC = _GC.instance;
			_AC = _AC.instance;
			_ACH = _ACH.instance;

			if (_AC)
			{
				// Bounds are exclusive, so 24, 49, 74 and 99 fall through to the boss branch and
				// keep no section sounds. Level 0 takes the first branch; a level of 113 or more
				// matches no branch and levelMusic stays unset.
				if (_GC.playerStatsManager._currentStats.CurrentLevel < 24)
				{
					blueWallSFX = _AC.section1BlueWall;
					greenWallSFX = _AC.section1GreenWall;
					redWallSFX = _AC.section1RedWall;
					yellowWallSFX = _AC.section1YellowWall;
					levelMusic = _AC.section1Music[_AC.musicIntensityIndex()];
				}
				else if (_GC.playerStatsManager._currentStats.CurrentLevel > 24 && _GC.playerStatsManager._currentStats.CurrentLevel < 49)
				{
					blueWallSFX = _AC.section2BlueWall;
					greenWallSFX = _AC.section2GreenWall;
					redWallSFX = _AC.section2RedWall;
					yellowWallSFX = _AC.section2YellowWall;
					blueBeamSFX = _AC.section2BlueBeam;
					greenBeamSFX = _AC.section2GreenBeam;
					redBeamSFX = _AC.section2RedBeam;
					yellowBeamSFX = _AC.section2YellowBeam;
					levelMusic = _AC.section2Music[_AC.musicIntensityIndex()];
				}
				else if (_GC.playerStatsManager._currentStats.CurrentLevel > 49 && _GC.playerStatsManager._currentStats.CurrentLevel < 74)
				{
					blueWallSFX = _AC.section3BlueWall;
					greenWallSFX = _AC.section3GreenWall;
					redWallSFX = _AC.section3RedWall;
					yellowWallSFX = _AC.section3YellowWall;
					blueBeamSFX = _AC.section3BlueBeam;
					greenBeamSFX = _AC.section3GreenBeam;
					redBeamSFX = _AC.section3RedBeam;
					yellowBeamSFX = _AC.section3YellowBeam;
					levelMusic = _AC.section3Music[_AC.musicIntensityIndex()];
				}
				else if (_GC.playerStatsManager._currentStats.CurrentLevel > 74 && _GC.playerStatsManager._currentStats.CurrentLevel < 99)
				{
					blueWallSFX = _AC.section4BlueWall;
					greenWallSFX = _AC.section4GreenWall;
					redWallSFX = _AC.section4RedWall;
					yellowWallSFX = _AC.section4YellowWall;
					blueBeamSFX = _AC.section4BlueBeam;
					greenBeamSFX = _AC.section4GreenBeam;
					redBeamSFX = _AC.section4RedBeam;
					yellowBeamSFX = _AC.section4YellowBeam;
					levelMusic = _AC.section4Music[_AC.musicIntensityIndex()];
				}
				else if (_GC.playerStatsManager._currentStats.CurrentLevel > 99 && _GC.playerStatsManager._currentStats.CurrentLevel < 113)
				{
					blueWallSFX = _AC.bonusBlueWall;
					greenWallSFX = _AC.bonusGreenWall;
					redWallSFX = _AC.bonusRedWall;
					yellowWallSFX = _AC.bonusYellowWall;
					blueBeamSFX = _AC.bonusBlueBeam;
					greenBeamSFX = _AC.bonusGreenBeam;
					redBeamSFX = _AC.bonusRedBeam;
					yellowBeamSFX = _AC.bonusYellowBeam;
					levelMusic = _AC.bonusMusic[_AC.musicIntensityIndex()];
				}
				else if (_GC.playerStatsManager._currentStats.CurrentLevel == 24 || _GC.playerStatsManager._currentStats.CurrentLevel == 49 || _GC.playerStatsManager._currentStats.CurrentLevel == 74 || _GC.playerStatsManager._currentStats.CurrentLevel == 99)
				{
					// Boss levels only switch the music; the wall and beam clips keep their
					// values.
					levelMusic = _AC.bossMusic;
				}
				// The third argument is false for boss music and for level 0, and true for all
				// other levels.
				_AC.playMusic(levelMusic, 1f, !(levelMusic == _AC.bossMusic || _GC.playerStatsManager._currentStats.CurrentLevel == 0));
			}

			_GC.levelTimer = 0;
			_GC.updateCameraOrtho();

			if (_GC.conventionMode)
				_GC.showConventionTimer(true);

			timerText = GameObject.Find("textTimer").GetComponent<TextMesh>();
			rotationText = GameObject.Find("textRotation").GetComponent<TextMesh>();
			levelNameText = GameObject.Find("textLevelName").GetComponent<TextMesh>();
			rotationPBText = GameObject.Find("textPBRotation").GetComponent<TextMesh>();
			//HUD translation
			string levelNameTranslate = levelName;
			// Cases 1 to 4 fall back to the default levelName when their translated field is
			// empty.
			switch (GameOptionsManager.getLanguage())
			{
				//English
				case 0:
					levelNameTranslate = levelName;
					break;
				//English UK
				case 1:
					if (levelName_UK != "") levelNameTranslate = levelName_UK;
					else levelNameTranslate = levelName;
					break;
				//French
				case 2:
					if (levelName_FR != "") levelNameTranslate = levelName_FR;
					else levelNameTranslate = levelName;
					break;
				//Russian
				case 3:
					if (levelName_RU != "") levelNameTranslate = levelName_RU;
					else levelNameTranslate = levelName;
					break;
				//German
				case 4:
					if (levelName_DE != "") levelNameTranslate = levelName_DE;
					else levelNameTranslate = levelName;
					break;
				default:
					levelNameTranslate = levelName;
					break;
			}

			// Levels under 10 get a leading zero, so level 7 named "Start" shows "07: Start".
			levelNameText.text = (_GC.playerStatsManager._currentStats.CurrentLevel < 10 ? "0" : "") + _GC.playerStatsManager._currentStats.CurrentLevel.ToString() + ": " + levelNameTranslate;
			// sharedMaterials gives the material asset itself, so the color changes made below
			// reach every renderer that uses it.
			timeTextMaterial = timerText.transform.GetComponent<MeshRenderer>().sharedMaterials[0];
			rotateTextMaterial = rotationText.transform.GetComponent<MeshRenderer>().sharedMaterials[0];
			
			//DISPLAY PB SCORE

			//normal
			if (!_GC.speedrunModeEnabled)
			{
				// Medal value 0 shows the level's own goal time; 1 or 2 replace the goal with the
				// stored personal best and show "(PB)". Any other value sets no goal, which leaves
				// displayGoalTime null for the later float.Parse calls.
				displayPBTime = false;
				//no medal
				if (_GC.playerStatsManager.getStatInt(_GC.playerStatsManager._currentStats.LevelTimesMedal, _GC.playerStatsManager._currentStats.CurrentLevel) == 0)
				{
					GameObject.Find("uiSpriteTimeIcon").GetComponent<Animator>().SetInteger("medalColor", 0);
					displayGoalTime = levelTimeGoal.ToString("F2");
				}
				//bronze
				else if (_GC.playerStatsManager.getStatInt(_GC.playerStatsManager._currentStats.LevelTimesMedal, _GC.playerStatsManager._currentStats.CurrentLevel) == 1)
				{
					GameObject.Find("uiSpriteTimeIcon").GetComponent<Animator>().SetInteger("medalColor", 1);
					displayPBTime = true;
					displayGoalTime = _GC.playerStatsManager.getLevelTime(_GC.playerStatsManager._currentStats.CurrentLevel).ToString("F2");
				}
				//gold
				else if (_GC.playerStatsManager.getStatInt(_GC.playerStatsManager._currentStats.LevelTimesMedal, _GC.playerStatsManager._currentStats.CurrentLevel) == 2)
				{
					GameObject.Find("uiSpriteTimeIcon").GetComponent<Animator>().SetInteger("medalColor", 2);
					displayPBTime = true;
					displayGoalTime = _GC.playerStatsManager.getLevelTime(_GC.playerStatsManager._currentStats.CurrentLevel).ToString("F2");
				}

				GameObject.Find("textPB").GetComponent<TextMesh>().text = displayPBTime ? "(PB)" : "";

				// For rotations, medal value 1 swaps the level's rotation goal for the stored best
				// count.
				bool displayPBRotation = false;
				//no medal
				if (_GC.playerStatsManager.getStatInt(_GC.playerStatsManager._currentStats.LevelRotationsMedal, _GC.playerStatsManager._currentStats.CurrentLevel) == 0)
				{
					GameObject.Find("uiSpriteRotationIcon").GetComponent<Animator>().SetInteger("medalColor", 0);
				}
				//gold
				else if (_GC.playerStatsManager.getStatInt(_GC.playerStatsManager._currentStats.LevelRotationsMedal, _GC.playerStatsManager._currentStats.CurrentLevel) == 1)
				{
					displayPBRotation = true;
					GameObject.Find("uiSpriteRotationIcon").GetComponent<Animator>().SetInteger("medalColor", 1);
					levelRotationGoal = _GC.playerStatsManager.getLevelRotations(_GC.playerStatsManager._currentStats.CurrentLevel);
				}

				GameObject.Find("textPBRotation").GetComponent<TextMesh>().text = displayPBRotation ? "(PB)" : "";


				//Startup Animation on Level Load
				Animator animator = GameObject.Find("textUI").GetComponent<Animator>();
				// The intro text animation plays only on a first load that is not a replay; the
				// flag is cleared so a retry skips it.
				if (_GC.levelFirstLoad && !_GC.replayLevel)
				{
					animator.Play("levelUITextStatic");
					animator.SetTrigger("animateText");
					_GC.levelFirstLoad = false;
				}
			}
			//speedrun
			else
			{
				//SETTINGS ARE CHECKED ONCE UPON LEVEL LOAD
				if (_GC.levelFirstLoad)
				{
					// This block runs only while levelFirstLoad is set, and the flag is cleared
					// only when a pace time is shown, so a level without one keeps running this
					// block on retries.
					float paceTime = _GC.playerStatsManager.getSpeedrunPaceTime(_GC.playerStatsManager._currentStats.CurrentLevel);

					//REMOVE PB TIME
					if (GameObject.Find("textPB").GetComponent<TextMesh>().text == "(PB)")
					{
						// A leftover "(PB)" is cleared and nothing else is written on this load.
						// Otherwise the label shows a counter, e.g. level 7 outside demo mode
						// gives "07/99".
						GameObject.Find("textPB").GetComponent<TextMesh>().text = "";
					}
					//LEVEL COUNTER
					else GameObject.Find("textPB").GetComponent<TextMesh>().text = (_GC.playerStatsManager._currentStats.CurrentLevel < 10 ? "0" + _GC.playerStatsManager._currentStats.CurrentLevel : _GC.playerStatsManager._currentStats.CurrentLevel.ToString()) + "/" + (_GC.demoMode ? "24" : "99");

					//PACE
					if (paceTime != 0f && _GC.playerStatsManager._currentStats.CurrentLevel != 0)
					{
						// Shows the run total minus the stored pace: speedrunTime 61.2 against
						// pace 60.0 gives "1.200" in red, and 58.5 gives "-1.500" in green.
						rotationText.text = (_GC.speedrunTime - paceTime).ToString("F3");

						//BEHIND IN TIME
						if (_GC.speedrunTime > paceTime)
						{
							rotateTextMaterial.color = redTextColor;
						}
						//AHEAD IN TIME
						else
						{
							rotateTextMaterial.color = greenTextColor;
						}
						_GC.levelFirstLoad = false;
					}
					//NO PB TIME
					else
					{
						// Level 0, or a zero pace time, shows no pace value.
						rotationText.text = "";
						rotateTextMaterial.color = grayTextColor;
					}
				}
			}
			//DISPLAY PB SCORE


			//LEVEL GOALS
			goalController = GameObject.Find("PlayerGoal").GetComponent<GoalController>();
			//lock goal behind key
			if (GameObject.FindGameObjectsWithTag("Enemy").Length != 0)
			{
				// Any object tagged Enemy keeps the gate shut until FixedUpdate or
				// checkIfAllEnemiesDefeated finds EnemyController.enemyCount at zero.
				goalController.changeGateState(false);
			}
			//unlock goal at start
			else
			{
				goalController.setGateOpenAtStart();
			}
			//lock goal behind platinum time
			if (platinumLevelTime != 0f && _GC.playerStatsManager.getStatInt(_GC.playerStatsManager._currentStats.LevelTimesMedal, _GC.playerStatsManager._currentStats.CurrentLevel) != 2)
			{
				// A nonzero platinumLevelTime adds a further lock unless the time medal value is
				// already 2.
				goalController.platinumLockGoal();
			}

			//PLAYER INIT
			player = GameObject.Instantiate(playerObject, GameObject.FindWithTag("PlayerStart").transform.position + (Vector3.back * 5), Quaternion.identity);
			player.transform.parent = GameObject.FindWithTag("GameController").transform;
			// The player spawns five units toward the camera from PlayerStart, parented under the
			// GameController, with its sprite hidden until activateLevel shows it half a second
			// after the first physics step.
			player.GetComponentInChildren<SpriteRenderer>().enabled = false;
			playerScript = player.GetComponent<PlayerController>();
			GameObject.FindWithTag("PlayerStart").GetComponent<SpriteRenderer>().enabled = false;

			//RECORD MOVEMENT DATA
			playerMovementRecord = "";
			// Ghost paths are keyed by the level number as a string, e.g. "12".
			if (!_GC.ghostRecordingManager._ghostRecordings.ContainsKey(_GC.playerStatsManager._currentStats.CurrentLevel.ToString()))
				playerMovementPlaybackRaw = "";
			else
				playerMovementPlaybackRaw = _GC.ghostRecordingManager._ghostRecordings[_GC.playerStatsManager._currentStats.CurrentLevel.ToString()];

			//CAMERA INIT
			cameraController = _GC.gameCamera.GetComponent<CameraController>();
			// Camera locks and target are set, and the camera snaps so it does not pan in from its
			// old position.
			cameraController.updateCameraLocks(lockX, lockY);
			cameraController.target = player.transform;
			cameraController.snapToPosition(player.transform.position);

			// The count is static, so it is reset here so that totals from an earlier level do not
			// carry over.
			EnemyController.enemyCount = 0;
		}
		else
			StartCoroutine("loadInit");
	}

	private void Start()
	{
		//COLLECT OTHER OBJECT REFERENCES
		beamScripts = FindObjectsOfType<BeamController>();
		wallScripts = FindObjectsOfType<HazardBlock>();
		turretScripts = FindObjectsOfType<TurretController>();
		enemyScripts = FindObjectsOfType<EnemyController>();

		// Started after all the script arrays are filled, because activateLevel ends by setting
		// gameActive, which lets FixedUpdate tick them.
		StartCoroutine("activateLevel");
	}

	private void Update()
	{
		//PAUSE
		if (_IN.InputPress["PAUSE"] && gameActive)
		{
			// Outside speedrun mode a press leaves at once. In speedrun mode it starts
			// speedrunExit, which needs the button held.
			if (!_GC.speedrunModeEnabled)
				exitLevel();
			else
				StartCoroutine("speedrunExit");
		}

		//RESET HOLD-BUTTON
		if (_IN.InputPress["RESET"] && gameActive)
		{
			// The elapsed time of the failed attempt is folded into the run total before the level
			// restarts, as loseLevel also does.
			if(_GC.speedrunModeEnabled)
				_GC.speedrunTime += (Time.time - _GC.levelTimer);
			// gameActive drops first so a second RESET or PAUSE in the following frames is
			// ignored.
			gameActive = false;
			Rumble.start(0.3f, 0.4f, RumbleType.RESET, true);
			_GC.loseLevel(0.15f, true);
		}

		//CONVENTION MODE TIMER
		if (_GC && _GC.conventionMode && gameActive)
		{
			//update timer
			_GC.conventionTimer -= Time.deltaTime;
			// Only the first five characters of the formatted countdown are shown.
			_GC.conventionTimerText.text = "Timer: " + _GC.formatTime(_GC.conventionTimer).Substring(0, 5);

			//TIMER DONE
			if(_GC.conventionTimer < 0 && !conventionTimerDone)
			{
				gameActive = false;
				_GC.showConventionTimer(false);
				_GC.showConventionPopup(true);
				conventionTimerDone = true;
				// Levels completed is CurrentLevel minus one, clamped to 0..400, so level 0 shows
				// 0.
				_GC.conventionPopupText.Find("conPopupStats").GetComponent<TextMesh>().text = "Level Started: " + _GC.runStartLevel
					+ "\nLevels Completed: " + Mathf.Clamp(_GC.playerStatsManager._currentStats.CurrentLevel - 1,0,400)
					+ "\nTotal deaths: " + _GC.runDeathCount;
				// The three-second wait keeps a JUMP held during play from closing the popup at
				// once.
				conventionDoneCooldown = Time.time + 3f;
			}
		}

		//CONVENTION MODE TIME END CONTROLS
		if (conventionTimerDone && _IN.InputPress["JUMP"] && Time.time > conventionDoneCooldown)
		{
			_GC.showConventionPopup(false);
			conventionTimerDone = false;
			//END RUN
			_GC.playerStatsManager._currentStats.CurrentLevel = 0;
			// CurrentLevel is set to 0 first, so the saved stats show the convention run as ended.
			exitLevel();
		}
	}

	/// <summary>
	/// The camera always updates first. Walls, enemies and the player tick, and the path is
	/// recorded, only while gameActive, but beams and turrets tick on every step.
	/// </summary>
	private void FixedUpdate()
	{
		if (_GC)
		{
			//CAMERA
			cameraController.GCFixedUpdate();

			// PLAYER
			if (gameActive)
			{
				foreach (HazardBlock wallScript in wallScripts)
				{
					wallScript.GCFixedUpdate();
				}
				foreach (EnemyController enemyScript in enemyScripts)
				{
					enemyScript.GCFixedUpdate();
				}

				// After the player step, its x, y and rotation are rounded to two decimals and
				// written with invariant culture, so the decimal point is always "." and never
				// clashes with the "|" and "," separators. For example, x 1.234 becomes "1.23".
				playerScript.GCFixedUpdate();

				//-----PLAYER RECORDING-----
				playerMovementRecord += (Mathf.Round(playerScript.transform.position.x * 100) / 100).ToString(CultureInfo.InvariantCulture) + "|" + (Mathf.Round(playerScript.transform.position.y * 100) / 100).ToString(CultureInfo.InvariantCulture) + "|" + (Mathf.Round(playerScript.getPlayerRotation() * 100) / 100).ToString(CultureInfo.InvariantCulture) + ",";
			}

			//ENVIRONMENT
			foreach (BeamController beamScript in beamScripts)
				beamScript.GCFixedUpdate();
			foreach (TurretController turretScript in turretScripts)
				turretScript.GCFixedUpdate();

			//HUD
			if (!_GC.speedrunModeEnabled)
			{
				//TIMER
				if (_GC.levelTimer != 0)
				{
					if (gameActive)
					{
						// A _GC.levelTimer of zero means the timer has not started, which the else
						// branch shows as "00.000". Otherwise it holds the start time, so elapsed
						// is Time.time minus it.
						float adjustedTime = Time.time - _GC.levelTimer;
						string displayTime = (adjustedTime < 100 ? adjustedTime.ToString("F3") : adjustedTime.ToString("F2"));

						// Pads to two integer digits: 5.123 gives "5.123", five characters, so it
						// becomes "05.123". Times of 100 and over use two decimals.
						if (displayTime.Length == 5)
							displayTime = "0" + displayTime;

						// The goal is padded the same way, so a goal of 8.50 reads "05.123 /
						// 08.50".
						displayTime = displayTime + " / " + (float.Parse(displayGoalTime) < 10 ? "0" : "") + displayGoalTime;

						timerText.text = displayTime;
						// Gold while the elapsed time is at or under the goal, gray after.
						if ((Time.time - _GC.levelTimer) <= float.Parse(displayGoalTime))
						{
							timeTextMaterial.color = goldTextColor;
						}
						else
						{
							timeTextMaterial.color = grayTextColor;
						}
					}
				}
				else
				{
					timerText.text = "00.000 / " + (float.Parse(displayGoalTime) < 10 ? "0" : "") + displayGoalTime;
					timeTextMaterial.color = goldTextColor;
				}

				//ROTATION COUNTER
				if (_GC.rotationCounterDegrees)
				{
					// Lerp by deltaTime*10 eases the shown degrees toward rotations*90 each step;
					// for example, 3 rotations heads toward 270.
					rotationDisplay = Mathf.Lerp(rotationDisplay, _GC.numberOfRotations * 90, Time.deltaTime * 10);
					rotationText.text = rotationDisplay.ToString("F0") + "° / " + (levelRotationGoal * 90) + "°";
				}
				else
				{
					rotationText.text = _GC.numberOfRotations.ToString() + " / " + levelRotationGoal;
				}

				// Gold while the rotation count is at or under the goal, including equality.
				if (_GC.numberOfRotations <= levelRotationGoal)
				{
					rotateTextMaterial.color = goldTextColor;
				}
				else
				{
					rotateTextMaterial.color = grayTextColor;
				}
			}
			//SPEEDRUN
			else if (_GC.levelTimer != 0 && gameActive)
			{
				// The shown total is the run time from earlier levels and attempts plus the live
				// time of this attempt.
				float currLevelTime = Time.time - _GC.levelTimer;
				float displayTime = _GC.speedrunTime + currLevelTime;
				// For 3725 s: the hour part is "1:", the minute part is floor(125/60)=2, so "2:",
				// padded to "02:", and the seconds part is "5.00", padded to "05.00", which gives
				// "1:02:05.00". Below an hour the seconds keep three decimals, e.g. 125.5 gives
				// "02:05.500".
				string dHour = displayTime > 3600 ? Mathf.Floor(displayTime / 3600).ToString() + ":" : "";
				string dMin = displayTime > 60 ? Mathf.Floor(displayTime % 3600 / 60).ToString() + ":" : "";
				string dSec = displayTime > 3600 ? (displayTime % 60).ToString("F2") : (displayTime % 60).ToString("F3");

				//FORMATTING
				if (dHour != "" && dMin.Length == 2)
					dMin = "0" + dMin;
				// This pads single-digit minutes also when there is no hour part; an hour-level
				// value was already padded by the line above and now has three characters.
				if (dMin.Length == 2)
					dMin = "0" + dMin;
				if (displayTime % 60 < 10)
					dSec = "0" + dSec;

				timerText.text = dHour + dMin + dSec;

				//Rotations
				if (_GC.rotationCounterDegrees)
					rotationPBText.text = "(" + (_GC.runRotateCount * 90).ToString() + "°)";
				else
					rotationPBText.text = "(" + _GC.runRotateCount.ToString() + ")";

				//DEATH COUNTER
				if (GameObject.Find("textDeathCount").GetComponent<TextMesh>().text == "")
				{
					// The death counter and skull are switched on only the first time the label is
					// found empty.
					GameObject.Find("textDeathCount").GetComponent<TextMesh>().text = "00";

					GameObject.Find("whiteSkull").GetComponent<SpriteRenderer>().enabled = true;
				}

				//LEVEL COUNTER
				if (GameObject.Find("textPB").GetComponent<TextMesh>().text == "")
				{
					// Fills the level counter if the first-load code left the label empty.
					GameObject.Find("textPB").GetComponent<TextMesh>().text = (_GC.playerStatsManager._currentStats.CurrentLevel < 10 ? "0" + _GC.playerStatsManager._currentStats.CurrentLevel : _GC.playerStatsManager._currentStats.CurrentLevel.ToString()) + "/" + (_GC.demoMode ? "24" : "99");
				}
			}

			//UNLOCK GATE
			if (!gateUnlocked && EnemyController.enemyCount == 0)
			{
				// Runs once per level; goalController is checked because another script may end
				// the level before it is set.
				gateUnlocked = true;
				if (goalController)
					goalController.changeGateState(true);
			}
		}
	}

	//use this when an enemy is defeated
	public void checkIfAllEnemiesDefeated()
	{
		//all enemies defeated
		if (EnemyController.enemyCount == 0)
		{
			// Unlike the FixedUpdate check, this opens the gate in the same call that sees the
			// count reach zero.
			gateUnlocked = true;
			goalController.changeGateState(true);
		}
	}

	public void winLevel()
	{
		gameActive = false;
		_GC.levelFirstLoad = true;
		// Winning lowers the music intensity by 5 and each loss raises it by 1.
		_AC.modifyIntensity(-5);
		//check for death achievement
		if (FindObjectOfType<AchievementNoGround>())
		{
			FindObjectOfType<AchievementNoGround>().levelDone();
		}
		//check for no skipped keys achievement
		if (FindObjectOfType<KeyController>())
		{
			// Any key still marked unused sets the flag, and the LOCKDOWN achievement is then
			// unlocked.
			bool skippedKey = false;
			foreach (KeyController key in FindObjectsOfType<KeyController>())
			{
				if (key.unused)
				{
					skippedKey = true;
				}
			}
			if (skippedKey)
			{
				_ACH.UnlockAchievement(_ACH.AchievementKey.LOCKDOWN);
			}
		}

		//add player recording
		if (_GC.conventionMode || _GC.allLevelsBeaten())
		{
			// A level with no stored ghost gets this run's path. For an existing one, the path is
			// replaced only when it has fewer comma-split entries, meaning fewer physics steps.
			// Both strings end with ",", so each split has one extra empty entry, and an empty
			// stored string splits to one entry.
			if (!_GC.ghostRecordingManager._ghostRecordings.ContainsKey(_GC.playerStatsManager._currentStats.CurrentLevel.ToString()))
			{
				_GC.ghostRecordingManager._ghostRecordings.Add(_GC.playerStatsManager._currentStats.CurrentLevel.ToString(), playerMovementRecord);
				_GC.ghostRecordingManager.UpdateRecordings();
			}

			if (playerMovementRecord.Split(","[0]).Length < playerMovementPlaybackRaw.Split(","[0]).Length)
			{
				_GC.ghostRecordingManager._ghostRecordings[_GC.playerStatsManager._currentStats.CurrentLevel.ToString()] = playerMovementRecord;
				_GC.ghostRecordingManager.UpdateRecordings();
			}
		}

		// Called after the ghost is saved; _GC.winLevel receives the level's time goal, platinum
		// time and rotation goal.
		_GC.winLevel(levelTimeGoal, platinumLevelTime, levelRotationGoal);
	}

	public void loseLevel()
	{
		// Unlike RESET, a death raises the music intensity, and _GC.loseLevel gets 0.25 and false
		// instead of 0.15 and true.
		_AC.modifyIntensity(1);
		if (_GC.speedrunModeEnabled)
			_GC.speedrunTime += (Time.time - _GC.levelTimer);
		_GC.loseLevel(0.25f,false);
	}

	private IEnumerator loadInit ()
	{
		// The load is not awaited; the loop only holds the coroutine for 100 physics steps.
		SceneManager.LoadSceneAsync("Init", LoadSceneMode.Additive);
		for (int i = 0; i < 100; i++)
			yield return new WaitForFixedUpdate();
	}

	private IEnumerator activateLevel()
	{
		// One physics step passes before the spawn trigger, so the Start calls of other objects
		// have run.
		yield return new WaitForFixedUpdate();
		//PLAY START SOUND
		GameObject.FindWithTag("PlayerStart").GetComponent<Animator>().SetTrigger("startSpawnAnim");
		// PlayerStart is destroyed after 5 s, giving its spawn animation time to play.
		Destroy(GameObject.FindWithTag("PlayerStart"), 5);

		yield return new WaitForSeconds(0.5f);
		if (_AC)
		{
			_AC.playSound(_AC.levelStart);
		}
		if (_GC)
		{
			player.GetComponentInChildren<SpriteRenderer>().enabled = true;
		}
		else
			yield break;

		// if ghost exists
		int currentLevel = _GC.playerStatsManager._currentStats.CurrentLevel;
		// No ghost is spawned on levels 24, 49, 74 or 99, nor when no path is stored. The ghost
		// gets the full split array, including the trailing empty entry.
		if (_GC.ghostModeEnabled && playerMovementPlaybackRaw != "" && currentLevel != 24 && currentLevel != 49 && currentLevel != 74 && currentLevel != 99)
		{
			GameObject ghost = GameObject.Instantiate(ghostObject, playerScript.transform.position, Quaternion.identity);
			ghost.transform.parent = transform;
			ghost.GetComponent<ghostController>().setGhostMovement(playerMovementPlaybackRaw.Split(","[0]));
		}

		// gameActive is set one more physics step later, and the timer starts in the same step, so
		// the recording and the timer begin together.
		yield return new WaitForFixedUpdate();
		gameActive = true;

		_GC.startTimer();
	}

	private IEnumerator AdvanceFrame()
	{
		// Runs the game for one physics step, then freezes it again with a time scale of 0.
		Time.timeScale = 1f;
		yield return new WaitForFixedUpdate();
		Time.timeScale = 0;
	}

	private IEnumerator speedrunExit()
	{
		// The counter rises once per physics step while PAUSE is held. Past 60 steps, exitLevel
		// clears gameActive, which ends the loop; letting go earlier stops only the animation.
		int timer = 0;
		GameObject.Find("speedrunExit").GetComponent<Animator>().SetBool("animationActive", true);

		while(gameActive && _IN.InputDown["PAUSE"])
		{
			yield return new WaitForFixedUpdate();
			timer++;
			if(timer > 60)
				exitLevel();
		}

		GameObject.Find("speedrunExit").GetComponent<Animator>().SetBool("animationActive", false);
	}

	private void exitLevel()
	{
		gameActive = false;
		// The stats are updated and saved before the scene changes, and the main menu load runs as
		// a coroutine on _GC, whose fadeColor and fadeSpeed are set first.
		Application.runInBackground = false;
		_GC.showConventionTimer(false);
		_GC.playerStatsManager.addRotationsToTotal(_GC.numberOfRotations);
		_GC.playerStatsManager.UpdateStats();
		_AC.stopAllSounds();
		//CAMERA FADE OUT
		_GC.fadeColor = Color.black;
		_GC.fadeSpeed = 0.25f;
		_GC.StartCoroutine("loadSceneByString", "MainMenu");

		// Deaths for the level are reset after the load is started.
		_GC.levelDeathCount = 0;
	}
}
