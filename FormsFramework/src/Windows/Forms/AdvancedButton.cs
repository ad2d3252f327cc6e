using System.ComponentModel;
using System.Reflection;
using DevExpress.XtraEditors;
using FormsFramework.Common;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// Button with a text from the resources.
	/// </summary>
	[ToolboxItem(true)]
	public class AdvancedButton : SimpleButton, IMultiLanguage
	{
		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public AdvancedButton()
		{
			// Resources come from the assembly whose code called this constructor. No setter
			// exists, so this choice is fixed for the button's lifetime.
			_ResourceAssembly = Assembly.GetCallingAssembly();
		}
		#endregion

		#region Data Members
		private bool _IsResourceIDCustom = false;
		private Assembly _ResourceAssembly;
		private string _ResourceID;
		#endregion

		#region Properties
		/// <summary>
		/// Indicates if resource ID is custom.
		/// </summary>
		public bool IsResourceIDCustom
		{
			get { return _IsResourceIDCustom; }
			set
			{
				if (_IsResourceIDCustom != value)
				{
					_IsResourceIDCustom = value;
					// The lookup is skipped in design mode, so the designer keeps the Text it has
					// instead of a resource string.
					if (!DesignMode)
						LanguageApply();
				}
			}
		}

		/// <summary>
		/// Resource assembly.
		/// </summary>
		public Assembly ResourceAssembly
		{
			get { return _ResourceAssembly; }
		}

		/// <summary>
		/// Resource ID.
		/// </summary>
		public string ResourceID
		{
			get { return _ResourceID; }
			set
			{
				if (_ResourceID == value)
					return;
				_ResourceID = value;

				// The lookup is skipped in design mode, and an unchanged ID returns early without
				// touching Text.
				if (!DesignMode)
					LanguageApply();
			}
		}
		#endregion

		#region Methods
		private void LanguageApply()
		{
			// Custom IDs use CustomStringGet and others use StringGet. A null ID or assembly
			// leaves Text as it is.
			if (_ResourceID != null && _ResourceAssembly != null)
				Text = _IsResourceIDCustom ?
						ResourceUtils.CustomStringGet(_ResourceID, _ResourceAssembly) :
						ResourceUtils.StringGet(_ResourceID, _ResourceAssembly);
		}

		/// <summary>
		/// Updates resource language for control.
		/// </summary>
		public void LanguageUpdate()
		{
			LanguageApply();
		}
		#endregion
	}
}
