using System.Reflection;
using FrameworkBase.Utils;

namespace FormsFramework
{
	/// <summary>
	/// The application that uses FormsFramework.
	/// </summary>
	public static class ApplicationBase
	{
		#region Fields

		/// <summary>
		/// Computed once, when the type is first used.
		/// </summary>
		private static readonly Assembly _EntryAssembly = EntryAssemblyGet();

		#endregion

		#region Properties

		/// <summary>
		/// The entry assembly when it is an application of this framework (it has a DefaultNamespace marker), otherwise null.
		/// </summary>
		public static Assembly EntryAssembly
		{
			get { return _EntryAssembly; }
		}

		#endregion

		#region Methods

		private static Assembly EntryAssemblyGet()
		{
			Assembly rEntryAssembly = Assembly.GetEntryAssembly();
			// GetEntryAssembly is null when no managed entry point started the process; an entry
			// assembly without the marker also gives null.
			return (rEntryAssembly != null && SystemUtils.DefaultNamespaceAttributeGet(rEntryAssembly) != null) ? rEntryAssembly : null;
		}

		#endregion
	}
}
