/*
 * Tests for the AdvancedMessageBox.Show overloads and ErrorShow: which button result comes back,
 * how the caption is built from the owner or the icon, the default button, rejected arguments, the
 * expandable details pane, the check box and the drop-down list. Each test answers the box inside
 * a lambda given to Ui.On, stores what it saw in local variables, and asserts on them after Show
 * returns. Country serves as the item type for the business-collection drop-down, whose entries
 * are shown by their Name.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Business;
using FrameworkBase.Exceptions;
using NUnit.Framework;

namespace FormsFramework.Tests
{
	[TestFixture, Apartment(ApartmentState.STA)]
	public class AdvancedMessageBoxTests
	{
		public class Country
		{
			/// <summary>
			/// Name has a private setter, so a Country keeps the name it was built with; the
			/// drop-down test displays it through the member name "Name".
			/// </summary>
			public Country(string aName) { Name = aName; }
			public string Name { get; private set; }
		}

		[Test]
		public void Show_YesNo_ReturnsTheClickedButtonUnderTheOwnersCaption()
		{
			using (AdvancedForm owner = new AdvancedForm())
			{
				owner.Text = "Files";
				owner.Show();
				string caption = null;
				DialogResult result;
				using (Ui.On<AdvancedMessageBox>(box => { caption = box.Text; Ui.Click(box, "No"); }))
					result = AdvancedMessageBox.Show(owner, "Close the file?", null, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

				Assert.AreEqual(DialogResult.No, result);
				// With an owner and no caption, the box title begins with the owner's text,
				// "Files", followed by " [".
				StringAssert.StartsWith("Files [", caption);
				owner.Close();
			}
		}

		[Test]
		public void Show_WithoutOwnerOrCaption_CaptionAndIconFollowTheIcon()
		{
			string[] captions = new string[2];
			Image image = null;
			bool iconShown = true;
			using (Ui.On<AdvancedMessageBox>(box => { captions[0] = box.Text; iconShown = Ui.Find<PictureBox>(box).Visible; box.AcceptButton.PerformClick(); }))
				AdvancedMessageBox.Show(null, "Saved.");
			using (Ui.On<AdvancedMessageBox>(box => { captions[1] = box.Text; image = Ui.Find<PictureBox>(box).Image; box.AcceptButton.PerformClick(); }))
				AdvancedMessageBox.Show(null, "Disk almost full.", null, MessageBoxButtons.OK, MessageBoxIcon.Warning);

			StringAssert.StartsWith("Message [", captions[0]);
			Assert.IsFalse(iconShown);
			StringAssert.StartsWith("Warning [", captions[1]);
			Assert.AreEqual(new Size(32, 32), image.Size);
		}

		[Test]
		public void Show_ThreeButtons_TheDefaultButtonAnswersEnter()
		{
			DialogResult result;
			using (Ui.On<AdvancedMessageBox>(box => Ui.Key(box, Keys.Enter)))
				result = AdvancedMessageBox.Show(null, "Copy failed.", "Copy", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error, MessageBoxDefaultButton.Button3);

			Assert.AreEqual(DialogResult.Ignore, result);
		}

		[Test]
		public void Show_WrongTextsOrDefaultButton_Throws()
		{
			object selected;
			bool check = false;
			// A texts array with only one element is rejected; the arrays accepted elsewhere in
			// this file have two and four elements.
			Assert.Throws<ExceptionFrameworkArgument>(() => AdvancedMessageBox.Show(null, new string[] { "one" }, null, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, null, null, out selected, null, ref check));
			// A five-element array is rejected as well.
			Assert.Throws<ExceptionFrameworkArgument>(() => AdvancedMessageBox.Show(null, new string[5]));
			// OK has a single button, so Button2 as default is out of range; at 355, YesNo has
			// two, so Button3 is out of range.
			Assert.Throws<ExceptionFrameworkArgument>(() => AdvancedMessageBox.Show(null, "Saved.", null, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button2));
			Assert.Throws<ExceptionFrameworkArgument>(() => AdvancedMessageBox.Show(null, "Close?", null, MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button3));
			// None of the failing calls may leave a box open.
			Assert.IsFalse(Application.OpenForms.OfType<AdvancedMessageBox>().Any(), "no box is left open");
		}

		[Test]
		public void Show_MoreInfo_TheButtonExpandsAndCollapsesThePaneWithTheException()
		{
			Exception error = new InvalidOperationException("Disk is read-only");
			// The details string is built from the exception, so it contains its message "Disk is
			// read-only", which is how the memo is found.
			string details = FrameworkBase.Utils.ExceptionUtils.ToString(error);
			bool hiddenFirst = false, shown = false, hiddenAgain = false;
			string lessText = null;
			int height = 0, expandedHeight = 0;

			using (Ui.On<AdvancedMessageBox>(box =>
			{
				AdvancedMemoEdit memo = Ui.Find<AdvancedMemoEdit>(box, m => m.Text.Contains("Disk is read-only"));
				hiddenFirst = !memo.Visible;
				height = box.ClientSize.Height;
				// Expanding must show the memo and make the client area taller; the button then
				// reads "<< Less info", and clicking it has to bring back the exact starting
				// height.
				Ui.Click(box, "More info >>");
				shown = memo.Visible;
				expandedHeight = box.ClientSize.Height;
				lessText = Ui.Find<AdvancedButton>(box, b => b.Text.Contains("Less")).Text;
				Ui.Click(box, lessText);
				hiddenAgain = !memo.Visible && box.ClientSize.Height == height;
				Ui.Click(box, "OK");
			}))
				AdvancedMessageBox.Show(null, "Saving failed.", "Save", MessageBoxButtons.OK, MessageBoxIcon.Error, details);

			Assert.IsTrue(hiddenFirst);
			Assert.IsTrue(shown);
			Assert.Greater(expandedHeight, height);
			Assert.AreEqual("<< Less info", lessText);
			Assert.IsTrue(hiddenAgain);
		}

		[Test]
		public void Show_CheckBox_ReturnsItsValue()
		{
			bool dontAsk = false;
			string text = null;
			using (Ui.On<AdvancedMessageBox>(box =>
			{
				AdvancedCheckEdit check = Ui.Find<AdvancedCheckEdit>(box);
				text = check.Text;
				Ui.Click(check);
				Ui.Click(box, "OK");
			}))
				AdvancedMessageBox.Show(null, new string[] { "Files were replaced.", null, null, "Do not ask again" }, ref dontAsk);

			Assert.AreEqual("Do not ask again", text);
			Assert.IsTrue(dontAsk);
		}

		[Test]
		public void Show_DropDown_ReturnsTheKeyOfTheChosenEntry()
		{
			ListDictionary languages = new ListDictionary();
			languages.Add("de", "German");
			languages.Add("fr", "French");
			DataPortableBusinessCollection countries = new DataPortableBusinessCollection();
			countries.Add(49, new Country("Germany"));
			countries.Add(33, new Country("France"));
			object language, country;
			string[] items = null;

			using (Ui.On<AdvancedMessageBox>(box =>
			{
				AdvancedComboBox combo = Ui.Find<AdvancedComboBox>(box);
				// Index 1 of the ListDictionary entries is French, so the returned value is its
				// key, "fr", not the text that was displayed.
				combo.SelectedIndex = 1;
				Ui.Click(box, "OK");
			}))
				AdvancedMessageBox.Show(null, new string[] { "Language:", null }, null, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, languages, null, out language);
			using (Ui.On<AdvancedMessageBox>(box =>
			{
				AdvancedComboBox combo = Ui.Find<AdvancedComboBox>(box);
				items = new string[] { combo.Items[0].ToString(), combo.Items[1].ToString() };
				Ui.Click(box, "OK");
			}))
				AdvancedMessageBox.Show(null, new string[] { "Country:", null }, countries, "Name", out country);

			Assert.AreEqual("fr", language);
			CollectionAssert.AreEqual(new string[] { "France", "Germany" }, items, "the collection keeps its keys in order");
			Assert.AreEqual(33, country, "untouched, the first entry is chosen");
		}

		[Test]
		public void ErrorShow_ShowsTheExceptionAndDefaultsToNo()
		{
			string shown = null;
			DialogResult result;
			using (Ui.On<AdvancedMessageBox>(box =>
			{
				// The label and memo texts are joined with "|" so that one string can hold both
				// the fixed headline and the exception message.
				shown = Ui.Find<AdvancedLabel>(box).Text + "|" + Ui.Find<AdvancedMemoEdit>(box).Text;
				box.AcceptButton.PerformClick();
			}))
				result = AdvancedMessageBox.ErrorShow(null, new ArgumentException("Bad port"));

			// Pressing the accept button returns No, so No is both the default and the accept
			// answer of ErrorShow.
			Assert.AreEqual(DialogResult.No, result);
			StringAssert.StartsWith("An unexpected error occurred.", shown);
			StringAssert.Contains("Bad port", shown);
		}
	}
}
