/*
 * Shows tutorial hints as text on a backdrop with a mascot and named arrows, plays a chime, and
 * hides the game controls and HUD until the hint ends. Everything goes through static methods that
 * reach the single scene instance in self. flash and setText put up the message, and FixedUpdate
 * counts it down until hideAllInstruction clears it. Timed hints also freeze the bike's rigidbody
 * and keep the text countdown paused, so a separate counter ends them and releases the bike.
 */
using UnityEngine;

/// <summary>
/// Static members depend on self, which is set in Start; static calls made before this component's
/// Start runs will find self null.
/// </summary>
public class Instructor : MonoBehaviour
{

    //This script signifies the corner the instructor is in, and controls its behavior

    //The master panel prefab with various text, arrow, and background objects.
    public GameObject backPanel;
    
    //The material of the spike strips when they give tips.
    public Material mat_loop_enabled;

    //The material of the spike strips when they are disabling the loop, obviously red. 
    public Material mat_loop_disabled;

    //The sub text button itself
    public MooSubText instructorText;

    //The little moo mascot, who becomes arrow guy.
    public GameObject arrow_dude;

    //All the arrows to point at random stuff:
    public GameObject[] arrowList;

    private int fixedFrameCount = 0;

    //Handling for if a tutorial hint notification should last forever (non-timed), or until the instructor gets bored to continue lesson
    public static bool indefinite = false;

    //Backup boolean to indefinite for less conflict/easier to read
    public static bool isFlashing = false;

    //adding a new manual update loop for individual class overhead, faster than before.
    private int frameCount = 0;

    //Allow the tutorial message to be twice normal time.
    public static bool doubleNextDuration = false;
	
    //True if ever a control is forcibly hidden, so that it is shown later.
    public static bool reshowControls = false;

    


    [HideInInspector]
    const bool caught = false; //This is probably easier to read than a magic number 0


    public static Instructor self;


    //The duration of the notification when its flashing normally.
    static int textDuration = 144;
    static string lastString = string.Empty;

    /// <summary>
    /// Fixed steps left on the current timed hint; -1 means no timed hint is running.
    /// </summary>
    private static int external_frame_count = -1;

    //Tutorial notifications also return to mainscreen hud after the time elapses, as well as disparing...

    //applies to first press of the notification, set higher for first tutorial to encourage action. 
    public int textCount = -1; //-1 is a flag/indicator to hide the panel and bg when instructions finish. 

    void Start()
    {
        self = this;
    }

    void Update()
    {
        frameCount++;
    }

    /// <summary>
    /// True only while an indefinite or timed hint is on screen, since hideAll clears both flags
    /// together.
    /// </summary>
    public static bool isBusy
    {
        get
        {
            return (isFlashing && indefinite);
        }
    }

    //managed in fixed update for conformance to rest of scene (and switch via esc menu)
    public void FixedUpdate()
    {
        // Returning early here freezes both countdowns while the pause menu is open, so hints do
        // not expire behind it.
        if (Moo_PauseMenu.inPauseMenu) return;

        if ( textCount > -1 ) //it should hide itself if this is -1, otherwise would show to start screen and stuff in limbo,
        {
            // Indefinite hints keep their count frozen, so only hideAll or the external counter
            // below can end them.
            if (!indefinite) textCount--;

            if (textCount == 20 && arrow_dude != null)
            {
                arrow_dude.gameObject.SetActive(false);
            }
            if (textCount == -1) //once it reaches -1 hide this whole thing.
            {
                hideAllInstruction();
            }
        }

        // flashTimed sets this counter; with the default 104 it reaches -1 after 105 fixed steps,
        // then hides the hint and unfreezes the bike.
        if (external_frame_count > -1)
        {
            external_frame_count--;
            if (external_frame_count == -1)
            {
                hideAllInstruction();

                if ( LevelScript.validState())Motorcycle_Controller.self.rigidbody.constraints = RigidbodyConstraints.None;
            }
        }
        else //Other, seperate externalFrame_handling 
        {
            fixedFrameCount++;
        }
    }

