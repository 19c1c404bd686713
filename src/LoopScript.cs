/*
 * Drives a numbered chain of flight hoops, plus optional beacons. currentId is the next hoop
 * expected and is shared by every hoop; each hoop lights itself and swaps its radar icon when
 * currentId reaches its id. Touching a hoop moves currentId past it and updates the static
 * counters for in-order and any-order pickups. reset has to run before a new chain is initialised,
 * because the counters are static.
 */
using UnityEngine;

public class LoopScript : MonoBehaviour 
{
	static public int currentId = 0;
	
	public GameObject[] arrows;
	public GameObject[] hoopQuads;            

	public GameObject go_enabled;            
	public GameObject go_disabled;         

	static public int highestId = 0;
	static public int numCollected = 0;
	static public int numCollectedAnyOrder = 0;
	private int id = 0;
	public bool isBeacon = false;

	public static bool did_get_all_loops = false;
	public static bool missed_one_hoop = false;

	bool hidSelf = false;

	bool isCurrent
	{
		get {return (currentId == id);}
	}
	
	bool lastCurrent = false;
	
	static public void reset()
	{
		currentId = 0;
		did_get_all_loops = false;
		highestId = 0;
		numCollected = 0;
		numCollectedAnyOrder = 0;
		missed_one_hoop = false;
	}
	
	void Start()
	{
	}

	/// <summary>
	/// The "PlaneHoop" name prefix makes MeshRadar use an arrow icon. Non-beacon hoops start
	/// deactivated with a green icon, while hoop 0 gets a white icon and starts active.
	/// </summary>
	public void init(int inVal)
	{
		id = inVal;
		gameObject.name = "PlaneHoop:"+id;
		if (isBeacon)
		{
			MeshRadar.registerTarget(gameObject);
		}
		else
		{
			deactivateMe();

			if (id != 0)
			{
				MeshRadar.registerTarget(gameObject, true);	
			}
			else
			{
				MeshRadar.registerTarget(gameObject, false, true);	
			}
			
			if (id > highestId) highestId = id;
		}
		if (id == 0)
		{
			activateMe();
		}
		
		
	}

	void FixedUpdate()
	{
		if ( !isBeacon )
		{
			// On the tick a hoop becomes current, its radar icon is re-registered as white.
			if (isCurrent && !lastCurrent)
			{
				activateMe();
			MeshRadar.removeTarget(gameObject);
			MeshRadar.registerTarget(gameObject, false, true);					
			}
		
			// Once currentId has passed this hoop, its icon leaves the radar, and only once.
			if (currentId > id && !hidSelf)
			{
				hidSelf = true;
				MeshRadar.removeTarget(gameObject);
			
			}
		
		}

		lastCurrent = isCurrent;
	}

	void activateMe()
	{
		foreach (GameObject quad in hoopQuads)
		{
			if (quad != null)
			{
				quad.SetActive(true);
				if (quad.renderer != null)
				if (quad.renderer.material != null)
				{
					quad.renderer.material = Instructor.self.mat_loop_enabled;
				}
			}
		}

		go_enabled.SetActive(true);                            
		go_disabled.SetActive(false);                         

		// Only hoop 0 shows its arrows.
		if (id == 0)
		{
			foreach (GameObject arrow in arrows)
			{
				arrow.SetActive(true);
			}
		}
		
	}

	void deactivateMe()
	{
		foreach (GameObject quad in hoopQuads)
		{
			if (quad != null)
			if (quad.renderer != null)
			if (quad.renderer.material != null)
			{
				quad.renderer.material = Instructor.self.mat_loop_disabled;
			}
		}

		go_enabled.SetActive(false);                         
		go_disabled.SetActive(true);       

		foreach (GameObject arrow in arrows)
		{
			arrow.SetActive(false);
		}
	}

	bool already_got_me = false;
	
	public void planeContact()
	{
		if (!isBeacon)
		{
			if (Motorcycle_Controller.goodToGo && !already_got_me)
			{
				if ( !already_got_me ) numCollectedAnyOrder++;
				
				if (!isCurrent && !already_got_me)
				{
					missed_one_hoop = true;
				}
				
				already_got_me = true;
				
				bool wasCurrent = isCurrent;
				
				// This is overwritten on every contact, so it is true only if the latest contact
				// was the final hoop while it was current.
				did_get_all_loops = ( isCurrent && id == highestId );
				
				SoundHandler.playClip(SoundHandler.self.clip_pop, true, 1);
				
				deactivateMe();
				// The Max lets out-of-order hits skip ahead. If currentId is 3 and hoop 5 is
				// touched, currentId becomes 6, and hoops 3 and 4 then drop off the radar.
				currentId = Mathf.Max(currentId, id+1);
				
				if (wasCurrent) 
				{
					numCollected++;
				}
			}
		}
	}
}
