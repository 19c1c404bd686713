using UnityEngine;

public class NumPlaysConditional : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(LevelManager.numPlays > 2 && LevelManager.hasFinishedTutorial){
			Destroy(this.transform.gameObject);	
		}
	}
}
