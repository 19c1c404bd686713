/*
 * The base of everything the player can buy in the shop (airports, airplanes and in-flight
 * upgrades): an ID, a title, a cost, the extra fare per passenger it adds once owned, and a
 * description. Each kind keeps its own unlock flag in UpgradeManager.
 */
using UnityEngine;

public abstract class Upgradeable {

	public readonly int ID;
	public readonly string title;
	public readonly int cost;
	public readonly int hike;
	public readonly string description;

	public Upgradeable(int inID, string inTitle, int inCost, int inPriceHike, string inDescription) {
		ID = inID;
		title = inTitle;
		cost = inCost;
		hike = inPriceHike;
		description = inDescription;
	}

	public abstract bool unlocked {
		get;
		set;
	}

	/// <summary>
	/// Whether the one before it in the shop is owned, so this one can be bought.
	/// </summary>
	public abstract bool isPreviousUnlocked();

	public void setUnlocked(bool inUnlocked) {
		unlocked = inUnlocked;
	}
}
