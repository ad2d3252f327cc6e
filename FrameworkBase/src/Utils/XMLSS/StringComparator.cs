using System;
namespace FrameworkBase.Utils.XMLSS
{
	public class StringComparator
	{

		public static int Compare(string sLeft, string sRight, bool TextCompare)
		{
			// Handle Nulls properly
			if (sLeft == null)
			{
				// Null is treated as empty, so Compare(null, "", x) returns 0.
				sLeft = "";
			}
			if (sRight == null)
			{
				sRight = "";
			}
			if (TextCompare)
			{
				return System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Compare(sLeft, sRight, System.Globalization.CompareOptions.IgnoreKanaType | System.Globalization.CompareOptions.IgnoreWidth | System.Globalization.CompareOptions.IgnoreCase);
			}
			else
			{
                // This compares case-sensitively by UTF-16 code unit, so "B" (66) sorts before "a"
                // (97).
                return String.CompareOrdinal(sLeft, sRight);
			}
		}
	}
}
