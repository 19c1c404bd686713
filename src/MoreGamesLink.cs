/*
 * Copies the inspector-set URL into StaticBits.moreGamesURL on Start.
 */
using UnityEngine;

public class MoreGamesLink : MonoBehaviour {
	public string moreGamesURL = "https://play.google.com/store/apps/developer?id=Example+Studio";
	
	// Use this for initialization
	void Start () {
		StaticBits.moreGamesURL = moreGamesURL;
	}
}
