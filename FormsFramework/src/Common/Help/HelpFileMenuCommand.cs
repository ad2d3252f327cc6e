using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using FormsFramework.Windows.Forms;
using DevExpress.XtraBars;

namespace FormsFramework.Common.Help {

	/// <summary>
	///		HelpFileMenuCommand class is used to startup application help file.
	/// </summary>
	/// <example>
	/// <code>
	///   HelpFileMenuCommand helpFileMenuCommand = new HelpFileMenuCommand("helpFile.chm");
	///   barButtonItem1.ItemClick += new ItemClickEventHandler(helpFileMenuCommand.Execute);
	/// </code>
	/// </example>
	public class HelpFileMenuCommand {

		#region Constants

		/// <summary>
		/// Resource key for a message; Execute never reads it.
		/// </summary>
		protected const string HelpFileMenuCommand_HelpAppNotRegistered = "HelpFileMenuCommand_HelpAppNotRegistered";
		protected const string HelpFileMenuCommand_HelpFileAbsent = "HelpFileMenuCommand_HelpFileAbsent";

		#endregion

		#region Fields

		/// <summary>
		/// Resource strings are looked up in this library's assembly. Its location is also the
		/// fallback directory when no entry assembly exists.
		/// </summary>
		private static readonly Assembly _executingAssembly = Assembly.GetExecutingAssembly();
		private string _ApplicationPath = null;
		private string _HelpFileFullName = null;
		private string _HelpFileInApplicationDir = null;
		private string _HelpFileLocalName = null;

		#endregion

		#region  Properties

		private bool HelpFileExists {
			get {
				return File.Exists(HelpFileFullName);
			}
		}

		protected virtual string ApplicationPath {
			get {
				// Computed once and cached. The constructor reads this virtual property, so an
				// override runs before the derived constructor body.
				if (string.IsNullOrEmpty(_ApplicationPath)) {
					Assembly _assembly = _executingAssembly;
					// Can be null, for example when called from unmanaged code. The executing
					// assembly's directory is then used.
					Assembly _entryAssembly = Assembly.GetEntryAssembly();
					if (_entryAssembly != null) _assembly = _entryAssembly;
					_ApplicationPath = Path.GetDirectoryName(_assembly.Location);
				}
				return _ApplicationPath;
			}
		}

		/// <summary>
		///		Event handler method is called before help file checking. When user sets aCancelExecute value equals to true, opening of the help file is canceled.
		/// </summary>
		/// <param name="aCancelExecute">Determines if opening of the help file should be canceled.</param>
		protected virtual void HelpFileExistsEnsure(out bool aCancelExecute) {
			aCancelExecute = false;
		}

		protected string HelpFileFullName {
			get { return _HelpFileFullName; }
			set { _HelpFileFullName = value; }
		}

		/// <summary>
		///		Help file full path in the application directory.
		/// </summary>
		protected string HelpFileInApplicationDir {
			get { return _HelpFileInApplicationDir; }
			private set { _HelpFileInApplicationDir = value; }
		}

		/// <summary>
		///		Help file local path in the application directory.
		/// </summary>
		protected string HelpFileLocalName {
			get { return _HelpFileLocalName; }
			private set { _HelpFileLocalName = value; }
		}

		/// <summary>
		///		Help file name without path information.
		/// </summary>
		protected string HelpFileShortName {
			get { return Path.GetFileName(HelpFileFullName); }
		}

		#endregion

		#region  Constructor

		public HelpFileMenuCommand(string aLocalPath) {
			HelpFileLocalName = aLocalPath;
			// Full name starts as the path under the application directory. Derived classes may
			// change it through the protected setter.
			HelpFileFullName = HelpFileInApplicationDir = Path.Combine(ApplicationPath, aLocalPath);
		}
		#endregion

		#region  Methods

		public void Execute(object aSender, ItemClickEventArgs aEventArgs) {
			bool _cancelExecute = false;
			// Runs before the existence check, so an override can cancel or redirect
			// HelpFileFullName first.
			this.HelpFileExistsEnsure(out _cancelExecute);
			if (_cancelExecute) return;
			if (!HelpFileExists) {
				// Error if help file does not exists.
				string _message = ResourceUtils.StringFormat(_executingAssembly, HelpFileMenuCommand_HelpFileAbsent, HelpFileShortName);
				// A missing file stops here with an error box and no process is started.
				AdvancedMessageBox.Show(null, _message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			} else {
				// Try to start help file.
				try {
					// Opens the file through its shell association. A missing or failing handler
					// throws; the error is traced and shown instead of propagating.
					Process.Start(HelpFileFullName);
				} catch (Exception _ex) {
					Tracer.WriteError("HelpFileMenuCommand.Execute.catch.1", _ex);
					string _message = ResourceUtils.StringFormat(_executingAssembly, "HelpFileMenuCommand_CannotStartProcess", HelpFileShortName);
					AdvancedMessageBox.Show(null, _message, null, MessageBoxButtons.OK, MessageBoxIcon.Error, _ex.Message);
				}
			}
		}

		#endregion

	}
}
