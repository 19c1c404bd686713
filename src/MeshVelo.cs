/*
 * Turns the speed needle each frame from forwardSpeed; setPos and FixedUpdate do nothing.
 */
using UnityEngine;

public class MeshVelo : MonoBehaviour
{
	static public MeshVelo self = null;
	
	public GameObject needleHolder;
	
	void Start()
	{
		self = this;
		
	}
	static public void setPos()
	{
	}
	
	/// <summary>
	/// For example, (100, 600) on a 1000x1000 screen scales to .1, .6 and returns true.
	/// </summary>
	bool isPointOverTank(float inX, float inY)
	{
		float scaledX = inX / Screen.width;
		float scaledY = inY / Screen.height;
		return (scaledX < .2f && scaledY > .5f && scaledY < .8f);
	}
	
	static public bool discharging = false;
	
	public void FixedUpdate()
	{
	}
	
	void Update()
	{
		if ( !Persistent.inBackScreen && Motorcycle_Controller.goodToGo )
		{
			setPos();
			
			if (needleHolder != null)
			{
				float mph = Motorcycle_Controller.forwardSpeed;
				// forwardSpeed is scaled by 100/1048.2704 and then by 300. Negative values are
				// clamped to zero, so reversing shows zero.
				float kph = mph * 100 / 1048.2704f;
				
				kph *= 300;
				
				if (kph < 0) kph = 0;
				
				needleHolder.transform.localEulerAngles = new Vector3(0, 0, -kph);
			}
		}
	}
}
