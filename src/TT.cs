/*
 * Static text helpers. The colour wrappers surround a string with a rich-text colour tag. The
 * price formatters group digits with the current culture's currency group separator and shorten
 * large numbers with a suffix.
 */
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
        
		// Walks the digits from the right, counting with j, and puts the separator before every
		// third digit unless it is the first or follows a minus: with a comma separator, 1234567
		// gives 1,234,567 and -123 stays -123.
		for (int i = s_in.Length - 1, j = 1; i >= 0; i--, j++) {
			s_out = s_in[i] + s_out;
			if (j%3 == 0 && i > 0 && s_in[i - 1] != '-') {
				s_out = separator + s_out;
			}
		}
		
		return s_out;
	}
	
	public static string formatLargeCurrency(int inVal) {
		string formatted = price(inVal);
		
		string separator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSeparator;
		string decimalsep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
        
		
        // Each extra group stands for three more digits: 1,234,567 splits into three parts, giving
        // 1, then the culture's decimal separator and 2, then m, so 1.2m; 12,045 gives 12k because
        // the second group starts with 0.
        string[] splits = formatted.Split(separator[0]);
		if (splits.Length > 1) {
			string shortened = splits[0];
			if (splits[1][0].ToString() != "0") {
				shortened += decimalsep + splits[1][0];
			}
			string suffix = "bazillions";
			switch(splits.Length) {
				case 2: suffix = "k"; break;
				case 3: suffix = "m"; break;
				case 4: suffix = "b"; break;
				case 5: suffix = "t"; break;
				case 6: suffix = "q"; break;
				default: break;
			}
			shortened += suffix;
			return shortened;
		}
		
		return formatted;
	}
	
	public static void testNumberFormat() {
	}
}
