/*
 * Exit-confirmation menu holding three advert buttons. The first safeUpdate after each popUp
 * refreshes all three, and later frames tick them by calling their FixedUpdate directly. "yes"
 * logs the play count and quits the application; "no" logs and asks Persistent to hide the screen.
 */
using UnityEngine;

public class Moo_BackScreen : MooMenu {
	bool allAdvertsDone = false;
	
	public MooAdvertButton btn1;
	public MooAdvertButton btn2;
	public MooAdvertButton btn3;

	public override void safeStart(){
		
	}
	
	public override void safeUpdate(){
		if(!allAdvertsDone){
			btn1.updateAdvert(true);;
			btn2.updateAdvert(true);;
			btn3.updateAdvert(true);
			allAdvertsDone = true;
		}else{
		btn1.FixedUpdate();
		btn2.FixedUpdate();
		btn3.FixedUpdate();
		}
	}
	
	public override void popUp(){
		base.popUp();
		if(IAS_Manager.Instance != null)
			IAS_Manager.Instance.ResetBackscreenBanners();
		
		// Reset after base.popUp so the adverts are refreshed again on the first frame the menu is
		// fully up.
		allAdvertsDone = false;
	}
	
	public override void buttonPressed(string inString){
		base.buttonPressed(inString);
		
		if(inString == "yes"){
			GoogleAnalytics.LogEvent("User exited from back screen. Gameplays: "+LevelManager.numPlays);
			Application.Quit();
		}
		if(inString == "no"){
			GoogleAnalytics.LogEvent("User returned to game from backscreen. Gameplays: "+LevelManager.numPlays);
			Persistent.hideBackScreen();
		}
	}
}
