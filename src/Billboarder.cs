/*
 * Each physics step, points the object's forward axis directly away from the following camera.
 */
using UnityEngine;

public class Billboarder : MonoBehaviour {
	
	private void FixedUpdate() {
		if(CameraFollow2D.self!=null ) {
			this.transform.LookAt(CameraFollow2D.self.transform,Vector3.up);
			this.transform.forward=this.transform.forward * -1;
		}
	}
}
