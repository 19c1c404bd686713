/*
 * Wraps the AdmobAd plugin in static state for one banner and one interstitial, with event
 * handlers that keep ready/showing flags in step with what the plugin reports. init subscribes the
 * handlers, which set or clear the flags as ads load, fail or appear. showAdvert and
 * showLargeBanner either move an already loaded banner of the same kind or load a new one, and
 * they record the wanted visibility in adShouldShow, which the shown handler checks. Interstitials
 * are preloaded and shown through showInterstitial, and each dismissal starts the next load. No
 * banner method does anything when Persistent.disableAds is true.
 */
using UnityEngine;



public class AdHandler
{
	/// <summary>
	/// interstitialReady is set when an interstitial arrives and cleared when it is shown or fails;
	/// interstitialLoading stops a second load from starting while one is pending.
	/// </summary>
	public static bool interstitialReady, interstitialLoading;

	static bool _bannerIsShowing;
	static bool _bannerIsReady;

	static bool hasLoadedOne;

    static bool lastWasTop;
    /// <summary>
    /// True after showLargeBanner asked for a smart banner, so showAdvert loads a fresh standard
    /// banner instead of moving the large one.
    /// </summary>
    public static bool lastWasBig;
    
    /// <summary>
    /// Visibility the caller last asked for; the shown handler compares against it because the
    /// plugin can report a banner shown after the caller switched to hidden.
    /// </summary>
    static bool adShouldShow;

    public static bool initialised = false;

	public static bool bannerIsShowing {
		get {
			return _bannerIsShowing;
		}
	}

	public static bool bannerIsReady {
		get {
			return _bannerIsReady;
		}
	}

	
	/// <summary>
	/// Subscribes the handlers on the first call; later calls do nothing unless force is true.
	/// </summary>
	public static void init(bool force = false)
	{
		if(!initialised || force) {
			initialised = true;

			AdmobAdAgent.OnFailedToReceiveAd += HandleAdmobAdAgentOnFailedToReceiveAd;
			AdmobAdAgent.OnFailedToReceiveAdInterstitial += HandleAdmobAdAgentOnFailedToReceiveAdInterstitial;

			AdmobAdAgent.OnDismissScreenInterstitial += HandleAdmobAdAgentOnDismissScreenInterstitial;
			AdmobAdAgent.OnReceiveAdInterstitial += HandleAdmobAdAgentOnReceiveAdInterstitial;
			AdmobAdAgent.OnAdShown += HandleAdmobAdAgentOnAdShown;

			AdmobAdAgent.OnReceiveAd += HandleAdmobAdAgentOnReceiveAd;
		}
	}

	static void HandleAdmobAdAgentOnReceiveAd() {
        quickDebug("is ready");
		_bannerIsReady = true;
	}

	static void HandleAdmobAdAgentOnAdShown() {
        quickDebug("onshown");
		// A banner that appears while hidden was requested is hidden again at once.
		if(!adShouldShow) {
			hideAdvert();
		} else {
            quickDebug("is showing");
			_bannerIsShowing = true;
		}
	}

	static void HandleAdmobAdAgentOnReceiveAdInterstitial() {

		interstitialReady = true;
		interstitialLoading = false;
	}
	
	static void HandleAdmobAdAgentOnFailedToReceiveAdInterstitial(string err) {
		Debug.LogWarning("Failed to recieve Interstitial Ad: " + "Error: "+err);

		GoogleAnalytics.LogError("Failed to recieve AdMob Interstitial: "+err, false);
		interstitialReady = false;
		interstitialLoading = false;
	}
	
	static void HandleAdmobAdAgentOnFailedToReceiveAd(string err) {
		_bannerIsReady = false;
		Debug.LogWarning("Failed to recieve Banner Ad: " + "Error: "+err);

		GoogleAnalytics.LogError("Failed to recieve AdMob Banner: "+err, false);
	}

	/// <summary>
	/// Showing cleared both interstitial flags, so this call passes the load guard and preloads the
	/// next interstitial.
	/// </summary>
	static void HandleAdmobAdAgentOnDismissScreenInterstitial() {
		showInterstitial(true);
	}

	public static void showInterstitialIfReady() {

		if(interstitialReady) {
			showInterstitial(false);
		}


	}

