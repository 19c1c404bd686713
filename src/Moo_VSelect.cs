/*
 * Hangar screen where the player pages through airplanes. Setting selectedPlane destroys the
 * current display model, wraps the index into range, spawns the prefab for that index, aims the
 * follow camera at it, records it in AirportManager and refreshes the labels through showPlane.
 * popUp restores the saved selection and shows the hangar; popDown removes the model and hides the
 * hangar. buttonPressed moves the selection, opens level select, buys the plane, or opens the shop
 * when the plane can't be afforded.
 */
using UnityEngine;

public class Moo_VSelect : MooMenu {
	
	//Object references
	public GameObject[] loadSpots;
	public GameObject[] displayPlanes;
	public GameObject[] cameraPositions;
	
	public static Motorcycle_Controller currentPlane = null;
	
	public static bool isShowing;
	
	//The play button
	public GameObject btn_play;
    public GameObject btn_debug_play;
	public MooSubText txt_name;
	public MooSubText txt_description;
	public MooSubText txt_capacity;
	public MooSubText txt_engine;
	
	public MooSubText txt_unavailable;
	public GameObject sub_unavailable;
	
	public GameObject btn_buy;
	
	public MooSubText txt_cash;
	public GameObject sub_cash;
	
	public GameObject hangar;
	public GameObject extraLight1;
	public GameObject extraLight2;
	public GameObject extraLight3;
	
	public GameObject flare;
	
	//Private private!
	private int m_selectedPlane;
	
	/// <summary>
	/// Maps an airplane index to the prefab name used with Resources.Load; any index outside 0 to 4
	/// falls back to the first prefab.
	/// </summary>
	public string getResourceNameForID(int inID) {
		switch (inID) {
		case  0:	return "plane_jet";
		case  1:	return "plane_BAE146";
		case  2:	return "plane_707";
		case  3:	return "plane_a320";
		case  4:	return "plane_747";
		default:	return "plane_jet";
		}
	}
	
	/// <summary>
	/// The getter wraps before returning, so selectedPlane++ reads a valid index and adds one; the
	/// setter destroys the model at the old index before storing and wrapping the new one.
	/// </summary>
	private int selectedPlane {
		get {
			wrap();
			return m_selectedPlane;
		}
		set {
			deleteCurrentPlane();
			// Runs after the old model is destroyed, so its assets are no longer in use when
			// unused assets are unloaded.
			Resources.UnloadUnusedAssets();
			m_selectedPlane = value;
			//Don't let the player run off into the void
			wrap();
			//Create plane
            displayPlanes[m_selectedPlane] =
           (GameObject)Instantiate(
           Resources.Load(
               getResourceNameForID(m_selectedPlane),
               typeof(GameObject)
           ));
            
            
			//Camera follow Target
            displayPlanes[m_selectedPlane].GetComponent<Rigidbody>().isKinematic = true;
			// Kinematic keeps physics from moving the display model; the camera both follows it
			// and looks at it.
			CameraFollow2D.self.camPosTarget = displayPlanes[m_selectedPlane].transform;
			CameraFollow2D.self.camLookTarget = displayPlanes[m_selectedPlane].transform;
			
			// Written back so the next popUp starts on this plane.
			AirportManager.selectedAirplaneId = m_selectedPlane;
            showPlane(m_selectedPlane);
		}
	}
	
    bool setOffsetOnce = false;
    void showPlane(int inVal)
    {
        // The first showing starts the orbit offset at 248, each later switch adds 60 to it, and
        // the target is set to -148 every time.
        if (!setOffsetOnce)
        {
            setOffsetOnce = true;
            CameraFollow2D.orbitOffset = 248f;
        } else
        {
            CameraFollow2D.orbitOffset += 60f;
        }
        CameraFollow2D.orbitOffsetTarg = -148f;
		
		btn_play.SetActive(isPlaneAvailable);
		btn_buy.SetActive(!isPlaneAvailable);
        if (btn_debug_play)
        {
            btn_debug_play.SetActive(!isPlaneAvailable && Persistent.debugButtons);
        }

		sub_unavailable.SetActive(!isPlaneAvailable);
		// Cost is red when unaffordable and blue otherwise: with a cost of 5000 and 3000 cash,
		// canAfford is false and the red version stays.
		if (!isPlaneAvailable) {
			//Display the cost
			int cost = AirportManager.airplaneFromId(m_selectedPlane).cost;
			bool canAfford = cost <= UpgradeManager.totalCash;
			string costStr = TT.red("$") + TT.red(TT.price(cost));
			if (canAfford) {
				costStr = TT.blue("$") + TT.blue(TT.price(cost));
			}
			txt_unavailable.text = costStr;
			txt_cash.text = bluePrice(UpgradeManager.totalCash);
		} else {
			// When the plane is available, the cash line is the blue price wrapped again in a red
			// tag.
			txt_cash.text = TT.red(bluePrice(UpgradeManager.totalCash));
		}

		txt_name.text = AirportManager.selectedAirplane.title;
		txt_description.text = AirportManager.selectedAirplane.description;
		txt_capacity.text = AirportManager.selectedAirplane.capacity + " people";
		txt_engine.text = AirportManager.selectedAirplane.engine;

		// Only the selected index gets its trails turned on; entries with no model are skipped by
		// showTrails.
		showTrails(0, m_selectedPlane == 0);
		showTrails(1, m_selectedPlane == 1);
		showTrails(2, m_selectedPlane == 2);
		showTrails(3, m_selectedPlane == 3);
		showTrails(4, m_selectedPlane == 4);
	}
	
