using System.Reflection;
using FrameworkBase.Collections;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms.Wizards {
	/// <summary>
	/// Base class for wizard business objects (BO).
	/// </summary>
	public abstract class WizardStateBO {
		#region Fields

		/// <summary>
		/// The keys are the pages' StateID values. They are cleared before each validation by
		/// WizardPage.StateValidate.
		/// </summary>
		private NameValueCollectionEx _Errors = new NameValueCollectionEx();

		#endregion

		#region Properties

		/// <summary>
		/// Error messages are read by resource ID from this assembly.
		/// </summary>
		protected abstract Assembly ResourceAssembly { get; }

		/// <summary>
		///		All wizard state errors.
		///		Key is form identification (FormState.StateID), value is error message referred to business object on that form.
		/// </summary>
		public NameValueCollectionEx Errors {
			get { return _Errors; }
		}
		#endregion

		#region Methods

		/// <summary>
		///		Checks the state and adds an error for each page whose input is not valid.
		/// </summary>
		public abstract void Validate();

		/// <summary>
		///		Stores the state where the program keeps it (the wizard's Finish).
		/// </summary>
		public abstract void Save();

		#region Error methods

		/// <summary>
		/// Errors rejects a key it already holds, so Validate may add only one error per page.
		/// </summary>
		protected void ErrorAdd(string aKey, string aResourceID) {
			_Errors.Add(aKey, ResourceUtils.StringGet(aResourceID, ResourceAssembly));
		}

		protected void ErrorAdd(string aKey, string aResourceID, params object[] aParams) {
			// The resource string is formatted with aParams.
			_Errors.Add(aKey, ResourceUtils.StringFormat(ResourceAssembly, aResourceID, aParams));
		}
		#endregion
		#endregion
	}
}
