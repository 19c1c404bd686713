using UnityEngine;

public class TT : MonoBehaviour {

	public static string startTag = "<color=";
	public static string endStartTag = ">";
	public static string closeTag = "</color>";
	
	public static string blue(string inString) {
		return startTag + "#DFC960" + endStartTag + inString + closeTag;
	}
	
	public static string grey(string inString) {
		return startTag +"#666666"+ endStartTag + inString + closeTag;
	}
	
	public static string green(string inString) {
		return startTag + "#40EE40" + endStartTag + inString + closeTag;
	}
	
	public static string red(string inString) {
		return startTag + "#F83636" + endStartTag + inString + closeTag;
	}
	
	public static string price(int inVal) {
		
		string separator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSeparator; 		
        string s_in = inVal.ToString();
        string s_out = string.Empty;
        
		for (int i = s_in.Length - 1, j = 1; i >= 0; i--, j++) {
			s_out = s_in[i] + s_out;
			if (j%3 == 0 && i > 0 && s_in[i - 1] != '-') {
				s_out = separator + s_out;
			}
		}
		
		return s_out;
	}
	
	public static string formatLargeCurrency(int inVal) {
		string r = price(inVal);
		
		string separator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSeparator;
		string decimalsep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
        
		
        string[] splits = r.Split(separator[0]);
		if (splits.Length > 1) {
			string rs = splits[0];
			if (splits[1][0].ToString() != "0") {
				rs += decimalsep + splits[1][0];
			}
			string code = "bazillions";
			switch(splits.Length) {
				case 2: code = "k"; break;
				case 3: code = "m"; break;
				case 4: code = "b"; break;
				case 5: code = "t"; break;
				case 6: code = "q"; break;
				default: break;
			}
			rs += code;
			return rs;
		}
		
		return r;
	}
	
	public static void testNumberFormat() {
	}
}
