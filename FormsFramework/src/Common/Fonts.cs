using System.Collections;
using System.Drawing;
using FrameworkBase.Collections;

namespace FormsFramework.Common
{
    /// <summary>
    /// Summary description for Fonts.
    /// </summary>
    public class Fonts : CollectionBaseEx
    {
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public Fonts() : base(0)
        {
            // Add and Contains are used through IDictionary, whose Add rejects a key that is
            // already present; key and value are both the family name.
            IDictionary lDictionary = this;
            foreach (FontFamily lFontFamily in FontFamily.Families)
                if (!lDictionary.Contains(lFontFamily.Name))   // fontconfig (Mono) lists a family once per font file
                    lDictionary.Add(lFontFamily.Name, lFontFamily.Name);
        }
        #endregion
    }
}
