/*
 * Builds an edit form for one business object from a column configuration and writes the edited
 * values back to it. Prepare creates a label, an optional asterisk and an editor for each data
 * column, plus a button panel for each buttons column, and loads the editors from the DataSource
 * properties by reflection. LocationUpdate then positions everything. DataBind must be called
 * after DataSource is set: it rebuilds the controls only when the DataSource type changed,
 * otherwise it just reloads the values, and it then calls BeginEdit. Edits go through
 * OnEditValueChanged, and Save copies editor values back with Load and EndEdit. Button and menu
 * actions arrive through ActionPerform.
 */
using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Drawing; using System.Drawing.Design; using System.Reflection; using System.Text; using System.Windows.Forms;
using DevExpress.XtraEditors; using DevExpress.XtraEditors.Controls; using DevExpress.Utils;
using FrameworkBase; using FrameworkBase.Business; using FrameworkBase.Collections; using FrameworkBase.Exceptions; using FrameworkBase.Utils;
using FormsFramework.Common; using FormsFramework.Common.Actions; using FormsFramework.Common.EventArguments; using FormsFramework.Common.Module; using FormsFramework.Common.Station;
using FormsFramework.Windows.Forms.Controls; using FormsFramework.Windows.Forms.RENVAREL.Configuration; using FormsFramework.Windows.Forms.RENVAREL.Configuration.Description;
using FormsFramework.Windows.Forms.Editors; using FormsFramework.Windows.Forms.RepositoryItems; using FormsFramework.Designers;
#region BusinessObjectRENVAREL
namespace FormsFramework.Windows.Forms.RENVAREL
{
  /// <summary>
  /// DataManipulationControl of business object
  /// </summary>
  [System.Reflection.Obfuscation(Exclude=(true))]
  [System.ComponentModel.ToolboxItem(true)]
  [System.ComponentModel.Designer(typeof(AdornmentsDesigner))]
  public sealed class BusinessObjectRENVAREL : AdvancedUserControl, IActionListener, IMultiLanguage, IAdornmentsDesign
  {
    #region Constants
    /// <summary>
    /// Asterisk colour for a mandatory field whose editor is enabled; EditorsEnable switches the
    /// asterisk to CLR_ASTERISK_DISABLED when its editor is disabled.
    /// </summary>
    private static readonly Color CLR_ASTERISK_ENABLED = Color.Red;
    private static readonly Color CLR_ASTERISK_DISABLED = Color.Black;
    /// <summary>
    /// Background that ErrorsShow gives to each editor that has a validation message; ErrorsHide
    /// and ErrorsShow restore the normal colour.
    /// </summary>
    private static readonly Color CLR_EDITOR_ERROR = Color.MistyRose;
    /// <summary>
    /// These three are resource keys, looked up in the executing assembly rather than in
    /// ResourceAssembly.
    /// </summary>
    private const string BusinessObjectRENVAREL_Control_auto = "BusinessObjectRENVAREL_Control_auto";
    private const string BusinessObjectRENVAREL_Control_MandatoryField = "BusinessObjectRENVAREL_Control_MandatoryField";
    private const string BusinessObjectRENVAREL_Message_BODoesNotExist = "BusinessObjectRENVAREL_Message_BODoesNotExist";
    #endregion
    #region FieldsPrivate
    private string _stringAuto; private string _stringMandatoryField;
    /// <summary>
    /// Set by ButtonsAdd. Across the main panel and all custom panels there may be at most one
    /// accept button and one cancel button; a second one throws.
    /// </summary>
    private IButtonControl _AcceptButton = null;
    private readonly ActionCollection _Actions;
    private IButtonControl _CancelButton = null;    
    private BOConfiguration _Configuration;
    private string _ConfigurationFile;
    private IBusinessObject _DataSource;
    /// <summary>
    /// Holds labels keyed by caption resource ID and editors keyed by column name, so
    /// LocationUpdate can find each control again without rebuilding it.
    /// </summary>
    private NameValueCollectionEx _controls = new NameValueCollectionEx();
    /// <summary>
    /// Custom button panels keyed 0, 1, 2… in configuration order; LocationUpdate reads them back
    /// with a running index in the same order.
    /// </summary>
    private KeyValueCollectionEx _customButtons = new KeyValueCollectionEx();
    /// <summary>
    /// Editors in configuration order; most loops in this control walk this list, and its order
    /// decides which faulty editor ErrorsShow selects.
    /// </summary>
    private ArrayList _editors = new ArrayList();
    /// <summary>
    /// Lookup by editor name for the public LabelGet; the next table does the same for EditorGet
    /// and Editors.
    /// </summary>
    private NameValueCollectionEx _editorsLabelsTable = new NameValueCollectionEx();
    private NameValueCollectionEx _editorsTable = new NameValueCollectionEx();
    /// <summary>
    /// _isDataSourceTypeChanged starts true so that the first DataBind always runs the full
    /// Prepare.
    /// </summary>
    private bool _isDataSourceTypeChanged = true; private Nullable<int> _LabelColumnWidth; private bool _NewObjectEditing; private bool _ObjectWasDeletedDuringEdit;
    /// <summary>
    /// _mandatoryTexts is keyed by caption resource ID and also stores null for columns that are
    /// not mandatory, so every reader must handle null values.
    /// </summary>
    private ActionPanel _pnlButtons; private NameValueCollectionEx _mandatoryTexts = new NameValueCollectionEx();
    private AdvancedPanel _pnlContent; private AdvancedPanel _pnlFill;
    /// <summary>
    /// Column description per editor name, used to find dependents on a change and to map an editor
    /// to its asterisk.
    /// </summary>
    private NameValueCollectionEx _editorsDescription = new NameValueCollectionEx();
    private bool _RaiseValueChangedOnDataBind;
    /// <summary>
    /// _standAloneMode is true for the public constructors and false for the internal one; it
    /// decides whether Cancel follows the Save state and whether the control rebinds after Cancel.
    /// </summary>
    private Assembly _ResourceAssembly; private bool _ReadOnly; private readonly bool _standAloneMode;
    private SizeMode _SizeMode = SizeMode.Normal; 
    // WasChanged for detect state change
    private bool _wasChanged = false;
    #endregion
    #region Events
    /// <summary>
    /// Event occured after BusinessObject was successfully saved
    /// </summary>
    public event EventHandlerBOAfter EventAfterSave { add { Events.AddHandler(_EventAfterSave, value); } remove { Events.RemoveHandler(_EventAfterSave, value); } }
    /// <summary>Event occured before BusinessObject is saved</summary>
    public event EventHandlerBOBefore EventBeforeSave { add { Events.AddHandler(_EventBeforeSave, value); } remove { Events.RemoveHandler(_EventBeforeSave, value); } }
    /// <summary>Event occured after DataBind</summary>
    public event EventHandlerBODataBound EventDataBound { add { Events.AddHandler(_EventDataBound, value); } remove { Events.RemoveHandler(_EventDataBound, value);
    } }
    /// <summary>Event occured on custom button click</summary>
    public event EventHandlerBOButtonClick EventButtonClick { add { Events.AddHandler(_EventButtonClick, value); } remove {
 Events.RemoveHandler(_EventButtonClick, value); } }
    /// <summary>Event Close occured</summary>
    public event EventHandlerBOAfter EventClose { add { Events.AddHandler(_EventClose, value); } remove { Events.RemoveHandler(_EventClose, value); } }
    /// <summary>Event valueChanged occured</summary>
    public event EventHandlerEditFormBOValueChanged EventValueChanged { add { Events.AddHandler(_EventValueChanged, value); } remove { Events.RemoveHandler(_EventValueChanged, value); } }
    /// <summary>EventDataItemCaptionPrepare caption RENVAREL prepared</summary>
    public event EventHandlerDataItemCaptionPrepare EventDataItemCaptionPrepare { add { Events.AddHandler(_EventDataItemCaptionPrepare, value); } remove { Events.RemoveHandler(_EventDataItemCaptionPrepare, value); } }
    /// <summary>Lookup invoked</summary>
    public event EventHandlerLookupPrepare EventLookupPrepare { add { Events.AddHandler(_EventLookupPrepare, value); } remove { Events.RemoveHandler(_EventLookupPrepare, value); } }

