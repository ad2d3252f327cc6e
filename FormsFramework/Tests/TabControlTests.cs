/*
 * Tests for AdvancedTabControl, AdvancedTabbedMdiManager and BarManagerHolder. Tabs is a subclass
 * that raises mouse-up events directly and reads the private popup field, so header hiding and the
 * right-click menu can be checked without real mouse input. The MDI test compares the manager's
 * client bounds with the MdiClient of its parent form. The holder test creates bar items through
 * the holder, checks their resource texts and LanguageUpdate, and checks that the holder disposes
 * the items it created.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using FormsFramework.Common;
using FormsFramework.Windows.Forms;
using NUnit.Framework;

namespace FormsFramework.Tests
{
	[TestFixture, Apartment(ApartmentState.STA)]
	public class TabControlTests
	{
		private sealed class Tabs : AdvancedTabControl
		{
			/// <summary>
			/// The event is raised at (20, 10) with one click, close enough to the top to land on
			/// the tab header.
			/// </summary>
			public void MouseUpAt(MouseButtons aButton) { OnMouseUp(new MouseEventArgs(aButton, 1, 20, 10, 0)); }

			/// <summary>The popup menu the control builds on demand (private).</summary>
			public PopupMenu Popup { get { return (PopupMenu)typeof(AdvancedTabControl).GetField("_PopupMenu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this); } }
		}

		[Test]
		public void AdvancedTabControl_HeaderToggles_AndTheRightClickPopupClosesThePage()
		{
			Tabs tabs = new Tabs();
			tabs.Dock = DockStyle.Fill;
			tabs.TabPages.Add("Mail");
			tabs.TabPages.Add("Log");
			int closes = 0;
			tabs.EventPageCloseClick += delegate { closes++; };
			using (Form form = new Form())
			{
				form.Controls.Add(tabs);
				form.Show();
				// The page top is recorded with the header shown; hiding the header must move it
				// up, and showing it again must restore the exact value.
				int pageTop = tabs.DisplayRectangle.Top;
				tabs.ShowTabHeader = TabHeaderShow.False;
				Assert.Less(tabs.DisplayRectangle.Top, pageTop);
				tabs.ShowTabHeader = TabHeaderShow.True;
				Assert.AreEqual(pageTop, tabs.DisplayRectangle.Top);

				// While ShowPopupMenu is false, a right click builds no popup.
				tabs.MouseUpAt(MouseButtons.Right);
				Assert.IsNull(tabs.Popup, "no popup unless ShowPopupMenu");
				tabs.ShowPopupMenu = true;
				// With the menu enabled, a left click still builds nothing; only the right click
				// at 974 creates the popup and shows it.
				tabs.MouseUpAt(MouseButtons.Left);
				Assert.IsNull(tabs.Popup);
				tabs.MouseUpAt(MouseButtons.Right);
				Assert.IsTrue(tabs.Popup.Visible);
				ToolStripItem close = tabs.Popup.Items[0];
				Assert.AreEqual("Close", close.Text);
				// The popup's first item is "Close", and clicking it raises EventPageCloseClick
				// exactly once.
				close.PerformClick();
				Assert.AreEqual(1, closes);
				tabs.Popup.Close();
				form.Close();
			}
		}

		[Test]
		public void AdvancedTabbedMdiManager_ClientBoundsIsTheAreaOfTheMdiChildren()
		{
			using (Form parent = new Form())
			using (AdvancedTabbedMdiManager manager = new AdvancedTabbedMdiManager())
			{
				parent.IsMdiContainer = true;
				parent.ClientSize = new Size(400, 300);
				manager.MdiParent = parent;
				parent.Show();
				Form child = new Form();
				child.MdiParent = parent;
				child.Show();

				// Single asserts that the parent holds exactly one MdiClient; the manager's
				// ClientBounds must equal its client rectangle and must not be empty.
				MdiClient client = parent.Controls.OfType<MdiClient>().Single();
				Assert.AreEqual(client.ClientRectangle, manager.ClientBounds);
				Assert.IsFalse(manager.ClientBounds.IsEmpty);
				parent.Close();
			}
		}

		[Test]
		public void BarManagerHolder_ItemsTakeResourceTextsFollowLanguageUpdateAndAreDisposed()
		{
			BarManager manager = new BarManager();
			using (PopupMenu menu = new PopupMenu(manager))
			{
				// The holder is given the test assembly, and the three resource ids below resolve
				// to the texts asserted at 1028 and 1031.
				BarManagerHolder holder = new BarManagerHolder(manager, typeof(TabControlTests).Assembly);
				AdvancedBarButtonItem save = holder.AdvancedBarButtonItemCreate();
				AdvancedBarSubItem sub = holder.AdvancedBarSubItemCreate();
				AdvancedBarEditItem edit = holder.AdvancedBarEditItemCreate();
				save.ResourceID = "Menu_Save";
				sub.ResourceID = "Label_Name";
				edit.ResourceID = "Filter_Text";
				int clicks = 0;
				save.ItemClick += delegate { clicks++; };
				menu.AddItem(save);
				menu.AddItem(sub);
				menu.AddItem(edit);
				// The menu is shown before the click, so PerformClick runs on an item that is on
				// screen.
				menu.ShowPopup(manager, new Point(10, 10));

				save.PerformClick();
				Assert.AreEqual(1, clicks);
				Assert.AreEqual("Save", save.Text);
				save.Text = sub.Text = edit.Text = "changed";
				((IMultiLanguage)holder).LanguageUpdate();
				// One LanguageUpdate on the holder restores the text of every kind of item it
				// created: button, sub item and edit item.
				CollectionAssert.AreEqual(new string[] { "Save", "Name:", "Text files|*.txt" }, new string[] { save.Text, sub.Text, edit.Text });

				// BarItemDispose disposes a single item at once; disposing the holder then
				// disposes the remaining items it created.
				holder.BarItemDispose(edit);
				Assert.IsTrue(edit.IsDisposed);
				holder.Dispose();
				Assert.IsTrue(save.IsDisposed && sub.IsDisposed);
				menu.Close();
			}
		}
	}
}
