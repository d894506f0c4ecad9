/*
 * Connects the Steam client at start unless _GC.noSteam is set, pumps it every frame and disposes
 * it on destroy. The gatherPlayerData coroutine downloads the cloud save and adopts it over the
 * local PlayerStats when it decodes to real data. If neither copy exists it falls back to a reset,
 * then copies unlocked Steam achievements into _ACH and sets _GC.playerStatsLoaded. Cloud saves
 * are PlayerStats JSON, encrypted with Rijndael by Encrypt and Decrypt and stored as Base64. The
 * static members rely on the _GC and _ACH fields assigned in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using Facepunch.Steamworks;

public class SteamIntegration : MonoBehaviour
{
    private static string steamFilename = "playerStats.dat";

    // Steam app id placeholder
    private const uint steamAppId = 0u;

    /// <summary>
    /// Static so the static upload and download methods can reach the stats manager; null until
    /// Start runs.
    /// </summary>
    private static _GC _GC;
    private static _ACH _ACH;

    public void Start()
    {
        DontDestroyOnLoad(this.gameObject);

        _GC = _GC.instance;
        _ACH = _ACH.instance;

        // Creating the Client sets Client.Instance, which the rest of this class checks. With
        // noSteam set it stays null and the game uses local data only.
        if (!_GC.noSteam)
        {
            Config.ForUnity(Application.platform.ToString());
            Client client = new Client(steamAppId);
        }

        if (Client.Instance == null)
        {
            Debug.LogError("Error accessing Steam!");
        }

        // Started by name, so the string must match the coroutine's method name.
        StartCoroutine("gatherPlayerData");
    }

    private IEnumerator gatherPlayerData()
    {
        if (Client.Instance != null)
        {
            Debug.Log("Steam is running, connect and get Steam Cloud stats.");

            PlayerStats steamStats = DownloadStats();
            int timeoutCount = 0;

            // Waits up to 300 fixed updates while the download result is null; a null result makes
            // the loop run all 300 and take the timeout branch below.
            while (steamStats == null && timeoutCount < 300)
            {
                timeoutCount++;
                yield return new WaitForFixedUpdate();
            }

            if (timeoutCount < 300)
            {
                Debug.Log("Steam data found");

                // The cloud copy replaces the local stats only if it serializes to more than an
                // empty object and carries a version number.
                if (JsonUtility.ToJson(steamStats) != "{}" && steamStats.VersionNumber != "")
                {
                    _GC.playerStatsManager._currentStats = steamStats;
                }
                else
                {
                    Debug.Log("Steam data corrupted, using local data.");
                }
            }
            else
            {
                Debug.Log("Steam query timed out, using local data.");
            }
        }

        yield return new WaitForSeconds(0.25f);

        // Reached when neither the cloud nor the local load produced stats.
        if (_GC.playerStatsManager._currentStats == null)
        {
            Debug.Log("No local data found, resetting to defaults.");
            _GC.playerStatsManager.ResetAllStats();
        }

        Debug.Log("Current game data: " + JsonUtility.ToJson(_GC.playerStatsManager._currentStats));

        StartCoroutine("populateLocalAchievements");

        // playerStatsLoaded is set only after the stats are chosen and versionControl has run,
        // though the achievement coroutine may still be running.
        _GC.versionControl();
        _GC.playerStatsLoaded = true;
    }
    private void Update()
    {
        // Facepunch.Steamworks needs Update every frame to deliver its callbacks and async
        // results.
        if (Client.Instance != null)
            Client.Instance.Update();
    }

    private void OnDestroy()
    {
        if (Client.Instance != null)
            Client.Instance.Dispose();
    }

    /// <summary>
    /// Does nothing without a client; otherwise the whole PlayerStats is stored as JSON, encrypted,
    /// under steamFilename.
    /// </summary>
    public static void UploadStats(PlayerStats stats)
    {
        if (Client.Instance != null)
        {
            var remotestorage = Client.Instance.RemoteStorage;
            string toSend = JsonUtility.ToJson(stats);
            Debug.Log("Writing to file: " + toSend);
            Client.Instance.RemoteStorage.WriteString(steamFilename, Encrypt(toSend));
        }
    }

    /// <summary>
    /// Returns null without a client, or when the stored text fails to decrypt or parse. When no
    /// cloud file exists, it creates one from the current local stats and returns that same object.
    /// </summary>
    public static PlayerStats DownloadStats()
    {
        PlayerStats computedStats;

        if (Client.Instance != null)
        {
            var remotestorage = Client.Instance.RemoteStorage;

            // see if the filename already exists
            if (remotestorage.FileExists(steamFilename))
            {
                Debug.Log("Steam file found, downloading!");
                string steamStatsString = remotestorage.ReadString(steamFilename);

                Debug.Log("Current steam data: " + steamStatsString);

                try
                {
                    // Any exception here, from bad Base64, a padding error or malformed JSON,
                    // becomes a null result.
                    computedStats = JsonUtility.FromJson<PlayerStats>(Decrypt(steamStatsString));
                }
                catch (Exception e)
                {
                    computedStats = null;
                }
            }
            else
            {
                // the file doesn't exist, create it
                Debug.Log("Steam file not found, creating!");

                // Reads stats through _GC, so Start must have run first.
                remotestorage.CreateFile(steamFilename);
                Debug.Log("Writing these stats to Steam file: " + JsonUtility.ToJson(_GC.playerStatsManager._currentStats));
                string toWrite = JsonUtility.ToJson(_GC.playerStatsManager._currentStats);
                remotestorage.WriteString(steamFilename, Encrypt(toWrite));

                return _GC.playerStatsManager._currentStats;
            }
        }
        else
        {
            Debug.Log("Steam not running, do nothing.");
            return null;
        }


        return computedStats;
    }

    public static void triggerAchievement(string key)
    {
        if (Client.Instance != null)
        {
            Debug.Log("Steam is running, send command to unlock achievement. Key: " + key);
            Client.Instance.Achievements.Trigger(key, true);
        }
        else
        {
            Debug.Log("Steam isn't running, achievement key " + key + " cannot be sent.");
        }
    }

    public static void resetAchievement(string key)
    {
        if (Client.Instance != null)
        {
            Debug.Log("Steam is running, send command to reset achievement by key: " + key);
            Client.Instance.Achievements.Reset(key);
            storeStats();
        }
        else
        {
            Debug.Log("Steam isn't running, achievement key " + key + " cannot be reset.");
        }
    }

    /// <summary>
    /// Uses Client.Instance without a null check, so callers must first make sure Steam is running,
    /// as resetAchievement does.
    /// </summary>
    public static void storeStats()
    {
        // Stores all changed stats and achievements from the client
        Client.Instance.Stats.StoreStats();
    }

    /// <summary>
    /// Re-reads Achievements.All every fixed update, for up to 600 frames, until the list is
    /// available. It then marks each achievement Steam reports as achieved in _ACH, by its Id.
    /// </summary>
    IEnumerator populateLocalAchievements()
    {
        if (Client.Instance != null)
        {
            Achievement[] steamAchievementList = Client.Instance.Achievements.All;

            int timeoutCount = 0;
            while (steamAchievementList == null && timeoutCount < 600)
            {
                timeoutCount++;
                yield return new WaitForFixedUpdate();
                steamAchievementList = Client.Instance.Achievements.All;
            }

            if (timeoutCount < 600)
            {
                foreach (Achievement achievement in steamAchievementList)
                {
                    if (achievement.State)
                    {
                        _ACH.toggleAchiement(achievement.Id);
                    }
                }
            }
            else
            {
                Debug.Log("Achievement list population timed out.");
            }
        }
        else
        {
            Debug.Log("Not connected to Steam, can't retrieve achievement list.");
        }
    }

    /// <summary>
    /// Encrypts the UTF-8 text with a 32-byte key, ECB mode and PKCS7 padding, then Base64-encodes
    /// it so it can be stored as a string. Decrypt must use the same key, mode and padding to read
    /// it back.
    /// </summary>
    public static string Encrypt(string toEncrypt)
    {
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes("12345678901234567890123456789012");
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    /// <summary>
    /// Reverses Encrypt. Invalid Base64 throws FormatException, and damaged data typically fails
    /// padding with CryptographicException; DownloadStats catches both.
    /// </summary>
    public static string Decrypt(string toDecrypt)
    {
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes("12345678901234567890123456789012");
        byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return UTF8Encoding.UTF8.GetString(resultArray);
    }
}
