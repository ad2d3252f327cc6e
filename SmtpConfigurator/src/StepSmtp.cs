/*
 * Builds the SMTP wizard page in code and moves its values to and from the shared WizardState:
 * StateLoad fills the controls, and StateStore trims the text and writes it back. Recipients are
 * edited in a list through the Add and Remove buttons. The support option asks for confirmation
 * unless it is being loaded. Test connection first validates, then sends one e-mail on a
 * background worker and reports success, timeout or another error in a message box.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FormsFramework.Windows.Forms.Wizards;
using FrameworkBase.Mail;
using FrameworkBase.Utils;

namespace SmtpConfigurator
{
	/// <summary>
	/// Wizard page of the SMTP settings: server, port, credentials, sender, recipients, support team, and a test e-mail.
	/// </summary>
	public class StepSmtp : WizardPage
	{
		#region Constants

		private const string TEST_SUBJECT = "SMTP Configurator: test e-mail";
		private const string TEST_BODY = "This e-mail was sent by the SMTP Configurator to test the SMTP settings.";

		#endregion

		#region Fields

		private readonly AdvancedTextEdit _txtServer = new AdvancedTextEdit();
		private readonly AdvancedTextEdit _txtPort = new AdvancedTextEdit();
		private readonly AdvancedCheckEdit _chkAuthentication = new AdvancedCheckEdit();
		private readonly AdvancedTextEdit _txtLogin = new AdvancedTextEdit();
		private readonly AdvancedTextEdit _txtPassword = new AdvancedTextEdit();
		private readonly AdvancedTextEdit _txtFrom = new AdvancedTextEdit();
		private readonly AdvancedTextEdit _txtTo = new AdvancedTextEdit();
		private readonly AdvancedButton _btnAdd = new AdvancedButton();
		private readonly ListBoxControl _lstTo = new ListBoxControl();
		private readonly AdvancedButton _btnRemove = new AdvancedButton();
		private readonly AdvancedCheckEdit _chkIncludeSupport = new AdvancedCheckEdit();
		private readonly AdvancedButton _btnTestConnection = new AdvancedButton();
		/// <summary>
		/// Set during StateLoad, so restoring a checked support option does not pop the
		/// confirmation question.
		/// </summary>
		private bool _Loading;

		#endregion

		#region Constructor

		public StepSmtp()
		{
			// Arguments: label resource, control name, control, top, left, width; rows sit roughly
			// 28 pixels apart.
			ControlAdd("StepSmtp_lblServer", "txtServer", _txtServer, 12, 130, 240);
			ControlAdd("StepSmtp_lblPort", "txtPort", _txtPort, 40, 130, 60);
			ControlAdd(null, "chkAuthentication", _chkAuthentication, 68, 12, 300);
			ControlAdd("StepSmtp_lblLogin", "txtLogin", _txtLogin, 94, 130, 200);
			ControlAdd("StepSmtp_lblPassword", "txtPassword", _txtPassword, 122, 130, 200);
			ControlAdd("StepSmtp_lblFrom", "txtFrom", _txtFrom, 156, 130, 240);
			// Label only: with no control, it auto-sizes to its full text.
			ControlAdd("StepSmtp_lblRootUser", null, null, 188, 0, 0);
			ControlAdd("StepSmtp_lblTo", "txtTo", _txtTo, 212, 130, 240);
			ControlAdd(null, "btnAdd", _btnAdd, 210, 380, 90);
			ControlAdd(null, "lstTo", _lstTo, 240, 130, 240);
			ControlAdd(null, "btnRemove", _btnRemove, 240, 380, 90);
			ControlAdd(null, "chkIncludeSupport", _chkIncludeSupport, 318, 12, 360);
			ControlAdd(null, "btnTestConnection", _btnTestConnection, 346, 12, 150);
			// Set after placement, because ControlAdd keeps each control's default height.
			_lstTo.Height = 70;
			_txtPassword.Properties.PasswordChar = '*';

			_chkAuthentication.ResourceID = "StepSmtp_chkAuthentication";
			_chkIncludeSupport.ResourceID = "StepSmtp_chkIncludeSupport";
			_btnAdd.ResourceID = "StepSmtp_btnAdd";
			_btnRemove.ResourceID = "StepSmtp_btnRemove";
			_btnTestConnection.ResourceID = "StepSmtp_btnTestConnection";

			// Login and password are editable only while authentication is checked.
			_chkAuthentication.CheckedChanged += delegate { _txtLogin.Enabled = _txtPassword.Enabled = _chkAuthentication.Checked; };
			_chkIncludeSupport.CheckedChanged += IncludeSupport_CheckedChanged;
			_btnAdd.Click += delegate { RecipientAdd(); };
			// SelectedIndex is -1 when nothing is selected, so Remove then does nothing.
			_btnRemove.Click += delegate { if (_lstTo.SelectedIndex >= 0) _lstTo.Items.RemoveAt(_lstTo.SelectedIndex); };
			_btnTestConnection.Click += delegate { ConnectionTest(); };
		}
		#endregion

		#region Properties

		public override string Title
		{
			get { return Strings.StepSmtp_Title; }
		}

		public override string Description
		{
			get { return Strings.StepSmtp_Description; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Places a control, with a label of the given resource before it when aResourceID is set.
		/// </summary>
		private void ControlAdd(string aResourceID, string aName, Control aControl, int aTop, int aLeft, int aWidth)
		{
			if (aResourceID != null)
			{
				AdvancedLabel label = new AdvancedLabel();
				label.ResourceID = aResourceID;
				// Labels sit in a fixed column at x=12, 3 pixels lower than their control so the
				// text lines up.
				label.SetBounds(12, aTop + 3, 115, 18);
				// Only a standalone label auto-sizes; beside a control it keeps its 115-pixel
				// width.
				label.AutoSize = aControl == null;
				Controls.Add(label);
			}
			if (aControl != null)
			{
				aControl.Name = aName;
				aControl.SetBounds(aLeft, aTop, aWidth, aControl.Height);
				Controls.Add(aControl);
			}
		}

		private void IncludeSupport_CheckedChanged(object aSender, EventArgs aEventArgs)
		{
			// Unchecking never asks. Checking asks Yes/No, and any answer but Yes unchecks the box
			// again; that re-enters this handler with Checked false, so it stops there.
			if (!_Loading && _chkIncludeSupport.Checked &&
				AdvancedMessageBox.Show(this, Strings.mbox_IncludeSupportTeam, Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				_chkIncludeSupport.Checked = false;
		}

		private void RecipientAdd()
		{
			// Trimmed, so blank text is ignored, as is an entry already in the list.
			string recipient = _txtTo.Text.Trim();
			if (recipient.Length > 0 && !_lstTo.Items.Contains(recipient))
				_lstTo.Items.Add(recipient);
			// The text box is cleared even when nothing was added.
			_txtTo.Text = string.Empty;
		}

		private static bool TimeoutCheck(Exception aException)
		{
			// Walks the exception and its inner exceptions. A TimeoutException, a timed-out socket
			// or web status, or any message containing "timed out" counts as a timeout.
			for (Exception e = aException; e != null; e = e.InnerException)
				if (e is TimeoutException || (e is SocketException && ((SocketException)e).SocketErrorCode == SocketError.TimedOut) ||
					(e is WebException && ((WebException)e).Status == WebExceptionStatus.Timeout) ||
					e.Message.IndexOf("timed out", StringComparison.OrdinalIgnoreCase) >= 0)
					return true;
			return false;
		}

		/// <summary>
		/// Sends a test e-mail with the entered settings in the background and tells the result.
		/// </summary>
		public bool ConnectionTest()
		{
			// Returns false before sending when validation fails.
			if (!StateValidate())
				return false;

			// Captured by the worker delegate; the result comes back through the success and
			// exception locals that the send callback sets.
			WizardState state = (WizardState)State;
			bool success = false;
			Exception exception = null;
			object result;
			// When ThreadExecute returns false, the method returns false and shows no result box.
			if (!ThreadExecute(delegate(BackgroundWorkerEx aWorker, DoWorkEventArgs aEventArgs)
				{
					// Recipients are joined with ';' and the port is parsed here. The login is
					// passed only with authentication, but the password is passed either way.
					EmailNotificationBase.Send(state.From, string.Join(";", state.To), TEST_SUBJECT, TEST_BODY, state.SmtpServer, int.Parse(state.Port),
						state.Authentication ? state.Login : null, state.Password, null, false,
						delegate(bool aSuccess, Exception aException, string aTo, Attachment[] aAttachments) { success = aSuccess; exception = aException; });
				}, null, true, true, out result))
				return false;

			// A timeout gets a warning, and any other failure gets an error box with the
			// exception's text as detail.
			if (success)
				AdvancedMessageBox.Show(this, Strings.StepSmtp_AdvancedMessageBox_Finished, Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
			else if (TimeoutCheck(exception))
				AdvancedMessageBox.Show(this, Strings.StepSmtp_AdvancedMessageBox_TextTimeout, Strings.StepSmtp_ConnectionNotSuccessful, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			else
				AdvancedMessageBox.Show(this, Strings.StepSmtp_AdvancedMessageBox_TextError, Strings.StepSmtp_ConnectionNotSuccessful, MessageBoxButtons.OK, MessageBoxIcon.Error, ExceptionUtils.ToString(exception));
			return success;
		}

		public override void StateLoad()
		{
			WizardState state = (WizardState)State;
			// Raised before the checkboxes are set, so their handlers see a load rather than a
			// user click.
			_Loading = true;
			_txtServer.Text = state.SmtpServer;
			_txtPort.Text = state.Port;
			_chkAuthentication.Checked = state.Authentication;
			// Set explicitly, because CheckedChanged does not fire when Checked keeps its value.
			_txtLogin.Enabled = _txtPassword.Enabled = state.Authentication;
			_txtLogin.Text = state.Login;
			_txtPassword.Text = state.Password;
			_txtFrom.Text = state.From;
			// Cleared first, so reloading does not duplicate recipients.
			_lstTo.Items.Clear();
			foreach (string recipient in state.To)
				_lstTo.Items.Add(recipient);
			_chkIncludeSupport.Checked = state.IncludeSupportTeam;
			_Loading = false;
		}

		public override void StateStore()
		{
			WizardState state = (WizardState)State;
			// Text fields are trimmed; the password is kept as typed.
			state.SmtpServer = _txtServer.Text.Trim();
			state.Port = _txtPort.Text.Trim();
			state.Authentication = _chkAuthentication.Checked;
			state.Login = _txtLogin.Text.Trim();
			state.Password = _txtPassword.Text;
			state.From = _txtFrom.Text.Trim();
			// The list is refilled in place, since the state exposes only a getter for it.
			state.To.Clear();
			foreach (object recipient in _lstTo.Items)
				state.To.Add(recipient.ToString());
			state.IncludeSupportTeam = _chkIncludeSupport.Checked;
		}
		#endregion
	}
}
