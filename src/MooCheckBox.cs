/*
 * Toggle button that flips its state on click, swaps its mesh to match, plays a pop sound and
 * sends its string with an _on or _off suffix.
 */
using UnityEngine;

public class MooCheckBox : MooButton
{
    public bool myState;

    public Mesh mesh_on, mesh_off;

    public override void performClick()
    {

        setState(!myState);

        string send = myString + ((myState == true) ? ("_on") : ("_off"));

		// Strings starting with global_ go to ControlHandler and others are sent upward; for
		// example, global_music switched on sends global_music_on.
		if(this.myString.IndexOf("global_") == 0) {
			SoundHandler.playClip(SoundHandler.self.clip_pop, true, 1f);
			ControlHandler.buttonPressed(send);
		} else {
			SoundHandler.playClip(SoundHandler.self.clip_pop, true, 1f);
			sendUpwards(this.gameObject, send, -666);
		}

    }

    public void setState(bool inState)
    {
        myState = inState;

        GetComponent<MeshFilter>().sharedMesh = ((myState == true) ? mesh_on : mesh_off);
    }
}
