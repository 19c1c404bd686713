/*
 * Prompt shown with the HUD and advert hidden; yes calls StaticBits.RateMe and returns to level
 * select, no hands control to LevelManager.doNextLevelAndInvokeRateScreen.
 */
using UnityEngine;

public class Moo_RateScreen : MooMenu {

    #region MooManager stuff
    public static void show()
    {
		MooManager.show("moo_ratescreen");
	}
	
	public override void popUp ()
	{
		MooHud.hideEverything(true);
		AdHandler.hideAdvert();
		base.popUp ();
	}
	
	public override void safeUpdate ()
	{
	}
	
	public override void buttonPressed (string inString)
	{
		base.buttonPressed (inString);
        if (inString == "yes")
        {

            StaticBits.RateMe();
            Moo_LevelSelect.show();
        }
        if (inString == "no") {
			LevelManager.doNextLevelAndInvokeRateScreen();
		}
	}
	#endregion
}
