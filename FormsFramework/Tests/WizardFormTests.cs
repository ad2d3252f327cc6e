/*
 * Drives WizardForm through its buttons using a two-page wizard. ServerPage is the start page and
 * copies a text box to and from ServerState.Server; DonePage is the finish page. ServerState
 * reports an error when Server is empty and counts its Save calls. This lets the tests see whether
 * the wizard validated, saved, or closed without saving. Each test opens a fresh, modeless wizard
 * with WizardOpen and disposes it at the end.
 */
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FormsFramework.Windows.Forms.Wizards;
using NUnit.Framework;

namespace FormsFramework.Tests
{
	[TestFixture, Apartment(ApartmentState.STA)]
	public class WizardFormTests
	{
		public sealed class ServerState : WizardStateBO
		{
			public string Server;
			public int Saves;

			/// <summary>
			/// The error texts come from this test assembly, i.e. FormsFramework.Tests.Strings.
			/// </summary>
			protected override Assembly ResourceAssembly { get { return typeof(ServerState).Assembly; } }

			public override void Validate()
			{
				// Null or empty Server raises the error whose text the first test expects to be
				// 'Enter the server.'.
				if (string.IsNullOrEmpty(Server))
					ErrorAdd("ServerPage", "Wizard_ServerMissing");
			}

			public override void Save()
			{
				// Lets the tests tell Finish, which saves once, from Back and Cancel, which never
				// save.
				Saves++;
			}
		}

		private sealed class ServerPage : WizardPage
		{
			public readonly AdvancedTextEdit Input = new AdvancedTextEdit();

			public ServerPage() { Controls.Add(Input); }

			public override string Title { get { return "Server"; } }

			/// <summary>
			/// Runs on every PageShow, so going Back shows the stored server again.
			/// </summary>
			public override void StateLoad() { Input.Text = ((ServerState)State).Server; }

			/// <summary>
			/// WizardForm calls this on Back before it leaves the page.
			/// </summary>
			public override void StateStore() { ((ServerState)State).Server = Input.Text; }
		}

		private sealed class DonePage : WizardPage
		{
			public override string Title { get { return "Done"; } }
		}

		private static WizardForm WizardOpen(out ServerPage aServerPage)
		{
			WizardForm rWizard = new WizardForm(null, "Setup", null, typeof(ServerState));
			// The first PageAdd shows its page at once, so CurrentPage is this page.
			rWizard.PageAdd(aServerPage = new ServerPage(), PageType.ptStart);
			rWizard.PageAdd(new DonePage(), PageType.ptFinish);
			// Show rather than ShowDialog keeps control with the test; only the message boxes are
			// modal and need a Ui.
			rWizard.Show();
			return rWizard;
		}

		[Test]
		public void Next_AnErrorKeepsThePage_ThenNextAndBackMoveBetweenPages()
		{
			ServerPage page;
			using (WizardForm wizard = WizardOpen(out page))
			{
				// CommandExecute ignores Back while this button is disabled.
				Assert.IsFalse(Ui.Find<AdvancedButton>(wizard, b => b.Text == "< Back").Enabled, "no Back on the start page");
				string message = null, caption = null;
				// Next with an empty server opens a message box and leaves the page unchanged.
				using (Ui.On<AdvancedMessageBox>(box => { message = Ui.Find<AdvancedLabel>(box).Text; caption = box.Text; Ui.Click(box, "OK"); }))
					Ui.Click(wizard, "Next >");

				Assert.AreEqual("Enter the server.", message);
				StringAssert.StartsWith("Server [", caption);
				Assert.AreSame(page, wizard.CurrentPage);

				// With a server, Next moves to DonePage, whose ptFinish type relabels Next as
				// Finish.
				page.Input.Text = "smtp.example.com";
				Ui.Click(wizard, "Next >");
				Assert.IsInstanceOf<DonePage>(wizard.CurrentPage);
				Assert.IsNotNull(Ui.Find<AdvancedButton>(wizard, b => b.Text == "Finish"));

				Ui.Click(wizard, "< Back");
				Assert.AreSame(page, wizard.CurrentPage);
				Assert.AreEqual("smtp.example.com", page.Input.Text, "the page shows the state again");
				Assert.AreEqual(0, ((ServerState)wizard.State).Saves);
				wizard.Close();
			}
		}

		[Test]
		public void Finish_SavesTheStateAndClosesWithOK()
		{
			ServerPage page;
			using (WizardForm wizard = WizardOpen(out page))
			{
				page.Input.Text = "smtp.example.com";
				Ui.Click(wizard, "Next >");
				Ui.Click(wizard, "Finish");

				// Finish validates, calls Save once, sets DialogResult OK and closes.
				Assert.AreEqual(DialogResult.OK, wizard.DialogResult);
				Assert.IsFalse(wizard.Visible);
				Assert.AreEqual(1, ((ServerState)wizard.State).Saves);
				Assert.AreEqual("smtp.example.com", ((ServerState)wizard.State).Server);
			}
		}

		[Test]
		public void Cancel_ClosesWithoutSaving()
		{
			ServerPage page;
			using (WizardForm wizard = WizardOpen(out page))
			{
				page.Input.Text = "smtp.example.com";
				// Cancel closes even with valid input and never calls Save.
				Ui.Click(wizard, "Cancel");

				Assert.AreEqual(DialogResult.Cancel, wizard.DialogResult);
				Assert.IsFalse(wizard.Visible);
				Assert.AreEqual(0, ((ServerState)wizard.State).Saves);
			}
		}
	}
}
