/*
 * Eases this object toward the point given to setTarget by a share of the remaining distance each
 * frame, and stays still until setTarget is first called.
 */
using UnityEngine;

public class Lerper : MonoBehaviour
{

    bool initialised;
    Vector3 targetPoint = Vector3.zero;

    void Start()
    {
    }

    void Update()
    {
        if (initialised)
        {
            transform.position += (targetPoint - transform.position) * 2 * Time.deltaTime;
        }
    }

    public void setTarget(Vector3 inTarg)
    {
        targetPoint = inTarg;
        initialised = true;
    }
}
