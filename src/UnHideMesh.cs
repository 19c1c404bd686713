/*
 * Shows this object's renderer at startup, then disables itself.
 */
using UnityEngine;

public class UnHideMesh : MonoBehaviour {
	private void Start () {

		if(renderer) {
			renderer.enabled = true;
		}
		enabled = false;
	}
}
