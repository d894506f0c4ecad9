/*
 * Holds the achievement table as a singleton. Awake takes _GC.instance and fills a dictionary with
 * one locked Achievement for each enum member. UnlockAchievement marks one entry, reports its name
 * to playerStatsManager, and unlocks ONE_HUNDRED_TEN_PERCENT once every entry but one is unlocked.
 * resetAchievements clears both the local flags and the stored stats. toggleAchiement sets only
 * the local flag, from a prefixed string.
 */
using System.Collections.Generic;
using UnityEngine;

public class _ACH : MonoBehaviour
{
    /// <summary>
    /// the key of the enum is used with the player stats manager so it can't be changed/renamed after it's established!
    /// </summary>
    public enum AchievementKey
    {		
        CRUSHED,
        PUMMELED,
        SNIPED,
        TRIUMPH,
        PERSERVERENCE,
        WHAT_DOESNT_KILL_YOU,
        NAUSEA,
        FAST_MOVES,
        SMART_MOVES,
        GATHERER,
        HOARDER,
        OH_A_PIECE_OF_CANDY, 
        SCAVENGER,
        SPEEDSTER,
        ONE_EIGHTY_K_DEGREES,
        SELF_IMPROVEMENT,
        TRUE_SPEEDRUN,
        WHEEEE,
        AT_LEAST_YOU_TRIED,
        GRAVITY_WONT_KEEP_US_DOWN,
        FURIOUS_FLIPPING,
        CHEESED,
        PAINBOW,
        LOCKDOWN,
        DIDNT_GET_SHOT,
        SUMMIT,
        WHATS_THIS,
        GAME_BREAKER,
        SHINE_KING,
        ONE_HUNDRED_TEN_PERCENT
    }

    /// <summary>
    /// Key holds the enum member's name as a string; Name is the display text and can be set only
    /// from this class or a subclass.
    /// </summary>
    public class Achievement
    {
        public string Key { get; set; }
        public string Name { get; protected set; }
        public bool Unlocked { get; set; }
        public Achievement(string _key, string _name, bool _unlocked = false)
        {
            Key = _key;
            Name = _name;
            Unlocked = _unlocked;
        }
    }
    
    /// <summary>
    /// Holds 30 entries, one for each enum member; an enum member not added in
    /// InitializeAchievements makes UnlockAchievement throw KeyNotFoundException.
    /// </summary>
    public Dictionary<AchievementKey, Achievement> AchievementList;

    public static _ACH instance;
    
    /// <summary>
    /// Read from _GC.instance in Awake; if that is still null then, the later calls through it
    /// fail.
    /// </summary>
    _GC _GC;

    private void Awake()
    {
        instance = this;
        _GC = _GC.instance;
        InitializeAchievements();
    }

    public void UnlockAchievement(AchievementKey achievementKey)
    {
        Achievement achievement = AchievementList[achievementKey];
        // The early return makes repeated unlocks do nothing, so nothing is reported twice and the
        // recursive call below ends.
        if (achievement.Unlocked)
            return;

        achievement.Unlocked = true;

        _GC.playerStatsManager.unlockAchievement(achievementKey.ToString());

        // The count includes ONE_HUNDRED_TEN_PERCENT itself.
        int unlockedCount = 0;
        foreach (KeyValuePair<AchievementKey, Achievement> entry in AchievementList)
        {
            if (entry.Value.Unlocked)
            {
                unlockedCount++;
            }
        }
        Debug.Log("unlock count: " + unlockedCount + " || total achevements " + "(except 110%): " + (AchievementList.Count - 1));

        // With 30 entries the threshold is 29, normally every entry except 110%; after the
        // recursive unlock the count is 30, so the check does not fire again.
        if (unlockedCount == (AchievementList.Count - 1))
        {
            UnlockAchievement(AchievementKey.ONE_HUNDRED_TEN_PERCENT);
        }
    }
    public void resetAchievements()
    {
        foreach (KeyValuePair<AchievementKey, Achievement> entry in AchievementList)
        {
            // Resets by the string Key, which must match the enum name that UnlockAchievement
            // reports.
            _GC.playerStatsManager.resetAchievement(entry.Value.Key);
            entry.Value.Unlocked = false;
        }
    }

    /// <summary>
    /// Drops the first four characters and parses the rest as an enum name; an unknown name makes
    /// Enum.Parse throw, and a string shorter than four characters throws in Substring. Nothing is
    /// reported and the 110% check is skipped.
    /// </summary>
    public void toggleAchiement(string keyString)
    {
        keyString = keyString.Substring(4);
        AchievementKey achievementKey = (AchievementKey)System.Enum.Parse(typeof(AchievementKey), keyString);
        AchievementList[achievementKey].Unlocked = true;
    }

