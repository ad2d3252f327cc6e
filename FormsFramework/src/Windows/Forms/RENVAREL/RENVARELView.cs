using System;
using System.Reflection;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using FrameworkBase;
using FrameworkBase.Exceptions;
using FrameworkBase.Business;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using System.Windows.Forms;
using FormsFramework.Windows.Forms.RENVAREL.Configuration;
using FormsFramework.Windows.Forms.RENVAREL.Configuration.Description;
using DevExpress.XtraGrid.Filter;
using FormsFramework.Windows.Forms.RepositoryItems;
using FrameworkBase.Utils;


namespace FormsFramework.Windows.Forms.RENVAREL
{
  /// <summary>
  /// Grid view whose columns, editors and options are built from BCConfiguration; captions are
  /// re-read from ResourceAssembly on language change.
  /// </summary>
  internal sealed class RENVARELView : GridView, IMultiLanguage
  {
    #region Private Members

    private ActionCollection _actions;
    private BCConfiguration  _Configuration;
    private readonly object _EventCellValueChanging = new object();
    private readonly object _EventRowDeleted        = new object();
    private EventHandlerLookupPrepare _eventLookupPrepare;
    private Assembly _ResourceAssembly;
    private bool     _ReadOnly;
    private ToolTipControlInfo _ToolTipInfo;
    
    #endregion Private Members
    
    #region Public Methods
    
    public RENVARELView() : base() {
      
    }

    /// <summary>
    /// Obtains <see cref="FrameworkBase.Business.IBusinessObject"/> for current row.
    /// </summary>
    /// <returns>Current <see cref="FrameworkBase.Business.IBusinessObject"/> instance.</returns>
    internal IBusinessObject CurrentBusinessObjectGet() {
      // Returns null when the focused row is not a DataPortableBusinessObject.
      return GetRow(FocusedRowHandle) as DataPortableBusinessObject;
    }
    
    #endregion Public Methods
    
    #region Private Methods

    /// <summary>
    /// Creates <see cref="GridColumn"/> instance for given
    /// <see cref="PropertyInfo"/>.
    /// </summary>
    /// <param name="aPropertyInfo">
    /// Instance of <see cref="PropertyInfo"/> which describes data property of 
    /// <see cref="IBusinessObject"/>. 
    /// </param>
    /// <param name="aColumnDescription">
    /// Object which represents column description for <see cref="GridColumn"/> instance at.
    /// </param>
    /// <param name="aColumnIndex">Index of column in column collection.</param>
    /// <returns><see cref="GridColumn"/> instance for given <see cref="PropertyInfo"/></returns>
    private GridColumn ColumnDataGet(PropertyInfo aPropertyInfo, BCColumnDescription aColumnDescription, int aColumnIndex) {
      GridColumn  result = new GridColumn();
      result.Caption     = ResourceUtils.StringGet(aColumnDescription.CaptionResourceID, ResourceAssembly);
      result.Name        = aColumnDescription.Name;
      result.FieldName   = aColumnDescription.Name;
      result.VisibleIndex = aColumnIndex;

      // The editor comes from the property type and the description.
      result.ColumnEdit = RIBusinessObject.InstanceGet(aPropertyInfo, aColumnDescription, _actions, ResourceAssembly, _eventLookupPrepare);
      // Uses |= so the view's ReadOnly can only add read-only, never clear what the editor factory
      // set.
      result.ColumnEdit.ReadOnly |= ReadOnly;
      return result;
    }

    private void ColumnPrepare(GridColumn aColumn, BCColumnDescription aColumnDescription, bool aSetWidth) {
      // Filter is applied only when present; FilterText is passed along as its display text.
      if (aColumnDescription.Filter.Length > 0) {
        aColumn.FilterInfo = new ColumnFilterInfo(aColumnDescription.Filter, aColumnDescription.FilterText);
      }
      // Sorting is by the underlying value, not the displayed text.
      aColumn.SortMode = ColumnSortMode.Value;
      aColumn.SortOrder = aColumnDescription.SortOrder;

      // Width 0 (the default when the attribute is absent) keeps the grid's width, and auto width
      // overrides any configured width.
      if ((aSetWidth) && (aColumnDescription.Width > 0)) {
        aColumn.Width = aColumnDescription.Width;
      }
    }

