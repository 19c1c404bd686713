/*
 * The rules the menus, shop and progress rest on: fares and profit, unlock order and
 * affordability, the flight-plan choice, TT's money formats and MooManager's menu stack.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class RuleTests {
	static string Menu { get { return MooManager.self.getCurrentMenuName(); } }

	[Theory]
	[InlineData(false, false)]
	[InlineData(true, false)]
	[InlineData(true, true)]
	public void FareProfitAndTheHoopBonus(bool allHoops, bool moreOwned) {
		World.Start();
		// At the start, the bonus per passenger is 5 and the plane seats 12.
		int bonus = 5, seats = 12;
		if (moreOwned) {
			AirportManager.airportFromID(3).setUnlocked(true);
			AirportManager.airplaneFromId(1).setUnlocked(true);
			AirportManager.upgradeFromId(1).setUnlocked(true);
			UpgradeManager.selectedAirplane = 1;
			// The three extra items add 35 between them, making a bonus of 40, and plane 1 seats
			// 30.
			bonus += 10 + 15 + 10;
			seats = 30;
		}
		Assert.Equal(bonus, UpgradeManager.pricePerCustomer);

		// The plan's length, floored, is the fare, and the fare is the same in both directions.
		float metres = AirportManager.setRandomFlightPlan(0, 2);
		int fare = AirportManager.priceBetweenAirports(0, 2);
		Vector3 d = AirportManager.airportFromID(0).myGameObject.transform.position - AirportManager.airportFromID(2).myGameObject.transform.position;
		Assert.Equal(Mathf.FloorToInt(d.magnitude), fare);
		Assert.Equal(fare, Mathf.FloorToInt(metres));
		Assert.Equal(fare, AirportManager.priceBetweenAirports(2, 0));

		LoopScript.did_get_all_loops = allHoops;
		// For example, a fare of 100 with a bonus of 5 and 12 seats gives a profit of 1260; all
		// hoops adds floor(126.0) = 126 on top of the starting cash.
		int profit = (fare + bonus) * seats;
		int hoops = allHoops ? Mathf.FloorToInt(profit * 0.1f) : 0;
		// show is called directly, with no flight, so only the payout rule runs.
		Moo_LevelPassed.show();
		string s = World.Do("frames 3\nshow");
		Assert.Equal(UpgradeManager.STARTING_CASH + profit + hoops, UpgradeManager.totalCash);
		Assert.Contains("=Profit: $" + TT.price(profit), s);
		Assert.Contains("+Bonus: $" + TT.price(hoops), s);
		Assert.Contains("($" + TT.price(profit + hoops) + " banked)", s);
		Assert.Contains(allHoops ? "10% bonus!" : "No bonus!", s);
	}

	[Theory]
	[InlineData("airport", 4, 1000000, false, "unavailable_affordable_unbought", "LOCKED", "Purchase previous upgrades first!")]
	[InlineData("airport", 4, 30000, true, "available_affordable_unbought", "$30k", "You  can afford this!")]
	[InlineData("plane", 1, 24999, false, "available_unaffordable_unbought", "$25k", "You  can't afford this!")]
	[InlineData("upgrade", 0, 0, false, "unavailable_affordable_bought", "Owned!", "You already own this!")]
	public void UnlockOrderAndAffordability(string kind, int id, int cash, bool ownPrevious, string state, string tag, string instruction) {
		World.Start();
		var shop = (Moo_Shop)MooManager.self.getMenu("moo_shop");
		// Picking the buttons and the lookup by kind lets one test cover airports, planes and
		// upgrades.
		MooUpgradeButton[] buttons = kind == "airport" ? shop.airportButtons : kind == "plane" ? shop.airplaneButtons : shop.upgradeButtons;
		System.Func<int, Upgradeable> item = kind == "airport" ? i => AirportManager.airportFromID(i)
			: kind == "plane" ? i => AirportManager.airplaneFromId(i) : (System.Func<int, Upgradeable>)(i => AirportManager.upgradeFromId(i));
		// Owning the previous item makes this one available; without it, airport 4 stays locked
		// even with 1000000.
		if (ownPrevious) item(id - 1).setUnlocked(true);
		UpgradeManager.totalCash = cash;
		string s = World.Do("click shop\nshow");
		// The button's object name carries availability, affordability and ownership, joined by
		// underscores.
		Assert.Equal(state, buttons[id].name);
		Assert.Contains("[" + kind + "_" + id + " " + tag + "]", s);
		s = World.Do("click " + kind + "_" + id + "\nshow");
		Assert.Contains("txt_instruction: " + instruction, s);
		// buy shows only when the item is affordable, and opening its info never changes cash.
		Assert.Equal(instruction.Contains("can afford"), s.Contains("[buy]"));
		Assert.Equal(cash, UpgradeManager.totalCash);
	}

	[Fact]
	public void FlightPlansJoinTwoDifferentOwnedAirports() {
		World.Start();
		AirportManager.airportFromID(3).setUnlocked(true);
		var seen = new HashSet<int>();
		// With four airports owned, 100 random plans are enough for each one to appear.
		for (int i = 0; i < 100; i++) {
			float metres = AirportManager.setRandomFlightPlan();
			Airport a = AirportManager.startAirport, b = AirportManager.endAirport;
			Assert.NotEqual(a.ID, b.ID);
			Assert.True(a.unlocked && b.unlocked);
			Assert.Equal(AirportManager.distanceBetweenAirports(a.ID, b.ID), metres);
			Assert.NotNull(AirportManager.currentStartPoint);
			Assert.NotNull(AirportManager.currentEndPoint);
			seen.Add(a.ID);
			seen.Add(b.ID);
		}
		Assert.Equal(new HashSet<int> { 0, 1, 2, 3 }, seen);

		// one airport owned: no route, the code's own error path
		PlayerPrefs.DeleteAll();
		// This save leaves only one airport, so the plan returns 0 with no end airport and route
		// select logs the null.
		Serialiser.serialiseIntArray("airportsUnlocked", new[] { 1 });
		Serialiser.serialiseIntArray("airplanesUnlocked", new[] { 1 });
		PlayerPrefs.SetInt("totalCash", 2000);
		UpgradeManager.init();
		Assert.Equal(0f, AirportManager.setRandomFlightPlan());
		Assert.Null(AirportManager.endAirport);
		string s = World.Do("click play\nclick play");
		Assert.Equal("moo_levelselect", Menu);
		Assert.Contains("Null startAirport or endAirport", s);
	}

	[Theory]
	[InlineData(999, "999", "999")]
	[InlineData(1050, "1,050", "1k")]
	[InlineData(1500, "1,500", "1.5k")]
	[InlineData(1234567, "1,234,567", "1.2m")]
	[InlineData(2000000000, "2,000,000,000", "2b")]
	public void PriceAndLargeCurrency(int value, string price, string large) {
		// The invariant culture keeps the grouping commas fixed across machines; finally restores
		// the previous culture.
		CultureInfo was = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		try {
			// 1050 gives 1k while 1500 gives 1.5k, and 1234567 gives 1.2m.
			Assert.Equal(price, TT.price(value));
			Assert.Equal(large, TT.formatLargeCurrency(value));
		} finally {
			CultureInfo.CurrentCulture = was;
		}
	}

	[Fact]
	public void MenuStackRemembersWhoOpenedEachMenu() {
		World.Start();
		MooManager m = MooManager.self;
		// Lookup ignores case: MOO_INFOMENU finds the info menu.
		MooMenu shop = m.getMenu("moo_shop"), info = m.getMenu("MOO_INFOMENU");
		m.showMenu("moo_shop");
		// Each showMenu records the current menu as the opener and hides it.
		m.showMenu("moo_infomenu");
		World.Do("frames 2");
		Assert.Equal("moo_intro", shop.lastOpenedBy);
		Assert.Equal("moo_shop", info.lastOpenedBy);
		Assert.False(m.getMenu("moo_intro").gameObject.activeSelf);
		Assert.False(shop.gameObject.activeSelf);

		m.showLastMenu();   // returning leaves the shop's opener alone
		Assert.Equal("moo_shop", Menu);
		Assert.Equal("moo_intro", shop.lastOpenedBy);
		Assert.False(info.gameObject.activeSelf);
		m.showLastMenu();
		Assert.Equal("moo_intro", Menu);

		// The third argument sets the opener explicitly.
		m.showMenu("moo_shop", false, "moo_levelselect");
		Assert.Equal("moo_levelselect", shop.lastOpenedBy);
		Assert.Null(m.getMenu("moo_nothing"));
		// An unknown name returns null, and showing it leaves the current menu unchanged.
		m.showMenu("moo_nothing");
		Assert.Equal("moo_shop", Menu);

		m.hideMenu(shop);   // nothing current: back goes to the intro
		Assert.Equal("", Menu);
		m.showLastMenu();
		Assert.Equal("moo_intro", Menu);
		// clearEverything leaves no current menu and the intro hidden.
		MooManager.clearEverything();
		World.Do("frames 2");
		Assert.Equal("", Menu);
		Assert.False(m.getMenu("moo_intro").gameObject.activeSelf);
	}
}
