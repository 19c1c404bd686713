/*
 * Shows the route chosen for the next flight and lets the player fly it, reroll it or leave. popUp
 * clears the level and calls requestMission, which draws a random flight plan and hands off to
 * updateText. updateText moves two scene camera rigs onto the start and end airports, swaps their
 * cameras in for the follow camera, and fills the labels with distance, fares and cash. popDown
 * reverses the camera swap, and the static self reference lets hideCams and findCams reach the
 * instance from other code.
 */
using UnityEngine;

public class Moo_LevelSelect : MooMenu {
	
	#region Object references
	public MooSubText column_left;
	public MooSubText column_right;
	
	public MooSubText title_left;
	public MooSubText title_right;
	
	public MooSubText info_cash_before;
	public MooSubText info_cash_after;
	
	#endregion
	
	//Cameras!
	public MooCamPosHorz panel_left;
	public MooCamPosHorz panel_right;

    /// <summary>
    /// Set in popUp, or in findCamsPrivate if still null; while it is null, hideCams does nothing
    /// and findCams returns false.
    /// </summary>
    public static Moo_LevelSelect self = null;
    /// <summary>
    /// Distance returned by the last setRandomFlightPlan call; updateText floors it to whole metres
    /// for display.
    /// </summary>
    private float last_disance = 0;
	
    private GameObject camPart1 = null;
    private GameObject camPart2 = null;
    private Camera cam1 = null;
    private Camera cam2 = null;

#region MooManager stuff


    public static void show() {
		MooManager.show("moo_levelselect");
	}
	