	/// <summary>
	/// Uses the raw field rather than the wrapping property, so it destroys the model at the index
	/// currently stored.
	/// </summary>
	void deleteCurrentPlane() {
		if (displayPlanes[m_selectedPlane] != null) {
			DestroyImmediate(displayPlanes[m_selectedPlane]);
		}
		displayPlanes[m_selectedPlane] = null;
	}
	
	public void showTrails(int index, bool inVisible) {
		if (index >= 0 && index < displayPlanes.Length) {
			if (displayPlanes[index] != null) {
				Transform rootItem = displayPlanes[index].transform;
				// Only grandchildren of the model are searched; each whose name contains trail, in
				// any letter case, is toggled.
				foreach (Transform t in rootItem.transform) {
					foreach (Transform subT in t.transform) {
						if (subT.name.ToLower().IndexOf("trail") > -1) {
							subT.gameObject.SetActive(inVisible);
						}
					}
				}
			} else {
			}
		} else {
			Debug.LogError("Moo_VSelect.showTrails: Invalid index on displayPlanes[]: val=" + index);
		}
	}
	
	void tweenBack(float inVal) {
		if (isShowing) {
			// While showing, the yaw is inVal minus 30 degrees, so 90 gives 60.
			float tweened = inVal - 30f;
		displayPlanes[selectedPlane].transform.localEulerAngles = new Vector3(0,tweened ,0);
		} else {
			
		}
	}

	#region MooManager Stuff

	string blue(string inString) {
		return TT.blue(inString);
	}
	
	string bluePrice(int inVal) {
		return blue(TT.blue("$") +TT.price(inVal));
	}
	
	bool isPlaneAvailable { get {
			return UpgradeManager.isAirplaneUnlocked(selectedPlane);
		} }
	
	/// <summary>
	/// Wraps in both directions: if getNumAirplanes returns 5, -1 becomes 4 and 5 becomes 0.
	/// </summary>
	void wrap() {
		if (m_selectedPlane < 0) { 
			m_selectedPlane = AirportManager.getNumAirplanes() - 1;
		}
		if (m_selectedPlane >= AirportManager.getNumAirplanes()) {
			m_selectedPlane = 0; 
		}
	}
	
	public static void show ()
	{
		MooManager.show("moo_vselect");
	}
	
	public override void popUp ()
	{
		flare.gameObject.SetActive(false);
		LevelManager.ClearLevel(false);
		
		Moo_VSelect.isShowing = true;
		CameraFollow2D.self.menumode = false;
		hangar.SetActive(true);

		// Assigning the property spawns the model for the saved airplane before base.popUp runs.
		selectedPlane = AirportManager.selectedAirplaneId;
		CameraFollow2D.self.doChase(true);
		base.popUp();

	}

	public override void didPopUp ()
	{
		
		base.didPopUp ();
		fixedFrameCount = 0;
	}

	public override void popDown (bool forced)
	{
		flare.gameObject.SetActive(true);
		extraLight1.gameObject.SetActive(false);
		extraLight2.gameObject.SetActive(false);
		extraLight3.gameObject.SetActive(false);
		base.popDown (forced);
		Moo_VSelect.isShowing = false;
		hangar.SetActive(false);
		CameraFollow2D.self.menumode = true;
		// Removes the display model so none is left behind after leaving the hangar.
		deleteCurrentPlane();
	}

	public override void buttonPressed (string inString)
	{
		base.buttonPressed (inString);
        
        if (inString == "next")
        {
            // next is handled on its own; every other name goes through the else branch.
            selectedPlane++;
        } else
        {

            if (inString == "prev") {
                selectedPlane--;
            }

            if (inString == "play")
            {
                Moo_LevelSelect.show();
            }
            if (inString == "back")
            {
                Moo_Intro.show();
            }
            if (inString == "buy")
            {
                // In the editor, holding left shift turns buy into play without spending cash.
                if (Persistent.inEditor && Input.GetKey(KeyCode.LeftShift)) {
                    buttonPressed("play");
                }
                else {
                    Upgradeable airplane = AirportManager.airplaneFromId(selectedPlane);
                    bool canAfford = UpgradeManager.totalCash >= airplane.cost;
                    if (canAfford) {
                        // Cash is deducted and the plane unlocked before the box appears, and
                        // pricePerCustomer is read after the unlock.
                        UpgradeManager.totalCash -= airplane.cost;
                        airplane.setUnlocked(true);
                        
                        int newPrice = UpgradeManager.pricePerCustomer;
                        // messageBoxComplete runs when OK is pressed and shows this menu again.
                        MooManager.self.messageBoxOK("New Prices!", "You now earn an extra " + TT.blue("$" + newPrice.ToString()) + "\nper passenger on every flight", messageBoxComplete);
                    }
                    else {
                        // When short of cash, the shop opens straight onto this plane.
                        Moo_Shop.open_this_plane_automatically = selectedPlane;
                        Moo_Shop.show();
                    }
                }
            }
            if (inString == "shop")
            {
                MooManager.self.showMenu("moo_shop", false, "moo_vselect");
            }
        }
	}
	
	public void messageBoxComplete() {
		MooManager.self.showMenu("moo_vselect", true, string.Empty);
	}
	
	public override void safeUpdate ()
	{
        Persistent.checkEscapeKeyForExitScreen();
		if (Input.GetKey(KeyCode.Return) 
			|| Input.GetKey(KeyCode.Space)) {
			// Return or Space plays only while the play button is active, which showPlane ties to
			// the plane being available.
			if (btn_play.gameObject.activeSelf) {
				buttonPressed("play");
			}
		}
	}
	#endregion
	
	public override void safeFixedUpdate ()
	{
		// Counts fixed steps since didPopUp reset the counter.
		fixedFrameCount ++;
		
	}
	
	int fixedFrameCount = 0;

}
