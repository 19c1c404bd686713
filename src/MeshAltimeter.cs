/*
 * Keeps the altimeter placed on screen each frame and turns its needle according to the plane's
 * altitude.
 */
using UnityEngine;

public class MeshAltimeter : MonoBehaviour
{
	static public MeshAltimeter self;
	
	public GameObject needleHolder;
	
	void Start()
	{
		self = this;
	}
	static public void setPos()
	{
		
		if (self != null)
		{
			
			self.transform.position = MooCam.cam.ScreenToWorldPoint(new Vector3(Screen.width * -1, Screen.height * .666f, .666f));
		}
	}
	
	void Update()
	{
		if ( !Persistent.inBackScreen && Motorcycle_Controller.goodToGo )
		{
			setPos();
			
			if (needleHolder != null)
			{
				float alt = Motorcycle_Controller.altitude;
				// The needle turns -4 degrees per unit of altitude, clamped at -300. Altitude 50
				// gives -200, and 75 or more gives -300.
				alt *= -4;
				if (alt < -300) alt = -300;
				needleHolder.transform.localEulerAngles = new Vector3(0, 0, alt);
				
			}
		}
	}
}
