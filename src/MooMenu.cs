/*
 * Base class for a scalable popup menu driven by a four-state machine. popUp zeroes the scale and
 * enters popping_up, popDown enters popping_down, and Update settles into state_up or state_down
 * once the scale reaches 1 or 0. The scale changes instantly, or through a Tweenie when the static
 * doAnimation flag is set. Subclasses hook in through safeStart, safeUpdate and safeFixedUpdate
 * (the update hooks run only while fully up) and through the didPopUp, didPopDown and
 * buttonPressed overrides.
 */
using UnityEngine;

public class MooMenu : MonoBehaviour {
	
	public enum stateType{
		state_down,
		popping_up,
		state_up,
		popping_down,
	}
	
	protected GameObject clickGuard;
	public bool topBanner;
	public bool botomBanner;
	/// <summary>
	/// Name of the menu that opened this one, read by MooManager.showLastMenu; defaults to
	/// moo_intro.
	/// </summary>
	public string lastOpenedBy = "moo_intro";
	private MooAdvertButton adHolder;
	/// <summary>
	/// Shared by all menus. When false, tweenMe jumps straight to the end scale and no click-guard
	/// tween is created.
	/// </summary>
	public static bool doAnimation = false;
	
	public stateType state = stateType.state_down;
	
	bool popped_up_by_menu_manager = false;

	public void set_popped_by_manager(){
		popped_up_by_menu_manager = true;
	}

	public void Start () {
		checkForClickGuard();
		safeStart();
	}


	/// <summary>
	/// Scans immediate children by case-insensitive name; popUp runs it again if no click guard has
	/// been found yet.
	/// </summary>
	void checkForClickGuard(){
		foreach(Transform t in gameObject.transform){
					if(t.name.ToLower() == "clickguard"){
						clickGuard = t.gameObject;
					}
					
					if(t.name.ToLower() == "adholder"){
						adHolder = t.gameObject.GetComponent<MooAdvertButton>();
					}
				}	
	}

	void callback_clickguard(float inVal){
	}

	public virtual void safeStart(){}

	public virtual void buttonPressed(string inString){
		if(inString == "moregames"){
			GoogleAnalytics.LogEvent("MoreGames button Click:"+LevelManager.currentLevelID);
			Application.OpenURL(StaticBits.moreGamesURL);
		}
	}
	
	private float scaleSpeed = 8f;
	
	Tweenie lastTweenie;
	/// <summary>
	/// Destroys the previous tween object so two tweens never drive the scale at the same time.
	/// </summary>
	void clearTweenie(){
		if(lastTweenie != null){
			Destroy(lastTweenie.gameObject);
		}
	}
	
	public void tweenMe(float start, float end){
		clearTweenie();
		
		if(doAnimation){
			lastTweenie = Tweenie.makeTweenie();
			// The tween runs from start*100 to end*100 and scaleCallback divides by 100, so a 0 to
			// 1 request becomes 0 to 100 and is applied back as 0 to 1.
			lastTweenie.tween(start * 100, end * 100, scaleCallback, false, scaleSpeed); 
			
		}else{
			// Without animation the end scale is set at once, so the next Update sees it and
			// completes the state change.
			transform.localScale = new Vector3(end,end,1f);
		}
	}
	
	public void scaleCallback(float inScale){
		transform.localScale = new Vector3(inScale/100f,inScale/100f, 1f);
	}
	
	public void Update () {
		
		// Menus that sit in the scene but were never shown through MooManager switch themselves
		// off here.
		if(popped_up_by_menu_manager == false){
			gameObject.SetActive(false);
		}
		
		
		
		if(state == stateType.popping_up){
			float scaleX = getScale().x;
			float scaleY = getScale().y;
			// Snapping within 0.01 of the target lets the opening finish even if the tween stops
			// just short; for example, 0.995 becomes 1.
			if(scaleX > 0.99f){scaleX = 1f;}
			if(scaleY > 0.99f){scaleY = 1f;}
			setScale(scaleX,scaleY);
			if(scaleX == 1 && scaleY == 1){
				state = stateType.state_up;
				didPopUp();
			}
		}
		
		if(state == stateType.popping_down){
			float scaleX = getScale().x;
			float scaleY = getScale().y;
			// Same snapping for closing: a scale below 0.01, such as 0.004, becomes 0 so
			// state_down can be reached.
			if(scaleX < 0.01f){scaleX = 0f;}
			if(scaleY < 0.01f){scaleY = 0f;}
			setScale(scaleX,scaleY);
			if(scaleX == 0 && scaleY == 0){
				state = stateType.state_down;
				MooManager.menu_did_close(this);
				didPopDown(false);
			}
		}
		if(state == stateType.state_up){
			safeUpdate();
		}
	}
	
	public virtual void safeUpdate(){
		Debug.Log("unhandled safeupdate " + name);
	}
	
	void FixedUpdate(){
		if(state == stateType.state_up){
			safeFixedUpdate();
		}
	}
	
	public virtual void safeFixedUpdate(){
		
	}	
	
	public void setScale(float inX, float inY){
		transform.localScale = new Vector3(inX,inY,1f);
	}
	
	public Vector2 getScale(){
		return new Vector2(transform.localScale.x,transform.localScale.y);
	}
	
	//CALLBACKS
	public virtual void didPopUp(){
		clearTweenie(); 
	}
	
	public virtual void didPopDown(bool forced = false){
		// This logs only when reached from a state other than state_down; the close paths shown
		// set state_down before calling it.
		if(state != stateType.state_down){
			Debug.Log("didPopdown " + name);
		}
		gameObject.SetActive(false);
		clearTweenie();
	}
	
	public virtual void popUp(){

		// Acts only from the down or closing states, so calling it on a menu that is already up or
		// opening does nothing.
		if(state == stateType.popping_down || state == stateType.state_down){
			if(!clickGuard){checkForClickGuard();}
			if(clickGuard && doAnimation){
				Tweenie.makeTweenie().tween(0f,200f,callback_clickguard, true, 4, "clickguard:" + name);
			}
			
			if(adHolder){
				adHolder.updateAdvert(false);
			}
			updateAdMob();
			
			
			// The scale is reset to zero before entering popping_up. Otherwise a leftover scale of
			// 1 would make Update finish the opening on its next frame.
			state = stateType.state_down;
			clearTweenie();
			setScale(0f,0f);
			state = stateType.popping_up;
			gameObject.SetActive(true);
			tweenMe(0f,1f);
		}
	}

	
	/// <summary>
	/// Picks the banner. It is hidden when AdHandler reports no advert will show; otherwise it goes
	/// on top if topBanner is set, else on the bottom if botomBanner is set, else hidden. topBanner
	/// wins if both flags are set.
	/// </summary>
	public void updateAdMob(){
		if(AdHandler.willAdvertShow == false){
  				AdHandler.hideAdvert();
  			}else{
  			
				if(topBanner){
					AdHandler.showAdvert(true);
				}else{
					if(botomBanner){
						AdHandler.showAdvert(false);
					}else{
						AdHandler.hideAdvert();
					}
				}
			}
	}
	
	/// <summary>
	/// A forced close skips the shrink: it sets state_down and calls didPopDown immediately, even
	/// if the menu was already down.
	/// </summary>
	public virtual void popDown(bool forced = false){
		if(state == stateType.popping_up || state == stateType.state_up){
			clearTweenie();
			state = stateType.popping_down;
			tweenMe(1f,0f);
		}
		if(forced){
			state = stateType.state_down;
			didPopDown(forced);
		}
	}
	
	
}
