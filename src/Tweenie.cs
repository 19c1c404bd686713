/*
 * Drives one eased value from a start to an end over frames, passes it to a callback each Update,
 * then destroys its own GameObject. tween sets up a run. Update first eases in along a quarter
 * cosine, then swings around the end value with shrinking amplitude until the counter reaches 450.
 * setPos is a ready callback that writes the value to tweenable's x, y or uniform scale.
 */
using UnityEngine;

public class Tweenie : MonoBehaviour {

	private float startPos, endPos;
	public delegate void callBackMethod(float outParam);
	public callBackMethod callBack;

	public float initialDistance, counter, velo;
	public bool ticked, finished;

	public float outPos;
	public bool disabled;

	float speed = 4;

	public bool spriteMode;

	public GameObject tweenable;
	public bool scaleMode;

	public bool playSound;

	public string mTag = string.Empty;

	public static Tweenie makeTweenie() {
		GameObject tween = new GameObject();
		tween.AddComponent("Tweenie");

		Tweenie t = tween.GetComponent<Tweenie>();
		tween.name = "Tweener";

		return t;
	}

	bool instant;


	public int sign = 1;
	public bool xMode = true;

	// Use this for initialization
	void Start () {
	
	}

	public float sf = 10;
	
	// Update is called once per frame
	void Update () {

		if(callBack == null && tweenable == null) {
			disable();
			
		}
		
		if(spriteMode) {
			if(tweenable == null) {
				disable();
			}
		}
		
		if(!finished) {
			// Phase one: the counter climbs by speed toward 90 degrees while the cosine falls from
			// 1 to 0, so outPos moves from startPos to endPos; at speed 4 this takes 23 frames,
			// the last one clamped from 92 to 90.
			if(!ticked) {
				counter += speed;
				if(counter > 90) {
					ticked = true;
					counter = 90;
					velo = 10 * speed;
				}
				
				float pos = Mathf.Cos(counter*Mathf.PI/180f);
				
				outPos = endPos - pos * initialDistance;
				
				if(instant) {
					outPos = endPos;
					
				}
				
				
			} else {
				
				// Phase two: the counter rises twice as fast while velo, which starts at 10 times
				// speed, shrinks by 6% each frame; at speed 4 it reaches 450 after 45 frames.
				counter += 2 * speed;
				
				velo *= 0.94f;
				
				outPos = endPos + (Mathf.Cos(counter*Mathf.PI/180f) * velo * sign);
				if(instant) {
					outPos = endPos;
				}
				
				if(counter >= 900/2) {
					counter = 900/2;
					finished = true;
					
				}
				
				
			}
			
			
			
			if(callBack != null) {
				callBack(outPos);
			} else {
				disable();
			}
			
		} else {
			disable();
			
		}
		
		
	}
	
	/// <summary>
	/// Stops Update and destroys the GameObject after 0.2 seconds.
	/// </summary>
	public void disable() {
		if(this != null) {
			enabled = false;
			Destroy(gameObject, 0.2f);
		}
	}
	
	public void setPos(float inVal) {
		if(tweenable != null) {
			if(!scaleMode) {
				if(xMode) {
					tweenable.transform.localPosition = new Vector3(inVal, tweenable.transform.localPosition.y, tweenable.transform.localPosition.z);
				} else {
					// Vertical mode also floors x to a whole unit.
					tweenable.transform.localPosition = new Vector3(Mathf.Floor(tweenable.transform.localPosition.x), Mathf.Floor(inVal), tweenable.transform.localPosition.z);
				}
			} else {

				
				// Scale mode divides by sf, so a value of 10 with sf 10 gives scale 1.
				tweenable.transform.localScale = new Vector3(inVal / sf, inVal / sf, inVal / sf);
			}
		} else {
			disable();
		}
	}
	
	public void tween(float _startPos, float _endPos,
	                  callBackMethod _callBack,
	                  bool _rough = true, float _speed = 4, string _tag = "", bool _enabled = true) {
		
		
		startPos = _startPos;
		endPos = _endPos;
		speed = _speed;
		callBack = _callBack;
		mTag = _tag;
		
		initialDistance = endPos - startPos;
		
		velo = 0;
		counter = 0;
		
		// sign follows the direction of travel, is flipped when _rough is false, and sets which
		// side of endPos the swing in phase two starts on.
		if(initialDistance < 0) {
			sign = -1;
		} else {
			sign = 1;
		}
		
		if(!_rough) {
			sign *= -1;
		}
		
		ticked = false;
		finished = false;
		
		// Passing _enabled as false disables the tween at once, so no frames run.
		if(!_enabled) {
			disable();
		}
		
	}
	
}
