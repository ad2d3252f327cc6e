using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraTab;
using FormsFramework.Common;
using System.Reflection;
using DevExpress.XtraTab.ViewInfo;


namespace FormsFramework.Windows.Forms
{

	/// <summary>
	/// Custom XtraTabControl.
	/// BarManager property has to be set in file 'Designer.cs'.
	/// </summary>
	[System.ComponentModel.ToolboxItem(true)]
	public class AdvancedTabControl : XtraTabControl, IMultiLanguage
	{
		private const string AdvancedTabControl_PopupMenu_Close = "AdvancedTabControl_PopupMenu_Close";

		private BarManager _BarManager;
		private BarManagerHolder _BarManagerHolder;
		private PopupMenu _PopupMenu;
		private Assembly _ResourceAssembly;
		private bool _ShowPopupMenu = false;

		/// <summary>
		/// Key into the Component.Events list, so a control with no subscribers stores no delegate
		/// for this event.
		/// </summary>
		private static readonly object _EventPageCloseClick = new object();

		/// <summary>
		/// Constructor
		/// </summary>
		public AdvancedTabControl()
		{
			_ResourceAssembly = typeof(AdvancedTabControl).Assembly;
		}

		private void BBIClose_ItemClick(object aSender, ItemClickEventArgs aEventArgs)
		{
			EventPageCloseClickRaise();
		}

		private void EventPageCloseClickRaise()
		{
			// Events returns null for a key that has no handlers, so it is checked before
			// invoking.
			if (Events[_EventPageCloseClick] != null)
				((EventHandler)Events[_EventPageCloseClick])(this, EventArgs.Empty);
		}

		/// <summary>
		/// Popup menu displayed when <see cref="ShowPopupMenu"/> is set to true.
		/// </summary>
		private PopupMenu PopupMenu
		{
			get
			{
				// Built on the first right-click, so BarManager must already be set. The menu
				// stays bound to that BarManager even if the property changes later.
				if (_PopupMenu == null)
				{
					_PopupMenu = new PopupMenu(BarManager);

					AdvancedBarButtonItem lBarButtonItem = BarManagerHolder.AdvancedBarButtonItemCreate();
					lBarButtonItem.ResourceID = AdvancedTabControl_PopupMenu_Close;
					lBarButtonItem.ItemClick += new ItemClickEventHandler(BBIClose_ItemClick);
					_PopupMenu.AddItem(lBarButtonItem);
				}

				return _PopupMenu;
			}
		}

		/// <summary>
		/// Dispose all resources
		/// </summary>
		/// <param name="aDisposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool aDisposing)
		{
			try
			{
				if (aDisposing)
				{
					// Only what was lazily created is disposed. The finally block still runs the
					// base Dispose if either call throws.
					if (_BarManagerHolder != null)
						_BarManagerHolder.Dispose();

					if (_PopupMenu != null)
						_PopupMenu.Dispose();
				}
			}
			finally
			{
				base.Dispose(aDisposing);
			}
		}

		/// <summary>
		/// BarManager. This property has to be set in file 'Designer.cs'.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public virtual BarManager BarManager
		{
			get { return _BarManager; }
			set { _BarManager = value; }
		}

		#region IMultiLanguage

		/// <summary>
		/// Multi-language update method
		/// </summary>
		protected virtual void LanguageUpdate()
		{
			// The holder exists only once the popup menu has been built. Until then there is
			// nothing to update.
			if (_BarManagerHolder != null)
				((IMultiLanguage)_BarManagerHolder).LanguageUpdate();
		}

		#endregion IMultiLanguage

		/// <summary>
		/// Overrides default event
		/// </summary>
		/// <param name="aEventArgs">event paramters</param>
		protected override void OnMouseUp(MouseEventArgs aEventArgs)
		{
			base.OnMouseUp(aEventArgs);

			// The client coordinates of the click are converted to screen coordinates for
			// ShowPopup.
			if (_ShowPopupMenu && aEventArgs.Button == MouseButtons.Right)
					PopupMenu.ShowPopup(BarManager, PointToScreen(new System.Drawing.Point(aEventArgs.X, aEventArgs.Y)));
		}

		#region Properties

		/// <summary>
		/// BarManagerHolder
		/// </summary>
		protected BarManagerHolder BarManagerHolder
		{
			// Created on first use with the BarManager current at that moment. It is not rebuilt
			// if BarManager is reassigned.
			get{return _BarManagerHolder ?? (_BarManagerHolder = new BarManagerHolder(BarManager, ResourceAssembly)); }
		}

		/// <summary>
		/// Assembly with resources about tab pages.
		/// </summary>
		protected System.Reflection.Assembly ResourceAssembly
		{
			get{return _ResourceAssembly;}
			private set{_ResourceAssembly = value;}
		}

		/// <summary>
		/// Indicates if PopupMenu is shown
		/// </summary>
		public bool ShowPopupMenu
		{
			get{return _ShowPopupMenu;}
			set{_ShowPopupMenu = value;}
		}

		/// <summary>
		/// Sets the visibility of the tab headers.
		/// </summary>
        // ReSharper disable InconsistentNaming
		public TabHeaderShow ShowTabHeader
		{
			// Casts both ways between TabHeaderShow and DefaultBoolean, so their underlying values
			// must correspond member by member.
			get{return (TabHeaderShow)base.ShowTabHeader;}
			set{base.ShowTabHeader = (DefaultBoolean)value;}
		}
        // ReSharper restore InconsistentNaming
		#endregion

		/// <summary>
		/// Event for close page action
		/// </summary>
		public event EventHandler EventPageCloseClick
		{
			add { Events.AddHandler(_EventPageCloseClick, value); }
			remove { Events.RemoveHandler(_EventPageCloseClick, value); }
		}

		#region IMultiLanguage Members

		void IMultiLanguage.LanguageUpdate()
		{
			// Layout is suspended while texts change. ResumeLayout(false) skips an immediate
			// layout pass afterwards.
			SuspendLayout();
			try
			{
				LanguageUpdate();
			}
			finally
			{
				ResumeLayout(false);
			}
		}

		Assembly IMultiLanguage.ResourceAssembly
		{
			get { return ResourceAssembly; }
		}

		#endregion IMultiLanguage Members
	}
}
