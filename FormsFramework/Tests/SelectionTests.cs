/*
 * Tests for two selection controls. OrderedSelectionFromListUC moves items between a list of all
 * items and an ordered list of chosen ones using its buttons ">", ">>", "<", "<<", "Up" and
 * "Down", and reports the ids of the chosen items through SelectionGet. CheckButtonPanel shows one
 * check button per item and keeps a single one selected. Controls are put on a shown 400×200 form,
 * and the list boxes are reached through their private control names.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.CheckButtonFlowPanel;
using FrameworkBase.Exceptions;
using NUnit.Framework;

namespace FormsFramework.Tests
{
	[TestFixture, Apartment(ApartmentState.STA)]
	public class SelectionTests
	{
		/// <summary>
		/// CAPTIONS and IDS are parallel: the caption at an index is shown for the id at the same
		/// index, and Initialize rejects arrays of different lengths.
		/// </summary>
		private static readonly string[] CAPTIONS = { "Name", "City", "Phone", "E-mail" };
		private static readonly string[] IDS = { "name", "city", "phone", "email" };

		private static Form FormShow(Control aControl)
		{
			Form rForm = new Form();
			rForm.ClientSize = new Size(400, 200);
			rForm.Controls.Add(aControl);
			rForm.Show();
			return rForm;
		}

		private static ListBoxControl List(OrderedSelectionFromListUC aSelection, string aName)
		{
			// Looks the child up by its name, so renaming "_lbAll" or "_lbSelected" inside the
			// control makes this cast fail on null.
			return (ListBoxControl)aSelection.Controls[aName];
		}

		[Test]
		public void OrderedSelection_ChooseMoveAndRemove()
		{
			OrderedSelectionFromListUC selection = new OrderedSelectionFromListUC();
			// "city" starts out chosen, and IsDirty stays false until the user changes the
			// selection.
			selection.Initialize(CAPTIONS, IDS, new string[] { "city" });
			using (Form form = FormShow(selection))
			{
				ListBoxControl all = List(selection, "_lbAll"), chosen = List(selection, "_lbSelected");
				Assert.AreEqual("Available:", selection.Controls["_lblAll"].Text);
				Assert.IsFalse(selection.IsDirty);

				// The all-items list still holds every caption, City included, so index 2 is
				// Phone, and ">" appends "phone" after "city".
				all.SelectedIndex = 2;
				Ui.Click(selection, ">");
				CollectionAssert.AreEqual(new string[] { "city", "phone" }, selection.SelectionGet());
				Assert.IsTrue(selection.IsDirty);
				Ui.Click(selection, ">");
				// Index 1 is City, which is already chosen, so ">" adds nothing and no id appears
				// twice.
				all.SelectedIndex = 1;
				Ui.Click(selection, ">");
				CollectionAssert.AreEqual(new string[] { "city", "phone" }, selection.SelectionGet(), "a chosen item is not added twice");

				chosen.SelectedIndex = 1;
				// Up on the second item moves Phone to the top; the second Up at the top changes
				// nothing, and the selection follows the moved item to index 0.
				Ui.Click(selection, "Up");
				Ui.Click(selection, "Up");
				CollectionAssert.AreEqual(new string[] { "phone", "city" }, selection.SelectionGet());
				Assert.AreEqual(0, chosen.SelectedIndex);
				// Down twice brings Phone back to the end and stops there, with Phone still
				// selected.
				Ui.Click(selection, "Down");
				Ui.Click(selection, "Down");
				CollectionAssert.AreEqual(new string[] { "city", "phone" }, selection.SelectionGet());
				Assert.AreEqual("Phone", chosen.SelectedItem.ToString());

				// "<" removes the selected Phone and leaves only city.
				Ui.Click(selection, "<");
				CollectionAssert.AreEqual(new string[] { "city" }, selection.SelectionGet());
				chosen.SelectedIndex = -1;
				Ui.Click(selection, "Down");
				CollectionAssert.AreEqual(new string[] { "city" }, selection.SelectionGet(), "Down with no chosen item moves nothing");
				// ">>" chooses all items in the order of IDS, not in the order they were chosen;
				// "<<" then empties the list.
				Ui.Click(selection, ">>");
				CollectionAssert.AreEqual(IDS, selection.SelectionGet());
				Ui.Click(selection, "<<");
				Assert.IsEmpty(selection.SelectionGet());
				form.Close();
			}
		}

		[Test]
		public void OrderedSelection_NonremovableItemsStaySelected()
		{
			OrderedSelectionFromListUC selection = new OrderedSelectionFromListUC();
			// The fourth argument marks "name" as nonremovable: it is left out of the all-items
			// list, and "<" and "<<" both keep it.
			selection.Initialize(CAPTIONS, IDS, new string[] { "name" }, new string[] { "name" });
			using (Form form = FormShow(selection))
			{
				Assert.AreEqual(3, List(selection, "_lbAll").Items.Count, "a nonremovable item is not offered");
				Ui.Click(selection, "<");
				Ui.Click(selection, "<<");
				CollectionAssert.AreEqual(new string[] { "name" }, selection.SelectionGet());
				Ui.Click(selection, ">>");
				// After ">>" the chosen ids follow IDS order, with the nonremovable "name" first.
				CollectionAssert.AreEqual(IDS, selection.SelectionGet());
				form.Close();
			}
		}

		[Test]
		public void OrderedSelection_CaptionsAndIdsOfDifferentCounts_Throw()
		{
			using (OrderedSelectionFromListUC selection = new OrderedSelectionFromListUC())
				Assert.Throws<ExceptionFramework>(() => selection.Initialize(new string[] { "Name" }, IDS, new string[0]));
		}

		[Test]
		public void CheckButtonPanel_OneButtonAtATimeIsSelected()
		{
			CheckButtonPanel panel = new CheckButtonPanel();
			panel.Size = new Size(300, 40);
			panel.Items.Add(new CheckButtonPanelItem("Day", 1, null));
			panel.Items.Add(new CheckButtonPanelItem("Week", 7, null));
			// The fourth argument false gives a disabled button (Controls[2] below); "Any" carries
			// null as its value.
			panel.Items.Add(new CheckButtonPanelItem("Month", 30, null, false));
			panel.Items.Add(new CheckButtonPanelItem("Any", null, null));
			// DataBind builds the buttons before the panel is shown, one per item in order, so
			// Controls[0] is Day and Controls[1] is Week.
			panel.DataBind();
			int changes = 0;
			panel.EventSelectedItemChenged += delegate { changes++; };
			using (Form form = FormShow(panel))
			{
				CheckButton day = (CheckButton)panel.Controls[0], week = (CheckButton)panel.Controls[1];
				Assert.IsFalse(panel.Controls[2].Enabled);

				// A pixel near the corner of Week is compared before and after the click to see
				// the pressed look.
				Color before = Ui.Paint(week).GetPixel(3, 3);
				Ui.Click(week);
				Assert.AreNotEqual(before, Ui.Paint(week).GetPixel(3, 3), "the chosen button looks pressed");
				Assert.AreEqual(7, panel.SelectedValue);
				Ui.Click(day);
				Assert.AreEqual(1, panel.SelectedValue);
				Assert.IsFalse(week.Checked);
				// Clicking the selected Day again keeps it checked and raises no event, so the
				// count stays at 2 (Week, then Day).
				Ui.Click(day);
				Assert.IsTrue(day.Checked, "clicking the selected button keeps it selected");
				Assert.AreEqual(2, changes);

				// Setting SelectedValue in code checks Week, unchecks Day and raises the event
				// too, making 3.
				panel.SelectedValue = 7;
				Assert.IsTrue(week.Checked);
				Assert.IsFalse(day.Checked);
				Assert.AreEqual(3, changes);
				form.Close();
			}
		}
	}
}
