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
			Form r1 = Control.FromHandle(aHandle) as Form;
			if (r1 == null)
				return;

			if (r1.WindowState == FormWindowState.Minimized)
				r1.WindowState = FormWindowState.Normal;
			r1.BringToFront();
			r1.Activate();
		}
	}
}
