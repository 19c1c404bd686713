/*
 * Briefing menu shown by name through MooManager. Before the shared popup, it hides the HUD,
 * points the static BriefReader.self at the reader on this object, loads level 1 values and
 * activates it. didPopUp activates the reader again once the menu is fully open.
 */
using UnityEngine;

public class Moo_Brief : MooMenu {
	
	public static bool shownOneBrief = false;

	public static void  show(){
		MooManager.show("moo_brief");
	}

	public override void popUp(){
		MooHud.hideEverything(true);
		
		BriefReader.self = GetComponent<BriefReader>();
		BriefReader.setValuesForLevel(1);
		BriefReader.self.gameObject.SetActive(true);
		
		if(shownOneBrief == false){
			shownOneBrief = true;
		}
		
		base.popUp();
	}
	
	public override void didPopUp(){
		base.didPopUp();
		
		if(BriefReader.self != null){
			BriefReader.self.gameObject.SetActive(true);
		}

	}
	public override void buttonPressed(string inString){
		base.buttonPressed(inString);
	}
	
	/// <summary>
	/// Empty override so the base class's unhandled-update log does not print every frame.
	/// </summary>
	public override void safeUpdate(){
		
	}
}
