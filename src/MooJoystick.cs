/*
 * Turns pointer input on a MooClick into a joystick value. Each frame it checks whether a finger
 * is over the pad and tracks the finger's offset from offsetX and offsetY. It clamps that offset
 * to plus or minus 0.5 and moves innerBit to show it. pos exposes the value doubled, so it spans
 * -1 to 1. Sticks that are not vertical-only also low-pass filter the accelerometer to flag
 * shakes, which wasShaken reports once.
 */
using UnityEngine;

public class MooJoystick : MonoBehaviour
{
    public MooClick myClick;
    public GameObject innerBit;
    public static bool lockHorz;
    public bool verticalOnly;
    public bool fingerDown;
    bool last_FingerDown;
    float xPos;
    float yPos;
    public float offsetX, offsetY;
    bool lastTiltEnabled;

    void Start()
    {
        myClick = GetComponent<MooClick>();
    }

    /// <summary>
    /// pos doubles the stored values, so xPos 0.5 reads as 1; setting pos halves them back.
    /// </summary>
    public Vector2 pos
    {
        get
        {
            return new Vector2(xPos * 2f, yPos * 2f);
        }
        set
        {
            xPos = value.x * 0.5f;
            yPos = value.y * 0.5f;
        }
    }


    /// <summary>
    /// Sets the stored vertical value to 0.5 (pos.y 1), or to 0 with halfway.
    /// </summary>
    public void pushup(bool halfway = false)
    {
        if (halfway)
        {
            yPos = 0 ;
        }
        else
        {
            yPos = 0.5f;
        }
    }

    public void reset()
    {
        // Vertical-only sticks rest at the bottom, -0.5 (pos.y -1).
        if (verticalOnly)
        {
            yPos = -0.5f;
        }
        else
        {
            yPos = 0;
        } xPos = 0;
    }

    static float accelerometerUpdateInterval = 1.0f / 60.0f;

    static float lowPassKernelWidthInSeconds = 1.0f;
    static float shakeDetectionThreshold = 1.0983039f;

    /// <summary>
    /// The blend factor is 1/60 here, so the filtered average moves 1/60 of the way to each new
    /// reading.
    /// </summary>
    float lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;

    Vector3 lowPassValue = Vector3.zero;

    Vector3 acceleration = Vector3.zero;
    Vector3 deltaAcceleration = Vector3.zero;
    void FixedUpdate()
    {
    }

    bool shakePending;

    void Update()
    {
       if(!verticalOnly) checkShake();
        if (myClick != null && innerBit != null)
        {
            fingerDown = myClick.anyFingersOver(true);

            // On the first frame of a touch on a free stick, the hit point becomes the zero, so
            // the stick moves relative to where the finger landed.
            if(fingerDown && !last_FingerDown && !verticalOnly)
            {
                offsetX = myClick.lastXPos;
                offsetY = myClick.lastYPos;
            }

            if (fingerDown)
            {
                // Free sticks start tracking on the frame after the touch; vertical-only sticks
                // track from the first frame.
                if(last_FingerDown || (!last_FingerDown && verticalOnly))
                {
                    // Free sticks double the finger's travel: moving 0.2 of the pad from the
                    // landing point gives 0.4, and 0.3 gives 0.6, clamped to 0.5.
                    float speed = 1;
                    if(!verticalOnly)
                    {
                        speed = 2;
                    }
                    float tempX = myClick.lastXPos - offsetX;
                    float tempY = myClick.lastYPos - offsetY;
                    tempX *= speed;
                    tempY *= speed;

                tempX = Mathf.Clamp(tempX, -0.5f, 0.5f);
                tempY = Mathf.Clamp(tempY, -0.5f, 0.5f);
                xPos = tempX;
                yPos = tempY;
                if(verticalOnly)
                {
                    tempX = 0;
                    xPos = 0;
                }
                // lockHorz is static, so it zeroes vertical movement on every free stick at once.
                if(!verticalOnly && lockHorz)
                {
                    tempY = 0;
                    yPos = 0;
                }
                }
            }

            float tempBoostX = 0;
            float tempBoostY = 0;

            // With tilt off and no finger down, a free stick returns to the centre at once.
            if (!ControlHandler.tilt_enabled && !fingerDown && !verticalOnly)
            {
                if (tempBoostY == 0) yPos += (0 - yPos) / 10f;
               
                if (tempBoostX == 0) xPos += (0 - xPos) / 10f;
                xPos = 0;
                yPos = 0;

            }

            if (verticalOnly)
            {
                yPos = Mathf.Clamp(yPos, -0.5f, 0.5f);
                // Vertical-only knobs are drawn at 0.9 of their value.
                innerBit.transform.localPosition = new Vector3(xPos * 0.9f, yPos * 0.9f, innerBit.transform.localPosition.z);
            }
            else
            {
                innerBit.transform.localPosition = new Vector3(xPos, yPos, innerBit.transform.localPosition.z);
            }

            // The knob's renderer and the collider are toggled only when tilt_enabled changes, and
            // they stay hidden while tilt is on.
            if(lastTiltEnabled != ControlHandler.tilt_enabled && !verticalOnly)
            {
                innerBit.renderer.enabled = !ControlHandler.tilt_enabled;
                 collider.enabled = !ControlHandler.tilt_enabled;
            }
            lastTiltEnabled = ControlHandler.tilt_enabled;

            last_FingerDown = fingerDown;
        }

    }

    private void checkShake()
    {
        acceleration = Input.acceleration;

        // Lerp keeps a slow average of acceleration. Subtracting it leaves the sudden part, whose
        // squared length is compared with the threshold.
        lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);

        deltaAcceleration = acceleration - lowPassValue;

        if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
        {
            Debug.Log("Shake event!");
            shakePending = true;
        }
    }
    /// <summary>
    /// Reading wasShaken clears the flag, so each detected shake is reported to one read only.
    /// </summary>
    public bool wasShaken
    {
        get
        {
            if (shakePending == true)
            {
                shakePending = false;
                return true;
            }
            return false;
        }
    }
}