    /// <summary>
    /// Obtains all data properties of given object and creates
    /// appropriate <see cref="GridColumn"/> instances.
    /// </summary>
    /// <param name="aCollection">
    /// <see cref="IBusinessCollection"/> instance for which GridColumn'sare created.
    /// </param>
    private void ColumnsInit(IBusinessCollection aCollection) {
      // Cleared before the null check, so a null collection leaves the view with no columns.
      Columns.Clear();
      if (aCollection == null) { return; }

      int columnIndex = 0;
      // Only Data descriptions get grid columns, and the index counts only those. For example,
      // Data, other, Data gives visible indexes 0 and 1.
      foreach (BCColumnDescription columnDescription in Configuration.Columns) {
        if (columnDescription.Kind == ColumnKind.Data) {
          PropertyInfo propertyInfo = aCollection.ItemType.GetProperty(columnDescription.Name);
          if (propertyInfo == null) {
            // An unknown property name throws, and columns added before it stay in Columns.
            throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodBase.GetCurrentMethod()) + "Invalid column name: '" + columnDescription.Name + "'", ExceptionKind.Monitor);
          }
          Columns.Add(ColumnDataGet(propertyInfo, columnDescription, columnIndex++));
        }
      }

      // Sorting is applied in a second pass, after every column exists, inside one
      // BeginSort/EndSort so the view re-sorts once. ClearSorting drops any earlier sort first.
      BeginSort();
      try {
        ClearSorting();
        foreach (BCColumnDescription columnDescription in Configuration.Columns) {
          if (columnDescription.Kind == ColumnKind.Data) {
            PropertyInfo propertyInfo = aCollection.ItemType.GetProperty(columnDescription.Name);
            if (propertyInfo == null) {
              throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodBase.GetCurrentMethod()) + "Invalid column name: '" + columnDescription.Name + "'", ExceptionKind.Monitor);
            }
            // The lookup by name relies on ColumnDataGet setting Name to the description's Name.
            GridColumn column = Columns[columnDescription.Name];
            // Reads ColumnAutoWidth, which ViewInit sets before calling here.
            ColumnPrepare(column, columnDescription, (!OptionsView.ColumnAutoWidth));
          }
        }
      }
      finally {
        EndSort();
      }
    }

    /// <summary>
    /// Linear search that returns the first match, or null when no description has that name.
    /// </summary>
    private BCColumnDescription ColumnDescriptionByNameGet(string aColumnName) {
      foreach (BCColumnDescription columnDescription in Configuration.Columns) {
        if (columnDescription.Name == aColumnName) {
          return columnDescription;
        }
      }
      return null;
    }

    #endregion  // Private Methods
    
    #region Protected Methods
    /// <summary>
    /// Overrides <see cref="GridView.CheckCanLeaveRow"/>.
    /// </summary>
    /// <param name="aCurrentRowHandle">Specifies the currently focused row handle.</param> 
    /// <param name="aUpdateCurrentRow">Indicates whether the row's internal buffer has unposted values, and thus requires an update.</param>
    /// <returns>False to cancel navigation.</returns>
    protected override bool CheckCanLeaveRow(int aCurrentRowHandle, bool aUpdateCurrentRow) {
      // Checked only for a real data row with unposted edits, outside data initialization.
      if ((!IsDataInitializing) && aUpdateCurrentRow && (aCurrentRowHandle != GridControl.NewItemRowHandle) && (aCurrentRowHandle != GridControl.InvalidRowHandle)) {
        IBusinessObject businessObject = CurrentBusinessObjectGet();
        // If the object is already deleted, its pending edits are discarded, subscribers are told,
        // and the row may be left without the base validation.
        if ((businessObject != null) && (businessObject.DeletedCheck())) {
          CancelUpdateCurrentRow();
          EventRowDeletedRaise();
          return true;
        }
      }
      return base.CheckCanLeaveRow(aCurrentRowHandle, aUpdateCurrentRow);
    }

    /// <summary>
    /// Overrides <see cref="GridView.CreateCustomFilterDialog"/>
    /// </summary>
    /// <param name="aColumn">
    /// A <see cref="GridColumn"/> object that requires a custom filter to be available to end-users.
    /// </param>
    /// <returns>A filter dialog instance to be shown when the custom filter popup menu item is clicked.</returns>
    protected override FilterCustomDialog CreateCustomFilterDialog(GridColumn aColumn) {
      foreach (BCColumnDescription columnDescription in Configuration.Columns) {
        if (columnDescription.Name == aColumn.Name) {
          // Needs ItemType to be set before the dialog is requested.
          return new FilterCustomDialog(this.ItemType.GetProperty(aColumn.Name), aColumn);
        }
      }
      // A column absent from the configuration cannot get a custom filter dialog.
      throw new ExceptionFramework("CreateCustomFilterDialog failed: aColumn.Name=" + aColumn.Name + " is not found in Configuration.Columns", ExceptionKind.Monitor);
    }


    private int RowHandleByIDGet(int aID) {
      // Looks up the row by its "ID" field value.
      return ((DataController)DataController).FindRowByValue("ID", aID);
    }

    /// <summary>
    /// Overrides <see cref="BaseView.GetToolTipObjectInfo"/>
    /// </summary>
    /// <param name="aPoint">A point that defines the current tooltip position.</param>
    /// <returns>An object to show a tooltip window over the underlying object.</returns>
    protected override DevExpress.Utils.ToolTipControlInfo GetToolTipObjectInfo(Point aPoint) {
      // Tooltips from grid items take precedence; ToolTipInfo is only the fallback and may itself
      // be null.
      ToolTipControlInfo result = base.GetToolTipObjectInfo(aPoint);
      if (result == null) {
        result = ToolTipInfo;
      }
      return result;
    }
    
    /// <summary>
    /// Overrides <see cref="BaseView.OnActiveEditor_ValueChanging"/>
    /// </summary>
    /// <param name="aSender"><see cref="EditorContainerHelper"/> which requests the method calling.</param>
    /// <param name="aEventArgs"><see cref="ChangingEventArgs"/>.</param>
    protected override void OnActiveEditor_ValueChanging(object aSender, ChangingEventArgs aEventArgs) {
      // Subscribers run after the base handling and receive the same event args instance.
      base.OnActiveEditor_ValueChanging(aSender, aEventArgs);
      if (Events[_EventCellValueChanging] != null) {
        ((EventHandler<ChangingEventArgs>)(Events[_EventCellValueChanging]))(this, aEventArgs);
      }
    }
    #endregion  // Protected Methods

    #region Internal Members

    internal Type        ItemType      { get; set; }
    #endregion Internal Members
    
    #region Public Members
    [DefaultValue((string)null), Browsable(false)]
    public BCConfiguration Configuration {
      get { return _Configuration; }
      set { _Configuration = value; }
    }

    [Browsable(false), DefaultValue((string)null)]
    public Assembly ResourceAssembly {
      get { return _ResourceAssembly; }
      set { _ResourceAssembly = value; }
    }

    [DefaultValue(false), Browsable(false)]
    public bool ReadOnly {
      get { return _ReadOnly; }
      set {
        // Re-runs ViewInit with no collection, so the options are reapplied with the stored
        // actions and lookup handler. Columns are not rebuilt and editor ReadOnly is not changed;
        // LooukupsAndReadonlyUpdate does that.
        if (_ReadOnly != value) {
          _ReadOnly = value;
          ViewInit(null, _actions, _eventLookupPrepare);
        }
      }
    }

    /// <summary>
    /// Specifies the GridControl's tooltip settings.
    /// </summary>
    /// <remarks>
    /// The ToolTipInfo property specifies an instance of the ToolTipControlInfo class, where the tip's text and icon type are stored.
    /// This tip is shown while the mouse is over the grid control and no items (grid rows, buttons etc.) provide tooltips. When an item has their own tip,
    /// it overrides the GridControl's tip. 
    /// </remarks>
    [DefaultValue((string)null), Browsable(false)]
    public ToolTipControlInfo ToolTipInfo {
      get { return _ToolTipInfo; }
      set { _ToolTipInfo = value; }
    }

    #endregion Public Members

    #region Public Methods

    /// <summary>
    /// Reloads all data dropdowns for each <see cref="GridColumn"/>
    /// according  to <see cref="FrameworkBase.Business.IBusinessObject"/>
    /// </summary>
    /// <param name="aCollection">
    /// <see cref="IBusinessCollection"/> instance which
    /// holds current <see cref="IBusinessObject"/>'s.
    /// </param>
    public void DropDownsUpdate(IBusinessCollection aCollection) {
      if (Configuration == null) { return; }

      // The batch keeps editor replacements from refreshing the view one at a time.
      BeginInit();
      try {
        PropertyInfo propertyInfo;
        foreach (GridColumn column in Columns) {
          // aCollection must be non-null here, unlike in ViewInit.
          propertyInfo = aCollection.ItemType.GetProperty(column.FieldName);
          // Enum-backed image combo editors are rebuilt so their item captions are read again.
          if (column.ColumnEdit is RepositoryItemImageComboBox) {
            if (propertyInfo.PropertyType.IsEnum) {
              column.ColumnEdit = RIBusinessObject.InstanceGet(propertyInfo, ColumnDescriptionByNameGet(column.FieldName), _actions, ResourceAssembly, _eventLookupPrepare);
            }
          }
          BCColumnDescription columnDescription = ColumnDescriptionByNameGet(column.FieldName);
          // A lookup column is rebuilt only when it opts in; if both branches apply, this editor
          // replaces the enum one.
          if ((columnDescription != null) && (columnDescription.Kind == ColumnKind.Data) && (columnDescription.LookupField.Length > 0) && (columnDescription.LookupUpdateOnLanguageChange)) {
            column.ColumnEdit = RIBusinessObject.InstanceGet(aCollection.ItemType.GetProperty(columnDescription.Name), columnDescription, _actions, ResourceAssembly, _eventLookupPrepare);
          }
        }
      }
      finally {
        EndInit();
      }
    }

    /// <summary>
    /// Sets focused row to row with given <see cref="IBusinessObject.ID"/>.
    /// </summary>
    /// <param name="aID"><see cref="IBusinessObject.ID"/> of row.</param>
    public void FocusedRowSet(int? aID) {
      // A null ID clears the focus.
      FocusedRowHandle = aID.HasValue ? RowHandleByIDGet(aID.Value) : GridControl.InvalidRowHandle;
    }

    /// <summary>
    /// Updates <see cref="ColumnView.Columns"/> <see cref="ColumnBase.ColumnEdit"/>
    /// property  according to <see cref="BCConfiguration"/> of <see cref="BCView"/>.
    /// </summary>
    public void LooukupsAndReadonlyUpdate(IBusinessCollection aCollection) {
      if (Configuration == null) { return; }

      BeginInit();
      try {
        BCColumnDescription columnDescription;
        foreach (GridColumn column in Columns) {
          columnDescription = ColumnDescriptionByNameGet(column.FieldName);
          if ((columnDescription != null) && (columnDescription.Kind == ColumnKind.Data) && (columnDescription.LookupField.Length > 0)) {
            // Every Data lookup column gets a fresh editor, whatever LookupUpdateOnLanguageChange
            // says.
            column.ColumnEdit = RIBusinessObject.InstanceGet(aCollection.ItemType.GetProperty(columnDescription.Name), columnDescription, _actions, ResourceAssembly, _eventLookupPrepare);
          }
          if (column.ColumnEdit != null) {
            // Plain assignment, so this can also clear read-only; it is read-only when either the
            // description or the view says so.
            column.ColumnEdit.ReadOnly = ((columnDescription.ReadOnly) || (ReadOnly));
          }
        }
      }
      finally {
        EndInit();
      }
    }

    /// <summary>
    /// Initializes <see cref="GridView"/>'s <see cref="GridView.Columns"/> property
    /// <see cref="GridColumn"/> Collection and sets its properties
    /// according to metadata obtained from <see cref="BCConfiguration"/> property.
    /// </summary>
    /// <param name="aCollection">
    /// Instance of <see cref="IBusinessCollection"/> which
    /// is used for GridColumn preparation.  
    /// </param>
    public void ViewInit(IBusinessCollection aCollection, ActionCollection aActions, EventHandlerLookupPrepare aEventLookupPrepare) {
      // Stored before the Configuration check so that later calls, such as the ReadOnly setter,
      // reuse them.
      _actions = aActions;
      _eventLookupPrepare = aEventLookupPrepare;
      if (this.Configuration == null) { return; }

      BeginInit();
      try {
        OptionsCustomization.AllowFilter = Configuration.AllowFilter;
        OptionsCustomization.AllowSort   = Configuration.AllowSort;
        OptionsCustomization.AllowColumnMoving = Configuration.AllowColumnMoving;
        // A read-only view disables editing and hides the new-item row, whatever the configuration
        // allows.
        OptionsBehavior.Editable = ((!ReadOnly) && Configuration.AllowGridEdit);

        OptionsView.ShowIndicator       = Configuration.IndicatorVisible;
        OptionsView.NewItemRowPosition  = ((Configuration.AllowGridNew) && (!ReadOnly)) ? NewItemRowPosition.Top : NewItemRowPosition.None;
        OptionsView.EnableAppearanceEvenRow = Configuration.EvenOddRowsShow;
        OptionsView.EnableAppearanceOddRow = Configuration.EvenOddRowsShow;
        OptionsView.ShowColumnHeaders   = Configuration.HeaderVisible;
        // Must be set before ColumnsInit, which uses it to decide whether configured widths apply.
        OptionsView.ColumnAutoWidth     = Configuration.ColumnsAutoWidth;

        // The filter editor is always off, whatever the configuration says.
        OptionsFilter.AllowFilterEditor = false;
        
        OptionsSelection.EnableAppearanceFocusedCell = Configuration.FocusedCellVisible;
        // With a null collection only the options are refreshed and the existing columns are kept.
        if (aCollection != null) { 
          ColumnsInit(aCollection);
          if (Columns.Count > 0) {
            FocusedColumn = Columns[0];
          }
        }
      }
      finally {
        EndInit();
      }
    }

    #endregion  // Public Methods

    #region IMultiLanguage Members

    void IMultiLanguage.LanguageUpdate() {
      if (Configuration == null) { return; }

      foreach (BCColumnDescription columnDescription in Configuration.Columns) {
        if (columnDescription.Kind == ColumnKind.Data) {
          // Only Data descriptions have grid columns whose captions can be updated.
          Columns[columnDescription.Name].Caption = ResourceUtils.StringGet(columnDescription.CaptionResourceID, ResourceAssembly);
        }
      }
    }

    Assembly IMultiLanguage.ResourceAssembly {
      get { return ResourceAssembly; }
    }
    #endregion IMultiLanguage Members

    /// <summary>
    /// Handlers are kept in the inherited Events list, keyed by a private object.
    /// </summary>
    public event EventHandler<ChangingEventArgs> EventCellValueChanging {
      add { Events.AddHandler(_EventCellValueChanging, value); }
      remove { Events.RemoveHandler(_EventCellValueChanging, value); }
    }

    /// <summary>
    /// Forwarded to the data controller's Refreshed event; the view stores no handlers of its own.
    /// </summary>
    public event EventHandler EventRefreshed {
      add { ((DataController)DataController).Refreshed += value; }
      remove { ((DataController)DataController).Refreshed -= value; }
    }

    public event EventHandler EventRowDeleted {
      add { Events.AddHandler(_EventRowDeleted, value); }
      remove { Events.RemoveHandler(_EventRowDeleted, value); }
    }


    private void EventRowDeletedRaise() {
      if (Events[_EventRowDeleted] != null) {
        ((EventHandler)(Events[_EventRowDeleted]))(this, new EventArgs());
      }
    }

  }
} // FormsFramework.Windows.Forms.RENVAREL
