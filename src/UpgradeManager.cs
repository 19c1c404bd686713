/*
 * The player's progress, kept in PlayerPrefs: cash, the selected airplane, and which airports,
 * airplanes and upgrades are owned (saved as Serialiser int arrays, 1 for owned). init loads it,
 * a new player starts with airports 0-2, airplane 0, upgrade 0 and STARTING_CASH.
 */
using UnityEngine;
using System.Collections.Generic;

public static class UpgradeManager {

	public const int STARTING_CASH = 2000;

	private const string KEY_CASH = "totalCash";
	private const string KEY_SELECTED_AIRPLANE = "selectedAirplane";
	private const string LIST_AIRPORTS = "airportsUnlocked";
	private const string LIST_AIRPLANES = "airplanesUnlocked";
	private const string LIST_UPGRADES = "upgradesUnlocked";

	private static int _totalCash = 0;
	private static int _selectedAirplane = 0;
	private static int[] airportFlags = new int[0];
	private static int[] airplaneFlags = new int[0];
	private static int[] upgradeFlags = new int[0];

	public static int totalCash {
		get {
			return _totalCash;
		}
		set {
			_totalCash = value;
			PlayerPrefs.SetInt(KEY_CASH, _totalCash);
			PlayerPrefs.Save();
		}
	}

	public static int selectedAirplane {
		get {
			return _selectedAirplane;
		}
		set {
			_selectedAirplane = value;
			PlayerPrefs.SetInt(KEY_SELECTED_AIRPLANE, _selectedAirplane);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The extra fare per passenger: the hike of every owned airport, airplane and upgrade.
	/// </summary>
	public static int pricePerCustomer {
		get {
			return ownedHikes(AirportManager.airports) + ownedHikes(AirportManager.airplanes) + ownedHikes(AirportManager.upgrades);
		}
	}

	private static int ownedHikes(IEnumerable<Upgradeable> inItems) {
		int ret = 0;
		foreach (Upgradeable u in inItems) {
			if (u.unlocked) {
				ret += u.hike;
			}
		}
		return ret;
	}

	/// <summary>
	/// Loads the saved progress; with none saved (no cash key), starts a new player.
	/// </summary>
	public static void init() {
		if (!PlayerPrefs.HasKey(KEY_CASH)) {
			resetEverything();
			return;
		}
		_totalCash = PlayerPrefs.GetInt(KEY_CASH, STARTING_CASH);
		_selectedAirplane = PlayerPrefs.GetInt(KEY_SELECTED_AIRPLANE, 0);
		airportFlags = Serialiser.loadIntArray(LIST_AIRPORTS);
		airplaneFlags = Serialiser.loadIntArray(LIST_AIRPLANES);
		upgradeFlags = Serialiser.loadIntArray(LIST_UPGRADES);
	}

	/// <summary>
	/// Back to a new player's state, saved: every flag written as 0 over the old ones, then the
	/// starting airports, airplane and upgrade owned.
	/// </summary>
	public static void resetEverything() {
		airportFlags = new int[Mathf.Max(airportFlags.Length, 3)];
		airportFlags[0] = 1;
		airportFlags[1] = 1;
		airportFlags[2] = 1;
		airplaneFlags = new int[Mathf.Max(airplaneFlags.Length, 1)];
		airplaneFlags[0] = 1;
		upgradeFlags = new int[Mathf.Max(upgradeFlags.Length, 1)];
		upgradeFlags[0] = 1;

		Serialiser.serialiseIntArray(LIST_AIRPORTS, airportFlags);
		Serialiser.serialiseIntArray(LIST_AIRPLANES, airplaneFlags);
		Serialiser.serialiseIntArray(LIST_UPGRADES, upgradeFlags);

		selectedAirplane = 0;
		totalCash = STARTING_CASH;
	}

	public static bool isAirportUnlocked(int inID) {
		return isSet(airportFlags, inID);
	}

	public static void setAirportUnlocked(int inID) {
		airportFlags = setFlag(airportFlags, inID, LIST_AIRPORTS);
	}

	public static bool isAirplaneUnlocked(int inID) {
		return isSet(airplaneFlags, inID);
	}

	public static void setAirplaneUnlocked(int inID) {
		airplaneFlags = setFlag(airplaneFlags, inID, LIST_AIRPLANES);
	}

	public static bool isUpgradeUnlocked(int inID) {
		return isSet(upgradeFlags, inID);
	}

	public static void setUpgradeUnlocked(int inID) {
		upgradeFlags = setFlag(upgradeFlags, inID, LIST_UPGRADES);
	}

	private static bool isSet(int[] inFlags, int inID) {
		return inID >= 0 && inID < inFlags.Length && inFlags[inID] > 0;
	}

	/// <summary>
	/// Marks inID owned (growing the list when needed) and saves the list.
	/// </summary>
	private static int[] setFlag(int[] inFlags, int inID, string inListName) {
		if (inID < 0) {
			Debug.LogError("UpgradeManager - attempt to unlock ID " + inID + " in " + inListName);
			return inFlags;
		}
		int[] flags = inFlags;
		if (inID >= flags.Length) {
			flags = new int[inID + 1];
			inFlags.CopyTo(flags, 0);
		}
		flags[inID] = 1;
		Serialiser.serialiseIntArray(inListName, flags);
		return flags;
	}

	private static string flagsToString(int[] inFlags) {
		string s = string.Empty;
		for (int i = 0; i < inFlags.Length; i++) {
			s += inFlags[i] > 0 ? "1" : "0";
		}
		return s;
	}

	public static void debug() {
		Debug.Log("UpgradeManager: cash=" + totalCash
			+ " selectedAirplane=" + selectedAirplane
			+ " airports=" + flagsToString(airportFlags)
			+ " airplanes=" + flagsToString(airplaneFlags)
			+ " upgrades=" + flagsToString(upgradeFlags)
			+ " pricePerCustomer=" + pricePerCustomer);
	}
}
