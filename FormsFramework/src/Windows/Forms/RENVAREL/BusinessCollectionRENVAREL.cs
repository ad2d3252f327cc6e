using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Text;

using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using FrameworkBase.Exceptions;
using FrameworkBase.Serialization;
using FrameworkBase.Configuration;
using FrameworkBase.Configuration.ConfigBaseFactory;
using FrameworkBase.Utils;
using FrameworkBase.Types;
using FrameworkBase.Constants;
using FrameworkBase.Business;
using FrameworkBase.Resources;
using FrameworkBase.Logging;
using FrameworkBase.Collections;

using FormsFramework.Common;
using FormsFramework.Common.EventArguments;
using FormsFramework.Common.Actions;

namespace FormsFramework.Windows.Forms.RENVAREL
{
	/// <summary>
	/// BusinessCollectionRENVAREL
	/// </summary>
	[Obfuscation(Exclude = true)]
	[ToolboxItem(true)]
	public sealed class BusinessCollectionRENVAREL : BusinessCollectionRENVARELBase
	{
		#region Members definition
		private RENVARELGrid _renvarelGrid;
		private RENVARELView _renvarelView;
		private PopupMenu _popupMenu;
		#endregion //Members definition

		#region Event catchers
		/// <summary>
		/// The event of the necessity of the BO dragging, managing
		/// </summary>
		private void RenvarelGridDragDrop(object aSender, DragEventArgs aEventArgs)
		{
			// The target is the row under the drop point, converted from screen to grid client
			// coordinates.
			OnEventDragDrop(((RENVARELDragDropObject)aEventArgs.Data.GetData(typeof(RENVARELDragDropObject))).DataPortableBusinessObject, (DataPortableBusinessObject)_renvarelView.GetRow(
				         _renvarelView.CalcHitInfo(_renvarelGrid.PointToClient(new Point(aEventArgs.X, aEventArgs.Y))).RowHandle));
		}//RenvarelGridDragDrop

		/// <summary>
		/// The event of the necessity of the BO dragging, performing
		/// </summary>
		/// <param name="aSender">The event sender</param>
		/// <param name="aEventArgs"> Event informer</param>
		private void RenvarelGridDragOver(object aSender, DragEventArgs aEventArgs)
		{
			// An effect that is already None is kept, and only RENVARELDragDropObject payloads are
			// accepted, always as a move.
			if (ConfigurationGrid == null || ! ConfigurationGrid.AllowDrop || ReadOnly || aEventArgs.Effect == DragDropEffects.None)
				aEventArgs.Effect = DragDropEffects.None;
			else if (aEventArgs.Data.GetDataPresent(typeof(RENVARELDragDropObject)))
				aEventArgs.Effect = DragDropEffects.Move;
			else aEventArgs.Effect = DragDropEffects.None;
		}//RenvarelGridDragOver

		/// <summary>
		/// Handles RENVAREL hint and BO dragging
		/// </summary>
		private void RenvarelGridMouseMove(object aSender, MouseEventArgs aEventArgs)
		{
			if (ConfigurationGrid != null)
			{
				GridHitInfo objHI = _renvarelView.CalcHitInfo(new Point(aEventArgs.X, aEventArgs.Y));

				if (objHI.InRow)
				{
					#region Hint
					if (ConfigurationGrid.Hint != null)
					{
						// The new-item row has no business object to describe, so its tooltip is
						// cleared.
						if (objHI.RowHandle == GridControl.NewItemRowHandle)
						{
							_renvarelView.ToolTipInfo = null;
						}
						else if (_renvarelView.ToolTipInfo == null || ! _renvarelView.ToolTipInfo.Object.Equals(objHI.RowHandle))
						{
							_renvarelView.ToolTipInfo = new ToolTipControlInfo(objHI.RowHandle, ToolTipGet(
								                       (DataPortableBusinessObject)_renvarelView.GetRow(objHI.RowHandle)));
						}
					}
					#endregion //Hint

					#region Drag-n-drop
					// A drag starts on any mouse move with the left button held over a row that
					// has a business object. DoDragDrop does not return until the drag ends.
					if (ConfigurationGrid.AllowDrag && aEventArgs.Button == MouseButtons.Left)
					{
						DataPortableBusinessObject dpbo = (DataPortableBusinessObject)_renvarelView.GetRow(objHI.RowHandle);

						if (dpbo != null)
							_renvarelGrid.DoDragDrop(new RENVARELDragDropObject(dpbo), DragDropEffects.Move);
					}
					#endregion //Drag-n-drop
				}
				else
				{ _renvarelView.ToolTipInfo = null; }//if (objHI.InRow)
			}
		}//RenvarelGridMouseMove

