using System.ComponentModel;
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.RENVAREL
{
  /// <summary>
  /// Dynamický formulář pro editaci
  /// </summary>
  partial class RENVARELEditForm
  {
#region Designer code

    /// <summary>
    /// Inicializace komponent [Designer] (neměněno)
    /// </summary>
    private void InitializeComponent()
    {
			this.SuspendLayout();
			// 
			// RENVARELEditForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(194, 175);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RENVARELEditForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Appearance.Options.UseBackColor = true;
			this.ResumeLayout(false);
		}

		#endregion Designer code
  }
}
