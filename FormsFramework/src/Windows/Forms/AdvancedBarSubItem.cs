/*
 * A sub menu whose Text is the resource string for ResourceID. The string comes from the assembly
 * its creating BarManagerHolder passes in, and LanguageUpdate refreshes it when that holder is
 * told the language changed.
 */
using System.Reflection;
using DevExpress.XtraBars;
using FormsFramework.Common;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// A sub menu with a text from the resources; created by BarManagerHolder.AdvancedBarSubItemCreate.
	/// </summary>
	public class AdvancedBarSubItem : BarSubItem, IMultiLanguage
	{
		#region Fields

		private readonly Assembly _ResourceAssembly;
		private string _ResourceID;

		#endregion

		#region Constructor

		internal AdvancedBarSubItem(Assembly aResourceAssembly)
		{
			_ResourceAssembly = aResourceAssembly;
		}

		#endregion

		#region Properties

		public string ResourceID
		{
			get { return _ResourceID; }
			set
			{
				_ResourceID = value;
				LanguageUpdate();
			}
		}

		public Assembly ResourceAssembly
		{
			get { return _ResourceAssembly; }
		}

		#endregion

		#region Methods

		public void LanguageUpdate()
		{
			// A null ID means Text was set directly and is kept.
			if (_ResourceID != null)
				Text = ResourceUtils.StringGet(_ResourceID, _ResourceAssembly);
		}

		#endregion
	}
}
