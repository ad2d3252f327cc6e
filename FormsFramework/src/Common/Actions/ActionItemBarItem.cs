using System;
using System.Text;
using FrameworkBase.Exceptions;
using DevExpress.XtraBars;

namespace FormsFramework.Common.Actions
{
	/// <summary>
	/// The BarItem class encapsulates the common functionality of all
	/// menu items including submenus, ToolBar list items, 
	/// and ToolBar buttons.
	/// </summary>
	public class ActionItemBarItem : ActionItemBase
	{

		/// <summary>
		/// Copies the item's check state to the action first, so the action sees the new state when
		/// it runs.
		/// </summary>
		private	void ItemClick(object aSender, ItemClickEventArgs aEventArgs)
		{
			try
			{
				Action.Selected = Selected;

				ActionPerform();

			}
			catch (Exception e)
			{
				// Wraps the failure with sender and item details; the original exception stays as
				// the inner exception.
				StringBuilder lStringBuilder = new StringBuilder();
				lStringBuilder.AppendLine(@"Error ActionItemBarItem.ItemClick()");
				if (aSender!=null)
					lStringBuilder.AppendLine(@"aSender.GetType() = " + aSender.GetType());
				if (aEventArgs.Item!=null)
				{
					lStringBuilder.AppendLine(@"aEventArgs.Item.GetType() = " + aEventArgs.Item.GetType());
					lStringBuilder.AppendLine(@"aEventArgs.Item.Name = " + aEventArgs.Item.Name);
				}
				lStringBuilder.AppendLine("Action.Key" + this.Action.Key);
				throw new ExceptionFramework(lStringBuilder.ToString(), e);
			}

		}

		private	void OnValueChanged(object aSender, EventArgs aEventArgs)
		{
			// Edit items pass their new EditValue; aSender must be a BarEditItem.
			ActionPerform(((BarEditItem)(aSender)).EditValue);
		}

		/// <summary>
		/// Dispose of resources.
		/// </summary>
		/// <param name="aDisposing">bool value indicating whether this method was called</param>
		protected override void Dispose(bool aDisposing)
		{
			if (aDisposing)
			{
				BarEditItem lBarEditItem = BarItem as BarEditItem;
				// Removal with a new delegate works because delegates compare equal on target and
				// method.
				BarItem.ItemClick -= new ItemClickEventHandler(ItemClick);
				if (lBarEditItem != null)
					lBarEditItem.EditValueChanged -= new EventHandler(OnValueChanged);

			}
			base.Dispose(aDisposing);
		}

		/// <summary>
		/// Creates new instance of <see cref="ActionItemBarItem"/>
		/// </summary>
		/// <param name="aBarItem"><see cref="ActionBase.Control"/></param>
		public ActionItemBarItem(BarItem aBarItem) 
			: base(aBarItem)
		{
			// Used for every item whose static type is BarItem, even when it is a BarEditItem at
			// run time.
			aBarItem.ItemClick += new ItemClickEventHandler(ItemClick);
		}

		/// <summary>
		/// Second method for creating new instance of <see cref="ActionItemBarItem"/> for bar item inherited from <see cref="BarEditItem"/>
		/// </summary>
		/// <param name="aBarItem"><see cref="ActionBase.Control"/></param>
		public ActionItemBarItem(BarEditItem aBarItem) 
			: base(aBarItem)
		{
			// Chosen for BarEditItem; it subscribes only to EditValueChanged, not to ItemClick.
			aBarItem.EditValueChanged += new EventHandler(OnValueChanged);
		}

		/// <summary>
		/// Command button. This parameter is for special cases only. We have to cast it to if we want to use it.
		/// </summary>
		public BarItem BarItem
		{
			get{return (BarItem)(Control);}
		}

		/// <summary>
		/// <see cref="ActionItemBase.Enabled"/>
		/// </summary>
		public override bool Enabled
		{
			get{return BarItem.Enabled;}
			set{BarItem.Enabled = value;}
		}

		/// <summary>
		/// <see cref="ActionItemBase.Selected"/>
		/// </summary>
		public override bool Selected
		{
			get
			{
				// Only a BarButtonItem has a Down state; other items keep the selection in the
				// base.
				return BarItem is BarButtonItem ? ((BarButtonItem)(BarItem)).Down : base.Selected;
			}
			set
			{
				if (BarItem is BarButtonItem)
					((BarButtonItem)(BarItem)).Down = value;
				else
					base.Selected = value;
			}
		}

		/// <summary>
		/// <see cref="ActionItemBase.Visible"/>
		/// </summary>
		public override bool Visible
		{
			// Any visibility other than Never counts as visible; setting true always sets Always.
			get{return !(BarItem.Visibility == BarItemVisibility.Never); }
			set{BarItem.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;}
		}
	}
}