    /// <summary>
    /// Keys into the inherited Events handler list; each event's add and remove use their own key
    /// object, so the handlers of each event are stored separately.
    /// </summary>
    private object _EventAfterSave = new object(); private object _EventBeforeSave = new object(); private object _EventButtonClick = new object();
    private object _EventClose = new object(); private object _EventLookupPrepare = new object(); private object _EventValueChanged = new object();
    private object _EventDataBound = new object();
    private object _EventDataItemCaptionPrepare = new object();
    #endregion
    #region Constructors
    /// <summary>
    /// Standalone BusinessObjectRENVAREL generator
    /// </summary>
    private BusinessObjectRENVAREL(bool aStandAlone) : base()
    {
      // _standAloneMode is readonly and set only here; InitializeComponent runs after it and
      // creates the panels that ResourceAssembly later writes to.
      _Actions = new ActionCollection(this); _standAloneMode = aStandAlone;
      InitializeComponent();
    }// End:BusinessObjectRENVAREL
    /// <summary>Internal constructor</summary>
    internal BusinessObjectRENVAREL(BOConfiguration aConfiguration, Assembly aResourceAssembly) : this(false)
    {
      // The ResourceAssembly setter also hands the assembly to _pnlButtons, which exists only
      // because the chained constructor has already run InitializeComponent.
      _Configuration = aConfiguration; ResourceAssembly = aResourceAssembly;
    }// End:BusinessObjectRENVAREL
    #endregion
    #region MethodsPrivate
    #region ButtonsAdd
    /// <summary>
    /// Fills a panel with the described buttons, bound to this control's Actions, and records the
    /// panel's accept and cancel buttons in the control-wide fields.
    /// </summary>
    private void ButtonsAdd(FormsFramework.Windows.Forms.RENVAREL.Configuration.Description.ButtonDescription[] aButtonDescriptions, ActionPanel aActionPanel)
    {
      aActionPanel.ButtonsAdd(aButtonDescriptions, Actions);
      if (aActionPanel.AcceptButton != null)
      { if (_AcceptButton != null) { throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodInfo.GetCurrentMethod()) + "Can not be more than one button Kind:'" + ActionButtonKind.Accept + "'", ExceptionKind.Develop); } _AcceptButton = aActionPanel.AcceptButton; }// End:if
      if (aActionPanel.CancelButton != null)
      { if (_CancelButton != null) { throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodInfo.GetCurrentMethod()) + "Can not be more than one button Kind:'" + ActionButtonKind.Cancel + "'", ExceptionKind.Develop); } _CancelButton = aActionPanel.CancelButton; }// End:if
    }// End:ButtonsAdd
    #endregion
    #region ColumnEditorGet, ColumnItemSizeGet, ColumnLabelGet, ColumnMandatoryTextGet
    /// <summary>
    /// Creates the editor for one data column, applies read-only styling, loads the current
    /// property value and hooks the change and focus handlers. The editor is named after the
    /// column, so that later lookups by typeBO.GetProperty(editor.Name) and
    /// _editorsDescription[editor.Name] find it.
    /// </summary>
    private DevExpress.XtraEditors.BaseEdit ColumnEditorGet(System.Reflection.PropertyInfo aPropertyInfo, BOColumnDescription aColumn)
    {
      // Get editor
      BaseEdit editor = FormsFramework.Windows.Forms.RepositoryItems.RIBusinessObject.EditorGet(aPropertyInfo, aColumn, Actions, ResourceAssembly, (EventHandlerLookupPrepare)Events[_EventLookupPrepare], NewObjectEditing);
      editor.Name = aColumn.Name;
      // Handle ReadOnly style
      bool readOnly = editor.Properties.ReadOnly || ReadOnly;
      // The editor is read-only if its own properties say so or if the whole control is ReadOnly;
      // check boxes keep their normal background.
      editor.Properties.ReadOnly = readOnly; if (readOnly && !(editor is CheckEdit)) { editor.BackColor = Color.Gainsboro; }
      // Load current value
      editor.Text = null; object value = PropertyValueGet(aPropertyInfo);
      if (value != null && editor is RadioGroup)
      { // Convert to Integer
        // A RadioGroup value is used as the selected index, so value "2" selects index 2. A value
        // that is not numeric or too large leaves the selection as it was.
        int index = -1; bool ok = false; try { index = Convert.ToInt32(value); ok = true; }
        catch (FormatException) { ok = false; } catch (OverflowException) { ok = false; } if (ok) { ((RadioGroup)editor).SelectedIndex = index; }// End:try
      }
      else if (editor is FormsFramework.Windows.Forms.Editors.AdvancedComboBox)
      { // Hack - we neeed to constructs imagecomboitem with value property to get exact result
        FormsFramework.Windows.Forms.Editors.AdvancedComboBox comboEditor = (FormsFramework.Windows.Forms.Editors.AdvancedComboBox)editor;
        // If the combo has no items, one item wrapping the value is added so the value can still
        // be shown. Otherwise EditValue is set, and if no item matches, the text and then
        // SelectedValue are set from the value.
        if (value != null && comboEditor.Properties.Items.Count == 0)
        { comboEditor.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(value.ToString(), value)); comboEditor.EditValue = value; }
        else { comboEditor.EditValue = value; if (value != null && comboEditor.SelectedIndex == -1) { comboEditor.Text = value.ToString(); } if (value != null && comboEditor.SelectedIndex == -1) comboEditor.SelectedValue = value; }
      }
      else { editor.EditValue = value; }
      // Add Events
      editor.EditValueChanged += new EventHandler(OnEditValueChanged);
      // On focus OnEditorFocus shows the editor's error tooltip, if it has one.
      editor.Enter += new EventHandler(OnEditorFocus);
      return editor;
    }// End:ColumnEditorGet
    /// <summary>
    /// A width or height of 0 means the style default is used; for example Width 0 and Height 40
    /// give (ITEM_WIDTH_DEFAULT, 40).
    /// </summary>
    private System.Drawing.Size ColumnItemSizeGet(BOColumnDescription aColumn)
    {
      int width = (aColumn.Width == 0) ? AdvancedStyles.ITEM_WIDTH_DEFAULT : aColumn.Width;
      int height = (aColumn.Height == 0) ? AdvancedStyles.ITEM_HEIGHT_DEFAULT : aColumn.Height;
      return new Size(width, height);
    }// End:ColumnItemSizeGet
    /// <summary>
    /// AutoSize makes the label width follow its text; LocationUpdate relies on these widths to
    /// size the label column.
    /// </summary>
    private AdvancedLabel ColumnLabelGet()
    {
      return new AdvancedLabel { TextAlign = System.Drawing.ContentAlignment.MiddleLeft, AutoSize = true };
    }// End:ColumnLabelGet
    /// <summary>
    /// Returns an asterisk label only when the property carries an AllowNull attribute with
    /// IsAllowed false and neither the control nor the column is read-only. Otherwise it returns
    /// null, also when the attribute is absent. The "*" text is set later by LocationUpdate.
    /// </summary>
    private AdvancedLabel ColumnMandatoryTextGet(System.Reflection.PropertyInfo aPropertyInfo, BOColumnDescription aColumn)
    {
      if (ReadOnly || aColumn.ReadOnly) { return null; }
      object[] attributes = aPropertyInfo.GetCustomAttributes(FrameworkBaseDefs.TYPE_ALLOW_NULL_ATTRIBUTE, false);
      if (attributes.Length == 0 || ((FrameworkBase.Business.Attributes.AllowNullAttribute)attributes[0]).IsAllowed) { return null; }
      // Mandatory field
      AdvancedLabel mand = this.ColumnLabelGet(); mand.ForeColor = CLR_ASTERISK_ENABLED;
      mand.MouseEnter += new EventHandler(OnMandatoryTextMouseEnter);
      return mand;
    }// End:ColumnMandatoryTextGet
    #endregion
    #region DataInitialize, DependEditorsUpdate
    /// <summary>
    /// Reload path used by DataBind when the DataSource type is unchanged: it clears error marks,
    /// refills each editor from the property of the same name and keeps the existing controls.
    /// </summary>
    private void DataInitialize()
    {
      ErrorsHide(); Type typeBO = DataSource.GetType();
      // Set editors
      foreach (BaseEdit editor in _editors)
      {
        if (editor is FormsFramework.Windows.Forms.Editors.AdvancedComboBox)
        { ((FormsFramework.Windows.Forms.Editors.AdvancedComboBox)editor).SelectedValue = PropertyValueGet(typeBO.GetProperty(editor.Name)); }
        else
        { editor.EditValue = PropertyValueGet(typeBO.GetProperty(editor.Name)); }// End:if
      }// End:foreach
      // Initialize actions
      SaveActionEnable(NewObjectEditing);
    }// End:DataInitialize
    /// <summary>
    /// Each dependent maps an editor name to a property name on that editor's lookup data source.
    /// The property is set to the new value and the list is rebound, for example to narrow a combo
    /// to matching items. Only the two combo types are supported; any other editor throws. The
    /// search stops at the first editor with that name.
    /// </summary>
    private void DependEditorsUpdate(object aValue, BOColumnDescription aColumnDescription)
    {
      foreach (DictionaryEntry dependent in aColumnDescription.Dependents)
      {
        foreach (BaseEdit editor in _editors)
        {
          if (editor.Name == (string)dependent.Key)
          { // Prepare new datasouce
            if (editor is FormsFramework.Windows.Forms.Editors.AdvancedComboBoxEdit)
            { FormsFramework.Windows.Forms.Editors.AdvancedComboBoxEdit aEd = (FormsFramework.Windows.Forms.Editors.AdvancedComboBoxEdit)editor;
              aEd.Properties.DataSource.GetType().GetProperty((string)dependent.Value).SetValue(aEd.Properties.DataSource, aValue, null); aEd.Properties.DataBind();
            }
            else if (editor is FormsFramework.Windows.Forms.Editors.AdvancedComboBox)
            { FormsFramework.Windows.Forms.Editors.AdvancedComboBox aEd = (FormsFramework.Windows.Forms.Editors.AdvancedComboBox)editor;
              aEd.Properties.DataSource.GetType().GetProperty((string)dependent.Value).SetValue(aEd.Properties.DataSource, aValue, null); aEd.Properties.DataBind();
            }
            else
            { throw new ExceptionFramework("DependEditorsUpdate: unknown type of editor = " + editor.GetType()); }
            break;
          }// End:if
        }// End:foreach
      }// End:foreach
    }// End:DependEditorsUpdate
    #endregion
    #region DisplayDataGet, DisplayDataSet
    /// <summary>
    /// The default overload also collects disabled editors.
    /// </summary>
    private NameValueCollectionEx DisplayDataGet() { return DisplayDataGet(true); }
    /// <summary>
    /// Collects name and EditValue for every editor that is not read-only. Disabled editors are
    /// included only when aCheckDisabledEditors is true; SaveProcess passes false, so values of
    /// disabled editors are not loaded into the object.
    /// </summary>
    private NameValueCollectionEx DisplayDataGet(bool aCheckDisabledEditors)
    {
      NameValueCollectionEx displayData = new NameValueCollectionEx(_editors.Count);
      foreach (BaseEdit editor in _editors) { if (!editor.Properties.ReadOnly && (editor.Enabled || aCheckDisabledEditors)) { displayData.Add(editor.Name, editor.EditValue); } }
      return displayData;
    }// End:DisplayDataGet
    /// <summary>
    /// Writes values back only to editors that are not read-only and are present in the data; used
    /// after event handlers may have changed the collection.
    /// </summary>
    private void DisplayDataSet(NameValueCollectionEx aDisplayData)
    { foreach (BaseEdit editor in _editors) { if (!editor.Properties.ReadOnly && aDisplayData.Contains(editor.Name)) { editor.EditValue = aDisplayData[editor.Name]; } } }// End:DisplayDataSet

    #endregion
    #region RenvarelFixedCommandButtonClick
    /// <summary>
    /// This method handle data management control fixed commands
    /// </summary>
    private IBusinessObject RenvarelFixedCommandButtonClick(FixedCommand aCommandType)
    {
      switch (aCommandType)
      {
      case FixedCommand.Save:
        { SaveProcess(); break; }
      case FixedCommand.Refresh:
        { try { DataSource.Fetch(); DataBind(); } catch (ExceptionBusinessObjectNotExists)
          {
            _ObjectWasDeletedDuringEdit = true;
            AdvancedMessageBox.Show(this, ResourceUtils.StringGet(BusinessObjectRENVAREL_Message_BODoesNotExist, Assembly.GetExecutingAssembly()), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            ((IActionListener)this).ActionPerform(FixedCommand.Cancel, null);
            return null;
          }
          break;
        }
      case FixedCommand.Cancel:
        { DataSource.CancelEdit(); if (NewObjectEditing) { if (DataSource is IDeferredDeletableObject) { ((IDeferredDeletableObject)DataSource).DeferredDelete(); } else { DataSource.Delete(); } }// End:if
          // Only in standalone mode is the control rebound to the original values so it stays
          // usable; a deleted object is not rebound.
          if (_standAloneMode && !DataSource.IsDeleted) { DataBind(); }// End:If
          SaveActionEnable(false); 
          if (Events[_EventClose] != null) { ((EventHandlerBOAfter)Events[_EventClose]).Invoke(new EventArgsBOAfter(DataSource)); }// End:if
          break;
        }
      default:
        { throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodInfo.GetCurrentMethod()) + "Not supported command: '" + aCommandType + "'", ExceptionKind.Develop); }
      }// End:switch
      return DataSource;
    }// End:RenvarelFixedCommandButtonClick
    #endregion
    #region ErrorsHide, ErrorsShow
    /// <summary>
    /// Clears every tooltip. Check boxes take their parent's colour, and enabled editable editors
    /// get Color.Empty, which restores the default background; read-only editors keep their grey.
    /// </summary>
    private void ErrorsHide()
    {
      foreach (BaseEdit editor in _editors)
      { editor.ToolTip = null; if (editor is CheckEdit) { editor.BackColor = editor.Parent.BackColor; } else if (!editor.Properties.ReadOnly && editor.Enabled) editor.BackColor = new Color(); }
    }// End:ErrorsHide
    /// <summary>
    /// Marks each editor whose name is in aErrors with the message and error colour, selects the
    /// first such editor in _editors order, and shows its hint right away if it has focus. All
    /// other editors are cleared as in ErrorsHide.
    /// </summary>
    private void ErrorsShow(NameValueCollectionEx aErrors)
    {
      bool selected = true;
      foreach (BaseEdit editor in _editors)
      {
        object value;
        if (aErrors.Find(editor.Name, out value))
        {
          editor.ToolTip = (string)value; editor.BackColor = CLR_EDITOR_ERROR;
          if (selected) { editor.Select(); selected = false; }
          if (editor.Focused) { ToolTipController.DefaultController.ShowHint(editor.ToolTip, editor, ToolTipLocation.RightTop); }
        }
        else { editor.ToolTip = null; if (!editor.Properties.ReadOnly && editor.Enabled) { editor.BackColor = (editor is CheckEdit) ? editor.Parent.BackColor : new Color(); } }// End:if
      }// End:foreach
    }// End:ErrorsShow
    #endregion
    #region EditorsEnable
    /// <summary>
    /// Enables or disables the named editors and recolours each matching asterisk, found through
    /// the column's caption resource ID in _mandatoryTexts. Names with no editor are ignored.
    /// </summary>
    private void EditorsEnable(string[] aEditors, bool aEnable)
    { foreach (string editorName in aEditors)
      { foreach (BaseEdit editor in _editors) { if (editor.Name == editorName)
        { editor.Enabled = aEnable;
          if (this._editorsDescription.Contains(editor.Name))
          { string name = ((BOColumnDescription)this._editorsDescription[editor.Name]).CaptionResourceID; object value; if (_mandatoryTexts.Find(name, out value)) { AdvancedLabel mandatoryLabel = value as AdvancedLabel; if (mandatoryLabel != null) mandatoryLabel.ForeColor = aEnable ? CLR_ASTERISK_ENABLED : CLR_ASTERISK_DISABLED; }// End:if                
          }// End:if
          break;} }// End:foreach
      }// End:foreach
    }// End:EditorsEnable
    #endregion
    /// <summary>
    /// Panel hierarchy: _pnlFill fills the control, _pnlContent inside it is sized by
    /// LocationUpdate, and _pnlButtons is docked at the bottom of _pnlContent.
    /// </summary>
    private void InitializeComponent()
    {
      _pnlFill = new FormsFramework.Windows.Forms.AdvancedPanel();
      _pnlContent = new FormsFramework.Windows.Forms.AdvancedPanel();
      _pnlButtons = new ActionPanel();
      ((System.ComponentModel.ISupportInitialize)(_pnlFill)).BeginInit();
      _pnlFill.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(_pnlContent)).BeginInit();
      _pnlContent.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(_pnlButtons)).BeginInit();
      this.SuspendLayout();
      // 
      // _pnlFill
      // 
      _pnlFill.BorderStyle = FormsFramework.Windows.Forms.AdvancedBorderStyle.NoBorder;
      _pnlFill.Controls.Add(_pnlContent);
      _pnlFill.Dock = System.Windows.Forms.DockStyle.Fill;
      _pnlFill.Location = new System.Drawing.Point(0, 0);
      _pnlFill.Name = "_pnlFill";
      _pnlFill.Size = new System.Drawing.Size(0, 0);
      _pnlFill.TabIndex = 6;
      // 
      // _pnlContent
      // 
      _pnlContent.BorderStyle = FormsFramework.Windows.Forms.AdvancedBorderStyle.NoBorder;
      _pnlContent.Controls.Add(_pnlButtons);
      _pnlContent.Location = new System.Drawing.Point(0, 0);
      _pnlContent.Name = "_pnlContent";
      _pnlContent.Size = new System.Drawing.Size(200, 200);
      _pnlContent.TabIndex = 1;
      // 
      // _pnlButtons
      // 
      _pnlButtons.BorderStyle = FormsFramework.Windows.Forms.AdvancedBorderStyle.NoBorder;
      _pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      _pnlButtons.Location = new System.Drawing.Point(0, 164);
      _pnlButtons.Name = "_pnlButtons";
      _pnlButtons.Size = new System.Drawing.Size(200, 36);
      _pnlButtons.TabIndex = 3;
      // 
      // BusinessObjectRENVAREL
      // 
      this.Controls.Add(_pnlFill);
      this.Name = "BusinessObjectRENVAREL";
      this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
      ((System.ComponentModel.ISupportInitialize)(_pnlFill)).EndInit();
      _pnlFill.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(_pnlContent)).EndInit();
      _pnlContent.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(_pnlButtons)).EndInit();
      this.ResumeLayout(false);

    }

    #region LayoutFill
    /// <summary>
    /// Lays out all columns top to bottom. Vertical columns put the label above the editor at the
    /// left margin. Horizontal columns put the label at the left and the editor in a second column
    /// that starts after the widest horizontal label, or after LabelColumnWidth if set. Finally it
    /// sizes the content panel and, depending on SizeMode, the control.
    /// </summary>
    private void LocationUpdate(bool aSetLabelCaptions, bool aSuppressDataItemPrepared)
    {
      this.SuspendLayout(); _pnlFill.SuspendLayout(); _pnlContent.SuspendLayout(); _pnlButtons.SuspendLayout();

      // The finally block resumes layout on all four controls even if a column throws.
      try
      {
        int top = AdvancedStyles.SPACER_BORDER_HEIGHT;

        // labelWidth is the widest horizontal label, itemWidth the widest horizontal editor or
        // panel, and itemLabelWidthMax the widest vertical element, later the overall content
        // width.
        int labelWidth = 0; int buttonsIndex = 0; int itemWidth = 0;
        int itemLabelWidthMax = 0;
        Rectangle border = new Rectangle(0, 0, 0, AdvancedStyles.SPACER_HEIGHT);
        ArrayList horizontalItems = new ArrayList(); ArrayList horizontalLabels = new ArrayList();

        foreach (BOColumnDescription column in this.Configuration.Columns)
        {
          Point location = new Point(AdvancedStyles.SPACER_BORDER_WIDTH, top);
          switch (column.Kind)
          {
          #region ColumnKind.Description
          case ColumnKind.Description:
            { AdvancedLabel label = (AdvancedLabel)_controls[column.CaptionResourceID];
              label.Location = location;
              if (aSetLabelCaptions) { label.Text = ResourceUtils.StringGet(column.CaptionResourceID, ResourceAssembly); }
              top += label.Height;
              if (label.Width > itemLabelWidthMax) { itemLabelWidthMax = label.Width; }
              break; }
          #endregion
          #region ColumnKind.Data
          case ColumnKind.Data:
            { AdvancedLabel label = (AdvancedLabel)_controls[column.CaptionResourceID];
              label.Location = location;
              // A colon is appended unless the text already ends with one after trailing
              // whitespace: "Name" becomes "Name:" and "Name:" stays as it is.
              if (aSetLabelCaptions) { string text = ResourceUtils.StringGet(column.CaptionResourceID, ResourceAssembly); label.Text = text.TrimEnd(new char[0]).EndsWith(":") ? text : text + ":"; }
              // The asterisk of a horizontal column starts at x 0 and is later shifted with the
              // editors; a vertical column puts it right after the label.
              AdvancedLabel mText = (AdvancedLabel)_mandatoryTexts[column.CaptionResourceID]; if (mText != null)
              { mText.Text = "*"; if (!column.IsVertical) { horizontalLabels.Add(mText); mText.Location = new Point(0, top); }// End:if
              }// End:if
              if (column.IsVertical)
              { if (mText != null) { mText.Location = new Point(label.Right, top); }// End:if
                // In a vertical column the editor goes below the label, so both top and the
                // editor's Y advance by the label height.
                top += label.Height; location.Y += label.Height;
                if (label.Width > itemLabelWidthMax) { itemLabelWidthMax = label.Width; }
              }
              else { if (label.Width > labelWidth) { labelWidth = label.Width; } }// End:if
              BaseEdit editor = (BaseEdit)_controls[column.Name];
              editor.Location = location;
              // Check boxes get a fixed 19x13 size, radio groups their best size, and other
              // editors the configured or default size.
              if (editor is CheckEdit) { editor.Size = new Size(19, 13); }
              else if (editor is RadioGroup) { editor.Size = editor.CalcBestSize(); }
              else { editor.Size = ColumnItemSizeGet(column); }
              if (column.IsVertical)
              { if (editor.Width > itemLabelWidthMax) { itemLabelWidthMax = editor.Width; } top += editor.Height + AdvancedStyles.SPACER_HEIGHT; }
              else
              { horizontalItems.Add(editor); if (editor.Width > itemWidth) { itemWidth = editor.Width; }
                // A horizontal row is as tall as the taller of its label and editor, plus spacing.
                top += Math.Max(label.Height, editor.Height) + AdvancedStyles.SPACER_HEIGHT;
              }// End:if
              // EventDataItemCaptionPrepare lets subscribers change each placed caption; Prepare
              // raises it, and the public LocationUpdate suppresses it.
              if (!aSuppressDataItemPrepared) { OnDataItemCaptionPrepare(editor.Name, label); }// End:if
              break; }
          #endregion
          #region ColumnKind.Buttons
          case ColumnKind.Buttons:
            { ActionPanel panel = (ActionPanel)_customButtons[buttonsIndex++];
              panel.Border = border; panel.Location = location; panel.ButtonsUpdate();
              if (column.IsVertical)
              { if (panel.Width > itemLabelWidthMax) { itemLabelWidthMax = panel.Width; }// End:if
              }
              else
              { horizontalItems.Add(panel); if (panel.Width > itemWidth) { itemWidth = panel.Width; }// End:if
              }// End:if
              top += panel.Height; break; }
          #endregion
          default:
            { throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodInfo.GetCurrentMethod()) + "Column kind '" + column.Kind + "' not supported", ExceptionKind.Develop); }
          }// End:switch
        }// End:foreach

        // An explicit LabelColumnWidth overrides the computed label column width.
        if (LabelColumnWidth.HasValue) { labelWidth = LabelColumnWidth.Value; }
        labelWidth += AdvancedStyles.SPACER_BORDER_WIDTH;
        // For example, with a widest label of 60 and a border spacer of 5, labelWidth is 65 and
        // every horizontal asterisk and item moves 65 to the right. With itemWidth 150 the
        // second-column width then becomes 65 + 150 + 10 = 225.
        foreach (object item in horizontalLabels) { Control control = (Control)item; control.Left += labelWidth; }
        foreach (object item in horizontalItems) { Control control = (Control)item; control.Left += labelWidth; }
        labelWidth += itemWidth + (AdvancedStyles.SPACER_BORDER_WIDTH << 1);
        if (labelWidth > itemLabelWidthMax) { itemLabelWidthMax = labelWidth; }
        // Removes the spacing added after the last row.
        top -= AdvancedStyles.SPACER_HEIGHT;

        int contentWidth = itemLabelWidthMax;
        // Without main panel buttons the button panel shrinks to a border-height strip.
        if (this.Configuration.PanelButtons == null || this.Configuration.PanelButtons.Length == 0) { _pnlButtons.Height = AdvancedStyles.SPACER_BORDER_HEIGHT; }
        else { _pnlButtons.ButtonsUpdate(); if (contentWidth < _pnlButtons.Width) { contentWidth = _pnlButtons.Width; } }// End:if
        // The content is as wide as the widest element or the button panel, and as tall as the
        // rows plus the button panel.
        _pnlButtons.Width = contentWidth; _pnlContent.ClientSize = new Size(_pnlButtons.Width, top + _pnlButtons.Height);

        // Normal leaves the control size alone. Auto and Center size the control to the content.
        // Strech widens the content to the fill panel and moves each editor's right edge to the
        // bound: with a bound of 300, an editor ending at 340 shrinks by 40 and one ending at 250
        // grows by 50.
        switch (this.SizeMode)
        {
        case SizeMode.Auto:
        case SizeMode.Center:
          { this.Size = _pnlContent.Size; break; }
        case SizeMode.Strech:
          { _pnlContent.Width = _pnlFill.ClientSize.Width; int bound = _pnlContent.ClientSize.Width - AdvancedStyles.SPACER_BORDER_WIDTH; foreach (BaseEdit editor in _editors) { editor.Width -= editor.Right - bound; }
            this.Size = _pnlContent.Size; break;
          }
        }// End:switch
      }
      finally { _pnlButtons.ResumeLayout(true); _pnlContent.ResumeLayout(true); _pnlFill.ResumeLayout(true); this.ResumeLayout(true); }// End:try
    }// End:LocationUpdate
    #endregion

    #region MandatoryTextsDispose
    /// <summary>
    /// Unhooks the hint handler from every asterisk; the null entries of non-mandatory columns are
    /// skipped.
    /// </summary>
    private void MandatoryTextsDispose()
    {
      foreach (AdvancedLabel label in _mandatoryTexts.Values) { if (label != null) label.MouseEnter -= new EventHandler(OnMandatoryTextMouseEnter); }
    }// End:MandatoryTextsDispose
    #endregion

    #region OnDataBound, OnDataItemCaptionPrepare, OnEditorFocus, OnEditValueChanged, OnSizeChanged
    /// <summary>
    /// Gives EventDataBound subscribers the enabled state and current values of every editor.
    /// Subscribers may change both collections: the values are written back, then the states are
    /// applied, disabled editors first and enabled ones second.
    /// </summary>
    private void OnDataBound()
    { if (Events[_EventDataBound] != null)
      { // Gather editors state
        NameValueCollectionEx editorsState = new NameValueCollectionEx();
        foreach (BaseEdit editor in _editors) { editorsState.Add(editor.Name, editor.Enabled); }
        // Invoke
        NameValueCollectionEx editorsData = DisplayDataGet(); EventArgsBOData args = new EventArgsBOData(DataSource, editorsState, editorsData);
        ((EventHandlerBODataBound)Events[_EventDataBound]).Invoke(args);
        DisplayDataSet(editorsData);
        // Validate editors enable state
        ArrayList enabledNames = new ArrayList(); ArrayList disabledNames = new ArrayList();
        foreach (DictionaryEntry entry in editorsState) { ((bool)entry.Value ? enabledNames : disabledNames).Add(entry.Key); }
        EditorsEnable((string[])disabledNames.ToArray(typeof(string)), false);
        EditorsEnable((string[])enabledNames.ToArray(typeof(string)), true);
      }// End:if
    }// End:OnDataBound
    private void OnDataItemCaptionPrepare(string aDataItemName, AdvancedLabel aCaption)
    { if (Events[_EventDataItemCaptionPrepare] != null) { ((EventHandlerDataItemCaptionPrepare)Events[_EventDataItemCaptionPrepare]).Invoke(new EventArgsDataItemCaptionPrepare(aCaption, aDataItemName)); }// End:if
    }// End:OnDataItemCaptionPrepare
    /// <summary>
    /// Shows the editor's error text as a hint when focus enters it, and hides any open hint
    /// otherwise.
    /// </summary>
    private void OnEditorFocus(object aSender, EventArgs aEventArgs)
    {
      BaseEdit editor = (BaseEdit)aSender;
      if (editor.ToolTip != null && editor.ToolTip.Length > 0)
      { ToolTipController.DefaultController.ShowHint(editor.ToolTip, editor, ToolTipLocation.RightTop); }
      else { ToolTipController.DefaultController.HideHint(); }
    }// End:OnEditorFocus
    /// <summary>
    /// Any change enables Save and updates dependent editors. An action whose LookupField is this
    /// editor is enabled only while the editor has a non-null value with non-empty text.
    /// EventValueChanged is then raised and its results applied in the same way as in OnDataBound.
    /// </summary>
    private void OnEditValueChanged(object aSender, EventArgs aEventArgs)
    {
      SaveActionEnable(true);
      BaseEdit editor = (BaseEdit)aSender;
      DependEditorsUpdate(editor.EditValue, (BOColumnDescription)this._editorsDescription[editor.Name]);
      foreach (FormsFramework.Common.Actions.Action a in Actions.Values) { if (a.LookupField == editor.Name) { Actions.Enable(a.Key, editor.EditValue != null && editor.Text != string.Empty); } }// End:foreach
      #region Invoke ValueChanged
      if (Events[_EventValueChanged] != null)
      {
        NameValueCollectionEx editorsState = new NameValueCollectionEx();
        foreach (BaseEdit e in _editors) { editorsState.Add(e.Name, e.Enabled); }
        NameValueCollectionEx editorsData = DisplayDataGet();
        EventArgsEditFormBOValueChanged valueChangedEventArgs = new EventArgsEditFormBOValueChanged(DataSource, this, editor.Name, editor.EditValue, editorsState, editorsData);
        ((EventHandlerEditFormBOValueChanged)Events[_EventValueChanged]).Invoke(valueChangedEventArgs);
        DisplayDataSet(editorsData);
        // Validate editors enable state
        ArrayList enabledNames = new ArrayList(); ArrayList disabledNames = new ArrayList();
        foreach (DictionaryEntry entry in editorsState) { ((bool)entry.Value ? enabledNames : disabledNames).Add(entry.Key); }
        EditorsEnable((string[])disabledNames.ToArray(typeof(string)), false);
        EditorsEnable((string[])enabledNames.ToArray(typeof(string)), true);
      }// End:if
      #endregion
    }// End:OnEditValueChanged
    /// <summary>
    /// Maps the hovered asterisk to its caption ID through _mandatoryTexts, then to the editor name
    /// through _editorsDescription, and shows the mandatory hint only if that editor is enabled.
    /// </summary>
    private void OnMandatoryTextMouseEnter(object aSender, EventArgs aEventArgs)
    {
      string captionName = null; string editorName = null; AdvancedLabel label = (AdvancedLabel)aSender;
      foreach (DictionaryEntry entryLabel in this._mandatoryTexts) { if (entryLabel.Value == label) { captionName = (string)entryLabel.Key; break; }// End:if
      }// End:Foreach
      foreach (DictionaryEntry entryDescription in this._editorsDescription) { if (((FormsFramework.Windows.Forms.RENVAREL.Configuration.Description.BOColumnDescription)entryDescription.Value).CaptionResourceID == captionName) { editorName = (string)entryDescription.Key; break; }// End:if
      }// End:Foreach
      // Show message only if control is enabled
      if (((BaseEdit)this._controls[editorName]).Enabled) ToolTipController.DefaultController.ShowHint(_stringMandatoryField, ((AdvancedLabel)aSender), ToolTipLocation.BottomLeft);
    }// End:OnMandatoryTextMouseEnter
    /// <summary>
    /// Keeps the content centred in Center mode; &gt;&gt; 1 halves the free space, so a client
    /// width of 500 with content 300 gives a left of 100.
    /// </summary>
    private void OnSizeChanged(object aSender, EventArgs aEventArgs)
    { if (this.SizeMode == SizeMode.Center) { _pnlContent.Location = new Point((this.ClientSize.Width - _pnlContent.Width) >> 1, (this.ClientSize.Height - _pnlContent.Height) >> 1); }// End:if
    }// End:OnSizeChanged
    #endregion
    #region PropertyValueGet, PropertyValueNullCheck
    private object PropertyValueGet(PropertyInfo aPropertyInfo)
    {
      // Special for the New business objects
      if (DataSource.IsNew) { object[] attributes = aPropertyInfo.GetCustomAttributes(FrameworkBaseDefs.TYPE_AUTO_GENERATED_ATTRIBUTE, false); if (attributes.Length != 0 && ((FrameworkBase.Business.Attributes.AutoGeneratedAttribute)attributes[0]).AutoGenerate) { return _stringAuto ?? ResourceUtils.StringGet(BusinessObjectRENVAREL_Control_auto, Assembly.GetExecutingAssembly()); }// End:if
      }// End:if
      // Return null if property value is null value
      if (PropertyValueNullCheck(aPropertyInfo)) { return null; }
      object ret = aPropertyInfo.GetValue(DataSource, null); return (ret is IValueContainer) ? ((IValueContainer)ret).Value : ret;
    }// End:PropertyValueGet
    /// <summary>
    /// Treats framework sentinel values as empty: int.MinValue, byte 0, double and float MinValue,
    /// and the framework's DateTime and decimal null constants. An int property holding
    /// int.MinValue therefore shows an empty editor.
    /// </summary>
    private bool PropertyValueNullCheck(System.Reflection.PropertyInfo aPropertyInfo)
    {
      // Return null for all null values
      object value = aPropertyInfo.GetValue(DataSource, null); if (value == null) return true;
      // Compare with defnined empty values
      Type propertyType = aPropertyInfo.PropertyType;
      if (propertyType == typeof(int) && value.Equals(int.MinValue)) { return true; }
      else if (propertyType == typeof(byte) && value.Equals((byte)0)) { return true; }
      else if (propertyType == typeof(DateTime) && value.Equals(FrameworkBaseDefs.BC_DATETIME_PROPERTY_VALUE_NULL)) { return true; }
      else if (propertyType == typeof(decimal) && value.Equals(FrameworkBaseDefs.BC_DECIMAL_PROPERTY_VALUE_NULL)) { return true; }
      else if (propertyType == typeof(double) && value.Equals(double.MinValue)) { return true; }
      else if (propertyType == typeof(float) && value.Equals(float.MinValue)) { return true; }
      else { return false; }// End:if
    }// End:PropertyValueNullCheck
    #endregion
    #region Prepare
    /// <summary>
    /// Full rebuild after a DataSource type change. It clears all tables and controls, then creates
    /// the controls for each column. Next it updates dependents marked DependentUpdateOnInit, sets
    /// up the main buttons, and enables each lookup action only when its property is non-null. It
    /// finishes by running LanguageUpdate, which lays everything out, and focuses the selected
    /// editor if enabled, otherwise the first editor.
    /// </summary>
    private void Prepare()
    {
      _AcceptButton = _CancelButton = null; _pnlButtons.ButtonsClear();
      _editors.Clear(); _editorsTable.Clear(); _editorsLabelsTable.Clear(); _editorsDescription.Clear(); _controls.Clear(); _customButtons.Clear();
      MandatoryTextsDispose(); _mandatoryTexts.Clear();
      // Controls.Clear also removed the button panel, so it is added back.
      _pnlContent.Controls.Clear(); _pnlContent.Controls.Add(_pnlButtons);
      BaseEdit firstEditor = null; BaseEdit selectedEditor = null; Type typeBo = DataSource.GetType();
      foreach (BOColumnDescription column in this.Configuration.Columns)
      {
        switch (column.Kind)
        {
        #region ColumnKind.Description
        case ColumnKind.Description:
          { AdvancedLabel label = ColumnLabelGet(); _controls.Add(column.CaptionResourceID, label);
            _pnlContent.Controls.Add(label);
            break;
          }
        #endregion
        #region ColumnKind.Data
        case ColumnKind.Data:
          { AdvancedLabel label = ColumnLabelGet(); _controls.Add(column.CaptionResourceID, label);
            _pnlContent.Controls.Add(label);
            System.Reflection.PropertyInfo info = typeBo.GetProperty(column.Name);
            // A data column must name a public property of the DataSource type; otherwise this
            // throws.
            if (info == null) { throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodInfo.GetCurrentMethod()) + "Invalid column name: '" + column.Name + "'", ExceptionKind.Develop); }
            // A null asterisk is stored as well, so every data column has an entry in
            // _mandatoryTexts.
            AdvancedLabel mText = ColumnMandatoryTextGet(info, column); _mandatoryTexts.Add(column.CaptionResourceID, mText);
            if (mText != null) _pnlContent.Controls.Add(mText);
            BaseEdit editor = ColumnEditorGet(info, column);
            _editorsDescription.Add(editor.Name, column);
            _controls.Add(editor.Name, editor);
            if (firstEditor == null) firstEditor = editor;
            if (column.Selected) selectedEditor = editor;
            _editors.Add(editor);
            _editorsTable.Add(editor.Name, editor);
            _editorsLabelsTable.Add(editor.Name, label);
            _pnlContent.Controls.Add(editor);
            editor.Refresh();
            break;
          }
        #endregion
        #region ColumnKind.Buttons
        case ColumnKind.Buttons:
          { ActionPanel panel = new ActionPanel(ResourceAssembly);
            panel.Align = System.Windows.Forms.HorizontalAlignment.Left;
            // The key is the count before adding, giving 0, 1, 2… in the order LocationUpdate
            // consumes them.
            _customButtons.Add(_customButtons.Count, panel); ButtonsAdd(column.Buttons, panel); _pnlContent.Controls.Add(panel);
            break;
          }
        #endregion
        default:
          { throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodInfo.GetCurrentMethod()) + "Column kind '" + column.Kind + "' not supported", ExceptionKind.Develop); }
        }// End:switch
      }// End:foreach
      // Update Dependend editors
      foreach (BaseEdit editor in _editors)
      { BOColumnDescription columnDescription = (BOColumnDescription)this._editorsDescription[editor.Name]; if (columnDescription.DependentUpdateOnInit) DependEditorsUpdate(editor.EditValue, columnDescription); }// End:foreach
      if (this.Configuration.PanelButtons != null && this.Configuration.PanelButtons.Length != 0)
      {
        _pnlButtons.Align = this.Configuration.Align;
        ButtonsAdd(this.Configuration.PanelButtons, _pnlButtons);
        // Save starts enabled only when editing a new object; Cancel starts enabled only outside
        // standalone mode.
        Actions.Enable(FixedCommand.Save, this.NewObjectEditing);
        Actions.Enable(FixedCommand.Cancel, !_standAloneMode);
      }// End:if
      // Set default action state
      foreach (FormsFramework.Common.Actions.Action action in Actions.Values) if (action.LookupField.Length > 0) Actions.Enable(action.Key, typeBo.GetProperty(action.LookupField).GetValue(DataSource, null) != null);
      // Fill resource strings
      ((IMultiLanguage)this).LanguageUpdate();
      // Set default focused control
      if (selectedEditor != null && selectedEditor.Enabled) { selectedEditor.Select(); } else { firstEditor.Select(); }// End:if
    }// End:Prepare
    #endregion
    #region SaveProcess, SaveActionEnable
    /// <summary>
    /// Loads the editor values, without disabled editors, into DataSource, and shows its errors if
    /// Load fails or errors remain. BeforeSave subscribers may cancel. Then DirtyMark and EndEdit
    /// commit. A vanished object is handled as in Refresh. Other failures are shown as errors when
    /// DataSource has errors and are wrapped and rethrown otherwise. On success the errors are
    /// cleared, Save is disabled and EventAfterSave is raised.
    /// </summary>
    private void SaveProcess()
    {
      if (DataSource.Load(DisplayDataGet(false), null) == false || DataSource.HasErrors)
      { ErrorsShow(DataSource.ErrorMessagesGet()); }
      else
      { // Invoke before save
        if (Events[_EventBeforeSave] != null)
        { EventArgsBOBefore args = new EventArgsBOBefore(DataSource);
          ((EventHandlerBOBefore)Events[_EventBeforeSave]).Invoke(args);
          // On cancel, any errors set by the handler are still shown before returning.
          if (args.CancelRequire) { if (DataSource.HasErrors) { ErrorsShow(DataSource.ErrorMessagesGet()); } return; }// End:if
        }
        // The object is marked dirty before EndEdit so the commit happens even if Load found no
        // change.
        DataSource.DirtyMark();
        try { DataSource.EndEdit(); }
        catch (ExceptionBusinessObjectNotExists)
        {
          _ObjectWasDeletedDuringEdit = true;
          AdvancedMessageBox.Show(this, ResourceUtils.StringGet(BusinessObjectRENVAREL_Message_BODoesNotExist, Assembly.GetExecutingAssembly()), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
          ((IActionListener)this).ActionPerform(FixedCommand.Cancel, null);
          return;
        }
        catch (Exception e) { if (!DataSource.HasErrors) throw new ExceptionFramework(@"BusinessObjectRENVAREL cannot perform DataSource.EndEdit", e); ErrorsShow(DataSource.ErrorMessagesGet()); return; }
        ErrorsHide(); SaveActionEnable(false); if (Events[_EventAfterSave] != null) { ((EventHandlerBOAfter)Events[_EventAfterSave]).Invoke(new EventArgsBOAfter(DataSource)); }// End:if
      }// End:If
    }// End:SaveProcess
    /// <summary>
    /// Acts only when the state changes, so a second call with true does nothing. It toggles Save,
    /// and in standalone mode also Cancel. String-keyed actions flagged DisableOnEdit are disabled
    /// while changes are pending and enabled again afterwards.
    /// </summary>
    private void SaveActionEnable(bool aEnable)
    { if (_wasChanged != aEnable)
      { _wasChanged = aEnable; Actions.Enable(FixedCommand.Save, aEnable); if (_standAloneMode) { Actions.Enable(FixedCommand.Cancel, aEnable); }// End:if
        foreach (FormsFramework.Common.Actions.Action a in Actions.Values) { if (a.Key is string && a.DisableOnEdit) { Actions.Enable(a.Key, !_wasChanged); } }
      }// End:if
    }// End:SaveActionEnable
    #endregion
    #endregion
    #region Dispose
    /// <summary>
    /// Unhooks the editor and asterisk handlers and disposes Actions; base.Dispose runs even if
    /// this throws.
    /// </summary>
    protected override void Dispose(bool aDisposing)
    {
      try
      {
        if (aDisposing)
        {
          foreach (BaseEdit editor in _editors) { editor.Enter -= new EventHandler(OnEditorFocus); editor.EditValueChanged -= new EventHandler(this.OnEditValueChanged); }// End:foreach
          MandatoryTextsDispose();
          _Actions.Dispose();
        }// End:if
      }
      finally { base.Dispose(aDisposing); }// End:try
    }// End:Dispose
    #endregion
    #region Methods
    /// <summary>
    /// Standalone BusinessObjectRENVAREL generator
    /// </summary>
    public BusinessObjectRENVAREL() : this(true) { }// End:BusinessObjectRENVAREL
    /// <summary>Public standalone constructor</summary>
    public BusinessObjectRENVAREL(string aConfigurationFile, Assembly aResourceAssembly) : this(true)
    {
      // The configuration is read from the given file with the given resource assembly.
      _Configuration = new BOConfiguration(aConfigurationFile, aResourceAssembly); ResourceAssembly = aResourceAssembly;
    }// End:BusinessObjectRENVAREL
    /// <summary>Fill results data into object</summary>
    public bool DataBind()
    {
      // DataSource must be assigned first; the control has nothing to bind otherwise.
      if (DataSource == null) { throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodInfo.GetCurrentMethod()) + "DataSource is not assigned", ExceptionKind.Develop); }// End:if
      if (_isDataSourceTypeChanged) { Prepare(); }
      else { DataInitialize(); }// End:if
      // In ReadOnly mode each string-keyed action takes its enabled and visible state from its
      // DisableOnReadOnly and VisibleOnReadOnly flags.
      if (ReadOnly)
      { foreach (FormsFramework.Common.Actions.Action a in Actions.Values) if (a.Key is string) { Actions.Enable(a.Key, !a.DisableOnReadOnly); Actions.Visible(a.Key, a.VisibleOnReadOnly); } }
      // BeginEdit follows the loading of the values. Clearing the flag makes the next DataBind
      // with the same type only reload values.
      DataSource.BeginEdit(); _isDataSourceTypeChanged = false; OnDataBound();
      // When set, change handling is replayed for every editor, which also enables Save.
      if (RaiseValueChangedOnDataBind) { foreach (BaseEdit editor in _editors) { this.OnEditValueChanged(editor, System.EventArgs.Empty); } }// End:if
      // _wasChanged is reset directly, without SaveActionEnable, so the action states set above
      // stay as they are.
      _wasChanged = false; return true;
    }// End:DataBind
    /// <summary>Deinitialize DataSource</summary>
    public void Deinitialize() { }// Terminate:Deinitialize
    /// <returns>BODMC editor with a given name</returns>
    public DevExpress.XtraEditors.BaseEdit EditorGet(string aName) { return _editorsTable[aName] as BaseEdit; }// End:EditorGet
    /// <summary>Initialize DataSource</summary>
    public void Initialize(ModuleShowInfo aShowInfo) { ReadOnly = aShowInfo.ReadOnly; }// Terminate:Initialize
    /// <returns>BODMC editor label with a given name</returns>
    public AdvancedLabel LabelGet(string aName) { return _editorsLabelsTable[aName] as AdvancedLabel; }// End:LabelGet    
    /// <summary>Forced location update</summary>
    public void LocationUpdate() { LocationUpdate(false, true); }// End:LocationUpdate
    #endregion
    #region Properties
    /// <summary>AcceptButton</summary>
    [Browsable(false)]
    public IButtonControl AcceptButton { get { return _AcceptButton; } }
    /// <summary>Actions common to both buttons as well as a context menu.</summary>
    [Browsable(false)]
    public ActionCollection Actions { get { return _Actions; } }
    /// <summary>CancelButton</summary>
    [Browsable(false)]
    public IButtonControl CancelButton { get { return _CancelButton; } }
    /// <summary>Gets the BusinessObjectRENVAREL configuration object</summary>
    [Browsable(false)]
    [DefaultValue(null)]
    public BOConfiguration Configuration
    { get {
        // Built lazily on first access from ConfigurationFile and ResourceAssembly.
        if (_Configuration == null) { _Configuration = new BOConfiguration(ConfigurationFile, ResourceAssembly); }
        if (_Configuration == null) { throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodInfo.GetCurrentMethod()) + "Configuration is not assigned", ExceptionKind.Develop); }// End:if
        return _Configuration; } }
    /// <summary>Gets BusinessObjectRENVAREL configuration file</summary>
    [DefaultValue(null)]
    public string ConfigurationFile { get { return _ConfigurationFile; } set { _ConfigurationFile = value; } }
    /// <summary>Gets or sets DataSource property</summary>
    [Browsable(false)]
    public IBusinessObject DataSource
    { get { return _DataSource; }
      // The flag is raised only when the new object is null, replaces null, or has a different
      // type. Two objects of the same class reuse the existing editors, and DataBind only reloads
      // their values.
      set { if (_DataSource != value && (_DataSource == null || value == null || _DataSource.GetType() != value.GetType())) _isDataSourceTypeChanged = true; _DataSource = value; } }
    /// <summary>Editors</summary>
    [Browsable(false)]
    public ICollection Editors { get { return _editorsTable.Values; } }
    /// <summary>Gets or sets _LabelColumnWidth</summary>
    [Browsable(false)]
    public Nullable<int> LabelColumnWidth { set { _LabelColumnWidth = value; } get { return _LabelColumnWidth; } }
    /// <summary>Gets true if object was deleted during last edit</summary>
    public bool ObjectWasDeletedDuringEdit { get { return _ObjectWasDeletedDuringEdit; } }
    /// <summary>Resource assembly</summary>
    [DefaultValue(null)]
    [Browsable(false)]
    public Assembly ResourceAssembly { get { return _ResourceAssembly; } set { if (_ResourceAssembly != null && value != _ResourceAssembly) { throw new FrameworkBase.Exceptions.ExceptionFramework(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodInfo.GetCurrentMethod()) + "Cannot change ResourceAssembly", ExceptionKind.Develop); } _pnlButtons.ResourceAssembly = _ResourceAssembly = value; } }
    /// <summary>Gets or sets RaiseValueChangedOnDataBind property</summary>
    [DefaultValue(false)]
    public bool RaiseValueChangedOnDataBind { get { return _RaiseValueChangedOnDataBind; } set { _RaiseValueChangedOnDataBind = value; } }
    /// <summary>Display object column state</summary>
    [DefaultValue(false)]
    public bool ReadOnly { set { _ReadOnly = value; } get { return _ReadOnly; } }
    /// <summary>Gets or sets NewObjectEditing</summary>
    [DefaultValue(false)]
    public bool NewObjectEditing { set { _NewObjectEditing = value; } get { return _NewObjectEditing; } }
    /// <summary>Size mode</summary>
    [DefaultValue(SizeMode.Normal)]
    public FormsFramework.SizeMode SizeMode { set { _SizeMode = value; } get { return _SizeMode; } }
    #endregion

    #region IActionListener
    /// <summary>Perform action view specific handling</summary>
    object IActionListener.ActionPerform(object aKey, object aState)
    { if (!Actions.IsAllowed(aKey)) { return null; }// End:if
      // Disallowed keys return null. A FixedCommand goes to the built-in handling, a string key
      // goes to EventButtonClick subscribers, and any other key returns null.
      if (aKey is FixedCommand) { return RenvarelFixedCommandButtonClick((FixedCommand)aKey); }
      else if (aKey is string)
      {
        bool result = false; EventArgsBOButtonClick args = null;
        // Invoke

        if (Events[_EventButtonClick] != null)
        { args = new EventArgsBOButtonClick(DataSource, (string)aKey, DisplayDataGet()); result = ((EventHandlerBOButtonClick)Events[_EventButtonClick]).Invoke(args); }
        // Results apply only when a handler returns true; without a handler, result stays false.
        // ChangedData then sets editor values, and DependetData maps editor names to
        // property-to-value dictionaries for combo data sources. Save is enabled, and errors are
        // shown if requested.
        if (result) { 
          #region Apply
          // ChangedData
          foreach (DictionaryEntry entry in args.ChangedData)
          {
            foreach (object o in _editors)
            {
              BaseEdit editor = (BaseEdit)o;
              if (editor.Name == (string)entry.Key) { editor.EditValue = entry.Value; break; }// End:if
            }// End:Foreach
          }// End:Foreach
          // DependetData
          foreach (DictionaryEntry entry in args.DependetData)
          {
            foreach (object o in _editors)
            {              BaseEdit editor = (BaseEdit)o;
              if (editor.Name == (string)entry.Key)
              {
                // Prepare new datasouce
                if (editor is FormsFramework.Windows.Forms.Editors.AdvancedComboBoxEdit)
                { FormsFramework.Windows.Forms.Editors.AdvancedComboBoxEdit aEd = (FormsFramework.Windows.Forms.Editors.AdvancedComboBoxEdit)editor;
                  foreach (DictionaryEntry property in (IDictionary)entry.Value) { aEd.Properties.DataSource.GetType().GetProperty((string)property.Key).SetValue(aEd.Properties.DataSource, property.Value, null); }
                  aEd.Properties.DataBind();
                }
                else if (editor is FormsFramework.Windows.Forms.Editors.AdvancedComboBox)
                { FormsFramework.Windows.Forms.Editors.AdvancedComboBox aEd = (FormsFramework.Windows.Forms.Editors.AdvancedComboBox)editor;
                  foreach (DictionaryEntry property in (IDictionary)entry.Value) { aEd.Properties.DataSource.GetType().GetProperty((string)property.Key).SetValue(aEd.Properties.DataSource, property.Value, null); }
                  aEd.Properties.DataBind();
                } else throw new ExceptionFramework("Unknown type of editor = " + editor.GetType());
                break;
              }// End:if
            }// End:foreach
          }// End:foreach
          // State
          SaveActionEnable(true); if (args.ShowErrors) { ErrorsShow(DataSource.ErrorMessagesGet()); }// End:if
          #endregion
        }// End:if
        return result;
      }
      else { return null; }// End:if
    }// End:ActionPerform
    #endregion
    #region IMultiLanguage
    /// <summary>Fill resource strings</summary>
    void IMultiLanguage.LanguageUpdate()
    {
      // Both strings come from the executing assembly. LocationUpdate(true, false) then sets the
      // captions, raises the caption event and recomputes the heights.
      Assembly eAssembly = Assembly.GetExecutingAssembly();
      _stringAuto = ResourceUtils.StringGet(BusinessObjectRENVAREL_Control_auto, eAssembly); _stringMandatoryField = ResourceUtils.StringGet(BusinessObjectRENVAREL_Control_MandatoryField, eAssembly);
      // Second pass - resolve height
      LocationUpdate(true, false); 
    }// End:LanguageUpdate
    #endregion
    #region IAdornmentsDesign
    /// <summary>
    /// Designer-only view: simple borders, content filling the control, and a button panel 20% of
    /// the content height, for example 60 for a height of 300.
    /// </summary>
    void IAdornmentsDesign.AdornmentsPaint()
    {
      _pnlContent.BorderStyle = AdvancedBorderStyle.Simple;
      _pnlButtons.BorderStyle = AdvancedBorderStyle.Simple;
      _pnlContent.Size = _pnlFill.Size;
      _pnlButtons.Height = (int)(_pnlContent.Height * 0.20);
    }// End:AdornmentsPaint
    #endregion
  }// End:BusinessObjectRENVAREL
}// End:namespace
#endregion
