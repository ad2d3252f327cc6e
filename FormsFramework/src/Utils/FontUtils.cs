/*
 * Creates fonts with fallbacks. Every overload passes a family name and a style to the last one.
 * That one looks for the nearest style the family supports and, failing that, returns a Verdana
 * font.
 */
using System.Drawing;

namespace FormsFramework.Utils {
	/// <summary>Helper methods for creating fonts.</summary>
	public static class FontUtils {
		
		public static Font FontCreate(FontFamily aFamily, float aSize) {
			return FontCreate(aFamily.Name, aSize, FontStyle.Regular);
		}
		
		public static Font FontCreate(string aFamilyName, float aSize) {
			return FontCreate(aFamilyName, aSize, FontStyle.Regular);
		}
		
		public static Font FontCreate(FontFamily aFamily, float aSize, FontStyle aStyle) {
			return FontCreate(aFamily.Name, aSize, aStyle);
		}
		
		/// <summary>
		/// Each table entry is XORed into the requested style, so entry 0 keeps it as is and later
		/// entries flip Strikeout, Underline, Italic or Bold in turn; the first result the family
		/// supports wins. For a Bold request on a family without bold, Bold|Strikeout is tried
		/// second and Regular comes up at entry 4 (Bold ^ Bold).
		/// </summary>
		public static Font FontCreate(string aFamilyName, float aSize, FontStyle aStyle) {
			try {
				FontFamily _fontFamily = new FontFamily(aFamilyName);
				for (int _i = 0; _i <= 15; _i++) {
					FontStyle _currentFontStyle = (aStyle ^ SUBSTITUTION_SEQUENCE[_i]);
					if (_fontFamily.IsStyleAvailable(_currentFontStyle)) 
						return new Font(_fontFamily, aSize, _currentFontStyle);
				}
			} catch {}
			// Reached when no style matched or the family could not be built, for example from an
			// unknown name; the requested style is passed on unchanged.
			return new Font("Verdana", aSize, aStyle);
		}
		
		/// <summary>
		/// Holds all 16 combinations of the four flags, ordered by how many flags they flip (0,
		/// then 1, 2, 3 and 4), so the loop tries the smallest change to the style first.
		/// </summary>
		private static readonly FontStyle[] SUBSTITUTION_SEQUENCE = new FontStyle[] {
			FontStyle.Regular, FontStyle.Strikeout, FontStyle.Underline, 
			FontStyle.Italic, FontStyle.Bold, FontStyle.Underline | 
			FontStyle.Strikeout, FontStyle.Italic | FontStyle.Strikeout, 
			FontStyle.Bold | FontStyle.Strikeout, FontStyle.Italic | 
			FontStyle.Underline, FontStyle.Bold | FontStyle.Underline, 
			FontStyle.Bold | FontStyle.Italic, FontStyle.Italic | 
			FontStyle.Underline | FontStyle.Strikeout, FontStyle.Bold | 
			FontStyle.Underline | FontStyle.Strikeout, FontStyle.Bold | 
			FontStyle.Italic | FontStyle.Strikeout, FontStyle.Bold | 
			FontStyle.Italic | FontStyle.Underline, FontStyle.Bold | 
			FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout
		};
	}
}
