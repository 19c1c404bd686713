/*
 * Turns the accelerometer into two steering values, xPos and yPos, which other code can read
 * through the static self instance. FixedUpdate stores the raw samples. Update clamps the live
 * acceleration, points this object's own transform along it and rotates it by the calibration
 * angle, so the object's rotation is overwritten every frame. Each axis is then mapped from its
 * dead zone up to its maximum into the range -1..1, and either eased toward or copied into the
 * outputs. Both methods do nothing while the tilt flag is off.
 */
using UnityEngine;

public class TiltQuat : MonoBehaviour 
{
	/// <summary>
	/// Start sets this to the first instance; any later instance only logs an error and leaves it
	/// pointing at the first.
	/// </summary>
	public static TiltQuat self;
	public static bool tiltEnabled {get {return ControlHandler.tilt_enabled;}}

	/// <summary>
	/// Output x and y tilt values
	/// </summary>
	[HideInInspector]
	public float xPos, yPos;

	//Debug references
	public GameObject dbg_OriginalAngle, dbg_AdjustedAngle;
	public TextMesh dbg_TextMesh;

	//Should this use the WOOSH phase that unity has naturally during rotations?
	public bool m_doSinBoost = false;

	//These are just for the debug funcs
	private float inputAccelX,
		inputAccelY,
		inputAccelZ;

	//Settings
	public float m_calibrationAngle = 40,
		m_deadzoneX = 0.14f, m_deadzoneY = 0.1f,
		m_maxX = 0.48f, m_maxY = 0.8f;

	public bool m_smoothLerp = true;
	public float m_lerpFactor = 2;





	/// <summary>
	/// Create the singleton reference
	/// </summary>
	public void Start () 
	{
		if (self == null)
			self = this;
		else Debug.LogError ("Tilter: Duplicate instance!");
	}
	/// <summary>
	/// Update the public xPos and yPos values
	/// </summary>
	public void Update ()
	{
		//Dont run if tilt control is disabled
		if (!tiltEnabled) return;

		//Set xPos and yPos to zero if this is all run on a pc
		//(Or if the device is has no accelerometer or whatever)
		if (inputAccelX == 0 && inputAccelY == 0 && inputAccelZ == 0) 
		{
			// The fields are filled in FixedUpdate and start at zero, so the output stays zero
			// until a physics step reads a nonzero sample.
			xPos = 0; yPos = 0;
			return;
		}

		//Clamp the acceleration values since the unity documentaiton says you cant rely on them
		//to actually be within that range
		//http://docs.unity3d.com/ScriptReference/Input-acceleration.html
		Vector3 vecAcc = new Vector3 (
			Mathf.Clamp (Input.acceleration.x, - 1, 1),
			Mathf.Clamp (Input.acceleration.y, - 1, 1),
			Mathf.Clamp (Input.acceleration.z, - 1, 1)
		);

		// Rotate this.transform's forward direction to exactly opposite the direction which
		// the device is being tilted in

		//this.transform.forward <==> 0, 0, 1 
		//this.transform.up <==> 0, 1, 0

		transform.forward = vecAcc;

		//Bottom of the HEUR is 40 degrees off from the accelerometer's facing
		transform.Rotate (Vector3.right * - m_calibrationAngle);

		//Then read the transform directly
		Vector3 vecOut = transform.forward;

		//Adjustments for Y: if Y is within the deadzone, set to zero
		if (Mathf.Abs (vecOut.y) > m_deadzoneY) 
		{
			//Lerp Y between 0 at the deadzone to 1 at max
			float fY = (Mathf.Abs (vecOut.y) - m_deadzoneY) / (m_maxY - m_deadzoneY);
			//So theres no chance in hell of it going beyond what it should be
			fY = Mathf.Clamp (fY, -1, 1);
			//But that lerp is only 0-1, I want -1-1
			fY *= Mathf.Sign (vecOut.y);

			//This doesnt look much different
			if (m_doSinBoost)
				fY = Mathf.Sin (fY * Mathf.PI * 0.5f);

			// Example with the defaults: a rotated y of 0.45 gives (0.45-0.1)/(0.8-0.1) = 0.5,
			// keeping its sign; with the sine boost it becomes sin(pi/4), about 0.707.
			vecOut.y = fY;
		}
		else vecOut.y = 0;

		//Adjustments for X: if X is within the deadzone, set to zero
		if (Mathf.Abs (vecAcc.x) > m_deadzoneX) 
		{
			//Lerp X between 0 at the deadzone to 1 at max
			float fX = (Mathf.Abs (vecAcc.x) - m_deadzoneX) / (m_maxX - m_deadzoneX);
			//So theres no chance in hell of it going beyond what it should be
			fX = Mathf.Clamp (fX, -1, 1);
			//But that lerp is only 0-1, I want -1-1
			fX *= Mathf.Sign (vecAcc.x);

			//This doesnt look much different
			if (m_doSinBoost)
				fX = Mathf.Sin (fX * Mathf.PI * 0.5f);

			// X comes from the clamped raw x, so the calibration rotation never reaches it; e.g.
			// 0.31 maps to (0.31-0.14)/(0.48-0.14) = 0.5.
			vecOut.x = fX;
		}
		else vecOut.x = 0;

		//Assign the output, smoothed if enabled
		if (m_smoothLerp) 
		{
			// Each frame closes deltaTime times m_lerpFactor of the gap; at 60 fps with a factor
			// of 2 that is about 3.3 percent, so the output eases toward the target.
			xPos += (vecOut.x - xPos) * Time.deltaTime * m_lerpFactor;
			yPos += (vecOut.y - yPos) * Time.deltaTime * m_lerpFactor;
		}
		else 
		{
			xPos = vecOut.x;
			yPos = vecOut.y;
		}
		
		//Debug pass the output
		bool dbgOut = true;
		if (dbgOut)
		{
			// The debug objects map -1..1 to -90..90 degrees, raw clamped input on one and final
			// output on the other.
			if (dbg_OriginalAngle != null)
				dbg_OriginalAngle.transform.eulerAngles = new Vector3 (vecAcc.y * 90, vecAcc.x * 90, 0);
			if (dbg_AdjustedAngle != null)
				dbg_AdjustedAngle.transform.eulerAngles = new Vector3 (yPos * 90, xPos * 90, 0);
			// oldX and oldY show the rotated forward vector before the dead zone and scaling.
			if (dbg_TextMesh != null)
				dbg_TextMesh.text = "vals:\nraw:  x" + inputAccelX.ToString ("#.###")
					+ "  y" + inputAccelY.ToString ("#.###") + "  z" + inputAccelZ.ToString ("#.###")
					+ "\n\nnewX" + xPos.ToString("#.###") + "\noldX" + transform.forward.x.ToString("#.###") 
					+ "\n\nnewY" + yPos.ToString("#.###") + "\noldY" + transform.forward.y.ToString("#.###");
		}
	}

	/// <summary>
	/// Sample the accelerometer
	/// </summary>
	public void FixedUpdate () 
	{
		//Dont run if tilt control is disabled
		if (!tiltEnabled) return;

		// These samples feed only the zero check and the debug text; steering reads
		// Input.acceleration live.
		inputAccelX = Input.acceleration.x;
		inputAccelY = Input.acceleration.y;
		inputAccelZ = Input.acceleration.z;
	}
}
