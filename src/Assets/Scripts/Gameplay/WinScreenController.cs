/*
 * Runs the end-of-game credits. Start picks the credits music, pins the camera and text UI, and
 * fills the winStats TextMesh with one of three texts: a speedrun summary, the lifetime stats from
 * PlayerStatsManager, or only a thank-you line when _GC.loadCreditsOnly is set. The scrollCredits
 * coroutine turns on scrolling after one second. Update then moves textCrawl upward each frame,
 * lets vertical input override the speed and clamps the travel to the credits sprite's height.
 * Once the end is reached, a button press returns to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinScreenController : MonoBehaviour
{

    _GC _GC;
    _AC _AC;

    bool scrolling;
    public GameObject textCrawl;
    public GameObject winStats;
    public Transform winStatsParent;
    public float scrollSpeed;
    /// <summary>
    /// The scroll step per frame: scrollSpeed by default, or the vertical axis divided by 4 while
    /// the stick is held.
    /// </summary>
    float actualScrollSpeed;

    public SpriteRenderer creditsSprite;

    // Use this for initialization
    void Start()
    {
        _GC = _GC.instance;
        _AC = _AC.instance;

        if (_AC.currentMusic() == _AC.bossMusicCalm)
            _AC.playMusic(_AC.creditsMusic, 4);
        else
            _AC.playMusic(_AC.creditsMusic, 1);

        _GC.gameCamera.GetComponent<CameraController>().snapToPosition(new Vector3(0, 0, 0));
        _GC.textUI.transform.position = new Vector3(-3.5f, 30f, 1);

        string creditsString = "";

        if (GameOptionsManager.getLanguage() == 1)
        {
            GameObject.Find("CJ_LogoText").GetComponent<Animator>().SetBool("EULanguageEnabled", true);
        }

        if (!_GC.loadCreditsOnly)
        {
            if (_GC.speedrunModeEnabled)
            {
                creditsString += "Speedrun complete!\n\nTime: " + _GC.formatTime(_GC.speedrunTime) + " \nCurrent record: " + _GC.formatTime(_GC.speedrunOldTime) + "\n";

                if (_GC.speedrunTime < _GC.speedrunOldTime)
                {
                    creditsString += "New speedrun record!\n";
                }

                // Each rotation is shown as 90 degrees, so 12 rotations print as 1080°.
                creditsString += "Deaths: " + _GC.runDeathCount + "\n\nRotations: " + _GC.runRotateCount + " (" + _GC.runRotateCount * 90 + "°)\n\n";

                GameObject.Find("CJ_LogoImage").transform.position = new Vector3(0f, 7f, 0f);
                GameObject.Find("CJ_LogoText").transform.position = new Vector3(0f, 4.5f, 0f);
                winStats.transform.position = new Vector3(0f, 3f, 0f);

                StartCoroutine("scrollCredits");
            }
            else
            {
                // Demo builds count medals out of 50, full builds out of 226.
                creditsString += "Thank you for playing!\n\nGameplay stats\nDeaths: " + _GC.playerStatsManager._currentStats.DeathTotal + "\nRotations: " + _GC.playerStatsManager._currentStats.RotationTotal + " (" + _GC.playerStatsManager._currentStats.RotationTotal * 90 + "°)\nMedals earned: " + _GC.playerStatsManager.allMedalCount() + " / " + (_GC.demoMode ? "50" : "226") + "\n";

                int platinums = _GC.playerStatsManager.platinumMedalCount();

                if (platinums > 0)
                {
                    // The platinum total is shown in full only at exactly 16; any lower count
                    // shows "??".
                    creditsString += "Platinum medals found: " + platinums + " / " + (platinums == 16 ? "16 ... good job!" : "??") + "\n\n";
                }
                else
                {
                    creditsString += "\n";
                }

                StartCoroutine("scrollCredits");
            }
        }
        else
        {
            if (GameOptionsManager.getLanguage() == 1)
            {
                creditsString = "Thanks for playing Colour Jumper!\n\n";
            }
            else
            {
                creditsString = "Thanks for playing Color Jumper!\n\n";
            }

            StartCoroutine("scrollCredits");
        }
        // Cleared so the next visit to this scene shows stats again rather than the short credits.
        _GC.loadCreditsOnly = false;

        creditsString += "<size=150>Press any button to return</size>";

        // sharedMaterials changes the material asset shared by every renderer that uses it, not a
        // per-object copy.
        winStats.GetComponent<MeshRenderer>().sharedMaterials[0].color = new Color(1f, 1f, 1f, 1f);
        winStats.GetComponent<TextMesh>().text = creditsString;
    }

    // Update is called once per frame
    void Update()
    {
        // textUI is pinned again every frame, so anything else that moves it during the credits is
        // undone.
        if (_GC)
            _GC.textUI.transform.position = new Vector3(-3.5f, 30f, 1);

        if (scrolling)
        {
            // A 0.1 dead zone ignores small stick drift. Past it, full up gives 0.25 per frame,
            // and pushing down scrolls back.
            if (_IN.player.GetAxisRaw("Vertical") > 0.1f || _IN.player.GetAxisRaw("Vertical") < -0.1f)
            {
                actualScrollSpeed = _IN.player.GetAxisRaw("Vertical") / 4;
            }
            else
            {
                actualScrollSpeed = scrollSpeed;
            }

            // Once the parent passes half the WinText height, winStats is detached; setting parent
            // keeps its world position, so it stays where it is. Scrolling back below that point
            // reattaches it.
            if (winStatsParent.transform.position.y >= GameObject.Find("WinText").GetComponent<MeshRenderer>().bounds.size.y / 2)
            {
                winStats.transform.parent = null;
            }
            else
            {
                winStats.transform.parent = winStatsParent.transform;
            }

            float move = textCrawl.transform.position.y;
            move += actualScrollSpeed;

            // Travel is clamped between 0 and the sprite height plus 22.
            if (move < 0)
            {
                move = 0f;
            }
            else if (move > creditsSprite.bounds.size.y + 22)
            {
                move = creditsSprite.bounds.size.y + 22;
            }

            textCrawl.transform.position = new Vector2(0, move);

            // Exit input is accepted only within the last 12 units of travel. Clearing scrolling
            // first stops later frames from starting the load again.
            if (move > creditsSprite.bounds.size.y + 10)
            {
                if (_IN.InputPress["SELECT"] || _IN.InputPress["RESET"] || _IN.InputPress["BACK"] || _IN.InputPress["PAUSE"])
                {
                    scrolling = false;
                    _GC.StartCoroutine("loadSceneByString", "MainMenu");
                }
            }

        }
    }

    IEnumerator scrollCredits()
    {
        yield return new WaitForSeconds(1f);
        scrolling = true;
    }

}
