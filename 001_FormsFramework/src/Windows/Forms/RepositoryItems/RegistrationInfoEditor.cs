using DevExpress.XtraEditors.Registrator;

namespace FormsFramework.Windows.Forms.RepositoryItems
{
	/// <summary>
	/// Registers the FormsFramework editors by name with the repository item each one uses.
	/// </summary>
	public sealed class RegistrationInfoEditor
	{
		#region Fields

		private static readonly RegistrationInfoEditor _Default = new RegistrationInfoEditor();
		private readonly EditorClassInfoCollection _Editors = new EditorClassInfoCollection();

		#endregion

		#region Constructor

		private RegistrationInfoEditor()
		{
			_Editors.Add(new EditorClassInfo("AdvancedMemoExEdit", typeof(RIMemoExEdit)));
		}

		#endregion

		#region Properties

		public static RegistrationInfoEditor Default
		{
			get { return _Default; }
		}

		public EditorClassInfoCollection Editors
		{
			get { return _Editors; }
		}

		#endregion
	}
}
