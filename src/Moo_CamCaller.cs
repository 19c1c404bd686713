/*
 * Before each render of its camera, refreshes static screen size and ratio values that other code
 * can read. Outside play mode it also pushes the screen size to every MooCamPosHorz, so layouts
 * update in the editor.
 */
using UnityEngine;

/* What does this do? Calls MooCamPosHorz on preRender */
[ExecuteInEditMode]
public class Moo_CamCaller : MonoBehaviour {
	public static float screenWidth = 1024;
	public static float screenHeight = 768;
	public static float screenRatio = 1f;
	public static float adjustedRatio = 1f;
	
	void OnPreRender() {
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		screenRatio = (screenWidth / screenHeight);
		// The aspect ratio is scaled by 0.75, so 1024x768 gives 1.0 and 1920x1080 gives about
		// 1.33; the fields are floats, so the division is not truncated.
		adjustedRatio = (screenWidth * 0.75f) / (screenHeight);
	
		if(!Application.isPlaying){
			MooCamPosHorz[] mooPoses = FindObjectsOfType(typeof(MooCamPosHorz))as MooCamPosHorz[];
			foreach(MooCamPosHorz m in mooPoses){
				m.setScreenPoint(Screen.width,Screen.height);
			}
		}
	}
}
