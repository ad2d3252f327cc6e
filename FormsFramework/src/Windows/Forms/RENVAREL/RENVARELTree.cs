/*
 * Tree list that shows an IBusinessCollection as laid out by a BCConfiguration. DataSource,
 * Configuration, ReadOnly and ResourceAssembly are set first. DataBind then runs Prepare, which
 * applies the configuration's view and behavior flags and builds columns, binds the collection and
 * focuses a row. Each Data column comes from the item type's property of the same name, with a
 * caption from resources and an editor from RIBusinessObject. A final ID column lets
 * BusinessObjectGet map a node back to its collection entry.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms.CheckButtonFlowPanel;
using FormsFramework.Windows.Forms.RENVAREL.Configuration;
using FormsFramework.Windows.Forms.RENVAREL.Configuration.Description;
using FormsFramework.Windows.Forms.RepositoryItems;
using FrameworkBase.Business;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.NodeCellEdit;

namespace FormsFramework.Windows.Forms.RENVAREL
{
    /// <summary>
    /// Summary description for RENVARELTree.
    /// </summary>
    internal sealed class RENVARELTree : TreeList, IToolTipControlClient, IMultiLanguage
    {
        #region Data Members
        /// <summary>
        /// Action collection handed to each column editor in ColumnDataInit; set by DataBind.
        /// </summary>
        private ActionCollection _actions;
        private BCConfiguration _Configuration;
        private IBusinessCollection _DataSource;
        /// <summary>
        /// Lookup-prepare handler passed to each column editor; DataBind stores it before columns
        /// are built.
        /// </summary>
        private EventHandlerLookupPrepare _eventLookupPrepare;
        private Assembly _ResourceAssembly;
        private bool _ReadOnly;
        private ToolTipControlInfo _ToolTipInfo;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public RENVARELTree() :
            base()
        {
            // Lets typing move focus to a matching node.
            OptionsBehavior.AllowIncrementalSearch = true;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Configuration.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public BCConfiguration Configuration
        {
            get { return _Configuration; }
            set { _Configuration = value; }
        }

        /// <summary>
        /// Data source.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public IBusinessCollection DataSource
        {
            get { return _DataSource; }
            set { _DataSource = value; }
        }

        /// <summary>
        /// Resources assembly.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public Assembly ResourceAssembly
        {
            get { return _ResourceAssembly; }
            set { _ResourceAssembly = value; }
        }

        /// <summary>
        /// Read only.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }

        /// <summary>
        /// Currently selected row index.
        /// </summary>
        [Browsable(false)]
        protected override int FocusedRowIndex
        {
            get { return base.FocusedRowIndex; }
            set
            {
                // Only a real change clears TreeList's private currentSetFocus field through
                // reflection before the base setter runs; setting the same index does nothing
                // extra.
                if (base.FocusedRowIndex != value)
                    // HACK: temporarily solution for "Nodes collection was modified" unhandled exception
                    // during _RemoveNodeDrawCells method execution (DevExpress issue?).
                    typeof(TreeList).GetField("currentSetFocus",
                            BindingFlags.Instance | BindingFlags.NonPublic |
                                    BindingFlags.SetField).SetValue(this, null);

                base.FocusedRowIndex = value;
            }
        }

        /// <summary>
        /// Tool tip control informations.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public ToolTipControlInfo ToolTipInfo
        {
            get { return _ToolTipInfo; }
            set { _ToolTipInfo = value; }
        }
        #endregion

        #region Methods
        private void ColumnDataInit(TreeListColumn aColumn, PropertyInfo aPropertyInfo,
                BCColumnDescription aColumnDescription, int aColumnIndex)
        {
            // The caption comes from the description's resource ID, looked up in ResourceAssembly.
            aColumn.Caption = ResourceUtils.StringGet(aColumnDescription.CaptionResourceID, ResourceAssembly);
            aColumn.Name = aColumnDescription.Name;
            // Name and FieldName both equal the description's Name, which is also the property
            // checked in ColumnsInit and the key LanguageUpdate uses to find the column.
            aColumn.FieldName = aColumnDescription.Name;
            aColumn.VisibleIndex = aColumnIndex;
            aColumn.ColumnEdit = RIBusinessObject.InstanceGet(aPropertyInfo, aColumnDescription, _actions, ResourceAssembly, _eventLookupPrepare);
            // OR-ing means a read-only tree forces every editor read-only, while a writable tree
            // leaves an editor that is already read-only unchanged.
            aColumn.ColumnEdit.ReadOnly |= ReadOnly;
        }

        private void ColumnIDInit(TreeListColumn aColumn)
        {
            // Column bound to the ID field that BusinessObjectGet reads back; it gets no resource
            // caption and no VisibleIndex here.
            aColumn.Caption = "ID";
            aColumn.Name = "ID";
            aColumn.FieldName = "ID";
        }


        private void ColumnPrepare(TreeListColumn aColumn, BCColumnDescription aColumnDescription)
        {
            // Maps the DevExpress.Data sort order onto the Windows Forms SortOrder the column
            // uses; any other value, including None, means unsorted.
            switch (aColumnDescription.SortOrder)
            {
                case ColumnSortOrder.Ascending:
                    aColumn.SortOrder = SortOrder.Ascending;
                    break;
                case ColumnSortOrder.Descending:
                    aColumn.SortOrder = SortOrder.Descending;
                    break;
                default:
                    aColumn.SortOrder = SortOrder.None;
                    break;
            }
        }

        private void ColumnsInit(IBusinessCollection aCollection)
        {
            // Existing columns are cleared even when no collection is given, leaving the tree with
            // no columns.
            Columns.Clear();

            if (aCollection == null)
                return;

            // Counts only Data columns, so visible indexes stay contiguous: for configuration
            // columns Data A, Buttons B, Data C, A gets 0 and C gets 1.
            int lColumnIndex = 0;

            foreach (BCColumnDescription lColumnDescription in Configuration.Columns)
            {
                if (lColumnDescription.Kind == ColumnKind.Data)
                {
                    PropertyInfo lPropertyInfo = aCollection.ItemType.GetProperty(lColumnDescription.Name);
                    // A configured name with no matching public property on the item type aborts
                    // column building with an exception.
                    if (lPropertyInfo == null)
                        throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) +
                                "Invalid column name: '" + lColumnDescription.Name + "'", ExceptionKind.Error);

                    TreeListColumn lColumn = Columns.Add();
                    ColumnDataInit(lColumn, lPropertyInfo, lColumnDescription, lColumnIndex++);
                    ColumnPrepare(lColumn, lColumnDescription);
                }
            }

            // The ID column is added after all data columns.
            ColumnIDInit(Columns.Add());
        }

        private void Prepare()
        {
            // BeginInit and EndInit bracket the changes, and the finally block ends initialization
            // even if building columns throws.
            BeginInit();
            try
            {
                // ReadOnly turns off both dropping and editing regardless of the configuration,
                // while dragging nodes follows the configuration alone.
                AllowDrop = Configuration.AllowDrop && !ReadOnly;
                OptionsBehavior.DragNodes = Configuration.AllowDrag;
                OptionsBehavior.Editable = !ReadOnly && Configuration.AllowGridEdit;
                OptionsView.ShowIndicator = Configuration.IndicatorVisible;
                OptionsView.EnableAppearanceEvenRow = Configuration.EvenOddRowsShow;
                // Even and odd row appearances share one flag, so they are enabled or disabled
                // together.
                OptionsView.EnableAppearanceOddRow = Configuration.EvenOddRowsShow;
                OptionsView.ShowColumns = Configuration.HeaderVisible;
                OptionsSelection.EnableAppearanceFocusedCell = Configuration.FocusedCellVisible;
                if (DataSource != null)
                    ColumnsInit(DataSource);
                // The first column is focused only when any column exists.
                if (Columns.Count > 0)                
                    FocusedColumn = Columns[0];
                BestFitColumns();
            }
            finally
            {
                EndInit();
            }
        }

        ToolTipControlInfo IToolTipControlClient.GetObjectInfo(Point aPoint)
        {
            // The tree's own hit tip takes precedence; the externally set ToolTipInfo is used only
            // where the tree reports none.
            ToolTipControlInfo lInfo = Handler.GetObjectTipInfo(aPoint);
            if (lInfo == null)
                lInfo = ToolTipInfo;
            return lInfo;
        }

        bool IToolTipControlClient.ShowToolTips
        {
            get { return OptionsBehavior.ShowToolTips; }
        }

        /// <summary>
        /// Returns business object associated with given node.
        /// </summary>
        /// <param name="aNode">Node.</param>
        /// <returns>Business object associated with given node.</returns>
        public IBusinessObject BusinessObjectGet(TreeListNode aNode)
        {
            // Expects the ID cell to hold a boxed int that indexes DataSource; any other boxed
            // type makes the unboxing cast throw InvalidCastException. A null node yields null.
            return aNode == null ? null : DataSource[(int) aNode.GetValue("ID")];
        }

        /// <summary>
        /// Data bind.
        /// </summary>
        /// <param name="aActions">Action collection.</param>
        /// <param name="aEventLookupPrepare">Lookup prepare event.</param>
        public void DataBind(ActionCollection aActions, EventHandlerLookupPrepare aEventLookupPrepare)
        {
            // Stored first so column editors built in Prepare receive this handler.
            _eventLookupPrepare = aEventLookupPrepare;
            BeginInit();
            if (!IsHandleCreated)
                CreateHandle();

            Prepare();
            // A BindingContext is supplied when none is available, as for a control with no parent
            // providing one.
            if (BindingContext == null)
                BindingContext = new BindingContext();

            // This reference comparison is made before the assignment and records whether a
            // different collection is being bound.
            bool lChanged = !(base.DataSource == (object) DataSource);
            base.DataSource = DataSource;

            _actions = aActions;
            UpdateDataSource(true);
            EndInit();
            // Nodes are expanded only after EndInit closes the initialization block.
            ExpandAll();

            // A new collection always focuses row 0. Rebinding the same collection keeps the
            // focused row unless nothing is focused and it has items: focus at 3 stays at 3, while
            // focus -1 with 5 items moves to 0.
            if (lChanged || (DataSource.Count > 0 && FocusedRowIndex < 0))
                FocusedRowIndex = 0;
        }

        /// <summary>
        /// Returns node under given point.
        /// </summary>
        /// <param name="aPoint">Point.</param>
        /// <returns>Node under given point.</returns>
        public TreeListNode NodeGet(Point aPoint)
        {
            TreeListHitTest lHitTest = Handler.GetHitTest(aPoint);
            // Only hits on a row's parts return a node; hits on headers, empty space and other
            // unlisted areas yield null.
            if (lHitTest.HitInfoType == HitInfoType.Cell ||
                    lHitTest.HitInfoType == HitInfoType.SelectImage ||
                    lHitTest.HitInfoType == HitInfoType.Button ||
                    lHitTest.HitInfoType == HitInfoType.RowIndicator ||
                    lHitTest.HitInfoType == HitInfoType.Row ||
                    lHitTest.HitInfoType == HitInfoType.RowFooter ||
                    lHitTest.HitInfoType == HitInfoType.RowPreview)
                return lHitTest.Node;
            else
                return null;
        }
        
        /// <summary>
        /// Unselect tree.
        /// </summary>
        public void UnselectTree()
        {
            // The row index is cleared first, which goes through the reflection step in
            // FocusedRowIndex when focus was set; the focused node is then dropped.
            FocusedRowIndex = -1;
            FocusedNode = null;
        }

        #endregion

        #region IMultiLanguage Members
        void IMultiLanguage.LanguageUpdate()
        {
            // Without a configuration nothing is updated. Otherwise each Data column's caption is
            // reloaded from its resource ID, finding the column by the Name that ColumnDataInit
            // gave it.
            if (Configuration != null)
                foreach (BCColumnDescription lColumnDescription in Configuration.Columns)
                    if (lColumnDescription.Kind == ColumnKind.Data)
                        Columns[lColumnDescription.Name].Caption =
                                ResourceUtils.StringGet(lColumnDescription.CaptionResourceID, ResourceAssembly);
        }
        #endregion
    }
}
