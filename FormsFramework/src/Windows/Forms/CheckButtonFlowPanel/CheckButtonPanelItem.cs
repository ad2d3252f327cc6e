using System.Drawing;

namespace FormsFramework.Windows.Forms.CheckButtonFlowPanel
{
    /// <summary>
    /// Summary description for CheckButtonPanelItem.
    /// </summary>
    public class CheckButtonPanelItem
    {
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="aText">Text.</param>
        /// <param name="aValue">Value.</param>
        /// <param name="aImage">Image.</param>
        public CheckButtonPanelItem(string aText, object aValue, Image aImage) :
            this(aText, aValue, aImage, true)
        {}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="aText">Text.</param>
        /// <param name="aValue">Value.</param>
        /// <param name="aImage">Image.</param>
        /// <param name="aEnabled">Enabled.</param>
        public CheckButtonPanelItem(string aText, object aValue, Image aImage, bool aEnabled)
        {
            // Only Enabled can change after construction; Text, Value and Image are read-only. The
            // three-argument constructor passes true here.
            _Enabled = aEnabled;
            _Text = aText;
            _Value = aValue;
            _Image = aImage;
        }
        #endregion

        #region Data Members
        private bool _Enabled;
        /// <summary>
        /// Image and Value are held by reference, so later changes to those objects show through
        /// this item.
        /// </summary>
        private Image _Image;
        private string _Text;
        private object _Value;
        #endregion

        #region Properties
        /// <summary>
        /// Enabled.
        /// </summary>
        public bool Enabled
        {
            get { return _Enabled; }
            // An item can be disabled or re-enabled after creation; nothing here raises a change
            // notification.
            set { _Enabled = value; }
        }

        /// <summary>
        /// Image.
        /// </summary>
        public Image Image
        {
            get { return _Image; }
        }

        /// <summary>
        /// Text.
        /// </summary>
        public string Text
        {
            get { return _Text; }
        }

        /// <summary>
        /// Value.
        /// </summary>
        public object Value
        {
            get { return _Value; }
        }
        #endregion
    }
}
