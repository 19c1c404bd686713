/*
 * Holds the game's airport, airplane and upgrade catalogues in static lists and picks random
 * flight routes between airports. init fills the lists, and the lookup methods treat each list
 * position as the entry's ID. setRandomFlightPlan draws a pair through getUniqueFlightPlan and
 * getRandomUnlockedAirport, maps it through a route table to named start and end marker objects in
 * the scene, and returns the distance between the two airports' markers. The scene instance only
 * serves as the self singleton and holds the preview materials. Static methods that need self log
 * an error and return a default when it is unset.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirportManager : MonoBehaviour {
	
	/// <summary>
	/// Set by the first Start to run; later instances log an error and leave it unchanged.
	/// </summary>
	public static AirportManager self;
	
	/// <summary>
	/// Lookups index these lists by position, so an entry's ID must equal its position for
	/// airportFromID and the others to return the matching entry.
	/// </summary>
	public static List<Airport> airports = new List<Airport>();
	public static List<Airplane> airplanes = new List<Airplane>();
	public static List<Upgrade> upgrades = new List<Upgrade>();
	
	/// <summary>
	/// Set by setRandomFlightPlan to the chosen pair, and null after reset or when a lookup there
	/// fails.
	/// </summary>
	public static Airport startAirport = null;
	public static Airport endAirport = null;
	
	/// <summary>
	/// Reads and writes UpgradeManager's selection, so both classes share one value.
	/// </summary>
	public static int selectedAirplaneId {
		get {return UpgradeManager.selectedAirplane;}
		set {UpgradeManager.selectedAirplane = value;}
	}
	
	public static Airplane selectedAirplane {
		// Null, with an error, when the selected ID is not a valid list position.
		get {return airplaneFromId(UpgradeManager.selectedAirplane);}
	}
	
	public static GameObject currentStartPoint;
	public static GameObject currentEndPoint;
	public static GameObject currentWindPoint;
	
	/// <summary>
	/// Maps the selected airplane ID to a name; IDs outside 0-4 fall back to the same name as ID 0.
	/// </summary>
	public static string airplaneString {
		get {
			switch (selectedAirplaneId) {
			case 0:
				return "plane_jet";
			case 1:
				return "plane_BAE146";
			case 2:
				return "plane_707";
			case 3:
				return "plane_a320";
			case 4:
				return "plane_747";
			default:
				return "plane_jet";
			}
		}
	}

	public Material[] previewMaterials;
	
	/// <summary>
	/// Selects the _b start marker variant; it is cleared at the start of each setRandomFlightPlan
	/// and set there only by the route table.
	/// </summary>
	private static bool use_alternate_start_point=false;
	
	public void Start () {
		if (self == null) {
			self = this;
		} else {
			Debug.LogError("AirportManager: Duplicate instance");
		}
	}
	
	/// <summary>
	/// Distance from the last successful setRandomFlightPlan; a failed plan leaves the previous
	/// value in place.
	/// </summary>
	public static float last_flight_distance=0;
	
	/// <summary>
	/// Turns camera wind on only when the scene contains an object with the wind-point name, so
	/// call it after a level's objects exist.
	/// </summary>
	public static void findPoints() {
		currentWindPoint=GameObject.Find ("area_windPoint");
		if (currentWindPoint != null) {
			CameraFollow2D.enableWind(true);
		} else {
			CameraFollow2D.disableWind();
		}
	}
	
	/// <summary>
	/// Clears the lists in place, so any other holder of these list objects sees the new contents.
	/// </summary>
	public static void init() {
		airports.Clear();
		airplanes.Clear();
		upgrades.Clear();

		// Airports 0-2 are owned from the start; the rest open new routes
		new Airport(0, "Harbour Field", 0, 0, "Your home field by the harbour.");
		new Airport(1, "Riverside", 0, 0, "A busy strip beside the river.");
		new Airport(2, "Lakeside", 0, 0, "A quiet field on the lake shore.");
		new Airport(3, "Hilltop", 15000, 10, "A high runway above the town.");
		new Airport(4, "Island Field", 30000, 20, "Flights out over the sea.");
		new Airport(5, "Valley Airport", 75000, 30, "A long approach down the valley.");
		new Airport(6, "Metro International", 150000, 40, "The big city hub.");
		new Airport(7, "Coastal Airport", 300000, 50, "The far end of the map.");

		// In the order of airplaneString
		new Airplane(0, "Business Jet", 0, 0, "A small jet for a handful of passengers.");
		new Airplane(1, "Regional Jet", 25000, 15, "Four quiet engines for short hops.");
		new Airplane(2, "Classic Airliner", 120000, 30, "The old workhorse of the long routes.");
		new Airplane(3, "Narrow-body Airliner", 400000, 45, "A modern airliner for busy routes.");
		new Airplane(4, "Jumbo Jet", 1000000, 60, "Two decks and room for everyone.");

		// In-flight entertainment
		new Upgrade(0, "Magazines", 0, 5, "Something to read on the way.");
		new Upgrade(1, "Headphones", 12000, 10, "Music and radio at every seat.");
		new Upgrade(2, "Overhead Screens", 40000, 20, "Films on screens above the aisle.");
		new Upgrade(3, "Seat-back Screens", 100000, 30, "A screen for every passenger.");
		new Upgrade(4, "On-board Wi-Fi", 250000, 45, "Passengers stay online all flight.");
		new Upgrade(5, "Games Consoles", 500000, 60, "Games at every seat.");
	}
	
	/// <summary>
	/// Straight-line distance between the two airports' scene markers, in world units. Any missing
	/// airport or marker logs a message and yields 0, which callers can't tell apart from a
	/// zero-length route.
	/// </summary>
	public static float distanceBetweenAirports(int inFirstIndex, int inSecondIndex) {
		Airport startAirport = airportFromID(inFirstIndex);
		Airport endAirport = airportFromID(inSecondIndex);
		
		if(startAirport!=null) {
			if(endAirport!=null) {
				if(startAirport.myGameObject!=null) {
					if(endAirport.myGameObject!=null) {
						return (startAirport.myGameObject.transform.position - endAirport.myGameObject.transform.position).magnitude;
					} else {
						Debug.Log("distanceBetweenAirports: second airport has no attached marker");
					}
				} else {
					Debug.Log("distanceBetweenAirports: first airport has no attached marker");
				}
			} else {
				Debug.Log("distanceBetweenAirports "+inFirstIndex+","+inSecondIndex+" Could not locate second index");
			}
		} else {
			Debug.Log("distanceBetweenAirports "+inFirstIndex+","+inSecondIndex+" Could not locate first index");
		}

		return 0;
	}
	
	/// <summary>
	/// Unlike init, this swaps in fresh empty lists, so code still holding the old lists keeps the
	/// old entries; it also forgets the chosen start and end airports.
	/// </summary>
	public static void reset() {
		airports=new List<Airport>();
		airplanes=new List<Airplane>();
		upgrades=new List<Upgrade>();
		
		startAirport=null;
		endAirport=null;
	}
	
	/// <summary>
	/// Valid IDs run from 0 to previewMaterials.Length - 1; a missing singleton, a missing array or
	/// an out-of-range ID logs an error and returns null.
	/// </summary>
	public static Material getPreviewMaterial(int inID) {
		if(self!=null) {
			if(self.previewMaterials!=null) {
				if(inID >=0 && inID<self.previewMaterials.Length) {
					return self.previewMaterials[inID];
				} else {
					Debug.LogError("Airport Manager can't return preview material - Array index out of bounds "+inID);
				}
			} else {
				Debug.LogError("Airport Manager can't return preview material - No materials have been specified");
			}
		} else {
			Debug.LogError("Airport Manager can't return material - Airport manager not initalised");
		}
		return null;
	}
	/// <summary>
	/// Turns a side index 0-3 (N, E, S, W) into the suffix of an end marker name; any other value
	/// gets the default suffix.
	/// </summary>
	private static string endToString(int inVal) {
		
		switch (inVal) {
		case 0:
			return "_n";
		case 1:
			return "_e";
		case 2:
			return "_s";
		case 3:
			return "_w";
		default:
			return "FIXME";
		}
	}
	
	/// <summary>
	/// Both start at 0, so the first plan tries to avoid starting at airport 0 and ending at
	/// airport 0.
	/// </summary>
	private static int lastStartAirport; //The last airport we chose
	private static int lastEndAirport;
	
	/// <summary>
	/// Tries up to 20 random pairs for one whose start differs from the last start and whose end
	/// differs from the last end. Once a pair is found, the loop keeps running but stops drawing.
	/// If no pair qualifies, the last pair drawn is kept anyway, so a repeat is possible when few
	/// airports are unlocked.
	/// </summary>
	private static void getUniqueFlightPlan() {
		bool gotNew=false;
		int A=0;
		int B=0;
		for(int i=0; i< 20; i++) {
			if(gotNew==false) {
				//Now the most complicated bit, we need to get a unique A and B
				A= getRandomUnlockedAirport();
				// B is drawn with A excluded, so start and end differ whenever at least two
				// airports are unlocked.
				B= getRandomUnlockedAirport(A);
				if(A != lastStartAirport && B != lastEndAirport) {
					gotNew=true;
					if(Application.platform==RuntimePlatform.WindowsEditor) {
						Debug.Log("found new airport pair on interation "+i);
					}
				}
			}
		}
		lastStartAirport=A;
		lastEndAirport=B;
	}
	
	/// <summary>
	/// A random pair is always drawn first, which also updates the repeat-avoidance memory, even
	/// when an override or fixed-airport mode then replaces it. Any overrideA other than -1
	/// replaces both ends, using overrideB as given. Returns the route distance, or 0 on failure.
	/// </summary>
	public static float setRandomFlightPlan(int overrideA=-1, int overrideB=-1) {
		if(self!=null) {
			getUniqueFlightPlan();
			int A=lastStartAirport;
			int B=lastEndAirport;
			use_alternate_start_point=false;
			
			bool special_c=false;
			bool special_d=false;
			
			// Side index for the end marker; pairs the table doesn't list, such as A equal to B,
			// keep 0, the north side.
			int endSide=0;
			int N=0;
			int E=1;
			int S=2;
			int W=3;
			if (overrideA!=-1) {
				A=overrideA;
				B=overrideB;
				use_alternate_start_point=false;
			} else if(Persistent.fixedAirport) {
				// Fixed-airport mode always flies from 2 to 4 unless an override was given.
				A=2;
				B=4;
				use_alternate_start_point=false;				
			}
			
			// For each start airport, the table picks the destination side to end at and whether
			// to use a special start variant. For example, A=2 and B=0 give endSide W and the _b
			// start, so the markers are start_2_b and end_0_w.
			if(A==0 ) {
				//start N
				if(B==1) { endSide=N; }
				if(B==2) { endSide=E; }
				if(B==3) { endSide=S; }
				if(B==4) { endSide=E; }
				if(B==5) { endSide=S; }
				if(B==6) { 
					endSide=E;
					special_c=false; //2007 Special
				}
				if(B==7) { 
					endSide=S; 
					special_c=true; //1975 Special
				}
			}
			if(A==1 ) {
				//start E
				if(B==0) { endSide=W; }
				if(B==2) { endSide=E; }
				if(B==3) { endSide=S; }
				if(B==4) { endSide=E; }
				if(B==5) { endSide=S; }
				if(B==6) { 
					endSide=E; 
					special_c=true; //2007 Special
				}
				if(B==7) { 
					endSide=W; //1975 Special
				}
			}
			if(A==2 ) {
				//start S
				if(B==0) { 
					endSide=W; 
					use_alternate_start_point=true; //Done for colour clash on beginning of track
				}
				if(B==1) { 
					endSide=N; //BRISTOL_BRADFORD Ensure the plane always travels to the left of the screen for this one.
					use_alternate_start_point=true; 
				}
				if(B==3) { 
					endSide=S; 
					use_alternate_start_point=true; 
				}
				if(B==4) { 
					endSide=S; 
				}
				if(B==5) { 
					endSide=W; 
					use_alternate_start_point=true; //done to save the long trek over the world, look out for the loop at the end
				}
				if(B==6) { 
					endSide=N; 
				}
				if(B==7) { 
					endSide=W; 
					use_alternate_start_point=true; 
				}
			}
			if(A==3 ) {
				//start W
				if(B==0) { endSide=W; }
				if(B==1) { endSide=N; }
				if(B==2) { endSide=E; }
				if(B==4) { endSide=E; }
				if(B==5) { 
					endSide=W; 
					use_alternate_start_point=false; //not sure if this is needed, but put in just in case it's a weird trail over-detection issue
				}
				if(B==6) { 
					endSide=E; 
				}
				if(B==7) { 
					endSide=W; 
					use_alternate_start_point=true; 
				}
			}
			if(A==4 ) {
				//start S (special A - normal starting point)
				if(B==0) { endSide=W; }
				if(B==1) { endSide=N; }
				if(B==2) { 
					endSide=W; 
					special_c=true; //2007 Special
				}
				if(B==3) { 
					endSide=W; 
					use_alternate_start_point=true; 
				}
				if(B==5) { endSide=W; }
				if(B==6) { 
					endSide=N; 
					special_c=true; //2007 Special
				}
				if(B==7) { endSide=W; }
			}
			if(A==5 ) {
				//start S (special B)
				if(B==0) { 
					endSide=W; 
					special_d=true; 
				}
				if(B==1) { 
					endSide=N; 
					special_d=true; 
				}
				if(B==2) { 
					endSide=E; 
					use_alternate_start_point=true; 
				}
				if(B==3) { 
					endSide=S; 
					use_alternate_start_point=true; 
				}
				if(B==4) { 
					endSide=E; 
					use_alternate_start_point=true; 
				}
				if(B==6) { 
					endSide=E; 
					use_alternate_start_point=true; 
				}
				if(B==7) { 
					endSide=W; 
					special_c=true; 
				}
			}
			if(A==6 ) {
				//start S (special C - Shanghai - needs a lot of takeoff space)
				if(B==0) { endSide=W; }
				if(B==1) { 
					endSide=W; 
					use_alternate_start_point=true; 
				}
				if(B==2) { endSide=W; }
				if(B==3) { endSide=W; }
				if(B==4) { endSide=S; }
				if(B==5) { endSide=W; }
				if(B==7) { endSide=W; }
			}
			if(A==7 ) {
				//start S (special D)
				if(B==0) { endSide=W; }
				if(B==1) { endSide=N; }
				if(B==2) { endSide=E; }
				if(B==3) { endSide=E; }
				if(B==4) { endSide=E; }
				if(B==5) { 
					endSide=N; 
					use_alternate_start_point=true; 
				}
				if(B==6) { endSide=E; }							
			}
			
			// Variant priority is d, then c, then b, then the default a, so a special flag
			// overrides the alternate start.
			if(special_d) {
				currentStartPoint=GameObject.Find ("start_"+A.ToString()+"_d");
			} else if (special_c) {
				currentStartPoint=GameObject.Find ("start_"+A.ToString()+"_c");				
			} else if (use_alternate_start_point) {
				currentStartPoint=GameObject.Find ("start_"+A.ToString()+"_b");
			} else {
				currentStartPoint=GameObject.Find ("start_"+A.ToString()+"_a");
			}
			
			currentEndPoint=GameObject.Find ("end_"+B.ToString()+endToString(endSide));
			
			// Missing markers are only logged; the method still goes on to look up the airports
			// and compute the distance.
			if(currentStartPoint==null) {
				Debug.LogError("AirportManager can't find startpoint. ID "+A+" alt "+use_alternate_start_point);
			}
			
			if(currentEndPoint==null){
				Debug.LogError ("AirportManager can't find endPoint. ID "+B+" alt "+endSide);
			}
			
			startAirport=airportFromID(A);
			endAirport=airportFromID(B);
			
			if(startAirport!=null && endAirport!=null) {
				last_flight_distance=distanceBetweenAirports(A,B);
				
				return last_flight_distance;
			} else {
				Debug.LogError("AirportManager.setRandomFlightPlan:: Null airport "+startAirport+" and "+endAirport);
				Debug.LogError("AirportManager.setRandomFlightPlan:: Null airport "+A+" and "+B);
			}
		} else {
			Debug.LogError("AirportManager can't set flight plan: Airport manager not initialised");
		}
		return 0;
	}
	/// <summary>
	/// The price is the marker distance times a multiplier of 1, floored to whole units: 123.7
	/// gives 123. A failed distance lookup prices the route at 0.
	/// </summary>
	public static int priceBetweenAirports(int start, int end) {
		float distanceMagnitude=distanceBetweenAirports(start,end);
		
		float COST_MODIFIER=1f;
		
		float cost=distanceMagnitude*COST_MODIFIER;
		return Mathf.FloorToInt(cost);
	}
	/// <summary>
	/// Null, or the same object registered twice, is rejected with an error. A different object
	/// with a repeated ID only logs and is still added.
	/// </summary>
	public static void registerAirport(Airport inAirport) {
		if(inAirport !=null && !airports.Contains(inAirport)) {
			//check for any duplicate IDs
			foreach(Airport a in airports) {
				if(a!=null && a.ID == inAirport.ID) {
					Debug.LogError("Duplicate airport ID: "+inAirport.title+" ("+inAirport.ID+") and "+a.title+" ("+a.ID+")");
				}
			}
			airports.Add (inAirport);
		} else {
			Debug.LogError ("Attempt to register ducplicate or null airport");
		}
	}
	
	/// <summary>
	/// Follows the same rules as registerAirport.
	/// </summary>
	public static void registerAirplane(Airplane inPlane) {
		if(inPlane !=null && !airplanes.Contains(inPlane)) {
			//check for any duplicate IDs
			foreach(Airplane a in airplanes) {
				if(a!=null && a.ID == inPlane.ID) {
					Debug.LogError("Duplicate Airplane ID: "+inPlane.title+" ("+inPlane.ID+") and "+a.title+"  ("+a.ID+")");
				}
			}
			
			airplanes.Add (inPlane);
		} else {
			Debug.LogError("Attempt to regsiter duplicate or null airplane");
		}
	}
	
	/// <summary>
	/// Follows the same rules as registerAirport.
	/// </summary>
	public static void registerUpgrade(Upgrade inUpgrade) {
		if(inUpgrade!=null&&!upgrades.Contains(inUpgrade)) {
			//check for any duplicate IDs
			foreach(Upgrade a in upgrades) {
				if(a!=null && a.ID == inUpgrade.ID) {
					Debug.LogError("Duplicate Upgrade ID: "+inUpgrade.title+" ("+inUpgrade.ID+") and "+a.title+" ("+a.ID+")");
				}
			}
			upgrades.Add(inUpgrade);
		} else {
			Debug.LogError("Attempt to register duplicate or null upgrade");
		}
	}
	
	/// <summary>
	/// Returns the largest ID among unlocked airports, or -1 with an error when none is unlocked.
	/// </summary>
	public static int getHighestUnlockedAirport() {
		int ret=-1;
		foreach(Airport a in airports) {
			if(a.unlocked) {
				if(a.ID > ret) {
					ret=a.ID;
				}
			}
		}
		if(ret==-1) {
			Debug.LogError("No airports unlocked - you might want to look into this");
		}
		return ret;
	}
	
	public static int getNumAirports() {
		return airports.Count;
	}
	
	/// <summary>
	/// Looks up by list position, not by the ID field; indices out of range log an error and return
	/// null.
	/// </summary>
	public static Airport airportFromID(int inID) {
		if(inID>=0) {
			if(inID < airports.Count) {
				return airports[inID];
			} else {
				Debug.LogError ("airportFromID - attempt to acces airport out of bounds "+inID);
			}
		} else {
			Debug.LogError("airportFromID - attempt to access Airport -1");
		}
		return null;
	}

	public static Airplane airplaneFromId(int inID) {
		if(inID>=0) {
			if(inID < airplanes.Count) {
				return airplanes[inID];
			} else {
				Debug.LogError ("airplaneFromID - attempt to acces airplane out of bounds "+inID);
			}
		} else {
			Debug.LogError("airplaneFromID - attempt to access Airplane -1");
		}
		return null;
	}
	
	public static Upgrade upgradeFromId(int inID) {
		if(inID>=0) {
			if(inID<upgrades.Count) {
				return upgrades[inID];
			} else {
				Debug.LogError("upgradeFromID - attempt to acces upgrade out of bounds "+inID);
			}
		} else {
			Debug.LogError("upgradeFromID - attempt to access Upgrade -1");
		}
		return null;
	}
	
	//get a random unlocked airport, optionally excluding a specified airport
	public static int getRandomUnlockedAirport(int exclude=-1) {
		int duplicationFactor=(Mathf.FloorToInt(UnityEngine.Random.value*200))+50; //some random number between 50 and 249
		Airport outAirport=null;
		for(int i=0; i<duplicationFactor;i++ ) {
			int index = i%(getNumAirports());  //get airport index
			if(airportFromID(index).unlocked && index != exclude) {
				outAirport=airportFromID(index);
			}
		}
		if(outAirport != null) {
			return outAirport.ID;
		}
		Debug.LogError("getRandomUnlockedAirport - couldn't find a single one");
		return -1;
	}
	
	/// <summary>
	/// Picks among list positions 0 to the highest unlocked ID, e.g. 0, 1 or 2 when the highest is
	/// 2; returns null when none is unlocked.
	/// </summary>
	public static Airport getRandomUnlockedAirport_OLD() {
		int total=getHighestUnlockedAirport(); //If there is only one unlocked, total will be 0
		if(total >-1) {
			int A=Mathf.FloorToInt((UnityEngine.Random.value*(total+1))); //1/air count chance of being min
			
			Airport airport=airports[A];
			Debug.Log ("returning airport "+airport.ToString());
			return airport;

		} else {
			Debug.Log ("No airports unlocked, returning null");
			return null;
		}
	}
	
	public static int getNumAirplanes() {
		return airplanes.Count;
	}
	
	/// <summary>
	/// Asks UpgradeManager about each index and returns the highest unlocked one, or 0 when none is
	/// unlocked.
	/// </summary>
	public static int getHighestUnlockedAirplane() {
		int ret=0;
		for(int i=0; i< getNumAirplanes(); i++) {
			if(UpgradeManager.isAirplaneUnlocked(i)) {
				ret=i;
			}
		}
		return ret;
	}
}
