/*
 * Holds the HUD objects behind a static self that is set in Start, and switches the gameplay HUD
 * on and off. showGameStuff shows the top text, the radar, velo and altimeter quads and the
 * controls, and hideEverything hides them again. The show and hide overloads set the active state
 * of the GameObject behind what they are given.
 */
using UnityEngine;

public class MooHud : MonoBehaviour
{
    public static MooHud self;

    public MooSubText topText;
    public GameObject radar_quad;
    public GameObject velo_quad;
    public GameObject altimeter_quad;
    public GameObject radarPlacement;
    public GameObject radarMap;
    static string lastTopText = "";

    void Start()
    {
        self = this;
    }

    public static void setText(string inString)
    {
        // Unchanged text is not reassigned; lastTopText is static and starts empty.
        if (lastTopText != inString)
        {
            self.topText.text = inString;
            lastTopText = inString;
        }
    }

    public static void showGameStuff(bool defaultMode = true)
    {
        show(self.topText);
        // Clearing the parent means radar_quad no longer inherits its former parent's activation
        // or movement.
        self.radar_quad.transform.parent = null;
        show(self.radar_quad);
        show(self.velo_quad);
        show(self.altimeter_quad);
        show(self.radarMap);
        if (defaultMode)
        {
            ControlHandler.showControls();
            ControlHandler.update_switches();
        }
    }

    public static void hideEverything(bool defaultMode = true)
    {
        // Unlike showGameStuff, this does nothing until Start has set self.
        if (self != null)
        {
            setText("");
            ControlHandler.hideControls((defaultMode == true));
            hide(self.radar_quad);
            hide(self.velo_quad);
            hide(self.altimeter_quad);
            hide(self.radarMap);
            // With defaultMode false, the top text, radar targets and Instructor hints are left as
            // they are.
            if (defaultMode)
            {
                MeshRadar.clearTargets();
                Instructor.hideAll(false);
                hide(self.topText);
            }
        }
    }

    public static void hide(GameObject o)
    {
        o.SetActive(false);
    }

    public static void hide(Transform  t)
    {
        t.gameObject.SetActive(false);
    }

    public static void hide(Component  c)
    {
        c.gameObject.SetActive(false);
    }

    public static void hide(MonoBehaviour  m)
    {
        m.gameObject.SetActive(false);
    }

    public static void show(GameObject o)
    {
        o.SetActive(true);
    }

    public static void show(Transform  t)
    {
        t.gameObject.SetActive(true);
    }

    public static void show(Component  c)
    {
        c.gameObject.SetActive(true);
    }

    public static void show(MonoBehaviour  m)
    {
        m.gameObject.SetActive(true);
    }

}
