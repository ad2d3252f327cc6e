using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace FormsFramework.Windows.Forms.Wizards {
	/// <summary>
	/// Wizard: a header with the page's title and description, the current page, and the buttons of
	/// WizardCommand: Back, Next (Finish on the finish page) and Cancel.
	/// </summary>
	public class WizardForm : AdvancedForm {
		#region Fields

		/// <summary>
		/// When this is empty, the form's title follows the title of the current page.
		/// </summary>
		private readonly string _Caption;
		private readonly WizardStateBO _State;
		private readonly List<WizardPage> _Pages = new List<WizardPage>();
		/// <summary>
		/// Holds the type of each page, at the same index as _Pages.
		/// </summary>
		private readonly List<PageType> _PageTypes = new List<PageType>();
		/// <summary>
		/// The index stays -1 until the first page is added, and CurrentPage is null until then.
		/// </summary>
		private int _PageIndex = -1;

		private readonly PanelControl _PagePanel = new PanelControl();
		private readonly AdvancedLabel _TitleLabel = new AdvancedLabel();
		private readonly AdvancedLabel _DescriptionLabel = new AdvancedLabel();
		private readonly AdvancedButton _BackButton = new AdvancedButton();
		private readonly AdvancedButton _NextButton = new AdvancedButton();
		private readonly AdvancedButton _CancelButton = new AdvancedButton();

		#endregion

		#region Constructor

		/// <summary>
		///		Creates the wizard and its state object, an instance of aStateType (a WizardStateBO).
		/// </summary>
		public WizardForm(Form aOwner, string aCaption, Image aHeaderImage, Type aStateType) {
			Owner = aOwner;
			_Caption = aCaption;
			// aStateType must derive from WizardStateBO and have a public parameterless
			// constructor. Otherwise the creation or the cast throws.
			_State = (WizardStateBO)Activator.CreateInstance(aStateType);

			ClientSize = new Size(520, 490);
			StartPosition = FormStartPosition.CenterScreen;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			if (!string.IsNullOrEmpty(aCaption))
				Text = aCaption;

			PanelControl header = new PanelControl();
			header.Dock = DockStyle.Top;
			header.Height = 60;
			header.BackColor = Color.White;
			_TitleLabel.Font = new Font(_TitleLabel.Font, FontStyle.Bold);
			_TitleLabel.SetBounds(12, 8, 420, 18);
			_DescriptionLabel.SetBounds(24, 28, 408, 28);
			header.Controls.Add(_TitleLabel);
			header.Controls.Add(_DescriptionLabel);
			if (aHeaderImage != null) {
				PictureBox picture = new PictureBox();
				picture.Image = aHeaderImage;
				picture.SizeMode = PictureBoxSizeMode.Zoom;
				picture.SetBounds(452, 4, 56, 52);
				header.Controls.Add(picture);
			}

			PanelControl buttons = new PanelControl();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 44;
			ButtonPrepare(buttons, _BackButton, "WizardForm_Back", 250, WizardCommand.Back);
			// The Next button runs Accept. Its text switches to Finish on a finish page.
			ButtonPrepare(buttons, _NextButton, "WizardForm_Next", 340, WizardCommand.Accept);
			ButtonPrepare(buttons, _CancelButton, "WizardForm_Cancel", 430, WizardCommand.Cancel);

			_PagePanel.Dock = DockStyle.Fill;
			// The fill panel is added first, so it is docked last and takes only the space left by
			// the header and the button bar.
			Controls.Add(_PagePanel);
			Controls.Add(buttons);
			Controls.Add(header);
		}
		#endregion

		#region Properties

		public WizardStateBO State {
			get { return _State; }
		}

		public WizardPage CurrentPage {
			get { return _PageIndex < 0 ? null : _Pages[_PageIndex]; }
		}
		#endregion

		#region Methods

		private void ButtonPrepare(Control aParent, AdvancedButton aButton, string aResourceID, int aLeft, WizardCommand aCommand) {
			aButton.ResourceID = aResourceID;
			aButton.SetBounds(aLeft, 10, 80, 24);
			// A click goes through CommandExecute, so a click and a call to it follow the same
			// rules.
			aButton.Click += delegate { CommandExecute(aCommand); };
			aParent.Controls.Add(aButton);
		}

		private void PageShow(int aIndex) {
			WizardPage page = _Pages[aIndex];
			// The previous page is taken out of the panel but kept in _Pages, so going back shows
			// the same instance.
			_PagePanel.Controls.Clear();
			_PageIndex = aIndex;
			page.Dock = DockStyle.Fill;
			_PagePanel.Controls.Add(page);
			// The page loads the state after it is placed and indexed.
			page.StateLoad();

			_TitleLabel.Text = page.Title;
			_DescriptionLabel.Text = page.Description;
			if (string.IsNullOrEmpty(_Caption))
				Text = page.Title;
			// Back is disabled on the first page and on any start page, so the wizard never goes
			// back past a start page.
			_BackButton.Enabled = aIndex > 0 && _PageTypes[aIndex] != PageType.ptStart;
			_NextButton.ResourceID = _PageTypes[aIndex] == PageType.ptFinish ? "WizardForm_Finish" : "WizardForm_Next";
		}

		/// <summary>
		///		Adds a page; the first page added is shown.
		/// </summary>
		public void PageAdd(WizardPage aPage, PageType aPageType) {
			// Every page shares the wizard's one state object.
			aPage.State = _State;
			_Pages.Add(aPage);
			_PageTypes.Add(aPageType);
			// Only the first page added is shown here; later pages wait for Accept.
			if (_PageIndex < 0)
				PageShow(0);
		}

		/// <summary>
		///		Runs a wizard command: Accept validates the page and moves on (on the finish page it saves
		///		the state and closes with OK), Back stores the page and moves back without validating, Cancel closes without saving.
		/// </summary>
		public void CommandExecute(WizardCommand aCommand) {
			switch (aCommand) {
				case WizardCommand.Back:
					if (_BackButton.Enabled) {
						// The page's input is stored without validating, so invalid input is kept
						// when going back.
						_Pages[_PageIndex].StateStore();
						PageShow(_PageIndex - 1);
					}
					break;

				case WizardCommand.Cancel:
					// Cancel neither stores the page nor saves the state.
					DialogResult = DialogResult.Cancel;
					Close();
					break;

				case WizardCommand.Accept:
					// An invalid page stays shown, and StateValidate has already shown its error.
					if (!_Pages[_PageIndex].StateValidate())
						return;

					// A finish page closes the wizard even when pages follow it. The last page
					// also finishes, even if it is not a finish page.
					if (_PageTypes[_PageIndex] == PageType.ptFinish || _PageIndex == _Pages.Count - 1) {
						// If Save throws, the form stays open without a result.
						_State.Save();
						DialogResult = DialogResult.OK;
						Close();
					}
					else
						PageShow(_PageIndex + 1);
					break;
			}
		}
		#endregion
	}
}
