/*
 * One short test a menu job (DESIGN.md jobs 2-4, 10, 11, 13, 17), played through the example as a
 * player would and read from `show` and the game's state.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>
	/// The name MooManager reports as current; it is empty when no menu is current.
	/// </summary>
	static string Menu { get { return MooManager.self.getCurrentMenuName(); } }

	static string Text(MooSubText t) { return t.GetComponent<TextMesh>().text; }

	[Fact]
	public void IntroPlayShopMoreGamesAndDebugButtons() {
		World.Start();
		string s = World.Do("show");
		Assert.Contains("[play] [shop] [moregames]", s);
		Assert.DoesNotContain("[morecash]", s);   // debugButtons is off: MooButton.Start destroyed them
		s = World.Do("click moregames\nshow");
		// moregames opens the StaticBits store address and logs the click.
		Assert.Contains("urls: " + StaticBits.moreGamesURL, s);
		Assert.Contains("MoreGames button Click", s);

		// what the debug buttons send, as they would with debugButtons on
		GameObject intro = MooManager.self.getMenu("moo_intro").gameObject;
		// buttonPressed is reached through SendMessage on the intro: morecash adds 1000000 to
		// STARTING_CASH and lesscash takes it off again.
		intro.SendMessage("buttonPressed", "morecash");
		Assert.Equal(UpgradeManager.STARTING_CASH + 1000000, UpgradeManager.totalCash);
		intro.SendMessage("buttonPressed", "lesscash");
		Assert.Equal(UpgradeManager.STARTING_CASH, UpgradeManager.totalCash);
		// reseteverything removes the saved cash key and asks, by toast, for a restart.
		intro.SendMessage("buttonPressed", "reseteverything");
		Assert.False(PlayerPrefs.HasKey("totalCash"));
		Assert.Contains("toast: Close the game now", World.Do("show"));

		// shop then back returns to the intro, where play opens plane select.
		World.Do("click shop");
		Assert.Equal("moo_shop", Menu);
		World.Do("click back\nclick play");
		Assert.Equal("moo_vselect", Menu);
	}

	[Fact]
	public void PlaneSelectBrowsesBuysAndSendsShortBuyersToTheShop() {
		World.Start();
		World.Do("click play\nclick prev");
		var vs = (Moo_VSelect)MooManager.self.getMenu("moo_vselect");
		string s = World.Do("show");
		Assert.Contains("txt_name: Jumbo Jet", s);   // prev wraps from the first plane to the last
		Assert.Contains("preview: plane_747(Clone)", s);
		Assert.Contains("txt_capacity: 500 people", s);
		Assert.Contains("[buy]", s);
		Assert.Contains(TT.red("$"), Text(vs.txt_unavailable));   // unaffordable price in red
		s = World.Do("click next\nclick next\nshow");   // wraps back round to plane 1
		Assert.Contains("txt_name: Regional Jet", s);

		// With 30000, the Regional Jet leaves 5000, so it costs 25000, matching the shop's $25k
		// tag; a message box then announces the new prices.
		UpgradeManager.totalCash = 30000;
		s = World.Do("click buy\nframes 5\nshow");
		Assert.Equal("moo_messagebox", Menu);
		Assert.Contains("titleMesh: New Prices!", s);
		Assert.Contains("$20", s);
		Assert.Equal(5000, UpgradeManager.totalCash);
		Assert.True(UpgradeManager.isAirplaneUnlocked(1));
		s = World.Do("click ok\nframes 5\nshow");
		Assert.Equal("moo_vselect", Menu);
		Assert.Contains("[play]", s);

		// Plane 2 is out of reach with the 5000 left, so buy opens the info menu and buys nothing.
		s = World.Do("click next\nclick buy\nframes 5\nshow");   // plane 2, short of cash
		Assert.Equal("moo_infomenu", Menu);
		Assert.Contains("txt_object_title: Classic Airliner", s);
		// Two backs are needed to get from the info menu to plane select.
		World.Do("click back\nclick back");
		Assert.Equal("moo_vselect", Menu);
		World.Do("click back");
		Assert.Equal("moo_intro", Menu);
	}

	[Fact]
	public void RouteSelectShowsAFareBetweenTwoOwnedAirportsAndFlies() {
		World.Start();
		string s = World.Do("click play\nclick play\nshow");
		Assert.Equal("moo_levelselect", Menu);
		// Entering route select picks a route whose two airports differ.
		Airport a = AirportManager.startAirport, b = AirportManager.endAirport;
		Assert.NotEqual(a.ID, b.ID);
		int fare = AirportManager.priceBetweenAirports(a.ID, b.ID);
		// Profit is (fare + 5) × 12; a fare of 100 would give 1260, and the after line adds this
		// to the 2000 starting cash.
		int profit = (fare + 5) * 12;
		Assert.Contains("title_left: " + a.title + " | title_right: " + b.title, s);
		Assert.Contains("Ticket:$" + TT.price(fare) + "(+$5) /  Total Profit: $" + TT.price(profit), s);
		Assert.Contains("Capacity; x12", s);
		Assert.Contains("info_cash_after: After: $" + TT.price(2000 + profit), s);

		// newroute picks again, and both titles follow the new pair.
		s = World.Do("click newroute\nshow");
		Assert.Contains("title_left: " + AirportManager.startAirport.title + " | title_right: " + AirportManager.endAirport.title, s);
		World.Do("click shop");
		Assert.Equal("moo_shop", Menu);
		World.Do("click back");
		Assert.Equal("moo_levelselect", Menu);
		World.Do("click back");
		Assert.Equal("moo_vselect", Menu);
		// play then fly from route select reaches loading; 120 frames later the level is playing.
		World.Do("click play\nclick fly\nframes 2");
		Assert.Equal("moo_loading", Menu);
		Assert.True(LevelManager.loading);
		World.Do("frames 120");
		Assert.True(LevelManager.playing);
	}

	[Fact]
	public void ShopShowsPricesOpensInfoAndBuys() {
		World.Start();
		string s = World.Do("click shop\nshow");
		// At the start, airport_2 and plane_0 are owned, the next of each carries a price, and the
		// one after that is locked.
		Assert.Contains("[airport_2 Owned!] [airport_3 $15k] [airport_4 LOCKED]", s);
		Assert.Contains("[plane_0 Owned!] [plane_1 $25k] [plane_2 LOCKED]", s);
		Assert.Contains("New Levels Unlocked: 0/5", s);
		Assert.Contains("totalFare: 2,000 | pricePer: Bonus: $5", s);

		// 20000 covers airport 3's $15,000. Buying leaves 5000, shows its $15 passenger bonus,
		// prices airport 4 at $30k and counts one more level unlocked.
		UpgradeManager.totalCash = 20000;
		s = World.Do("click refresh\nclick airport_3\nshow");
		Assert.Equal("moo_infomenu", Menu);
		Assert.Contains("txt_instruction: You  can afford this!", s);
		Assert.Contains("Cost: $15,000", s);
		s = World.Do("click buy\nframes 5\nshow");
		Assert.Contains("bodyMesh: Bonus $15 per passenger.", s);
		Assert.True(UpgradeManager.isAirportUnlocked(3));
		Assert.Equal(5000, UpgradeManager.totalCash);
		s = World.Do("click ok\nframes 5\nshow");
		Assert.Equal("moo_shop", Menu);
		Assert.Contains("[airport_3 Owned!] [airport_4 $30k]", s);
		Assert.Contains("New Levels Unlocked: 1/5", s);
		// Plane 1 at $25k is above the 5000 left.
		s = World.Do("click plane_1\nshow");
		Assert.Contains("Carries 30 passengers", s);
		Assert.Contains("can't afford", s);

		// the purchase screen is not in the scene: the code logs it and stays
		s = World.Do("click back");
		MooManager.self.getMenu("moo_shop").buttonPressed("purchase");
		Assert.Equal("moo_shop", Menu);
		World.Do("click back");
		Assert.Equal("moo_intro", Menu);   // back to whoever opened the shop
	}

	[Fact]
	public void MessageBoxesCallTheirCallbackOnceAndClose() {
		World.Start();
		// Each box's callback must fire exactly once; a callback run twice or on close would break
		// these counts.
		int ok = 0, yes = 0, no = 0;
		Moo_MessageBox box = (Moo_MessageBox)MooManager.self.getMenu("moo_messagebox");
		MooManager.self.messageBoxOK("Hello", "Body text", () => ok++);
		string s = World.Do("frames 3\nshow");
		Assert.Contains("titleMesh: Hello | bodyMesh: Body text", s);
		Assert.Contains("buttons: [ok]", s);
		World.Do("click ok\nframes 30");
		Assert.Equal(1, ok);
		Assert.False(box.gameObject.activeSelf);

		foreach (string answer in new[] { "yes", "no" }) {
			// Each round gives a different answer, so over both rounds the yes and no callbacks
			// must each end at one.
			MooManager.self.messageBoxYesNo("Sure?", "Really", () => no++, () => yes++);
			s = World.Do("frames 3\nshow");
			Assert.Contains("buttons: [yes] [no]", s);
			World.Do("click " + answer + "\nframes 30");
			// The box must hide after every answer.
			Assert.False(box.gameObject.activeSelf);
		}
		Assert.Equal(1, yes);
		Assert.Equal(1, no);
		Assert.Equal(1, ok);
	}

	[Fact]
	public void RateBriefAndLastLevelScreensShowThroughTheirShowCalls() {
		World.Start();
		// yes opens the store page for the bundle ID and moves to route select; no moves to the
		// shop.
		string s = World.Do("call Moo_RateScreen.show\nframes 3\nclick yes\nframes 3\nshow");
		Assert.Contains("urls: https://play.google.com/store/apps/details?id=" + StaticBits.bundleID, s);
		Assert.Equal("moo_levelselect", Menu);
		World.Do("call Moo_RateScreen.show\nframes 3\nclick no\nframes 3");
		Assert.Equal("moo_shop", Menu);

		World.Do("call Moo_Brief.show\nframes 1");
		var reader = MooManager.self.getMenu("moo_brief").GetComponent<BriefReader>();
		// The brief types its title out over time, and this is the full text expected at the end.
		string title = "Mission: " + reader.t_src[1];
		World.Do("frames 15");   // 15 frames of 1/60 s hold 12 or 13 fixed steps: 6 or 7 characters
		string typed = Text(reader.titleFont);
		// Allows 5 to 8 characters around the expected 6 or 7 to absorb timing; StartsWith takes
		// the expected start first, so the typed text must be a prefix of the title.
		Assert.InRange(typed.Length, 5, 8);
		Assert.StartsWith(typed, title);
		World.Do("frames 400");
		Assert.Equal(title, Text(reader.titleFont));
		string content = Text(reader.contentFont);
		Assert.Contains("\n", content);   // wrapped by width
		// The wrap is undone by turning line breaks into spaces and collapsing double spaces; the
		// result must give back the source description.
		Assert.Equal(reader.d_src[1], content.Replace("\n", " ").Replace("  ", " "));

		World.Do("call Moo_LevelPassed_Last.show\nframes 3");
		Assert.Equal("moo_levelpassed_last", Menu);
		Assert.Contains("[moregames]", World.Do("show"));
	}

	[Fact]
	public void ProgressAndSettingsLastBetweenRuns() {
		World.Start();
		// The temporary file holds the save; finally clears the path, deletes the file and turns
		// tilt, shadows and water back on.
		string file = Path.GetTempFileName();
		try {
			UpgradeManager.totalCash = 40000;
			World.Do("click play\nclick next\nclick buy\nframes 5\nclick ok");   // plane 1 bought and selected
			LevelManager.hasFinishedTutorial = true;
			LevelManager.numPlays++;
			int plays = LevelManager.numPlays;
			World.Do("call ControlHandler.setTilt false false\ncall Persistent.setShadowsEnabled false\ncall Persistent.setTransparentWaterEnabled false");
			// Pointing PlayerPrefs at the file before Save writes the state there.
			PlayerPrefs.filePath = file;
			PlayerPrefs.Save();

			// a new player in memory, then the next run reads the file back
			PlayerPrefs.filePath = null;
			PlayerPrefs.DeleteAll();
			// Memory is reset first, so the asserts below can pass only if Load and init bring the
			// values back from the file.
			UpgradeManager.resetEverything();
			Persistent.setShadowsEnabled(true);
			Persistent.setTransparentWaterEnabled(true);
			PlayerPrefs.filePath = file;
			PlayerPrefs.Load();
			UpgradeManager.init();
			Persistent.self.SendMessage("Start");   // applies the saved shadows and water, as at boot

			// 40000 less the 25000 plane leaves 15000.
			Assert.Equal(15000, UpgradeManager.totalCash);
			Assert.True(UpgradeManager.isAirplaneUnlocked(1));
			Assert.Equal(1, UpgradeManager.selectedAirplane);
			Assert.Equal(1, PlayerPrefs.GetInt("hasFinishedTutorial"));
			Assert.Equal(plays, PlayerPrefs.GetInt("numPlays"));
			Assert.Equal(0, PlayerPrefs.GetInt("tilt_enabled", 1));
			Assert.False(Persistent.shadowsEnabled);
			Assert.False(Persistent.self.light_shadow.activeSelf);
			Assert.False(Persistent.transparentWaterEnabled);
			// Plane select then shows the owned plane with play offered.
			string s = World.Do("call Moo_VSelect.show\nframes 3\nshow");
			Assert.Contains("txt_name: Regional Jet", s);
			Assert.Contains("[play]", s);
		} finally {
			PlayerPrefs.filePath = null;
			File.Delete(file);
			ControlHandler.tilt_enabled = true;
			Persistent.setShadowsEnabled(true);
			Persistent.setTransparentWaterEnabled(true);
		}
	}
}