    public static void setText( string inString )
    {
        //reset and hide old messages
        hideAllInstruction();

        // hideAllInstruction above has already cleared any old hint, so when goodToGo is false the
        // screen is simply left empty.
        if (Motorcycle_Controller.goodToGo) //dont flash things if the user is in title or something.
        {
            //hook in and set a few things:
            Instructor.lastString = inString;
            // Doubling applies to one message only, because the flag is cleared as soon as it is
            // used; for example, 144 becomes 288.
            self.textCount = textDuration; //so it hides itself after flash
            if (doubleNextDuration)
            {
                doubleNextDuration = false;
                self.textCount *= 2;
            }

            //show new messages
            self.instructorText.wrapText = inString;
            self.instructorText.gameObject.SetActive(true);
            // An empty string still enables the text object but leaves the backdrop and mascot
            // hidden.
            if (inString != string.Empty)
            {
                self.backPanel.gameObject.SetActive(true);
                self.arrow_dude.gameObject.SetActive(true);
            }
        }
    }

    //Hide the notification, text, graphic, and background
    public static void hideAll( bool topOnly = false ) //top only keeps it flashing, bottom checks for controls resurface. 
    {
        // In the editor, a missing instance stops play with a log message; otherwise the self
        // accesses below would throw.
        if (Instructor.self == null && Persistent.inEditor)
        {
            Debug.LogError("Instructor must be enabled in heirarchy...");
            Debug.Break();
        }

        isFlashing = false;
        // Setting lastString to a placeholder lets flash show the same message again after it has
        // been hidden, because flash skips text equal to lastString.
        lastString = "...";
        indefinite = false;

        self.instructorText.text = string.Empty;
        self.instructorText.gameObject.SetActive(false);
        self.backPanel.gameObject.SetActive(false);
        self.arrow_dude.gameObject.SetActive(false);

        // An empty argument turns every arrow off.
        flashArrow("");

        Persistent.undoHintPause();
    }

    public static void cleanup()
    {
        reshowControls = false;
        hideAllInstruction(  );
    }

    public static void hideAllInstruction()
    {
        //some variables to check like timed or not
        hideAll(true);
        // Controls come back only if flash hid them; clearing the flag afterwards stops a later
        // hide from showing them a second time.
        if (reshowControls && Motorcycle_Controller.goodToGo)
        {
            ControlHandler.showControls(false);
            MooHud.showGameStuff(false);
        }
        reshowControls = false;
    }

    //flashes the hint on screen for the given number of fixed frames
    public static void flashTimed(string inString, int inDelay = 104, string inArrow = "")
    {
        // A timed hint is ignored while another hint is up, so it never replaces or shortens a
        // running one.
        if (LevelScript.validState() && !Instructor.isFlashing && !Instructor.indefinite)
        {
            flashIndefinite(inString, inArrow);
            external_frame_count = inDelay;
            //Also stop the bike if a timed hint is displayed.
            Motorcycle_Controller.self.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        }
    }

    //basically a default argument version with less parameter needs
    public static void flashIndefinite(string inString, string arrowString = "")
    {
        flash(inString, arrowString, true);
        // indefinite is set after flash, because flash's setText runs hideAll, which clears this
        // flag.
        indefinite = true;
        if (inString != string.Empty)
        {
            Persistent.doHintPause(false);
        }
    }

    //Toggle the appearins of the instructor item, set as flashing bool for the controller state machine/refire controls. 
    public static void flash(string inString, string arrowString = "", bool hideControls=false)
    {
        // Repeating the current message does not restart its timer, arrows or chime; it only
        // refreshes the flags below.
        if (inString != Instructor.lastString)
        {
            setText(inString);
            flashArrow(arrowString);
            SoundHandler.playClip(SoundHandler.self.clip_bing, true, 1.0f);
        }
        // Hiding happens after setText, because setText's hideAllInstruction would otherwise show
        // the controls again straight away.
        if (hideControls)
        {
            ControlHandler.hideControls(false); //toggle extra options, and lefthanded and csater permanence
            MooHud.hideEverything(false);
            Instructor.reshowControls = true;
        }
        Instructor.isFlashing = true;
    }


    //the arrows that point at random touch controls and things to encourage people to hit them. 
    public static void flashArrow(string inString)
    {
        // With no instance, no arrows change.
        if (self != null)
        {
            for (int a = 0; a < Instructor.self.arrowList.Length; a++)
            {
                if (Instructor.self.arrowList[a] != null)
                {
                    if (inString != string.Empty)
                    {
                        // Matching ignores case and tests whether the arrow's object name contains
                        // the argument, so one short key can light several arrows at once.
                        if (Instructor.self.arrowList[a].name.ToLower().Contains(inString.ToLower()))
                        {
                            Instructor.self.arrowList[a].gameObject.SetActive(true);
                        }
                        else
                        {
                            Instructor.self.arrowList[a].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        Instructor.self.arrowList[a].gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
