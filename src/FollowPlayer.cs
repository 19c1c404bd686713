/*
 * While a level is playing and Motorcycle_Controller.self exists and has not crashed, keeps this
 * object yTarg units above that object, looking straight down and turned to its yaw.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    public float yTarg = 5f;

    void Start()
    {
    }

    void Update()
    {
        if (Motorcycle_Controller.self != null && LevelManager.playing && !Motorcycle_Controller.hasCrashed)
        {
            transform.position = new Vector3(Motorcycle_Controller.self.transform.position.x, Motorcycle_Controller.self.transform.position.y + yTarg, Motorcycle_Controller.self.transform.position.z);
            // An X angle of 90 tips the forward axis straight down, and Y copies the followed
            // object's yaw so the view turns with it.
            transform.localEulerAngles = new Vector3(90, Motorcycle_Controller.self.getYawDegrees(), 0);
        }
    }
}
