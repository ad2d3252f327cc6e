/*
 * Text editors in which the vertical variant paints a horizontal copy of itself turned 270
 * degrees. AdvancedTextEditVertical owns an AdvancedTextEdit that is never added to Controls. On
 * each paint it copies its Properties into that copy, sizes it with width and height swapped,
 * renders it and the Text into a bitmap, and draws the bitmap rotated. Its own mask box is removed
 * from Controls and background painting is suppressed, so only the bitmap appears.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace FormsFramework.Windows.Forms.Editors
{
    public class AdvancedTextEdit : TextEdit
    {
        public AdvancedTextEdit()
        {}
    }

    public class AdvancedTextEditVertical : AdvancedTextEdit
    {
        private AdvancedTextEdit _control;

        public AdvancedTextEditVertical()
        {
            // Created once, reused by every paint and disposed together with this editor.
            _control = new AdvancedTextEdit();
        }

        protected override void CreateMaskBox()
        {
            base.CreateMaskBox();
            // Removes the mask box the base just created from the child controls, so no unrotated
            // edit box is shown over the painted image.
            this.Controls.Clear();
        }

        protected override void Dispose(bool aDisposing)
        {
            if (aDisposing)
                _control.Dispose();
            base.Dispose(aDisposing);
        }

        protected override void OnPaint(PaintEventArgs aEventArgs)
        {
            //nakopirovanie vlasnosti
            _control.Properties.Assign(this.Properties);

            //velkost
            int lHeight;
            _control.Width = lHeight = this.Height;
            int lWidth;
            // Dimensions are swapped, so a 30 by 120 editor sizes the copy to 120 by 30.
            _control.Height = lWidth = this.Width;

            //vykreslovaci plocha
            using (Bitmap lBitmap = new Bitmap(lHeight + 1, lWidth, System.Drawing.Imaging.PixelFormat.Format32bppPArgb))
            {
                using (Graphics lGraphics = Graphics.FromImage(lBitmap))
                {
                    lGraphics.Clear(_control.BackColor);

                    _control.DrawToBitmap(lBitmap, new Rectangle(1, 0, lHeight, lWidth));

                    //vykreslenie stringu
                    StringFormat lStringFormat = _control.Properties.Appearance.TextOptions.GetStringFormat();
                    // Text is drawn separately into the copy's mask box bounds, using the copy's
                    // font and string format with this editor's ForeColor.
                    Rectangle lBounds = _control.MaskBox.Bounds;
                    lBounds.Offset(1, 0);
                    lGraphics.DrawString(Text, _control.Properties.Appearance.Font, new SolidBrush(this.ForeColor),
                                         lBounds, lStringFormat);

                    //otocit o 270
                    using (Matrix lMatrix = new Matrix())
                    {
                        lMatrix.Rotate(270);
                        Matrix lMatrix2 = aEventArgs.Graphics.Transform;
                        // Rotate(270) maps (x, y) to (y, -x), and the appended translation gives
                        // (y, lHeight - x). With lHeight 120, bitmap pixel (1, 0) lands at (0,
                        // 119), so the bitmap's length runs bottom to top.
                        lMatrix.Translate(0, lHeight, MatrixOrder.Append);
                        // Replaces the current transform rather than combining with it; the
                        // transform saved in lMatrix2 is put back after drawing.
                        aEventArgs.Graphics.Transform = lMatrix;
                        aEventArgs.Graphics.DrawImageUnscaled(lBitmap, 0, 0);
                        aEventArgs.Graphics.Transform = lMatrix2;
                    }
                }
            }
        }

        /// <summary>
        /// Left empty because OnPaint covers the control with the bitmap, which is cleared to the
        /// copy's BackColor.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs aEventArgs)
        {}
    }
}
