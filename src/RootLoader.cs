/*
 * Boots the game in two stages from a persistent root object. Start claims the static self slot,
 * and FixedUpdate counts fixed steps. On step 2 it switches on the child object for the chosen
 * store. On step 4, if scene 0 is showing, it loads scene 1 additively in a coroutine that then
 * sets the finished flag. Other code reads the store through getStore and the progress through
 * didEnableSubs and isFinished.
 */
using UnityEngine;
using System.Collections;

public class RootLoader : MonoBehaviour {

    public static RootLoader self = null;
    public static int frameCount = 0;

    public enum StoreType    : int {
        Google,
        Amazon,
        Apple,
        Testing,
        None
    }
    public StoreType currentStore = StoreType.Google;

    public GameObject sub_safe;
    public GameObject sub_google;
    public GameObject sub_amazon;
    public GameObject sub_apple;
    public GameObject sub_testing;
    public GameObject sub_none;

    /// <summary>
    /// With no instance yet, logs an error, loads scene 0 additively at most once and answers None;
    /// it shares the static calledLoad flag with FixedUpdate, so that fallback also keeps the scene
    /// 1 load from being started afterwards.
    /// </summary>
    public static StoreType getStore {
        get {
            if (self != null)
                return self.currentStore;
            else {
                Debug.LogError("RootLoader:: Attempt to getStore() from null instance.");
                if (!calledLoad) {
                    calledLoad = true;
                    Application.LoadLevelAdditive(0);
                }
                return StoreType.None;
            }
        }
    }

    void Start() {
        if (self == null) {
            self = this;

            // A root that starts outside scene 0 has come in late, so the sub_safe child is
            // destroyed at once.
            if (Application.loadedLevel != 0) {
                Debug.Log("RootLoader:: Performed a late load.");
                DestroyImmediate(sub_safe);
            }
        } else {
            Debug.LogError("RootLoader:: Attempt to create duplicate instance." + this);
        }
    }

    static bool calledLoad = false;
    static bool finished = false;
    static bool enabledSubs = false;
    void FixedUpdate() {
        if (frameCount == 2) {
            enabledSubs = true;
            if (getStore == StoreType.Google) {
                sub_google.SetActive(true);
            }
            if (getStore == StoreType.Amazon) {
                sub_amazon.SetActive(true);
            }
            if (getStore == StoreType.Apple) {
                sub_apple.SetActive(true);
            }
            if (getStore == StoreType.Testing) {
                sub_testing.SetActive(true);
            }
            if (getStore == StoreType.None) {
                sub_none.SetActive(true);
            }
        }

        if (Application.loadedLevel == 0 && frameCount == 4 && !calledLoad) {
            calledLoad = true;
            StartCoroutine(asyncLoad());
        }

        frameCount++;
    }

    public static bool didEnableSubs {
        get { return enabledSubs; }
    }

    public static bool isFinished {
        get { return finished; }
    }

    AsyncOperation async;
    IEnumerator asyncLoad() {
        yield return async = Application.LoadLevelAdditiveAsync(1);
        Debug.Log("Async Progress: " + "Complete.");
        finished = true;
    }

}
