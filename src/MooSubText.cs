/*
 * Drives a text display that may be a TextMeshPro, a TextMesh, or both, plus an optional child
 * TextMesh copy and an optional back panel. Setting text stores it and pushes it to each mesh.
 * TextMeshPro gets it with "color=" removed, the main TextMesh gets it unchanged, and the sub mesh
 * gets it with every tag stripped. Missing parts are found lazily by findSubParts, in Start and on
 * first access. wrapText either enables TextMeshPro word wrapping or inserts line breaks itself.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class MooSubText : MonoBehaviour {
 
	public TMPro.TextMeshPro proMesh;
	public TextMesh mainMesh;
	public TextMesh subMesh;
	public GameObject backPanel;
	public bool overrideWrap;     
	private string _text;
	
	public int overrideWrapSize = 28;
	
	public string text{
		get{
			if(mainMesh == null && proMesh == null){
				findSubParts();
				
			}
			// A non-empty stored value wins. Otherwise the text is read back from the meshes,
			// checking the TextMesh before the TextMeshPro.
			if(_text != null && _text != string.Empty){
				return _text;
			}else{
				if(mainMesh != null){
					return mainMesh.text;
				}else if(proMesh != null){
					return proMesh.text;
				}else{
					return "not initialised";
				}
			}
		}
		set{
			if(mainMesh == null){ 
				findSubParts();
			} 
			
			_text = value; 
			
			if(proMesh){
				proMesh.text = (_text.Replace("color=",string.Empty));
			}
			
			if(mainMesh){
				mainMesh.text = _text; 
			}
			if(subMesh){
				// The non-greedy pattern removes each tag separately, so "<color=blue>$</color>5"
				// becomes "$5".
				subMesh.text = Regex.Replace(_text,"<.*?>", string.Empty); 
			}
			if(backPanel && subMesh){
				backPanel.renderer.bounds.Encapsulate(subMesh.renderer.bounds);
			}
		}
	}
	
	public string wrapText{
		get{return text;}
		set{
			if(proMesh){
				proMesh.enableWordWrapping = true;
				text = value;
			}else{
				text = ResolveTextSize(value,overrideWrapSize);	
			}
		}
	}
	
	/// <summary>
	/// Greedy word wrap. Words are added while the line, counting its leading space, stays within
	/// lineLength; otherwise the line is flushed and a new one starts with the word. The first line
	/// inherits a leading space from the empty start, which the final Substring removes. Example
	/// with lineLength 10 and "aa bbb cccc dd": " aa bbb" (7) fits, adding cccc makes 12 so it is
	/// flushed, then "cccc dd" fits, giving "aa bbb\ncccc dd".
	/// </summary>
	string ResolveTextSize(string input, int lineLength) {
         
         // Split string by char " "         
         string[] words = input.Split(" "[0]);
         
         // Prepare result
         string result = "";
         
         // Temp line string
         string line = "";
         
         // for each all words        
         foreach (string s in words)
         {
             // Append current word into line
		string temp = line + " " + s;
         
         // If line length is bigger than lineLength
             if (temp.Length > lineLength)
             {
                 
                 // Append current line into result
                 result += line + "\n";
                 // Remain word append into new line
                 line = s;
             }
             // Append current word into line
             else
             {
                 line = temp;
             }
         }
         
         // Append last line into result        
         result += line;
         // Remove first " " char
         return result.Substring(1, result.Length-1);
     }
	
	void findSubParts(){
		
		if(proMesh == null){
			proMesh = GetComponent<TMPro.TextMeshPro>();
		}
		
		if(mainMesh == null){
			mainMesh = GetComponent<TextMesh>();
		}
		
		if(subMesh == null){
			// If several children carry a TextMesh, the last one found becomes subMesh.
			foreach(Transform t in this.transform){
				TextMesh tmpMesh = t.GetComponent<TextMesh>();
				if(tmpMesh != null){
					subMesh = tmpMesh; 
				}
			}
		}
		
		if(backPanel == null){
			foreach(Transform t in this.transform){
				if(t.name.ToLower() == "backpanel"){
					backPanel = t.gameObject;
				}
			}
		}
	}
	
	void Start () {
		findSubParts();
	}
	 
}