    private void InitializeAchievements()
    {
        AchievementList = new Dictionary<AchievementKey, Achievement>();

        // Each Key string must equal its enum member's name, since reports use ToString() but
        // resets use Key.
        AchievementList.Add(AchievementKey.CRUSHED, new Achievement("CRUSHED", "Crushed", false));
        AchievementList.Add(AchievementKey.PUMMELED, new Achievement("PUMMELED", "Pummeled", false));
        AchievementList.Add(AchievementKey.SNIPED, new Achievement("SNIPED", "Sniped", false));
        AchievementList.Add(AchievementKey.TRIUMPH, new Achievement("TRIUMPH", "Triumph!", false));
        AchievementList.Add(AchievementKey.PERSERVERENCE, new Achievement("PERSERVERENCE", "Perserverence", false));
        AchievementList.Add(AchievementKey.WHAT_DOESNT_KILL_YOU, new Achievement("WHAT_DOESNT_KILL_YOU", "What doesn't kill you...", false));
        AchievementList.Add(AchievementKey.NAUSEA, new Achievement("NAUSEA", "Nausea", false));
        AchievementList.Add(AchievementKey.FAST_MOVES, new Achievement("FAST_MOVES", "Fast moves", false));
        AchievementList.Add(AchievementKey.SMART_MOVES, new Achievement("SMART_MOVES", "Smart moves", false));
        AchievementList.Add(AchievementKey.GATHERER, new Achievement("GATHERER", "Gatherer", false));
        AchievementList.Add(AchievementKey.HOARDER, new Achievement("HOARDER", "Hoarder", false));
        AchievementList.Add(AchievementKey.OH_A_PIECE_OF_CANDY, new Achievement("OH_A_PIECE_OF_CANDY", "Oh! A piece of candy!", false));
        AchievementList.Add(AchievementKey.SCAVENGER, new Achievement("SCAVENGER", "Scavenger", false));
        AchievementList.Add(AchievementKey.SPEEDSTER, new Achievement("SPEEDSTER", "Speedster", false));
        AchievementList.Add(AchievementKey.ONE_EIGHTY_K_DEGREES, new Achievement("ONE_EIGHTY_K_DEGREES", "180k Degrees", false));
        AchievementList.Add(AchievementKey.SELF_IMPROVEMENT, new Achievement("SELF_IMPROVEMENT", "Self-improvement", false));
        AchievementList.Add(AchievementKey.TRUE_SPEEDRUN, new Achievement("TRUE_SPEEDRUN", "True speedrun", false));
        AchievementList.Add(AchievementKey.WHEEEE, new Achievement("WHEEEE", "Wheeee!", false));
        AchievementList.Add(AchievementKey.AT_LEAST_YOU_TRIED, new Achievement("AT_LEAST_YOU_TRIED", "At least you tried", false));
        AchievementList.Add(AchievementKey.GRAVITY_WONT_KEEP_US_DOWN, new Achievement("GRAVITY_WONT_KEEP_US_DOWN", "Gravity won't keep us down", false));
        AchievementList.Add(AchievementKey.FURIOUS_FLIPPING, new Achievement("FURIOUS_FLIPPING", "Furious flipping", false));
        AchievementList.Add(AchievementKey.CHEESED, new Achievement("CHEESED", "Cheesed!", false));
        AchievementList.Add(AchievementKey.PAINBOW, new Achievement("PAINBOW", "Painbow", false));
        AchievementList.Add(AchievementKey.LOCKDOWN, new Achievement("LOCKDOWN", "Lockdown", false));
        AchievementList.Add(AchievementKey.DIDNT_GET_SHOT, new Achievement("DIDNT_GET_SHOT", "Didn't get shot", false));
        AchievementList.Add(AchievementKey.SUMMIT, new Achievement("SUMMIT", "Summit", false));
        AchievementList.Add(AchievementKey.WHATS_THIS, new Achievement("WHATS_THIS", "What's this?", false));
        AchievementList.Add(AchievementKey.GAME_BREAKER, new Achievement("GAME_BREAKER", "Game breaker", false));
        AchievementList.Add(AchievementKey.SHINE_KING, new Achievement("SHINE_KING", "Shine King", false));
        AchievementList.Add(AchievementKey.ONE_HUNDRED_TEN_PERCENT, new Achievement("ONE_HUNDRED_TEN_PERCENT", "110%", false));
    }
}
