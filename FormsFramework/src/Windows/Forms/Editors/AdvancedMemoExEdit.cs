using System.ComponentModel;
using System.ComponentModel.Design;
using FormsFramework.Windows.Forms.RepositoryItems;
using DevExpress.XtraEditors.Registrator;

namespace FormsFramework.Windows.Forms.Editors
{
	/// <summary>
	/// Memo editor with a drop-down window.
	/// </summary>
	public class AdvancedMemoExEdit : DevExpress.XtraEditors.MemoExEdit
	{
		/// <summary>
		/// Registers the editor with the repository item it uses
		/// </summary>
		static AdvancedMemoExEdit()
		{
			// Runs once, before the first instance is created. The name must equal EditorTypeName
			// so that EditorClassInfo finds this entry and the editor gets RIMemoExEdit
			// properties.
			EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo("AdvancedMemoExEdit", typeof(RIMemoExEdit)));
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public AdvancedMemoExEdit()
			: base()
		{
		}

		/// <summary>
		/// Registration info of the editor
		/// </summary>
		protected override EditorClassInfo EditorClassInfo
		{
			get{return EditorRegistrationInfo.Default.Editors[EditorTypeName];}
		}

		/// <summary>
		/// Name of the editor type
		/// </summary>
		[Browsable(false)]
		public override string EditorTypeName
		{
			// Must stay equal to the name registered in the static constructor.
			get{return "AdvancedMemoExEdit";}
		}

		/// <summary>
		/// Editor properties
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Category("Properties")
		]
		public new RIMemoExEdit Properties { get { return base.Properties as RIMemoExEdit; } }
	}
}
