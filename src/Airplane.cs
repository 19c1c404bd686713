/*
 * An unlockable plane that registers itself with AirportManager when built, keeps its unlock flag
 * in UpgradeManager by ID, and derives its engine and seats from its ID.
 */
using UnityEngine;

public class Airplane : Upgradeable {

	public Airplane (int inID, string inTitle, int inCost, int inPriceHike, string inDescription) : base(inID, inTitle, inCost, inPriceHike, inDescription) {
		AirportManager.registerAirplane(this);
	}

	public override string ToString() {
		return string.Format("[Airplabe] ID=" + ID + "  Title=" + title + " unlocked=" + unlocked);
	}
	
	public override bool unlocked {
		get {
			return UpgradeManager.isAirplaneUnlocked(ID);
		}
		set {
			UpgradeManager.setAirplaneUnlocked(ID);
		}
	}
	
	/// <summary>
	/// Unlocks run in ID order: plane 0 is always available, and plane 3 needs plane 2.
	/// </summary>
	public override bool isPreviousUnlocked () {
		if (this.ID == 0) {
			return true;
		}
		return UpgradeManager.isAirplaneUnlocked(this.ID-1);
	}

	public string engine {
		get {
			switch (ID) {
			default: 
				return "Twin Turbofan";
			case 1:
				return "Quad Turbofan";
			case 2:
				return "Quad Turbojet";
			case 3:
				return "Quad Turbofan";
			case 4:
				return "Twin Turbofan";
			}
		}

	}

	/// <summary>
	/// ID 0 and any ID above 4 fall to the default of 12 seats.
	/// </summary>
	public int capacity {
		get {
			switch (ID) {
			default: 
				return 12;
			case 1:
				return 30;
			case 2:
				return 140;
			case 3:
				return 190;
			case 4:
				return 500;
			}
		}
	}


}
