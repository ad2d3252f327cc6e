/*
 * Provides the finish page, with one checkbox bound to WizardState.SendLog. StateLoad copies the
 * state value into the box and StateStore copies it back, which keeps the choice across Back and
 * Next.
 */
using FormsFramework.Windows.Forms.Editors;
using FormsFramework.Windows.Forms.Wizards;

namespace SmtpConfigurator
{
	/// <summary>
	/// Finish page of the wizard: whether the log is sent with the notifications.
	/// </summary>
	public class StepConfiguration : WizardPage
	{
		#region Fields

		private readonly AdvancedCheckEdit _chkSendLog = new AdvancedCheckEdit();

		#endregion

		#region Constructor

		public StepConfiguration()
		{
			// Tests look the box up by this name in the page's Controls.
			_chkSendLog.Name = "chkSendLog";
			_chkSendLog.ResourceID = "OptionSendLog_Text";
			// Fixed position and width; the height stays the editor's default.
			_chkSendLog.SetBounds(12, 12, 400, _chkSendLog.Height);
			Controls.Add(_chkSendLog);
		}
		#endregion

		#region Properties

		public override string Title
		{
			get { return Strings.StepConfiguration_Title; }
		}

		public override string Description
		{
			get { return Strings.StepConfiguration_Description; }
		}
		#endregion

		#region Methods

		public override void StateLoad()
		{
			_chkSendLog.Checked = ((WizardState)State).SendLog;
		}

		public override void StateStore()
		{
			((WizardState)State).SendLog = _chkSendLog.Checked;
		}
		#endregion
	}
}
