namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// Sizes and spacings of the FormsFramework layouts.
	/// </summary>
	public static class AdvancedStyles
	{
		public const int BUTTON_HEIGHT_DEFAULT = 23;
		public const int BUTTON_WIDTH_DEFAULT = 75;
		public const int ITEM_HEIGHT_DEFAULT = 100;
		public const int ITEM_WIDTH_DEFAULT = 300;
		public const int ITEM_WIDTH_MIN = 100;
		public const int SPACER_BORDER_HEIGHT = 10;
		public const int SPACER_BORDER_WIDTH = 10;
		public const int SPACER_BUTTON_WIDTH = 10;
		public const int SPACER_HEIGHT = 5;
	}
}
