/*
 * Shows an ad image on a MooButton and opens a link when it is clicked. updateAdvert marks an ad
 * as pending. FixedUpdate then polls IAS_Manager every 20 fixed steps until the main slot or the
 * chosen back-screen slot has a texture, and setTexture applies it and clears the pending flag.
 * When Persistent.disableIAS is set, the pending flag is cleared once and polling stops. A click
 * uses the current ad URL when the matching slot is ready, logs it and opens it.
 */
using UnityEngine;

public class MooAdvertButton : MooButton
{

    /// <summary>
    /// This link is opened when no ready ad has supplied a URL.
    /// </summary>
    public string url = StaticBits.moreGamesURL;
    public bool isBackScreen = false;
    public int backScreenID = 1;
    int fixedFrameCount;
    bool adPending;
    bool shownIgnoringIASAds = false;

    public void updateAdvert(bool _useWideAd = false)
    {
        if(IAS_Manager.Instance != null)
        {
          IAS_Manager.Instance.ResetMainBanners();
        }
        adPending = true;
    }

    public override void performClick()
    {
        base.performClick();

        if (IAS_Manager.Instance != null)
        {
            if ((isBackScreen && IAS_Manager.Instance.Backscreen_IASReady) || (!isBackScreen && IAS_Manager.Instance.Main_IASReady))
            {
                // Back-screen buttons use backScreenID as the ad slot; main buttons use slot 1.
                int adID = 1;
                if (isBackScreen)
                {
                    adID = backScreenID;
                }
                url = IAS_Manager.Instance.GetAdURL(adID, isBackScreen);
                // The store prefix is stripped from the link, so the logged label is the rest of
                // the URL.
                IAS_Manager.Instance.IAS_Log.LogEvent("IAS Clicks", StaticBits.bundleID + " " + (isBackScreen ? "(backscreen)" : "(main)"), url.Replace("https://play.google.com/store/apps/details?id=", ""), 0);
            }
        }
        GoogleAnalytics.LogEvent("IAS: IAS Ad Clicked: " + url);
        Application.OpenURL(url);
    }

    public void FixedUpdate()
    {
        if(Persistent.disableIAS && !shownIgnoringIASAds)
        {
            shownIgnoringIASAds = true;
            adPending = false;
            if (Persistent.inEditor)
            {
                Debug.Log("Ignoring IAS ads");
            }
            return;
        }
        if (Persistent.disableIAS) return;

        if (IAS_Manager.Instance == null || (isBackScreen && IAS_Manager.Instance.Backscreen_IASReady == false) || (!isBackScreen && IAS_Manager.Instance.Main_IASReady == false))
        {
            return;
        }
       
        if(adPending)
        {
            // Polls on every 20th counted step while an ad is pending, such as counts 0, 20 and
            // 40. The counter advances on each step that gets past the readiness checks.
            if (fixedFrameCount % 20 == 0)
            {
                int adID = 1;
                if (isBackScreen)
                {
                    adID = backScreenID;
                }
                if (IAS_Manager.Instance.GetAdTexture(adID, isBackScreen) != null)
                {
                    url = IAS_Manager.Instance.GetAdURL(adID, isBackScreen);
                    setTexture(IAS_Manager.Instance.GetAdTexture(adID,isBackScreen));


                }
            }
        }
        fixedFrameCount++;
    }

    public void setTexture(Texture adTexture)
    {
        if (adTexture != null)
        {
            adPending = false;
            renderer.material.mainTexture = adTexture;
            renderer.enabled = true;
        }
        else
        {
            Debug.LogWarning("MooAdvertButton: Could not get ad texture on updateAdvert()");
        }
    }
}
