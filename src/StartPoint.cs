/*
 * Hides its own mesh when play starts and logs a warning; alternate is not read here.
 */
using UnityEngine;

public class StartPoint : MonoBehaviour {

	public bool alternate = false;

	void Awake() {
	}

	// Use this for initialization
	void Start () {
		GetComponent<MeshRenderer>().enabled = false;
		Debug.LogWarning("StartPoint - consider removing this class");
	}
	
	// Update is called once per frame
	void Update () {}
}
