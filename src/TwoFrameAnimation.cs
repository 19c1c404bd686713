/*
 * Swaps two child objects in turn, showing sub1 for about 31 frames and sub2 for about 21.
 */
using UnityEngine;

public class TwoFrameAnimation : MonoBehaviour {

	private int frameCount;
	private bool state;

	public GameObject sub1;
	public GameObject sub2;

	// Update is called once per frame
	void Update () {
		if (frameCount > 20) {
			state = !state;
			sub1.SetActive(state);
			sub2.SetActive(!state);

			frameCount = 0;
			if (state) {
				frameCount = -10;
			}
		}
		frameCount++;
	}
}
