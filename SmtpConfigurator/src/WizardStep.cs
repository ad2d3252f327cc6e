/*
 * Identifies the two wizard pages, the SMTP step first and the configuration step second.
 */
using FormsFramework.Windows.Forms.Wizards;

	namespace SmtpConfigurator
	{
		#region WizardStep

		public enum WizardStep 
		{
			StepSmtp, 
			StepConfiguration
		}
		#endregion
	}
