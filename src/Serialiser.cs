/*
 * Stores int, float and string arrays in PlayerPrefs as one key per element, named prefix plus
 * list name plus index, and reads them back by probing those keys. Each serialise call writes
 * every element, deletes the keys that a longer list left above them, and then saves PlayerPrefs,
 * even after a null-array warning. Each load rebuilds
 * the array up to the highest index it finds. UnitTest round-trips one list of each type and logs
 * the lengths.
 */
using UnityEngine;

public class Serialiser : MonoBehaviour {

	/// <summary>
	/// Every key starts with this, so changing it hides all lists saved under the old value; for
	/// example, element 3 of intsOne lives at beta_01_intsOne3.
	/// </summary>
	public static string prefix = "beta_01_";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	static void warn(string inString) {
		Debug.LogError("Serialiser - " + inString);
	}

	static void deleteFrom(string inName, int start) {
		for (int i=start; PlayerPrefs.HasKey(prefix + inName + i); i++) {
			PlayerPrefs.DeleteKey(prefix + inName + i);
		}
	}
	
	
	public static void UnitTest() {
		string s = string.Empty;
		serialiseIntArray("intsOne", new int[]{0,1,2,3,4,5,6,7,8,9,4,4,4,7,4});
		int[] ints = loadIntArray("intsOne");
		s = "Length: " + ints.Length + ":: ";
		for(int i=0; i<ints.Length; i++) {
			s += "| " + ints[i] + " |";
		}
		Debug.Log("ints: " + s);
		
		
		serialiseFloatArray("floatsOne", new float[]{9,8,7,6,5,4,3,2,1,0,4,4,7,4});
		float[] floats = loadFloatArray("floatsOne");
		s = "Length: " + floats.Length + ":: ";
		for(int i=0; i<floats.Length; i++) {
			s += "| " + floats[i] + " |";
		}
		Debug.Log("floats: " + s);
		
		
		serialiseStringArray("stringsOne", new string[]{"nine","eight","seven","six","five","four","three","two","one","zero","four","four","seven","four"});
		string[] strings = loadStringArray("stringsOne");
		s = "Length: " + strings.Length + ":: ";
		for(int i=0; i<strings.Length; i++) {
			s += "| " + strings[i] + " |";
		}
		Debug.Log("strings: " + s);
		
		
		
		
		
		// Only the lengths are compared, against the sizes of the three arrays written above.
		if (ints.Length == 15 && floats.Length == 14 && strings.Length == 14) {
			Debug.Log ("Unit test probably passed");
		} else {
			Debug.Log ("Unit test probably failed");
		}
		
	}
	
	/// <summary>
	/// Scans indices 0 to max-1 and keeps the highest one present, and the result holds that many
	/// entries plus one. So keys 0, 1 and 4 give a length-5 array with zeros at 2 and 3, and no
	/// keys give an empty array. Elements at index max or above are never read.
	/// </summary>
	public static int[] loadIntArray(string inName, int max = 255, int defaultValue = -1) {
		int[] temp = new int[max];
		int count = -1;
		for (int i=0; i<max; i++) {
			string path = prefix + inName + i;
			if (PlayerPrefs.HasKey(path)) {
				count = i;
				temp[i] = PlayerPrefs.GetInt(path, defaultValue);
			}
		}
		
		int[] outInts = new int[count+1];
		for (int i=0; i<count+1; i++) {
			outInts[i] = temp[i];
		}
		temp = null;
		
		return outInts;
	}
	
	public static float[] loadFloatArray(string inName, int max = 255, float defaultValue = -1f) {
		float[] temp = new float[max];
		int count = -1;
		for (int i=0; i<max; i++) {
			string path = prefix + inName + i;
			if (PlayerPrefs.HasKey(path)) {
				count = i;
				temp[i] = PlayerPrefs.GetFloat(path, defaultValue);
			}
		}
		
		float[] outFloats = new float[count+1];
		for (int i=0; i<count+1; i++) {
			outFloats[i] = temp[i];
		}
		temp = null;
		
		return outFloats;
	}
	
	/// <summary>
	/// Gaps below the highest stored index come back as null here.
	/// </summary>
	public static string[] loadStringArray(string inName, int max = 255, string defaultValue = "empty") {
		string[] temp = new string[max];
		int count = -1;
		for (int i=0; i<max; i++) {
			string path = prefix + inName + i;
			if (PlayerPrefs.HasKey(path)) {
				count = i;
				temp[i] = PlayerPrefs.GetString(path, defaultValue);
			}
		}
		
		string[] outStrings = new string[count+1];
		for (int i=0; i<count+1; i++) {
			outStrings[i] = temp[i];
		}
		temp = null;
		
		return outStrings;
	}
	
	public static void serialiseIntArray(string inName, int[] inInts) {
		if (inInts != null) {
			for (int i=0; i<inInts.Length; i++) {
				string path = prefix + inName + i;
				PlayerPrefs.SetInt(path, inInts[i]);
			}
			deleteFrom(inName, inInts.Length);
		} else {
			warn("Attempt to serialise null int array");
		}
		PlayerPrefs.Save();
	}
	
	public static void serialiseFloatArray(string inName, float[] inFloats) {
		if (inFloats != null) {
			for (int i=0; i<inFloats.Length; i++) {
				string path = prefix + inName + i;
				PlayerPrefs.SetFloat(path, inFloats[i]);
			}
			deleteFrom(inName, inFloats.Length);
		} else {
			warn("Attempt to serialise null float array");
		}
		PlayerPrefs.Save();
	}
	
	public static void serialiseStringArray(string inName, string[] inStrings) {
		if (inStrings != null) {
			for (int i=0; i<inStrings.Length; i++) {
				string path = prefix + inName + i;
				PlayerPrefs.SetString(path, inStrings[i]);
			}
			deleteFrom(inName, inStrings.Length);
		} else {
			warn("Attempt to serialise null string array");
		}
		PlayerPrefs.Save();
	}

}	
