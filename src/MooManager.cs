/*
 * Keeps one active menu among the MooMenu components on this object's direct children, and routes
 * every show or hide request through it. Start stores the instance in the static self field and
 * collects the child menus, so the static helpers and menu lookups need Start to have run first.
 * Showing a menu by name finds it case-insensitively, hides the previous current menu, records
 * which menu opened it for back navigation, and asks it to animate in. Message boxes reuse the
 * single menu named moo_messagebox, which is set up before it is shown.
 */
using UnityEngine;
using System.Collections.Generic;

/* What does this do? Maintains the state of the menus and their settings */
public class MooManager:MonoBehaviour {
		
	/// <summary>
	/// Filled once in Start from direct children only, so getMenu cannot find menus nested deeper
	/// or added later.
	/// </summary>
	private MooMenu[] menuList;
	public MooMenu _currentMenu;
	
	public static MooManager self;
	
	public static float defaultScaleX = 40f;
	public static float defaultScaleY = 32f;
	
	public MooMenu currentMenu{
		get{return _currentMenu;} 
		set{
			_currentMenu = value;
		}
	}
	
	private void Start(){
		self = this;
		var menuListTmp = new List<MooMenu>();
		// Iterating a Transform yields only its immediate children.
		foreach(Transform t in this.transform){
			MooMenu m = t.GetComponent<MooMenu>();
			if(m != null){
				menuListTmp.Add(m);
			}
		}
		
		menuList = menuListTmp.ToArray();
	}
	
	private void Update(){
	}

	public void messageBoxOK(string inTitle, string inBody, Moo_MessageBox.okFunction inOKFunction){
		Moo_MessageBox m =  getMenu("moo_messagebox") as Moo_MessageBox;
		m.prepareOKBox(inTitle,inBody,inOKFunction);
		showMenu("moo_messagebox");
	}
	
	public void messageBoxYesNo(string inTitle, string inBody, Moo_MessageBox.noFunction inNoFunction, Moo_MessageBox.yesFunction inYesFunction){
		Moo_MessageBox m =  getMenu("moo_messagebox") as Moo_MessageBox;
		m.prepareYesNoBox(inTitle,inBody,inNoFunction,inYesFunction);
		showMenu("moo_messagebox");
	}

	public static void show(string menuName){

		if(self != null){
			self.showMenu(menuName);
			
		}
	}

	/// <summary>
	/// Lower-cased so callers can compare against names like moo_intro whatever the GameObject's
	/// capitalisation.
	/// </summary>
	public string getCurrentMenuName(){
		if(currentMenu != null){
			return currentMenu.name.ToLower();
		}else{
			return string.Empty;
		}
	}

	public MooMenu getMenu(string menuName){
		MooMenu menu = null;
		// The comparison is case-insensitive. If several menus share a name, the last one in child
		// order wins and each extra match is logged. Returns null when nothing matches.
		foreach(MooMenu m in menuList){
			if(m != null){
				if(m.name.ToLower() == menuName.ToLower()){
					if(menu != null){
						//menu can't match 2 sub-menus
						Debug.Log("getMenu multiple matches: " + m.name);
					}
					menu = m;
				}
			}else{
					Debug.Log("there's a null menu in your menu list thingie");
			}
		}
		
		if(menu == null){
			Debug.Log("No such menu: " + menuName);
		}
		
		return menu;
	}

	public void showLastMenu(){
		// Passing true for isReturningFromBackButton keeps the target's own lastOpenedBy intact.
		// For example, after intro, then shop, then info, going back from info reopens shop while
		// shop still points back to intro.
		if(currentMenu != null && currentMenu.lastOpenedBy != string.Empty){
			showMenu(currentMenu.lastOpenedBy,true);
		}else{
			// Falls back to the intro menu when there is no current menu or no recorded opener.
			show("moo_intro");
		}
	}

	/// <summary>
	/// A non-empty overridePrevious replaces the current menu's name as the recorded opener, which
	/// lets a caller choose where Back will lead.
	/// </summary>
	public void showMenu(string menuName, bool isReturningFromBackButton = false, string overridePrevious = ""){
		
		string previousMenu = string.Empty;
		if(currentMenu != null){
			previousMenu = currentMenu.name;
		}
		
		if(overridePrevious != string.Empty){
			previousMenu = overridePrevious;
		}
		
		MooMenu menu = getMenu(menuName);
		if(menu != null){
			showMenu(menu,isReturningFromBackButton, previousMenu);
		}else{
			Debug.Log("No such menu: " + menuName);	
		}
	}
	
	/// <summary>
	/// The old menu is hidden only when it differs from the new one. Re-showing the current menu
	/// just calls popUp again, and MooMenu ignores that unless the menu is down or closing.
	/// </summary>
	private void showMenu(MooMenu inMenu, bool isReturningFromBackButton = false, string inPreviousMenu = ""){
		if(inMenu != null){
			if(currentMenu != inMenu){
				hideMenu(currentMenu);
			}
			
			currentMenu = inMenu;
			// Back navigation skips this step so the history chain is not rewritten.
			if(!isReturningFromBackButton && inPreviousMenu != null){
				inMenu.lastOpenedBy = inPreviousMenu;
			}
			
			// Marks the menu so its own Update stops deactivating it; menus never shown through
			// the manager switch themselves off in Update.
			inMenu.set_popped_by_manager();
			inMenu.popUp();

		}else{
			Debug.Log("showMenu() - null menu");	
		}
	}
	
	public static void hideEverythign(){
		 MooManager.clearEverything();
	}

	public static void hideAllMenus(){
		 MooManager.clearEverything();
	}
	
	/// <summary>
	/// Forces every menu straight to the down state without animation and clears currentMenu.
	/// hideEverythign and hideAllMenus simply call this.
	/// </summary>
	public static void clearEverything(){
		if(self != null){
			foreach(MooMenu menu in self.menuList){
				self.hideMenu(menu);
			}
			self.currentMenu = null;
		}
	}
	
	/// <summary>
	/// Uses forced=true, so the menu goes directly to state_down and is deactivated instead of
	/// shrinking.
	/// </summary>
	public void hideMenu(MooMenu inMenu){
		if(inMenu != null){
			if(inMenu == currentMenu){
				currentMenu = null;
			}

			
			inMenu.popDown(true);
		}
	}
	
	
	public static void menu_did_close(MooMenu inMenu){
		//do things when a menu has finished closing.
	}
}
