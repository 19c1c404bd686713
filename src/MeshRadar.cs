/*
 * Draws a top-down radar. Each registered target in targetList has a pooled icon at the same index
 * in texes, and Update places every icon by its horizontal offset from the plane. The two lists
 * must stay aligned, so entries are added only in registerTarget and removed in removeTarget or
 * clearTargets. The radar turns with the plane's yaw while the plane overlay stays fixed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshRadar : MonoBehaviour
{
	static public MeshRadar self;

	public GameObject planeOverlay;
	
	public Material mat_yellow;
	public Material mat_green;
	public Material mat_white;
	public Material mat_red;
	public Material mat_grey;
	
	public float deltaScale = 120;
	
	public static float boundaryScalar = .4f;
	public static float dotScale = .05f;

	public bool doSin = true;
	
	static public Vector2 staticPosition;	
	Rect defaultRect;
	static public List<GameObject> texes = new List<GameObject>();
	static public List<GameObject> targetList = new List<GameObject>();
	static public int frameCount = 0;
	
		
	void Start()
	{
		self = this;
	}
	
	/// <summary>
	/// Awake sets self before any Start runs, and Start sets it again.
	/// </summary>
	void Awake()
	{
		self = this;
	}

	static public void setPos()
	{	
		
		if (self != null)
		{
			if (MooHud.self != null)
			{
				if ( MooHud.self.radarPlacement != null)
				{
					self.transform.position = MooHud.self.radarPlacement.transform.position;
				}
			}
		}
	}
	
	void Update()
	{
		if ( Motorcycle_Controller.goodToGo )
		{
			setPos();
		
			transform.localEulerAngles = new Vector3(0, 0, Motorcycle_Controller.self.body.transform.eulerAngles.y);
			
			
			planeOverlay.transform.eulerAngles = new Vector3(0,0, 0);
			

			for (int i = 0; i < targetList.Count; i++)
			{
				if ( targetList[i] != null )
				{
			
					Vector2 planePos = new Vector2(Motorcycle_Controller.self.body.position.x, Motorcycle_Controller.self.body.position.z);
				
					// The offset uses world x and z, divided by deltaScale. Targets beyond 1 are
					// pinned to the unit edge.
					Vector2 scaledTargetPos = new Vector2(targetList[i].transform.position.x, targetList[i].transform.position.z) - planePos;
					scaledTargetPos /= deltaScale;
				
					// scale the target icon if off screen
					if (scaledTargetPos.magnitude > 1)
					{
						scaledTargetPos = scaledTargetPos.normalized;
						texes[i].transform.localScale = new Vector3(1,1,1) * dotScale * .8f;
					}
					else
					{
						texes[i].transform.localScale = new Vector3(1,1,1) * dotScale;
					}
				
					// The final icon scale runs from 1 times dotScale at the centre down to .4
					// times dotScale at the edge.
					float magScalar = .4f + (1 - scaledTargetPos.magnitude) * .6f;
					
					texes[i].transform.localScale = new Vector3(1,1,1) * dotScale * magScalar;
				
					if (doSin)
					{
						// The sin warp pulls near icons inward. For a target 60 units east with a
						// deltaScale of 120, m is .5, which becomes .354 after the warp and .141
						// after boundaryScalar.
						scaledTargetPos *= Mathf.Sin(scaledTargetPos.magnitude * Mathf.PI/2);
					}

					scaledTargetPos *= boundaryScalar;
					texes[i].transform.localPosition = new Vector3(scaledTargetPos.x, scaledTargetPos.y, 0);
				
				
					Vector2 targetRot = new Vector2(targetList[i].transform.position.x, targetList[i].transform.position.z) - planePos;
					float angle = Mathf.Atan2(targetRot.y, targetRot.x); 
				
					// The icon is rotated toward the target from the atan2 angle minus 90 degrees.
					texes[i].transform.localEulerAngles = new Vector3(0, 0, angle * Mathf.Rad2Deg - 90);
				
				}
			}	
		}
		frameCount++;
	}
	
	// these functions are called on each beacon to register it
	static public void registerTarget(GameObject inObj, 
	                                  bool forceGreen = false, 
	                                  bool forceWhite = false, 
	                                  bool forceRed = false, 
	                                  bool forceGrey = false)
	{
		// self is found lazily. If it is still null, nothing is registered.
		if (self == null) self = Persistent.self.radar_quad.GetComponent<MeshRadar>();
		if (self != null)
		{
		
			GameObject quad;
			
			if (inObj.name.IndexOf("PlaneHoop") > -1)
			{
				quad = PoolManager.make("radarsphere_arrow");
			}
			else
			{
				quad = PoolManager.make("radarsphere");
			}
			
			quad.transform.parent = self.transform;
		
			quad.name = "radarsphere "+inObj.name;
			targetList.Add(inObj);
			texes.Add(quad);

			quad.transform.localPosition = new Vector3(0,0,-.04f);
			quad.transform.localScale = new Vector3(1,1,1) * dotScale;
			quad.transform.localEulerAngles = new Vector3(0,0,0);
		
			// The flags take precedence in the order green, white, red, grey. With none set, the
			// pooled icon keeps the material it was made with.
			if (forceGreen)
			{
				quad.renderer.material = self.mat_green;
			}
			else if (forceWhite)
			{
				quad.renderer.material = self.mat_white;
			}
			else if (forceRed)
			{
				quad.renderer.material = self.mat_red;
			}
			else if (forceGrey)
			{
				quad.renderer.material = self.mat_grey;
			}
		}
	}
	
	static public void removeTarget(GameObject inObj)
	{
		int index = targetList.IndexOf(inObj);
		
		if (index > -1)
		{
			GameObject tex = texes[index];
		
			if (tex != null) 
			{
				GameObject.Destroy(tex);
			}
		
			targetList.RemoveAt(index);
			texes.RemoveAt(index);
		}
	}
	// cleanup for new level
	static public void clearTargets()
	{
		frameCount = 0;
		if (targetList != null)
		{
			// Iterating backwards keeps the indexes still to be visited valid while removeTarget
			// shrinks both lists.
			for (int i = targetList.Count - 1; i >= 0; i--)
			{ 
				removeTarget(targetList[i]);
			}
		}
		
		targetList = new List<GameObject>();
		texes = new List<GameObject>();
	}
}
