/*
 * Runs the level lifecycle through static state. LoadLevel records the requested level and shows a
 * loading screen. continueLoading then clears the old level and instantiates the level and bike
 * prefabs. Each Register...DidLoad call sets a flag, and when the second one arrives
 * LoadingComplete switches the HUD to gameplay and sets playing. LevelComplete and LevelCrash end
 * play and show the result screens. Tutorial and play-count values are cached from PlayerPrefs,
 * with -1 meaning not yet read.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{

    public static bool playing = false;
    public static bool loading = false;
    public static bool has_selected_one_level;
    private static bool level_has_loaded = false;
    private static bool bike_has_loaded = false;
    public static int currentLevelID = 0;

    private static GameObject bikeInstance;
    private static GameObject levelInstance;

    public static void doNextLevelAndInvokeRateScreen()
    {
        AdHandler.showInterstitial(false);
        MooManager.self.showMenu("moo_shop", false, "moo_vselect");
    }

    public static void restartLevel()
    {
        MooHud.hideEverything();
        LoadLevel(currentLevelID);
    }

    /// <summary>
    /// Holds the level requested by LoadLevel until continueLoading uses it, and is reset to -1
    /// once loading proceeds.
    /// </summary>
    static int levelCache = -1;

    /// <summary>
    /// Editor shortcut: C completes the level. GetKeyDown is true only in the frame of the press,
    /// so this works only if tick is called every frame.
    /// </summary>
    public static void tick()
    {
        if (Persistent.inEditor)
        {
            if (Input.GetKeyDown(KeyCode.C))
            {
                LevelComplete();
            }
        }
    }

    /// <summary>
    /// A value of -1 means PlayerPrefs has not been read yet. After that it holds 0 or 1, and reads
    /// skip PlayerPrefs.
    /// </summary>
    private static int _has_finished_tutorial_cache = -1;

    public static bool hasFinishedTutorial
    {
        get
        {
            if (_has_finished_tutorial_cache == -1)
            {
                _has_finished_tutorial_cache = PlayerPrefs.GetInt("hasFinishedTutorial", 0);
            }
            return _has_finished_tutorial_cache > 0;
        }
        set
        {
            _has_finished_tutorial_cache = (value ? 1 : 0);
            // The cache is updated along with the stored key, so later reads agree without
            // reloading.
            PlayerPrefs.SetInt("hasFinishedTutorial", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    private static int _numplays_cache = -1;
    public static int numPlays
    {
        get
        {
            if (_numplays_cache == -1)
            {
                _numplays_cache = PlayerPrefs.GetInt("numPlays", 0);
            }
            return _numplays_cache;
        }
        set
        {
            // Each assignment stores one more than the current count and resets the cache to -1,
            // so numPlays++ raises the stored count by one and the next read reloads it.
            PlayerPrefs.SetInt("numPlays", numPlays + 1);
            _numplays_cache = -1;
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Only starts the load; the level is built later by continueLoading, which reads levelCache,
    /// so levelCache must stay set until then.
    /// </summary>
    public static void LoadLevel(int inLevel)
    {
        LevelManager.has_selected_one_level = true;
        Moo_LoadingScreen.show();
        loading = true;
        levelCache = inLevel;
        LoopScript.reset();
        MooManager.hideAllMenus();
        Moo_LoadingScreen.show();
    }

    public static void LevelComplete()
    {
        playing = false;
        Motorcycle_Controller.setFinished();
       
        // levelMax holds the highest unlocked level. It rises to currentLevelID + 1 only when the
        // player clears their highest level, and stops rising at 20. For example, clearing level 3
        // with levelMax 3 sets it to 4, while replaying level 2 leaves it at 3.
        if (PlayerPrefs.GetInt("levelMax") <= currentLevelID && PlayerPrefs.GetInt("levelMax") != 20)
        {
            PlayerPrefs.SetInt("levelMax", currentLevelID + 1);
        }
        MooHud.hideEverything();
        GoogleAnalytics.LogEvent("Level Passed: " + currentLevelID);
        Moo_LevelPassed.show();
    }

    public static void LevelCrash()
    {
        playing = false;
        Motorcycle_Controller.setCrashed();
        // A too-close reason is reported as a plain crash.
        if (Persistent.crash_reason == Persistent.CRASH_REASON_TOOCLOSE)
        {
            Persistent.crash_reason = Persistent.CRASH_REASON_CRASH;
        }
        SoundHandler.playClip(SoundHandler.self.clip_crash, true);
        Moo_LevelFailed.show();
        GoogleAnalytics.LogEvent("Level Failed: " + currentLevelID);
        MooHud.hideEverything();
    }

    public static void RegisterBikeDidLoad()
    {
        bike_has_loaded = true;
        // Whichever of the bike or level reports last triggers LoadingComplete. ClearLevel resets
        // both flags, so the next load waits for both again.
        if (bike_has_loaded && level_has_loaded)
        {
            LoadingComplete();
        }
    }

    public static void RegisterLevelDidLoad()
    {
        level_has_loaded = true;
        if (bike_has_loaded && level_has_loaded)
        {
            LoadingComplete();
        }
    }

    static void LoadingComplete()
    {
        MooManager.hideAllMenus();
        MooHud.hideEverything();
        MooHud.showGameStuff();
        AdHandler.hideAdvert();

        CameraFollow2D.self.menumode = false;
        Persistent.toastTimer = 1;
        // A play is counted each time a level finishes loading, restarts included.
        numPlays++;
        GoogleAnalytics.LogEvent("Num Plays: " + numPlays);
        playing = true;
        loading = false;
        MeshRadar.registerTarget(AirportManager.currentEndPoint);
        Bezier.createBeziers();

    }

    public static void continueLoading()
    {
        continueLoadingLevel(levelCache);
    }

    private static void continueLoadingLevel(int inLevel)
    {
        ClearLevel();
        levelCache = -1;
        // Level prefabs are loaded from Resources by name; for example, level 3 loads lev_3.
        string levelString = "lev_" + inLevel.ToString();

        if (currentLevelID != inLevel)
        {
            levelInstance = (GameObject)Instantiate(Resources.Load(levelString, typeof(GameObject)));
        }
        // findPoints runs after the level is instantiated and before the bike prefab, which is
        // loaded by the name in AirportManager.airplaneString.
        AirportManager.findPoints();
        bikeInstance = (GameObject)Instantiate(Resources.Load(AirportManager.airplaneString, typeof(GameObject)));

        // currentLevelID is set last, after ClearLevel has reset it to 0.
        currentLevelID = inLevel;
    }

    public static void ClearLevel(bool reloadingSameLevel = false)
    {
        Moo_PauseMenu.inPauseMenu = false;
        Persistent.unHalfPause();
        Bezier.clearBeziers();
        BoardingTriggers.cleanup();
        MooHud.hideEverything();

        CameraFollow2D.self.menumode = true;
        CameraFollow2D.gotoIntroPosition();
        AdHandler.hideAdvert();
        Persistent.doHintPause(false);
        ControlHandler.resetJoysticks();
        reloadingSameLevel = false;
        ControlHandler.throttleDown = false;

        // Destroy removes the object at the end of the current frame.
        if (bikeInstance != null)
        {
            Destroy(bikeInstance);
        }


        // With both load flags cleared, LoadingComplete can fire only after a fresh bike and level
        // have both registered.
        bike_has_loaded = false;
        if (reloadingSameLevel == false && levelInstance != null)
        {
            Destroy(levelInstance);
        }
        level_has_loaded = false;
        Instructor.hideAll(false);
        Persistent.Toast("");
        if (!reloadingSameLevel)
        {
            currentLevelID = 0;
        }
        LevelScript.clearMe();
        ControlHandler.hideControls(true);
        // playing stays false after any clear until the next LoadingComplete.
        playing = false;
        LoopScript.reset();
    }
}
