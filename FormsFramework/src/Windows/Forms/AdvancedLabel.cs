/*
 * Label that can take its text from assembly resources, open a reference when clicked, and draw
 * its text turned 90 degrees counterclockwise. The assembly used for resource lookup is captured
 * from the constructor's caller. Outside design mode, setting ResourceID or IsResourceIDCustom
 * reloads Text through LanguageApply, which the public LanguageUpdate also runs.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using FormsFramework.Common;
using FormsFramework.Utils;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms
{
    /// <summary>
    /// Summary description for AdvancedLabel.
    /// </summary>
    [ToolboxItem(true)]
    public class AdvancedLabel : Label, IMultiLanguage
    {
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public AdvancedLabel()
        {
            // GetCallingAssembly returns the assembly whose code constructed the label, so
            // resource IDs resolve against that assembly and not this library.
            _ResourceAssembly = Assembly.GetCallingAssembly();
            Font = FontUtils.FontCreate("Tahoma", 8.25f);
        }
        #endregion

        #region Data Members
        private bool _IsResourceIDCustom = false;
        private bool _IsRotated90CounterClockwise = false;
        private Assembly _ResourceAssembly;
        private string _Reference = null;
        private string _ResourceID;
        #endregion

        #region Properties
        /// <summary>
        /// Matches the font set in the constructor, so the designer treats that font as the default
        /// and does not serialize it.
        /// </summary>
        [DefaultValue(typeof(Font), "Tahoma, 8.25pt, style=Regular")]
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
            }
        }

        /// <summary>
        /// Indicates if resource ID is custom.
        /// </summary>
        public bool IsResourceIDCustom
        {
            get { return _IsResourceIDCustom; }
            set
            {
                if (_IsResourceIDCustom != value)
                {
                    _IsResourceIDCustom = value;
                    if (!DesignMode)
                        LanguageApply();
                }
            }
        }

        /// <summary>
        /// Indicates if rotate should be performed.
        /// </summary>
        public bool IsRotated90CounterClockwise
        {
            get { return _IsRotated90CounterClockwise; }
            set { _IsRotated90CounterClockwise = value; }
        }

        /// <summary>
        /// Resource assembly.
        /// </summary>
        public Assembly ResourceAssembly
        {
            get { return _ResourceAssembly; }
        }

        [DefaultValue(typeof(string), null)]
        public string Reference
        {
            get
            {
                return _Reference;
            }
            set
            {
                // The hand cursor signals that a click will open Reference; null or empty restores
                // the default cursor.
                Cursor = string.IsNullOrEmpty(value) ? Cursors.Default : Cursors.Hand;
                _Reference = value;
            }
        }

        /// <summary>
        /// Resource ID.
        /// </summary>
        public string ResourceID
        {
            get { return _ResourceID; }
            set
            {
                // Assigning the same ID again returns early and skips a resource lookup.
                if (_ResourceID == value)
                    return;
                _ResourceID = value;

                if (!DesignMode)
                    LanguageApply();
            }
        }
        #endregion

        #region Methods
        private void LanguageApply()
        {
            // While either the ID or the assembly is null, Text keeps its current value.
            if (_ResourceID != null && ResourceAssembly != null)
                Text = _IsResourceIDCustom ?
                        ResourceUtils.CustomStringGet(_ResourceID, _ResourceAssembly) :
                        ResourceUtils.StringGet(_ResourceID, ResourceAssembly);
        }

        protected override void OnMouseClick(MouseEventArgs aEventArgs)
        {
            // Base handling runs first, so MouseClick subscribers see the click before Reference
            // is passed to Process.Start.
            base.OnMouseClick(aEventArgs);
            if (!string.IsNullOrEmpty(Reference))
                Process.Start(Reference);
        }

        protected override void OnPaint(PaintEventArgs aEventArgs)
        {
            // Rotated mode draws the text itself and skips Label painting, so TextAlign has no
            // effect and the Paint event is not raised.
            if (_IsRotated90CounterClockwise)
            {
                Matrix lMatrix = aEventArgs.Graphics.Transform.Clone();
                aEventArgs.Graphics.RotateTransform(-90);
                // Rotating by -90 maps (x, y) to (y, -x), and the appended shift gives (y, Height
                // - x), so text starts at the bottom-left and runs upward. For example, with
                // Height 100 the point 30 units along the text lands at (0, 70).
                aEventArgs.Graphics.TranslateTransform(0, Height, MatrixOrder.Append);
                using (SolidBrush lBrush = new SolidBrush(ForeColor))
                    aEventArgs.Graphics.DrawString(Text, Font, lBrush, 0, 0);
                // Restores the cloned transform so later drawing with this Graphics is not
                // rotated.
                aEventArgs.Graphics.Transform = lMatrix;
            }
            else
                base.OnPaint(aEventArgs);
        }

        /// <summary>
        /// Updates resource language for control.
        /// </summary>
        public void LanguageUpdate()
        {
            LanguageApply();
        }
        #endregion
    }
}
