/*
 * Keeps the player's save data as one PlayerStats object whose per-level values are packed into
 * strings: comma-separated numbers for times, rotations and speedrun times, and one digit per slot
 * for medals and collectibles. PlayerStatsManager reads and rewrites those strings by index. It
 * counts medals and collectibles to unlock achievements through _ACH, and works out how far into
 * the level list the player may go. Awake must run before Start, since Start needs the DataManager
 * and resets the data when the local load fails. UpdateStats then writes the same object both to
 * the local file and to Steam Cloud, and SteamIntegration may later replace _currentStats with the
 * cloud copy.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Saved whole through DataManager and turned into JSON by SteamIntegration, so renaming or
/// retyping a public field changes what existing saves load into.
/// </summary>
[Serializable]
public class PlayerStats
{
    internal readonly object statName;

    public string VersionNumber;
    public int MaxLevel;
    public int CurrentLevel;

    public int DeathTotal;
    public int RotationTotal;

    /// <summary>
    /// One character per collectible, '1' when taken; the default holds 13 slots, matching the 13
    /// cases of getCollectibleStat.
    /// </summary>
    public string Collectibles;
    /// <summary>
    /// LevelTimes, LevelRotations and SpeedrunTimes hold one comma-separated number per level; this
    /// class reads a time of 0 as a level not yet finished.
    /// </summary>
    public string LevelTimes;
    public string LevelRotations;
    /// <summary>
    /// Medal strings use one digit per level with no separators; in LevelTimesMedal a 1 is a medal
    /// and a 2 a platinum medal.
    /// </summary>
    public string LevelTimesMedal;
    public string LevelRotationsMedal;
    public string SpeedrunTimes;
    public float SpeedrunTotal;

    /// <summary>
    /// The empty per-level strings are only starting values; ResetAllStats sizes them to the level
    /// count, and until then the index-based accessors below fail on them.
    /// </summary>
    public PlayerStats()
    {
        VersionNumber = "?";
        Collectibles = "0000000000000";
        LevelTimes = "";
        LevelRotations = "";
        LevelTimesMedal = "";
        LevelRotationsMedal = "";
        SpeedrunTimes = "";
    }

}

/* This class contains data regarding the player and their stats. It also handles the saving and loading to and from data files.*/
public class PlayerStatsManager
{
    private DataManager _dataManager;
    public PlayerStats _currentStats;
    public Dictionary<int, int> levelLockList;

    private _GC _GC;
    private _ACH _ACH;

    /// <summary>
    /// PlayerStatsManager is not a MonoBehaviour, so Unity never calls Awake or Start itself; its
    /// owner must call them, Awake first.
    /// </summary>
    public void Awake()
    {
        _dataManager = new DataManager("playerStats");
        _currentStats = new PlayerStats();
        initializeLevelLockList();
    }

    public void Start()
    {
        _GC = _GC.instance;
        _ACH = _ACH.instance;

        // A null result or an empty VersionNumber counts as missing or damaged data and triggers a
        // full reset, which also uploads the blank stats.
        _currentStats = loadPlayerStatsFromFile();

        if (_currentStats == null || _currentStats.VersionNumber == "")
        {
            Debug.Log("An error occured when loading save data. Either the data was corrupted, removed, or tampered with. Removing all data and starting over.");
            ResetAllStats();
        }
    }

    /// <summary>
    /// The setters in this class only change memory; call this after changing _currentStats to
    /// persist it.
    /// </summary>
    public void UpdateStats()
    {
        _dataManager.Save(_currentStats);
        SteamIntegration.UploadStats(_currentStats);
    }

    public PlayerStats loadPlayerStatsFromFile()
    {
        return _dataManager.Load<PlayerStats>();
    }

