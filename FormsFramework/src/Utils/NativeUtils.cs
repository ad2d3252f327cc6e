using System;
using System.Windows.Forms;

namespace FormsFramework.Utils
{
	/// <summary>
	/// Window helpers (managed code).
	/// </summary>
	public static class NativeUtils
	{
		/// <summary>
		/// Brings the window forward: restores it when minimized and activates it.
		/// </summary>
		public static void WindowOpen(IntPtr aHandle)
		{
			// FromHandle gives null for a handle not owned by a WinForms control in this process,
			// so such windows are left untouched.
			Form rForm = Control.FromHandle(aHandle) as Form;
			if (rForm == null)
				return;

			if (rForm.WindowState == FormWindowState.Minimized)
				rForm.WindowState = FormWindowState.Normal;
			rForm.BringToFront();
			rForm.Activate();
		}
	}
}
