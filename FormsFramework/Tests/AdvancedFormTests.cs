/*
 * Tests for AdvancedForm and AdvancedUserControl that drive real shown windows: resource-driven
 * texts, marking of mandatory fields, error display, background work through ThreadExecute, and
 * the help button. OrderForm turns the protected helpers of AdvancedForm into public members so
 * the tests can call them, and OrderPanel does the same for the bar manager holder of a user
 * control. Each test creates its form inside a using block, shows it, acts on it, asserts and
 * closes it, so the window is disposed even when an assertion fails. HintShown reaches into
 * private tooltip fields by reflection to read the text of the last hint shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Utils;
using FormsFramework.Common;
using FormsFramework.Utils;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using NUnit.Framework;

namespace FormsFramework.Tests
{
	/// <summary>
	/// Windows Forms needs a single-threaded apartment for its message loop and dialogs, so every
	/// test in the fixture runs on an STA thread.
	/// </summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class AdvancedFormTests
	{
		/// <summary>An application form: opens its protected helpers to the tests.</summary>
		private sealed class OrderForm : AdvancedForm
		{
			/// <summary>
			/// Public and readonly so the tests can type into, disable and inspect the two editors
			/// directly.
			/// </summary>
			public readonly AdvancedTextEdit Customer = new AdvancedTextEdit();
			public readonly AdvancedTextEdit City = new AdvancedTextEdit();

			public OrderForm()
			{
				// The two editors sit on different rows (Y 10 and 40), which lets the mandatory
				// test tell their star labels apart by the star's Y coordinate.
				Customer.SetBounds(30, 10, 150, 20);
				City.SetBounds(30, 40, 150, 20);
				Controls.Add(Customer);
				Controls.Add(City);
				// Set in the constructor, so the resource title is in place as soon as the form
				// exists; the ResourceID test expects it to begin with "Orders [".
				ResourceID = "OrderForm_Title";
			}

			public BarManagerHolder Bars { get { return BarManagerHolder; } }

			/// <summary>
			/// Both editors are registered as mandatory in one call; MandatoryCheck and the star
			/// labels depend on this having run first.
			/// </summary>
			public void MandatoryPrepare() { MandatoryControlsPrepare(Customer, City); }

			public bool MandatoryCheck() { return MandatoryControlsCheck(); }

			public void ErrorShow(Control aControl, string aMessage) { ControlErrorShow(aControl, aMessage); }

			public void ErrorHide(Control aControl) { ControlErrorHide(aControl); }

			public void ErrorsClear() { ErrorsHide(); }

			public bool Run(DoWorkEventHandlerEx aWork, WorkingProgressChangedEventHandler aProgress, bool aAbortOnCancel, out object aResult)
			{
				// The form itself goes in as the first argument of ThreadExecute, followed by the
				// fixed arguments null and true; only the work, progress handler and abort flag
				// vary between tests.
				return ThreadExecute(this, aWork, aProgress, null, true, aAbortOnCancel, out aResult);
			}

			public bool HelpClick()
			{
				// A fresh CancelEventArgs starts with Cancel false, so a true result can only come
				// from the form's own help-button handling; in Windows Forms, setting Cancel keeps
				// the form from switching to the help cursor.
				CancelEventArgs rArgs = new CancelEventArgs();
				OnHelpButtonClicked(rArgs);
				return rArgs.Cancel;
			}
		}

		private sealed class OrderPanel : AdvancedUserControl
		{
			public BarManagerHolder Bars { get { return BarManagerHolder; } }
		}

		[Test]
		public void ResourceID_TextsComeFromTheResourcesAndLanguageUpdateRestoresThem()
		{
			using (OrderForm form = new OrderForm())
			using (OrderPanel panel = new OrderPanel())
			{
				// The panel is added before any bar item is created, so both holders belong to
				// controls on the same shown form.
				form.Controls.Add(panel);
				form.Show();
				AdvancedBarButtonItem save = form.Bars.AdvancedBarButtonItemCreate();
				save.ResourceID = "Menu_Save";
				AdvancedBarSubItem panelSave = panel.Bars.AdvancedBarSubItemCreate();
				panelSave.ResourceID = "Menu_Save";
				StringAssert.StartsWith("Orders [", form.Text);
				Assert.AreEqual("Save", save.Text);

				// A chained assignment overwrites all three texts, so the following LanguageUpdate
				// calls must restore each one from its ResourceID.
				form.Text = save.Text = panelSave.Text = "changed";
				((IMultiLanguage)form).LanguageUpdate();
				((IMultiLanguage)panel).LanguageUpdate();
				StringAssert.StartsWith("Orders [", form.Text);
				Assert.AreEqual("Save", save.Text);
				Assert.AreEqual("Save", panelSave.Text);

				// Only the flag changes here, and no LanguageUpdate follows, so the title must
				// switch to the custom resource text ("Customer orders [") as soon as the flag is
				// set.
				form.IsResourceIDCustom = true;
				StringAssert.StartsWith("Customer orders [", form.Text);
				form.Close();
			}
		}

		[Test]
		public void Mandatory_EmptyEnabledFieldsAreMarkedUntilFilled()
		{
			using (OrderForm form = new OrderForm())
			{
				form.Show();
				form.MandatoryPrepare();
				// The star next to City is found by its text "*" and a Y equal to City.Top (40),
				// which keeps it apart from the star beside Customer at Y 10.
				AdvancedLabel star = Ui.Find<AdvancedLabel>(form, l => l.Text == "*" && l.Location.Y == form.City.Top);
				Assert.AreEqual(Color.Red, star.ForeColor);

				// Both editors are still empty, so the check fails and marks each of them with the
				// MistyRose background.
				Assert.IsFalse(form.MandatoryCheck());
				Assert.AreEqual(Color.MistyRose, form.Customer.BackColor);
				Assert.AreEqual(Color.MistyRose, form.City.BackColor);

				// Filling Customer does not clear the marks by itself; ErrorsClear resets the
				// backgrounds, and City goes back to SystemColors.Window even though it is still
				// empty.
				form.Customer.Text = "Anna";
				form.ErrorsClear();
				Assert.AreEqual(SystemColors.Window, form.City.BackColor);
				// A disabled field's star turns grey, and the field is skipped by the check, so
				// with Customer filled the check now passes.
				form.City.Enabled = false;
				Assert.AreEqual(Color.Gray, star.ForeColor);
				Assert.IsTrue(form.MandatoryCheck(), "a disabled field is not checked");
				Assert.AreEqual(SystemColors.Window, form.Customer.BackColor);
				form.Close();
			}
		}

		/// <summary>The text of the hint that the default ToolTipController shows last (Mono's ToolTip keeps it in its tooltip window).</summary>
		private static string HintShown()
		{
			// Both steps read private fields by name ("_ToolTip" of ToolTipController, then
			// "tooltip_window" of ToolTip), so renaming either field breaks this helper with a
			// null reference.
			object rToolTip = typeof(ToolTipController).GetField("_ToolTip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AdvancedDefaultToolTipController.DefaultController);
			return ((Control)typeof(ToolTip).GetField("tooltip_window", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(rToolTip)).Text;
		}

		[Test]
		public void ControlErrorShow_FocusesAndMarksTheControlUntilHidden()
		{
			using (OrderForm form = new OrderForm())
			{
				form.Show();
				form.ErrorShow(form.City, "Unknown city");
				Assert.AreEqual(Color.MistyRose, form.City.BackColor);
				// Showing an error also moves focus into the control, not only its background
				// colour.
				Assert.IsTrue(form.City.ContainsFocus);

				form.ErrorHide(form.City);
				Assert.AreEqual(SystemColors.Window, form.City.BackColor);
				// Hiding first and then showing a new message checks that the hint is rebuilt with
				// the new text instead of keeping "Unknown city".
				form.ErrorShow(form.City, "City is closed");
				Assert.AreEqual("City is closed", HintShown(), "the hint shows the message given, not the earlier one");
				form.Close();
			}
		}

		[Test]
		public void ThreadExecute_LongWork_ShowsProgressAndCancelStopsIt()
		{
			using (OrderForm form = new OrderForm())
			{
				form.Show();
				// The work captures its worker, so after Run returns the test can Join the thread
				// and make sure it really ended.
				BackgroundWorkerEx worker = null;
				bool sawCancel = false;
				int progress = -1;
				object result;
				bool completed;
				using (Ui.On<WorkingForm>(working =>
				{
					// The lambda returns false until the working form's label reads "Half way",
					// which the progress handler only sets after the work has reported 50 percent;
					// only then are the bar value read and Cancel clicked.
					if (working.LabelText != "Half way")
						return false;
					progress = Ui.Find<ProgressBar>(working).Value;
					Ui.Click(working, "Cancel");
					return true;
				}))
					completed = form.Run(delegate(BackgroundWorkerEx aSender, DoWorkEventArgs aArgs)
					{
						worker = aSender;
						// 50 percent passes through the progress handler below, which pairs it
						// with the label "Half way" and false.
						aSender.ProgressReport(50);
						// Abort-on-cancel is false in this test, so the work itself must poll
						// IsCancelling; it gives up after 500 × 20 ms = 10 s, well beyond the 5 s
						// Join below.
						for (int i = 0; i < 500 && !aSender.IsCancelling; i++)
							Thread.Sleep(20);
						sawCancel = aSender.IsCancelling;
					}, aArgs => new WorkingProgressChangedResult(aArgs.ProgressPercentage, "Half way", false), false, out result);

				// A cancelled run reports false, and the Join plus sawCancel show that the thread
				// ended because it saw the cancel request.
				Assert.IsFalse(completed);
				Assert.AreEqual(50, progress);
				Assert.IsTrue(worker.Join(TimeSpan.FromSeconds(5)));
				Assert.IsTrue(sawCancel);
				form.Close();
			}
		}

		[Test]
		public void ThreadExecute_AbortOnCancel_StopsWorkThatNeverLooksAtCancel()
		{
			using (OrderForm form = new OrderForm())
			{
				form.Show();
				BackgroundWorkerEx worker = null;
				bool finished = false;
				object result;
				bool completed;
				using (Ui.On<WorkingForm>(working => Ui.Click(working, "Cancel")))
					completed = form.Run(delegate(BackgroundWorkerEx aSender, DoWorkEventArgs aArgs)
					{
						worker = aSender;
						// This work never checks IsCancelling; with abort-on-cancel set to true, a
						// Join within 5 s and finished still false show that the thread was
						// stopped during the 20 s sleep.
						Thread.Sleep(20000);
						finished = true;
					}, null, true, out result);

				Assert.IsFalse(completed);
				Assert.IsTrue(worker.Join(TimeSpan.FromSeconds(5)));
				Assert.IsFalse(finished);
				form.Close();
			}
		}

		[Test]
		public void ThreadExecute_UserControl_WorkingFormShowsTheTextAndClosesWhenTheWorkEnds()
		{
			using (Form host = new Form())
			using (OrderPanel panel = new OrderPanel())
			{
				host.Controls.Add(panel);
				host.Show();
				string label = null;
				bool cancelShown = true;
				Form owner = null;
				object result;
				bool completed;
				using (ManualResetEvent seen = new ManualResetEvent(false))
				using (Ui.On<WorkingForm>(working =>
				{
					// The label, the visibility of the Cancel button and the owner of the working
					// form are recorded, and then seen is set to release the work.
					label = working.LabelText;
					cancelShown = Ui.Find<AdvancedButton>(working).Visible;
					owner = working.Owner;
					seen.Set();
				}))
					completed = panel.ThreadExecute("Copying...", delegate(BackgroundWorkerEx aSender, DoWorkEventArgs aArgs)
					{
						// The work waits for seen, for at most 10 s, so it cannot end before the
						// lambda has looked at the working form.
						seen.WaitOne(10000);
						// The 21 passed to ThreadExecute arrives as aArgs.Argument, and the
						// doubled value, 42, comes back through the out result.
						aArgs.Result = (int)aArgs.Argument * 2;
					}, 21, false, out result);

				Assert.IsTrue(completed);
				Assert.AreEqual(42, result);
				Assert.AreEqual("Copying...", label);
				Assert.IsFalse(cancelShown);
				// The working form is owned by the host form that holds the panel, not by the
				// panel itself.
				Assert.AreSame(host, owner);
				host.Close();
			}
		}

		[Test]
		public void ThreadExecute_QuickWork_ShowsNoWorkingFormAndRethrowsItsError()
		{
			using (OrderPanel panel = new OrderPanel())
			using (Ui working = Ui.On<WorkingForm>(f => true))
			{
				object result;
				// This work finishes at once and its Result "done" comes back through the out
				// parameter with a true return.
				Assert.IsTrue(panel.ThreadExecute(delegate(BackgroundWorkerEx aSender, DoWorkEventArgs aArgs) { aArgs.Result = "done"; }, null, true, out result));
				Assert.AreEqual("done", result);

				// An anonymous method without a parameter list converts to any delegate type, so
				// the throwing body needs no arguments; the InvalidOperationException is expected
				// to come out wrapped in an ExceptionFramework.
				ExceptionFramework error = Assert.Throws<ExceptionFramework>(() => panel.ThreadExecute(delegate { throw new InvalidOperationException("Disk full"); }, null, true));
				Assert.AreEqual("Disk full", error.InnerException.Message);
				Ui.Wait(300);
				// After a 300 ms wait, working.Done is still expected to be false for these quick
				// runs.
				Assert.IsFalse(working.Done);
			}
		}

		[Test]
		public void HelpButton_ShowsTheFormClass()
		{
			using (OrderForm form = new OrderForm())
			{
				form.Show();
				string text = null;
				bool cancelled;
				using (Ui.On<AdvancedMessageBox>(box => { text = box.Text; Ui.Click(box, "OK"); }))
					cancelled = form.HelpClick();

				Assert.IsTrue(form.HelpButton);
				// A true Cancel means the form took over the help click itself, showing a message
				// box instead of entering help-cursor mode.
				Assert.IsTrue(cancelled, "no help cursor after the click");
				// For a nested class, Type.ToString gives the full name with a plus sign,
				// "FormsFramework.Tests.AdvancedFormTests+OrderForm", and the box's text must
				// begin with it.
				StringAssert.StartsWith(typeof(OrderForm).ToString(), text);
				form.Close();
			}
		}
	}
}
