/*
 * Turns MooClick clicks into menu messages. Each frame, Update asks the MooClick for a completed
 * click and calls performClick. That plays a pop sound, then either passes global_ strings to
 * ControlHandler or walks up the parents to the nearest MooMenu and sends it functionString with
 * the button's string.
 */
using UnityEngine;


[RequireComponent (typeof(MooClick))]
public class MooButton : MonoBehaviour
{

    public bool isDebug;
    public MooClick myClick;
    [HideInInspector]
    public string functionString = "buttonPressed";
    //This is the function that will be sent to any receiving object (which should have this same one in it)

    public string myString;
    //The string defines how the script interacts with the communication between button and menu ( static function buttonPressed )

    public virtual void Start()
    {
        // Debug-only buttons remove themselves when debug buttons are off, and the return skips
        // the MooClick lookup.
        if (isDebug && !Persistent.debugButtons)
        {
            Destroy(gameObject);
            return;
        }
        myClick = this.GetComponent<MooClick>();
    }

    public virtual void Update()
    {
        if (myClick != null && myClick.clicked())
        {
           performClick();
        }
    }

    public virtual void performClick()
    {
        // An IndexOf result of 0 means myString starts with global_.
        if (myString.IndexOf("global_") == 0)
        {
            SoundHandler.playClip(SoundHandler.self.clip_pop, true);
            ControlHandler.buttonPressed(myString);
        }
        else
        {
            SoundHandler.playClip(SoundHandler.self.clip_pop, true);
            sendUpwards(gameObject, myString);
        }
    }

   /// <summary>
   /// -666 marks that no int was passed, so the string is sent; any other intVal is sent instead.
   /// The search stops at the first MooMenu found upward, or logs when it reaches the root.
   /// </summary>
   public void sendUpwards(GameObject go, string buttonString, int intVal = -666)
    {
        if (go != null)
        {
            if (go.GetComponent<MooMenu>())
            {
                if (intVal == -666)
                {
                    go.SendMessage(functionString, buttonString, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    go.SendMessage(functionString, intVal, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                if (go.transform.parent != null)
                {
                    sendUpwards(go.transform.parent.gameObject, buttonString, intVal);
                }
                else
                {
                    Debug.Log("message went nowhere: " + buttonString);
                }
            }
        }
    }
}
