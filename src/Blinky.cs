using UnityEngine;

public class Blinky : MonoBehaviour {

	private int frameCount;
	public int modulus=60;
	public int modOver=5;
	
	private MeshRenderer meshRenderer;
	private bool lastVisible;
	
	private int lastLev=-1;
	private bool rEnabled=true;
	
	// Use this for initialization
	public void Start () {
		meshRenderer=GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	public void FixedUpdate () {
		if(LevelManager.playing) {
			if(DeleteTestStuff.current!=null ) {
				if(lastLev != LevelManager.currentLevelID) { //turned off if level changes
					rEnabled=(DeleteTestStuff.current.dayNight!=1)?true:false;
					if(!rEnabled) {
						meshRenderer.enabled=false;
					}
				}
				frameCount++;
				if(rEnabled) {
				    bool visible=false;  //really weird flashing thing
					if(frameCount % modulus <modOver) {
						visible=true;
					}
					if(visible != lastVisible) { //only execute if there has been a change
						meshRenderer.enabled=visible;
					}
					lastVisible=visible;
					lastLev=LevelManager.currentLevelID;
				}
			}
		}
	}
}
