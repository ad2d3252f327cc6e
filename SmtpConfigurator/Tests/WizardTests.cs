/*
 * Drives the SMTP wizard through its real Windows Forms UI. Each test builds and shows the
 * two-page wizard, fills fields by control name, clicks buttons by caption, and checks the current
 * page, the message boxes shown and the settings file. Setup and teardown delete the program's
 * .config, so every test starts from defaults and leaves no file behind. Modal message boxes are
 * answered by a Forms timer that polls the open forms while the action blocks. A local SMTP server
 * on a free port receives the test e-mail.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Wizards;
using netDumbster.smtp;
using NUnit.Framework;

namespace SmtpConfigurator.Tests
{
	/// <summary>
	/// STA is needed because the forms and message boxes run on the test thread.
	/// </summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class WizardTests
	{
		/// <summary>
		/// OpenExeConfiguration with the assembly path opens this same path with ".config"
		/// appended.
		/// </summary>
		private static readonly string CONFIG_PATH = typeof(WizardState).Assembly.Location + ".config";
		private WizardForm _Wizard;

		[SetUp]
		public void ConfigDelete()
		{
			// File.Delete does not throw when the file is absent, so a first run needs no
			// existence check.
			File.Delete(CONFIG_PATH);
		}

		[TearDown]
		public void WizardClose()
		{
			if (_Wizard != null)
				_Wizard.Dispose();
			_Wizard = null;
			File.Delete(CONFIG_PATH);
		}

		#region Helpers

		/// <summary>The wizard as Main builds it, shown.</summary>
		private WizardForm WizardOpen()
		{
			// StepSmtp is the start page and StepConfiguration the finish page, so Next goes from
			// the SMTP settings to the configuration page.
			_Wizard = new WizardForm(null, string.Empty, null, typeof(WizardState));
			_Wizard.PageAdd(new StepSmtp(), PageType.ptStart);
			_Wizard.PageAdd(new StepConfiguration(), PageType.ptFinish);
			// Show rather than ShowDialog, so the test keeps control and drives the form on the
			// same thread.
			_Wizard.Show();
			return _Wizard;
		}

		/// <summary>
		/// Depth-first: each control is tested before its children, and the first match in Controls
		/// order wins; null when nothing matches.
		/// </summary>
		private static T Find<T>(Control aParent, Func<T, bool> aMatch) where T : Control
		{
			foreach (Control control in aParent.Controls)
			{
				T found = control as T;
				if (found != null && aMatch(found))
					return found;
				if ((found = Find(control, aMatch)) != null)
					return found;
			}
			return null;
		}

		private Control Field(string aName)
		{
			// Looks only at direct children of the current page, by the Name each page constructor
			// assigns.
			return _Wizard.CurrentPage.Controls[aName];
		}

		private void Click(string aText)
		{
			Find<AdvancedButton>(_Wizard, aButton => aButton.Text == aText).PerformClick();
		}

		/// <summary>
		/// Joins the Text of the control and all its descendants with '|', so assertions can search
		/// a message box's whole wording, caption included.
		/// </summary>
		private static string Texts(Control aParent)
		{
			StringBuilder texts = new StringBuilder(aParent.Text);
			foreach (Control control in aParent.Controls)
				texts.Append('|').Append(Texts(control));
			return texts.ToString();
		}

		/// <summary>Runs aAction; every AdvancedMessageBox it shows is answered with aButton. Returns the texts of the boxes.</summary>
		private static string Answering(string aButton, Action aAction)
		{
			StringBuilder shown = new StringBuilder();
			// After 60 seconds a box is closed instead of answered.
			DateTime deadline = DateTime.Now.AddSeconds(60);
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
			{
				// A Forms timer ticks on the UI thread through the message loop of the modal box,
				// so it fires while aAction is blocked showing that box.
				timer.Interval = 100;
				timer.Tick += delegate
				{
					foreach (Form form in Application.OpenForms)
						if (form is AdvancedMessageBox && form.Visible)
						{
							shown.Append(Texts(form)).Append('\n');
							AdvancedButton button = Find<AdvancedButton>(form, aItem => aItem.Text == aButton);
							if (button != null && DateTime.Now < deadline)
								button.PerformClick();
							else
								form.Close();
							// Handles at most one box per tick; a box opened by the click is
							// handled on a later tick.
							return;
						}
				};
				timer.Start();
				// Runs synchronously; a modal box it opens pumps messages, which lets the timer
				// answer it.
				aAction();
			}
			// The text of every box handled, each followed by a newline.
			return shown.ToString();
		}

		private void SmtpFill(string aServer, int aPort, string aFrom, params string[] aTo)
		{
			Field("txtServer").Text = aServer;
			Field("txtPort").Text = aPort.ToString();
			Field("txtFrom").Text = aFrom;
			foreach (string recipient in aTo)
			{
				// Each recipient is typed and then added through the Add button, the same path a
				// user takes.
				Field("txtTo").Text = recipient;
				Click("Add");
			}
		}

		private static int PortFree()
		{
			// Port 0 lets the OS choose a free loopback port, which is read back and released for
			// the test to use.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}
		#endregion

		[Test]
		public void Main_OpensTheWizardOnTheSmtpPage()
		{
			WizardForm shown = null;
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
			{
				// Once the entry point shows the wizard, the timer checks the start page and the
				// disabled Back button, then closes the form.
				timer.Interval = 200;
				timer.Tick += delegate
				{
					foreach (Form form in Application.OpenForms)
						if (form is WizardForm)
						{
							timer.Stop();
							shown = (WizardForm)form;
							Assert.IsInstanceOf<StepSmtp>(shown.CurrentPage);
							Assert.IsFalse(Find<AdvancedButton>(shown, aButton => aButton.Text == "< Back").Enabled);
							form.Close();
							return;
						}
				};
				timer.Start();
				typeof(WizardState).Assembly.EntryPoint.Invoke(null, null);
			}
			// Null here means the timer never saw a WizardForm.
			Assert.IsNotNull(shown);
		}

		[Test]
		public void Next_RefusesABadSenderAndABadPort()
		{
			WizardOpen();
			// Validation stops at the first error, so with a bad sender the port is not checked.
			SmtpFill("127.0.0.1", 25, "not an address", "admin@example.com");
			Assert.That(Answering("OK", () => Click("Next >")), Does.Contain("'not an address' is not a valid e-mail address."));
			Assert.IsInstanceOf<StepSmtp>(_Wizard.CurrentPage);

			// The To list still holds the recipient from the first fill, so only the port is wrong
			// now; 70000 is above IPEndPoint.MaxPort (65535).
			SmtpFill("127.0.0.1", 70000, "sender@example.com");
			Assert.That(Answering("OK", () => Click("Next >")), Does.Contain("'70000' is not a valid port"));
			Assert.IsInstanceOf<StepSmtp>(_Wizard.CurrentPage);
		}

		[Test]
		public void TestConnection_DeliversToALocalServerAndReportsAClosedPort()
		{
			int port = PortFree();
			SimpleSmtpServer server = SimpleSmtpServer.Start(port);
			try
			{
				WizardOpen();
				// Two recipients joined with ';' must arrive as one message with two To addresses.
				SmtpFill("127.0.0.1", port, "sender@example.com", "admin@example.com", "second@example.com");
				Assert.That(Answering("OK", () => Click("Test connection")), Does.Contain("The test e-mail was sent successfully."));
				Assert.AreEqual(1, server.ReceivedEmailCount);
				Assert.AreEqual("sender@example.com", server.ReceivedEmail[0].FromAddress.Address);
				Assert.AreEqual(2, server.ReceivedEmail[0].ToAddresses.Length);
			}
			finally
			{
				server.Stop();
			}

			// After the server has stopped, a newly freed port has nothing listening, so the send
			// must fail and the failure box must carry both the caption and the failure text.
			Field("txtPort").Text = PortFree().ToString();
			string shown = Answering("OK", () => Click("Test connection"));
			Assert.That(shown, Does.Contain("Connection not successful"));
			Assert.That(shown, Does.Contain("The test e-mail could not be sent."));
		}

		[Test]
		public void Finish_SavesTheSettingsThatANewStateReadsBack()
		{
			WizardOpen();
			SmtpFill("smtp.example.com", 587, "sender@example.com", "admin@example.com", "second@example.com");
			((CheckBox)Field("chkAuthentication")).Checked = true;
			Field("txtLogin").Text = "user";
			Field("txtPassword").Text = "secret";
			// Checking the support option raises a Yes/No question; answering Yes keeps it
			// checked.
			Answering("Yes", () => ((CheckBox)Field("chkIncludeSupport")).Checked = true);
			Click("Next >");
			Assert.IsInstanceOf<StepConfiguration>(_Wizard.CurrentPage);
			((CheckBox)Field("chkSendLog")).Checked = true;
			// Finish saves the state; the new WizardState below then reads the .config back from
			// disk.
			Click("Finish");
			Assert.AreEqual(DialogResult.OK, _Wizard.DialogResult);

			WizardState state = new WizardState();
			Assert.AreEqual("smtp.example.com", state.SmtpServer);
			// The port comes back as a string, read from system.net/mailSettings/smtp.
			Assert.AreEqual("587", state.Port);
			Assert.AreEqual("sender@example.com", state.From);
			CollectionAssert.AreEqual(new[] { "admin@example.com", "second@example.com" }, state.To);
			Assert.IsTrue(state.Authentication);
			Assert.AreEqual("user", state.Login);
			Assert.AreEqual("secret", state.Password);
			Assert.IsTrue(state.IncludeSupportTeam);
			Assert.IsTrue(state.SendLog);
		}

		[Test]
		public void BackAndCancel_MoveBackAndWriteNothing()
		{
			WizardOpen();
			SmtpFill("smtp.example.com", 25, "sender@example.com", "admin@example.com");
			Click("Next >");
			((CheckBox)Field("chkSendLog")).Checked = true;
			// Back and Next keep the page values in the shared state, so the checkbox keeps its
			// value across the round trip.
			Click("< Back");
			Assert.IsInstanceOf<StepSmtp>(_Wizard.CurrentPage);
			Assert.AreEqual("smtp.example.com", Field("txtServer").Text);
			Click("Next >");
			Assert.IsTrue(((CheckBox)Field("chkSendLog")).Checked);
			Click("< Back");
			Click("Cancel");

			Assert.AreEqual(DialogResult.Cancel, _Wizard.DialogResult);
			// Cancel must not save: the .config stays absent and a fresh state reads an empty
			// server.
			Assert.IsFalse(File.Exists(CONFIG_PATH));
			Assert.AreEqual(string.Empty, new WizardState().SmtpServer);
		}
	}
}