    /// <summary>
    /// Builds blank strings sized to _GC.levelList. For 3 levels the loop adds "0," and "0" twice,
    /// and the final append gives "0,0,0" and "000". An empty level list still yields one entry.
    /// </summary>
    public void ResetAllStats()
    {
        string blankLevelstats = "";
        string blankLevelMedals = "";
        for (int i = 0; i < _GC.levelList.Count - 1; i++)
        {
            blankLevelstats += "0,";
            blankLevelMedals += "0";

        }

        blankLevelstats += "0";
        blankLevelMedals += "0";

        // A fresh object replaces the old one rather than clearing it, so any reference kept to
        // the previous PlayerStats is left unchanged.
        _currentStats = new PlayerStats();
        _currentStats.MaxLevel = 0;
        _currentStats.CurrentLevel = 0;
        _currentStats.DeathTotal = 0;
        _currentStats.RotationTotal = 0;
        _currentStats.VersionNumber = _GC.versionNumber;
        _currentStats.Collectibles = "0000000000000";
        _currentStats.LevelTimes = blankLevelstats;
        _currentStats.LevelRotations = blankLevelstats;
        _currentStats.LevelTimesMedal = blankLevelMedals;
        _currentStats.LevelRotationsMedal = blankLevelMedals;
        _currentStats.SpeedrunTimes = blankLevelstats;
        _currentStats.SpeedrunTotal = 0;

        // The reset is written at once, overwriting both the local and the cloud save.
        UpdateStats();
    }

    /// <summary>
    /// Steam achievement ids are the key with an "ACH_" prefix.
    /// </summary>
    public void unlockAchievement(string key)
    {
        SteamIntegration.triggerAchievement("ACH_" + key);
    }

    public void resetAchievement(string key)
    {
        SteamIntegration.resetAchievement("ACH_" + key);
    }

    /// <summary>
    /// Counts '1' characters only, so other digits are ignored. Besides returning the count, it
    /// unlocks the first-collectible and all-13 achievements, so each call may trigger them.
    /// </summary>
    public int collectibleCount()
    {
        int count = 0;
        string c = _currentStats.Collectibles;

        for (int i = 0; i < c.Length; i++)
        {
            if (c.Substring(i, 1) == "1")
            {
                count++;
            }
        }

        if (count > 0)
            _ACH.UnlockAchievement(_ACH.AchievementKey.OH_A_PIECE_OF_CANDY);

        if (count == 13)
            _ACH.UnlockAchievement(_ACH.AchievementKey.SCAVENGER);

        return count;
    }

    /// <summary>
    /// Replaces the single character at index with the decimal text of status: ("000", 1, 1) gives
    /// "010". A status of 10 or more writes two characters, which lengthens the string and shifts
    /// every later slot.
    /// </summary>
    public string updateStatInt(string statData, int index, int status)
    {
        return statData.Substring(0, index) + status + statData.Substring(index + 1);
    }

    /// <summary>
    /// Reads one character as a digit; a non-digit throws FormatException, and an index past the
    /// end throws ArgumentOutOfRangeException.
    /// </summary>
    public int getStatInt(string statData, int index)
    {
        return int.Parse(statData.Substring(index, 1));
    }

