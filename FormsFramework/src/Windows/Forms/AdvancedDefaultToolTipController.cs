using DevExpress.Utils;

namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// The tool tip controller of FormsFramework; it is also the DevExpress default controller.
	/// </summary>
	public static class AdvancedDefaultToolTipController
	{
		#region Fields

		private static readonly ToolTipController _DefaultController = new ToolTipController();

		#endregion

		#region Constructor

		static AdvancedDefaultToolTipController()
		{
			// Runs on first access to this class. From then on,
			// ToolTipController.DefaultController returns this same instance.
			ToolTipController.DefaultController = _DefaultController;
		}

		#endregion

		#region Properties

		public static ToolTipController DefaultController
		{
			get { return _DefaultController; }
		}

		#endregion
	}
}
