/*
 * In-game pause overlay. popUp hides the HUD, applies a hint pause, syncs the option checkboxes
 * and starts a slide in from above. buttonPressed applies option toggles at once and routes play,
 * restart and exit through hideSequence, which lifts the pause and closes the menu. inPauseMenu is
 * a static flag that stays true while the menu is open.
 */
using UnityEngine;

public class Moo_PauseMenu : MooMenu {

	public static bool inPauseMenu = false;
	public MooCheckBox cb_tiltControls;
    public MooCheckBox cb_shadows;
    public MooCheckBox cb_transparent_water;
	
	#region MooManager stuff
	public static void show() {
		MooManager.show("moo_pausemenu");
	}
	
	public bool slidingIn = false;
	public float slideTarg = 0;
	public float slideActual = 0;
	public bool wasPaused = false;
	
	public override void safeUpdate ()
	{
		// Eases slideActual toward slideTarg by a share of the remaining gap each frame, scaled by
		// time: at a deltaTime of 0.02 the step is 16% of the distance left.
		slideActual += (slideTarg - slideActual) * SolidTime.deltaTime * 8f;
		transform.localPosition = new Vector3(0, slideActual, transform.localPosition.z);
	}
	
	public override void popUp ()
	{
		base.popUp ();
		mustUpdateButtons = false;
		updateButtons();
		MooHud.hideEverything(false);
		inPauseMenu = true;
		wasPaused = Persistent.isPausedForHint;
		Persistent.doHintPause(true);
		
		// The menu is placed at world y 40, and its resulting local y becomes the start of the
		// slide down to 0.
		transform.position = new Vector3(0, 40, 0);
		slideTarg = 0;
		slideActual = transform.localPosition.y;
	}
	/// <summary>
	/// Set when tilt controls are toggled here and passed to ControlHandler.showControls on play;
	/// popUp resets it to false.
	/// </summary>
	public bool mustUpdateButtons = false;
	
	public void updateButtons() {
		cb_tiltControls.setState(ControlHandler.tilt_enabled);
        cb_shadows.setState(Persistent.shadowsEnabled);
        cb_transparent_water.setState(Persistent.transparentWaterEnabled);
	}
	
	public override void buttonPressed (string inString)
	{
		base.buttonPressed (inString);
		
		if (inString == "cb_controls_on") {
			ControlHandler.tilt_enabled = true;
			mustUpdateButtons = true;
            updateButtons();
		}
		if (inString == "cb_controls_off") {
			ControlHandler.tilt_enabled = false;
			mustUpdateButtons = true;
            updateButtons();
		}

        if (inString == "cb_shadows_on") {
            Persistent.setShadowsEnabled(true);
            updateButtons();
        }
        if (inString == "cb_shadows_off") {
            Persistent.setShadowsEnabled(false);
            updateButtons();
        }

        if (inString == "cb_transparent_water_on") {
            Persistent.setTransparentWaterEnabled(true);
            updateButtons();
        }
        if (inString == "cb_transparent_water_off") {
            Persistent.setTransparentWaterEnabled(false);
            updateButtons();
        }

		if (inString == "play") {
			inPauseMenu = false;
			MooHud.showGameStuff(false);
			ControlHandler.showControls(mustUpdateButtons);
			hideSequence();
		}
		// Both restart names share one path; the menu is hidden before the global action is
		// dispatched.
		if (inString == "retry" || inString == "restart") {
			inPauseMenu = false;
			hideSequence();
			ControlHandler.buttonPressed("global_restart");
		}
		if (inString == "exit") {
			inPauseMenu = false;
			hideSequence();
			ControlHandler.buttonPressed("global_exit");
		}
		
	}
	
	public void hideSequence() {
		MooHud.showGameStuff(false);
		Persistent.undoHintPause();
		inPauseMenu = false;
		// currentMenu is cleared before the forced popDown.
		MooManager.self.currentMenu = null;
		popDown(true);
	}
	
	public override void popDown (bool forced)
	{
		base.popDown (forced);
	}
	#endregion
	
}
