/*
 * Runs a short loading animation. popUp resets smoke and belt to their off objects, didPopUp
 * starts a countdown, and FixedUpdate advances it, switching the smoke on with a sound, then the
 * belt, and finally calling LevelManager.continueLoading.
 */
using UnityEngine;

public class Moo_LoadingScreen : MooMenu {

	/// <summary>
	/// Starts at -1, so the countdown stays idle until didPopUp sets it to 50; past -1 it keeps
	/// falling, so continueLoading is called once per countdown.
	/// </summary>
	private int downCounter = -1;
	public GameObject belt_off;
	public GameObject belt_on;
	
	public GameObject smoke_off;
	public GameObject smoke_on;
	
	#region MooManager stuff
	public static void show() {
		MooManager.show ("moo_loading");
	}
	
	public override void popUp ()
	{
		base.popUp ();
		belt_on.SetActive(false);
		belt_off.SetActive(true);
		smoke_on.SetActive(false);
		smoke_off.SetActive(true);
	}
	
	public override void didPopUp ()
	{
		base.didPopUp ();
		downCounter = 50;
	}
	
	void FixedUpdate() {
		if (state == stateType.state_up) {
			if (downCounter == 32) {
				smoke_on.SetActive(true);
                smoke_off.SetActive(false);
				SoundHandler.playClip(SoundHandler.self.clip_bing, true, 1f);
			}
			if (downCounter == 16) {
				belt_on.SetActive(true);
                belt_off.SetActive(false);
			}
			downCounter--;
			if (downCounter == -1) {
				LevelManager.continueLoading();
			}
		}
	}
	
	public override void safeUpdate ()
	{
	}
	#endregion
}
