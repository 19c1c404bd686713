/*
 * An unlockable in-flight entertainment upgrade that registers itself with AirportManager when
 * built and keeps its unlock flag in UpgradeManager by ID.
 */
using UnityEngine;

public class Upgrade : Upgradeable {

	public Upgrade(int inID, string inTitle, int inCost, int inPriceHike, string inDescription) : base(inID, inTitle, inCost, inPriceHike, inDescription) {
		AirportManager.registerUpgrade(this);
	}

	public override string ToString() {
		return string.Format("[Upgrade] ID=" + ID + "  Title=" + title + " unlocked=" + unlocked);
	}

	public override bool unlocked {
		get {
			return UpgradeManager.isUpgradeUnlocked(ID);
		}
		set {
			UpgradeManager.setUpgradeUnlocked(ID);
		}
	}

	/// <summary>
	/// Upgrade 0 is always available; every other one needs the one with the ID below it.
	/// </summary>
	public override bool isPreviousUnlocked() {
		if (this.ID == 0) {
			return true;
		}
		return UpgradeManager.isUpgradeUnlocked(this.ID-1);
	}
}