    /// <summary>
    /// Maps the level index that holds each collectible to its slot in Collectibles; for example,
    /// level 28 reads slot 3. Levels without a collectible return 0.
    /// </summary>
    public int getCollectibleStat(int index)
    {
        switch (index)
        {
            case 9:
                return getStatInt(_currentStats.Collectibles, 0);
            case 20:
                return getStatInt(_currentStats.Collectibles, 1);
            case 22:
                return getStatInt(_currentStats.Collectibles, 2);
            case 28:
                return getStatInt(_currentStats.Collectibles, 3);
            case 29:
                return getStatInt(_currentStats.Collectibles, 4);
            case 36:
                return getStatInt(_currentStats.Collectibles, 5);
            case 44:
                return getStatInt(_currentStats.Collectibles, 6);
            case 48:
                return getStatInt(_currentStats.Collectibles, 7);
            case 51:
                return getStatInt(_currentStats.Collectibles, 8);
            case 64:
                return getStatInt(_currentStats.Collectibles, 9);
            case 77:
                return getStatInt(_currentStats.Collectibles, 10);
            case 81:
                return getStatInt(_currentStats.Collectibles, 11);
            case 93:
                return getStatInt(_currentStats.Collectibles, 12);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Splits the list, replaces one entry and rejoins it. The invariant culture keeps the decimal
    /// mark a '.', because a ',' would split into an extra entry and shift every later level. An
    /// index beyond the list throws IndexOutOfRangeException.
    /// </summary>
    public void setLevelTime(int index, float time)
    {
        string levelTimes = _currentStats.LevelTimes;
        string[] chars = levelTimes.Split(',');
        chars[index] = time.ToString(CultureInfo.InvariantCulture);
        levelTimes = string.Join(",", chars);
        _currentStats.LevelTimes = levelTimes;
    }

    /// <summary>
    /// Returns 0 for a level with no recorded time; bonusLevelsComplete and calculateLevelLimit
    /// treat 0 as unfinished.
    /// </summary>
    public float getLevelTime(int index)
    {
        return float.Parse(_currentStats.LevelTimes.Split(',')[index], CultureInfo.InvariantCulture);
    }

    public float getSpeedrunPaceTime(int index)
    {
        return float.Parse(_currentStats.SpeedrunTimes.Split(',')[index], CultureInfo.InvariantCulture);
    }

    public void setLevelRotations(int index, int rotations)
    {
        string levelRotations = _currentStats.LevelRotations;
        string[] chars = levelRotations.Split(',');
        chars[index] = rotations.ToString();
        levelRotations = string.Join(",", chars);
        _currentStats.LevelRotations = levelRotations;
    }

    public int getLevelRotations(int index)
    {
        return int.Parse(_currentStats.LevelRotations.Split(',')[index]);
    }

    /// <summary>
    /// Scans both medal strings and unlocks achievements by threshold. In LevelTimesMedal a 1 or a
    /// 2 counts as a timer medal, and a 2 also counts as platinum; LevelRotationsMedal counts only
    /// 1.
    /// </summary>
    public void checkMedalCount()
    {
        int timerMedalCount = 0;
        int timerPlatCount = 0;
        int rotationMedalCount = 0;

        for (int i = 0; i < _currentStats.LevelTimesMedal.Length; i++)
        {
            if (_currentStats.LevelTimesMedal.Substring(i, 1) == "1")
            {
                timerMedalCount++;
            }
            if (_currentStats.LevelTimesMedal.Substring(i, 1) == "2")
            {
                timerMedalCount++;
                timerPlatCount++;
            }
        }

        if (timerMedalCount >= 10)
            _ACH.UnlockAchievement(_ACH.AchievementKey.FAST_MOVES);

        if (timerPlatCount > 0)
            _ACH.UnlockAchievement(_ACH.AchievementKey.WHATS_THIS);

        if (timerPlatCount == 15)
            _ACH.UnlockAchievement(_ACH.AchievementKey.GAME_BREAKER);

        for (int i = 0; i < _currentStats.LevelRotationsMedal.Length; i++)
        {
            if (_currentStats.LevelRotationsMedal.Substring(i, 1) == "1")
            {
                rotationMedalCount++;
            }
        }

        if (rotationMedalCount >= 10)
            _ACH.UnlockAchievement(_ACH.AchievementKey.SMART_MOVES);

        if (timerMedalCount + rotationMedalCount >= 100)
            _ACH.UnlockAchievement(_ACH.AchievementKey.GATHERER);

        // 226 is the medal total the win screen shows for full builds. SHINE_KING also needs
        // GAME_BREAKER, which the 15-platinum check earlier in this method may have just unlocked.
        if (timerMedalCount + rotationMedalCount == 226)
        {
            _ACH.UnlockAchievement(_ACH.AchievementKey.HOARDER);

            if (_ACH.AchievementList[_ACH.AchievementKey.GAME_BREAKER].Unlocked)
                _ACH.UnlockAchievement(_ACH.AchievementKey.SHINE_KING);
        }
    }

    /// <summary>
    /// Counts every non-zero digit in both medal strings over the first levelList.Count levels, so
    /// "120" and "100" give 3. Both strings must be at least that long, or Substring throws.
    /// </summary>
    public int allMedalCount()
    {
        int medalCount = 0;
        for (int i = 0; i < _GC.levelList.Count; i++)
        {
            if (_currentStats.LevelTimesMedal.Substring(i, 1) != "0")
            {
                medalCount++;
            }
            if (_currentStats.LevelRotationsMedal.Substring(i, 1) != "0")
            {
                medalCount++;
            }
        }
        return medalCount;
    }

    /// <summary>
    /// Counts only the '2' digits in LevelTimesMedal, over the same range as allMedalCount.
    /// </summary>
    public int platinumMedalCount()
    {
        int medalCount = 0;
        for (int i = 0; i < _GC.levelList.Count; i++)
        {
            if (_currentStats.LevelTimesMedal.Substring(i, 1) == "2")
            {
                medalCount++;
            }
        }
        return medalCount;
    }

    /// <summary>
    /// Checks the 13 levels at indices 100 through 112 inclusive, and returns true only if each has
    /// a non-zero time.
    /// </summary>
    public bool bonusLevelsComplete()
    {
        bool check = true;
        for (int i = 100; i <= 112; i++)
        {
            if (getLevelTime(i) == 0)
            {
                check = false;
            }
        }
        return check;
    }

    /// <summary>
    /// Two passes bound the playable range. First, the first levelLockList entry whose medal
    /// requirement exceeds the medal count sets the limit to its key. With 30 medals that entry is
    /// (24, 35), so the limit is 24; with enough medals the limit stays at levelList.Count.
    /// </summary>
    public int calculateLevelLimit()
    {
        int medalCount = allMedalCount();
        int levelLimit = _GC.levelList.Count;

        foreach (KeyValuePair<int, int> kvp in levelLockList)
        {
            if (medalCount < kvp.Value)
            {
                levelLimit = kvp.Key;
                break;
            }
        }

        // Then each unfinished gate level caps the limit just past itself. The caps run from the
        // highest gate down, so the lowest unfinished gate wins: with levels 74 and 24 both
        // unfinished, the limit is 25.
        if (getLevelTime(99) == 0 && levelLimit > 100)
            levelLimit = 100;
        if (getLevelTime(74) == 0 && levelLimit > 75)
            levelLimit = 75;
        if (getLevelTime(49) == 0 && levelLimit > 50)
            levelLimit = 50;
        if (getLevelTime(24) == 0 && levelLimit > 25)
            levelLimit = 25;

        return levelLimit;
    }

    /// <summary>
    /// Each key is a level limit and each value the medal count needed to pass it. Keys and values
    /// both rise, which the early break in calculateLevelLimit relies on.
    /// </summary>
    private void initializeLevelLockList()
    {
        levelLockList = new Dictionary<int, int>();

        levelLockList.Add(5, 6);
        levelLockList.Add(10, 12);
        levelLockList.Add(15, 18);
        levelLockList.Add(20, 24);
        levelLockList.Add(24, 35);
        levelLockList.Add(30, 41);
        levelLockList.Add(35, 47);
        levelLockList.Add(40, 53);
        levelLockList.Add(45, 59);
        levelLockList.Add(49, 70);
        levelLockList.Add(55, 76);
        levelLockList.Add(60, 82);
        levelLockList.Add(65, 88);
        levelLockList.Add(70, 94);
        levelLockList.Add(74, 105);
        levelLockList.Add(80, 111);
        levelLockList.Add(85, 117);
        levelLockList.Add(90, 123);
        levelLockList.Add(95, 129);
        levelLockList.Add(99, 140);
    }

    /// <summary>
    /// The achievement fires once the running total exceeds 5000, not at exactly 5000; the new
    /// total is not saved until UpdateStats.
    /// </summary>
    public void addRotationsToTotal(int rotationCount)
    {
        _currentStats.RotationTotal += rotationCount;

        if (_currentStats.RotationTotal > 5000)
            _ACH.UnlockAchievement(_ACH.AchievementKey.NAUSEA);
    }
}
