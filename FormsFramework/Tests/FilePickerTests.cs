/*
 * Tests for FilePicker and FileSaver that click their "..." button and answer the real file
 * dialog: choosing a file, selecting several, saving under a new name, and cancelling. SetUp and
 * TearDown give each test a freshly created temp folder and remove it with everything in it
 * afterwards. Browse joins the editor's button to an answer callback, IsFileDialog recognises the
 * dialog form, and FileNameBox finds the box that takes the typed name.
 */
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FormsFramework.Windows.Forms.Editors;
using NUnit.Framework;

namespace FormsFramework.Tests
{
	/// <summary>
	/// FilePicker and FileSaver open the real Open/Save dialog: on Mono it is a managed form (CommonDialog's DialogForm)
	/// whose editable combo box takes the file name and whose AcceptButton/CancelButton answer it.
	/// </summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class FilePickerTests
	{
		/// <summary>
		/// The same fixed path under the temp folder is used by every test; CreateDirectory does
		/// nothing if the folder is already there.
		/// </summary>
		private string _Folder;

		[SetUp]
		public void SetUp()
		{
			_Folder = Path.Combine(Path.GetTempPath(), "FilePickerTests");
			Directory.CreateDirectory(_Folder);
		}

		[TearDown]
		public void TearDown()
		{
			// Deletes recursively, so the files the tests wrote go with the folder.
			Directory.Delete(_Folder, true);
		}

		private static bool IsFileDialog(Form aForm)
		{
			// The dialog form is a type nested inside CommonDialog, so its declaring type
			// identifies it whatever the nested class is called.
			return aForm.GetType().DeclaringType == typeof(CommonDialog);
		}

		private static ComboBox FileNameBox(Form aDialog)
		{
			// Of the dialog's combo boxes, the editable DropDown one is taken as the file name
			// box; a second combo with that style would make this lookup ambiguous.
			return Ui.Find<ComboBox>(aDialog, c => c.DropDownStyle == ComboBoxStyle.DropDown);
		}

		/// <summary>Clicks the "..." button of the editor; aAnswer answers the file dialog.</summary>
		private static void Browse(ButtonEdit aEdit, System.Action<Form> aAnswer)
		{
			// The handler always returns true after aAnswer has answered the dialog.
			using (new Ui(IsFileDialog, f => { aAnswer(f); return true; }))
				Ui.Click(aEdit, "...");
		}

		private static Form FormShow(Control aControl)
		{
			Form rForm = new Form();
			rForm.Controls.Add(aControl);
			rForm.Show();
			return rForm;
		}

		[Test]
		public void FilePicker_TheChosenFileLandsInTheText()
		{
			string file = Path.Combine(_Folder, "report.txt");
			File.WriteAllText(file, "x");
			FilePicker picker = new FilePicker();
			picker.FilterResourceID = "Filter_Text";
			using (Form form = FormShow(picker))
			{
				Browse(picker, dialog =>
				{
					FileNameBox(dialog).Text = file;
					dialog.AcceptButton.PerformClick();
				});

				Assert.AreEqual(file, picker.Text);
				// The filter comes from the resource "Filter_Text", in the usual
				// "description|pattern" form.
				Assert.AreEqual("Text files|*.txt", picker.Filter);
				form.Close();
			}
		}

		[Test]
		public void FilePicker_Multiselect_QuotesTheChosenFiles()
		{
			File.WriteAllText(Path.Combine(_Folder, "a.txt"), "a");
			File.WriteAllText(Path.Combine(_Folder, "b.txt"), "b");
			FilePicker picker = new FilePicker();
			picker.Multiselect = true;
			picker.InitialDirectory = _Folder;
			using (Form form = FormShow(picker))
			{
				Browse(picker, dialog =>
				{
					// The names are typed relative and quoted, the way the dialog lists several
					// files; they resolve against InitialDirectory.
					FileNameBox(dialog).Text = "\"a.txt\" \"b.txt\"";
					dialog.AcceptButton.PerformClick();
				});

				// The picker turns the choice into one quoted string in which every full path is
				// followed by ';': "<folder>/a.txt;<folder>/b.txt;" inside a pair of quotes.
				Assert.AreEqual("\"" + Path.Combine(_Folder, "a.txt") + ";" + Path.Combine(_Folder, "b.txt") + ";\"", picker.Text);
				form.Close();
			}
		}

		[Test]
		public void FileSaver_TheNewFileNameLandsInTheText()
		{
			string file = Path.Combine(_Folder, "new.txt");
			FileSaver saver = new FileSaver();
			using (Form form = FormShow(saver))
			{
				Browse(saver, dialog =>
				{
					// The name typed for the saver does not exist yet; a save dialog takes it as
					// it is.
					FileNameBox(dialog).Text = file;
					dialog.AcceptButton.PerformClick();
				});

				Assert.AreEqual(file, saver.Text);
				form.Close();
			}
		}

		[Test]
		public void Cancel_TheDialogOpensOnTheCurrentFileAndCancelKeepsTheText()
		{
			string file = Path.Combine(_Folder, "report.txt");
			File.WriteAllText(file, "x");
			FilePicker picker = new FilePicker();
			FileSaver saver = new FileSaver();
			saver.Top = 30;
			picker.Text = saver.Text = file;
			string[] offered = new string[2];
			using (Form form = FormShow(picker))
			{
				// The saver is added after the form is shown, and its Top of 30 keeps it from
				// covering the picker.
				form.Controls.Add(saver);
				Browse(picker, dialog => { offered[0] = FileNameBox(dialog).Text; dialog.CancelButton.PerformClick(); });
				Browse(saver, dialog => { offered[1] = FileNameBox(dialog).Text; dialog.CancelButton.PerformClick(); });

				// Both dialogs open with only the file name of the current text, "report.txt", in
				// the name box, not the full path.
				CollectionAssert.AreEqual(new string[] { "report.txt", "report.txt" }, offered);
				Assert.AreEqual(file, picker.Text);
				Assert.AreEqual(file, saver.Text);
				form.Close();
			}
		}
	}
}
