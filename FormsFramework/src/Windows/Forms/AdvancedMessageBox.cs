using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Business;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// Modal message box built from a top label, a read-only memo, an optional second label, combo
	/// box and check box. It also has an icon column, a button row and a collapsible more-info
	/// panel. Instances are created only by the static Show methods.
	/// </summary>
	[ToolboxItem(false)]
	public class AdvancedMessageBox : AdvancedForm
	{
		#region constants

		private const string AdvancedMessageBox_Button_LessInfo          = "AdvancedMessageBox_Button_LessInfo";
		private const string AdvancedMessageBox_Button_MoreInfo          = "AdvancedMessageBox_Button_MoreInfo";
		private const string AdvancedMessageBox_Caption                  = "AdvancedMessageBox_Caption_";
		private const string AdvancedMessageBox_MSG_CloseApp             = "AdvancedMessageBox_MSG_CloseApp";

		/// <summary>
		/// Pixel sizes used by the layout. Content starts 10 pixels in from the border, controls
		/// are stacked 5 pixels apart, and buttons are 75 by 23 with 10 pixels between them.
		/// </summary>
		private const int    BUTTON_HEIGHT_DEFAULT                    = 23;
		private const int    BUTTON_WIDTH_DEFAULT                     = 75;
		private const int    ITEM_HEIGHT_DEFAULT                      = 100;
		private const int    ITEM_WIDTH_DEFAULT                       = 300;
		private const int    ITEM_WIDTH_MIN                           = 100;
		private const int    SPACER_BORDER_HEIGHT                     = 10;
		private const int    SPACER_BORDER_WIDTH                      = 10;
		private const int    SPACER_BUTTON_WIDTH                      = 10;
		private const int    SPACER_HEIGHT                            = 5;

		#endregion


		#region members

		private PictureBox		_icon;
		/// <summary>
		/// Shared by all instances and loaded once by the static constructor.
		/// </summary>
		private static DevExpress.Utils.Images	_images;
		private AdvancedPanel	_pnlAll;
		private AdvancedPanel	_pnlContent;
		private AdvancedPanel	_pnlEverything;
		private AdvancedPanel	_pnlIcon;
		private AdvancedPanel	_pnlButtons;
		private AdvancedPanel	_pnlMoreInfo;

		private AdvancedButton	_btnMoreInfo;
		private AdvancedLabel	_label1;
		private AdvancedLabel	_label3;
		private AdvancedMemoEdit	_memo2;
		private AdvancedMemoEdit	_memo5;
		private AdvancedCheckEdit	_checkEdit;
		private AdvancedComboBox	_combo4;
		private bool			_moreInfoExpanded = false;

		#endregion


		#region init and end

		static AdvancedMessageBox()
		{
			// The strip is the AdvancedMessageBox.png resource beside this type, cut into 32 by 32
			// tiles. Show uses indexes 0 to 3 for error, information, question and warning. The
			// strip must therefore hold at least four tiles in that order.
			_images = AdvancedImageCollection.ImageCollectionGet(typeof(AdvancedMessageBox), new Size(32, 32)).Images;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="AdvancedMessageBox"/> class.
		/// </summary>
		private AdvancedMessageBox()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void InitializeComponent()
		{
			this._pnlEverything    = new AdvancedPanel();
			this._pnlAll           = new AdvancedPanel();
			this._pnlContent       = new AdvancedPanel();
			this._pnlIcon          = new AdvancedPanel();
			this._icon             = new PictureBox();
			this._pnlButtons       = new AdvancedPanel();
			this._pnlMoreInfo      = new AdvancedPanel();

			((System.ComponentModel.ISupportInitialize)(this._pnlEverything)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pnlAll)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pnlMoreInfo)).BeginInit();
			this._pnlEverything.SuspendLayout();
			this._pnlAll.SuspendLayout();
			this._pnlMoreInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pnlContent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pnlIcon)).BeginInit();
			this._pnlIcon.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pnlButtons)).BeginInit();
			this.SuspendLayout();
			// 
			// _pnlEverything
			// 
			this._pnlEverything.BorderStyle					= FormsFramework.AdvancedBorderStyle.NoBorder;
			this._pnlEverything.Controls.Add(this._pnlAll);
			this._pnlEverything.Controls.Add(this._pnlMoreInfo);
			this._pnlEverything.Location					= new Point(0, 0);
			this._pnlEverything.Name						= "_pnlEverything";
			this._pnlEverything.Size						= new Size(388, 168);
			this._pnlEverything.Dock						= DockStyle.Fill;
			this._pnlEverything.TabIndex					= 0;
			// 
			// _pnlAll
			// 
			this._pnlAll.BorderStyle						= FormsFramework.AdvancedBorderStyle.NoBorder;
			this._pnlAll.Controls.Add(this._pnlContent);
			this._pnlAll.Controls.Add(this._pnlIcon);
			this._pnlAll.Controls.Add(this._pnlButtons);
			this._pnlAll.Location							= new Point(0, 0);
			this._pnlAll.Name								= "_pnlAll";
			this._pnlAll.Size								= new Size(388, 168);
			this._pnlAll.TabIndex							= 0;
			this._pnlAll.Text								= "advancedPanel1";
			// 
			// _pnlContent
			// 
			this._pnlContent.BorderStyle					= FormsFramework.AdvancedBorderStyle.NoBorder;
			this._pnlContent.Dock							= DockStyle.Fill;
			this._pnlContent.Location						= new Point(52, 0);
			this._pnlContent.Name							= "_pnlContent";
			this._pnlContent.Size							= new Size(336, 125);
			this._pnlContent.TabIndex						= 5;
			// 
			// _pnlIcon
			// 
			this._pnlIcon.BorderStyle						= FormsFramework.AdvancedBorderStyle.NoBorder;
			this._pnlIcon.Controls.Add(this._icon);
			this._pnlIcon.Dock								= DockStyle.Left;
			this._pnlIcon.Location							= new Point(0, 0);
			this._pnlIcon.Name								= "_pnlIcon";
			this._pnlIcon.Size								= new Size(52, 125);
			this._pnlIcon.TabIndex							= 4;
			// 
			// _icon
			// 
			this._icon.Location								= new Point(12, 12);
			this._icon.Name									= "_icon";
			this._icon.Size									= new Size(32, 32);
			this._icon.TabIndex								= 0;
			this._icon.TabStop								= false;
			// 
			// _pnlButtons
			// 
			this._pnlButtons.BorderStyle					= FormsFramework.AdvancedBorderStyle.NoBorder;
			this._pnlButtons.Dock							= DockStyle.Bottom;
			this._pnlButtons.Location						= new Point(0, 125);
			this._pnlButtons.Name							= "_pnlButtons";
			this._pnlButtons.Size							= new Size(388, 43);
			this._pnlButtons.TabIndex						= 3;
			// 
			// _pnlMoreInfo
			// 
			this._pnlMoreInfo.BorderStyle					= FormsFramework.AdvancedBorderStyle.NoBorder;
			this._pnlMoreInfo.Location						= new Point(0, 125);
			this._pnlMoreInfo.Name							= "_pnlMoreInfo";
			this._pnlMoreInfo.Size							= new Size(200, 100);
			this._pnlMoreInfo.Visible						= false;
			this._pnlMoreInfo.TabIndex						= 4;
			// 
			// AdvancedMessageBox
			// 
			this.AutoScaleBaseSize							= new Size(5, 14);
			this.ClientSize									= new Size(388, 169);
			this.Controls.Add(this._pnlEverything);
			this.FormBorderStyle							= FormBorderStyle.FixedDialog;
			this.MaximizeBox								= false;
			this.MinimizeBox								= false;
			this.Name										= "AdvancedMessageBox";
			this.ShowInTaskbar								= false;
			this.StartPosition								= FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this._pnlAll)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pnlMoreInfo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pnlEverything)).EndInit();
			this._pnlAll.ResumeLayout(false);
			this._pnlMoreInfo.ResumeLayout(false);
			this._pnlEverything.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._pnlContent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pnlIcon)).EndInit();
			this._pnlIcon.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._pnlButtons)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion


		#region operation

		/// <summary>
		/// Buttons the add.
		/// </summary>
		/// <param name="aDialogResult">The a dialog result.</param>
		/// <param name="aDefaultButton">The a default button.</param>
		/// <param name="aMoreInfoButton">if set to <c>true</c> [a more info button].</param>
		private int ButtonsAdd(DialogResult aDialogResult, MessageBoxDefaultButton aDefaultButton, bool aMoreInfoButton)
		{
			// With one button, only Button1 is accepted as the default. Any other value throws.
			if (aDefaultButton != MessageBoxDefaultButton.Button1)
				throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodBase.GetCurrentMethod()) + "Invalid Default Button: '" + aDefaultButton.ToString() + "'", ExceptionKind.InitError);

			int		lMinWidth = 0;
			AdvancedButton	lButton1	= new AdvancedButton();

			lButton1.Size			= new Size(BUTTON_WIDTH_DEFAULT, BUTTON_HEIGHT_DEFAULT);
			lButton1.Text			= ResourceUtils.StringGet(aDialogResult, ResourceAssembly);
			lButton1.DialogResult	= aDialogResult;
			
			this.DialogResult		= aDialogResult;
			_pnlButtons.Controls.Add(lButton1);
			// The single button is both accept and cancel button, so Enter and Esc both return
			// aDialogResult.
			this.AcceptButton		= this.CancelButton = lButton1;

			// Each button adds itself plus one spacer, and the return value removes the leading
			// spacer. OK alone gives 10 + 75 - 10 = 75.
			lMinWidth			   += SPACER_BUTTON_WIDTH + lButton1.Width;

			if (aMoreInfoButton)
			{
				_btnMoreInfo		= MoreInfoButtonConstruct(_pnlButtons);

				_pnlButtons.Controls.Add(_btnMoreInfo);
				lMinWidth		   += SPACER_BUTTON_WIDTH + _btnMoreInfo.Width;
			}

			((Control) this.AcceptButton).Select();
			return lMinWidth - SPACER_BUTTON_WIDTH;
		}
		/// <summary>
		/// Buttons the add.
		/// </summary>
		/// <param name="aDialogResult1">The a dialog result1.</param>
		/// <param name="aDialogResult2">The a dialog result2.</param>
		/// <param name="aDefaultButton">The a default button.</param>
		/// <param name="aMoreInfoButton">if set to <c>true</c> [a more info button].</param>
		private int ButtonsAdd(DialogResult aDialogResult1, DialogResult aDialogResult2, MessageBoxDefaultButton aDefaultButton, bool aMoreInfoButton)
		{
			// Two buttons allow Button1 or Button2 as the default. Button3 throws.
			if (aDefaultButton == MessageBoxDefaultButton.Button3)
				throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodBase.GetCurrentMethod()) + "Invalid Default Button: '" + aDefaultButton.ToString() + "'", ExceptionKind.InitError);

			int		lMinWidth = 0;
			AdvancedButton	lButton1	= new AdvancedButton();

			lButton1.Size			= new Size(BUTTON_WIDTH_DEFAULT, BUTTON_HEIGHT_DEFAULT);
			lButton1.Text			= ResourceUtils.StringGet(aDialogResult1, ResourceAssembly);
			lButton1.DialogResult	= aDialogResult1;
			_pnlButtons.Controls.Add(lButton1);
			lMinWidth			   += SPACER_BUTTON_WIDTH + lButton1.Width;

			AdvancedButton	lButton2	= new AdvancedButton();

			lButton2.Size			= new Size(BUTTON_WIDTH_DEFAULT, BUTTON_HEIGHT_DEFAULT);
			lButton2.Text			= ResourceUtils.StringGet(aDialogResult2, ResourceAssembly);
			lButton2.DialogResult	= aDialogResult2;
			_pnlButtons.Controls.Add(lButton2);
			lMinWidth			   += SPACER_BUTTON_WIDTH + lButton1.Width;

			if (aMoreInfoButton)
			{
				_btnMoreInfo		= MoreInfoButtonConstruct(_pnlButtons);
				_pnlButtons.Controls.Add(_btnMoreInfo);
				lMinWidth		   += SPACER_BUTTON_WIDTH + _btnMoreInfo.Width;
			}

			if (aDefaultButton == MessageBoxDefaultButton.Button1)
				this.AcceptButton	= lButton1;
			else
				this.AcceptButton	= lButton2;
			// Esc is mapped only when the second button is Cancel. A Yes/No pair gets no cancel
			// button.
			if (aDialogResult2 == DialogResult.Cancel)
				this.CancelButton	= lButton2;

			((Control) this.AcceptButton).Select();
			return lMinWidth - SPACER_BUTTON_WIDTH;
		}
		/// <summary>
		/// Buttons the add.
		/// </summary>
		/// <param name="aDialogResult1">The a dialog result1.</param>
		/// <param name="aDialogResult2">The a dialog result2.</param>
		/// <param name="aDialogResult3">The a dialog result3.</param>
		/// <param name="aDefaultButton">The a default button.</param>
		/// <param name="aMoreInfoButton">if set to <c>true</c> [a more info button].</param>
		private int ButtonsAdd(DialogResult aDialogResult1, DialogResult aDialogResult2, DialogResult aDialogResult3, MessageBoxDefaultButton aDefaultButton, bool aMoreInfoButton)
		{
			// Three buttons accept any default button value.
			int		lMinWidth = 0;
			AdvancedButton	lButton1 = new AdvancedButton();

			lButton1.Size			= new Size(BUTTON_WIDTH_DEFAULT, BUTTON_HEIGHT_DEFAULT);
			lButton1.Text			= ResourceUtils.StringGet(aDialogResult1, ResourceAssembly);
			lButton1.DialogResult	= aDialogResult1;
			_pnlButtons.Controls.Add(lButton1);
			lMinWidth			   += SPACER_BUTTON_WIDTH + lButton1.Width;

			AdvancedButton	lButton2 = new AdvancedButton();

			lButton2.Size			= new Size(BUTTON_WIDTH_DEFAULT, BUTTON_HEIGHT_DEFAULT);
			lButton2.Text			= ResourceUtils.StringGet(aDialogResult2, ResourceAssembly);
			lButton2.DialogResult	= aDialogResult2;
			_pnlButtons.Controls.Add(lButton2);
			lMinWidth			   += SPACER_BUTTON_WIDTH + lButton2.Width;

			AdvancedButton	lButton3 = new AdvancedButton();

			lButton3.Size			= new Size(BUTTON_WIDTH_DEFAULT, BUTTON_HEIGHT_DEFAULT);
			lButton3.Text			= ResourceUtils.StringGet(aDialogResult3, ResourceAssembly);
			lButton3.DialogResult	= aDialogResult3;
			_pnlButtons.Controls.Add(lButton3);
			lMinWidth			   += SPACER_BUTTON_WIDTH + lButton3.Width;

			if (aMoreInfoButton)
			{
				_btnMoreInfo		= MoreInfoButtonConstruct(_pnlButtons);
				_pnlButtons.Controls.Add(_btnMoreInfo);
				lMinWidth		   += SPACER_BUTTON_WIDTH + _btnMoreInfo.Width;
			}

			// Any value other than Button1 or Button2 selects the third button.
			if (aDefaultButton == MessageBoxDefaultButton.Button1)
				this.AcceptButton	= lButton1;
			else if (aDefaultButton == MessageBoxDefaultButton.Button2)
				this.AcceptButton	= lButton2;
			else
				this.AcceptButton	= lButton3;
			// Esc is mapped only when the third button is Cancel. Abort/Retry/Ignore gets no
			// cancel button.
			if (aDialogResult3 == DialogResult.Cancel)
				this.CancelButton	= lButton3;

			((Control) this.AcceptButton).Select();
			return lMinWidth - SPACER_BUTTON_WIDTH;
		}
		/// <summary>
		/// Buttons the locate.
		/// </summary>
		/// <param name="aPanel">The a panel.</param>
		/// <param name="aMoreInfoButton">if set to <c>true</c> [a more info button].</param>
		private static void ButtonsLocate(AdvancedPanel aPanel, bool aMoreInfoButton)
		{
			// Only AdvancedButton children are placed, in the order they were added. The last one
			// added, the more-info button when present, ends up rightmost.
			ArrayList	list = new ArrayList();
			foreach (Control lControl in aPanel.Controls)
			{
				AdvancedButton	lButton = lControl as AdvancedButton;

				if (lButton != null)
					list.Add(lButton);
			}
			int			lWidth = aPanel.Width - SPACER_BUTTON_WIDTH;
			// Placement runs right to left, starting from the panel's right edge. Each button goes
			// one spacer left of the previous one. On a 388-pixel panel a single 75-pixel button
			// starts at 388 - 10 - 75 = 303.
			int			lCurrentPos = lWidth + SPACER_BUTTON_WIDTH;
			int[]		xpos = new int[list.Count];
			int[]		ypos = new int[list.Count];

			for (int i = list.Count - 1; i >= 0; i--)
			{
				AdvancedButton	lButton =(AdvancedButton) list[i];

				ypos[i]			= (aPanel.Height - lButton.Height)/2;
				lCurrentPos		= lCurrentPos - SPACER_BUTTON_WIDTH - lButton.Width;
				xpos[i]			= lCurrentPos;
			}

			// Without a more-info button, the row is shifted left by half the remaining free space
			// to centre it. With 303 free, the shift is (303 - 10) / 2 = 146, so the button sits
			// at 157, leaving about 157 on each side. With a more-info button the row stays
			// right-aligned.
			int	lDisplacement = aMoreInfoButton ? 0 : (lCurrentPos - SPACER_BUTTON_WIDTH)/2;

			for (int i = 0; i < list.Count; i++)
			{
				AdvancedButton	lButton = (AdvancedButton) list[i];

				// A top-left anchor keeps these computed positions when the panel is later
				// resized.
				lButton.Anchor			= (AnchorStyles.Top | AnchorStyles.Left);	
				lButton.Location		= new Point(xpos[i] - lDisplacement, ypos[i]);
			}
		}
		/// <summary>
		/// Checks the edit add.
		/// </summary>
		/// <param name="aText">The a text.</param>
		/// <param name="aPoint">The a point.</param>
		/// <param name="aInitValue">if set to <c>true</c> [a init value].</param>
		private AdvancedCheckEdit  CheckEditAdd(string aText, Point aPoint, bool aInitValue)
		{
			AdvancedCheckEdit	lEdit = new AdvancedCheckEdit();

			lEdit.Text		= aText;
			lEdit.Location	= aPoint;
			lEdit.Checked	= aInitValue;

			_pnlContent.Controls.Add(lEdit);
			return lEdit;
		}
		/// <summary>
		/// Comboboxes the add.
		/// </summary>
		/// <param name="aDropDownCollection">The a drop down collection.</param>
		/// <param name="aDataMember">The a data member.</param>
		/// <param name="aPoint">The a point.</param>
		private AdvancedComboBox ComboBoxAdd(IDictionary aDropDownCollection, string aDataMember, Point aPoint)
		{
			AdvancedComboBox	lCombo = new AdvancedComboBox();

			lCombo.Properties.DataSource		= aDropDownCollection;
			lCombo.Properties.DataMember		= aDataMember;
			lCombo.Properties.DataBind();
			lCombo.EditValue					= null;

			Size		lSize = lCombo.CalcBestSize();

			// The combo is at least 300 pixels wide. Its height stays as measured.
			if (lSize.Width < ITEM_WIDTH_DEFAULT)
				lSize.Width = ITEM_WIDTH_DEFAULT;
            lCombo.Size  = lSize;
            lCombo.Location						= aPoint;
			lCombo.SelectedIndex				= 0;
			_pnlContent.Controls.Add(lCombo);
			return lCombo;
		}
		/// <summary>
		/// Forms the caption get.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aIcon">The a icon.</param>
		private static string FormCaptionGet(IWin32Window aOwner, MessageBoxIcon aIcon)
		{
			// Caption fallback order: an MDI child uses its parent's title, and any other form
			// uses its own. A control uses its form's title. Everything else gets a localized
			// caption chosen by the icon.
			if (aOwner is Form)
			{
				Form	lForm = (Form) aOwner;

				if (lForm.IsMdiChild && lForm.MdiParent != null)
					return lForm.MdiParent.Text;
				else
					return lForm.Text;
			}

			Control	lChild = aOwner as Control;

			if (lChild != null)
			{
				Form	lMain = lChild.FindForm();

				if (lMain != null)
					return lMain.Text;
			}
			// The key is the prefix plus the icon name, for example
			// AdvancedMessageBox_Caption_Warning for Exclamation. It is looked up in this
			// framework's assembly, not the caller's.
			return ResourceUtils.StringGet(AdvancedMessageBox_Caption + FormCaptionResouceIDGet(aIcon), System.Reflection.Assembly.GetExecutingAssembly());
		}
		/// <summary>
		/// Forms the caption resouce ID get.
		/// </summary>
		/// <param name="aIcon">The a icon.</param>
		private static string FormCaptionResouceIDGet(MessageBoxIcon aIcon)
		{
			// Stop and Error share Hand's value, Warning shares Exclamation's, and Information
			// shares Asterisk's. One case therefore covers each pair.
			switch (aIcon)
			{
				case MessageBoxIcon.Hand: // = Stop, Error.-
					return "Error";
				case MessageBoxIcon.Question:
					return "Question";
				case MessageBoxIcon.Exclamation: // = Warning.-
					return "Warning";
				case MessageBoxIcon.Asterisk: // = Information.-
					return "Information";
				default:
					return "None";
			}
		}
		/// <summary>
		/// Labels the add.
		/// </summary>
		/// <param name="aText">The a text.</param>
		/// <param name="aPoint">The a point.</param>
		private AdvancedLabel LabelAdd(string aText, Point aPoint)
		{
			AdvancedLabel	lLabel	= new AdvancedLabel();

			lLabel.Text				= aText;
			lLabel.Location			= aPoint;
			lLabel.AutoSize			= true;
			lLabel.TextAlign		= System.Drawing.ContentAlignment.MiddleLeft;
			lLabel.UseCompatibleTextRendering = false;

			_pnlContent.Controls.Add(lLabel);
			return lLabel;
		}
		/// <summary>
		/// Memoes the add.
		/// </summary>
		/// <param name="aText">The a text.</param>
		/// <param name="aPoint">The a point.</param>
		private AdvancedMemoEdit MemoAdd(string aText, Point aPoint)
		{
			// Memos in the content panel may grow to 6 × 100 = 600 pixels high.
			return	MemoAdd(aText, aPoint, _pnlContent, 6);
		}
		/// <summary>
		/// Memoes the add.
		/// </summary>
		/// <param name="aText">The a text.</param>
		/// <param name="aPoint">The a point.</param>
		/// <param name="aPanel">The a panel.</param>
		/// <param name="aMaxHeightParts">The a max height parts.</param>
		private AdvancedMemoEdit MemoAdd(string aText, Point aPoint, AdvancedPanel aPanel, int aMaxHeightParts)
		{
			AdvancedMemoEdit	lMemo = new AdvancedMemoEdit();

			lMemo.Location			= aPoint;
			// Line feeds become CR LF so that the memo breaks lines on them.
			lMemo.Text				= aText.Replace("\n", "\r\n");
			lMemo.Properties.ReadOnly = true;

			aPanel.Controls.Add(lMemo);
			Size	lSize   = lMemo.CalcBestSize();

			// Width is clamped to 300 to 900 and height to 100 to aMaxHeightParts × 100. The
			// content memo can reach 600, the more-info memo 200.
			if (lSize.Width < ITEM_WIDTH_DEFAULT)
				lSize.Width = ITEM_WIDTH_DEFAULT;
			else if (lSize.Width > 900)
				lSize.Width = 900;

			if (lSize.Height < ITEM_HEIGHT_DEFAULT)
				lSize.Height = ITEM_HEIGHT_DEFAULT;
			else if (lSize.Height > aMaxHeightParts * 100)
				lSize.Height = aMaxHeightParts * 100;
			
			lMemo.Size			= lSize;

			return lMemo;
		}
		/// <summary>
		/// Mores the info add.
		/// </summary>
		/// <param name="aText">The a text.</param>
		/// <param name="aPoint">The a point.</param>
		private AdvancedMemoEdit MoreInfoAdd(string aText, Point aPoint)
		{
			// The more-info memo is capped at 2 × 100 = 200 pixels high.
			return MemoAdd(aText, aPoint, _pnlMoreInfo, 2);
		}
		/// <summary>
		/// Mores the info button construct.
		/// </summary>
		/// <param name="aPanel">The a panel.</param>
		private AdvancedButton MoreInfoButtonConstruct(AdvancedPanel aPanel)
		{
			AdvancedButton	lButton	= new AdvancedButton();

			lButton.Text						= ResourceUtils.StringGet(AdvancedMessageBox_Button_MoreInfo, ResourceAssembly);
			// With DialogResult None, clicking only toggles the more-info panel and does not close
			// the dialog.
			lButton.DialogResult				= DialogResult.None;

			Size	lSize = lButton.CalcBestSize();
			// The button gets 5 pixels of width beyond its measured best size.
			lButton.Size						= new Size(lSize.Width + 5, lSize.Height);
			lButton.Click						+= new EventHandler(MoreInfoButtonClick);
			return lButton;
		}

		#endregion


		#region interface

		/// <summary>
		/// Gets the value of checkbox.
		/// </summary>
		public bool CheckEditValueGet()
		{
			// Returns false when no check box was shown.
			return _checkEdit != null ? _checkEdit.Checked : false;
		}
		/// <summary>
		/// Gets the value selected in the combobox.
		/// </summary>
		public object ComboBoxValueGet()
		{
			// Returns null when no combo box was shown.
			return _combo4 != null ? _combo4.EditValue : null;
		}
		/// <summary>
		/// Not implementeds the yet.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		public static void NotImpementedYet(IWin32Window aOwner)
		{
			AdvancedMessageBox.Show(aOwner, "Not implemented yet.", "Not implemented yet", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		public static DialogResult Show(IWin32Window aOwner, string aText)
		{
			return AdvancedMessageBox.Show(aOwner, aText, null);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		public static DialogResult Show(IWin32Window aOwner, string aText, string aCaption)
		{
			return AdvancedMessageBox.Show(aOwner, aText, aCaption, MessageBoxButtons.OK);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aButtons">The a buttons.</param>
		public static DialogResult Show(IWin32Window aOwner, string aText, string aCaption, MessageBoxButtons aButtons)
		{
			return AdvancedMessageBox.Show(aOwner, aText, aCaption, aButtons, MessageBoxIcon.None);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aButtons">The a buttons.</param>
		/// <param name="aIcon">The a icon.</param>
		public static DialogResult Show(IWin32Window aOwner, string aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon)
		{
			return AdvancedMessageBox.Show(aOwner, aText, aCaption, aButtons, aIcon, MessageBoxDefaultButton.Button1, (string) null);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aButtons">The a buttons.</param>
		/// <param name="aIcon">The a icon.</param>
		/// <param name="aMoreInfo">The a more info.</param>
		public static DialogResult Show(IWin32Window aOwner, string aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, string aMoreInfo)
		{
			return	AdvancedMessageBox.Show(aOwner, aText, aCaption, aButtons, aIcon, MessageBoxDefaultButton.Button1, aMoreInfo);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aButtons">The a buttons.</param>
		/// <param name="aIcon">The a icon.</param>
		/// <param name="aDefaultButton">The a default button.</param>
		public static DialogResult Show(IWin32Window aOwner, string aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, MessageBoxDefaultButton aDefaultButton)
		{
			object	lNoUsed;
			bool	lNoUsed2 = false;

			// A single string becomes the top label, and no memo is shown.
			return	AdvancedMessageBox.Show(aOwner, new string[] {aText, null}, aCaption, aButtons, aIcon, aDefaultButton, null, null, out lNoUsed, null, ref lNoUsed2);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aButtons">The a buttons.</param>
		/// <param name="aIcon">The a icon.</param>
		/// <param name="aDefaultButton">The a default button.</param>
		/// <param name="aMoreInfo">The a more info.</param>
		public static DialogResult Show(IWin32Window aOwner, string aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, MessageBoxDefaultButton aDefaultButton, string aMoreInfo)
		{
			object	lNoUsed;
			bool	lNoUsed2 = false;

			return	AdvancedMessageBox.Show(aOwner, new string[] {aText, null}, aCaption, aButtons, aIcon, aDefaultButton, null, null, out lNoUsed, aMoreInfo, ref lNoUsed2);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText)
		{
			return AdvancedMessageBox.Show(aOwner, aText, null);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption)
		{
			return AdvancedMessageBox.Show(aOwner, aText, aCaption, MessageBoxButtons.OK);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aButtons">The a buttons.</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons)
		{
			return AdvancedMessageBox.Show(aOwner, aText, aCaption, aButtons, MessageBoxIcon.None);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aButtons">The a buttons.</param>
		/// <param name="aIcon">The a icon.</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon)
		{
			object	lNoUsed;
			bool	lNoUsed2 = false;

			return AdvancedMessageBox.Show(aOwner, aText, aCaption, aButtons, aIcon, MessageBoxDefaultButton.Button1, null, null, out lNoUsed, null, ref lNoUsed2);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aButtons">The a buttons.</param>
		/// <param name="aIcon">The a icon.</param>
		/// <param name="aMoreInfo">The a more info.</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, string aMoreInfo)
		{
			object	lNoUsed;
			bool	lNoUsed2 = false;

			return AdvancedMessageBox.Show(aOwner, aText, aCaption, aButtons, aIcon, MessageBoxDefaultButton.Button1, null, null, out lNoUsed, aMoreInfo, ref lNoUsed2);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aButtons">The a buttons.</param>
		/// <param name="aIcon">The a icon.</param>
		/// <param name="aDefaultButton">The a default button.</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, MessageBoxDefaultButton aDefaultButton)
		{
			object	lNoUsed;
			bool	lNoUsed2 = false;

			return AdvancedMessageBox.Show(aOwner, aText, aCaption, aButtons, aIcon, aDefaultButton, null, null, out lNoUsed, null, ref lNoUsed2);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aDropDownCollection">The a drop down collection.</param>
		/// <param name="aDataMember">The a data member.</param>
		/// <param name="aSelectedValue">The a selected value.</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText, FrameworkBase.Business.DataPortableBusinessCollection aDropDownCollection, string aDataMember, out object aSelectedValue)
		{
			return AdvancedMessageBox.Show(aOwner, aText, null, aDropDownCollection, aDataMember, out aSelectedValue);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aDropDownCollection">The a drop down collection.</param>
		/// <param name="aDataMember">The a data member.</param>
		/// <param name="aSelectedValue">The a selected value.</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, FrameworkBase.Business.DataPortableBusinessCollection aDropDownCollection, string aDataMember, out object aSelectedValue)
		{
			return	AdvancedMessageBox.Show(aOwner, aText, aCaption, MessageBoxButtons.OK, aDropDownCollection, aDataMember, out aSelectedValue);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aButtons">The a buttons.</param>
		/// <param name="aDropDownCollection">The a drop down collection.</param>
		/// <param name="aDataMember">The a data member.</param>
		/// <param name="aSelectedValue">The a selected value.</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, FrameworkBase.Business.DataPortableBusinessCollection aDropDownCollection, string aDataMember, out object aSelectedValue)
		{
			return AdvancedMessageBox.Show(aOwner, aText, aCaption, aButtons, MessageBoxIcon.None, (IDictionary) aDropDownCollection, aDataMember, out aSelectedValue);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aButtons">The a buttons.</param>
		/// <param name="aIcon">The a icon.</param>
		/// <param name="aDropDownCollection">The a drop down collection.</param>
		/// <param name="aDataMember">The a data member.</param>
		/// <param name="aSelectedValue">The a selected value.</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, System.Collections.IDictionary aDropDownCollection, string aDataMember, out object aSelectedValue)
		{
			bool	lNoUsed2 = false;
			return AdvancedMessageBox.Show(aOwner, aText, aCaption, aButtons, aIcon, MessageBoxDefaultButton.Button1, aDropDownCollection, aDataMember, out aSelectedValue, null, ref lNoUsed2);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCheckEditValue">The a check edit value.</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText, ref bool aCheckEditValue)
		{
			return AdvancedMessageBox.Show(aOwner, aText, null, ref aCheckEditValue);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aCheckEditValue">The a check edit value.</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, ref bool aCheckEditValue)
		{
			return AdvancedMessageBox.Show(aOwner, aText, aCaption, MessageBoxButtons.OK, ref aCheckEditValue);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aButtons">The a buttons.</param>
		/// <param name="aCheckEditValue">The a check edit value.</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, ref bool aCheckEditValue)
		{
			return AdvancedMessageBox.Show(aOwner, aText, aCaption, aButtons, MessageBoxIcon.None, ref aCheckEditValue);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aButtons">The a buttons.</param>
		/// <param name="aIcon">The a icon.</param>
		/// <param name="aCheckEditValue">The a check edit value.</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, ref bool aCheckEditValue)
		{
			return AdvancedMessageBox.Show(aOwner, aText, aCaption, aButtons, aIcon, MessageBoxDefaultButton.Button1, ref aCheckEditValue);
		}
		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aButtons">The a buttons.</param>
		/// <param name="aIcon">The a icon.</param>
		/// <param name="aDefaultButton">The a default button.</param>
		/// <param name="aCheckEditValue">The a check edit value.</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, MessageBoxDefaultButton aDefaultButton, ref bool aCheckEditValue)
		{
			object	lNoUsed;

			return	AdvancedMessageBox.Show(aOwner, aText, aCaption, aButtons, aIcon, aDefaultButton, null, null, out lNoUsed, null, ref aCheckEditValue);
		}
		/// <summary>
		/// Errors the show.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aException">The a exception.</param>
		public static DialogResult ErrorShow(IWin32Window aOwner, Exception aException)
		{
			// The close-app question goes in the top label and the exception text in the memo. No
			// is the default button.
			return	Show(aOwner, new string[] 
					{ 
						  ResourceUtils.StringGet(AdvancedMessageBox_MSG_CloseApp, typeof(AdvancedMessageBox).Assembly)
						, ExceptionUtils.ToString(aException)
						, null
					}, null, MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2);
		}

		#endregion


		#region operation interal

		/// <summary>
		/// Shows the specified a owner.
		/// </summary>
		/// <param name="aOwner">The a owner.</param>
		/// <param name="aText">The a text.</param>
		/// <param name="aCaption">The a caption.</param>
		/// <param name="aButtons">The a buttons.</param>
		/// <param name="aIcon">The a icon.</param>
		/// <param name="aDefaultButton">The a default button.</param>
		/// <param name="aDropDownCollection">The a drop down collection.</param>
		/// <param name="aDataMember">The a data member.</param>
		/// <param name="aSelectedValue">The a selected value.</param>
		/// <param name="aMoreInfoText">The a more info text.</param>
		/// <param name="aCheckEditValue">if set to <c>true</c> [a check edit value].</param>
		public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, MessageBoxDefaultButton aDefaultButton, System.Collections.IDictionary aDropDownCollection, string aDataMember, out object aSelectedValue, string aMoreInfoText, ref bool aCheckEditValue)
		{
			// aText holds the top label, the memo, an optional second label and an optional
			// check-box caption, in that order. Null entries are skipped. Lengths outside 2 to 4
			// throw, and a null array throws NullReferenceException.
			if (aText.Length < 2 || aText.Length > 4)
				throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodBase.GetCurrentMethod()) + "Invalid array length. Must be '2', '3' or '4'.", ExceptionKind.InitError);

			// The form is disposed when Show returns. The check box and combo values are read
			// before that.
			using (AdvancedMessageBox lMess = new AdvancedMessageBox())
			{
				// Without an owner the box is centred on the screen.
				lMess.StartPosition					= aOwner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;

				if (lMess._pnlContent.Controls.Count == 1)
					lMess._pnlContent.Controls[0].Dock = DockStyle.Fill;

				// lConvHeight is the y position for the next control, starting below the top
				// border. lConvWidth tracks the widest control.
				int			lConvHeight = SPACER_BORDER_HEIGHT;
				int			lConvWidth = 0;

				if (aText[0] != null)
				{
					lMess._label1			= lMess.LabelAdd(aText[0], new Point(SPACER_BORDER_WIDTH, lConvHeight));

					Size	lSize = lMess._label1.Size;

					// Each control moves the next one down by its height plus 5 pixels.
					lConvHeight	   += lSize.Height + SPACER_HEIGHT;

					if (lSize.Width > lConvWidth)
						lConvWidth	=  lSize.Width;
				}
				if (aText[1] != null)
				{
					lMess._memo2			= lMess.MemoAdd(aText[1], new Point(SPACER_BORDER_WIDTH, lConvHeight));

					Size	lSize = lMess._memo2.Size;

					lConvHeight	   += lSize.Height + SPACER_HEIGHT;

					if (lSize.Width > lConvWidth)
						lConvWidth	=  lSize.Width;
				}
				if (aText.Length > 2 && aText[2] != null)
				{
					lMess._label3			= lMess.LabelAdd(aText[2], new Point(SPACER_BORDER_WIDTH, lConvHeight));

					Size	lSize = lMess._label3.Size;

					lConvHeight		   += lSize.Height + SPACER_HEIGHT;

					if (lSize.Width > lConvWidth)
						lConvWidth		=  lSize.Width;
				}
				if (aDropDownCollection != null)
				{
					lMess._combo4			= lMess.ComboBoxAdd(aDropDownCollection, aDataMember, new Point(SPACER_BORDER_WIDTH, lConvHeight));

					Size	lSize = lMess._combo4.Size;

					lConvHeight		   += lSize.Height + SPACER_HEIGHT;

					if (lSize.Width > lConvWidth)
						lConvWidth		=  lSize.Width;
				}
				if (aText.Length > 3 && aText[3] != null)
				{
					lMess._checkEdit		= lMess.CheckEditAdd(aText[3], new Point(SPACER_BORDER_WIDTH, lConvHeight), aCheckEditValue);

					Size	lSize = lMess._checkEdit.Size;

					lConvHeight		   += lSize.Height + SPACER_HEIGHT;

					if (lSize.Width > lConvWidth)
						lConvWidth		=  lSize.Width;
				}
				// Every content control is stretched to the widest one. Labels first lose AutoSize
				// with their measured height kept, otherwise AutoSize would override the new
				// width.
				foreach (Control lControl in lMess._pnlContent.Controls)
				{
					if (lControl is AdvancedLabel)
					{
						int		lGetHeight = lControl.Height;

						lControl.AutoSize	= false;
						lControl.Height		= lGetHeight;
					}
					lControl.Width		= lConvWidth;
				}
				// An explicit caption wins. Otherwise the caption is derived from the owner or the
				// icon.
				lMess.Text				= aCaption != null ? aCaption : FormCaptionGet(aOwner, aIcon);

				int	lIconOffset = 0;

				if (aIcon == MessageBoxIcon.None)
				{
					lMess._pnlIcon.Visible = false;
				}
				else
				{
					lIconOffset			= lMess._pnlIcon.Width;
					// The content area is at least as tall as the icon plus a border above and
					// below: 2 × 10 + 32 = 52.
					int		lHelpBorderOffset = 2 * SPACER_BORDER_HEIGHT + lMess._icon.Height;

					if (lHelpBorderOffset > lConvHeight)
						lConvHeight = lHelpBorderOffset;

					switch (aIcon)
					{
						case MessageBoxIcon.Hand:          // = Stop, Error.-
							// These indexes follow the tile order of the embedded strip.
							lMess._icon.Image			= _images[0];
							break;
						case MessageBoxIcon.Asterisk:      // = Information.-
							lMess._icon.Image			= _images[1];
							break;
						case MessageBoxIcon.Question:      // = Question.-
							lMess._icon.Image			= _images[2];
							break;
						case MessageBoxIcon.Exclamation:   // = Warning.-
							lMess._icon.Image			= _images[3];
							break;
					}
				}
				// A lone content control is stretched to the full content height minus the top
				// border. For example, it reaches the icon minimum height when that is larger.
				if (lMess._pnlContent.Controls.Count == 1)
					lMess._pnlContent.Controls[0].Height = lConvHeight - SPACER_BORDER_HEIGHT;

				// The more-info button and panel exist only for non-empty more-info text.
				bool		lMoreInfo = !String.IsNullOrEmpty(aMoreInfoText);
				int			lHelpButtonsWidth;

				switch (aButtons)
				{
					case MessageBoxButtons.OK:
						lHelpButtonsWidth = lMess.ButtonsAdd(DialogResult.OK, aDefaultButton, lMoreInfo);
						break;
					case MessageBoxButtons.OKCancel:
						lHelpButtonsWidth = lMess.ButtonsAdd(DialogResult.OK, DialogResult.Cancel, aDefaultButton, lMoreInfo);
						break;
					case MessageBoxButtons.RetryCancel:
						lHelpButtonsWidth = lMess.ButtonsAdd(DialogResult.Retry, DialogResult.Cancel, aDefaultButton, lMoreInfo);
						break;
					case MessageBoxButtons.YesNo:
						lHelpButtonsWidth = lMess.ButtonsAdd(DialogResult.Yes, DialogResult.No, aDefaultButton, lMoreInfo);
						break;
					case MessageBoxButtons.AbortRetryIgnore:
						lHelpButtonsWidth = lMess.ButtonsAdd(DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore, aDefaultButton, lMoreInfo);
						break;
					case MessageBoxButtons.YesNoCancel:
						lHelpButtonsWidth = lMess.ButtonsAdd(DialogResult.Yes, DialogResult.No, DialogResult.Cancel, aDefaultButton, lMoreInfo);
						break;
					// Any other value adds no buttons and no minimum width.
					default:
						lHelpButtonsWidth = 0;
						break;
				}
				if (lMoreInfo)
				{
					// The more-info memo sits 10 pixels inside its panel, and the panel is the
					// memo height plus 20. The memo's width fits the panel's current width. With
					// all four anchors, the memo then follows the panel when its width is set
					// below.
					lMess._memo5			= lMess.MoreInfoAdd(aMoreInfoText, new Point(SPACER_BORDER_WIDTH, SPACER_BORDER_WIDTH));
					lMess._pnlMoreInfo.Height = lMess._memo5.Height + 2 * SPACER_BORDER_HEIGHT;
					lMess._memo5.Width      = lMess._pnlMoreInfo.Width - 2 * SPACER_BORDER_WIDTH;
					lMess._memo5.Anchor		= AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				}

				// Adds the icon column, 52 pixels wide, when an icon is shown.
				lConvWidth += lIconOffset;

				// The client width covers at least the button row and never drops below 100.
				if (lConvWidth < lHelpButtonsWidth)
					lConvWidth = lHelpButtonsWidth;
				if (lConvWidth < ITEM_WIDTH_MIN)
					lConvWidth = ITEM_WIDTH_MIN;

				// 20 adds the left and right border. The height is the content plus the 43-pixel
				// button panel.
				lMess._pnlAll.ClientSize = new Size(20 + lConvWidth, lConvHeight + lMess._pnlButtons.Height);

				if (lMoreInfo)
				{
					// The more-info panel sits directly below the main panel and spans its full
					// width. It stays hidden until toggled.
					lMess._pnlMoreInfo.Location	= new Point(0, lMess._pnlAll.Height);
					lMess._pnlMoreInfo.Width	= lMess._pnlAll.Width;
				}
				// Buttons are placed only after the main panel is sized, because their positions
				// depend on the button panel's width.
				ButtonsLocate(lMess._pnlButtons, lMoreInfo);
				// At first the form shows only the main panel. The more-info panel lies outside
				// the client area.
				lMess.ClientSize = lMess._pnlAll.Size;

				DialogResult	lDialogResult = lMess.ShowDialog(aOwner);

				// The out values are read however the dialog was closed.
				aCheckEditValue = lMess.CheckEditValueGet();
				aSelectedValue	= lMess.ComboBoxValueGet();
				return lDialogResult;
			}
		}
		/// <summary>
		/// Mores the info button click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The e.</param>
		private void MoreInfoButtonClick(object sender, EventArgs e)
		{
			this.SuspendLayout();
			_moreInfoExpanded = !_moreInfoExpanded;
			// On expand the window grows before the panel is shown. On collapse the panel is
			// hidden before the window shrinks back to the main panel's height.
			if (_moreInfoExpanded)
			{
				_btnMoreInfo.Text = ResourceUtils.StringGet(AdvancedMessageBox_Button_LessInfo, ResourceAssembly);
				ClientSize = new Size(ClientSize.Width, _pnlAll.Height + _pnlMoreInfo.Height);
				_pnlMoreInfo.Visible = true;
			}
			else
			{
				_btnMoreInfo.Text = ResourceUtils.StringGet(AdvancedMessageBox_Button_MoreInfo, ResourceAssembly);
				_pnlMoreInfo.Visible = false;
				ClientSize = new Size(ClientSize.Width, _pnlAll.Height);
			}
			this.ResumeLayout();
		}

		#endregion
	}
}
