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
            IDictionary lDictionary = this;
            foreach (FontFamily lFontFamily in FontFamily.Families)
                lDictionary.Add(lFontFamily.Name, lFontFamily.Name);
        }
        #endregion
    }
}
