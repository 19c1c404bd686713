using UnityEngine;

public class BodyTrigger : MonoBehaviour {

	public static BodyTrigger currentTrigger;
	
	private int inTriggerCount=0; //0 when no OOB triggers are active

	public bool isLeftWing;
	public bool isRightWing;
	
	private void Start() {
		currentTrigger=this;
		if(transform.parent.collider!=null) {
			Physics.IgnoreCollision(collider,transform.parent.collider);
		}
	}
	
	private void OnTriggerExit(Collider other) {
		if(other.gameObject.tag=="OOBTrigger") {
			inTriggerCount--;
			if(inTriggerCount==0) {
				Motorcycle_Controller.self.outNoFlyZone();
			}
		}
	}
	
	private void OnTriggerEnter(Collider other) {
		//higher executions in betten lines, because Motorcycle_Controller.goodToGo is set false in these events
		if(other.gameObject.tag=="Boarding_1") {
			
		} else if (other.gameObject.tag == "Boarding_2") {
			
		} else if (other.gameObject.tag == "Passenger") {
			
		} else  if(other.gameObject.tag=="OOBTrigger") {
			if(inTriggerCount <= 0) { //> shouldn't ever happen, but oh well
				Motorcycle_Controller.self.inNoFlyZone();
			}
			inTriggerCount++;
		} else if (other.gameObject.tag == "IgnorePlane") {
			//this code is needed for icature/mars as otherwise you fall to your death
		} else if (other.gameObject.tag == "HoopTrigger") {
			if(Motorcycle_Controller.goodToGo) {
				other.GetComponent<LoopScript>().planeContact();
			}
		} else if((other.gameObject.tag == "Finish")&& Motorcycle_Controller.goodToGo) {
			
		} else {
			//Crash
			if(Motorcycle_Controller.self!=null) {
				Motorcycle_Controller.self.breakOtherBits();
				Motorcycle_Controller.self.breakCenterBit();
				if(isLeftWing) {
					Motorcycle_Controller.self.breakLeftWing();		
				}
				if(isRightWing) {
					Motorcycle_Controller.self.breakRightWing();
				}
			}
			if(Motorcycle_Controller.goodToGo) {
				LevelManager.LevelCrash();
			}
		}
	}
}
