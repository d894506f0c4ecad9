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

	public static MenuController.DebugLoadLevelEvent onDebugLoadLevel;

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

	private bool usingLevelSelect = true;

	private GameObject lockTileObject;

	private GameObject skipTokenText;

	private SpriteRenderer creditsImage;

	private float creditsOpenTimer;

	private CameraController cameraController;

	private float buttonHeldTimeout;

	private float buttonHeldTimer;

	private float vertAxisTemp;

	private int currentMaxLevel;

	private int selectedLevel;

	private int tempLevelNum;

	private float selectedLevelXTarget;

	private int audioVolume;

	private int sfxVolume;

	private bool audioMuted;

	private bool sfxMuted;

	private bool languageChoiceEU;

	private int languageChoice;

	private bool loadingLevelAnimation;

	private bool resetStatsAnim;

	private bool menuShaking;

	private int skippedLevels;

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

	public void debugLoadLevelHandler(int _level)
	{
		this.deleteSaveButtonSureHandler(1f);
		this.unloadMenuAndLoadLevel(_level);
	}

	private void OnDestroy()
	{
		onDebugLoadLevel -= this.debugLoadLevelHandler;
	}

	// Use this for initialization
	private void Start()
	{
		if (_GC.instance)
		{
			this._GC = _GC.instance;
			this._AC = _AC.instance;
			this._GC.replayLevel = false;
			if (this._GC.speedrunModeEnabled)
			{
				this._GC.speedrunModeEnabled = false;
				this._GC.playerStatsManager._currentStats.CurrentLevel = 0;
			}
			this._GC.textUI.transform.position = new Vector3(-3.5f, 30f, 1f);
			GameObject.Find("Background").GetComponent<MeshRenderer>().enabled = true;
			this._GC.gameCamera.GetComponent<CameraController>().snapToPosition(new Vector3(0f, 0f, -10f));
			GameObject.Find("versionNumber").GetComponent<TextMeshProUGUI>().text = this._GC.versionNumber;
			if (this._GC.demoMode)
			{
				GameObject.Find("DemoMode").GetComponent<SpriteRenderer>().enabled = (this._GC.demoMode = true);
			}
			if (this._GC.conventionMode)
			{
				GameObject.Find("ConventionMode").GetComponentInChildren<SpriteRenderer>().enabled = true;
			}
			GameObject.Find("textPBRotation").GetComponent<TextMesh>().text = "(PB)";
			GameObject.Find("textPB").GetComponent<TextMesh>().text = "(PB)";
			this.levelSelectBackground = GameObject.Find("LevelSelectBackground");
			this.audioVolume = GameOptionsManager.getAudioVolume();
			this.musicVolumeSet((float)this.audioVolume);
			this.sfxVolume = GameOptionsManager.getSFXVolume();
			this.sfxVolumeSet((float)this.sfxVolume);
			this.lockTileObject = GameObject.Find("lockTile");
			this.skipTokenText = GameObject.Find("skipTokens");
			this.currentMaxLevel = this._GC.playerStatsManager._currentStats.MaxLevel;
			if (this._GC.demoMode && this.currentMaxLevel > 24)
			{
				this.currentMaxLevel = 24;
			}
			if (this.currentMaxLevel > 99 || (this._GC.demoMode && this.currentMaxLevel > 23))
			{
				this.currentMaxLevel = 99 + this._GC.playerStatsManager.collectibleCount();
				UnityEngine.Object.Destroy(this.lockTileObject);
			}
			this.clearLevelList();
			this.generateMainLevelList();
			this._GC.mainMenuLoaded = true;
			this.colorblindButtonSet(GameOptionsManager.getColorBlindMode());

			this.rotationButtonSet();
			this.ghostButtonSet(GameOptionsManager.getGhostMode());
			
			this.rumbleButtonSet(GameOptionsManager.getUseRumble());
			
			this.languageSliderSet(GameOptionsManager.getLanguage());
			MenuController.onDebugLoadLevel += this.debugLoadLevelHandler;
		}
		else
		{
			this.sceneName = SceneManager.GetActiveScene().name;
			base.StartCoroutine("loadInit");
		}
	}

	private void musicVolumeSet(float value)
	{
		this.audioLevelSlider.value = value;
	}

	public void musicSliderHandler(float value)
	{
		this._AC.playSound(this._AC.menuSelect);
		if (this.audioMuted)
		{
			this.toggleAudioMute();
		}
		this.audioVolume = (int)value;
		this._AC.updateAudioVolume(this.audioVolume);
	}

	private void sfxVolumeSet(float value)
	{
		this.sfxLevelSlider.value = value;
	}

	public void sfxVolumeHandler(float value)
	{
		this._AC.playSound(this._AC.menuSelect);
		if (this.sfxMuted)
		{
			this.toggleSFXMute();
		}
		this.sfxVolume = (int)value;
		this._AC.updateSFXVolume(this.sfxVolume);
	}

	public void optionsButtonHandler()
	{
		this.eventSystem.SetSelectedGameObject(null);
		animator.SetTrigger("goToOptions");
		inOptionsMenu = true;
		BrariZo.Timer timer = new BrariZo.Timer(350, delegate()
		{
			this.eventSystem.UpdateModules();
			this.eventSystem.SetSelectedGameObject(this.buttonReturn.gameObject);
		}, 1);
		timer.start();
	}

	public void creditsButtonHandler()
	{
		this._GC.loadCreditsOnly = true;
		this._GC.StartCoroutine("loadSceneByString", "WinScreen");
	}

	public void quitButtonHandler()
	{
		this._GC.playerStatsManager._currentStats.CurrentLevel = this.selectedLevel;
		this._GC.playerStatsManager.UpdateStats();
		Application.Quit();
	}

	public void fullScreenButtonHandler()
	{
		if (Screen.fullScreen)
		{
			Screen.fullScreen = false;
			Screen.SetResolution(Mathf.FloorToInt((float)Screen.currentResolution.width * 0.8f), Mathf.FloorToInt((float)Screen.currentResolution.height * 0.8f), false);
		}
		else
		{
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
			Screen.fullScreen = true;
		}
	}

	public void returnButtonHandler()
	{
		Rumble.start(0.25f, 0.1f, RumbleType.UI_HEAVY, true);
		this.eventSystem.SetSelectedGameObject(null);
		animator.SetTrigger("returnToMain");
		inOptionsMenu = false;
		BrariZo.Timer timer = new BrariZo.Timer(350, delegate()
		{
			this.eventSystem.SetSelectedGameObject(this.buttonOptions.gameObject);
		}, 1);
		timer.start();
	}

	public void rotationButtonSet()
	{
		this.rotationButtonHandler(false);
	}

	public void rotationButtonHandler(bool toggle = true)
	{
		if (toggle)
		{
			this._GC.rotationCounterDegrees = !this._GC.rotationCounterDegrees;
		}
		GameOptionsManager.setShowDegrees(this._GC.rotationCounterDegrees);
		this.buttonRotationDegreesValue.SetActive(this._GC.rotationCounterDegrees);
		this.buttonRotationCountValue.SetActive(!this._GC.rotationCounterDegrees);
	}

	private void colorblindButtonSet(bool value)
	{
		this.buttonColorblind.isOn = value;
		staticAssetsAnimator.SetBool("colorblindEnabled", value);
	}

	public void colorblindButtonHandler(bool value)
	{
		staticAssetsAnimator.SetBool("colorblindEnabled", value);
		this._GC.toggleColorBlind(value);
	}
	
	private void ghostButtonSet(bool value)
	{
		this.buttonGhost.isOn = value;
	}

	public void ghostButtonHandler(bool value)
	{
		this._GC.ghostModeEnabled = value;
		GameOptionsManager.setGhostMode(this._GC.ghostModeEnabled);
	}
	
	private void rumbleButtonSet(bool value)
	{
		this.buttonRumble.isOn = value;
	}

	public void rumbleButtonHandler(bool value)
	{
		GameOptionsManager.setUseRumble(value);
	}

	public void changeControllerButtonHandler()
	{
	}

	public void deleteSaveButtonHandler()
	{
		BrariZo.Timer timer = new BrariZo.Timer(150, delegate()
		{
			this.eventSystem.SetSelectedGameObject(null);
			this.buttonDeleteSave.gameObject.SetActive(false);
			this.buttonDeleteSaveSure.gameObject.SetActive(true);
			this.buttonDeleteSaveSure.GetComponent<TextLocalizationAtlas>().languageChangeHandler(GameOptionsManager.getLanguage());
			this.buttonDeleteSaveSure.value = 0f;
			this.eventSystem.SetSelectedGameObject(this.buttonDeleteSaveSure.gameObject);
		}, 1);
		timer.start();
	}

	public void deleteSaveButtonSureHandler(float value)
	{
		if (value == 1f)
		{
			this.resetStatsAnim = true;
			this._GC.playerStatsManager.ResetAllStats();
			this._GC.ghostRecordingManager.clearRecordings();
			this._GC.fadeColor = Color.black;
			this._GC.fadeSpeed = 0.25f;
			this._GC.StartCoroutine("loadSceneByString", "MainMenu");
		}
		else
		{
			this.buttonDeleteSave.gameObject.SetActive(true);
			this.buttonDeleteSaveSure.gameObject.SetActive(false);
			this.eventSystem.SetSelectedGameObject(this.buttonDeleteSave.gameObject);
		}
	}

	private void languageSliderSet(float value)
	{
		this.buttonLanguage.value = value;
	}

	public void languageSliderHandler(float value)
	{
		if (MenuController.onLanguageChange != null)
		{
			MenuController.onLanguageChange.Invoke((int)value);
		}
		this.languageChoice = (int)value;
		GameOptionsManager.setLanguage((int)value);
		if (GameObject.Find("levelBtn" + this.selectedLevel + "/LoopModeText"))
		{
			GameObject.Find("levelBtn" + this.selectedLevel + "/LoopModeText").GetComponent<Animator>().SetInteger("LanguageChoice", this.languageChoice);
		}
	}

	// Update is called once per frame
	private void Update()
	{
		if (this._GC && this._GC.mainMenuActive)
		{
			this._GC.textUI.transform.position = new Vector3(-3.5f, 30f, 1f);
			this.levelListHolder.transform.position = Vector3.Lerp(this.levelListHolder.transform.position, new Vector3(-this.selectedLevelXTarget, 0f, 50f), Time.deltaTime * 18f);
			if (this.lockTileObject)
			{
				this.skipTokenText.transform.position = new Vector3(this.lockTileObject.transform.position.x, 1.75f, -10f);
			}
			else
			{
				this.skipTokenText.transform.position = new Vector3(200f, 0f, 0f);
			}
			if (_IN.InputPress["BACK"] && inOptionsMenu && !usingLevelSelect && !buttonDeleteSaveSure.gameObject.activeSelf)
			{
				returnButtonHandler();
			}
			if (_IN.InputPress["RESET"] && usingLevelSelect)
			{
				if ((selectedLevel + 1) % 25 == 0 || selectedLevel != currentMaxLevel || skippedLevels >= 5 || selectedLevel > 99)
				{
					if (!menuShaking)
					{
						this._AC.playSound(this._AC.skipFail);
						base.StartCoroutine("MenuShake");
					}
				}
				else if (!this.movingLock)
				{
					GameObject.Find("levelBtn" + (this.selectedLevel + 1) + "/textLevelNum").GetComponent<TextMesh>().color = Color.white;
					this._GC.playerStatsManager._currentStats.MaxLevel++;
					this._GC.playerStatsManager.UpdateStats();
					GameObject levelButton = GameObject.Find("levelBtn" + this.selectedLevel);
					GameObject placedToken = UnityEngine.Object.Instantiate<GameObject>(this.iconSkipToken);
					placedToken.transform.parent = levelButton.transform;
					placedToken.transform.localPosition = new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.2f, 0.2f), -1f);
					placedToken.transform.rotation = Quaternion.Euler(0f, 0f, (float)UnityEngine.Random.Range(-30, 30));
					placedToken.GetComponent<Animator>().SetTrigger("tokenAppear");
					GameObject usedTokenIcon = GameObject.Find("skipTokenIcon" + this.skippedLevels);
					usedTokenIcon.transform.parent = base.transform.parent;
					usedTokenIcon.GetComponent<Animator>().SetTrigger("tokenDisappear");
					base.StartCoroutine("skipTokenRise", usedTokenIcon);
					UnityEngine.Object.Destroy(usedTokenIcon, 2f);
					this._AC.playSound(this._AC.skipUse);
					Rumble.start(0.4f, 0.25f, RumbleType.RESET, true);
					base.StartCoroutine("moveLockTile");
					this.skippedLevels++;
					this.currentMaxLevel++;
				}
			}
			if (_IN.InputPress["LEFT"] || _IN.InputPress["RIGHT"])
			{
				if (this.menuShaking)
				{
					StopCoroutine("MenuShake");
					this.menuShaking = false;
					updateLevelListPosition(this.selectedLevel);
				}
				Rumble.start(0f, 0f, RumbleType.UI_LIGHT, true);
			}
			if (!_IN.InputDown["LEFT"] && !_IN.InputDown["RIGHT"])
			{
				this.buttonHeldTimeout = 0.15f;
			}
			else
			{
				if (_IN.InputDown["LEFT"] && Time.time > this.buttonHeldTimer)
				{
					if (this.usingLevelSelect)
					{
						this.eventSystem.SetSelectedGameObject(this.levelSelectDummyButton);
						if (this.selectedLevel > -1)
						{
							this._AC.playSound(this._AC.menuSelect);
							this.clearLoopMode();
							GameObject.Find("levelBtn" + this.selectedLevel).GetComponent<Animator>().SetBool("levelHighlighted", false);
							this.updateLevelListPosition(this.selectedLevel - 1);
						}
						else
						{
							levelListHolder.transform.position = levelListHolder.transform.position + new Vector3(0.15f, 0f, 0f);
							this.buttonHeldTimeout = 0.15f;
						}
					}
				}
				else
				{
					if (_IN.InputDown["RIGHT"] && Time.time > this.buttonHeldTimer && this.usingLevelSelect)
					{
						this.eventSystem.SetSelectedGameObject(this.levelSelectDummyButton);
						if (this.selectedLevel < this.currentMaxLevel)
						{
							this._AC.playSound(this._AC.menuSelect);
							this.clearLoopMode();
							if(selectedLevel == -1)
							{
								GameObject.Find("levelBtnSpeedrun").GetComponent<Animator>().SetBool("levelHighlighted", false);
							}
							else
							{								
							GameObject.Find("levelBtn" + this.selectedLevel).GetComponent<Animator>().SetBool("levelHighlighted", false);
							}
							this.updateLevelListPosition(this.selectedLevel + 1);
						}
						else
						{
							levelListHolder.transform.position = levelListHolder.transform.position + new Vector3(-0.15f, 0f, 0f);
							this.buttonHeldTimeout = 0.15f;
						}
					}
				}
			}
			if (_IN.InputPress["UP"] && !this.loadingLevelAnimation)
			{
				this._AC.playSound(this._AC.menuSelect);
				Rumble.start(0f, 0f, RumbleType.UI_LIGHT, true);
				this.buttonHeldTimeout = 0.15f;
				if (!this.usingLevelSelect && this.eventSystem.currentSelectedGameObject == this.levelSelectDummyButton)
				{
					this.usingLevelSelect = true;
					if(this.selectedLevel == -1)
					{
						GameObject.Find("levelBtnSpeedrun").GetComponent<Animator>().SetBool("loopModeActive", true);
						GameObject.Find("levelBtnSpeedrun").GetComponent<Animator>().SetBool("levelHighlighted", true);
					}
					else
					{						
						GameObject.Find("levelBtn" + this.selectedLevel).GetComponent<Animator>().SetBool("levelHighlighted", true);
					}
					this.levelSelectBackground.GetComponent<MeshRenderer>().material = this.levelGlowActive;
					ParticleSystem.EmissionModule emission = this.levelSelectBackground.GetComponent<ParticleSystem>().emission;
					emission.enabled = true;
				}
				else
				{
					if (this.usingLevelSelect)
					{
						if(selectedLevel == -1)
						{
							this.eventSystem.SetSelectedGameObject(this.levelSelectDummyButton);
							this.tempLevelNum = this.selectedLevel;
						}
						else
						{
							this._GC.replayLevel = true;
							GameObject.Find("levelBtn" + this.selectedLevel).GetComponent<Animator>().SetBool("loopModeActive", true);
							this.tempLevelNum = this.selectedLevel;
						}
					}
				}
			}
			if (_IN.InputPress["DOWN"] && !this.loadingLevelAnimation)
			{
				this._AC.playSound(this._AC.menuSelect);
				Rumble.start(0f, 0f, RumbleType.UI_LIGHT, true);
				this.buttonHeldTimeout = 0.15f;
				if (this.usingLevelSelect)
				{
					if (this._GC.replayLevel)
					{
						this._GC.replayLevel = false;
						GameObject.Find("levelBtn" + this.selectedLevel).GetComponent<Animator>().SetBool("loopModeActive", false);
						this.tempLevelNum = -1;
					}
					else
					{
						GameObject levelObject;
						
						if(selectedLevel == -1)
						{
							levelObject = GameObject.Find("levelBtnSpeedrun");
							levelObject.GetComponent<Animator>().SetBool("loopModeActive", false);			
							this.tempLevelNum = -1;
						}
						else
						{
							levelObject = GameObject.Find("levelBtn" + this.selectedLevel);
						}
						if (levelObject)
						{
							levelObject.GetComponent<Animator>().SetBool("levelHighlighted", false);
						}
						this.usingLevelSelect = false;
						this.levelSelectBackground.GetComponent<MeshRenderer>().material = this.levelGlowInactive;
						ParticleSystem.EmissionModule emission = this.levelSelectBackground.GetComponent<ParticleSystem>().emission;
						emission.enabled = false;
					}
				}
			}
		}
		if (_IN.InputPress["SELECT"] && !this.loadingLevelAnimation && !resetStatsAnim && this._GC && this._GC.mainMenuActive)
		{
			this._AC.playSound(this._AC.menuConfirm);
			Rumble.start(0.25f, 0.1f, RumbleType.UI_HEAVY, true);
			if (this.usingLevelSelect && !this.loadingLevelAnimation)
			{
				if(selectedLevel == -1)
				{
					this._GC.speedrunModeEnabled = true; 							
					Application.runInBackground = true;
					selectedLevel = 0;
				}
				this.unloadMenuAndLoadLevel(this.selectedLevel);
				return;
			}
			if (this.eventSystem.currentSelectedGameObject == this.buttonDeleteSaveSure.gameObject)
			{
				this.deleteSaveButtonSureHandler(this.buttonDeleteSaveSure.value);
			}
		}
	}

	public void unloadMenuAndLoadLevel(int _level)
	{
		if(_level == -1)
		{
			Debug.Log("Speedrun Mode Activated");
			this._GC.speedrunModeEnabled = true; 							
			Application.runInBackground = true;
			selectedLevel = 0;
		}
		
		this.loadingLevelAnimation = true;
		this.resetStatsAnim = true;
		this._GC.speedrunOldTime = 0f;
		this._GC.speedrunTime = 0f;
		this._GC.runStartLevel = _level;
		this._GC.runDeathCount = 0;
		this._GC.runRotateCount = 0;
		this._AC.intensityStayedLow = true;
		if (this._GC.conventionMode)
		{
			this._GC.conventionTimer = 600f;
		}
		if (this._GC.speedrunModeEnabled)
		{
			this._GC.textUI.GetComponent<Animator>().SetBool("speedrunMode", true);
			GameObject.Find("textPBRotation").GetComponent<TextMesh>().text = "";
			this._GC.speedrunTimeTracking = "0";
			this._AC.modifyIntensity(-100);
			// Rotation PB isnt being used on the speedrun mode
		}
		GameOptionsManager.setCurrentLevel(_level);
		this._GC.fadeColor = Color.white;
		this._GC.fadeSpeed = 1f;
		this._GC.levelFirstLoad = true;
		base.StartCoroutine("levelZoomIn");
		GameObject.Find("textTimer").GetComponent<TextMesh>().text = "";
		GameObject.Find("textRotation").GetComponent<TextMesh>().text = "";
		GameObject.Find("textLevelName").GetComponent<TextMesh>().text = "";
		GameObject.Find("textDeathCount").GetComponent<TextMesh>().text = "";
		GameObject.Find("whiteSkull").GetComponent<SpriteRenderer>().enabled = false;
		this._GC.loadLevel(this._GC.runStartLevel);
		this.buttonHeldTimer = Time.time + this.buttonHeldTimeout * 200f;
	}

	public void updateLevelListPosition(int newLevel)
	{
		this._GC.replayLevel = false;
		this._GC.speedrunModeEnabled = false;
		if (this.selectedLevel == -1)
		{
			GameObject.Find("levelBtnSpeedrun").GetComponent<Animator>().SetBool("levelHighlighted", false);
		}
		else
		{			
			GameObject.Find("levelBtn" + this.selectedLevel).GetComponent<Animator>().SetBool("levelHighlighted", false);
		}
		this.selectedLevel = Mathf.Clamp(newLevel, -1, this.currentMaxLevel);
		if(this.selectedLevel == -1)
		{
			GameObject.Find("levelBtnSpeedrun").GetComponent<Animator>().SetBool("levelHighlighted", true);
			GameObject.Find("levelBtnSpeedrun").GetComponent<Animator>().SetBool("loopModeActive", true);
		}
		else
		{
			if (this._GC.demoMode && this.selectedLevel > 24)
			{
				this.selectedLevel = 24;
			}
			GameObject.Find("levelBtn" + this.selectedLevel).GetComponent<Animator>().SetBool("levelHighlighted", true);
			GameObject.Find("levelBtn" + this.selectedLevel + "/LoopModeText").GetComponent<Animator>().SetInteger("LanguageChoice", this.languageChoice);
		}
		this.selectedLevelXTarget = (float)this.selectedLevel * 3.8f;
		this.buttonHeldTimer = Time.time + this.buttonHeldTimeout;
		if (this.buttonHeldTimeout > 0.015f)
		{
			this.buttonHeldTimeout -= 0.01f;
		}
	}

	private void clearLevelList()
	{
		this._GC.mainMenuActive = false;
	}

	private void generateMainLevelList()
	{		
		GameObject speedrunButton = UnityEngine.Object.Instantiate<GameObject>(this.levelIconSpeedrun);
		speedrunButton.name = "levelBtnSpeedrun";
		speedrunButton.transform.SetParent(this.levelListHolder.transform);
		speedrunButton.transform.position = new Vector3(-3.8f, 0f, 0f);
		speedrunButton.transform.Find("LevelTimeText").GetComponent<TextMesh>().text = "Best time\n" + this._GC.formatTime(this._GC.playerStatsManager._currentStats.SpeedrunTotal);
		bool materialColorSet = false;
		int i = 0;
		while (i < (this._GC.demoMode ? 25 : this._GC.levelList.Count))
		{
			GameObject levelButton = UnityEngine.Object.Instantiate<GameObject>(this.levelIconTemplate);
			levelButton.name = "levelBtn" + i;
			levelButton.transform.SetParent(this.levelListHolder.transform);
			levelButton.transform.position = new Vector3((float)i * 3.8f, 0f, 0f);
			if (i == 24 || i == 49 || i == 74 || i == 99)
			{
				levelButton.transform.Find("roundBlackBox").GetComponent<SpriteRenderer>().sprite = this.levelIconRed;
			}
			if (i > 99)
			{
				levelButton.transform.Find("roundBlackBox").GetComponent<SpriteRenderer>().sprite = this.levelIconRainbow;
			}
			levelButton.transform.Find("LevelTimeText").GetComponent<TextMesh>().text = "Best time\n" + this._GC.formatTime(this._GC.playerStatsManager.getLevelTime(i));
			TextMesh levelNumberText = levelButton.GetComponentInChildren<TextMesh>();
			if (!materialColorSet)
			{
				levelNumberText.GetComponent<MeshRenderer>().sharedMaterials[0].color = Color.white;
				materialColorSet = true;
			}
			Animator[] animators = levelButton.GetComponentsInChildren<Animator>();
			if (this._GC.playerStatsManager.getStatInt(this._GC.playerStatsManager._currentStats.LevelTimesMedal, i) == 1)
			{
				animators[1].SetInteger("medalColor", 1);
			}
			else
			{
				if (this._GC.playerStatsManager.getStatInt(this._GC.playerStatsManager._currentStats.LevelTimesMedal, i) == 2)
				{
					animators[1].SetInteger("medalColor", 2);
				}
			}
			if (this._GC.playerStatsManager.getStatInt(this._GC.playerStatsManager._currentStats.LevelRotationsMedal, i) == 1)
			{
				animators[2].SetInteger("medalColor", 1);
			}
			if (this._GC.playerStatsManager.getCollectibleStat(i) == 1)
			{
				GameObject collectibleIcon = UnityEngine.Object.Instantiate<GameObject>(this.menuCollectibleIcon);
				collectibleIcon.transform.parent = levelButton.transform;
				collectibleIcon.transform.localPosition = new Vector3(0f, 1.3f, 1f);
				collectibleIcon.transform.localScale = Vector3.one * 0.65f;
			}
			if (this._GC.playerStatsManager.getLevelTime(i) == 0f && i <= this.currentMaxLevel - 1 && i < 99)
			{
				GameObject skipToken = UnityEngine.Object.Instantiate<GameObject>(this.iconSkipToken);
				skipToken.name = "skipToken" + this.skippedLevels;
				skipToken.transform.parent = levelButton.transform;
				skipToken.transform.localPosition = new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.2f, 0.2f), -1f);
				skipToken.transform.rotation = Quaternion.Euler(0f, 0f, (float)UnityEngine.Random.Range(-30, 30));
				this.skippedLevels++;
			}
			if (this.lockTileObject && i == this.currentMaxLevel + 1 && this.currentMaxLevel <= 99)
			{
				GameObject.Find("lockTile").transform.position = levelButton.transform.position + new Vector3(0f, 0f, -1f);
			}
			int collectibleTotal = this._GC.playerStatsManager.collectibleCount();
			if (i - 99 > collectibleTotal)
			{
				GameObject lockedIcon = UnityEngine.Object.Instantiate<GameObject>(this.menuCollectibleIcon);
				lockedIcon.transform.parent = levelButton.transform;
				lockedIcon.transform.position = Vector3.zero;
				lockedIcon.transform.localPosition = Vector3.back;
				lockedIcon.transform.localScale = Vector3.one * 1.25f;
			}
			if (i > this.currentMaxLevel)
			{
				levelNumberText.color = new Color(0.5f, 0.5f, 0.5f);
			}
			string text = i.ToString();
			if (text.Length == 1)
			{
				text = "0" + text;
			}
			levelNumberText.text = text;
			i++;
		}
		this.tempLevelNum = -1;
		this.updateLevelListPosition(this._GC.playerStatsManager._currentStats.CurrentLevel);
		this.levelListHolder.transform.position = Vector3.right * 10f;
		this.loadingLevelAnimation = false;
		this.resetStatsAnim = false;
		for (int j = this.skippedLevels; j < 5; j++)
		{
			GameObject tokenIcon = UnityEngine.Object.Instantiate<GameObject>(this.iconSkipToken);
			tokenIcon.name = "skipTokenIcon" + j;
			tokenIcon.transform.parent = this.skipTokenText.transform;
			tokenIcon.transform.localPosition = new Vector3(0.5f - 0.3f * (float)j, 0.75f, 0f + 0.15f * (float)j);
			tokenIcon.transform.localScale = Vector3.one * 0.5f;
			tokenIcon.transform.rotation = Quaternion.Euler(0f, 0f, (float)UnityEngine.Random.Range(-10, 10));
		}
		this._AC.playMusic(this._AC.titleTheme, 1f, true);
		this._GC.mainMenuActive = true;
	}

	private IEnumerator levelZoomIn()
	{
		while (true)
		{
			this._GC.gameCamera.orthographicSize = Mathf.Lerp(this._GC.gameCamera.orthographicSize, 2f, Time.fixedDeltaTime * 2f);
			yield return new WaitForFixedUpdate();
		}
	}

	private void toggleAudioMute()
	{
		this.audioMuted =! this.audioMuted;
		GameObject.Find("MenuVolumeControl").GetComponent<Animator>().SetBool("volumeMuted", this.audioMuted);
		if (this.audioMuted)
		{
			this._AC.updateAudioVolume(0f);
		}
		else
		{
			this._AC.updateAudioVolume(this.audioVolume);
		}
		this.buttonHeldTimer = Time.time + this.buttonHeldTimeout * 2f;
	}

	private void toggleSFXMute()
	{
		this.sfxMuted =! this.sfxMuted;
		GameObject.Find("MenuSFXControl").GetComponent<Animator>().SetBool("sfxMuted", this.sfxMuted);
		if (this.sfxMuted)
		{
			this._AC.updateSFXVolume(0f);
		}
		else
		{
			this._AC.updateSFXVolume(this.sfxVolume);
		}
		this.buttonHeldTimer = Time.time + this.buttonHeldTimeout * 2f;
	}

	private void clearLoopMode()
	{
		if (this.tempLevelNum != -1)
		{
			GameObject.Find("levelBtn" + this.tempLevelNum).GetComponent<Animator>().SetBool("loopModeActive", false);
			this.tempLevelNum = -1;
		}
	}

	private IEnumerator loadInit()
	{
		SceneManager.LoadSceneAsync("Init", LoadSceneMode.Additive);
		for (int i = 0; i < 100; i++)
		{
			yield return new WaitForFixedUpdate();
		}
		yield break;
	}

	private IEnumerator MenuShake()
	{
		this.menuShaking = true;
		float originX = this.selectedLevelXTarget;
		for (int i = 0; i <= 4; i++)
		{
			this.selectedLevelXTarget = originX + (float)((i % 2 == 0) ? 0.2f : -0.2f);
			yield return new WaitForSeconds(0.1f);
		}
		this.selectedLevelXTarget = originX;
		this.menuShaking = false;
		yield break;
	}

	private IEnumerator skipTokenRise(GameObject skipToken)
	{
		for (int i = 0; i <= 50; i++)
		{
			skipToken.transform.Translate(Vector3.up * 0.02f);
			yield return new WaitForFixedUpdate();
		}
		yield break;
	}

	private IEnumerator moveLockTile()
	{
		this.movingLock = true;
		Vector3 lockTarget = new Vector3(this.lockTileObject.transform.localPosition.x + 3.8f, this.lockTileObject.transform.localPosition.y, this.lockTileObject.transform.localPosition.z);
		for (int i = 0; i <= 30; i++)
		{
			this.lockTileObject.transform.localPosition = Vector3.Lerp(this.lockTileObject.transform.localPosition, lockTarget, 0.25f);
			yield return new WaitForFixedUpdate();
		}
		this.movingLock = false;
		yield break;
	}

	public delegate void DebugLoadLevelEvent(int level);
}
