using DevExpress.XtraEditors;

namespace FormsFramework.Windows.Forms.Editors
{
	/// <summary>
	/// Multi-line text editor.
	/// </summary>
	public class AdvancedMemoEdit : MemoEdit
	{
	}
}
