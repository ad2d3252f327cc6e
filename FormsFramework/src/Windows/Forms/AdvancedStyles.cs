namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// Sizes and spacings of the FormsFramework layouts.
	/// </summary>
	public static class AdvancedStyles
	{
		/// <summary>
		/// This is a const, so its value is compiled into every referencing assembly, and those
		/// assemblies need a rebuild after a change.
		/// </summary>
		public const int SPACER_BORDER_WIDTH = 10;
	}
}
