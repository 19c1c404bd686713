/*
 * Holds per-level settings in the scene and applies them once, on its first LateUpdate. It
 * registers the level load, sets the timer and applies brightness, rain and sky. It destroys
 * itself when no level has been selected.
 */
using UnityEngine;

public class DeleteTestStuff : MonoBehaviour
{
	public static DeleteTestStuff current;
	
	public bool enableRain = false;
	public bool enableLightning = false;

	public float dayNight = 1.0f;
	public bool skyNight = false;
	public bool skyDay = true;
	public bool timerImmediate = false;

	private bool didSet = false;

	void Start()
	{
		current = this;

		if (!LevelManager.has_selected_one_level)
		{
			Destroy(gameObject);
		}

	}

	void LateUpdate() 
	{
		if (!didSet)
		{
			didSet = true;

			LevelManager.RegisterLevelDidLoad();

			if (LevelManager.currentLevelID > 0)
			{
                // Level IDs are 1-based, so level 3 uses timeArray[2]. An out-of-range ID keeps
                // the previous timeAllowed.
                if (LevelManager.currentLevelID <= Motorcycle_Controller.timeArray.Length)
				{
					Motorcycle_Controller.timeAllowed = Motorcycle_Controller.timeArray[(LevelManager.currentLevelID - 1)];

					if (timerImmediate)
					{
						LevelScript.start_timer_immediately = true;
					}
				}
			}

			Motorcycle_Controller.timeLeft = Motorcycle_Controller.timeAllowed;

			DayNightManager.setNormalised(dayNight);
			CameraFollow2D.enableRain(enableRain);

			if (skyNight)
			{
				DayNightManager.setNight();
			}
			// If both sky flags are set, day wins because it is applied last.
			if (skyDay)
			{
				DayNightManager.setDay();
			}
		}
	}
}
