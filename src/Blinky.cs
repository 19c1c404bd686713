using UnityEngine;

public class Blinky : MonoBehaviour {

	private int frameCount;
	public int modulus=60;
	public int modOver=5;
	
	private MeshRenderer bubbles;
	private bool lastBubbleFun;
	
	private int lastLev=-1;
	private bool rEnabled=true;
	
	// Use this for initialization
	public void Start () {
		bubbles=GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	public void FixedUpdate () {
		if(LevelManager.playing) {
			if(DeleteTestStuff.current!=null ) {
				if(lastLev != LevelManager.currentLevelID) { //turned off if level changes
					rEnabled=(DeleteTestStuff.current.dayNight!=1)?true:false;
					if(!rEnabled) {
						bubbles.enabled=false;
					}
				}
				frameCount++;
				if(rEnabled) {
				    bool bubbleFun=false;  //really weird flashing thing
					if(frameCount % modulus <modOver) {
						bubbleFun=true;
					}
					if(bubbleFun != lastBubbleFun) { //only execute if there has been a change
						bubbles.enabled=bubbleFun;
					}
					lastBubbleFun=bubbleFun;
					lastLev=LevelManager.currentLevelID;
				}
			}
		}
	}
}
