using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FormsFramework.Common;
using FormsFramework.Utils;
using FrameworkBase;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms
{
    // ##########################################
    #region AdvancedForm
    // ##########################################
    [ToolboxItem(false)]
    public class AdvancedForm : XtraForm, IMultiLanguage
    {
        #region Constants
        // ##########################################

        private static readonly TimeSpan TIMEOUT_ASYNC_OPERATION = TimeSpan.FromSeconds(1);

        #endregion

        #region Variables
        // ##########################################
        private static Color _ControlDisabledColor = Color.Empty;

        private static readonly Assembly FRAMEWORKBASE = typeof(FrameworkBaseDefs).Assembly;
        private static readonly Assembly FORMSFRAMEWORK = typeof(FormsFrameworkDefs).Assembly;

        private static WeakReference _LastActiveForm;

        private bool _IsResourceIDCustom = false;
        private BarManagerHolder _BarManagerHolder = null;
        private readonly PanelControl _hidePanel;

        // Mandatory/message controls
        private readonly Dictionary<Control, Control> _mandatoryControls = new Dictionary<Control, Control>();
        private readonly Dictionary<Control, string> _messages = new Dictionary<Control, string>();
        private readonly string _mandatoryText = ResourceUtils.StringGet("BusinessObjectRENVAREL_Control_MandatoryField", FORMSFRAMEWORK);

        // Cursor
        private Cursor _previousCursor = null;
        private FormWindowState _previousState = FormWindowState.Normal;
        private string _ResourceID;

        private readonly string _mandatoryField = ResourceUtils.StringGet("BusinessObject_ErrorMessage_MandatoryField", FRAMEWORKBASE);
        #endregion

        #region Events
        // ##########################################
        #endregion

        #region Constructor & destructor
        // ##########################################
        static AdvancedForm()
        {
            ((Object)AdvancedDefaultToolTipController.DefaultController).GetHashCode();   // Initializes the DefaultController
        }


         public AdvancedForm()
        {
            AutoScaleMode = AutoScaleMode.None;

            ResourceAssembly = GetType().Assembly;
            Assembly entryAssembly = ApplicationBase.EntryAssembly;

            if (entryAssembly != null)
            {
                using (Stream iconResource = entryAssembly.GetManifestResourceStream(SystemUtils.DefaultNamespaceAttributeGet(entryAssembly).DefaultNamespaceSufix + "MainIcon.ico"))
                {
                    if (iconResource != null)
                        Icon = new Icon(iconResource);
                }
            }

            DebugButtonAttach();

            PanelControl r1 = new PanelControl();
            r1.Dock = DockStyle.Fill;
            r1.Visible = false;

            _hidePanel = r1;
        }
        #endregion

        #region Properties
        // ##########################################
        /// <summary>
        ///     <c>True</c> en el caso de que la ventana esté estable, no se esté cerrando o no se esté liberando.<br></br>
        ///     <c>False</c> en caso contrario.
        /// </summary>
        public Boolean CanInvoke
        {
            get
            {
                return (!this.IsDisposed && !this.Disposing && this.IsHandleCreated);
            }
        }


        public DialogResult ShowDialog(IWin32Window aWindow)
        {
            return base.ShowDialog(AdvancedUserControl.ValidModalHandleGet(aWindow, false));
        }

        public new AutoScaleMode AutoScaleMode
        {
            get { return base.AutoScaleMode; }
            set { return; }
        }

        [Browsable(false)]
        public virtual BarManager BarManager { get; set; }

        protected Color AsteriskDisabledColor { get { return Color.Gray; } }

        protected Color AsteriskEnabledColor { get { return Color.Red; } }

        protected virtual TimeSpan AsyncWaitTime { get { return TIMEOUT_ASYNC_OPERATION; } }

        protected BarManagerHolder BarManagerHolder { get { return _BarManagerHolder ?? (_BarManagerHolder = new BarManagerHolder(BarManager, ResourceAssembly)); } }

        protected Color ControlDisabledColor
        {
            get
            {
                if (_ControlDisabledColor == Color.Empty)
                {
                    using (TextEdit t = new TextEdit())
                    {
                        t.BorderStyle = BorderStyles.NoBorder;
                        t.Location = new Point(0, 0);
                        t.Size = new Size(3, 3);
                        t.Enabled = false;

                        Controls.Add(t);
                        _ControlDisabledColor = t.BackColor;
                        Controls.Remove(t);
                    }
                }

                return _ControlDisabledColor;
            }
        }

        protected Color ControlEnabledColor { get { return SystemColors.Window; } }

        protected Color ControlErrorColor { get { return Color.MistyRose; } }

        /// <summary>
        ///     Assembly onde localizar os resources para a AdvancedForm
        /// </summary>
        protected virtual Assembly ResourceAssembly { get; private set; }

        public bool IsResourceIDCustom
        {
            get { return _IsResourceIDCustom; }
            set
            {
                if (_IsResourceIDCustom != value)
                {
                    _IsResourceIDCustom = value;
                    if (!DesignMode)
                        LanguageUpdate();
                }
            }
        }

        public static Form LastActiveForm
        {
            get
            {
                if ((_LastActiveForm != null) && (_LastActiveForm.IsAlive))
                {
                    Form form = (Form)_LastActiveForm.Target;
                    return ((form.IsHandleCreated) && (!form.Disposing) && ((!form.IsDisposed) || (!form.IsMdiChild))) ? form : form.MdiParent;
                }
                else
                    return Form.ActiveForm;
            }
        }

        public string ResourceID
        {
            get { return _ResourceID; }
            set
            {
                if (_ResourceID == value) return;
                _ResourceID = value;
                if (!DesignMode) TextSet();
            }
        }

        public override String Text
        {
            get { return base.Text; }
            set { base.Text = value + " [" + GetType() + "]"; }
        }
        #endregion

        #region Methods
        // ##########################################
        private static void ControlsRefresh(Control aParentControl)
        {
            foreach (Control r1 in aParentControl.Controls)
            {
                if ((!r1.Visible) || r1 is ScrollBarBase) continue;

                Size r2 = r1.Size;

                r1.SuspendLayout();
                r1.Size = new Size(r2.Width + 1, r2.Height + 1);
                r1.Size = r2;
                ControlsRefresh(r1);
                r1.ResumeLayout(false);
            }
        }

        private void ControlInvalidate(Control aOwner, EventHandler aEnter, EventHandler aMouseEnter)
        {
            if (aOwner.BackColor == ControlErrorColor) return;
            aOwner.BackColor = ControlErrorColor;

            aOwner.MouseEnter += aMouseEnter;
            aOwner.Enter += aEnter;
        }

        private void DebugButtonClick(Object aSender, CancelEventArgs aEventArgs)
        {
            aEventArgs.Cancel = true;
            AdvancedMessageBox.Show(this, "Current form class: ", GetType().ToString());
            return;
        }
        private void DebugButtonAttach()
        {
            HelpButton = true;
            HelpButtonClicked += DebugButtonClick;
        }

        private void ErrorField_Enter(Object aSender, EventArgs aEventArgs)
        {
            TooltipShow(aSender, ToolTipLocation.TopLeft);
        }

        private void ErrorField_MouseEnter(Object aSender, EventArgs aEventArgs)
        {
            TooltipShow(aSender, ToolTipLocation.RightTop);
        }

        private void FocusSetAndErrorShow(Control aControl)
        {
            if (aControl.CanFocus)
            {
                aControl.Focus();
                TooltipShow(aControl, ToolTipLocation.TopLeft);
            }

            ControlInvalidate(aControl, ErrorField_Enter, ErrorField_MouseEnter);
        }

        private void MandatoryControl_EnabledChanged(Object aSender, EventArgs aEventArgs)
        {
            Control r1 = (Control)aSender;

            _mandatoryControls[aSender as Control].ForeColor = (r1.Enabled) ? AsteriskEnabledColor : AsteriskDisabledColor;
            r1.BackColor = (r1.Enabled) ? ControlEnabledColor : ControlDisabledColor;
        }

        private void MandatoryText_MouseEnter(Object aSender, EventArgs aEventArgs)
        {
            foreach (Control r1 in _mandatoryControls.Keys)
                if (_mandatoryControls[r1].Equals(aSender))
                {
                    if (r1.Enabled) TooltipShow(aSender, _mandatoryText, ToolTipLocation.RightTop);
                    break;
                }
        }

        private void TextSet()
        {
            if (_ResourceID != null)
                Text = (_IsResourceIDCustom) ? ResourceUtils.CustomStringGet(_ResourceID, ResourceAssembly) : ResourceUtils.StringGet(_ResourceID, ResourceAssembly);
        }

        private void TooltipShow(Object aSender, ToolTipLocation aLocation)
        {
            TooltipShow(aSender, null, aLocation);
        }

        private void TooltipShow(Object aSender, string aTooltip, ToolTipLocation aLocation)
        {
            Control cSender = (Control)aSender;
            string s1 = ((string.IsNullOrEmpty(aTooltip)) ? ((_messages.ContainsKey(cSender)) ? _messages[cSender] : _mandatoryField) : aTooltip);
            ToolTipController.DefaultController.ShowHint(s1, (Control)aSender, aLocation);
        }

        protected String CustomStringGet(String aResourceID)
        {
            return ResourceUtils.CustomStringGet(aResourceID, ResourceAssembly);
        }

        protected String CustomStringGet(String aResourceID, params Object[] aParams)
        {
            return ResourceUtils.CustomStringFormat(ResourceAssembly, aResourceID, aParams);
        }

        protected String StringGet(String aResourceID)
        {
            return ResourceUtils.StringGet(aResourceID, ResourceAssembly);
        }

        protected String StringGet(String aResourceID, params Object[] aParams)
        {
            return ResourceUtils.StringFormat(ResourceAssembly, aResourceID, aParams);
        }

        protected void ControlErrorHide(Control aControl)
        {
            aControl.BackColor = ControlEnabledColor;
            aControl.Enter -= ErrorField_Enter;
            aControl.MouseEnter -= ErrorField_MouseEnter;
        }

        protected void ControlErrorShow(Control aControl, String aErrorMessage)
        {
            _messages[aControl] = aErrorMessage;
            FocusSetAndErrorShow(aControl);
        }

        protected void CursorRestore()
        {
            if (_previousCursor != null)
            {
                Cursor.Current = _previousCursor;
                _previousCursor = null;
            }
        }

        protected void CursorSwitch(Cursor aToCursor)
        {
            _previousCursor = Cursor.Current;
            Cursor.Current = aToCursor;
        }

        protected override void Dispose(Boolean aDisposing)
        {
            try
            {
                if (aDisposing)
                {
                    if (_BarManagerHolder != null) ((IDisposable)_BarManagerHolder).Dispose();
                    _previousCursor = null;
                }
            }
            finally
            {
                base.Dispose(aDisposing);
            }
        }

        protected void ErrorsHide()
        {
            if (_mandatoryControls == null) return;

            foreach (Control r1 in _mandatoryControls.Keys)
            {
                r1.BackColor = (r1.Enabled) ? ((r1 is CheckEdit) ? r1.Parent.BackColor : ControlEnabledColor) : ControlDisabledColor;
                r1.MouseEnter -= ErrorField_MouseEnter;
                r1.Enter -= ErrorField_Enter;
                _messages.Remove(r1);
            }
        }

        /// <summary>
        ///     Actualiza os componentes de um formulário para a linguagem activa.
        /// </summary>
        protected virtual void LanguageUpdate()
        {
            if (_BarManagerHolder != null)
                ((IMultiLanguage)_BarManagerHolder).LanguageUpdate();

            TextSet();
        }

        protected Boolean MandatoryControlsCheck()
        {
            Boolean r1 = true;
            if (_mandatoryControls != null)
            {
                foreach (Control control in _mandatoryControls.Keys) if (control.Enabled && control.Visible && control.Text.Length == 0)
                {
                    FocusSetAndErrorShow(control);
                    r1 = false;
                }
            }

            return r1;
        }

        protected Boolean MandatoryControlsCheck(Control[] aControls)
        {
            Boolean r1 = true;
            if (_mandatoryControls != null)
            {
                foreach (Control r2 in aControls)
                    if ((_mandatoryControls.ContainsKey(r2)) && (r2.Enabled && r2.Visible && r2.Text.Length == 0))
                    {
                        FocusSetAndErrorShow(r2);
                        r1 = false;
                    }
            }

            return r1;
        }

        protected void MandatoryControlsClear()
        {
            ErrorsHide();
            if (_mandatoryControls != null)
            {
                foreach (KeyValuePair<Control, Control> r1 in _mandatoryControls)
                {
                    using (r1.Value)
                    {
                        r1.Value.Parent.Controls.Remove(r1.Value);
                    }
                    r1.Key.EnabledChanged -= MandatoryControl_EnabledChanged;
                }
                _mandatoryControls.Clear();
            }
        }

        protected void MandatoryControlsPrepare(params Control[] aControls)
        {
            if (aControls == null) return;
            AdvancedLabel r1;
            foreach (Control r2 in aControls)
            {
                r1 = new AdvancedLabel();
                r1.Text = "*";
                r1.MouseEnter += MandatoryText_MouseEnter;
                r1.ForeColor = (r2.Enabled) ? AsteriskEnabledColor : AsteriskDisabledColor;
                r1.TextAlign = ContentAlignment.MiddleLeft;
                r1.AutoSize = true;
                r1.Location = r2.Location - new Size(AdvancedStyles.SPACER_BORDER_WIDTH, 0);

                r2.EnabledChanged += MandatoryControl_EnabledChanged;

                r2.Parent.Controls.Add(r1);
                r2.Parent.Controls.SetChildIndex(r1, r2.Parent.Controls.IndexOf(r2));

                _mandatoryControls.Add(r2, r1);
            }

        }

        protected override void OnActivated(EventArgs aEventArgs)
        {
            base.OnActivated(aEventArgs);
            _LastActiveForm = new WeakReference(this);
        }

        protected override void OnResize(EventArgs aEventArgs)
        {
            base.OnResize(aEventArgs);

            // XPThemes não actualiza os controles enquanto está minimizado....
            if ((!EnvironmentEx.IsWin32) && (_previousState == FormWindowState.Minimized) && (WindowState != FormWindowState.Minimized))
            {
                try
                {
                    SuspendLayout();

                    _hidePanel.BringToFront();
                    _hidePanel.Visible = true;

                    ResumeLayout();
                    ControlsRefresh(this);
                }
                finally
                {
                    _hidePanel.Visible = false;
                }
            }

            _previousState = WindowState;
        }

        protected override void OnShown(EventArgs aEventArgs)
        {
            base.OnShown(aEventArgs);

            NativeUtils.WindowOpen(Handle);
            Controls.Add(_hidePanel);
        }

        protected bool ThreadExecute(DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel)
        {
            Object r1;
            return ThreadExecute(aInvoker, aArgument, aCanCancel, out r1);
        }

        protected bool ThreadExecute(DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel, Boolean aAbortOnCancel)
        {
            Object r1;
            return ThreadExecute(aInvoker, aArgument, aCanCancel, aAbortOnCancel, out r1);
        }

        protected bool ThreadExecute(Control aOwner, DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel)
        {
            Object r1;
            return ThreadExecute(aOwner, aInvoker, aArgument, aCanCancel, false, out r1);
        }

        protected bool ThreadExecute(DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel, out Object aResult)
        {
            return ThreadExecute(this, aInvoker, aArgument, aCanCancel, false, out aResult);
        }

        protected bool ThreadExecute(Control aOwner, DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel, out Object aResult)
        {
            return ThreadExecute(aOwner, aInvoker, aArgument, aCanCancel, false, out aResult);
        }

        protected bool ThreadExecute(DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel, Boolean aAbortOnCancel, out Object aResult)
        {
            return ThreadExecute(this, aInvoker, aArgument, aCanCancel, aAbortOnCancel, out aResult);
        }

        protected bool ThreadExecute(Control aOwner, DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel, Boolean aAbortOnCancel, out Object aResult)
        {
            aResult = null;

            CursorSwitch(Cursors.WaitCursor);

            BackgroundWorkerEx r1 = new BackgroundWorkerEx(aInvoker, true, aArgument);
            if (!r1.Join(AsyncWaitTime))
            {
                using (WorkingForm r2 = new WorkingForm())
                {
                    r2.ShowOKCancel = r2.CanCancel = aCanCancel;

                    if (r2.ShowDialog(aOwner, r1.SyncRoot, true) == DialogResult.Cancel)
                    {
                        if (aAbortOnCancel) r1.Abort();
                        else r1.Cancel();
                        CursorRestore();
                        r1.ExceptionThrowIfAny();

                        return false;
                    }
                }
            }

            CursorRestore();
            r1.Join();
            r1.ExceptionThrowIfAny();

            aResult = r1.Result;
            return true;
        }

        protected bool ThreadExecute(Control aOwner, DoWorkEventHandlerEx aInvoker, WorkingProgressChangedEventHandler aWorkingProgressChangedEventHandler, Object aArgument, Boolean aCanCancel, Boolean aAbortOnCancel, out Object aResult)
        {
            aResult = null;
            Boolean r2 = true;

            CursorSwitch(Cursors.WaitCursor);

            BackgroundWorkerEx r1 = new BackgroundWorkerEx(aInvoker, true, aArgument);
            WorkingForm r3 = null;

            if (aWorkingProgressChangedEventHandler != null)
            {
                r1.EventProgressChanged += delegate(BackgroundWorkerEx aSender, ProgressChangedEventArgs aEventArgs)
                {
                    WorkingProgressChangedResult r4 = aWorkingProgressChangedEventHandler(aEventArgs);

                    if ((r3 != null) && r3.CanInvoke)
                    {
                        r3.Invoke((MethodInvoker)delegate
                        {
                            if(r4.ForceRefresh)
					            Application.DoEvents();
                            r3.ProgressReport(r4.ProgressPercentage);
                            r3.LabelText = r4.Label;
                        });
                    }
                };
                r2 = false;
            }

            if (!r1.Join(AsyncWaitTime))
            {
                using (r3 = new WorkingForm())
                {
                    r3.AutoProgress = r2;
                    r3.ShowOKCancel = r3.CanCancel = aCanCancel;

                    if (r3.ShowDialog(aOwner, r1.SyncRoot, true) == DialogResult.Cancel)
                    {
                        if (aAbortOnCancel) r1.Abort();
                        else r1.Cancel();
                        CursorRestore();
                        r1.ExceptionThrowIfAny();

                        return false;
                    }
                }
            }

            CursorRestore();
            r1.Join();
            r1.ExceptionThrowIfAny();

            aResult = r1.Result;
            return true;
        }
        #endregion

        #region Interface IMultiLanguage implementation
        // ##########################################
        void IMultiLanguage.LanguageUpdate()
        {
            SuspendLayout();
            try
            {
                LanguageUpdate();
            }
            finally
            {
                ResumeLayout(false);
            }
        }

        Assembly IMultiLanguage.ResourceAssembly { get { return ResourceAssembly; } }
        #endregion
    }
    #endregion
}
