/*
 * Keeps a box (its own MooCamPosHorz) beside the nearest marker named findObject, in screen
 * fractions where x runs from -0.5 to 0.5; if myLine is set, it also stretches a thin vertical
 * line from the box's edge to the marker's height.
 */
using UnityEngine;

[RequireComponent(typeof(MooCamPosHorz))]
public class ScaledConnector : MonoBehaviour {

	public bool flip = false;

	private MooCamPosHorz myMover;
	private GameObject targObject;
	public string findObject;
	public MooCamPosHorz myLine;

	public float targWidth = 0.1f;

	void Start () {
		myMover = GetComponent<MooCamPosHorz>();
	}

	private int frameCount = 0;
	void Update () {
		if (targObject != null) {
			// Searches again every 10 frames so that a nearer marker with the same name can take
			// over.
			if (frameCount%10 == 0) {
				targObject = findClosest(findObject);
				if (targObject == null) return;
			}
			Vector3 screenPos = Camera.main.WorldToScreenPoint(targObject.transform.position);
			
			// Example: a marker at pixel 1440 of 1920 gives x 0.25, so the box spans 0.25 to 0.35,
			// or 0.15 to 0.25 when flipped; at x 0.45 the clamp below moves it to 0.4 to 0.5.
			float x = screenPos.x/Camera.main.pixelWidth - 0.5f;
			float y = screenPos.y/Camera.main.pixelHeight;
			
			float negX = x;
			float posX = x + targWidth;
			
			if (flip) {
				negX = x - targWidth;
				posX = x;
			}
			
			if (negX < -0.5f) {
				negX = -0.5f;
				posX = -0.5f + targWidth;
			}
			if (posX > 0.5f) {
				posX = 0.5f;
				negX = 0.5f - targWidth;
			}
			
			myMover.edgeNegX = negX;
			myMover.edgePosX = posX;

			if (myLine != null) {
				if (!flip) {
					myLine.edgeNegX = negX;
					myLine.edgePosX = negX + 0.004f;
					myLine.edgePosY = myMover.edgePosY;
					myLine.edgeNegY = y - 0.5f;
				} else {
					myLine.edgeNegX = posX - 0.004f;
					myLine.edgePosX = posX;
					myLine.edgePosY = myMover.edgeNegY;
					myLine.edgeNegY = y - 0.5f;
				}
			}
			
		} else {
			targObject = findClosest(findObject);
		}
		frameCount++;
	}


	public GameObject findClosest(string stringName) {
		
		float closestDist = float.PositiveInfinity;
		GameObject closest = null ;
		GameObject[] objects = GameObject.FindGameObjectsWithTag("infopoint");
		
		foreach(GameObject o in objects){
			if(o != null && o.name == stringName){
				Vector3 difference = (CameraFollow2D.self.transform.position - o.transform.position);
				float dist = difference.sqrMagnitude;
				if(dist < closestDist){
					closestDist = dist ;
					closest = o;
				}
				
			}
		}
		return closest;
	}


}
