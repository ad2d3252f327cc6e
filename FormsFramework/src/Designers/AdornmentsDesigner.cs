using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace FormsFramework.Designers 
{
	/// <summary>
	/// Designer for controls which are implement interface IAdornmentsDesign for showing tools in control
	/// </summary>
	internal sealed class AdornmentsDesigner : ControlDesigner 
	{
		/// <summary>
		/// Event calls interface method and gives access to as paint tools as well to those which are needed be showed only in design mode
		/// </summary>
		/// <param name="aEventArgs">Standard paint event arguments</param>
		protected override void OnPaintAdornments(PaintEventArgs aEventArgs) 
		{
			// Base adornments are painted first. The cast throws InvalidCastException when the
			// designed control does not implement IAdornmentsDesign.
			base.OnPaintAdornments (aEventArgs);
			((IAdornmentsDesign)Control).AdornmentsPaint();
		}
	}
}
