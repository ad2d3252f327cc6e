/*
 * Provides a button-edit control that opens a file dialog when its button is pressed and writes
 * the chosen path or paths into its text. Most public properties pass straight through to one
 * OpenFileDialog that the control owns and disposes with itself. The dialog filter can come from a
 * resource string in the assembly that created the control. That filter is applied again whenever
 * FilterResourceID is set outside the designer, or when the language is updated through
 * IMultiLanguage.
 */
using System.Windows.Forms;
using System.IO;
using System.Reflection;

using FrameworkBase.Utils;
using FormsFramework.Common;

using FrameworkBase.Log;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace FormsFramework.Windows.Forms.Editors {
	/// <summary>File picker control.</summary>
	public class FilePicker : ButtonEdit, IMultiLanguage {
		#region Fields

		private OpenFileDialog _dialog = new OpenFileDialog();
		private string _FilterResourceID;
		private Assembly _ResourceAssembly;

		#endregion

		#region Events handlers
		
		private void BrowseClick(object aSender, ButtonPressedEventArgs aEventArgs) {
			string _result = string.Empty;
			// The dialog starts on the current text only when that text names an existing file.
			if (File.Exists(Text)) _dialog.FileName = Text;
			// Show open file dialog.
			DialogResult _dialogResult = _dialog.ShowDialog();
			if (_dialogResult == DialogResult.OK) {
				if (Multiselect) {
					// Several files are written as one quoted list with a semicolon after every
					// name, so C:\a.txt and C:\b.txt give "C:\a.txt;C:\b.txt;"; a single pick is
					// stored without quotes.
					if (FileNames.Length > 1) {
						_result += '\"';
						foreach (string _s in FileNames) _result += _s + ';';
						_result += '\"';
					} else _result = FileNames[0];
				} else _result = FileName;
				// Text changes only after OK; cancelling the dialog leaves it as it was.
				Text = _result;
			}
		}

		#endregion

		#region Properties

		public bool AddExtension {
			get { return _dialog.AddExtension; }
			set { _dialog.AddExtension = value; }
		}

		public bool CheckFileExists {
			get { return _dialog.CheckFileExists; }
			set { _dialog.CheckFileExists = value; }
		}

		public bool CheckPathExists {
			get { return _dialog.CheckPathExists; }
			set { _dialog.CheckPathExists = value; }
		}

		public string DefaultExt {
			get { return _dialog.DefaultExt; }
			set { _dialog.DefaultExt = value; }
		}

		public bool DereferenceLinks {
			get { return _dialog.DereferenceLinks; }
			set { _dialog.DereferenceLinks = value; }
		}

		public string FileName {
			get { return _dialog.FileName; }
			set { _dialog.FileName = value; }
		}

		public string[] FileNames {
			get { return _dialog.FileNames; }
		}

		public string Filter {
			get { return _dialog.Filter; }
			set { _dialog.Filter = value; }
		}

		/// <summary>Specifies resource ID of string in resource stream that returns the filter text for the file dialog.</summary>
		public string FilterResourceID {
			get {
				return _FilterResourceID;
			}
			set {
				_FilterResourceID = value;
				// In the designer the ID is only stored; at run time the filter is replaced from
				// the resource at once.
				if (!base.DesignMode) LanguageApply();
			}
		}

		public string InitialDirectory {
			get { return _dialog.InitialDirectory; }
			set { _dialog.InitialDirectory = value; }
		}

		public bool Multiselect {
			get { return _dialog.Multiselect; }
			set { _dialog.Multiselect = value; }
		}

		public bool ReadOnlyChecked {
			get { return _dialog.ReadOnlyChecked; }
			set { _dialog.ReadOnlyChecked = value; }
		}

		public bool RestoreDirectory {
			get { return _dialog.RestoreDirectory; }
			set { _dialog.RestoreDirectory = value; }
		}

		public bool ShowReadOnly {
			get { return _dialog.ShowReadOnly; }
			set { _dialog.ShowReadOnly = value; }
		}

		public string Title {
			get { return _dialog.Title; }
			set { _dialog.Title = value; }
		}

		public bool ValidateNames {
			get { return _dialog.ValidateNames; }
			set { _dialog.ValidateNames = value; }
		}

		#endregion

		#region Methods

		#region Constructor

		public FilePicker() {
			// The assembly whose code called this constructor becomes the source of the filter
			// resource string.
			_ResourceAssembly = Assembly.GetCallingAssembly();
			base.Properties.ButtonClick += new ButtonPressedEventHandler(BrowseClick);
			AddExtension = false;
			CheckFileExists = true;
			CheckPathExists = true;
			DefaultExt = string.Empty;
			// This default stays in place until a FilterResourceID is applied or Filter is set.
			Filter = "All files | *.*";
			Multiselect = false;
		}
		#endregion

		protected override void Dispose(bool aDisposing) {
			base.Dispose(aDisposing);
			if (aDisposing) {
				if (_dialog != null) _dialog.Dispose();
			}
		}

		#region Help methods

		private void LanguageApply() {
			// Without a resource ID the current filter is left untouched.
			if (_ResourceAssembly != null && _FilterResourceID != null)
				Filter = ResourceUtils.StringGet(_FilterResourceID, _ResourceAssembly);
		}

		#endregion

		#region IMultiLanguage

		void IMultiLanguage.LanguageUpdate() {
			LanguageApply();
		}

		System.Reflection.Assembly IMultiLanguage.ResourceAssembly {
			get { return _ResourceAssembly; }
		}

		#endregion
		#endregion
	}
}
