/*
 * Shop button for one upgrade. It holds availability, affordability, ownership, hike and price
 * values set by setAvailable, shows a price label under itself, and on click sends its function
 * name with itself up the hierarchy. The label is a copy of a shared font source object, made once
 * when Start or setAvailable finds myText empty.
 */
using UnityEngine;

public class MooUpgradeButton : MooButton {
	
	public bool isAvailable = false;
	public bool isAffordable = false;
	public bool isBought = false;
	public int hike;
	public int price;
	public int upgradeIndex;
	
	public MooSubText myText;
	
	public override void Start(){
		base.Start();
		findMyText();
	}
	
	void findMyText(){

		if(myText == null){
			GameObject copy = Moo_Sources.copyItem(Moo_Sources.self.button_font_source.gameObject);
			// The copy is parented two levels up, beside the button rather than under it, then
			// offset 3.7512 units down and one unit lower in z from the button's position.
			copy.transform.parent = transform.parent.parent.transform;
			copy.transform.localRotation = Quaternion.identity;
			copy.transform.position = transform.position;
			copy.transform.localScale = Moo_Sources.self.button_font_source.transform.localScale;
			copy.transform.position += new Vector3(0,-3.7512f,-1);
			myText = copy.GetComponent<MooSubText>();
			copy.gameObject.SetActive(true);
		}
	} 
	
	public void overrideFuntions(string newFunction, int newIndex){
		functionString = newFunction;
		upgradeIndex = newIndex;
	}
	
	public override void performClick(){
		// SendMessageUpwards calls the method named by functionString on this object and its
		// ancestors, passing this button so the receiver can read its values.
		SendMessageUpwards(functionString,this);
	}

	public void setAvailable(bool inAvailable, bool inAffordable, bool inBought, int inHike, int inPrice){
		isAvailable = inAvailable;
		isAffordable = inAffordable;
		isBought = inBought;
		hike = inHike;
		price = inPrice;
		
		findMyText(); 
		
		if(myText == null){
			Debug.Log("Skipping hidden button " + name);
			return;
		}
		
		if(inAvailable){
			// The GameObject name is rebuilt from the three flags, for example
			// available_unaffordable_unbought.
			name = "available";
		}else{
			name = "unavailable";
		}
		
		if(inAffordable){
			name += "_affordable";
		}else{
			name += "_unaffordable";
		}
		
		if(inBought){
			name += "_bought";
		}else{
			name += "_unbought";
		}
		
		string tmpText = string.Empty;
		// Owned upgrades show a fixed label. Otherwise, available upgrades show the formatted
		// price and unavailable ones show LOCKED.
		if(isBought){
			myText.text = "Owned!";
		}else{
			if(isAvailable){
				if(isAffordable){
					
					tmpText += TT.blue("$") + TT.formatLargeCurrency(price);
					
				}else{
					
					tmpText += TT.blue("$") + TT.formatLargeCurrency(price);
				}
			}else{
				tmpText += TT.red("LOCKED");
			}
			myText.text = tmpText;
		}
	}

}
