/*
 * Builds a row or column of buttons from ButtonDescription entries, which DataBind reads from an
 * APConfiguration or ButtonsAdd receives directly. Each button is tied to an Action in Actions and
 * stored in a hashtable under that action's key. The buttons live in an inner FlowLayoutPanel:
 * ButtonsUpdate sizes them from resource captions and grows the outer panel to the inner one plus
 * Border, and AlignmentSet places the inner panel left, centre or right on each resize. A
 * performed action that Actions allows raises EventButtonClick, and the handler's result is
 * returned.
 */
namespace FormsFramework.Windows.Forms.RENVAREL
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Reflection;
	using System.Windows.Forms;

	using FrameworkBase.Exceptions;
	using FrameworkBase.Utils;

	using FormsFramework.Common;
	using FormsFramework.Common.Actions;
	using FormsFramework.Common.EventArguments;
	using FormsFramework.Configuration.Description;
	using FormsFramework.Configuration.Description.Collections;
	using FormsFramework.Designers;
	using FormsFramework.Windows.Forms.RENVAREL.Configuration;
	using FormsFramework.Windows.Forms.RENVAREL.Configuration.Description;

	/// <summary>
	/// Panel na ktorom sú umiestnené ovládacie prvky - tlačítka pre spúšťanie spracovávania  funkčnosti okien aplikácie
	/// </summary>
	[
	ToolboxItem(true)
	, Designer(typeof(AdornmentsDesigner))
	]
	public sealed class ActionPanel
		:AdvancedPanel
		,IActionListener
		,IMultiLanguage
		,IAdornmentsDesign
	{
	    /// <summary>
	    /// At most one button may have the Accept kind and one the Cancel kind; ButtonGet throws on
	    /// a second, and each clear resets both.
	    /// </summary>
	    private IButtonControl _AcceptButton = null;
	    private HorizontalAlignment _Align = HorizontalAlignment.Right;
	    /// <summary>
	    /// Maps each action key to its AdvancedButton; Hashtable.Add throws on a duplicate key, so
	    /// two descriptions with the same action key fail in ButtonsAdd.
	    /// </summary>
	    private readonly Hashtable _buttons = new Hashtable();
	    private ActionCollection _Actions;
	    private Rectangle _Border;

	    private IButtonControl _CancelButton = null;
	    private ButtonDescription[] _buttonDescriptions;
	    private string _ConfigurationFile;
	    /// <summary>
	    /// Starts true so the first DataBind loads the configuration, and is set again whenever
	    /// ConfigurationFile changes.
	    /// </summary>
	    private bool _isConfigurationChanged = true;
	    private readonly FlowLayoutPanel _pnlButtons;
	    /// <summary>
	    /// Serves as the key for the click handler in the component's Events list.
	    /// </summary>
	    private readonly object _EventButtonClick = new object();
	    private bool _ReadOnly;
	    private Assembly _ResourceAssembly;

		public ActionPanel()
		{
			CreateHandle();

			_pnlButtons = new FlowLayoutPanel();
			// Starts at zero size, and ButtonsUpdate sets the real size.
			_pnlButtons.Size = new Size();

			Controls.Add(_pnlButtons);

			// Border is read through Left, Top, Right and Bottom as margins. FromLTRB with equal
			// left and right values gives a zero-width rectangle whose Left and Right are both the
			// spacer width, and the same holds vertically.
			_Border = Rectangle.FromLTRB(AdvancedStyles.SPACER_BORDER_WIDTH
				,AdvancedStyles.SPACER_BORDER_HEIGHT
				,AdvancedStyles.SPACER_BORDER_WIDTH 
				,AdvancedStyles.SPACER_BORDER_HEIGHT);

			_Actions = new ActionCollection(this);
		}

		public ActionPanel(Assembly aResourceAssembly): this()
		{
			ResourceAssembly = aResourceAssembly;
		}
		
	    private void AlignmentSet()
		{
			SuspendLayout();

			try
			{
				int kX = 0;

				switch (Align)
				{
					case System.Windows.Forms.HorizontalAlignment.Left:
						kX = Border.Left;
						break;
					case System.Windows.Forms.HorizontalAlignment.Center:
						// Centre alignment ignores Border, so a width of 300 and an inner panel of
						// 200 give X 50. Right alignment with a right border of 10 gives 90.
						kX = (Width - _pnlButtons.Width)/2;
						break;
					case System.Windows.Forms.HorizontalAlignment.Right:
						kX = Width  - _pnlButtons.Width - Border.Right;
						break;
				}

				_pnlButtons.Location = new Point(kX, Border.Top);
			}
			finally
			{
				ResumeLayout(false);
			}
		}

		internal void ButtonsAdd(ButtonDescription[] aButtonDescriptions, ActionCollection aActions)
		{
			// Replaces the actions and descriptions as given; existing buttons and the Accept and
			// Cancel slots are not cleared here, since ButtonsClear does that.
			_Actions = aActions;
			_buttonDescriptions = aButtonDescriptions;
			
			ButtonsAdd();
		}

		private void ButtonsAdd()
		{
			// Buttons enter the flow panel in description order.
			for (int i = 0,cnt = _buttonDescriptions.Length; i < cnt; i++)
				{
					ButtonDescription kDescription = _buttonDescriptions[i];

					AdvancedButton kButton = ButtonGet(kDescription);

					_pnlButtons.Controls.Add(kButton);
					_buttons.Add(kDescription.Action.Key, kButton);
				}
		}

		internal void ButtonsClear()
		{
			_Actions.Clear();
			_buttonDescriptions = null;
			_pnlButtons.Controls.Clear();
			_buttons.Clear();
			_AcceptButton = _CancelButton = null;
		}

		private void Prepare()
		{
			SuspendLayout();

			try
			{
				// Everything is reset before rebuilding, so running Prepare again does not hit
				// duplicate keys. LanguageUpdate then sets captions and sizes through
				// ButtonsUpdate.
				_Actions.Clear();
				_pnlButtons.Controls.Clear();
				_buttons.Clear();
				_AcceptButton = _CancelButton = null;

				ButtonsAdd();

				((IMultiLanguage)this).LanguageUpdate();
			}
			finally
			{
				ResumeLayout(false);
			}
		}

		private AdvancedButton ButtonGet(ButtonDescription aButtonDescription)
		{
			AdvancedButton kResult = new AdvancedButton();
			
			Actions.Add(new FormsFramework.Common.Actions.Action(aButtonDescription.Action, new ActionItemAdvancedButton(kResult)));

			// Kind is tested as a flag set, so a single button can be both Accept and Cancel.
			if ((aButtonDescription.Kind & ActionButtonKind.Accept) == ActionButtonKind.Accept)
			{
				if (_AcceptButton != null)
					throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodBase.GetCurrentMethod()) + "Can not be more than one button Kind:'" + ActionButtonKind.Accept.ToString() + "'", ExceptionKind.Error);

				_AcceptButton = kResult;
			}

			if ((aButtonDescription.Kind & ActionButtonKind.Cancel) == ActionButtonKind.Cancel)
			{
				if (_CancelButton != null)
					throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodBase.GetCurrentMethod()) + "Can not be more than one button Kind:'" + ActionButtonKind.Cancel.ToString() + "'", ExceptionKind.Error);

				_CancelButton = kResult;
			}

			return kResult;
		}

		/// <summary>
		/// Stops at the first description whose key matches; an unchanged caption id causes no
		/// relayout.
		/// </summary>
		internal void ButtonRename(object aActionKey, string aResourceID)
		{
			foreach(ButtonDescription kDescription in _buttonDescriptions)
				if (kDescription.Action.Key.Equals(aActionKey))
				{
					if (kDescription.CaptionResourceID != aResourceID)
					{
						kDescription.CaptionResourceIDSet(aResourceID);
						ButtonsUpdate();
					}

					return;
				}
		}

		internal void ButtonsUpdate()
		{
			SuspendLayout();

			try
			{
				int kHeight = 0;
				int kWidth = 0;
				int kX = 0;
				int kY = 0;

				AdvancedButton kButton = null;

				foreach(ButtonDescription kDescription in _buttonDescriptions)
				{
					// Buttons are looked up by action key, so each description needs a button
					// added under that key.
					kButton = (AdvancedButton)_buttons[kDescription.Action.Key];

					// The flow panel places its children by flow order and margins. With left
					// alignment the spacer follows each button; otherwise it precedes it.
					if (FlowDirection == FlowDirection.LeftToRight || FlowDirection == FlowDirection.RightToLeft)
					{
						kButton.Location = new Point(kX,0);
						kButton.Margin = (Align == HorizontalAlignment.Left) ? new Padding(0,0,AdvancedStyles.SPACER_BUTTON_WIDTH,0) : new Padding(AdvancedStyles.SPACER_BUTTON_WIDTH,0,0,0) ;
					}
					else
					{
						kButton.Location = new Point(0,kY);
						kButton.Margin = new Padding(0,0,0,AdvancedStyles.SPACER_BUTTON_HEIGHT);
					}

					kButton.Text = FrameworkBase.Utils.ResourceUtils.StringGet(kDescription.CaptionResourceID, ResourceAssembly);
					kButton.Size = kButton.CalcBestSize();

					// A description size of 0 means the style default, and the result is never
					// smaller than the caption needs. If the default width were 75 and the best
					// width 90, the width would be 90.
					kButton.Height = Math.Max(kDescription.Height == 0 ? AdvancedStyles.BUTTON_HEIGHT_DEFAULT : kDescription.Height, kButton.Height);
					kButton.Width = Math.Max(kDescription.Width == 0 ? AdvancedStyles.BUTTON_WIDTH_DEFAULT : kDescription.Width, kButton.Width);

					kHeight = Math.Max(kButton.Height, kHeight);
					kWidth = Math.Max(kButton.Width, kWidth);

					// Both running totals advance for every button, but only the one for the flow
					// direction is used below, and it includes a trailing spacer: widths 80 and 90
					// with a spacer of 5 give 180.
					kX = kX + kButton.Width + AdvancedStyles.SPACER_BUTTON_WIDTH;
					kY = kY + kButton.Height + AdvancedStyles.SPACER_BUTTON_HEIGHT;
				}


				if (FlowDirection == FlowDirection.LeftToRight || FlowDirection == FlowDirection.RightToLeft)
					_pnlButtons.Size = new Size(kX, kHeight);
				else
				{
					_pnlButtons.Size = new Size(kWidth, kY);

					// In a column, every button takes the widest button's width.
					foreach(AdvancedButton kBtn in _pnlButtons.Controls)
						kBtn.Width = kWidth;
				}

				// When this changes the outer size, OnSizeChanged runs and realigns the inner
				// panel.
				Size = new Size(_pnlButtons.Width + Border.Left + Border.Right, _pnlButtons.Height + Border.Top + Border.Bottom);
			}
			finally
			{
				ResumeLayout(false);
			}
		}

		protected override void Dispose(bool aDisposing)
		{
			// Actions is disposed only on explicit disposal, not on the finalizer path.
			if (aDisposing)
				Actions.Dispose();

			base.Dispose(aDisposing);
		}

		protected override void OnSizeChanged(EventArgs aEventArgs)
		{
			base.OnSizeChanged(aEventArgs);

			AlignmentSet();

			Refresh();
		}

		public void DataBind()
		{
			// The configuration is read on the first call and after ConfigurationFile changes;
			// otherwise DataBind changes nothing.
			if (_isConfigurationChanged)
			{
				APConfiguration kCfg = new APConfiguration(ConfigurationFile, ResourceAssembly);

				_buttonDescriptions = kCfg.PanelButtons;
				Align = kCfg.Align;
				FlowDirection = kCfg.FlowDirection;
				
				Prepare();

			}

			_isConfigurationChanged = false;
		}

		private object CommandButtonClick(object aCommandKey)
		{
			// Returns false when no handler is attached, while ActionPerform returns null for an
			// action that is not allowed.
			if (Events[_EventButtonClick] != null)
				return ((EventHandlerCustomButtonClick)Events[_EventButtonClick])(new EventArgsCustomButtonClick(aCommandKey));
			else
				return false;
		}

		[Browsable(false),DefaultValue(null)]
		public ActionCollection Actions
		{
			get{return _Actions;}
		}

		object IActionListener.ActionPerform(object aKey, object aState)
		{
			if (!Actions.IsAllowed(aKey))
				return null;

			return CommandButtonClick(aKey);
		}

		[Browsable(false),DefaultValue(null)]
		public IButtonControl AcceptButton
		{
			get {return _AcceptButton;}
		}

		[Browsable(false),DefaultValue(HorizontalAlignment.Left)]
		public HorizontalAlignment Align
		{
			get{return _Align;}
			set
			{
				if (_Align == value)
					return;
					
				_Align = value;

				AlignmentSet();
			}
		}

		[DefaultValue(typeof(Rectangle),"10, 10, 0, 0")]
		public Rectangle Border
		{
			get { return _Border; }
			set { _Border = value; }
		}

		[DefaultValue(null), Browsable(false)]
		public IButtonControl CancelButton
		{
			get {return _CancelButton;}
		}

		[DefaultValue(null)]
		public string ConfigurationFile
		{
			get { return this._ConfigurationFile; }
			set 
			{
				if (_ConfigurationFile == value)
					return;

				// This only marks the configuration as stale; the buttons are rebuilt on the next
				// DataBind.
				_isConfigurationChanged = true;
				_ConfigurationFile = value; 
			}
		}

		[DefaultValue(FlowDirection.LeftToRight)]
		public FlowDirection FlowDirection
		{
			// The value is stored on the inner flow panel, and the buttons keep their sizes until
			// ButtonsUpdate runs.
			get{return _pnlButtons.FlowDirection;}

			set{_pnlButtons.FlowDirection = value;}
		}
		

		void IMultiLanguage.LanguageUpdate()
		{
			// Does nothing before descriptions exist; otherwise it reloads captions from
			// ResourceAssembly and recomputes sizes.
			if (_buttonDescriptions != null)
				ButtonsUpdate();
		}
		/// <remarks>
		/// Určuje či prvok bude zobrazovaný v títo režime
		/// </remarks>
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get { return _ReadOnly; }
			set { _ReadOnly = value; }
		}

		[Browsable(false),DefaultValue(null)]
		public Assembly ResourceAssembly
		{
			get{ return _ResourceAssembly;}
			set{ _ResourceAssembly = value;}
		}

		public event EventHandlerCustomButtonClick EventButtonClick
		{
			add { Events.AddHandler(_EventButtonClick, value);}
			remove { Events.RemoveHandler(_EventButtonClick, value);}
		}

		void IAdornmentsDesign.AdornmentsPaint()
		{
			// Collapses the inner panel to zero size, which ButtonsUpdate restores.
			_pnlButtons.Size = new Size();
		}
	}
}
