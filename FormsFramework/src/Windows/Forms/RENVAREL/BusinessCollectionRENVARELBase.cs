/*
 * Provides the shared behaviour of a Windows Forms user control that shows a business collection.
 * It builds a bottom button panel with a navigator, plus menu, popup and toolbar items, from a
 * lazily loaded configuration, and registers every command in an ActionCollection whose listener
 * is this control. Navigator buttons, bar items and custom buttons all reach
 * IActionListener.ActionPerform. Fixed commands then run the refresh, save, cancel and delete
 * paths or open a modal edit form, and string keys raise EventButtonClick. Derived classes supply
 * the current object, display data, deletion and edit completion through the abstract members.
 * DataSource must be assigned before DataBind; Initialize builds the bars on first use and later
 * only shows them; LanguageUpdate fills the hint format and delete question that later commands
 * read.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Common.EventArguments;
using FormsFramework.Common.Module;
using FormsFramework.Windows.Forms.RENVAREL.Configuration;
using FormsFramework.Windows.Forms.RENVAREL.Configuration.Description;
using FormsFramework.Windows.Forms.RepositoryItems;
using FrameworkBase.Business;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

#endregion

// ReSharper disable once CheckNamespace
namespace FormsFramework.Windows.Forms.RENVAREL {
    [System.Reflection.Obfuscation(Exclude = true)]
    public abstract class BusinessCollectionRENVARELBase : AdvancedUserControl, IActionListener {
        /// <summary>
        /// Each static object is a unique key into the inherited Events handler list, so storage is
        /// used only for events that have subscribers; the keys are shared by all instances.
        /// </summary>
        static readonly object _EventAfterDelete = new object();
        static readonly object _EventAfterSave = new object();
        static readonly object _EventBeforeDelete = new object();
        static readonly object _EventBeforeSave = new object();
        static readonly object _EventButtonClick = new object();
        static readonly object _EventCellValueChanged = new object();
        static readonly object _EventCustomNew = new object();
        static readonly object _EventEditFormShow = new object();
        static readonly object _EventEditFormBOValueChanged = new object();
        static readonly object _EventNodeDoubleClick = new object();
        static readonly object _EventDragDrop = new object();
        static readonly object _EventLookupPrepare = new object();
        static readonly object _EventNewRowInitialize = new object();
        static readonly object _EventObjectAdded = new object();
        static readonly object _EventRowChanged = new object();
        /// <summary>
        /// Resource key that LanguageUpdate resolves against this class's own assembly into
        /// _deleteQuestion, the text of the Delete confirmation box.
        /// </summary>
        const string BusinessCollectionRENVARELBase_Delete_Question = "BusinessCollectionRENVARELBase_Delete_Question";
        /// <summary>
        /// Resource key for the error shown when Edit, Clone or View targets an object whose
        /// DeletedCheck returns true; it is resolved against the executing assembly at the moment
        /// the message is shown.
        /// </summary>
        protected const string BusinessObjectRENVAREL_Message_BODoesNotExist = "BusinessObjectRENVAREL_Message_BODoesNotExist";
        /// <summary>
        /// Composite format string resolved from ConfigurationGrid.Hint.Format in LanguageUpdate;
        /// ToolTipGet fills its placeholders in the order of Hint.Parameters, so it stays null
        /// until LanguageUpdate runs with a configured hint.
        /// </summary>
        string _hintFormat;
        /// <summary>
        /// Created once in the constructor with this control as listener, so every enabled action
        /// ends in ActionPerform.
        /// </summary>
        readonly ActionCollection _Actions;
        /// <summary>
        /// Panel docked at the bottom that hosts the navigator, or configured panel buttons when
        /// the navigator has nothing to show.
        /// </summary>
        ActionPanel _apButtons;       

        // ReSharper disable once InconsistentNaming
        bool _DeleteWarningSupressed = false;
        /// <summary>
        /// Toolbars built on the first ToolBarItemsShow, one per ToolBar description that has
        /// BarItems; BarsLanguageUpdate relies on that same order and skipping.
        /// </summary>
        DevExpress.XtraBars.Bar[] _bars;
        /// <summary>
        /// Custom command images assigned by the host; the control disposes them in Dispose, so the
        /// caller hands over ownership.
        /// </summary>
        DevExpress.Utils.ImageCollection _CustomCommandImages;
        string _ConfigurationFile;
        /// <summary>
        /// Created on first access of the Configuration property and kept for the life of the
        /// control.
        /// </summary>
        RENVARELConfiguration _Configuration;
        IBusinessCollection _DataSource;
        /// <summary>
        /// Stays empty until LanguageUpdate fills it from the resource key.
        /// </summary>
        string _deleteQuestion = string.Empty;
        /// <summary>
        /// Fixed command images, also the navigator's ImageList; MenuItemsGet indexes it by the
        /// numeric value of a FixedCommand key, so its first entries must line up with that enum,
        /// and custom images are appended after them.
        /// </summary>
        readonly DevExpress.Utils.ImageCollection _images;
        /// <summary>
        /// Starts true, is set again when DataSource switches to another type or to null and by
        /// DataUnbind, and is cleared by DataBind; derived classes read it through
        /// IsDataSourceTypeChanged.
        /// </summary>
        bool _IsDataSourceTypeChanged = true;
        /// <summary>
        /// Object reported by the previous OnEventRowChanged; a repeat of the same non-null object
        /// is ignored there.
        /// </summary>
        IBusinessObject _LastSelectedObject;
        /// <summary>
        /// Menu items built on the first MenuItemsShow and reused afterwards, so their actions are
        /// registered only once.
        /// </summary>
        BarItem[] _menuItems;
        RENVARELNavigator _navigator;
        /// <summary>
        /// Popup items cached by PopupItemsGet.
        /// </summary>
        BarItem[] _popupItems;
        bool _ReadOnly;

        /// <summary>
        /// The order matters: InitializeComponentBase creates _navigator, which must exist before
        /// its ImageList is set. Images come from an embedded resource looked up through the
        /// runtime type, with a 16x16 image size.
        /// </summary>
        protected BusinessCollectionRENVARELBase() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponentBase();

            _images = AdvancedImageCollection.ImageCollectionGet(GetType(), "RENVARELFixedCommands.png", new Size(16, 16));
            _navigator.Buttons.ImageList = _images;
            
            // Created last and bound to this control as listener, so commands raised from bars and
            // buttons reach ActionPerform.
            _Actions = new ActionCollection(this);
        }

        /// <summary>
        /// Built lazily from ConfigurationFile and ResourceAssembly and then cached, so both must
        /// be set before the first access; changing ConfigurationFile afterwards does not rebuild
        /// it.
        /// </summary>
        FormsFramework.Windows.Forms.RENVAREL.Configuration.RENVARELConfiguration Configuration {
            get {
                return _Configuration ?? (_Configuration = new RENVARELConfiguration(ConfigurationFile, ResourceAssembly));
            }
        }

        [DefaultValue(null)] // ReSharper disable once InconsistentNaming
        protected EventHandlerLookupPrepare EventLookupPrepareDelegate {
            get {
                return (EventHandlerLookupPrepare) Events[_EventLookupPrepare];
            }
        }

        protected bool IsDataSourceTypeChanged {
            get {
                return _IsDataSourceTypeChanged;
            }
        }

        [Browsable(false)]
        [DefaultValue(null)]
        public ActionCollection Actions {
            get {
                return _Actions;
            }
        }

        [DefaultValue(null)]
        public string ConfigurationFile {
            get {
                return _ConfigurationFile;
            }
            set {
                _ConfigurationFile = value;
            }
        }

        [Browsable(false)]
        [DefaultValue(null)]
        public BCConfiguration ConfigurationGrid {
            get {
                return Configuration != null ? Configuration.Grid : null;
            }
        }

        /// <summary>
        /// Delegates to the abstract CurrentBusinessObjectGet, so the selection rules belong to the
        /// derived class.
        /// </summary>
        public IBusinessObject CurrentBusinessObject {
            get {
                return CurrentBusinessObjectGet();
            }
        }

        [DefaultValue(null)]
        public ImageCollection CustomCommandImages {
            get {
                return _CustomCommandImages;
            }
            set {
                // The setter does nothing when the same collection is assigned again.
                if (_CustomCommandImages == value) return;
                if (_CustomCommandImages != null) {
                    // Trims _images back to the count of ButtonType values, removing the images
                    // appended for the previous custom collection. For example, with 10 ButtonType
                    // values and 3 old custom images, 13 entries become 10 before the new ones are
                    // appended.
                    int count = Enum.GetValues(typeof(ButtonType)).Length;
                    while (_images.Images.Count > count) {
                        _images.Images.RemoveAt(_images.Images.Count - 1);
                    }
                }
                // A null value only removes the old custom images; otherwise its images are
                // appended after the fixed ones, where the navigator can see them.
                _CustomCommandImages = value;
                if (_CustomCommandImages != null)
                    foreach (Image image in _CustomCommandImages.Images) {
                        _images.Images.Add(image);
                    }
            }
        }

        public bool DeleteWarningSupressed {
            get {
                return _DeleteWarningSupressed;
            }
            set {
                _DeleteWarningSupressed = value;
            }
        }

        [DefaultValue(null)]
        [Browsable(false)]
        public IBusinessCollection DataSource {
            get {
                return _DataSource;
            }
            set {
                // The type-changed flag is raised only when the reference differs and one side is
                // null or the runtime types differ. Assigning another instance of the same class
                // leaves the flag as it was, so derived classes can keep their type-specific
                // setup.
                if (!ReferenceEquals(_DataSource, value) && (_DataSource == null || value == null || _DataSource.GetType() != value.GetType())) _IsDataSourceTypeChanged = true;
                _DataSource = value;
            }
        }

        [DefaultValue(false)]
        public bool ReadOnly {
            get {
                return _ReadOnly;
            }
            set {
                // ReadOnlyChanged runs only on a real change, so setting the same value twice does
                // not touch the panel or the actions.
                if (_ReadOnly == value) return;
                _ReadOnly = value;
                ReadOnlyChanged(_ReadOnly);
            }
        }

        public override Assembly ResourceAssembly {
            get {
                return base.ResourceAssembly;
            }
            // The assembly is handed to the panel and navigator before the base setter, so their
            // captions are resolved from the same resources.
            set {
                _apButtons.ResourceAssembly = value;
                _navigator.ResourceAssembly = value;
                base.ResourceAssembly = value;
            }
        }
        #region IActionListener Members

        /// <summary>
        /// Every command from the action collection comes through here; disallowed keys return
        /// null. FixedCommand keys go to FixedCommandButtonClick, string keys are custom buttons,
        /// and any other key type yields null.
        /// </summary>
        object IActionListener.ActionPerform(object aKey, Object aState) {
            if (!Actions.IsAllowed(aKey)) return null;
            object _return;
            if (aKey is FixedCommand) {
                _return = FixedCommandButtonClick((FixedCommand) aKey);
            }
            else if (aKey is string) {
                // For a custom button the result is a boxed bool: true only when an
                // EventButtonClick handler reports a change. Without subscribers _changed stays
                // false, so _e is never dereferenced while null.
                bool _changed = false;
                EventArgsBOButtonClick _e = null;
                if (Events[_EventButtonClick] != null) {
                    // FixedCommand.Unknown asks the derived class for the current object outside
                    // any fixed command; the handler also receives the current display data.
                    _e = new EventArgsBOButtonClick(CurrentBusinessObjectForCommandGet(FixedCommand.Unknown), (string) aKey, DisplayDataGet());
                    _changed = ((EventHandlerBOButtonClick) Events[_EventButtonClick])(_e);
                }
                _return = _changed;
                // A reported change pushes the handler's ChangedData back into the display and
                // enables Save, so the user can persist it.
                if (_changed) {
                    ChangedDataSet(_e.ChangedData);
                    Actions.Enable(FixedCommand.Save);
                }
            }
            else {
                _return = null;
            }
            return _return;
        }
        #endregion

        #region Events
        /// <summary>
        /// Each event adds and removes handlers in the inherited Events list under its own static
        /// key; raising code reads the same keys.
        /// </summary>
        public event EventHandlerBOAfter EventAfterDelete {
            add {
                Events.AddHandler(_EventAfterDelete, value);
            }
            remove {
                Events.RemoveHandler(_EventAfterDelete, value);
            }
        }

        public event EventHandlerBOAfter EventAfterSave {
            add {
                Events.AddHandler(_EventAfterSave, value);
            }
            remove {
                Events.RemoveHandler(_EventAfterSave, value);
            }
        }

        public event EventHandlerBOBefore EventBeforeDelete {
            add {
                Events.AddHandler(_EventBeforeDelete, value);
            }
            remove {
                Events.RemoveHandler(_EventBeforeDelete, value);
            }
        }

        public event EventHandlerBOBefore EventBeforeSave {
            add {
                Events.AddHandler(_EventBeforeSave, value);
            }
            remove {
                Events.RemoveHandler(_EventBeforeSave, value);
            }
        }

        public event EventHandlerBOButtonClick EventButtonClick {
            add {
                Events.AddHandler(_EventButtonClick, value);
            }
            remove {
                Events.RemoveHandler(_EventButtonClick, value);
            }
        }

        public event EventHandlerBOValueChanged EventCellValueChanged {
            add {
                Events.AddHandler(_EventCellValueChanged, value);
            }
            remove {
                Events.RemoveHandler(_EventCellValueChanged, value);
            }
        }

        public event EventHandler EventCustomNew {
            add {
                Events.AddHandler(_EventCustomNew, value);
            }
            remove {
                Events.RemoveHandler(_EventCustomNew, value);
            }
        }

        /// <summary>
        /// Stored under the node double-click key and raised through EventDoubleClickRaise.
        /// </summary>
        public event EventHandlerBOAfter EventDoubleClick {
            add {
                Events.AddHandler(_EventNodeDoubleClick, value);
            }
            remove {
                Events.RemoveHandler(_EventNodeDoubleClick, value);
            }
        }

        public event EventHandlerDragDrop EventDragDrop {
            add {
                Events.AddHandler(_EventDragDrop, value);
            }
            remove {
                Events.RemoveHandler(_EventDragDrop, value);
            }
        }

        public event EventHandlerEditFormShow EventEditFormShow {
            add {
                Events.AddHandler(_EventEditFormShow, value);
            }
            remove {
                Events.RemoveHandler(_EventEditFormShow, value);
            }
        }
        public event EventHandlerEditFormBOValueChanged EventEditFormBOValueChanged {
            add {
              Events.AddHandler(_EventEditFormBOValueChanged, value);
            }
            remove {
                Events.RemoveHandler(_EventEditFormBOValueChanged, value);
            }
        }

        public event EventHandlerLookupPrepare EventLookupPrepare {
            add {
                Events.AddHandler(_EventLookupPrepare, value);
            }
            remove {
                Events.RemoveHandler(_EventLookupPrepare, value);
            }
        }

        public event EventHandlerBOBefore EventNewRowInitialize {
            add {
                Events.AddHandler(_EventNewRowInitialize, value);
            }
            remove {
                Events.RemoveHandler(_EventNewRowInitialize, value);
            }
        }

        public event EventHandlerBOAdded EventObjectAdded {
            add {
                Events.AddHandler(_EventObjectAdded, value);
            }
            remove {
                Events.RemoveHandler(_EventObjectAdded, value);
            }
        }

        public event EventHandlerRowChanged EventRowChanged {
            add {
                Events.AddHandler(_EventRowChanged, value);
            }
            remove {
                Events.RemoveHandler(_EventRowChanged, value);
            }
        }
        #endregion

        /// <summary>
        /// Designer-style setup: creates the panel and navigator, nests the navigator inside the
        /// panel docked at the bottom and hides its Append and Remove buttons. Layout is suspended
        /// while the properties are set and resumed without forcing a layout pass.
        /// </summary>
        void InitializeComponentBase() {
            this._apButtons = new ActionPanel();
            this._navigator = new RENVARELNavigator();
            ((System.ComponentModel.ISupportInitialize)(this._apButtons)).BeginInit();
            this._apButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // apButtons
            // 
            this._apButtons.BorderStyle = FormsFramework.Windows.Forms.AdvancedBorderStyle.NoBorder;
            this._apButtons.Controls.Add(this._navigator);
            this._apButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._apButtons.Location = new System.Drawing.Point(121, 17);
            this._apButtons.Name = "_apButtons";
            this._apButtons.Size = new System.Drawing.Size(248, 20);
            this._apButtons.TabIndex = 5;
            this._apButtons.Text = "_apButtons";
            // 
            // _navigator
            // 
            this._navigator.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._navigator.Buttons.Append.Visible = false;
            this._navigator.Buttons.Remove.Visible = false;
            this._navigator.Location = new System.Drawing.Point(0, 0);
            this._navigator.Name = "_navigator";
            this._navigator.ShowToolTips = true;
            this._navigator.Size = new System.Drawing.Size(224, 20);
            this._navigator.TabIndex = 0;
            this._navigator.Text = "advancedControlNavigator1";
            // 
            // BusinessCollectionRENVARELBase
            // 
            this.Controls.Add(this._apButtons);
            ((System.ComponentModel.ISupportInitialize)(this._apButtons)).EndInit();
            this._apButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Hook for derived classes
        /// </summary>
        protected virtual void AfterEditFormOpen() {
        }

        /// <summary>
        /// Hook for derived classes
        /// </summary>
        protected virtual void BeforeEditFormOpen() {
        }

        /// <summary>
        /// Releases the action collection, the fixed image strip and any assigned custom images;
        /// base.Dispose sits in finally so it runs even when one of these throws.
        /// </summary>
        protected override void Dispose(bool aDisposing) {
            try {
                if (aDisposing) {
                    if (_Actions != null) _Actions.Dispose();
                    _images.Dispose();
                    if (_CustomCommandImages != null) _CustomCommandImages.Dispose();
                }
            }
            finally {
                base.Dispose(aDisposing);
            }
        }

        /// <summary>
        /// Copies the display data of row aIndex into the object and returns false when Load fails.
        /// It then raises the before-save event and returns false only if a handler sets
        /// CancelRequire; the object stays loaded even when the save is cancelled.
        /// </summary>
        protected bool RenvarelValidateRow(IBusinessObject aBusinessObject, int aIndex) {
            if (!aBusinessObject.Load(DisplayDataGet(aIndex), null)) return false;
            if (Events[_EventBeforeSave] == null) return true;
            var _eBefore = new EventArgsBOBefore(aBusinessObject);
            ((EventHandlerBOBefore) Events[_EventBeforeSave])(_eBefore);
            return !_eBefore.CancelRequire;
        }

        /// <summary>
        /// Toolbar captions are refreshed only after the toolbars exist, that is after the first
        /// ToolBarItemsShow.
        /// </summary>
        protected virtual void RENVARELLanguageUpdate() {
            if (_bars != null)
                BarsLanguageUpdate();
        }

        /// <summary>
        /// Does nothing when no double-click handler is subscribed.
        /// </summary>
        protected void EventDoubleClickRaise(EventArgsBOAfter aEventArgs) {
            ((EventHandlerBOAfter) Events[_EventNodeDoubleClick])?.Invoke(aEventArgs);
        }

        protected void EventObjectAddedRaise(IBusinessObject aBusinessObject) {
            if (Events[_EventObjectAdded] != null) {
                ((EventHandlerBOAdded) Events[_EventObjectAdded])(new EventArgsBOAdded(aBusinessObject));
            }
        }

        /// <summary>
        /// Refreshes texts in order: base captions, each multi-language item of the data source,
        /// toolbar captions, the hint format and the delete question. The ItemType check makes the
        /// cast inside the foreach valid for every element; ConfigurationGrid is read here, so the
        /// configuration must be loadable.
        /// </summary>
        protected override void LanguageUpdate() {
            base.LanguageUpdate();

            if (DataSource != null) {
                if (typeof(IMultiLanguage).IsAssignableFrom(DataSource.ItemType)) {
                    foreach (IMultiLanguage businessObject in DataSource.Values) {
                        businessObject.LanguageUpdate();
                    }
                }
            }

            RENVARELLanguageUpdate();
            if (ConfigurationGrid.Hint != null)
                _hintFormat = ResourceUtils.StringGet(ConfigurationGrid.Hint.Format, ResourceAssembly);
            _deleteQuestion = ResourceUtils.StringGet(BusinessCollectionRENVARELBase_Delete_Question, typeof(BusinessCollectionRENVARELBase).Assembly);
        }

        /// <summary>
        /// Any cell edit enables Save and Cancel and marks the object dirty before the event is
        /// raised, so handlers already see it as dirty; the last two event arguments are passed as
        /// null.
        /// </summary>
        protected void OnEventCellValueChanged(IBusinessObject aBusinessObject, string aColumn, object aValue) {
            Actions.Enable(FixedCommand.Save, true);
            Actions.Enable(FixedCommand.Cancel, true);
            if (aBusinessObject != null) aBusinessObject.DirtyMark();
            ((EventHandlerBOValueChanged) Events[_EventCellValueChanged])?.Invoke(new EventArgsBOValueChanged(aBusinessObject, aColumn, aValue, null, null));
        }

        protected void OnEventDragDrop(IBusinessObject aBusinessObjectDrag, IBusinessObject aBusinessObjectTarget) {
            if (Events[_EventDragDrop] != null) {
                ((EventHandlerDragDrop) Events[_EventDragDrop])(new EventArgsDragDrop(aBusinessObjectDrag, aBusinessObjectTarget));
            }
        }

        /// <summary>
        /// aCancelRequire is false when no handler is subscribed, so callers continue by default.
        /// </summary>
        protected void OnEventNewRowInitialize(IBusinessObject aBusinessObject, out bool aCancelRequire) {
            aCancelRequire = false;
            if (Events[_EventNewRowInitialize] != null) {
                EventArgsBOBefore _eBefore = new EventArgsBOBefore(aBusinessObject);
                ((EventHandlerBOBefore) Events[_EventNewRowInitialize])(_eBefore);
                aCancelRequire = _eBefore.CancelRequire;
            }
        }

        /// <summary>
        /// Returns early for a new object, and for the same non-null object as last time, without
        /// touching actions or _LastSelectedObject. Two nulls in a row still pass, because the
        /// second test needs _LastSelectedObject to be non-null.
        /// </summary>
        protected void OnEventRowChanged(IBusinessObject aBusinessObjectSelected, IBusinessObject aBusinessObjectLastSelected) {
            if ((aBusinessObjectSelected != null && aBusinessObjectSelected.IsNew) || (ReferenceEquals(aBusinessObjectSelected, _LastSelectedObject) && _LastSelectedObject != null))
                return;
            // Refresh and New are always enabled; Delete, Edit, View, Clone and every string-keyed
            // custom action follow whether an object is selected.
            Actions.Enable(FixedCommand.Refresh);
            Actions.Enable(FixedCommand.New);
            bool _selected = aBusinessObjectSelected != null;
            Actions.Enable(FixedCommand.Delete, _selected);
            Actions.Enable(FixedCommand.Edit, _selected);
            Actions.Enable(FixedCommand.View, _selected);
            Actions.Enable(FixedCommand.Clone, _selected);
            foreach (Common.Actions.Action _action in Actions.Values) {
                if (_action.Key is string)
                    Actions.Enable(_action.Key, _selected);
            }

            // Handlers get the Actions collection and can override the enablement just set,
            // because the loop above has already run.
            if (Events[_EventRowChanged] != null) {
                EventArgsRowChanged _e = new EventArgsRowChanged(aBusinessObjectSelected, aBusinessObjectLastSelected, Actions);
                ((EventHandlerRowChanged) Events[_EventRowChanged])(_e);
            }
            // Stored only after the handlers run, so a handler that throws leaves the previous
            // selection recorded.
            _LastSelectedObject = aBusinessObjectSelected;
        }

        /// <summary>
        /// Built once and cached, so the actions behind popup items are added only on the first
        /// call; with no Popup configuration the result is an empty array.
        /// </summary>
        protected BarItem[] PopupItemsGet() {
            return _popupItems ?? (_popupItems = ConfigurationGrid.Popup == null ? new BarItem[0] : MenuItemsGet(ConfigurationGrid.Popup));
        }

        /// <summary>
        /// Runs only while the navigator has no configuration, that is after construction or after
        /// DataUnbind. The navigator's DataBind result decides the panel. If it shows, the panel
        /// takes its height. Otherwise any configured panel buttons are added and aligned. With
        /// neither, the panel is hidden.
        /// </summary>
        protected virtual void Prepare() {
            if (_navigator.Configuration != null)
                return;
            _apButtons.SuspendLayout();
            try {
                _navigator.NavigatableControl = NavigatableControl;
                _navigator.Configuration = ConfigurationGrid;
                _navigator.ReadOnly = ReadOnly;
                bool _navigatorVisible = _navigator.DataBind(Actions);
                _navigator.Visible = _navigatorVisible;
                _apButtons.Visible = true;
                if (_navigatorVisible)
                    _apButtons.Height = _navigator.Height;
                else if (ConfigurationGrid.PanelButtons != null && ConfigurationGrid.PanelButtons.Length != 0) {
                    _apButtons.ButtonsAdd(ConfigurationGrid.PanelButtons, Actions);
                    _apButtons.Align = ConfigurationGrid.Align;
                    ((IMultiLanguage) _apButtons).LanguageUpdate();
                }
                else {
                    _apButtons.Visible = false;
                }
            }
            finally {
                // Layout is resumed in finally so a failing bind does not leave the panel
                // suspended; captions are applied once the buttons exist.
                _apButtons.ResumeLayout(false);
            }
            ((IMultiLanguage) this).LanguageUpdate();
        }

        /// <summary>
        /// Passes the mode to the navigator and panel and hides only New, Edit, Clone and Delete;
        /// Save, Cancel, View and Refresh keep their visibility.
        /// </summary>
        protected virtual void ReadOnlyChanged(bool aReadOnly) {
            bool _editable = !aReadOnly;
            _navigator.ReadOnly = aReadOnly;
            _apButtons.ReadOnly = aReadOnly;
            Actions.Visible(FixedCommand.New, _editable);
            Actions.Visible(FixedCommand.Edit, _editable);
            Actions.Visible(FixedCommand.Clone, _editable);
            Actions.Visible(FixedCommand.Delete, _editable);
        }

        /// <summary>
        /// Returns null for a null object. Each hint parameter is read by reflection from the
        /// object's runtime type, formatted with its configured format under the current UI
        /// culture, and placed into _hintFormat by position. This needs a configured Hint, property
        /// names that exist on the type, and a prior LanguageUpdate.
        /// </summary>
        protected string ToolTipGet(IBusinessObject aBusinessObject) {
            if (aBusinessObject == null) return null;
            var _toolTipParams = new ArrayList();
            Type _boType = aBusinessObject.GetType();
            foreach (HintParameterDescription _hintParameterDescription in ConfigurationGrid.Hint.Parameters) {
                _toolTipParams.Add(BOFormatProvider.Instance.Format(_hintParameterDescription.Format, _boType.GetProperty(_hintParameterDescription.Name).GetValue(aBusinessObject, null), Thread.CurrentThread.CurrentUICulture));
            }
            return string.Format(_hintFormat, _toolTipParams.ToArray());
        }

        /// <summary>
        /// Upper-cases the first character, lower-cases the rest and trims trailing dots and
        /// spaces. For example, "SAVE ITEM..." becomes 'S' plus "ave item", giving "Save item". An
        /// empty string throws because index 0 is read.
        /// </summary>
        internal static string HintFromCaptionConstruct(string aCaption) {
            return char.ToUpper(aCaption[0]) + aCaption.ToLower().Substring(1).TrimEnd(new[] {'.', ' '});
        }

        /// <summary>
        /// general method taking care about data binding
        /// </summary>
        public void DataBind() {
            // Refuses to bind without a DataSource. Freshly bound data counts as unchanged, so
            // Save and Cancel are disabled after Prepare, and the type-changed flag is cleared for
            // the next comparison.
            if (DataSource == null) throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodBase.GetCurrentMethod()) + "DataSource is not assigned");
            Prepare();
            // Enable or Disable navigator commands
            PerformLayout();
            Actions.Enable(FixedCommand.Save, false);
            Actions.Enable(FixedCommand.Cancel, false);
            _IsDataSourceTypeChanged = false;
        }

        /// <summary>
        /// general method taking care about data unbinding
        /// </summary>
        public virtual void DataUnbind() {
            // Clearing the navigator configuration makes the next Prepare rebuild the navigator
            // and panel, and the type-changed flag is raised so derived classes redo their
            // type-specific setup.
            _navigator.Configuration = null;
            _apButtons.ButtonsClear();
            _apButtons.Visible = false;
            _IsDataSourceTypeChanged = true;
        }
        /// <summary>
        /// Hides all menu and toolbar items
        /// </summary>
        public void Deinitialize() {
            // Items and bars stay built and cached; a later Initialize only makes them visible
            // again.
            MenuItemsHide();
            ToolBarItemsHide();
        }

        /// <summary>
        /// Applies read-only mode and shows menu and toolbar items
        /// </summary>
        /// <param name="aShowInfo"></param>
        public void Initialize(ModuleShowInfo aShowInfo) {
            // BarManager must be assigned before the bars are built, because BarsGet attaches
            // every new bar and item to it.
            ReadOnly = aShowInfo.ReadOnly;
            BarManager = aShowInfo.BarInfo.BarManager;
            MenuItemsShow(aShowInfo.BarInfo);
            ToolBarItemsShow(aShowInfo.BarInfo);
        }
        /// <summary>
        /// Derived classes supply these members; FixedCommandButtonClick, ActionPerform and
        /// RenvarelValidateRow call them to reach the concrete grid or tree.
        /// </summary>
        protected abstract void ChangedDataSet( NameValueCollectionEx aChangedData);
        protected abstract IBusinessObject CurrentBusinessObjectGet();
        protected abstract IBusinessObject CurrentBusinessObjectForCommandGet(FixedCommand aCommandType);
        protected abstract NameValueCollectionEx DisplayDataGet();
        protected abstract NameValueCollectionEx DisplayDataGet(int aIndex);
        protected abstract IBusinessObject OnDeleteCommand();
        protected abstract void OnEditFinish(IBusinessObject aBusinessObject, bool aChanged, bool aCreated);
        protected abstract INavigatableControl NavigatableControl { get; }

        /// <summary>
        /// Builds one bar per description that has BarItems; others are skipped, so the array can
        /// be shorter than the description list. A static item is inserted first as a landmark that
        /// later carries the caption, and each bar is docked at the top in row 1 with the largest
        /// column index, with customization and closing disabled.
        /// </summary>
        DevExpress.XtraBars.Bar[] BarsGet(BarItemDescription[] aBars) {
            var _return = new List<Bar>();
            foreach (BarItemDescription _barItemDescription in aBars) {
                if (_barItemDescription.BarItems != null) {
                    var _bar = new Bar(){Manager = BarManager};
                    _bar.BeginUpdate();
                    _bar.Text = ResourceUtils.StringGet(_barItemDescription.CaptionResourceID, ResourceAssembly);
                    var _landmarkItem = new DevExpress.XtraBars.BarStaticItem {Manager = BarManager};
                    _bar.AddItem(_landmarkItem);
                    _bar.AddItems(MenuItemsGet(_barItemDescription.BarItems));
                    _bar.BarName = _barItemDescription.CaptionResourceID;
                    _bar.Visible = true;
                    _bar.DockCol = int.MaxValue;
                    _bar.DockRow = 1;
                    _bar.DockStyle = BarDockStyle.Top;
                    _bar.OptionsBar.AllowQuickCustomization = false;
                    _bar.OptionsBar.DisableCustomization = true;
                    _bar.OptionsBar.DisableClose = true;
                    _bar.EndUpdate();
                    _return.Add(_bar);
                }
            }
            return _return.ToArray();
        }
        /// <summary>
        /// Walks ToolBar in the order BarsGet used and skips the same entries, so _pos lines up
        /// with _bars. Each bar's text is re-resolved and copied to its static landmark item.
        /// </summary>
        void BarsLanguageUpdate() {
            int _pos = 0;
            if (ConfigurationGrid.ToolBar == null)
                return;
            foreach (BarItemDescription barItemDescription in ConfigurationGrid.ToolBar) {
                if (barItemDescription.BarItems != null) {
                    DevExpress.XtraBars.Bar bar = _bars[_pos++];
                    bar.BeginUpdate();
                    bar.Text = ResourceUtils.StringGet(barItemDescription.CaptionResourceID, ResourceAssembly);
                    foreach (BarItemLink barItemLink in bar.ItemLinks) {
                        if (barItemLink.Item is DevExpress.XtraBars.BarStaticItem) {
                            barItemLink.Item.Caption = bar.Text;
                        }
                    }
                    bar.EndUpdate();
                }
            }
        }
        /// <summary>
        /// Clone, Edit and View first check whether the current object was deleted elsewhere; if so
        /// they show an error, refresh and return null. Clone, View and New fall back to the Edit
        /// configuration when they have none of their own.
        /// </summary>
        IBusinessObject FixedCommandButtonClick(FixedCommand aCommandType) {
            BOConfiguration _conf;
            FormDescription _form;

            switch (aCommandType) {
                case FixedCommand.Clone:
                    if (CurrentBusinessObjectGet().DeletedCheck()) {
                        AdvancedMessageBox.Show(this, ResourceUtils.StringGet(BusinessObjectRENVAREL_Message_BODoesNotExist, Assembly.GetExecutingAssembly()), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ((IActionListener)this).ActionPerform(FixedCommand.Refresh, null);
                        return null;
                    }
                    _conf = Configuration.Clone ?? Configuration.Edit;
                    _form = Configuration.Forms.Clone;
                    break;
                case FixedCommand.Edit:
                    if (CurrentBusinessObjectGet().DeletedCheck()) {
                        AdvancedMessageBox.Show(this, ResourceUtils.StringGet(BusinessObjectRENVAREL_Message_BODoesNotExist, Assembly.GetExecutingAssembly()), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ((IActionListener)this).ActionPerform(FixedCommand.Refresh, null);
                        return null;
                    }
                    _conf = Configuration.Edit;
                    _form = Configuration.Forms.Edit;
                    break;
                case FixedCommand.View:
                    if (CurrentBusinessObjectGet().DeletedCheck()) {
                        AdvancedMessageBox.Show(this, ResourceUtils.StringGet(BusinessObjectRENVAREL_Message_BODoesNotExist, Assembly.GetExecutingAssembly()), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ((IActionListener)this).ActionPerform(FixedCommand.Refresh, null);
                        return null;
                    }
                    _conf = Configuration.View ?? Configuration.Edit;
                    _form = Configuration.Forms.View;
                    break;
                case FixedCommand.New:
                    // A subscribed custom-new handler replaces the built-in New, and New quietly
                    // does nothing when no configuration applies.
                    if (Events[_EventCustomNew] != null) {
                        ((EventHandler) Events[_EventCustomNew])(this, EventArgs.Empty);
                        return null;
                    }
                    _conf = Configuration.New ?? Configuration.Edit;
                    if (_conf == null)
                        return null;
                    _form = Configuration.Forms.New;
                    break;
                case FixedCommand.Refresh:
                    // Refresh and Cancel reload or roll back the whole collection and rebind,
                    // which disables Save and Cancel again.
                    DataSource.Fetch();
                    DataBind();
                    return null;
                case FixedCommand.Delete:
                    // The question has No as default button, so only an explicit Yes goes on.
                    // Pending edits on the target are cancelled before the before-delete handlers
                    // see it.
                    if (!_DeleteWarningSupressed) {
                        if (AdvancedMessageBox.Show(this, _deleteQuestion, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                            return null;
                    }
                    if (Events[_EventBeforeDelete] != null) {
                        var _eBefore = new EventArgsBOBefore(CurrentBusinessObjectForCommandGet(aCommandType));
                        _eBefore.BusinessObject.CancelEdit();
                        ((EventHandlerBOBefore) Events[_EventBeforeDelete])(_eBefore);
                        if (_eBefore.CancelRequire) return null;
                    }
                    // The derived class performs the delete; its return value reaches after-delete
                    // handlers and the caller.
                    IBusinessObject _rv = OnDeleteCommand();
                    if (Events[_EventAfterDelete] != null)
                        ((EventHandlerBOAfter) Events[_EventAfterDelete])(new EventArgsBOAfter(_rv));
                    return _rv;
                case FixedCommand.Save:
                    // The before-save event here carries no object, since the whole collection is
                    // saved; a cancel stops the save.
                    if (Events[_EventBeforeSave] != null) {
                        var _eBefore = new EventArgsBOBefore(null);
                        ((EventHandlerBOBefore) Events[_EventBeforeSave])(_eBefore);
                        if (_eBefore.CancelRequire) return null;
                    }
                    DataSource.Save();
                    DataBind();
                    if (Events[_EventAfterSave] != null)
                        ((EventHandlerBOAfter) Events[_EventAfterSave])(new EventArgsBOAfter(null));

                    return null;
                case FixedCommand.Cancel:
                    DataSource.EditCancel();
                    DataBind();
                    return null;
                default:
                    // Any command not listed above, such as Unknown, throws.
                    throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodBase.GetCurrentMethod()) + "Not supported command: '" + aCommandType + "'");
            }

            // Only Clone, Edit and View can reach here with no configuration, since New already
            // returned in that case.
            if (_conf == null)
                throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodBase.GetCurrentMethod()) + "No configuration for command: '" + aCommandType + "'");
            IBusinessObject _businessObject = CurrentBusinessObjectForCommandGet(aCommandType);
            bool _cancelRequire;
            // notify that new row was added to collection & you can set default values before its edit
            if (_businessObject.IsNew) {
                OnEventNewRowInitialize(_businessObject, out _cancelRequire);
                if (_cancelRequire) return null;
            }
            bool _ok;
            bool _deletedDuringEdit;
            try {
                BeforeEditFormOpen();
                // The form gets three flags from the command: New, View, and New-or-Clone. It also
                // gets the handlers subscribed at this moment, read once from Events. The derived
                // class's hooks run around the dialog, and the after hook runs even if the form
                // throws.
                using (var _renvarelEditForm = new RENVARELEditForm(_businessObject, _conf, _form, aCommandType == FixedCommand.New, aCommandType == FixedCommand.View, aCommandType == FixedCommand.New || aCommandType == FixedCommand.Clone, (EventHandlerBOBefore) Events[_EventBeforeSave], (EventHandlerBOAfter) Events[_EventAfterSave], (EventHandlerBOButtonClick) Events[_EventButtonClick], (EventHandlerLookupPrepare) Events[_EventLookupPrepare], (EventHandlerEditFormShow) Events[_EventEditFormShow], (EventHandlerEditFormBOValueChanged) Events[_EventEditFormBOValueChanged], ResourceAssembly)) {
                    _ok = _renvarelEditForm.ShowDialog(this) == DialogResult.OK;
                    _deletedDuringEdit = _renvarelEditForm.ObjectWasDeletedDuringEdit;
                }
            }
            finally {
                AfterEditFormOpen();
            }
            // An object deleted while the form was open leads to a refresh, and OnEditFinish is
            // skipped.
            if (_deletedDuringEdit) {
                ((IActionListener) this).ActionPerform(FixedCommand.Refresh, null);
                return null;
            }
            // The third argument is true only when the dialog was confirmed for New or Clone.
            OnEditFinish(_businessObject, _ok, _ok && !_deletedDuringEdit && (aCommandType == FixedCommand.New || aCommandType == FixedCommand.Clone));
            // Returns the object unless a New or Clone dialog was cancelled. For example, a
            // cancelled Edit still returns the object and a cancelled New returns null.
            return _ok || aCommandType != FixedCommand.Clone && aCommandType != FixedCommand.New ? _businessObject : null;
        }
        /// <summary>
        /// Recursive: a description with child items becomes a submenu, any other becomes a button.
        /// Each button is registered as an Action wrapping the bar item, so Enable and Visible
        /// calls reach it. Resource IDs serve as both caption key and item name.
        /// </summary>
        BarItem[] MenuItemsGet(BarItemDescription[] aMenu) {
            var _return = new List<BarItem>();
            foreach (BarItemDescription _barItemDescription in aMenu) {
                string _captionResourceID;
                if (_barItemDescription.BarItems != null) {
                    AdvancedBarSubItem _barSubItem = BarManagerHolder.AdvancedBarSubItemCreate();
                    _barSubItem.AddItems(MenuItemsGet(_barItemDescription.BarItems));
                    _barSubItem.ResourceID = _captionResourceID = _barItemDescription.CaptionResourceID;
                    _barSubItem.Name = _captionResourceID;
                    _return.Add(_barSubItem);
                }
                else {
                    AdvancedBarButtonItem _item = BarManagerHolder.AdvancedBarButtonItemCreate();
                    // A fixed command's glyph is taken from _images at the command's numeric
                    // value; a custom action uses its ImageIndex into _CustomCommandImages, where
                    // -1 means no image.
                    if (_barItemDescription.Action.Kind == ActionKind.FixedCommand)
                        _item.Glyph = _images.Images[(int) _barItemDescription.Action.Key];
                    else if (_barItemDescription.Action.ImageIndex != -1)
                        _item.Glyph = _CustomCommandImages.Images[_barItemDescription.Action.ImageIndex];
                    Actions.Add(new Common.Actions.Action(_barItemDescription.Action, new ActionItemBarItem(_item)));
                    _item.ResourceID = _captionResourceID = _barItemDescription.CaptionResourceID;
                    _item.Name = _captionResourceID;
                    _return.Add(_item);
                }
            }
            return _return.ToArray();
        }

        /// <summary>
        /// Only hides the items; they stay inserted and can be shown again.
        /// </summary>
        void MenuItemsHide() {
            if (_menuItems != null) {
                foreach (BarItem _barItem in _menuItems) {
                    _barItem.Visibility = BarItemVisibility.Never;
                }
            }
        }

        /// <summary>
        /// The first call builds the items and inserts them through this bar info; later calls only
        /// make them visible again.
        /// </summary>
        void MenuItemsShow(ModuleBarInfo aBarInfo) {
            if (_menuItems == null) {
                _menuItems = ConfigurationGrid.Menu == null ? new BarItem[0] : MenuItemsGet(ConfigurationGrid.Menu);
                foreach (BarItem _barItem in _menuItems) {
                    aBarInfo.ItemInsert(_barItem);
                }
            }
            foreach (BarItem _barItem in _menuItems) {
                _barItem.Visibility = BarItemVisibility.Always;
            }
        }

        void ToolBarItemsHide() {
            // Before the first ToolBarItemsShow there are no bars to hide.
            if (_bars == null) return;
            foreach (Bar _bar in _bars) {
                _bar.Visible = false;
            }
        }

        /// <summary>
        /// Bars are built on the first call and reused; the drag border follows the AllowDrag of
        /// the latest bar info on every call.
        /// </summary>
        void ToolBarItemsShow(ModuleBarInfo aBarInfo) {
            if (_bars == null)
                _bars = ConfigurationGrid.ToolBar == null ? new DevExpress.XtraBars.Bar[0] : BarsGet(ConfigurationGrid.ToolBar);
            foreach (Bar _bar in _bars) {
                _bar.Visible = true;
                _bar.OptionsBar.DrawDragBorder = aBarInfo.AllowDrag;
            }
        }
    }
}
