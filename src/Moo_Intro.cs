/*
 * Title menu. It starts play, opens the shop, and handles debug buttons that add or remove one
 * million cash or wipe all saved preferences. In testing mode it resets a few saved values on
 * start and calls Moo_VSelect.show every frame it is up. The static show asks for an interstitial
 * and clears the level before showing this menu.
 */
using UnityEngine;

public class Moo_Intro : MooMenu {
	

	public GameObject followObj;
	public GameObject lookObj;
	
	public override void safeStart(){
		
		if(Persistent.testing){
			PlayerPrefs.SetInt("shownRateScreen",0);	
			PlayerPrefs.SetInt("medal",0);	
			PlayerPrefs.SetFloat("best",0f);	
			PlayerPrefs.Save();
		}
		
	} 
	

	void OnGui(){
				
	}
	
	public override void safeUpdate(){
		if(Persistent.testing){
			gogogo();
		}
		
		Persistent.checkEscapeKeyForExitScreen();
		
		// GetKey stays true while the key is held, so "play" can be sent on consecutive frames
		// until the menu leaves state_up.
		if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.Space)) {
							buttonPressed("play");
				}
	}
	  
	void gogogo(){
		Moo_VSelect.show();
	}
	
	public static void show(){
		AdHandler.showInterstitial(true);
		LevelManager.ClearLevel(false);
				
		MooManager.show("moo_intro");
	}

	public override void buttonPressed(string inString){
		base.buttonPressed(inString);
		
		if(inString == "play"){
			gogogo();
		}
		
		if(inString == "shop"){
			MooManager.show("moo_shop");
		}
		
		if(inString == "morecash"){
			UpgradeManager.totalCash += 1000000;
		}
		if(inString == "lesscash"){
			UpgradeManager.totalCash -= 1000000;
		}
		
		if(inString == "reseteverything"){
			// Deletes every saved key, not only progress values, then tells the player to restart
			// the game.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			Debug.Log("Close the game now");
			Persistent.Toast("Close the game now");
			Instructor.flashIndefinite("Close the game now","");
		}
	}
}
