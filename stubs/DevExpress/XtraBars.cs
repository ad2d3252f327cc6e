// Plain stand-in for DevExpress (not DevExpress code): bar items are ToolStrip menu items, a popup menu is a ContextMenuStrip.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
	public class BarManager : Component
	{
	}

	public class BarItem : ToolStripMenuItem
	{
		public event ItemClickEventHandler ItemClick;

		protected override void OnClick(EventArgs aEventArgs)
		{
			base.OnClick(aEventArgs);
			if (ItemClick != null)
				ItemClick(this, new ItemClickEventArgs());
		}
	}

	public class BarButtonItem : BarItem
	{
	}

	public class BarSubItem : BarItem
	{
	}

	public class BarEditItem : BarItem
	{
	}

	public class PopupMenu : ContextMenuStrip
	{
		public PopupMenu(BarManager aManager)
		{
		}

		public void AddItem(BarItem aItem)
		{
			Items.Add(aItem);
		}

		public void ShowPopup(BarManager aManager, Point aScreenPoint)
		{
			Show(aScreenPoint);
		}
	}

	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	/// <summary>
	/// Here the args carry nothing, unlike DevExpress, where they give the clicked Item and its
	/// Link.
	/// </summary>
	public class ItemClickEventArgs : EventArgs
	{
	}
}