		/// <summary>
		/// Grid event - the value of the cell going to be changed
		/// </summary>
		private void RenvarelView_EventCellValueChanging(object aSender, ChangingEventArgs aEventArgs)
		{
			if (Events[_EventCellValueChanging] != null)
			{
				// The argument object is built only when a handler is subscribed. It is seeded
				// with the grid's current Cancel value, and the result is copied back so a handler
				// can veto the edit.
				EventArgsCellValueChanging objEvtArg = new EventArgsCellValueChanging(CurrentBusinessObjectGet(), aEventArgs.Cancel,
				                                                                      _renvarelView.FocusedColumn.FieldName, aEventArgs.NewValue, aEventArgs.OldValue);
				((EventHandlerCellValueChanging)Events[_EventCellValueChanging])(objEvtArg);
				aEventArgs.Cancel = objEvtArg.Cancel;
			}
		}//RenvarelView_EventCellValueChanging

		/// <summary>
		/// The actions were done because the cell value was changed
		/// </summary>
		/// <param name="aSender">The event sender</param>
		/// <param name="aEventArgs"> Event informer</param>
		private void RenvarelViewCellValueChanging(object aSender, CellValueChangedEventArgs aEventArgs)
		{
			OnEventCellValueChanged((DataPortableBusinessObject)_renvarelView.GetRow(aEventArgs.RowHandle),
			                        aEventArgs.Column.Name, aEventArgs.Value);
		}//RenvarelViewCellValueChanging

		/// <summary>
		/// Pop-up menu deleting
		/// </summary>
		private void RenvarelViewDisposed(object aSender, EventArgs aEventArgs)
		{
			if (_popupMenu != null)
				_popupMenu.HidePopup();
		}//RenvarelViewDisposed

		/// <summary>
		/// The event of doubleclicking
		/// </summary>
		/// <param name="sender">The event sender</param>
		/// <param name="e"> Event informer</param>
		private void RenvarelViewDoubleClick(object sender, EventArgs e)
		{
			// Only a single selected row raises the double-click event.
			if (_renvarelView.SelectedRowsCount == 1)
				EventDoubleClickRaise(new EventArgsBOAfter(_renvarelView.CurrentBusinessObjectGet()));
		}//RenvarelViewDoubleClick

		/// <summary>
		/// The event of the changing the current grid row
		/// </summary>
		/// <param name="aSender">The event sender</param>
		/// <param name="aEventArgs"> Event informer</param>
		private void RenvarelViewFocusedRowChanged(object aSender, FocusedRowChangedEventArgs aEventArgs)
		{
			OnEventRowChanged((DataPortableBusinessObject)_renvarelView.GetRow(aEventArgs.FocusedRowHandle),
			                  (DataPortableBusinessObject)_renvarelView.GetRow(aEventArgs.PrevFocusedRowHandle));
		}//RenvarelViewFocusedRowChanged

		/// <summary>
		/// The event of the new row has been added.
		/// </summary>
		/// <param name="aSender">The event sender</param>
		/// <param name="aEventArgs"> Event informer</param>
		private void RenvarelViewInitNewRow(object aSender, InitNewRowEventArgs aEventArgs)
		{}//RenvarelViewInitNewRow

