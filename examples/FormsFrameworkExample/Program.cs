/*
 * Builds one window with fixed pixel layout in a 420×280 client area: a two-page tab control
 * (person fields and a column chooser), a status label and a row of four buttons along the bottom.
 * The constructor wires each button to a handler. Check_Click validates the mandatory edits and
 * reports the entered values. Ask_Click shows a question box with a do-not-ask flag, and Run_Click
 * runs Work on a background thread through ThreadExecute, turning each reported percentage into a
 * step label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using FormsFramework;
using FormsFramework.Utils;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Utils;

/// <summary>Marks the example as an application of the framework (ApplicationBase.EntryAssembly).</summary>
[FrameworkBase.Business.Attributes.DefaultNamespace("FormsFrameworkExample")]
internal sealed class AssemblyInfo
{
}

namespace FormsFrameworkExample
{
	/// <summary>
	/// The main FormsFramework controls on one AdvancedForm: labels, text edits and a check edit with mandatory marks,
	/// a tab control with a Close popup, an ordered selection list, message boxes and a background task with progress.
	/// </summary>
	internal sealed class MainForm : AdvancedForm
	{
		/// <summary>
		/// Work and the progress text in Run_Click both convert between step and percentage with
		/// this value; with 10, step 3 reports 30, and 30 * 10 / 100 gives back "Step 3 of 10".
		/// </summary>
		private const int STEPS = 10;

		private readonly AdvancedTextEdit _Name = new AdvancedTextEdit();
		private readonly AdvancedTextEdit _Email = new AdvancedTextEdit();
		private readonly AdvancedCheckEdit _Newsletter = new AdvancedCheckEdit();
		private readonly AdvancedTabControl _Tabs = new AdvancedTabControl();
		private readonly OrderedSelectionFromListUC _Columns = new OrderedSelectionFromListUC();
		private readonly AdvancedLabel _Status = new AdvancedLabel();

		public MainForm()
		{
			Text = "FormsFramework example";
			ClientSize = new Size(420, 280);
			StartPosition = FormStartPosition.CenterScreen;

			TabPage person = new TabPage("Person");
			RowAdd(person, "Name:", _Name, 16);
			RowAdd(person, "E-mail:", _Email, 46);
			_Newsletter.Text = "Send me the newsletter";
			_Newsletter.SetBounds(100, 76, 200, 22);
			person.Controls.Add(_Newsletter);

			TabPage columns = new TabPage("Columns");
			_Columns.Dock = DockStyle.Fill;
			// The first two arrays have the same length and line up by index (caption "E-mail"
			// with key "email"); the third names two of the second array's keys.
			_Columns.Initialize(new string[] { "Name", "E-mail", "City", "Phone" }, new string[] { "name", "email", "city", "phone" }, new string[] { "name", "email" });
			columns.Controls.Add(_Columns);

			_Tabs.SetBounds(8, 8, 404, 190);
			_Tabs.TabPages.AddRange(new TabPage[] { person, columns });
			_Tabs.ShowPopupMenu = true;
			// The count guard keeps at least one page, so Close on the last remaining tab does
			// nothing.
			_Tabs.EventPageCloseClick += delegate { if (_Tabs.TabPages.Count > 1) _Tabs.TabPages.Remove(_Tabs.SelectedTab); };

			_Status.SetBounds(8, 206, 404, 20);
			_Status.Text = "Right-click a tab for its Close menu.";
			Controls.AddRange(new Control[] { _Tabs, _Status });
			ButtonAdd("Check", 8, Check_Click);
			ButtonAdd("Ask", 110, Ask_Click);
			ButtonAdd("Run task", 212, Run_Click);
			ButtonAdd("Close", 314, delegate { Close(); });

			// Check_Click relies on these two edits being passed here; its MandatoryControlsCheck
			// result decides whether the summary box is shown.
			MandatoryControlsPrepare(_Name, _Email);
		}

		private static void RowAdd(Control aParent, string aLabel, AdvancedTextEdit aEdit, int aTop)
		{
			AdvancedLabel label = new AdvancedLabel();
			label.Text = aLabel;
			// The label sits 3 px below its edit's top so the texts line up; rows are 30 px apart
			// (16, 46), and the check edit follows at 76.
			label.SetBounds(12, aTop + 3, 70, 18);
			aEdit.SetBounds(100, aTop, 280, 22);
			aParent.Controls.Add(label);
			aParent.Controls.Add(aEdit);
		}

		private void ButtonAdd(string aText, int aLeft, EventHandler aClick)
		{
			AdvancedButton button = new AdvancedButton();
			button.Text = aText;
			// Buttons start 102 px apart (8, 110, 212, 314) and are 98 wide, so the last ends at
			// 412, the tab control's right edge (8 + 404).
			button.SetBounds(aLeft, 240, 98, 28);
			button.Click += aClick;
			Controls.Add(button);
		}

		private void Check_Click(object aSender, EventArgs aEventArgs)
		{
			// Selects the Person page first, because both mandatory edits sit on it.
			_Tabs.SelectedIndex = 0;
			ErrorsHide();
			if (!MandatoryControlsCheck())
				return;
			AdvancedMessageBox.Show(this, _Name.Text + " <" + _Email.Text + ">" + (_Newsletter.Checked ? ", newsletter" : string.Empty)
				+ "\nColumns: " + string.Join(", ", _Columns.SelectionGet()), "Check", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void Ask_Click(object aSender, EventArgs aEventArgs)
		{
			bool dontAsk = false;
			// The flag starts false and is read back after the box closes; answer and flag both go
			// to the status label.
			DialogResult answer = AdvancedMessageBox.Show(this, new string[] { "Save the changes?", null, null, "Do not ask again" },
				"Ask", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, ref dontAsk);
			_Status.Text = "Answer: " + answer + (dontAsk ? " (do not ask again)" : string.Empty);
		}

		private void Run_Click(object aSender, EventArgs aEventArgs)
		{
			object result;
			try
			{
				// The converter turns a percentage into step text, for example 40 * 10 / 100 =
				// "Step 4 of 10"; done is false on cancel, and result then goes unused.
				bool done = ThreadExecute(this, Work, aArgs => new WorkingProgressChangedResult(aArgs.ProgressPercentage, "Step " + aArgs.ProgressPercentage * STEPS / 100 + " of " + STEPS, false),
					null, true, false, out result);
				_Status.Text = done ? "The task counted to " + result + "." : "The task was cancelled.";
			}
			catch (Exception e)
			{
				// An exception from the task or its setup is shown in an error box instead of
				// leaving the click handler.
				AdvancedMessageBox.ErrorShow(this, e);
			}
		}

		/// <summary>The background task: STEPS slow steps with progress; it stops when cancelled.</summary>
		private static void Work(BackgroundWorkerEx aSender, DoWorkEventArgs aArgs)
		{
			// Cancellation is tested only between steps, so a cancel waits for the current 400 ms
			// sleep to finish.
			for (int i = 1; i <= STEPS && !aSender.IsCancelling; i++)
			{
				Thread.Sleep(400);
				aSender.ProgressReport(i * 100 / STEPS);
				// Result is overwritten on each step, so a full run ends with STEPS (10).
				aArgs.Result = i;
			}
		}

		/// <summary>
		/// Windows Forms needs the main thread in a single-threaded apartment.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			AdvancedDefaultLookAndFeel.SkinStyle = SkinStyle.Envy8;
			Application.Run(new MainForm());
		}
	}
}
