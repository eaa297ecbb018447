/*
 * Formats numbers with comma group separators, swapping any ٬ separator in the formatted text for
 * a comma; unparsable strings return unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class Helpers : MonoBehaviour
{
	public Helpers() {
	}

	public static string AddCommas(string str) {
		int n = 0;
		if(int.TryParse(str, out n))
			return string.Format("{0:#,0}", n).Replace("٬", ",");
		return str;
	}
	
	public static string AddCommas(int num) {
		// Values under 999 skip formatting; e.g. 1234567 becomes 1,234,567.
		if(num < 999)
			return num.ToString();
		return string.Format("{0:#,#}", num).Replace("٬", ",");
	}

}
