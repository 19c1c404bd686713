/*
 * Detects touches and mouse presses on this object's collider by raycasting from MooCam.cam.
 * anyFingersOver reports whether a pointer is on the collider now, records where it hit relative
 * to the collider's centre, and tracks which fingers started on it. clicked reports a completed
 * press and release. After each click, a countdown decremented in Update blocks further clicks for
 * 20 frames. The collider comes from this object in Start or from initialise.
 */
using UnityEngine;
using System.Collections.Generic;

//This gets clicked by the 'MooCam'

public class MooClick : MonoBehaviour
{

    public bool runOnGui;

    Collider myCollider;

    bool initialised;
    /// <summary>
    /// This is how many frames a click blocks the next one; Update counts clickTimer down to -1.
    /// </summary>
    int clickTimerMax = 20;
    int clickTimer;
    float castDist = 100;

    RaycastHit hitInfo;

    public float lastXPos;
    public float lastYPos;
    bool wasDownInside;
    int lastNumTouches;

    /// <summary>
    /// Holds the finger IDs that went down on this collider. With canDragOff they still count as
    /// over it after sliding off, until the touch ends or is cancelled.
    /// </summary>
    List<int> validFingers = new List<int>();

    void Start()
    {
        if (!initialised)
        {
            Collider tempCollider = gameObject.GetComponent<Collider>();
            if (tempCollider != null)
            {
                initialise(tempCollider);
            }
        }
    }

    public void initialise(Collider inCollider)
    {
        myCollider = inCollider;
        initialised = true;
    }

    void Update()
    {
        if (initialised)
        {
            if (clickTimer > -1)
            {
                clickTimer--;
            }
        }
    }

    public bool anyFingersOver(bool canDragOff = false)
    {
        // Takes the touch path on iPhone and Android builds, or on any platform while touches
        // exist; otherwise it reads the left mouse button.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Input.touchCount > 0)
        {
            //mobile

            foreach (Touch t in Input.touches)
            {
                if (t.phase != TouchPhase.Canceled && t.phase != TouchPhase.Ended)
                {
                    Ray ray = MooCam.cam.ScreenPointToRay(t.position);

                    if (Physics.Raycast(ray, out hitInfo, castDist))
                    {

                        if (hitInfo.collider == myCollider)
                        {
                            calculateHitInfo(hitInfo);
                            if (!validFingers.Contains(t.fingerId))
                            {
                                validFingers.Add(t.fingerId);
                            }
                            // Returns on the first touch over the collider, so later touches in
                            // this call are not examined, added or removed.
                            return true;
                        }
                        
                    }

                    // A finger that began on the collider still counts when dragging off is
                    // allowed.
                    if(canDragOff && validFingers.Contains(t.fingerId))
                    {
                       
                        return true;
                    }
                }
                else
                {
                   if(validFingers.Contains(t.fingerId))
                   {
                        validFingers.Remove(t.fingerId);
                   }
                }
            }
        }
        else
        {
            // On the mouse path, stored finger IDs are dropped so that stale touches cannot count
            // later.
            if(validFingers.Count > 0)
            {
                validFingers.RemoveRange(0,validFingers.Count);
            }
            if (Input.GetMouseButton(0))
            {
                Ray ray = MooCam.cam.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hitInfo, castDist))
                {
                    if (hitInfo.collider == myCollider)
                    {
                        calculateHitInfo(hitInfo);
                        return true;
                    }
                }
            }
        }
        return false;
    }

   bool had_period_where_no_fingers_down = false;

    public bool clicked()
    {
        if (myCollider == null) return false;

        //We wait for the finger to be let up before allowing a button to be pressed: this solves a problem that many buttons on many screens might get triggered if you press on a button that
        //appears on a screen then changes pretty quickly afterwards.
        if (!had_period_where_no_fingers_down)
        {
            // The flag is set once and never cleared, so this wait applies only to the first calls
            // after the component is created.
            had_period_where_no_fingers_down = !anyFingersOver();
        }
        else
        {

            // During the post-click countdown, any press in progress is also forgotten.
            if (clickTimer > -1)
            {
                wasDownInside = false;
                return false;
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                //mobile
                bool wasAbsentAllFingers = true;
                int numNow = Input.touches.Length;
                foreach (Touch t in Input.touches)
                {
                    Ray touchRay = MooCam.cam.ScreenPointToRay(t.position);

                    if (Physics.Raycast(touchRay, out hitInfo, castDist))
                    {
                        if (hitInfo.collider == myCollider)
                        {
                            wasAbsentAllFingers = false;
                        }
                    }
                }

                if (!wasAbsentAllFingers)
                {
                    wasDownInside = true;
                }
                // A mobile click counts when the touch count drops after a finger has been on the
                // collider. With two touches, one on the button, lifting either gives numNow 1
                // below lastNumTouches 2 and returns true.
                if (wasDownInside && lastNumTouches > numNow)
                {
                    wasDownInside = false;
                    lastNumTouches = numNow;
                    clickTimer = clickTimerMax;
                    return true;
                }
                else
                {
                    if (wasAbsentAllFingers)
                    {
                        wasDownInside = false;
                    }
                }
                lastNumTouches = numNow;
                return false;
            }

            // On desktop a click needs both the button-down and button-up frames over the
            // collider. Moving off in between clears wasDownInside.
            Ray ray = MooCam.cam.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hitInfo, castDist))
            {
                if (hitInfo.collider == myCollider)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        wasDownInside = true;
                    }
                    if (Input.GetMouseButtonUp(0))
                    {
                        if (wasDownInside)
                        {
                            wasDownInside = false;
                            clickTimer = clickTimerMax;
                            return true;
                        }
                        wasDownInside = false;
                    }
                    return false;
                }
            }
            wasDownInside = false;
            return false;
        }
        return false;
    }

    /// <summary>
    /// Converts the hit point to X and Y offsets from the centre of the collider's world bounds,
    /// each from -0.5 to 0.5. Bounds x 2 to 6 hit at x 5 give (5 - 2) / 4 - 0.5 = 0.25.
    /// </summary>
    void calculateHitInfo(RaycastHit hitInfo)
    {
        float xMin = hitInfo.collider.bounds.min.x;
        float xMax = hitInfo.collider.bounds.max.x;
        float yMin = hitInfo.collider.bounds.min.y;
        float yMax = hitInfo.collider.bounds.max.y;
        float xPos = hitInfo.point.x;
        float yPos = hitInfo.point.y;

        float xLen = xMax - xMin;
        float yLen = yMax - yMin;

        xPos -= xMin;
        yPos -= yMin;

        float xAdd = xPos / xLen;
        float yAdd = yPos / yLen;

        xAdd -= 0.5f;
        yAdd -= 0.5f;

        lastXPos = xAdd;
        lastYPos = yAdd;
    }
}
