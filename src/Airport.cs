/*
 * An unlockable airport that registers with AirportManager, keeps its unlock flag in
 * UpgradeManager and links to its map marker.
 */
using UnityEngine;

public class Airport : Upgradeable {


	private GameObject _myGameObject;

	public Airport(int inID, string inTitle, int inCost, int inPriceHike, string inDescription) : base(inID, inTitle, inCost, inPriceHike, inDescription){

		AirportManager.registerAirport(this);

		// Airport 3 looks for airport_3_dyn; if that object is absent, the error is logged and
		// myGameObject stays null.
		GameObject marker = GameObject.Find("airport_" + inID + "_dyn");
		if (marker != null) {
			_myGameObject = marker;
		} else {
			Debug.LogError("Couldn't find airport marker for airport: " + ToString());
		}
	}

	public GameObject myGameObject {
		get {
			return this._myGameObject;
		}
	}

	public override bool unlocked {
		get {
			return UpgradeManager.isAirportUnlocked(ID);
		}
		set {
			UpgradeManager.setAirportUnlocked(ID);
		}
	}

	public override string ToString() {
		return string.Format("[Airport] ID=" + ID + "  Title=" + title + " unlocked=" + unlocked);
	}

	/// <summary>
	/// As with planes, each airport needs the one with the ID below it.
	/// </summary>
	public override bool isPreviousUnlocked () {
		if (this.ID == 0) {
			return true;
		}
		return UpgradeManager.isAirportUnlocked(this.ID-1);
	}


}
