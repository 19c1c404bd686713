/*
 * Registers tagged boarding areas with LevelScript at start, or destroys them when no level has
 * been selected. Detector triggers set LevelScript's in-area flags as tagged areas are entered and
 * left. Beacons are shown or hidden as a group, and hiding them also removes the object from the
 * radar.
 */
using UnityEngine;

public class BoardingTriggers : MonoBehaviour {
	
	//This also means I can create levels with additional triggers not attached to this piece of logic, if they're set to detection only
	public bool isDetectorTrigger;
	
	public GameObject[] beacons;
	
	private void Start() {
		if(LevelManager.has_selected_one_level) {
			if(this.gameObject.tag =="Boarding_1") {
				LevelScript.pickupTrigger=this.gameObject;
			}
			if(this.gameObject.tag=="Boarding_2") {
				LevelScript.exitTrigger=this.gameObject;
			}
		} else {
			Object.Destroy(this.gameObject);
		}
	}
	
	/// <summary>
	/// Destroys whichever registered triggers exist; the LevelScript references themselves are not
	/// reset here.
	/// </summary>
	public static void cleanup() {
		if(LevelScript.exitTrigger!=null) {
			Object.Destroy(LevelScript.exitTrigger.gameObject);
		}
		if(LevelScript.pickupTrigger!=null) {
			Object.Destroy(LevelScript.pickupTrigger.gameObject);
		}
	}
	
	public void clearBeacons() {
		foreach(GameObject beacon in beacons) {
			beacon.SetActive(false);
		}
		MeshRadar.removeTarget(this.gameObject);
	}
	
	public void showBeacons() {
		foreach(GameObject beacon in beacons) {
			beacon.SetActive(true);
		}
	}
	
	private void OnTriggerExit(Collider other) {
		if(isDetectorTrigger) {
			if(other.gameObject.tag == "Boarding_1"){
				LevelScript.inPickupArea=false;
			}
			if(other.gameObject.tag=="Boarding_2") {
				LevelScript.inExitArea=false;
			}
		}
	}
	
	/// <summary>
	/// Both tags are checked on their own. A tagged object that is not the registered trigger still
	/// sets the flag and only logs a message.
	/// </summary>
	private void OnTriggerEnter(Collider other) {
		if(isDetectorTrigger) {
			if(other.gameObject.tag == "Boarding_1") {
				LevelScript.inPickupArea=true;
				if(LevelScript.pickupTrigger!=other.gameObject) {
					Debug.Log ("duplicate pickup trigger");
				}
			} if(other.gameObject.tag == "Boarding_2") {
				LevelScript.inExitArea=true;
				if(LevelScript.exitTrigger!=other.gameObject) {
					Debug.Log ("duplicate exit trigger");
				}
			}
		}
	}
}