	/// <summary>
	/// With hide true it only starts a load, and only when nothing is loaded or loading. With hide
	/// false it shows a ready interstitial, or else starts a load; for example, with ready and
	/// loading both false, it recurses as showInterstitial(true), which sets loading and calls
	/// LoadInterstitialAd.
	/// </summary>
	public static void showInterstitial(bool hide = false) {
		
		if(hide) {
			if(interstitialLoading == false && interstitialReady == false) {

				interstitialLoading = true;
				AdmobAd.Instance().LoadInterstitialAd(hide);
				
			}
			
		} else {

			if(interstitialReady) {
				
				interstitialReady = false;
				interstitialLoading = false;
				
				AdmobAd.Instance().ShowInterstitialAd();
			} else {
				if(interstitialLoading == false && interstitialReady == false) {
					
					showInterstitial(true);
					
				}
			}
		}
	}

    public static void showAdvert(bool top = true, bool doShow = true) {


        if (willAdvertShow) {

            lastWasTop = top;

            hasLoadedOne = true;

            // A loaded standard banner is only moved; otherwise the ready flag is cleared and a
            // new standard banner is loaded at the chosen edge, with !doShow as its last argument.
            if (lastWasBig == false && bannerIsReady) {

                if (top) {
                    
                    
                    quickDebug("Loading top ad...");
                    AdmobAd.Instance().RepositionBannerAd(AdmobAd.AdLayout.TopCenter);
                } else { 
                    
                    quickDebug("Loading bottom ad...");
                    AdmobAd.Instance().RepositionBannerAd(AdmobAd.AdLayout.BottomCenter);
                }
            } else {
				_bannerIsReady = false;
                if (top) { 


                    quickDebug("Loading top ad...");
                    AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.Standard, AdmobAd.AdLayout.TopCenter, !doShow);
                } else {
				
					
					
					quickDebug("Loading bottom ad...");
					AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.Standard, AdmobAd.AdLayout.BottomCenter, !doShow);
                }
            }
            lastWasBig = false;
            
            adShouldShow = doShow;
            if (doShow) {
                
                quickDebug("Showing Banner Ad");
                
				// ShowBannerAd is called only for a banner that is already loaded; a banner still
				// loading is handled by the shown handler using adShouldShow.
				if(_bannerIsReady) {
					quickDebug("Nope it's not ready");
					AdmobAd.Instance().ShowBannerAd();
				}

                
                
            }

        }
    }
    public static void hideAdvert() {

        quickDebug("Hiding banner ad.");
        
        AdmobAd.Instance().HideBannerAd();
        adShouldShow = false;
        _bannerIsShowing = false;
        
    }
    /// <summary>
    /// Clears all banner flags after destroying it, then preloads a hidden top banner through
    /// showAdvert(true, false).
    /// </summary>
    public static void destroyAdvertAndPreload() {
        
        quickDebug("Destroy Banner ad");
        if (willAdvertShow) {
            
            AdmobAd.Instance().DestroyBannerAd();
            
            adShouldShow = false;
            _bannerIsShowing = false;
			_bannerIsReady = false;
            
			


            showAdvert(true, false);
        }
    }

    public static void showLargeBanner(float inOffset, bool doShow = true) {

        if (willAdvertShow) {
            // A large banner that is already loaded is reused; any other state loads a smart
            // banner at MiddleLeft.
            if (lastWasBig && _bannerIsReady) {

            } else { 

                lastWasBig = true;
                _bannerIsReady = false;
                AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.MiddleLeft, !doShow);
            }
            
            adShouldShow = doShow;

			

            if (doShow) {
                
                if (bannerIsReady) {
                    AdmobAd.Instance().ShowBannerAd();
                    quickDebug("Showing large ad");
                }
                
                // The offset is floored to whole pixels and used as the x offset, for example 12.7
                // becomes 12, with a y offset of 0.
                AdmobAd.Instance().RepositionBannerAd(AdmobAd.AdLayout.MiddleLeft,Mathf.FloorToInt(inOffset),0);
            }
            
        }
    }
    
    public static bool willAdvertShow {
        get {
            return Persistent.disableAds == false;
        }
    }
    
    /// <summary>
    /// The body is empty, so every quickDebug call has no effect.
    /// </summary>
    public static void quickDebug(string inString) {
    }
    
}
