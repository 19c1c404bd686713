/*
 * Holds shared source objects for the menus, such as a font source, and exposes itself as a
 * singleton. The self getter finds the object named a_moo_sources on first use, and Start claims
 * the slot if it is still empty; copyItem returns a clone of the given object.
 */
using UnityEngine;

public class Moo_Sources : MonoBehaviour {

    void Start()
    {
        if (self == null)
        {
            self = this;
        } else
        {

        }
    }

	public MooSubText button_font_source;
	public static GameObject copyItem(GameObject go) {
        return (GameObject)Instantiate(go);
	}
	
	private static Moo_Sources _self;
	public static Moo_Sources self {
		get {
			if (_self == null) {
				GameObject go = GameObject.Find("a_moo_sources");
				if (go) {
					_self = go.GetComponent<Moo_Sources>();		
				}
			}
			return _self;
		}
		set {
			_self = value;
		}
	}
}
