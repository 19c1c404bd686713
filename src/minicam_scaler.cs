/*
 * Every frame, also in the editor, sets this camera's viewport rect, shrinking the target width by
 * Moo_CamCaller.screenRatio.
 */
using UnityEngine;

// directions for camTargWidth: 0.49 = takeup major width of screen horizontal, 0.5 = small space on side
// this aligns you to the side of the screen

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class minicam_scaler : MonoBehaviour {
	
	public float camTargWidth = 0.5f, camTargHeight = 0.5f;
	public float xPos = 0.5f, yPos = 0.5f;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		float camScreenRatio = Moo_CamCaller.screenRatio;
		float camScaledWidth = camTargWidth / camScreenRatio;
		// The x start is xPos+0.5 minus half the scaled width; with width 0.5 and ratio 1 it is
		// xPos+0.25.
		camera.rect = new Rect(xPos+0.5f-camScaledWidth/2f,yPos,camScaledWidth,camTargHeight);
	}
}
