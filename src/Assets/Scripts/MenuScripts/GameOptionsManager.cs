/// <summary>
/// Gives static access to the saved GameOptions. Initialize loads them through a DataManager named
/// options, each getter reads the cached copy, and each setter changes one field and saves the
/// whole object at once.
/// </summary>
public class GameOptionsManager
{
	private static DataManager dataManager;
	private static GameOptions options;
	
	/// <summary>
	/// Must run before any getter or setter, because they all dereference options and dataManager.
	/// </summary>
	public static void Initialize() {
		dataManager = new DataManager("options");
		options = dataManager.Load<GameOptions>();
		// When nothing is loaded, a new GameOptions with its field defaults is used.
		if(options == null) {
			options = new GameOptions();
		}
	}
	
	public static int getCurrentLevel() {
		return options.currentLevel;
	}
	
	public static void setCurrentLevel(int value) {
		// Values are stored without range checks, and each setter saves on every call, even when
		// the value is unchanged.
		options.currentLevel = value;
		dataManager.Save(options);
	}
	
	public static int getAudioVolume() {
		return options.audioVolume;
	}
	
	public static void setAudioVolume(int value) {
		options.audioVolume = value;
		dataManager.Save(options);
	}
	
	public static int getSFXVolume() {
		return options.sfxVolume;
	}
	
	public static void setSFXVolume(int value) {
		options.sfxVolume = value;
		dataManager.Save(options);
	}
	
	public static bool getShowDegrees() {
		return options.showDegrees;
	}
	
	public static void setShowDegrees(bool value) {
		options.showDegrees = value;
		dataManager.Save(options);
	}
	
	public static bool getColorBlindMode() {
		return options.colorBlindMode;
	}
	
	public static void setColorBlindMode(bool value) {
		options.colorBlindMode = value;
		dataManager.Save(options);
	}
	
	public static bool getGhostMode() {
		return options.ghostMode;
	}
	
	public static void setGhostMode(bool value) {
		options.ghostMode = value;
		dataManager.Save(options);
	}
	
	public static bool getUseRumble() {
		return options.useRumble;
	}
	
	public static void setUseRumble(bool value) {
		options.useRumble = value;
		dataManager.Save(options);
	}
	
	public static int getLanguage() {
		return options.language;
	}
	
	public static void setLanguage(int value) {
		options.language = value;
		dataManager.Save(options);
	}
}
