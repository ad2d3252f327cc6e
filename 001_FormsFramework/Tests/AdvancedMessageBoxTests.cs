using System.Threading;
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using NUnit.Framework;

namespace FormsFramework.Tests
{
	[TestFixture, Apartment(ApartmentState.STA)]
	public class AdvancedMessageBoxTests
	{
		/// <summary>Finds the button with the given text among the controls of aParent and below.</summary>
		private static AdvancedButton ButtonFind(Control aParent, string aText)
		{
			foreach (Control control in aParent.Controls)
			{
				AdvancedButton button = (control as AdvancedButton) ?? ButtonFind(control, aText);
				if (button != null && button.Text == aText)
					return button;
			}
			return null;
		}

		[Test]
		public void Show_YesNo_ReturnsTheClickedButton()
		{
			using (AdvancedForm owner = new AdvancedForm())
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
			{
				owner.Show();
				timer.Interval = 200;
				timer.Tick += delegate
				{
					foreach (Form form in Application.OpenForms)
						if (form is AdvancedMessageBox)
						{
							AdvancedButton no = ButtonFind(form, "No");
							if (no != null)
							{
								timer.Stop();
								no.PerformClick();
							}
							else
								form.Close(); // no "No" button: fail below instead of waiting forever
							return;
						}
				};
				timer.Start();

				DialogResult result = AdvancedMessageBox.Show(owner, "Close the file?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

				timer.Stop();
				Assert.AreEqual(DialogResult.No, result);
				owner.Close();
			}
		}
	}
}
