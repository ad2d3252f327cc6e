/*
 * Creates the framework's bar items, all with one resource assembly, and remembers each in _Items.
 * One LanguageUpdate call then refreshes all their texts, and Dispose frees them all.
 * BarItemDispose removes a single item from the list before disposing it, so later updates and
 * Dispose skip it. The BarManager given to the constructor is only kept and exposed here.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DevExpress.XtraBars;
using FormsFramework.Common;

namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// Holds the BarManager of a form or control, creates its bar items with texts from the resource assembly,
	/// updates their language and disposes them.
	/// </summary>
	public class BarManagerHolder : IBarManagerHolder, IMultiLanguage, IDisposable
	{
		#region Fields

		private readonly BarManager _BarManager;
		private readonly List<BarItem> _Items = new List<BarItem>();
		private readonly Assembly _ResourceAssembly;

		#endregion

		#region Constructor

		public BarManagerHolder(BarManager aBarManager, Assembly aResourceAssembly)
		{
			_BarManager = aBarManager;
			_ResourceAssembly = aResourceAssembly;
		}

		#endregion

		#region Properties

		public BarManager BarManager
		{
			get { return _BarManager; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// The only way items enter _Items; each create method goes through it.
		/// </summary>
		private T ItemAdd<T>(T aItem) where T : BarItem
		{
			_Items.Add(aItem);
			return aItem;
		}

		public AdvancedBarSubItem AdvancedBarSubItemCreate()
		{
			return ItemAdd(new AdvancedBarSubItem(_ResourceAssembly));
		}

		public AdvancedBarButtonItem AdvancedBarButtonItemCreate()
		{
			return ItemAdd(new AdvancedBarButtonItem(_ResourceAssembly));
		}

		public AdvancedBarEditItem AdvancedBarEditItemCreate()
		{
			return ItemAdd(new AdvancedBarEditItem(_ResourceAssembly));
		}

		public void BarItemDispose(BarItem aBarItem)
		{
			_Items.Remove(aBarItem);
			aBarItem.Dispose();
		}

		public void Dispose()
		{
			foreach (BarItem rItem in _Items)
				rItem.Dispose();
			// Emptying the list makes a second Dispose do nothing.
			_Items.Clear();
		}

		#endregion

		#region IMultiLanguage

		/// <summary>
		/// The cast holds because _Items only ever gets the three Advanced item types, each an
		/// IMultiLanguage.
		/// </summary>
		void IMultiLanguage.LanguageUpdate()
		{
			foreach (BarItem rItem in _Items)
				((IMultiLanguage)rItem).LanguageUpdate();
		}

		Assembly IMultiLanguage.ResourceAssembly
		{
			get { return _ResourceAssembly; }
		}

		#endregion
	}
}
