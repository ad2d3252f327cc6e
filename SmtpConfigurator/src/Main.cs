/*
 * Launches a two-page wizard: the SMTP page is added as the start page, the configuration page as
 * the finish page, then the form runs the message loop.
 */
using System;
using System.Windows.Forms;

using FormsFramework;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Wizards;
using FrameworkBase.Business.Attributes;

namespace SmtpConfigurator
{
	static class MainClass
	{
		[STAThread]
		static void Main ()		
		{
			Application.EnableVisualStyles ();
			// Windows Forms requires this call before any window exists, so it must stay ahead of
			// the WizardForm construction.
			Application.SetCompatibleTextRenderingDefault (false);
			AdvancedDefaultLookAndFeel.SkinStyle = SkinStyle.Envy8;

			WizardForm frm = new WizardForm (null, string.Empty, null, typeof (WizardState));
			frm.PageAdd (new StepSmtp (), PageType.ptStart);
			frm.PageAdd (new StepConfiguration(), PageType.ptFinish); 
			Application.Run (frm);
		}	
	}
}
[FrameworkBase.Business.Attributes.DefaultNamespace("SmtpConfigurator")]
internal sealed class AssemblyInfo
{
    public AssemblyInfo()
    {
    }
}