	public override void safeUpdate ()
	{
		Persistent.checkEscapeKeyForExitScreen();
		// GetKey fires on every frame the key is held, while the arrows below use GetKeyDown so
		// one press rerolls the route only once.
		if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.Space)) {
			this.buttonPressed("fly");
		}
		if (
			Input.GetKeyDown(KeyCode.LeftArrow) ||
			Input.GetKeyDown(KeyCode.RightArrow) ||
			Input.GetKeyDown(KeyCode.UpArrow) ||
			Input.GetKeyDown(KeyCode.DownArrow)
			) {
			this.buttonPressed("newroute");
		}
	}
	
	public override void safeStart ()
	{
		base.safeStart ();
	}
	
	public override void popUp () {
        self = this;
        // The level is cleared before requestMission, so the new route is drawn after the previous
        // level is gone.
        LevelManager.ClearLevel(false);
        requestMission();
		base.popUp ();
	}
	
	public override void popDown(bool forced) {
		base.popDown(forced);
        // Either camera may never have been found, hence the null checks; the follow camera that
        // updateText disabled is then switched back on.
        if (cam1 != null) { cam1.enabled = false; }
        if (cam2 != null) { cam2.enabled = false; }
        CameraFollow2D.self.camera.enabled = true;
	}

    public static void hideCams(bool doHide = true) {
        if (self != null) {
            if (findCams()) {
                // The airport cameras can only be shown while the menu is fully up; in any other
                // state both are forced off whatever doHide says.
                if (self.state == stateType.state_up) {
                    self.cam1.camera.enabled = !doHide;
                    self.cam2.camera.enabled = !doHide;
                } else {
                    self.cam1.camera.enabled = false;
                    self.cam2.camera.enabled = false;
                }
            }
        }
    }

    public static bool findCams() {
        if (self != null) {
            return self.findCamsPrivate();
        } else {
            return false;
        }
    }

    /// <summary>
    /// Looks the rigs and cameras up by object name. camPart1 and camPart2 become null when
    /// missing, but cam1 and cam2 keep their earlier values if their objects are not found; the
    /// result is true only when both cameras are set.
    /// </summary>
    bool findCamsPrivate() {
        if (self == null) {
            self = this;
        }
        camPart1 = GameObject.Find("cam_center_start");
        camPart2 = GameObject.Find("cam_center_end");
        if (GameObject.Find("cam_airport_start")) {
            cam1 = GameObject.Find("cam_airport_start").camera;
        }
        if (GameObject.Find("cam_airport_end")) {
            cam2 = GameObject.Find("cam_airport_end").camera;
        }
        return (cam1 != null) && (cam2 != null);
    }
 #endregion

 #region specialised functions
    
    public void requestMission() {
        last_disance = AirportManager.setRandomFlightPlan();
        updateText();
    }

    public void updateText() {
        if (AirportManager.startAirport != null && AirportManager.endAirport != null)
        {
            GameObject start = GameObject.Find("A_terrain_" + AirportManager.startAirport.ID.ToString());
            GameObject end = GameObject.Find("A_terrain_" + AirportManager.endAirport.ID.ToString());
            
            findCamsPrivate();
            // Each rig gets its airport's terrain position, offset by 50 on x and z, as its Lerper
            // target.
            camPart1.GetComponent<Lerper>().setTarget(
                start.transform.position + new Vector3(50,0,50)
            );
            camPart2.GetComponent<Lerper>().setTarget(
                end.transform.position + new Vector3(50, 0, 50)
            );
            foreach (Transform child in camPart1.transform)
            {
                
                child.gameObject.SetActive(true);
            }
            foreach (Transform child in camPart2.transform)
            {
                
                child.gameObject.SetActive(true);
            }
            findCamsPrivate();
            cam1.enabled = true;
            cam2.enabled = true;
            // The two airport cameras replace the follow camera until popDown restores it.
            CameraFollow2D.self.camera.enabled = false;
             
			int id1 = AirportManager.startAirport.ID;
            int id2 = AirportManager.endAirport.ID;
			
			title_left.text = AirportManager.startAirport.title;
            title_right.text = AirportManager.endAirport.title;
			
            int price = AirportManager.priceBetweenAirports(id1, id2);
			int upgr = UpgradeManager.pricePerCustomer;
			int cap = AirportManager.selectedAirplane.capacity;
			
			// Profit is ticket plus upgrade bonus, times seats: a price of 120, a bonus of 30 and
			// 100 seats give (120 + 30) * 100 = 15000.
			int tot = ((price) + upgr) * cap;
			
			int metres = Mathf.FloorToInt(last_disance);
			
            string leftRow = "Distance: " + blue(metres + "m");
            string rightRow = "Ticket:" + bluePrice(price) + "(+" + bluePrice(upgr) + ")";
            
            leftRow += "\nCapacity; " + grey("x")+ blue(cap.ToString());
            rightRow += "\n Total Profit: " + bluePrice(tot);
			
			column_left.text = leftRow;
			column_right.text = rightRow;
			
			info_cash_before.text = "Now: " + TT.blue("$" + TT.price(UpgradeManager.totalCash));
			// The after figure is current cash plus that total; no stored cash is changed here.
			info_cash_after.text = "After: " + TT.blue("$" + TT.price(UpgradeManager.totalCash + tot));
		} else
        {
            // Reached when either airport is unset, so no camera or label is touched.
            Debug.LogError("UpdateText(): Null startAirport or endAirport in Moo_LevelSelect.updateText(). Start: " + AirportManager.startAirport + " End: " + AirportManager.endAirport);
        }
	}
	
	string blue(string inString) {
		return TT.blue(inString);
	}
	
	string bluePrice(int inVal) {
		return blue("$" + TT.price(inVal));
	}
	
	string grey(string inString) {
		return TT.grey(inString);
	}
#endregion

	public override void buttonPressed (string inString)
	{
		base.buttonPressed (inString);
		// Each name is tested separately and only the matching branch acts; unknown names only
		// reach base.buttonPressed.
		if (inString == "back")
        {
			Moo_VSelect.show();
		}
		if (inString == "newroute") {
			requestMission();
		}
		if (inString == "fly") {
			LevelManager.LoadLevel(1);
		}
        if (inString == "shop")
        {
            MooManager.self.showMenu("moo_shop", false, "moo_levelselect");
        }
	}
}
