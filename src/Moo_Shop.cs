/*
 * Upgrade shop listing airports, airplanes and upgrades as button arrays. safeStart binds each
 * button to one of the clicked_ handlers, and a click looks up the matching Upgradeable and opens
 * the info menu for it. updateButtons refreshes the cash headers and each button's locked,
 * affordable and unlocked state, and runs on popUp and on the refresh button. Another menu can set
 * open_this_plane_automatically so the shop opens straight onto that airplane.
 */
using UnityEngine;

public class Moo_Shop : MooMenu {
	
	public MooUpgradeButton[] airportButtons;
	public MooUpgradeButton[] airplaneButtons;
	public MooUpgradeButton[] upgradeButtons;
    public TextMesh title1;
	
	public MooSubText heading_airports;
	public MooSubText heading_airplanes;
	public MooSubText heading_upgrades;
	
	public MooSubText totalFare;
    public MooSubText pricePer;
	
	/// <summary>
	/// -1 means no plane to open; any other value indexes airplaneButtons and is reset before use,
	/// so it acts once.
	/// </summary>
	public static int open_this_plane_automatically = -1;

#region MooManager stuff
	
	public static void show() {
		MooManager.show("moo_shop");
	}

    public override void safeStart()
    {
		// Only the first 20 entries of each array are bound; indexes past an array's length and
		// null slots are skipped.
		for (int i = 0; i < 20; i++) {	
			if (i < airportButtons.Length) {
				if (airportButtons[i] != null) {
					// Each button receives a handler name and its array index.
					airportButtons[i].overrideFuntions("clicked_airport", i);
				}
			}
			if (i < airplaneButtons.Length) {
				if (airplaneButtons[i] != null) {
					airplaneButtons[i].overrideFuntions("clicked_airplane", i);
				}
			}
			if (i < upgradeButtons.Length) {
				if (upgradeButtons[i] != null) {
					upgradeButtons[i].overrideFuntions("clicked_upgrade", i);
				}
			}
			
		}
    }

	public void showInfo(MooUpgradeButton inButton, Upgradeable upgradeable) {
		Moo_InfoMenu im = MooManager.self.getMenu("moo_infomenu") as Moo_InfoMenu;
		im.setButtonAndObject(inButton, upgradeable);
		// The info menu is given the button and item before it is shown.
		MooManager.self.showMenu("moo_infomenu", false, string.Empty);
	}
	
	public void clicked_airport(MooUpgradeButton inButton) {
        Upgradeable upgradeable = AirportManager.airportFromID(inButton.upgradeIndex);
		showInfo(inButton, upgradeable);
	}
	
	public void clicked_airplane(MooUpgradeButton inButton) {
		Upgradeable upgradeable = AirportManager.airplaneFromId(inButton.upgradeIndex);
		showInfo(inButton, upgradeable);
	}
	
	public void clicked_upgrade(MooUpgradeButton inButton) {
		Upgradeable upgradeable = AirportManager.upgradeFromId(inButton.upgradeIndex);
		showInfo(inButton, upgradeable);
	}
	
	public override void safeUpdate ()
	{
	}
	
	public override void popUp ()
	{
		base.popUp ();
		updateButtons();
		if (Moo_Shop.open_this_plane_automatically != -1) {
			MooUpgradeButton btn = airplaneButtons[Moo_Shop.open_this_plane_automatically];
			Moo_Shop.open_this_plane_automatically = -1;
			clicked_airplane(btn);
		}
	}
	
	public override void buttonPressed (string inString)
	{
		base.buttonPressed (inString);
		if (inString == "refresh") {
			updateButtons();
		}
		if (inString == "back") {
			MooManager.self.showLastMenu();
		}
		if (inString == "purchase") {
			MooManager.show("moo_purchase");
		}
	}
	#endregion
	
	public bool applyButton(MooUpgradeButton[] buttonList, Upgradeable upgradeable, int index) {
		bool isUnlocked = upgradeable.unlocked;
		// A locked item can be unlocked only when isPreviousUnlocked reports the item before it as
		// unlocked.
		bool couldUnlock = !isUnlocked && upgradeable.isPreviousUnlocked();
		
		// Affordability compares total cash with the full cost, even for items already unlocked;
		// the button gets both flags plus hike and cost.
		bool canAfford = UpgradeManager.totalCash >= upgradeable.cost;
		
		buttonList[index].setAvailable(couldUnlock,
										 canAfford,
										 isUnlocked,
				                         upgradeable.hike,
										 upgradeable.cost);
		return isUnlocked;
	}
	
	public void updateButtons() {
		
		// Cash goes through the price formatter, so 12345 is shown with a group separator.
		string headerText_cash = string.Empty + TT.blue(TT.price(UpgradeManager.totalCash) + string.Empty);
        string headerText_pricePer = "Bonus: " + TT.blue("$" + TT.price(UpgradeManager.pricePerCustomer) + string.Empty);
		
		totalFare.text = headerText_cash;
		pricePer.text = headerText_pricePer;
		
        string titleText = "Unlock new " + TT.blue("routes")+" and " + TT.blue("aircraft") + ".\n";
        titleText += "Every upgrade allows you to \ncharge more " + TT.blue("$") + " per customer ";
		title1.text = titleText;

		int numAirportsUnlocked = 0;
		int numAirplanesUnlocked = 0;
		int numUpgradesUnlocked = 0;
		
		//Airports
		for (int i = 0; i < airportButtons.Length; i ++) {
			bool is_unlocked = applyButton(airportButtons, AirportManager.airportFromID(i), i);
			if (is_unlocked) {
				// The count comes from the last unlocked index, not from counting: if index 4 is
				// the last unlocked airport, the heading shows 4 + 1 - 3 = 2.
				numAirportsUnlocked = i + 1 - 3;
			}
		}
		
		//Airplanes
		for (int i = 0; i < airplaneButtons.Length; i ++) {
			bool is_unlocked = applyButton(airplaneButtons, AirportManager.airplaneFromId(i), i);
			if (is_unlocked) {
				// Works out to i + 1, so unlocking up to index 2 shows 3.
				numAirplanesUnlocked = i + 1 - 1 + 1;
			}
		}
		
		//Upgrades
		for (int i = 0; i < upgradeButtons.Length; i ++) {
			bool is_unlocked = applyButton(upgradeButtons, AirportManager.upgradeFromId(i), i);
			if (is_unlocked) {
				// Works out to i, so unlocking up to index 2 shows 2.
				numUpgradesUnlocked = i + 1 - 1;
			}
		}
		
		// The totals after the slash are fixed text, not taken from the array lengths.
		heading_airports.text = "New Levels Unlocked: " + TT.blue(numAirportsUnlocked.ToString()) + "/" + TT.blue("5");
		heading_airplanes.text = "New Aircraft Unlocked: " + TT.blue(numAirplanesUnlocked.ToString()) + "/" + TT.blue("5");
		heading_upgrades.text = "Inflight Entertainment Unlocked: " + TT.blue(numUpgradesUnlocked.ToString()) + "/" + TT.blue("5");
	}
}
