/*
 * Empty behaviour; its Start and Update hooks do nothing.
 */
using UnityEngine;

public class ScreenStats : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
}
