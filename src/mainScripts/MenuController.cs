/*
 * Runs the main menu scene. Start builds a horizontal row of level buttons and enables the menu
 * when _GC.instance exists; otherwise it loads the "Init" scene additively. Update then reads _IN
 * input each frame to move the selection, switch focus between the level row and the option
 * buttons, spend skip tokens and start a level through unloadMenuAndLoadLevel. Buttons are looked
 * up by the names generateMainLevelList gives them ("levelBtn" + index, "levelBtnSpeedrun",
 * "skipTokenIcon" + n), so those names and the lookups must stay in step. updateLevelListPosition
 * sets selectedLevel, selectedLevelXTarget and buttonHeldTimer; Update eases the list toward that
 * target and uses the timer to pace held left/right input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrariZo;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
	private _GC _GC;

	private _AC _AC;

	/// <summary>
	/// Static event, so it outlives this object: Start subscribes debugLoadLevelHandler and
	/// OnDestroy removes it.
	/// </summary>
	public static DebugLoadLevelEvent onDebugLoadLevel;

	/// <summary>
	/// Raised by languageSliderHandler with the new language index as an int.
	/// </summary>
	public static LanguageChangeEvent onLanguageChange;

	public GameObject levelListHolder;

	public GameObject levelIconTemplate;
	public GameObject levelIconSpeedrun;
	public GameObject menuCollectibleIcon;

	public Material levelGlowActive;

	public Material levelGlowInactive;

	public Sprite levelIconRed;

	public Sprite levelIconRainbow;

	public GameObject iconSkipToken;

	private GameObject levelSelectBackground;

	public EventSystem eventSystem;

	public GameObject levelSelectDummyButton;

	public Slider audioLevelSlider;

	public Slider sfxLevelSlider;

	public Button buttonOptions;

	public Button buttonCredits;

	public Button buttonReturn;

	public Button buttonRotation;

	public GameObject buttonRotationDegreesValue;

	public GameObject buttonRotationCountValue;

	public Toggle buttonGhost;

	public Toggle buttonColorblind;
	
	public Toggle buttonRumble;

	public Button buttonChangeController;

	public Button buttonFullscreen;

	public Slider buttonLanguage;

	public Button buttonDeleteSave;

	public Slider buttonDeleteSaveSure;

	/// <summary>
	/// True while left/right moves through the level row; false once DOWN has moved focus to the
	/// option buttons.
	/// </summary>
	private bool usingLevelSelect = true;

	private GameObject lockTileObject;

	private GameObject skipTokenText;

	private SpriteRenderer creditsImage;

	private float creditsOpenTimer;

	private CameraController cameraController;

	/// <summary>
	/// Delay between repeated steps while left or right is held. It is reset to 0.15 when neither
	/// is held and shrinks by 0.01 per step in updateLevelListPosition.
	/// </summary>
	private float buttonHeldTimeout;

	/// <summary>
	/// Time.time after which the next held left/right step is accepted.
	/// </summary>
	private float buttonHeldTimer;

	private float vertAxisTemp;

	/// <summary>
	/// Highest index the selection may reach. In demo mode it is capped at 24. Once it exceeds 99
	/// it becomes 99 plus the collectible count.
	/// </summary>
	private int currentMaxLevel;

	/// <summary>
	/// -1 selects the speedrun button; 0 and above select level buttons.
	/// </summary>
	private int selectedLevel;

	/// <summary>
	/// Level whose loop-mode marker was set by UP, or -1 when none; clearLoopMode turns the marker
	/// off.
	/// </summary>
	private int tempLevelNum;

	/// <summary>
	/// X offset of the selected button, 3.8 units per level; Update moves the list holder to its
	/// negative.
	/// </summary>
	private float selectedLevelXTarget;

	private int audioVolume;

	private int sfxVolume;

	private bool audioMuted;

	private bool sfxMuted;

	private bool languageChoiceEU;

	private int languageChoice;

	/// <summary>
	/// Set when a level load starts; blocks UP, DOWN and SELECT from then on.
	/// </summary>
	private bool loadingLevelAnimation;

	/// <summary>
	/// Blocks SELECT while a level load or a save reset is under way.
	/// </summary>
	private bool resetStatsAnim;

	/// <summary>
	/// True while MenuShake runs, so a second refused skip does not start another shake.
	/// </summary>
	private bool menuShaking;

	/// <summary>
	/// Number of skip tokens already spent. generateMainLevelList derives it from levels that are
	/// unlocked but have no recorded time; at most 5 are allowed.
	/// </summary>
	private int skippedLevels;

	/// <summary>
	/// True while moveLockTile slides the lock, so RESET cannot spend a second token mid-slide.
	/// </summary>
	private bool movingLock;

	public bool menuLoaded;

	public string sceneName;
	
	public Animator animator;
	public Animator staticAssetsAnimator;
	
	private SpriteRenderer colorblindMenuOption;
	private SpriteRenderer rotationMenuOption;
	private SpriteRenderer languageMenuOption;
	private SpriteRenderer ghostMenuOption;
	
	private bool inOptionsMenu = false;

	/// <summary>
	/// Passing 1f takes the confirmed branch of deleteSaveButtonSureHandler, which wipes stats and
	/// ghost recordings and starts a MainMenu reload before the requested level is loaded.
	/// </summary>
	public void debugLoadLevelHandler(int _level)
	{
		deleteSaveButtonSureHandler(1f);
		unloadMenuAndLoadLevel(_level);
	}

	/// <summary>
	/// The event is static, so without this removal it would keep calling into a destroyed menu.
	/// </summary>
	private void OnDestroy()
	{
		onDebugLoadLevel -= debugLoadLevelHandler;
	}

	// Use this for initialization
	private void Start()
	{
		// _GC.instance is missing when the menu scene is opened directly; the else branch then
		// loads Init instead of building the menu.
		if (_GC.instance)
		{
			_GC = _GC.instance;
			_AC = _AC.instance;
			_GC.replayLevel = false;
			// Leaving speedrun mode resets the saved current level to 0, so the selection starts
			// at level 0.
			if (_GC.speedrunModeEnabled)
			{
				_GC.speedrunModeEnabled = false;
				_GC.playerStatsManager._currentStats.CurrentLevel = 0;
			}
			_GC.textUI.transform.position = new Vector3(-3.5f, 30f, 1f);
			GameObject.Find("Background").GetComponent<MeshRenderer>().enabled = true;
			_GC.gameCamera.GetComponent<CameraController>().snapToPosition(new Vector3(0f, 0f, -10f));
			GameObject.Find("versionNumber").GetComponent<TextMeshProUGUI>().text = _GC.versionNumber;
			if (_GC.demoMode)
			{
				GameObject.Find("DemoMode").GetComponent<SpriteRenderer>().enabled = true;
			}
			if (_GC.conventionMode)
			{
				GameObject.Find("ConventionMode").GetComponentInChildren<SpriteRenderer>().enabled = true;
			}
			GameObject.Find("textPBRotation").GetComponent<TextMesh>().text = "(PB)";
			GameObject.Find("textPB").GetComponent<TextMesh>().text = "(PB)";
			levelSelectBackground = GameObject.Find("LevelSelectBackground");
			audioVolume = GameOptionsManager.getAudioVolume();
			musicVolumeSet(audioVolume);
			sfxVolume = GameOptionsManager.getSFXVolume();
			sfxVolumeSet(sfxVolume);
			lockTileObject = GameObject.Find("lockTile");
			skipTokenText = GameObject.Find("skipTokens");
			currentMaxLevel = _GC.playerStatsManager._currentStats.MaxLevel;
			// Example: demo with MaxLevel 30 gives 24, and the next check (24 > 23 in demo) turns
			// it into 99 plus collectibles. Outside demo, MaxLevel 100 with 3 collectibles gives
			// 102 and the lock tile is removed.
			if (_GC.demoMode && currentMaxLevel > 24)
			{
				currentMaxLevel = 24;
			}
			if (currentMaxLevel > 99 || (_GC.demoMode && currentMaxLevel > 23))
			{
				currentMaxLevel = 99 + _GC.playerStatsManager.collectibleCount();
				Destroy(lockTileObject);
			}
			// Sets mainMenuActive to false, so Update ignores input until generateMainLevelList
			// sets it back to true at its end.
			clearLevelList();
			generateMainLevelList();
			_GC.mainMenuLoaded = true;
			colorblindButtonSet(GameOptionsManager.getColorBlindMode());

			rotationButtonSet();
			ghostButtonSet(GameOptionsManager.getGhostMode());
			
			rumbleButtonSet(GameOptionsManager.getUseRumble());
			
			languageSliderSet(GameOptionsManager.getLanguage());
			onDebugLoadLevel += debugLoadLevelHandler;
		}
		else
		{
			// Records the scene name, then loads Init additively.
			sceneName = SceneManager.GetActiveScene().name;
			StartCoroutine("loadInit");
		}
	}

	private void musicVolumeSet(float value)
	{
		audioLevelSlider.value = value;
	}

	/// <summary>
	/// Unmutes first, so moving the slider while muted makes the new volume audible; the slider
	/// value is truncated to an int.
	/// </summary>
	public void musicSliderHandler(float value)
	{
		_AC.playSound(_AC.menuSelect);
		if (audioMuted)
		{
			toggleAudioMute();
		}
		audioVolume = (int)value;
		_AC.updateAudioVolume(audioVolume);
	}

	private void sfxVolumeSet(float value)
	{
		sfxLevelSlider.value = value;
	}

	public void sfxVolumeHandler(float value)
	{
		_AC.playSound(_AC.menuSelect);
		if (sfxMuted)
		{
			toggleSFXMute();
		}
		sfxVolume = (int)value;
		_AC.updateSFXVolume(sfxVolume);
	}

	/// <summary>
	/// Clears the selection during the animation so no button reacts. After 350 ms the timer runs
	/// once, refreshes the input modules and selects the return button.
	/// </summary>
	public void optionsButtonHandler()
	{
		eventSystem.SetSelectedGameObject(null);
		animator.SetTrigger("goToOptions");
		inOptionsMenu = true;
		BrariZo.Timer timer = new BrariZo.Timer(350, delegate()
		{
			eventSystem.UpdateModules();
			eventSystem.SetSelectedGameObject(buttonReturn.gameObject);
		}, 1);
		timer.start();
	}

	public void creditsButtonHandler()
	{
		_GC.loadCreditsOnly = true;
		_GC.StartCoroutine("loadSceneByString", "WinScreen");
	}

	/// <summary>
	/// Saving selectedLevel as the current level makes the next menu start there, because
	/// generateMainLevelList selects CurrentLevel.
	/// </summary>
	public void quitButtonHandler()
	{
		_GC.playerStatsManager._currentStats.CurrentLevel = selectedLevel;
		_GC.playerStatsManager.UpdateStats();
		Application.Quit();
	}

	/// <summary>
	/// Leaving fullscreen opens a window at 80% of the current resolution, e.g. 1920x1080 becomes
	/// 1536x864. Entering fullscreen uses the full current resolution.
	/// </summary>
	public void fullScreenButtonHandler()
	{
		if (Screen.fullScreen)
		{
			Screen.fullScreen = false;
			Screen.SetResolution(Mathf.FloorToInt(Screen.currentResolution.width * 0.8f), Mathf.FloorToInt(Screen.currentResolution.height * 0.8f), false);
		}
		else
		{
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
			Screen.fullScreen = true;
		}
	}

	public void returnButtonHandler()
	{
		// Mirrors optionsButtonHandler: selection is cleared, and after 350 ms the options button
		// is selected again.
		Rumble.start(0.25f, 0.1f, RumbleType.UI_HEAVY, true);
		eventSystem.SetSelectedGameObject(null);
		animator.SetTrigger("returnToMain");
		inOptionsMenu = false;
		BrariZo.Timer timer = new BrariZo.Timer(350, delegate()
		{
			eventSystem.SetSelectedGameObject(buttonOptions.gameObject);
		}, 1);
		timer.start();
	}

	/// <summary>
	/// Applies the stored setting without flipping it.
	/// </summary>
	public void rotationButtonSet()
	{
		rotationButtonHandler(false);
	}

	/// <summary>
	/// Flips _GC.rotationCounterDegrees only when toggle is true, then saves it and shows exactly
	/// one of the two value objects.
	/// </summary>
	public void rotationButtonHandler(bool toggle = true)
	{
		if (toggle)
		{
			_GC.rotationCounterDegrees = !_GC.rotationCounterDegrees;
		}
		GameOptionsManager.setShowDegrees(_GC.rotationCounterDegrees);
		buttonRotationDegreesValue.SetActive(_GC.rotationCounterDegrees);
		buttonRotationCountValue.SetActive(!_GC.rotationCounterDegrees);
	}

	/// <summary>
	/// Updates the toggle and the animator flag without calling _GC.toggleColorBlind.
	/// </summary>
	private void colorblindButtonSet(bool value)
	{
		buttonColorblind.isOn = value;
		staticAssetsAnimator.SetBool("colorblindEnabled", value);
	}

	public void colorblindButtonHandler(bool value)
	{
		staticAssetsAnimator.SetBool("colorblindEnabled", value);
		_GC.toggleColorBlind(value);
	}
	
	private void ghostButtonSet(bool value)
	{
		buttonGhost.isOn = value;
	}

	public void ghostButtonHandler(bool value)
	{
		_GC.ghostModeEnabled = value;
		GameOptionsManager.setGhostMode(_GC.ghostModeEnabled);
	}
	
	private void rumbleButtonSet(bool value)
	{
		buttonRumble.isOn = value;
	}

	public void rumbleButtonHandler(bool value)
	{
		GameOptionsManager.setUseRumble(value);
	}

	public void changeControllerButtonHandler()
	{
	}

	/// <summary>
	/// After 150 ms swaps the delete button for a confirmation slider. The slider starts at 0, has
	/// its text refreshed for the current language and takes the selection.
	/// </summary>
	public void deleteSaveButtonHandler()
	{
		BrariZo.Timer timer = new BrariZo.Timer(150, delegate()
		{
			eventSystem.SetSelectedGameObject(null);
			buttonDeleteSave.gameObject.SetActive(false);
			buttonDeleteSaveSure.gameObject.SetActive(true);
			buttonDeleteSaveSure.GetComponent<TextLocalizationAtlas>().languageChangeHandler(GameOptionsManager.getLanguage());
			buttonDeleteSaveSure.value = 0f;
			eventSystem.SetSelectedGameObject(buttonDeleteSaveSure.gameObject);
		}, 1);
		timer.start();
	}

	/// <summary>
	/// Only a value of exactly 1 (slider at its end) confirms. Confirming resets stats, clears
	/// ghost recordings and reloads MainMenu with a slow black fade. Any other value puts the plain
	/// delete button back.
	/// </summary>
	public void deleteSaveButtonSureHandler(float value)
	{
		if (value == 1f)
		{
			resetStatsAnim = true;
			_GC.playerStatsManager.ResetAllStats();
			_GC.ghostRecordingManager.clearRecordings();
			_GC.fadeColor = Color.black;
			_GC.fadeSpeed = 0.25f;
			_GC.StartCoroutine("loadSceneByString", "MainMenu");
		}
		else
		{
			buttonDeleteSave.gameObject.SetActive(true);
			buttonDeleteSaveSure.gameObject.SetActive(false);
			eventSystem.SetSelectedGameObject(buttonDeleteSave.gameObject);
		}
	}

	private void languageSliderSet(float value)
	{
		buttonLanguage.value = value;
	}

	/// <summary>
	/// Broadcasts the change, saves it, and updates the loop-mode text language on the selected
	/// button if that button exists.
	/// </summary>
	public void languageSliderHandler(float value)
	{
		if (onLanguageChange != null)
		{
			onLanguageChange.Invoke((int)value);
		}
		languageChoice = (int)value;
		GameOptionsManager.setLanguage((int)value);
		if (GameObject.Find("levelBtn" + selectedLevel + "/LoopModeText"))
		{
			GameObject.Find("levelBtn" + selectedLevel + "/LoopModeText").GetComponent<Animator>().SetInteger("LanguageChoice", languageChoice);
		}
	}

	// Update is called once per frame
	private void Update()
	{
		// All navigation below runs only while _GC exists and the menu is marked active.
		if (_GC && _GC.mainMenuActive)
		{
			_GC.textUI.transform.position = new Vector3(-3.5f, 30f, 1f);
			// Each frame covers about 18 * deltaTime of the remaining distance, e.g. 0.3 of it at
			// 60 fps, so the list eases in rather than jumping.
			levelListHolder.transform.position = Vector3.Lerp(levelListHolder.transform.position, new Vector3(-selectedLevelXTarget, 0f, 50f), Time.deltaTime * 18f);
			// The skip-token counter follows the lock tile; with no lock tile it is parked far off
			// at x = 200.
			if (lockTileObject)
			{
				skipTokenText.transform.position = new Vector3(lockTileObject.transform.position.x, 1.75f, -10f);
			}
			else
			{
				skipTokenText.transform.position = new Vector3(200f, 0f, 0f);
			}
			// BACK leaves the options only when focus is off the level row and no delete
			// confirmation is showing.
			if (_IN.InputPress["BACK"] && inOptionsMenu && !usingLevelSelect && !buttonDeleteSaveSure.gameObject.activeSelf)
			{
				returnButtonHandler();
			}
			if (_IN.InputPress["RESET"] && usingLevelSelect)
			{
				// A skip is refused on indices 24, 49, 74 and 99 ((n+1) % 25 == 0), on any level
				// other than the current max, after 5 tokens, or past 99. Example: max 10,
				// selection 10, 2 tokens used: allowed.
				if ((selectedLevel + 1) % 25 == 0 || selectedLevel != currentMaxLevel || skippedLevels >= 5 || selectedLevel > 99)
				{
					if (!menuShaking)
					{
						_AC.playSound(_AC.skipFail);
						StartCoroutine("MenuShake");
					}
				}
				else if (!movingLock)
				{
					// Unlocks the next level: its number turns white, the saved MaxLevel rises and
					// a token is placed on the current button.
					GameObject.Find("levelBtn" + (selectedLevel + 1) + "/textLevelNum").GetComponent<TextMesh>().color = Color.white;
					_GC.playerStatsManager._currentStats.MaxLevel++;
					_GC.playerStatsManager.UpdateStats();
					GameObject levelButton = GameObject.Find("levelBtn" + selectedLevel);
					GameObject placedToken = Instantiate(iconSkipToken);
					placedToken.transform.parent = levelButton.transform;
					placedToken.transform.localPosition = new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.2f, 0.2f), -1f);
					placedToken.transform.rotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-30, 30));
					placedToken.GetComponent<Animator>().SetTrigger("tokenAppear");
					// Counter icons are named from skippedLevels up to 4, so the lowest remaining
					// one is taken (2 used: icon 2). It is reparented out of the counter, rises,
					// and is destroyed after 2 s.
					GameObject usedTokenIcon = GameObject.Find("skipTokenIcon" + skippedLevels);
					usedTokenIcon.transform.parent = transform.parent;
					usedTokenIcon.GetComponent<Animator>().SetTrigger("tokenDisappear");
					StartCoroutine("skipTokenRise", usedTokenIcon);
					Destroy(usedTokenIcon, 2f);
					_AC.playSound(_AC.skipUse);
					Rumble.start(0.4f, 0.25f, RumbleType.RESET, true);
					StartCoroutine("moveLockTile");
					skippedLevels++;
					currentMaxLevel++;
				}
			}
			// A fresh left/right press stops a running shake, and updateLevelListPosition restores
			// the unshaken target x.
			if (_IN.InputPress["LEFT"] || _IN.InputPress["RIGHT"])
			{
				if (menuShaking)
				{
					StopCoroutine("MenuShake");
					menuShaking = false;
					updateLevelListPosition(selectedLevel);
				}
				Rumble.start(0f, 0f, RumbleType.UI_LIGHT, true);
			}
			// With no direction held the step delay returns to 0.15, so each new hold starts slow.
			if (!_IN.InputDown["LEFT"] && !_IN.InputDown["RIGHT"])
			{
				buttonHeldTimeout = 0.15f;
			}
			else
			{
				if (_IN.InputDown["LEFT"] && Time.time > buttonHeldTimer)
				{
					if (usingLevelSelect)
					{
						eventSystem.SetSelectedGameObject(levelSelectDummyButton);
						// Steps left down to -1, the speedrun button. At -1 the list is nudged
						// 0.15 right instead, and the lerp in this method pulls it back as a bump.
						if (selectedLevel > -1)
						{
							_AC.playSound(_AC.menuSelect);
							clearLoopMode();
							GameObject.Find("levelBtn" + selectedLevel).GetComponent<Animator>().SetBool("levelHighlighted", false);
							updateLevelListPosition(selectedLevel - 1);
						}
						else
						{
							levelListHolder.transform.position = levelListHolder.transform.position + new Vector3(0.15f, 0f, 0f);
							buttonHeldTimeout = 0.15f;
						}
					}
				}
				else
				{
					if (_IN.InputDown["RIGHT"] && Time.time > buttonHeldTimer && usingLevelSelect)
					{
						eventSystem.SetSelectedGameObject(levelSelectDummyButton);
						// Steps right up to currentMaxLevel; past it the list is nudged left as a
						// bump.
						if (selectedLevel < currentMaxLevel)
						{
							_AC.playSound(_AC.menuSelect);
							clearLoopMode();
							if(selectedLevel == -1)
							{
								GameObject.Find("levelBtnSpeedrun").GetComponent<Animator>().SetBool("levelHighlighted", false);
							}
							else
							{								
							GameObject.Find("levelBtn" + selectedLevel).GetComponent<Animator>().SetBool("levelHighlighted", false);
							}
							updateLevelListPosition(selectedLevel + 1);
						}
						else
						{
							levelListHolder.transform.position = levelListHolder.transform.position + new Vector3(-0.15f, 0f, 0f);
							buttonHeldTimeout = 0.15f;
						}
					}
				}
			}
			if (_IN.InputPress["UP"] && !loadingLevelAnimation)
			{
				_AC.playSound(_AC.menuSelect);
				Rumble.start(0f, 0f, RumbleType.UI_LIGHT, true);
				buttonHeldTimeout = 0.15f;
				// When focus is on the dummy button below the row, UP returns to the level row,
				// highlights the selection and turns the background glow and particles back on.
				if (!usingLevelSelect && eventSystem.currentSelectedGameObject == levelSelectDummyButton)
				{
					usingLevelSelect = true;
					if(selectedLevel == -1)
					{
						GameObject.Find("levelBtnSpeedrun").GetComponent<Animator>().SetBool("loopModeActive", true);
						GameObject.Find("levelBtnSpeedrun").GetComponent<Animator>().SetBool("levelHighlighted", true);
					}
					else
					{						
						GameObject.Find("levelBtn" + selectedLevel).GetComponent<Animator>().SetBool("levelHighlighted", true);
					}
					levelSelectBackground.GetComponent<MeshRenderer>().material = levelGlowActive;
					// EmissionModule is a struct, but it writes through to the particle system, so
					// setting enabled on this copy takes effect.
					ParticleSystem.EmissionModule emission = levelSelectBackground.GetComponent<ParticleSystem>().emission;
					emission.enabled = true;
				}
				else
				{
					if (usingLevelSelect)
					{
						if(selectedLevel == -1)
						{
							eventSystem.SetSelectedGameObject(levelSelectDummyButton);
							tempLevelNum = selectedLevel;
						}
						else
						{
							// On a level, UP turns on replay and the loop-mode marker;
							// tempLevelNum records the level so clearLoopMode can remove the
							// marker when the selection moves.
							_GC.replayLevel = true;
							GameObject.Find("levelBtn" + selectedLevel).GetComponent<Animator>().SetBool("loopModeActive", true);
							tempLevelNum = selectedLevel;
						}
					}
				}
			}
			if (_IN.InputPress["DOWN"] && !loadingLevelAnimation)
			{
				_AC.playSound(_AC.menuSelect);
				Rumble.start(0f, 0f, RumbleType.UI_LIGHT, true);
				buttonHeldTimeout = 0.15f;
				if (usingLevelSelect)
				{
					// If replay is on, DOWN only cancels it; a second DOWN leaves the row and dims
					// the glow.
					if (_GC.replayLevel)
					{
						_GC.replayLevel = false;
						GameObject.Find("levelBtn" + selectedLevel).GetComponent<Animator>().SetBool("loopModeActive", false);
						tempLevelNum = -1;
					}
					else
					{
						GameObject levelObject;
						
						if(selectedLevel == -1)
						{
							levelObject = GameObject.Find("levelBtnSpeedrun");
							levelObject.GetComponent<Animator>().SetBool("loopModeActive", false);			
							tempLevelNum = -1;
						}
						else
						{
							levelObject = GameObject.Find("levelBtn" + selectedLevel);
						}
						if (levelObject)
						{
							levelObject.GetComponent<Animator>().SetBool("levelHighlighted", false);
						}
						usingLevelSelect = false;
						levelSelectBackground.GetComponent<MeshRenderer>().material = levelGlowInactive;
						ParticleSystem.EmissionModule emission = levelSelectBackground.GetComponent<ParticleSystem>().emission;
						emission.enabled = false;
					}
				}
			}
		}
		// Checked outside the block above, so this condition tests _GC and mainMenuActive itself.
		if (_IN.InputPress["SELECT"] && !loadingLevelAnimation && !resetStatsAnim && _GC && _GC.mainMenuActive)
		{
			_AC.playSound(_AC.menuConfirm);
			Rumble.start(0.25f, 0.1f, RumbleType.UI_HEAVY, true);
			if (usingLevelSelect && !loadingLevelAnimation)
			{
				// Index -1 starts speedrun mode from level 0 and keeps the game running in the
				// background. The return skips the delete-confirmation check.
				if(selectedLevel == -1)
				{
					_GC.speedrunModeEnabled = true; 							
					Application.runInBackground = true;
					selectedLevel = 0;
				}
				unloadMenuAndLoadLevel(selectedLevel);
				return;
			}
			// SELECT on the confirmation slider passes its current value, so only a full slider
			// confirms.
			if (eventSystem.currentSelectedGameObject == buttonDeleteSaveSure.gameObject)
			{
				deleteSaveButtonSureHandler(buttonDeleteSaveSure.value);
			}
		}
	}

	/// <summary>
	/// Resets the run counters on _GC, saves the level, starts the camera zoom, blanks the HUD
	/// texts and then calls _GC.loadLevel. The two flags set here block further SELECT, UP and
	/// DOWN.
	/// </summary>
	public void unloadMenuAndLoadLevel(int _level)
	{
		if(_level == -1)
		{
			Debug.Log("Speedrun Mode Activated");
			_GC.speedrunModeEnabled = true; 							
			Application.runInBackground = true;
			selectedLevel = 0;
		}
		
		loadingLevelAnimation = true;
		resetStatsAnim = true;
		_GC.speedrunOldTime = 0f;
		_GC.speedrunTime = 0f;
		_GC.runStartLevel = _level;
		_GC.runDeathCount = 0;
		_GC.runRotateCount = 0;
		_AC.intensityStayedLow = true;
		if (_GC.conventionMode)
		{
			_GC.conventionTimer = 600f;
		}
		if (_GC.speedrunModeEnabled)
		{
			_GC.textUI.GetComponent<Animator>().SetBool("speedrunMode", true);
			GameObject.Find("textPBRotation").GetComponent<TextMesh>().text = "";
			_GC.speedrunTimeTracking = "0";
			_AC.modifyIntensity(-100);
			// Rotation PB isnt being used on the speedrun mode
		}
		GameOptionsManager.setCurrentLevel(_level);
		_GC.fadeColor = Color.white;
		_GC.fadeSpeed = 1f;
		_GC.levelFirstLoad = true;
		StartCoroutine("levelZoomIn");
		GameObject.Find("textTimer").GetComponent<TextMesh>().text = "";
		GameObject.Find("textRotation").GetComponent<TextMesh>().text = "";
		GameObject.Find("textLevelName").GetComponent<TextMesh>().text = "";
		GameObject.Find("textDeathCount").GetComponent<TextMesh>().text = "";
		GameObject.Find("whiteSkull").GetComponent<SpriteRenderer>().enabled = false;
		_GC.loadLevel(_GC.runStartLevel);
		buttonHeldTimer = Time.time + buttonHeldTimeout * 200f;
	}

	public void updateLevelListPosition(int newLevel)
	{
		// Any move cancels replay and speedrun mode before the old button is unhighlighted.
		_GC.replayLevel = false;
		_GC.speedrunModeEnabled = false;
		if (selectedLevel == -1)
		{
			GameObject.Find("levelBtnSpeedrun").GetComponent<Animator>().SetBool("levelHighlighted", false);
		}
		else
		{			
			GameObject.Find("levelBtn" + selectedLevel).GetComponent<Animator>().SetBool("levelHighlighted", false);
		}
		// Clamps to -1..currentMaxLevel, and demo mode caps at 24. Example: level 5 gives a target
		// x of 19.
		selectedLevel = Mathf.Clamp(newLevel, -1, currentMaxLevel);
		if(selectedLevel == -1)
		{
			GameObject.Find("levelBtnSpeedrun").GetComponent<Animator>().SetBool("levelHighlighted", true);
			GameObject.Find("levelBtnSpeedrun").GetComponent<Animator>().SetBool("loopModeActive", true);
		}
		else
		{
			if (_GC.demoMode && selectedLevel > 24)
			{
				selectedLevel = 24;
			}
			GameObject.Find("levelBtn" + selectedLevel).GetComponent<Animator>().SetBool("levelHighlighted", true);
			GameObject.Find("levelBtn" + selectedLevel + "/LoopModeText").GetComponent<Animator>().SetInteger("LanguageChoice", languageChoice);
		}
		selectedLevelXTarget = selectedLevel * 3.8f;
		// The delay shrinks 0.15, 0.14 ... 0.02, 0.01 and stops there, because 0.01 is below the
		// 0.015 threshold.
		buttonHeldTimer = Time.time + buttonHeldTimeout;
		if (buttonHeldTimeout > 0.015f)
		{
			buttonHeldTimeout -= 0.01f;
		}
	}

	/// <summary>
	/// Only clears mainMenuActive, which pauses Update's navigation.
	/// </summary>
	private void clearLevelList()
	{
		_GC.mainMenuActive = false;
	}

	private void generateMainLevelList()
	{		
		// The speedrun button sits at x = -3.8, the slot for index -1 in the same 3.8-unit
		// spacing.
		GameObject speedrunButton = Instantiate(levelIconSpeedrun);
		speedrunButton.name = "levelBtnSpeedrun";
		speedrunButton.transform.SetParent(levelListHolder.transform);
		speedrunButton.transform.position = new Vector3(-3.8f, 0f, 0f);
		speedrunButton.transform.Find("LevelTimeText").GetComponent<TextMesh>().text = "Best time\n" + _GC.formatTime(_GC.playerStatsManager._currentStats.SpeedrunTotal);
		bool materialColorSet = false;
		int i = 0;
		// Demo mode builds 25 buttons, otherwise one per entry in _GC.levelList.
		while (i < (_GC.demoMode ? 25 : _GC.levelList.Count))
		{
			GameObject levelButton = Instantiate(levelIconTemplate);
			levelButton.name = "levelBtn" + i;
			levelButton.transform.SetParent(levelListHolder.transform);
			levelButton.transform.position = new Vector3(i * 3.8f, 0f, 0f);
			if (i == 24 || i == 49 || i == 74 || i == 99)
			{
				levelButton.transform.Find("roundBlackBox").GetComponent<SpriteRenderer>().sprite = levelIconRed;
			}
			if (i > 99)
			{
				levelButton.transform.Find("roundBlackBox").GetComponent<SpriteRenderer>().sprite = levelIconRainbow;
			}
			levelButton.transform.Find("LevelTimeText").GetComponent<TextMesh>().text = "Best time\n" + _GC.formatTime(_GC.playerStatsManager.getLevelTime(i));
			TextMesh levelNumberText = levelButton.GetComponentInChildren<TextMesh>();
			if (!materialColorSet)
			{
				// Sets the shared material's colour once; since the material is shared, every
				// level number using it is affected.
				levelNumberText.GetComponent<MeshRenderer>().sharedMaterials[0].color = Color.white;
				materialColorSet = true;
			}
			Animator[] animators = levelButton.GetComponentsInChildren<Animator>();
			// animators[1] shows the time medal (1 or 2) and animators[2] the rotation medal, by
			// child order.
			if (_GC.playerStatsManager.getStatInt(_GC.playerStatsManager._currentStats.LevelTimesMedal, i) == 1)
			{
				animators[1].SetInteger("medalColor", 1);
			}
			else
			{
				if (_GC.playerStatsManager.getStatInt(_GC.playerStatsManager._currentStats.LevelTimesMedal, i) == 2)
				{
					animators[1].SetInteger("medalColor", 2);
				}
			}
			if (_GC.playerStatsManager.getStatInt(_GC.playerStatsManager._currentStats.LevelRotationsMedal, i) == 1)
			{
				animators[2].SetInteger("medalColor", 1);
			}
			if (_GC.playerStatsManager.getCollectibleStat(i) == 1)
			{
				GameObject collectibleIcon = Instantiate(menuCollectibleIcon);
				collectibleIcon.transform.parent = levelButton.transform;
				collectibleIcon.transform.localPosition = new Vector3(0f, 1.3f, 1f);
				collectibleIcon.transform.localScale = Vector3.one * 0.65f;
			}
			// An unlocked level below 99 with a best time of 0 counts as skipped and gets a token;
			// skippedLevels counts them.
			if (_GC.playerStatsManager.getLevelTime(i) == 0f && i <= currentMaxLevel - 1 && i < 99)
			{
				GameObject skipToken = Instantiate(iconSkipToken);
				skipToken.name = "skipToken" + skippedLevels;
				skipToken.transform.parent = levelButton.transform;
				skipToken.transform.localPosition = new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.2f, 0.2f), -1f);
				skipToken.transform.rotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-30, 30));
				skippedLevels++;
			}
			// Puts the lock tile one slot past the highest unlocked level.
			if (lockTileObject && i == currentMaxLevel + 1 && currentMaxLevel <= 99)
			{
				GameObject.Find("lockTile").transform.position = levelButton.transform.position + new Vector3(0f, 0f, -1f);
			}
			int collectibleTotal = _GC.playerStatsManager.collectibleCount();
			// Levels beyond 99 need collectibles: with 3 collected, levels 103 and up get a locked
			// icon.
			if (i - 99 > collectibleTotal)
			{
				GameObject lockedIcon = Instantiate(menuCollectibleIcon);
				lockedIcon.transform.parent = levelButton.transform;
				lockedIcon.transform.position = Vector3.zero;
				lockedIcon.transform.localPosition = Vector3.back;
				lockedIcon.transform.localScale = Vector3.one * 1.25f;
			}
			if (i > currentMaxLevel)
			{
				levelNumberText.color = new Color(0.5f, 0.5f, 0.5f);
			}
			// Pads single digits, e.g. 7 becomes "07".
			string levelNumber = i.ToString();
			if (levelNumber.Length == 1)
			{
				levelNumber = "0" + levelNumber;
			}
			levelNumberText.text = levelNumber;
			i++;
		}
		tempLevelNum = -1;
		// Selects the saved level and starts the list at x = 10 so it slides into place.
		updateLevelListPosition(_GC.playerStatsManager._currentStats.CurrentLevel);
		levelListHolder.transform.position = Vector3.right * 10f;
		loadingLevelAnimation = false;
		resetStatsAnim = false;
		// One counter icon per token left (5 minus skippedLevels). Each icon sits 0.3 further left
		// and 0.15 deeper than the previous one, and its index in the name matches the Update
		// lookup.
		for (int j = skippedLevels; j < 5; j++)
		{
			GameObject tokenIcon = Instantiate(iconSkipToken);
			tokenIcon.name = "skipTokenIcon" + j;
			tokenIcon.transform.parent = skipTokenText.transform;
			tokenIcon.transform.localPosition = new Vector3(0.5f - 0.3f * j, 0.75f, 0f + 0.15f * j);
			tokenIcon.transform.localScale = Vector3.one * 0.5f;
			tokenIcon.transform.rotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-10, 10));
		}
		_AC.playMusic(_AC.titleTheme, 1f, true);
		_GC.mainMenuActive = true;
	}

	/// <summary>
	/// Never ends by itself: each physics step eases the orthographic size toward 2 until the
	/// coroutine's owner is destroyed.
	/// </summary>
	private IEnumerator levelZoomIn()
	{
		while (true)
		{
			_GC.gameCamera.orthographicSize = Mathf.Lerp(_GC.gameCamera.orthographicSize, 2f, Time.fixedDeltaTime * 2f);
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Muting sends 0 while keeping audioVolume, so unmuting restores the previous level; held
	/// input waits twice the step delay.
	/// </summary>
	private void toggleAudioMute()
	{
		audioMuted =! audioMuted;
		GameObject.Find("MenuVolumeControl").GetComponent<Animator>().SetBool("volumeMuted", audioMuted);
		if (audioMuted)
		{
			_AC.updateAudioVolume(0f);
		}
		else
		{
			_AC.updateAudioVolume(audioVolume);
		}
		buttonHeldTimer = Time.time + buttonHeldTimeout * 2f;
	}

	private void toggleSFXMute()
	{
		sfxMuted =! sfxMuted;
		GameObject.Find("MenuSFXControl").GetComponent<Animator>().SetBool("sfxMuted", sfxMuted);
		if (sfxMuted)
		{
			_AC.updateSFXVolume(0f);
		}
		else
		{
			_AC.updateSFXVolume(sfxVolume);
		}
		buttonHeldTimer = Time.time + buttonHeldTimeout * 2f;
	}

	/// <summary>
	/// Does nothing when no marker is recorded (-1).
	/// </summary>
	private void clearLoopMode()
	{
		if (tempLevelNum != -1)
		{
			GameObject.Find("levelBtn" + tempLevelNum).GetComponent<Animator>().SetBool("loopModeActive", false);
			tempLevelNum = -1;
		}
	}

	/// <summary>
	/// Starts the additive load of Init and then just waits 100 physics steps; the load itself is
	/// not awaited.
	/// </summary>
	private IEnumerator loadInit()
	{
		SceneManager.LoadSceneAsync("Init", LoadSceneMode.Additive);
		for (int i = 0; i < 100; i++)
		{
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Five steps of 0.1 s alternate +0.2, -0.2, +0.2, -0.2, +0.2 around the target, about half a
	/// second, then restore the original target.
	/// </summary>
	private IEnumerator MenuShake()
	{
		menuShaking = true;
		float originX = selectedLevelXTarget;
		for (int i = 0; i <= 4; i++)
		{
			selectedLevelXTarget = originX + ((i % 2 == 0) ? 0.2f : -0.2f);
			yield return new WaitForSeconds(0.1f);
		}
		selectedLevelXTarget = originX;
		menuShaking = false;
	}

	/// <summary>
	/// 51 steps of 0.02 lift the icon about 1.02 units.
	/// </summary>
	private IEnumerator skipTokenRise(GameObject skipToken)
	{
		for (int i = 0; i <= 50; i++)
		{
			skipToken.transform.Translate(Vector3.up * 0.02f);
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Slides the lock one slot (3.8) right. Each of the 31 steps covers 25% of the remaining gap,
	/// ending within about 0.0005 units of the target.
	/// </summary>
	private IEnumerator moveLockTile()
	{
		movingLock = true;
		Vector3 lockTarget = new Vector3(lockTileObject.transform.localPosition.x + 3.8f, lockTileObject.transform.localPosition.y, lockTileObject.transform.localPosition.z);
		for (int i = 0; i <= 30; i++)
		{
			lockTileObject.transform.localPosition = Vector3.Lerp(lockTileObject.transform.localPosition, lockTarget, 0.25f);
			yield return new WaitForFixedUpdate();
		}
		movingLock = false;
	}

	public delegate void DebugLoadLevelEvent(int level);
}
