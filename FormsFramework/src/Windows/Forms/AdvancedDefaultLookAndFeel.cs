using System;
using DevExpress.LookAndFeel;

namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// The skin of the whole application.
	/// </summary>
	public static class AdvancedDefaultLookAndFeel
	{
		/// <summary>
		/// The skin of the default look and feel (its skin name is the name of the SkinStyle).
		/// </summary>
		public static SkinStyle SkinStyle
		{
			// Enum.Parse throws when the current skin name is not the name of a SkinStyle member.
			get { return (SkinStyle)Enum.Parse(typeof(SkinStyle), UserLookAndFeel.Default.SkinName); }
			set { UserLookAndFeel.Default.SkinName = value.ToString(); }
		}
	}
}
