/*
 * Keeps its GameObject alive across scene loads, marking it in both Awake and Start.
 */
using UnityEngine;

public class StayWithMeForever : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		DontDestroyOnLoad(this.gameObject);

	}

	void Awake() {
		DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
