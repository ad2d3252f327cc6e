/*
 * Provides a text editor with a button that opens a save-file dialog and puts the chosen path into
 * the editor's text. Most public properties pass straight through to one SaveFileDialog owned by
 * the control, so setting them configures the next dialog shown. The dialog filter can come from a
 * resource string looked up by ID in the assembly that called the constructor. That lookup runs
 * when the ID is set outside design mode and again on each language update. The dialog is disposed
 * together with the control.
 */
using System;
using System.IO;
using DevExpress.XtraEditors;
using System.Reflection;
using DevExpress.XtraEditors.Controls;
using System.Drawing.Design;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using FrameworkBase;
using FrameworkBase.Utils;
using FormsFramework.Common;

namespace FormsFramework.Windows.Forms.Editors
{
  public class FileSaver : ButtonEdit, IMultiLanguage
  {
    #region Private Members
    private string _FilterResourceID;
    /// <summary>
    /// Created once and reused for every button click, so the previous FileName persists between
    /// clicks unless the current text overrides it.
    /// </summary>
    private SaveFileDialog _dialog = new SaveFileDialog();
    private Assembly _ResourceAssembly;

    private void BrowseClick(object aSender, ButtonPressedEventArgs aEventArgs) {
      string result = Text;

      // Prefills the dialog only when the current text names an existing file; on cancel, result
      // still holds the old text, so the editor keeps it.
      if (File.Exists(Text)) _dialog.FileName = Text;
      if (_dialog.ShowDialog() == DialogResult.OK) { result = FileName; }
      Text = result;
    }

    private void LanguageApply() {
      // Needs both the assembly and a resource ID; without an ID, the filter set in the
      // constructor or assigned directly stays in effect.
      if ((_ResourceAssembly != null) && (_FilterResourceID != null)) {
        Filter = ResourceUtils.StringGet(_FilterResourceID, _ResourceAssembly);
      }
    }
    protected override void Dispose(bool aDisposing) {
      base.Dispose(aDisposing);
      if ((aDisposing) && (_dialog != null)) { _dialog.Dispose(); }
    }
    #endregion  // Private Methods
    
    #region Public Methods
    
    
    public FileSaver() {
      // Captures the assembly whose code invoked this constructor; filter resource lookups read
      // from it.
      _ResourceAssembly = Assembly.GetCallingAssembly();
      Properties.ButtonClick += new ButtonPressedEventHandler(BrowseClick);
      AddExtension = false;
      CheckPathExists = true;
      DefaultExt = String.Empty;
      Filter = "All files | *.*";
    }
    #endregion  // Public Methods
    
    #region Public Members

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

    public string FilterResourceID {
      get { return _FilterResourceID; }
      set {
        _FilterResourceID = value;
        // In design mode the lookup is skipped, but the ID is kept and applied on the next
        // language update.
        if (!DesignMode) { LanguageApply(); }
      }
    }

    public string Filter {
      get { return _dialog.Filter; }
      set { _dialog.Filter = value; }
    }

    public string InitialDirectory {
      get { return _dialog.InitialDirectory; }
      set { _dialog.InitialDirectory = value; }
    }

    public string Title {
      get { return _dialog.Title; }
      set { _dialog.Title = value; }
    }

    public bool ValidateNames {
      get { return _dialog.ValidateNames; }
      set { _dialog.ValidateNames = value; }
    }

    #endregion  // Public Members 
    
    #region IMultiLanguage Members

    void IMultiLanguage.LanguageUpdate() {
      LanguageApply();
    }

    Assembly IMultiLanguage.ResourceAssembly {
      get { return _ResourceAssembly; }
    }
    #endregion IMultiLanguage Members
  }
}
