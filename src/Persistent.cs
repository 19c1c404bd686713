using UnityEngine;
using System;

public class Persistent : MonoBehaviour {
	
    public static bool inBackScreen = false;
    public MooMenu backScreen;
	
    public GameObject gui_main;
	
	public GameObject radar_quad;
	
	public GameObject velo_quad;

	public GameObject altimeter_quad;
	public GameObject water_solid;
	public GameObject water_trans;
	
	public GameObject light_shadow;
	public GameObject light_shadowless;
	
    public AudioSource hitSource;
	
	public GameObject introMenu;
	
    private static bool m_created = false;


    public static bool shadowsEnabled = true;
    public static bool transparentWaterEnabled = true;


    public static bool forceTutorial;

    public static bool debugButtons = false;
    public static bool fixedAirport = false;
    public static bool testing = false;
    public static bool disableHints = false;

    public static bool disableAds = false;

	public static bool disableIAS = false;
	
	public static bool noHandsTiltyControl = false;

    public static bool lockCamera = false;
	
	public static bool isShowingInterstitial;
	
	public static bool inEditor
	{
	    get {
	        return (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor); 
	    }
	}
	
    public static Persistent self;

    public static bool shownRateScreen = false;

    public MooSubText toast1;
    public MooSubText toast2;

    public static int toastTimer = -1;

    public static int crash_reason;

    public static int CRASH_REASON_CRASH = 1;
    public static int CRASH_REASON_ROUGH_LANDING = 2;
    public static int CRAASH_REASON_OUT_OF_MISSILES = 3;
    public static int CRAASH_REASON_OOB = 4;
    public static int CRASH_REASON_TOOCLOSE;

    public static float original_fixed_time;
    public static float original_update_time;

    void Awake()
    {
        if (!m_created)
        {
			Debug.Log("Using Storetype "+RootLoader.getStore);
            GameObject loadingText = GameObject.Find("GUIText_Loading");

            if (loadingText)
                Destroy(loadingText.gameObject);

            GameObject loadingTexture = GameObject.Find("GUITexture_Loading");

            if (loadingTexture)
                Destroy(loadingTexture.gameObject);

            GameObject loadingCam = GameObject.Find("CAM_Loading");

            if (loadingCam)
                Destroy(loadingCam.gameObject);

            m_created = true;

            self = this;

			AdHandler.init(false);
            PoolManager.init();
            UpgradeManager.init();
			AirportManager.init();

			Resources.UnloadUnusedAssets();
        }
        else
        {
            Destroy(gameObject);
        }
    }

	// Use this for initialization
	void Start () {
        inBackScreen = false;
        setShadowsEnabled(PlayerPrefs.GetInt("shadows_enabled",1) > 0);
        setTransparentWaterEnabled(PlayerPrefs.GetInt("transparent_water_enabled",1) > 0);
	}

    public static bool analogue = true;
	private static float swooshTarg = 1f;

    private bool did_show_intro;
    private static bool escWasDown;
	private static int ignoreEscapeCount = -1;
	
	public static bool paused = false;
	
	void OnApplicationFocus(bool focusStatus){
		if(!focusStatus){
			
			paused = true;
		}else{
			paused = false;
		}
	}
	
	public static bool isPausedForHint { get { return (swooshTarg == 0); } }
	
	public static void doHintPause(bool instant = false){
		swooshTarg = 0f;
        SoundHandler.pauseAll();
		if(instant){
			Time.timeScale = 0;
		}
	}
	public static void undoHintPause(){
		swooshTarg = 1f;
        SoundHandler.unPauseAll();
	}
	
	public static void halfPause(){
		swooshTarg = 0.4f;
	}
	public static void unHalfPause(){
		swooshTarg = 1;
	}
	private int fixedFrameCount = 0;
	void LateUpdate(){
		
		if(!did_show_intro)
		{
			did_show_intro = true;
			inBackScreen = false;
			
			// HACK -  use this for some settings that should
			//         be accessible from anywhere
	        ControlHandler.tilt_enabled = (PlayerPrefs.GetInt("tilt_enabled",1) > 0);
			
            Moo_Intro.show ();
		}

        if (!inBackScreen)
        {
            if (Time.timeScale != swooshTarg)
            {
                Time.timeScale += (swooshTarg - Time.timeScale) / 20f;

                if (Mathf.Abs(Time.timeScale - swooshTarg) < 0.05f)
                    Time.timeScale = swooshTarg;
            }

			// if our timeScale is 0 we need to run
			// the FixedUpdate function manually
	        if(Time.timeScale == 0)
			{
	            LevelScript.self.FixedUpdate();
				Instructor.self.FixedUpdate();
			}
        }



		LevelManager.tick();
	}
	
	public static void checkEscapeKeyForExitScreen()
    {
		if (ignoreEscapeCount > -1)
			ignoreEscapeCount--;

		if (ignoreEscapeCount == -1 && self != null && !inBackScreen) {
            if (Moo_PauseMenu.inPauseMenu) return;

			if (!inBackScreen) {
				if (Input.GetKeyUp (KeyCode.Escape)) {
					if (escWasDown) {
						ignoreEscapeCount = 10;
						escWasDown = false;
						showBackScreen ();
					}
					escWasDown = false;
				}

				if (Input.GetKeyDown (KeyCode.Escape)) {
					escWasDown = true;
				}
			}
        }	
	}

