/// <summary>
/// Serializable settings record saved by GameOptionsManager; by default audio volume is 8, and
/// degrees and rumble are on.
/// </summary>
[System.Serializable]
public class GameOptions
{
	public int currentLevel;
	public int audioVolume = 8;
	public int sfxVolume;
	public bool showDegrees = true;
	public bool colorBlindMode;
	public bool ghostMode;
    public bool useRumble = true;
    public int language;
}
