/*
 * Turns this object's camera off once Persistent.inBackScreen is set, and never turns it back on.
 */
using UnityEngine;

public class HideInBackScreen : MonoBehaviour {
    void FixedUpdate()
    {
        if (Persistent.inBackScreen && camera && camera.enabled) {
            camera.enabled = false;
        }
    }
}