	public static bool isMobile() {

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            return true;
        return false;
	}
	public static void Toast(string inString){
		if(self != null){
			self.toast1.text = inString;
			self.toast2.text = inString;
			self.toast1.gameObject.SetActive(true);
			self.toast2.gameObject.SetActive(true);
			toastTimer = 80;
		}
	}
	
	void FixedUpdate(){

        if (toastTimer > -1)
        {
			toastTimer--;

            if(toastTimer == -1){
				self.toast1.gameObject.SetActive(false);
				self.toast2.gameObject.SetActive(false);
			}
        }

        if (((fixedFrameCount % 800 == 0 && fixedFrameCount != 0 && UnityEngine.Random.value > 0.2f && fixedFrameCount > 2) || fixedFrameCount == 10))
        {
            if (LevelManager.playing)
            {
                SoundHandler.playChatter();
            }
        }
		
        if(!inBackScreen) 
			fixedFrameCount++;	
	}
	
	bool shiftDown;
	void Update(){
		BoatScript.staticUpdate();
		
		shiftDown = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

        if(inEditor){
			
			if(Input.GetKeyDown(KeyCode.F7)){
				Moo_PauseMenu.show();
			}
			
			if(Input.GetKeyDown(KeyCode.F8)){
				if(shiftDown){
                    UpgradeManager.resetEverything();
				}else{
					UpgradeManager.totalCash += 4822447;
				}
			}
			
			if(Input.GetKeyDown(KeyCode.F9)){
                if(shiftDown)
                {
					PlayerPrefs.DeleteAll();
					PlayerPrefs.Save();
                }else{
					UpgradeManager.debug ();
				}
        	}

			
			if(Input.GetKeyDown(KeyCode.F6)){
                Bezier.bezierTest();
			}
			
			if(Input.GetKeyDown(KeyCode.I)){ 
                Debug.Log ("current " + UpgradeManager.totalCash);
				UpgradeManager.totalCash += 1000;
				MooManager.hideAllMenus();
                MooManager.self.showMenu ("moo_shop");
			}
			
			if(Input.GetKeyDown(KeyCode.J)){
				UpgradeManager.totalCash -= 1000;
				MooManager.hideAllMenus();
                MooManager.self.showMenu ("moo_shop");
			}

        }
    }


    public static void showBackScreen()
    {
        Time.timeScale = 0;
        inBackScreen = true;
        CameraFollow2D.self.GetComponent<Camera>().enabled = false;
        if (LevelManager.playing) Motorcycle_Controller.pause();
        MooHud.self.radarMap.transform.parent = self.gui_main.transform;
        MooHud.self.radar_quad.transform.parent = self.gui_main.transform;

        Moo_LevelSelect.hideCams(true);

        if (MooManager.self.currentMenu != null)
        {
            MooManager.self.currentMenu.gameObject.SetActive(false);
        }

        self.backScreen.set_popped_by_manager();
        
        self.backScreen.gameObject.SetActive(true);
        self.backScreen.popUp();
        self.gui_main.SetActive(false);
        
        AdHandler.hideAdvert();

        GoogleAnalytics.LogEvent("Exit Screen: Gameplays:" + LevelManager.numPlays);
    }
    public static void hideBackScreen()
    {
        if(!Moo_PauseMenu.inPauseMenu)
            Time.timeScale = 1;
        inBackScreen = false;
        CameraFollow2D.self.GetComponent<Camera>().enabled = true;
        Moo_LevelSelect.hideCams(false);
        if (LevelManager.playing)
            Motorcycle_Controller.unpause();
        MooHud.self.radarMap.transform.parent = null;
        MooHud.self.radar_quad.transform.parent = null;
        self.backScreen.gameObject.SetActive(false);

        if (MooManager.self.currentMenu != null)
        {
            MooManager.self.currentMenu.gameObject.SetActive(true);
        }

        self.gui_main.SetActive(true);

        GoogleAnalytics.LogEvent("ExitMenu: Level Continued: " + LevelManager.currentLevelID);


		if(MooManager.self.currentMenu != null)
            MooManager.self.currentMenu.updateAdMob();

    }
	
	public static void setShadowsEnabled(bool inVal)
    {
        if (self != null)
        {
            shadowsEnabled = inVal;
            self.light_shadow.SetActive(inVal);
            self.light_shadowless.SetActive(!inVal);
            PlayerPrefs.SetInt("shadows_enabled", inVal ? 1 : 0);
        }
    }

    public static void setTransparentWaterEnabled(bool inVal)
    {
        if (self != null)
        {
            transparentWaterEnabled = inVal;
            self.water_trans.SetActive(inVal);
            self.water_solid.SetActive(!inVal);
            PlayerPrefs.SetInt("transparent_water_enabled", inVal ? 1 : 0);
        }
    }

}