		/// <summary>
		/// Exception during the row changing
		/// </summary>
		/// <param name="aSender">The event sender</param>
		/// <param name="aEventArgs">Exception Infomer</param> 
		private void RenvarelViewInvalidRowException(object aSender, InvalidRowExceptionEventArgs aEventArgs)
		{
			// Warnings are suppressed with no message shown.
			if (aEventArgs.Exception is WarningException)
			{
				aEventArgs.ExceptionMode = ExceptionMode.NoAction;
			}
			else if (aEventArgs.Exception is ExceptionFramework)
			{
				DataPortableBusinessObject dpbo = (DataPortableBusinessObject)_renvarelView.GetRow(_renvarelView.FocusedRowHandle);

				// When the object carries its own per-field errors, they are shown on the matching
				// columns and the grid's message is suppressed.
				if (dpbo.HasErrors)
				{
					foreach (DictionaryEntry info in dpbo.ErrorMessagesGet())
						_renvarelView.SetColumnError(_renvarelView.Columns[(string)info.Key], (string)info.Value);
					aEventArgs.ExceptionMode = ExceptionMode.NoAction;
				}
				else
				{
					StringBuilder sbError = new StringBuilder();

					foreach (string error in SystemUtils.ExceptionProcess((ExceptionFramework)aEventArgs.Exception))
					{
						sbError.Append(error);
						// Each message is followed by "\n\r" to separate it from the next.
						sbError.Append("\n\r");
					}
					aEventArgs.ErrorText = sbError.ToString();
				}
			}
			else
				aEventArgs.ErrorText = aEventArgs.Exception.Message;
		}//RenvarelViewInvalidRowException

		/// <summary>
		/// The event of the necessity in the showing the context Pop-up menu
		/// </summary>
		/// <param name="aSender">The event sender</param>
		/// <param name="aEventArgs"> Event informer</param>
		private void RenvarelViewMouseUp(object aSender, MouseEventArgs aEventArgs)
		{
			if (aEventArgs.Button == MouseButtons.Right && ConfigurationGrid.Popup != null)
			{
				// The popup menu cannot be created without a BarManager.
				if (BarManager == null)
				{ throw new ExceptionFramework("BarManager must be set in the case if popup is used. One way is to call Initialize() - it will set ModuleShowInfo property", ExceptionKind.FrameworkError); }

				// A new menu is built on each right-click. It is kept in _popupMenu so
				// RenvarelViewDisposed can hide it.
				_popupMenu = new PopupMenu(BarManager);
				_popupMenu.AddItems(PopupItemsGet());
				_popupMenu.ShowPopup(BarManager, PointToScreen(new Point(aEventArgs.X, aEventArgs.Y)));
			}//if (aEventArgs.Button == MouseButtons.Right && ConfigurationGrid.Popup != null)
		}//RenvarelViewMouseUp

		/// <summary>
		/// The grid data has been refreshed
		/// </summary>
		/// <param name="aSender">The event sender</param>
		/// <param name="aEventArgs"> Event informer</param>
		private void RenvarelViewRefreshed(object aSender, EventArgs aEventArgs)
		{ OnEventRowChanged(CurrentBusinessObject, null); }//RenvarelViewRefreshed

