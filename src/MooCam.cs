/*
 * Publishes the camera that MooClick raycasts through as static self and cam, and logs an error if
 * a second instance starts.
 */
using UnityEngine;

public class MooCam : MonoBehaviour
{

    public static MooCam self;
    public static Camera cam;

    void Start()
    {
        if(self != null)
        {
            Debug.LogError("More than one MooCam in scene");
        }
        self = this;
        cam = this.GetComponent<Camera>();
    }

    void Update()
    {

    }
}
