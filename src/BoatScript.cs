/*
 * Moves and turns every started boat in a shared static list when staticUpdate is called, and
 * cleanup puts each boat back at its starting pose.
 */
using UnityEngine;

using System.Collections.Generic;

public class BoatScript : MonoBehaviour {

	public static List<BoatScript> boats=new List<BoatScript>();
	
	public float speed=1;
	public float angle=1;
	
	private Vector3 startPos;
	private Vector3 startAng;
	
	public static void staticUpdate() {
		foreach(BoatScript b in boats) {
			b.tick();
		}
	}
	
	public static void cleanup() {
		foreach(BoatScript b in boats) {
			b.resetMe();
		}
	}
	
	public void resetMe() {
		this.transform.position=startPos;
		this.transform.localEulerAngles=startAng;
	}
	public void Start() {
		startPos=this.transform.position;
		startAng=this.transform.localEulerAngles;
		boats.Add(this);
	}
	
	/// <summary>
	/// Speed and angle are per second through deltaTime; for example, an angle of 10 turns the boat
	/// 10 degrees a second.
	/// </summary>
	public void tick() {
		this.transform.position+=this.transform.forward * speed * Time.deltaTime;
		this.transform.localEulerAngles+=Vector3.up * angle * Time.deltaTime;
	}
}