		/// <summary>
		/// The row's BO no longer exists
		/// </summary>
		/// <param name="aSender">The event sender</param>
		/// <param name="aEventArgs"> Event informer</param>
		private void RenvarelViewEventRowDeleted(object aSender, EventArgs aEventArgs)
		{
			// The user is told the object no longer exists, then the collection is refreshed.
			AdvancedMessageBox.Show(this, ResourceUtils.StringGet(BusinessObjectRENVAREL_Message_BODoesNotExist, Assembly.GetExecutingAssembly()),
			                        null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			((IActionListener)this).ActionPerform(FixedCommand.Refresh, null);
		}//RenvarelViewEventRowDeleted

		/// <summary>
		/// Validating the current row
		/// </summary>
		/// <param name="aSender">The event sender</param>
		/// <param name="aEventArgs"> Event informer</param>
		private void RenvarelViewValidateRow(object aSender, ValidateRowEventArgs aEventArgs)
		{
			// Errors from an earlier validation are cleared first, so columns that are now valid
			// lose their marks.
			_renvarelView.ClearColumnErrors();

			DataPortableBusinessObject dpbo = (DataPortableBusinessObject)aEventArgs.Row;

			if (! RenvarelValidateRow(dpbo, aEventArgs.RowHandle))
			{
				aEventArgs.Valid = false;

				foreach (DictionaryEntry info in dpbo.ErrorMessagesGet())
					_renvarelView.SetColumnError(_renvarelView.Columns[(string)info.Key], (string)info.Value);
			}
		}//RenvarelViewValidateRow
		#endregion //Event catchers

		#region Auto-generated part
		private void InitializeComponent()
		{
			#region Component declaring
			//
			// _renvarelGrid
			//
			this._renvarelGrid = new RENVARELGrid();
			//
			// _renvarelView
			//
			this._renvarelView = new RENVARELView();
			((System.ComponentModel.ISupportInitialize)this._renvarelGrid).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._renvarelView)).BeginInit();
			this.SuspendLayout();
			//
			// _renvarelGrid
			//
			this._renvarelGrid.Dock = DockStyle.Fill;
			this._renvarelGrid.EmbeddedNavigator.Buttons.Append.Visible = false;
			this._renvarelGrid.EmbeddedNavigator.Buttons.Remove.Visible = false;
			this._renvarelGrid.EmbeddedNavigator.Name = "";
			this._renvarelGrid.EmbeddedNavigator.TextLocation = NavigatorButtonsTextLocation.Center;
			this._renvarelGrid.Location = new Point(0, 0);
			this._renvarelGrid.MainView = this._renvarelView;
			this._renvarelGrid.Name = "_renvarelGrid";
			this._renvarelGrid.Size = new System.Drawing.Size(248, 152);
			this._renvarelGrid.TabIndex = 8;
			this._renvarelGrid.ViewCollection.AddRange(new BaseView[] { this._renvarelView });
			this._renvarelGrid.MouseMove += new MouseEventHandler(RenvarelGridMouseMove);
			this._renvarelGrid.DragOver += new DragEventHandler(RenvarelGridDragOver);
			this._renvarelGrid.DragDrop += new DragEventHandler(RenvarelGridDragDrop);
			//
			// _renvarelView
			//
			this._renvarelView.GridControl = this._renvarelGrid;
			this._renvarelView.Name = "_renvarelView";
			this._renvarelView.OptionsCustomization.AllowGroup = false;
			this._renvarelView.OptionsDetail.AllowZoomDetail = false;
			this._renvarelView.OptionsDetail.EnableMasterViewMode = false;
			this._renvarelView.OptionsDetail.ShowDetailTabs = false;
			this._renvarelView.OptionsDetail.SmartDetailExpand = false;
			this._renvarelView.OptionsDetail.SmartDetailExpandButtonMode = DetailExpandButtonMode.AlwaysEnabled;
			this._renvarelView.OptionsMenu.EnableColumnMenu = false;
			this._renvarelView.OptionsMenu.EnableFooterMenu = false;
			this._renvarelView.OptionsMenu.EnableGroupPanelMenu = false;
			this._renvarelView.OptionsNavigation.AutoFocusNewRow = true;
			this._renvarelView.OptionsSelection.EnableAppearanceHideSelection = false;
			this._renvarelView.OptionsView.RowAutoHeight = true;
			this._renvarelView.OptionsView.ShowDetailButtons = false;
			this._renvarelView.OptionsView.ShowGroupPanel = false;
			this._renvarelView.EventCellValueChanging += new EventHandler<ChangingEventArgs>(RenvarelView_EventCellValueChanging);
			this._renvarelView.CellValueChanging += new CellValueChangedEventHandler(RenvarelViewCellValueChanging);
			this._renvarelView.DoubleClick += new EventHandler(RenvarelViewDoubleClick);
			this._renvarelView.Disposed += new EventHandler(RenvarelViewDisposed);
			this._renvarelView.FocusedRowChanged += new FocusedRowChangedEventHandler(RenvarelViewFocusedRowChanged);
			this._renvarelView.InitNewRow += new InitNewRowEventHandler(RenvarelViewInitNewRow);
			this._renvarelView.InvalidRowException += new InvalidRowExceptionEventHandler(RenvarelViewInvalidRowException);
			this._renvarelView.MouseUp += new MouseEventHandler(RenvarelViewMouseUp);
			this._renvarelView.ValidateRow += new ValidateRowEventHandler(RenvarelViewValidateRow);
			this._renvarelView.EventRefreshed += RenvarelViewRefreshed;
			this._renvarelView.EventRowDeleted += RenvarelViewEventRowDeleted;
			//
			// BusinessCollectionRENVAREL
			//
			this.Controls.Add(this._renvarelGrid);
			this.Name = "BusinessCollectionRENVAREL";
			this.Size = new System.Drawing.Size(248, 172);
			this.Controls.SetChildIndex(this._renvarelGrid, 0);
			((System.ComponentModel.ISupportInitialize)this._renvarelGrid).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._renvarelView)).EndInit();
			this.ResumeLayout(false);
			#endregion //Component declaring
		}
		#endregion //Auto-generated part

		#region Overridden routines
		/// <summary>
		/// Cancels the suppressing of grid validation
		/// </summary>
		protected override void AfterEditFormOpen()
		{
			// Re-enables grid validation after the edit form has opened.
			_renvarelGrid.ValidationSuppress = false;
		}//AfterEditFormOpen

		/// <summary>
		/// Changing the suppressing of grid validation
		/// </summary>
		protected override void BeforeEditFormOpen()
		{
			// Grid validation is suppressed while the edit form is opening.
			_renvarelGrid.ValidationSuppress = true;
		}//BeforeEditFormOpen

		/// <summary>
		/// Setting changed value of the cell row
		/// </summary>
		/// <param name="aChangedData">The changed row cells collection</param>
		protected override void ChangedDataSet(NameValueCollectionEx aChangedData)
		{
			// int.MinValue is the grid's invalid row handle, meaning no row is focused.
			if (_renvarelView.FocusedRowHandle == int.MinValue)
				return;

			// Values are matched to columns by column Name, not FieldName; keys with no matching
			// column are ignored, and only the first column with a given name receives the value.
			foreach (DictionaryEntry member in aChangedData)
			{
				foreach (GridColumn column in _renvarelView.Columns)
				{
					if (column.Name == (string)member.Key)
					{
						_renvarelView.SetRowCellValue(_renvarelView.FocusedRowHandle, column, member.Value);
						break;
					}
				}//foreach (GridColumn column in _renvarelView.Columns)
			}//foreach (DictionaryEntry member in aChangedData)
		}//ChangedDataSet

		/// <summary>
		/// Determines the current grid BO
		/// </summary>
		/// <returns>The current grid BO</returns>
		protected override IBusinessObject CurrentBusinessObjectGet()
		{ return _renvarelView.CurrentBusinessObjectGet(); }//CurrentBusinessObjectGet

		/// <summary>
		/// Determines the current BO for the necessity of the command
		/// </summary>
		/// <param name="aCommandType">The current command type</param>
		/// <returns>The current grid BO for the necessity of command</returns>
		protected override IBusinessObject CurrentBusinessObjectForCommandGet(FixedCommand aCommandType)
		{
			switch (aCommandType)
			{
				case FixedCommand.New:
					{
						_renvarelView.AddNewRow();
						break;
					}//Запись о новом элементе
				// The current object is captured before AddNewRow because AutoFocusNewRow moves
				// focus to the new row; the new row is then initialized from the captured object.
				case FixedCommand.Clone:
					{
						IBusinessObject boCurrent = CurrentBusinessObjectGet();
						_renvarelView.AddNewRow();
						IBusinessObject bo = (IBusinessObject)_renvarelView.GetRow(_renvarelView.FocusedRowHandle);

						bo.Initialize(boCurrent);
						return bo;
					}
			}

			// For FixedCommand.New this returns the row just added, since AutoFocusNewRow focuses
			// it.
			return CurrentBusinessObjectGet();
		}//CurrentBusinessObjectForCommandGet

		/// <summary>
		/// Determines the current grid row cells
		/// </summary>
		/// <returns>The current grid row cells collection</returns>
		protected override NameValueCollectionEx DisplayDataGet()
		{
			if (_renvarelView.FocusedRowHandle == int.MinValue)
				return new NameValueCollectionEx(0);
			else
				return DisplayDataGet(_renvarelView.FocusedRowHandle);
		}//DisplayDataGet

		/// <summary>
		/// Determines the current grid cells of the row by its handle
		/// </summary>
		/// <param name="aRowHadle">The row handle</param>
		/// <returns>The current grid row cells collection</returns>
		protected override NameValueCollectionEx DisplayDataGet(int aRowHadle)
		{
			NameValueCollectionEx ahCells = new NameValueCollectionEx(_renvarelView.Columns.Count);

			foreach (GridColumn column in _renvarelView.Columns)
			{
				// Read-only columns are skipped, so the collection can hold fewer entries than its
				// initial capacity. Keys are column Names, the same keys ChangedDataSet matches
				// against.
				if (! column.ReadOnly)
					ahCells.Add(column.Name, _renvarelView.GetRowCellValue(aRowHadle, column));
			}//foreach (GridColumn column in _renvarelView.Columns)

			return ahCells;
		}//DisplayDataGet

		/// <summary>
		/// Resources cleaning
		/// </summary>
		/// <param name="aDisposing">Automatic disposing</param>
		protected override void Dispose(bool aDisposing)
		{
			#region Dispose
			if (aDisposing)
			{
				// These unsubscriptions mirror the subscriptions made in InitializeComponent. Each
				// new delegate compares equal to the one that was attached.
				_renvarelView.EventCellValueChanging -= new EventHandler<ChangingEventArgs>(RenvarelView_EventCellValueChanging);
				_renvarelView.CellValueChanging -= new CellValueChangedEventHandler(RenvarelViewCellValueChanging);
				_renvarelView.Disposed -= new EventHandler(RenvarelViewDisposed);
				_renvarelView.DoubleClick -= new EventHandler(RenvarelViewDoubleClick);
				_renvarelView.FocusedRowChanged -= new FocusedRowChangedEventHandler(RenvarelViewFocusedRowChanged);
				_renvarelView.InitNewRow -= new InitNewRowEventHandler(RenvarelViewInitNewRow);
				_renvarelView.InvalidRowException -= new InvalidRowExceptionEventHandler(RenvarelViewInvalidRowException);
				_renvarelView.MouseUp -= new MouseEventHandler(RenvarelViewMouseUp);
				_renvarelView.ValidateRow -= new ValidateRowEventHandler(RenvarelViewValidateRow);
				_renvarelView.EventRefreshed -= RenvarelViewRefreshed;
				_renvarelView.EventRowDeleted -= RenvarelViewEventRowDeleted;
				_renvarelGrid.MouseMove -= new MouseEventHandler(RenvarelGridMouseMove);
				_renvarelGrid.DragOver -= new DragEventHandler(RenvarelGridDragOver);
				_renvarelGrid.DragDrop -= new DragEventHandler(RenvarelGridDragDrop);
			}//if (aDisposing)
			#endregion //Dispose

			base.Dispose(aDisposing);
		}//Dispose

		protected override void RENVARELLanguageUpdate()
		{
			base.RENVARELLanguageUpdate();
			((IMultiLanguage)_renvarelView).LanguageUpdate();

			if (DataSource != null)
			{
				_renvarelView.DropDownsUpdate(DataSource);

				// Rows are repainted only when the item type implements IMultiLanguage, since only
				// then do their displayed texts depend on the language.
				if (typeof(IMultiLanguage).IsAssignableFrom(DataSource.ItemType))
					{ _renvarelView.RefreshData(); }
			}//if (DataSource != null)
		}//RENVARELLanguageUpdate

		/// <summary>
		/// The row deleting
		/// </summary>
		/// <returns>the deleted BO</returns>
		protected override IBusinessObject OnDeleteCommand()
		{
			// Pending edits of the focused row are discarded before the row is deleted.
			_renvarelView.CancelUpdateCurrentRow();

			int rowHandle = _renvarelView.FocusedRowHandle;
			DataPortableBusinessObject bo = (DataPortableBusinessObject)_renvarelView.GetRow(rowHandle);

			// Deferred-deletable objects are only removed from the view. Other objects are also
			// removed from the data source by ID when they are marked deleted and still present
			// there.
			if (bo is IDeferredDeletableObject)
			{ _renvarelView.DeleteRow(rowHandle); }
			else
			{
				_renvarelView.DeleteRow(rowHandle);

				if (bo.IsDeleted && DataSource.Contains(bo.ID))
				{ DataSource.Remove(bo.ID); }
			}

			_renvarelView.RefreshData();

			return bo;
		}//OnDeleteCommand

		/// <summary>
		/// Finishing of the editing current row
		/// </summary>
		/// <param name="aBusinessObject">Current editing row BO</param>
		/// <param name="aChanged">The BO changing flag</param>
		/// <param name="aCreated">The BO creation flag</param>
		protected override void OnEditFinish(IBusinessObject aBusinessObject, bool aChanged, bool aCreated)
		{
			#region Финализация редактирования
			// The row-changed handler is detached while the row is refreshed and its edit
			// cancelled, so focus moves caused by those calls do not each raise OnEventRowChanged;
			// a single notification is raised manually below instead.
			_renvarelView.FocusedRowChanged -= new FocusedRowChangedEventHandler(RenvarelViewFocusedRowChanged);
			//Вместо _renvarelView.RefreshData(); поскольку _renvarelView.RefreshData() - таблица качается
			int rowHandle = _renvarelView.FocusedRowHandle;

			_renvarelView.RefreshRow(rowHandle);

			// Pending edits are cancelled when the view still has rows or the finished object is
			// new.
			if (_renvarelView.RowCount > 0 || aBusinessObject.IsNew)
			{ _renvarelView.CancelUpdateCurrentRow(); }

			// The handler is reattached before the manual raise, so the view's later focus changes
			// are reported again.
			_renvarelView.FocusedRowChanged += new FocusedRowChangedEventHandler(RenvarelViewFocusedRowChanged);

			// The row-changed event is raised only when focus actually moved during the refresh,
			// passing the handle focused before it and the one focused now.
			if (rowHandle != _renvarelView.FocusedRowHandle)
			{ RenvarelViewFocusedRowChanged(_renvarelView, new FocusedRowChangedEventArgs(rowHandle, _renvarelView.FocusedRowHandle)); }

			if (aCreated)
			{ EventObjectAddedRaise(aBusinessObject); }
			#endregion //Финализация редактирования
		}//OnEditFinish

		/// <summary>
		/// The data structure initialization and preparation
		/// </summary>
		protected override void Prepare()
		{
			base.Prepare();
			_renvarelView.ItemType = DataSource.ItemType;
			int line = 0;

			try
			{
				#region Grid data dynamic configuration and settings adjustment
				line = 1;

				#region Настройка и установка источника данных
				// A row still being edited is cancelled before rebinding.
				if (_renvarelView.IsEditing)
				{
					line = 2;
					_renvarelView.CancelUpdateCurrentRow();
				}

				line = 3;
				_renvarelView.BeginUpdate();
				line = 4;
				_renvarelView.ReadOnly = ReadOnly;
				line = 5;

				// The full view setup runs only when the business object type changed; for the
				// same type, only lookups and read-only state are refreshed.
				if (IsDataSourceTypeChanged)
				{
					#region Changed BO type
					line = 6;
					_renvarelView.Configuration = ConfigurationGrid;
					line = 7;
					_renvarelView.ViewInit(DataSource, Actions, EventLookupPrepareDelegate);
					#endregion //Changed BO type
				}
				else
				{
					#region Same BO type
					line = 8;
					_renvarelView.LooukupsAndReadonlyUpdate(DataSource);
					#endregion //Same BO type
				}

				line = 9;

				FocusedRowChangedEventHandler eventRowChanged = new FocusedRowChangedEventHandler(RenvarelViewFocusedRowChanged);

				line = 10;

				ValidateRowEventHandler eventValidateRow = new ValidateRowEventHandler(RenvarelViewValidateRow);

				line = 11;
				// The row-changed handler is removed while the data source is replaced and bound.
				// A new delegate over the same method and target compares equal, so this removes
				// the handler attached in InitializeComponent.
				_renvarelView.FocusedRowChanged -= eventRowChanged;
				line = 12;
				_renvarelGrid.DataSource = DataSource;
				line = 13;
				// Dropping is allowed only when the configuration permits it and the control is
				// not read-only, the same rule RenvarelGridDragOver applies per drag.
				_renvarelGrid.AllowDrop = ConfigurationGrid.AllowDrop && ! ReadOnly;
				line = 14;
				_renvarelGrid.DataBind();
				line = 15;
				_renvarelView.FocusedRowChanged += eventRowChanged;
				line = 16;
				_renvarelView.BestFitColumns();
				line = 17;
				_renvarelView.RefreshData();
				#endregion //Настройка и установка источника данных

				line = 255;
				#endregion //Grid data dynamic configuration and settings adjustment
			}
			catch (Exception error)
			{ throw new ExceptionFramework(string.Format("Unexpected exception in BusinessCollectionRENVAREL.Prepare(), line 0x{0:X2}", line), error, ExceptionKind.FrameworkError); }
			finally
			{ _renvarelView.EndUpdate(); }

			// Raised once after EndUpdate with int.MinValue as the previous handle, because the
			// handler was detached while the data source was rebound and no row-changed event was
			// delivered during binding.
			RenvarelViewFocusedRowChanged(_renvarelView, new FocusedRowChangedEventArgs(int.MinValue, _renvarelView.FocusedRowHandle));
		}//Prepare

		/// <summary>
		/// The cleaning read-only the grid
		/// </summary>
		/// <param name="aReadOnly">The read-only flag</param>
		protected override void ReadOnlyChanged(bool aReadOnly)
		{
			base.ReadOnlyChanged(aReadOnly);
			_renvarelView.ReadOnly = aReadOnly;
		}//ReadOnlyChanged

		/// <summary>
		/// The control handling the keyboard
		/// </summary>
		protected override INavigatableControl NavigatableControl
		{ get { return _renvarelGrid; } }
		#endregion //Overridden routines

		#region Properties
		private static readonly object _EventCellValueChanging = new object();
		public event EventHandlerCellValueChanging EventCellValueChanging
		{
			add { Events.AddHandler(_EventCellValueChanging, value); }
			remove { Events.RemoveHandler(_EventCellValueChanging, value); }
		}//EventCellValueChanging
		#endregion //Properties

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public BusinessCollectionRENVAREL()
			: base()
		{
			InitializeComponent();
			// Forces the grid to initialize immediately, so the view and its columns can be used
			// before the control is shown.
			_renvarelGrid.ForceInitialize();
		}//public BusinessCollectionRENVAREL

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aConfigurationFile">RENVAREL configuration file</param>
		public BusinessCollectionRENVAREL(string aConfigurationFile, Assembly aResourceAssembly)
			: this()
		{
			// Chaining to this() guarantees _renvarelView exists before the ResourceAssembly
			// setter writes to it.
			ConfigurationFile = aConfigurationFile;
			ResourceAssembly = aResourceAssembly;
		}//public BusinessCollectionRENVAREL
		#endregion //Constructor

		#region Working routines
		/// <summary>
		/// Selects the BO in the grid
		/// </summary>
		/// <param name="aBusinessObject">The searching BO</param>
		public void BusinessObjectSelect(IBusinessObject aBusinessObject)
		{
			if (aBusinessObject == null)
			{ BusinessObjectSelect((int?)null); }
			else
			{ BusinessObjectSelect(aBusinessObject.ID); }//if (aBusinessObject == null)
		}//BusinessObjectSelect

		/// <summary>
		/// Selects the BO in the grid
		/// </summary>
		/// <param name="aBusinessObjectID">The ID of the searching BO</param>
		public void BusinessObjectSelect(int? aBusinessObjectID)
		{ _renvarelView.FocusedRowSet(aBusinessObjectID); }//BusinessObjectSelect

		/// <summary>
		/// Changes a visibility of a grid column
		/// </summary>
		/// <param name="aColumnName">Name of the column in grid</param>
		/// <param name="aVisible">Visibility flag</param>
		public void ColumnVisibleSet(string aColumnName, bool aVisible)
		{
			GridColumn column = _renvarelView.Columns.ColumnByName(aColumnName);

			if (column != null)
			{ column.Visible = aVisible; }
		}//ColumnVisibleSet

		/// <summary>
		/// Refreshes the cells of the current grid row
		/// </summary>
		public void CurrentRowRefresh()
		{
			_renvarelView.RefreshRow(_renvarelView.FocusedRowHandle);
		}//CurrentRowRefresh

		/// <summary>
		/// Unbinds a grid
		/// </summary>
		public override void DataUnbind()
		{
			base.DataUnbind();
			// The configuration and columns are cleared so the next binding sets up the view
			// again.
			_renvarelView.Configuration = null;

			if (_renvarelView.Columns != null)
				_renvarelView.Columns.Clear();
		}//DataUnbind
		#endregion //Working routines

		#region Properties
		public override Assembly ResourceAssembly
		{
			get { return base.ResourceAssembly; }

			// The same assembly is assigned to both the view and the base class.
			set { base.ResourceAssembly = _renvarelView.ResourceAssembly = value; }
		}//ResourceAssembly

		/// <summary>
		/// The index of the selected grid row 
		/// </summary>
		[Browsable(false)]
		public int SelectedRowIndex
		{
			// This is the focused row handle rather than a positional index; special rows such as
			// the new-item row have negative handles.
			get { return _renvarelView.FocusedRowHandle; }

			set { _renvarelView.FocusedRowHandle = value; }
		}//SelectedRowIndex
		#endregion //Properties
	}//public sealed class BusinessCollectionRENVAREL : BusinessCollectionRENVARELBase
}//namespace FormsFramework.Windows.Forms.RENVAREL
