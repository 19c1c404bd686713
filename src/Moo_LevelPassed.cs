/*
 * Results screen after a completed level that also pays out and saves progress inside popUp, so
 * the counting and payout run each time popUp is called. It stores the best badge count for the
 * level, ensures the next level's badge entry is at least 1, and computes the fare from the
 * airport pair, the per-customer bonus and the plane's capacity. It adds a 10% bonus when every
 * loop was flown and banks the total in UpgradeManager.totalCash. Any button advances to the next
 * level.
 */
using UnityEngine;

public class Moo_LevelPassed : MooMenu {
	
	public MooSubText txt_title_bottom;
	public MooSubText txt_waypoints;
	public MooSubText column_left;
	public MooSubText column_right;

	public MooSubText info_cash;

	public MooSubText winText1;
	public MooSubText winText2;

	int num_levels_completed;

	public static void show(){
		MooManager.show("moo_levelpassed");
	}
	
	public override void popUp(){
		
		num_levels_completed = PlayerPrefs.GetInt("num_levels_completed",0);
		num_levels_completed ++;
		PlayerPrefs.SetInt("num_levels_completed",num_levels_completed);
		
		//badges
		int num_badges = 2; //you won i=(1), you maybe looped(2), you didn't run out of time (3)
		
		// Badges start at 2 and gain one for getting all loops and one for finishing with time
		// left, so the count ranges from 2 to 4.
		if(LoopScript.did_get_all_loops){
			num_badges ++;
		}
		
		if(Motorcycle_Controller.timeLeft > 0f){
			num_badges ++;
		}
		
		int levelCode = LevelManager.currentLevelID;
		
		// Only a higher count is saved; GetInt without a default returns 0 for a level never
		// saved.
		if(num_badges > PlayerPrefs.GetInt("badges_" + levelCode)){
			PlayerPrefs.SetInt("badges_" + levelCode,num_badges);
		}
		
		
		//unlock next levelbreifing
		string briefing_string =  "badges_" + (levelCode + 1);
		// Mathf.Max keeps badges already earned on the next level while guaranteeing at least 1: 0
		// becomes 1, and 3 stays 3.
		PlayerPrefs.SetInt(briefing_string,Mathf.Max(1,PlayerPrefs.GetInt(briefing_string)));

		
		int airport1index = AirportManager.startAirport.ID; 
		int airport2index = AirportManager.endAirport.ID;
		int dest_price = AirportManager.priceBetweenAirports(airport1index,airport2index);
		
		int pricePer = UpgradeManager.pricePerCustomer;
		int passengerCap = AirportManager.selectedAirplane.capacity;
		// Example: an airport price of 50 plus a bonus of 10, with capacity 20, gives (50+10)*20 =
		// 1200.
		int paxPrizes = (dest_price + pricePer) * passengerCap;
		
		int looppyPrizes;
		
		if(LoopScript.did_get_all_loops){
			// Ten percent rounded down: 1200 gives 120, and 1205 also gives 120.
			looppyPrizes = Mathf.FloorToInt(paxPrizes * 0.10f);
		}else{
			looppyPrizes = 0;
		}
		
		
		int bankedAmount = paxPrizes + looppyPrizes;
		
		txt_title_bottom.text = AirportManager.startAirport.title + TT.blue(" -> ") + AirportManager.endAirport.title;
		
		if(! LoopScript.did_get_all_loops){
			// Shows the loops reached out of highestId+1, in red with no bonus or in blue with the
			// 10% note.
			txt_waypoints.text = TT.red((LoopScript.currentId).ToString()) + "/" + TT.red(((LoopScript.highestId + 1)).ToString()) 
				+ "   No bonus!";
		}else{
			txt_waypoints.text = TT.blue((LoopScript.currentId).ToString()) + "/" + TT.blue(((LoopScript.highestId + 1)).ToString())
				+ "   " + TT.blue("10%") + " bonus!";
		
		}
		
		int metres = Mathf.FloorToInt(AirportManager.last_flight_distance);
		
		string col1text = "Distance: " + blue(metres + "m");
		col1text +=  "\n =Price: " + bluePrice(dest_price) + "(+" + bluePrice(pricePer) + ")";
		
		string col2text = "Capacity; " + grey("x") + blue(passengerCap.ToString());
		col2text +=  "\n =Profit: " + bluePrice(paxPrizes);
		
		col2text += "\n\n +Bonus: " + bluePrice(looppyPrizes);
		col2text += "\n";
		col2text +=  "\n(" + bluePrice(bankedAmount) + " banked)";
		
		column_left.text = col1text;
		column_right.text = col2text;
		
		// Cash is added before the menu animates, so the total shown next already includes this
		// level's earnings.
		UpgradeManager.totalCash += bankedAmount;
		
		info_cash.text = blue("$" + TT.price(UpgradeManager.totalCash));
		
		base.popUp();
	}
	
	
	public override void buttonPressed(string inString){
		base.buttonPressed(inString);
		
		// Runs for every button string before the shop check, so pressing shop also advances the
		// level.
		LevelManager.doNextLevelAndInvokeRateScreen();
		
		if(inString == "shop"){
			MooManager.self.showMenu("moo_shop",true,"");
		}
		
	}
	
	/// <summary>
	/// Opens the shop as a normal move but records moo_vselect as the place Back should lead.
	/// </summary>
	public void messageBoxCallback(){
		MooManager.self.showMenu("moo_shop",false,"moo_vselect");
	}
	
	public override void safeUpdate(){
		
		Persistent.checkEscapeKeyForExitScreen();
		
		// Held Return or Space sends "nextlevel" on every frame the menu is fully up.
		if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.Space)){
							buttonPressed("nextlevel");
				}
	}
	
	private string blue(string inString){
		return TT.blue(inString);
	}
	
	private string grey(string inString){
		return TT.grey(inString);
	}
	
	private string bluePrice(int inVal){
		return blue("$" + TT.price(inVal));
	}
}
