/*
 * Drives scene brightness by writing one dayNight value into three material lists, and swaps the
 * skybox between day and night materials. setTime and setNormalised are the usual entry points. In
 * demo mode Update animates dayNight instead, and when the level's DeleteTestStuff enables
 * lightning it schedules a strike every 20–40 s. A strike saves the current brightness and queues
 * six timed steps that flash brighter and then restore it.
 */
using UnityEngine;

public class DayNightManager : MonoBehaviour
{
    /// <summary>
    /// Brightness written to the materials. dayMin and dayMax bound it for demo mode and
    /// setNormalised.
    /// </summary>
    public float dayNight = 0.5f;
    public float dayMin = 0.25f;
    public float dayMax = 1.0f;
    
	public float dayNightThreshold = 0.7f;

	public Renderer skyboxCam;
	public Material dayMaterial;
	public Material nightMaterial;

	public bool demo = false;
	
	public Material[] halfList;
	public Material[] fullList;
	public Material[] inverseList;
	
	private float originalDayNight = 0;
	
	// Use this for initialization
	void Start() 
	{
		// A second instance only logs an error and still replaces self.
		if (self != null)
		{
			Debug.LogError("Duplicate DayNightManager instance...");
		}
		self = this;
	}

	float nextStrikeTime = -1;
	bool lightningInProgress = false;
	
	void Update()
	{
		if (enabled && demo)
		{
			if (demo)
			{
				// sin in -1..1 becomes 0..1, then dayMin..dayMax. With the defaults, sin 0 gives
				// 0.5 * 0.75 + 0.25 = 0.625.
				dayNight = Mathf.Sin(Time.time * 0.5f);
				dayNight++;
				dayNight *= 0.5f;
				
				float range = dayMax - dayMin;
				dayNight *= range;
				dayNight += dayMin;
			}

			updateValues();
		}

		if (enabled)
		{
			if (Motorcycle_Controller.goodToGo)
			{
				if ((DeleteTestStuff.current != null) && (DeleteTestStuff.current.enableLightning))
				{
					if (!lightningInProgress)
					{
						// -1 means no strike is scheduled. A new strike lands 20 to 40 s ahead
						// unless setNight already set one.
						if (nextStrikeTime == -1)
						{
							float delay = 20;
							delay += Random.value * 20.0f;
							nextStrikeTime = Time.time + delay;
						}
						if (Time.time > nextStrikeTime)
						{
							if (nextStrikeTime != -1)
							{
								nextStrikeTime = -1;
								
								doLightning();
							}
						}
					}
				}

				// Each flash step fires once and then resets to -1. LB1 fires on the next frame
				// because it is stamped with the current time.
				if (LB1Time > -1)
				{
					if (Time.time > LB1Time)
					{
						LB1Time = -1;
						
						setTime(originalDayNight + 0.25f);
					}
				}

				if (LB2Time > -1)
				{
					if (Time.time > LB2Time)
					{
						LB2Time = -1;
						
						setTime(originalDayNight);
					}
				}

				if (LB3Time > -1)
				{
					if (Time.time > LB3Time)
					{
						LB3Time = -1;
						
						setTime(originalDayNight + 0.5f);
					}
				}
				
				if (LB4Time > -1)
				{
					if (Time.time > LB4Time)
					{
						LB4Time = -1;
						
						setTime(originalDayNight + 0.4f);
					}
				}
				
				if (LB5Time > -1)
				{
					if (Time.time > LB5Time)
					{
						LB5Time = -1;
						
						setTime(originalDayNight + 0.28f);
					}
				}
				
				if (LB6Time > -1)
				{
					if (Time.time > LB6Time)
					{
						LB6Time = -1;
						
						setTime(originalDayNight);
						
						lightningInProgress = false;
					}
				}
			}
		}
	}


	private float LB1Time = -1;
	private float LB2Time = -1;
	private float LB3Time = -1;
	private float LB4Time = -1;
	private float LB5Time = -1;
	private float LB6Time = -1;
	
	/// <summary>
	/// Cancels any pending flash steps and the scheduled strike, then restores the day skybox.
	/// </summary>
	public static void cleanup()
	{
		if (self != null)
		{
			self.LB1Time = -1;
			self.LB2Time = -1;
			self.LB3Time = -1;
			self.LB4Time = -1;
			self.LB5Time = -1;
			self.LB6Time = -1;
			self.nextStrikeTime = -1;
			setDay();
		}
	}
	
	public static DayNightManager self = null;

	public static void doLightning()
	{
		if (self != null)
		{
			self.doLightingBolt();
		}
	}
	
	void doLightingBolt()
	{
		SoundHandler.playClip(SoundHandler.self.clip_thunder, true, 1.0f);
		
		// At +0, 0.05, 0.2, 0.28, 0.34 and 0.38 s, brightness becomes original +0.25, original,
		// +0.5, +0.4, +0.28, then original. At that last step lightningInProgress clears.
		lightningInProgress = true;
		originalDayNight = dayNight;

		LB1Time = Time.time;
		LB2Time = Time.time + 0.05f;
		
		LB3Time = Time.time + 0.2f;
		LB4Time = Time.time + 0.28f;
		
		LB5Time = Time.time + 0.34f;
		LB6Time = Time.time + 0.38f;

		nextStrikeTime = -1;
	}

	public static void setNormalised(float inVal)
	{
		if (self != null)
		{
			float range = self.dayMax - self.dayMin;
			
			// Maps 0..1 onto dayMin..dayMax; with the defaults, 0.5 gives 0.625.
			float newVal = (inVal * range) + self.dayMin;

			setTime(newVal);
		}
	}

	public static void setTime(float inVal)
	{
		if (self != null)
		{
			// Any explicit set stops demo animation.
			self.demo = false;
			self.dayNight = inVal;
			
			self.updateValues();
		}
	}
	
	public void updateValues()
	{
		// The half list gets dayNight / 2, the full list gets dayNight as is, and the inverse list
		// gets 1 - dayNight. For example, 0.8 gives 0.4, 0.8 and 0.2.
		foreach (Material mat in halfList)
		{
			mat.SetFloat("_Lighting", dayNight * 0.5f);
		}
		
		foreach (Material mat in fullList)
		{
			mat.SetFloat("_Lighting", dayNight * 1.0f);
		}
		
		foreach (Material mat in inverseList)
		{
			mat.SetFloat("_Lighting", 1 - dayNight * 1.0f);
		}
	}

	public static void setNight()
	{
		if (self != null)
		{
			// In level 1 the first strike comes 5 s after night is set, rather than 20–40 s later.
			if (LevelManager.currentLevelID == 1)
			{
				self.nextStrikeTime = Time.time + 5.0f;
			}
			self.skyboxCam.material = self.nightMaterial;
		}
	}

	public static void setDay()
	{
		if (self != null)
		{
			self.skyboxCam.material = self.dayMaterial;
		}
	}


}
