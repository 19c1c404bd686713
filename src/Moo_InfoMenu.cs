/*
 * Detail page for one shop upgrade. setButtonAndObject must be called before the menu is shown,
 * because popUp reads the stored button and upgrade to fill the texts and decide whether the buy
 * button appears. Colours follow the button's affordability flag. Buying subtracts the cost from
 * the shared cash total, unlocks the upgrade, and shows an OK box whose callback returns to the
 * shop.
 */
using UnityEngine;

public class Moo_InfoMenu : MooMenu {
	
	public MooSubText txt_title_left;
	public MooSubText txt_title_right;
	public MooSubText txt_instruction;
	public MooSubText txt_object_title;
	public MooSubText txt_object_description;
	public MooSubText txt_object_cost;
	public MooSubText txt_object_hike;
	
	public MooButton btn_buy;
	public MooButton btn_back;
	
	public Renderer previewRenderer;
	
	MooUpgradeButton sourceButton;
	Upgradeable sourceUpgradeable;
	
	public override void safeUpdate(){
		
	}
	
	public override void popUp () {
		base.popUp();
		// Without both sources, the texts keep their previous values and only a log line is
		// written.
		if(sourceButton != null && sourceUpgradeable != null){
			
			// The preview shows the same material as the upgrade's shop button.
			previewRenderer.material = sourceButton.renderer.material;
			
			string leftTitle = string.Empty;
			string leftObjectCost = "Cost: " + TT.blue("$");

			if(sourceButton.isAffordable){
				leftTitle += TT.green((TT.price(UpgradeManager.totalCash)));
				leftObjectCost += TT.green(TT.price(sourceUpgradeable.cost));
				
			}else{
				
				leftTitle += TT.red((TT.price(UpgradeManager.totalCash)));
				leftObjectCost += TT.red(TT.price(sourceUpgradeable.cost));
			}
			
			string rightTitle = TT.blue(TT.price(UpgradeManager.pricePerCustomer)) + " (bonus)";
			
			txt_title_right.text = rightTitle;
			txt_title_left.text = leftTitle;
			
			txt_object_cost.text = leftObjectCost;
			txt_object_description.wrapText = "-" + sourceUpgradeable.description;
			
			string bonusPerPassengerHike = "-Bonus " + TT.blue("$" + sourceUpgradeable.hike.ToString()) + " per passenger!";
			if(sourceUpgradeable is Airplane){
				bonusPerPassengerHike += "\n\n-Carries " + TT.blue((sourceUpgradeable as Airplane).capacity.ToString()) + " passengers";
			}
			
			txt_object_hike.text = bonusPerPassengerHike;
			txt_object_title.text = sourceUpgradeable.title;
			
			// The buy button appears only for an upgrade that is available, affordable and not yet
			// owned; every other branch hides it.
			bool showBuyButton = false;
			
			if(sourceButton.isBought){
				txt_instruction.text = "You already own this!";
				btn_buy.gameObject.SetActive(false);
			}else if(sourceButton.isAvailable){
				if(sourceButton.isAffordable){
					showBuyButton = true;
					txt_instruction.text = "You  " + TT.green("can") + " afford this!";
					
				}else{
					txt_instruction.text = "You  " + TT.red("can't") + " afford this!";
				}
				
				if(showBuyButton){
					btn_buy.gameObject.SetActive(true);
					// Sets the button's string to "buy", the value buttonPressed handles as a
					// purchase.
					btn_buy.myString = "buy";
				}else{
					btn_buy.gameObject.SetActive(false);
				}
				
			}else{
				btn_buy.gameObject.SetActive(false);
				txt_instruction.text = "Purchase previous upgrades first!";
			}
			
		}else{
			Debug.Log("Moo_InfoMenu:: Can't set text values.  sourceButton: " + sourceButton + "   sourceUpgradeable: " + sourceUpgradeable);
		}
	}
	
	public override void buttonPressed(string inString){
		base.buttonPressed(inString);
		
		if(inString == "back"){
			// Returns to the shop as a back move, so the shop's lastOpenedBy is kept.
			MooManager.self.showMenu("moo_shop",true,"");
		}
		if(inString == "purchase"){
			MooManager.show("moo_purchase");
		}
		if(inString == "buy"){
			// Relies on popUp having shown the buy button only for an upgrade marked affordable.
			UpgradeManager.totalCash -= sourceUpgradeable.cost;
			sourceUpgradeable.setUnlocked(true);
			// Read after setUnlocked, so any change the unlock makes to this value appears in the
			// message.
			int newPrice = UpgradeManager.pricePerCustomer;
			string message = "Bonus " + TT.blue("$" + newPrice.ToString()) + " per passenger.";

			if(sourceUpgradeable is Airplane){
				message += "\n\n You can now also carry " + TT.blue((sourceUpgradeable as Airplane).capacity.ToString()) + " passengers";
			}
			
			// messageBoxComplete is passed as the OK callback and reopens the shop.
			MooManager.self.messageBoxOK("New Prices!", message, messageBoxComplete);
		}
		
	}


	public void messageBoxComplete(){
		MooManager.self.showMenu("moo_shop",true,"");
	}
	
	public void setButtonAndObject(MooUpgradeButton inButton, Upgradeable inUpgradeable){
		sourceButton = inButton;
		sourceUpgradeable = inUpgradeable;
	}
	
}
