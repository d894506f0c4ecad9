public class GameOptionsManager
{
	private static DataManager dataManager;
	private static GameOptions options;
	
	public static void Initialize() {
		GameOptionsManager.dataManager = new DataManager("options");
		GameOptionsManager.options = dataManager.Load<GameOptions>();
		if(options == null) {
			GameOptionsManager.options = new GameOptions();
		}
	}
	
	public static int getCurrentLevel() {
		return GameOptionsManager.options.currentLevel;
	}
	
	public static void setCurrentLevel(int value) {
		GameOptionsManager.options.currentLevel = value;
		dataManager.Save(GameOptionsManager.options);
	}
	
	public static int getAudioVolume() {
		return GameOptionsManager.options.audioVolume;
	}
	
	public static void setAudioVolume(int value) {
		GameOptionsManager.options.audioVolume = value;
		dataManager.Save(GameOptionsManager.options);
	}
	
	public static int getSFXVolume() {
		return GameOptionsManager.options.sfxVolume;
	}
	
	public static void setSFXVolume(int value) {
		GameOptionsManager.options.sfxVolume = value;
		dataManager.Save(GameOptionsManager.options);
	}
	
	public static bool getShowDegrees() {
		return GameOptionsManager.options.showDegrees;
	}
	
	public static void setShowDegrees(bool value) {
		GameOptionsManager.options.showDegrees = value;
		dataManager.Save(GameOptionsManager.options);
	}
	
	public static bool getColorBlindMode() {
		return GameOptionsManager.options.colorBlindMode;
	}
	
	public static void setColorBlindMode(bool value) {
		GameOptionsManager.options.colorBlindMode = value;
		dataManager.Save(GameOptionsManager.options);
	}
	
	public static bool getGhostMode() {
		return GameOptionsManager.options.ghostMode;
	}
	
	public static void setGhostMode(bool value) {
		GameOptionsManager.options.ghostMode = value;
		dataManager.Save(GameOptionsManager.options);
	}
	
	public static bool getUseRumble() {
		return GameOptionsManager.options.useRumble;
	}
	
	public static void setUseRumble(bool value) {
		GameOptionsManager.options.useRumble = value;
		dataManager.Save(GameOptionsManager.options);
	}
	
	public static int getLanguage() {
		return GameOptionsManager.options.language;
	}
	
	public static void setLanguage(int value) {
		GameOptionsManager.options.language = value;
		dataManager.Save(GameOptionsManager.options);
	}
}
