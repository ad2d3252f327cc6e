/*
 * Draws a button whose face shows a filled colour swatch with a black outline instead of a
 * caption. The swatch colour lives in one field and is copied into a brush, which the paint
 * override uses. Changing the colour forces a repaint, and the caption is held empty.
 */
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;

namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// Represents a SimpleButton displaying an color.
	/// </summary>
	[System.ComponentModel.ToolboxItem(true)]
	public class AdvancedColorButton : SimpleButton
	{
		private const int BORDER_SIZE = 6;
		private static readonly Color BORDER_COLOR = Color.Black;
        private static readonly Color COLOR_DEFAULT = Color.Black;

        /// <summary>
        /// The fill brush is kept in step with _Color by the constructor and the Color setter, so
        /// painting never has to build a new brush.
        /// </summary>
        private SolidBrush _brush = new SolidBrush(COLOR_DEFAULT);
        private readonly Pen _pen = new Pen(BORDER_COLOR);
        private Color _Color = COLOR_DEFAULT;

        /// <summary>
        /// Paint event
        /// </summary>
        /// <param name="aEventArgs">event parameters</param>
        protected override void OnPaint(PaintEventArgs aEventArgs)
        {
	        base.OnPaint(aEventArgs);

            // The swatch is inset by BORDER_SIZE on each side, and the extra pixel is taken off
            // because DrawRectangle covers width plus one pixel. For example, a 75x23 client area
            // gives a rectangle at (6,6) sized 62x10.
            Rectangle lRectangle = new Rectangle(ClientRectangle.X + BORDER_SIZE, ClientRectangle.Y + BORDER_SIZE, ClientRectangle.Width - (2 * BORDER_SIZE + 1), ClientRectangle.Height - (2 * BORDER_SIZE + 1));
            aEventArgs.Graphics.FillRectangle(_brush, lRectangle);
            aEventArgs.Graphics.DrawRectangle(_pen, lRectangle);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AdvancedColorButton() : base()
        {
	        // Clears any caption already held by the base button; the Text override below then
	        // keeps it empty.
	        base.Text = string.Empty;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aColor"></param>
        public AdvancedColorButton(Color aColor) : this()
        {
	        _brush.Color = _Color = aColor;
        }

        /// <summary>
        /// Color
        /// </summary>
        public Color Color
        {
            get { return _Color; }
            set
            {
                // Setting the same colour returns early, so no needless Refresh is made.
                if (_Color == value)
                    return;

                _brush.Color = _Color = value;
                // Refresh repaints at once, so the swatch shows the new colour straight away.
                Refresh();
            }
        }

        /// <summary>
        /// No text property
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string Text
        {
            // Reads always give an empty string, and the setter drops the value, so no caption can
            // be set through Text.
            get { return string.Empty; }
            set { }
        }

	}
}
