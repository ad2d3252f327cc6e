/*
 * Check editor that loads its caption from assembly resources and can be painted turned 90 degrees
 * counterclockwise. The resource assembly is captured from the constructor's caller. Each
 * ResourceID assignment outside design mode, and each LanguageUpdate call, runs LanguageApply to
 * reload Text. When rotated, OnPaint fills the clip area, lets the base editor paint under a
 * rotated transform, then draws Text itself at a computed offset.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using FormsFramework.Common;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms.Editors
{
    /// <summary>
    /// Summary description for AdvancedCheckEdit.
    /// </summary>
    public class AdvancedCheckEdit : DevExpress.XtraEditors.CheckEdit, IMultiLanguage
    {
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public AdvancedCheckEdit()
        {
            // Captured before InitializeComponent; GetCallingAssembly returns the assembly whose
            // code created this editor, and LanguageApply uses it for resource lookup.
            _ResourceAssembly = Assembly.GetCallingAssembly();

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        #endregion

        #region Data Members
        private Assembly _ResourceAssembly;
        private string _ResourceID;
        #endregion

        #region Properties
        /// <summary>
        /// Declares Tahoma 8.25pt as the designer default, although the constructor here does not
        /// assign that font itself.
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

        private bool _IsRotated90CounterClockwise = false;
        public bool IsRotated90CounterClockwise
        {
            get { return _IsRotated90CounterClockwise; }
            set 
            { 
                _IsRotated90CounterClockwise = value;

                // Turning rotation on disables focus and automatic sizing on the repository item,
                // so the editor keeps the size it is given; turning it off leaves these options
                // unchanged.
                if (value)
                {
                    RepositoryItemCheckEdit lProperties = Properties;
                    lProperties.AllowFocused =
                    lProperties.AutoHeight =
                    lProperties.AutoWidth = false;
                }
            }
        }

        /// <summary>
        /// Resource assembly.
        /// </summary>
        public Assembly ResourceAssembly
        {
            get { return _ResourceAssembly; }
        }

        /// <summary>
        /// Resource ID.
        /// </summary>
        public string ResourceID
        {
            get { return _ResourceID; }
            set
            {
                // There is no equality check, so every assignment outside design mode reloads
                // Text.
                _ResourceID = value;
                if (!DesignMode)
                    LanguageApply();
            }
        }
        #endregion

        #region Methods
        private void LanguageApply()
        {
            // Both the assembly and the ID must be set; otherwise Text stays as it is.
            if (_ResourceAssembly != null && _ResourceID != null)
                Text = ResourceUtils.StringGet(_ResourceID, _ResourceAssembly);
        }

        protected override void OnPaint(PaintEventArgs aEventArgs)
        {
            if (_IsRotated90CounterClockwise)
            {
                // Clears the whole clip area to BackColor before the rotated content is drawn over
                // it.
                aEventArgs.Graphics.FillRectangle(new SolidBrush(BackColor), aEventArgs.Graphics.ClipBounds);
                Matrix lMatrix = aEventArgs.Graphics.Transform.Clone();
                aEventArgs.Graphics.RotateTransform(-90);
                // Rotating by -90 and then applying the appended shift maps (x, y) to (y + (Width
                // - Height) / 2, Height - x). The shift uses integer division: Width 20 and Height
                // 100 give -40, and a square control gives 0.
                aEventArgs.Graphics.TranslateTransform((Width - Height) / 2, Height, MatrixOrder.Append);
                base.OnPaint(aEventArgs);
                // Text starts 16 units along the rotated axis and is centered across it: with
                // Height 100 and a measured text height of 14, the offset is (100 - 14) / 2 = 43.
                aEventArgs.Graphics.DrawString(Text, Font, new SolidBrush(ForeColor), 16, (Height - aEventArgs.Graphics.MeasureString(Text, Font).Height) / 2);
                // Restores the saved transform so later drawing is unrotated.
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

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Form code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal, and the base editor
            // then always releases its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
        #endregion
        }
}
