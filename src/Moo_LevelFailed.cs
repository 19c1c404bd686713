/*
 * Menu shown after a failed level. popUp hides the bottom controls and shows the current cash
 * before the base animation runs. "retry", also sent while R, Return or Space is held, restarts
 * the level, and "shop" opens the shop.
 */
using UnityEngine;

public class Moo_LevelFailed : MooMenu {
	
	public MooSubText info_cash;

	public static void show(){
		
		MooManager.show("moo_levelfailed");
	}
	
	public override void safeUpdate(){
		
		Persistent.checkEscapeKeyForExitScreen();
		
		if (Input.GetKey(KeyCode.R) || Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.Space)) {
							buttonPressed("retry");
				}
	}
	 
	public override void popUp(){
		ControlHandler.hideBottomControls();
		info_cash.text = (TT.blue(TT.price(UpgradeManager.totalCash)));
		base.popUp();
	}
	
	public override void buttonPressed(string inString){
		base.buttonPressed(inString);
		
		if(inString == "retry"){
			LevelManager.restartLevel();
		}
		
		if(inString == "shop"){
			MooManager.show("moo_shop");
		}
	}
}
