/*
 * Defines a DevExpress combo box editor that registers under its own type name and exposes its
 * settings through RIAdvancedComboBoxEdit.
 */
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;
using FormsFramework.Windows.Forms.RepositoryItems;

namespace FormsFramework.Windows.Forms.Editors
{
	/// <summary>Klasa pre rozsireny ComboBoxEdit.</summary>
	public class AdvancedComboBoxEdit : ComboBoxEdit 
	{
		#region Properties

		protected override EditorClassInfo EditorClassInfo
		{
			get
			{
				// Class info comes from the registration stored under EditorTypeName.
				return EditorRegistrationInfo.Default.Editors[EditorTypeName];
			}
		}

		[Browsable(false)]
		public override string EditorTypeName 
		{
			get
			{
				return "AdvancedComboBoxEdit";
			}
		}

		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[Category("Properties")]
		public RIAdvancedComboBoxEdit Properties 
		{
			get 
			{
				// The as-cast yields null when the underlying repository item is of another type.
				return base.Properties as RIAdvancedComboBoxEdit;
			}
		}
		#endregion
	}
}
