/*
 * A DevExpress panel that starts with no border and records the last value passed to
 * SetVisibleCore. It also scrolls its content to an absolute offset, first clamping the offset to
 * the scrollable range and then passing only the shift from the current offset to the base class.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System;

namespace FormsFramework.Windows.Forms
{
	[ToolboxItem(true)]
	public class AdvancedPanel:DevExpress.XtraEditors.PanelControl
	{
		/// <summary>
		/// Holds the requested visibility as given to SetVisibleCore, which can differ from Visible
		/// while a parent is hidden.
		/// </summary>
		private bool _VisibleInternal;
		protected  override  void SetVisibleCore(bool aValue)
		{
			_VisibleInternal = aValue;
			base.SetVisibleCore(aValue);
		}

		public AdvancedPanel()
		{
			base.BorderStyle = (DevExpress.XtraEditors.Controls.BorderStyles)AdvancedBorderStyle.NoBorder;
		  _VisibleInternal = base.Visible;
		}

	  public void SetDisplayRectLocation(int aX, int aY, Rectangle aDisplayRect)
		{
	
			int kDeltaX = 0;
			int kDeltaY = 0;

			// This is the most negative offset allowed: a client width of 100 and content width of
			// 250 give -150, and content narrower than the client gives 0, so it cannot scroll.
			int kXMax = Math.Min(ClientRectangle.Width - aDisplayRect.Width, 0);
			int kYMax = Math.Min(ClientRectangle.Height - aDisplayRect.Height, 0);
			
			if (aX > 0) aX = 0;
			if (aY > 0) aY = 0;
			if (aX < kXMax) aX = kXMax;
			if (aY < kYMax) aY = kYMax;

			// Only the difference from the current offset is passed on; for example, a current X
			// of -20 and a clamped request of -50 give a delta of -30.
			if (aDisplayRect.X != aX) kDeltaX = (aX - aDisplayRect.X);
			if (aDisplayRect.Y != aY) kDeltaY = (aY - aDisplayRect.Y);

			aDisplayRect.X = aX;
			aDisplayRect.Y = aY;

			base.SetDisplayRectLocationInternal(kDeltaX, kDeltaY);
		}

		/// <summary>
		/// Zisti či panel bol zobrazený pomocou funkcie Show
		/// </summary>
		public bool VisibleInternal{get{return _VisibleInternal;}}

		[DefaultValue(AdvancedBorderStyle.NoBorder)]
		public new AdvancedBorderStyle BorderStyle
		{
			get { return (AdvancedBorderStyle)base.BorderStyle;}
			set{base.BorderStyle = (DevExpress.XtraEditors.Controls.BorderStyles)value;}
		}
	}
}
