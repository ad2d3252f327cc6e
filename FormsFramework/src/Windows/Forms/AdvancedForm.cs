/*
 * Serves as a base window that adds localized captions, mandatory-field marking and validation,
 * and background work with a wait dialog. Resource IDs are resolved against ResourceAssembly to
 * set the caption, and the caption is refreshed whenever the language or the custom-resource flag
 * changes. _mandatoryControls maps each registered control to its asterisk label, and _messages
 * holds per-control error text for the error tooltips. MandatoryControlsPrepare must run after the
 * controls have a parent; MandatoryControlsCheck and ErrorsHide then work from that map, and
 * MandatoryControlsClear removes the asterisks again. ThreadExecute runs a delegate on a
 * BackgroundWorkerEx and shows a modal WorkingForm only if the work outlasts AsyncWaitTime.
 */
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

        /// <summary>
        /// These assemblies are needed by the field initializers below, which fetch shared resource
        /// strings before any constructor body runs.
        /// </summary>
        private static readonly Assembly FRAMEWORKBASE = typeof(FrameworkBaseDefs).Assembly;
        private static readonly Assembly FORMSFRAMEWORK = typeof(FormsFrameworkDefs).Assembly;

        /// <summary>
        /// Held weakly so a closed form is not kept alive by this static field; it is replaced on
        /// every activation of any AdvancedForm.
        /// </summary>
        private static WeakReference _LastActiveForm;

        private bool _IsResourceIDCustom = false;
        private BarManagerHolder _BarManagerHolder = null;
        /// <summary>
        /// A hidden full-size panel, created in the constructor and added to Controls in OnShown,
        /// that OnResize briefly shows to cover the form while it forces controls to redraw.
        /// </summary>
        private readonly PanelControl _hidePanel;

        // Mandatory/message controls
        private readonly Dictionary<Control, Control> _mandatoryControls = new Dictionary<Control, Control>();
        /// <summary>
        /// Error text for each control currently in error; when a control has no entry, TooltipShow
        /// falls back to _mandatoryField.
        /// </summary>
        private readonly Dictionary<Control, string> _messages = new Dictionary<Control, string>();
        private readonly string _mandatoryText = ResourceUtils.StringGet("BusinessObjectRENVAREL_Control_MandatoryField", FORMSFRAMEWORK);

        // Cursor
        private Cursor _previousCursor = null;
        /// <summary>
        /// The WindowState seen at the end of the previous OnResize, used to detect a restore from
        /// minimized.
        /// </summary>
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
            AdvancedDefaultToolTipController.DefaultController.GetHashCode();   // Initializes the DefaultController
        }


         public AdvancedForm()
        {
            AutoScaleMode = AutoScaleMode.None;

            // Defaults to the assembly of the concrete derived type, so a subclass in another
            // assembly resolves its own resource IDs.
            ResourceAssembly = GetType().Assembly;
            Assembly entryAssembly = ApplicationBase.EntryAssembly;

            if (entryAssembly != null)
            {
                // The resource name is the entry assembly's default namespace suffix followed by
                // "MainIcon.ico"; when no such resource exists the stream is null and the form
                // keeps its default icon.
                using (Stream iconResource = entryAssembly.GetManifestResourceStream(SystemUtils.DefaultNamespaceAttributeGet(entryAssembly).DefaultNamespaceSufix + "MainIcon.ico"))
                {
                    if (iconResource != null)
                        Icon = new Icon(iconResource);
                }
            }

            // Turns the caption help button into a helper that shows the runtime class name of the
            // form.
            DebugButtonAttach();

            // Fills the client area but stays invisible, and is only added to Controls in OnShown.
            PanelControl rHidePanel = new PanelControl();
            rHidePanel.Dock = DockStyle.Fill;
            rHidePanel.Visible = false;

            _hidePanel = rHidePanel;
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
                // True only while the window handle exists and the form is neither disposing nor
                // disposed; ThreadExecute checks it on the WorkingForm before calling Invoke.
                return (!this.IsDisposed && !this.Disposing && this.IsHandleCreated);
            }
        }


        public DialogResult ShowDialog(IWin32Window aWindow)
        {
            // The owner is first passed through ValidModalHandleGet, and the window it returns
            // becomes the owner of the dialog.
            return base.ShowDialog(AdvancedUserControl.ValidModalHandleGet(aWindow, false));
        }

        /// <summary>
        /// Hides the base property: reads pass through, but values assigned through this type are
        /// discarded.
        /// </summary>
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

        /// <summary>
        /// The holder is created on first access from the current BarManager and ResourceAssembly;
        /// a BarManager assigned after that point does not reach the existing holder.
        /// </summary>
        protected BarManagerHolder BarManagerHolder { get { return _BarManagerHolder ?? (_BarManagerHolder = new BarManagerHolder(BarManager, ResourceAssembly)); } }

        protected Color ControlDisabledColor
        {
            get
            {
                // Computed once per process, because the field is static and Color.Empty marks it
                // as unset: a borderless, disabled 3x3 TextEdit is briefly added to this form, its
                // BackColor is read, and then it is removed and disposed.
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
                // The caption is reloaded only on an actual change, and never in the designer.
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
                // Returns the last activated form if it is still alive and usable. If it lacks a
                // handle, is disposing, or is a disposed MDI child, its MdiParent is returned
                // instead. When no form was recorded or it has been collected, Form.ActiveForm is
                // used.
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
                // Assigning the same ID again does nothing, and the caption is only resolved at
                // run time.
                if (_ResourceID == value) return;
                _ResourceID = value;
                if (!DesignMode) TextSet();
            }
        }

        public override String Text
        {
            get { return base.Text; }
            // Every assignment appends the runtime type in brackets. For example, "Orders" on a
            // type named X.OrdersForm becomes "Orders [X.OrdersForm]", and the getter returns that
            // decorated string.
            set { base.Text = value + " [" + GetType() + "]"; }
        }
        #endregion

        #region Methods
        // ##########################################
        private static void ControlsRefresh(Control aParentControl)
        {
            // Each visible child is grown by one pixel and set back to force it to re-layout and
            // repaint, and the method then recurses into its children. Hidden controls and scroll
            // bars are skipped together with everything under them.
            foreach (Control rControl in aParentControl.Controls)
            {
                if ((!rControl.Visible) || rControl is ScrollBarBase) continue;

                Size rSize = rControl.Size;

                rControl.SuspendLayout();
                rControl.Size = new Size(rSize.Width + 1, rSize.Height + 1);
                rControl.Size = rSize;
                ControlsRefresh(rControl);
                // Passing false resumes layout without forcing an immediate layout pass for every
                // control in the tree.
                rControl.ResumeLayout(false);
            }
        }

        private void ControlInvalidate(Control aOwner, EventHandler aEnter, EventHandler aMouseEnter)
        {
            // A control already shown in the error color already has the handlers attached, so
            // returning here avoids subscribing them twice.
            if (aOwner.BackColor == ControlErrorColor) return;
            aOwner.BackColor = ControlErrorColor;

            aOwner.MouseEnter += aMouseEnter;
            aOwner.Enter += aEnter;
        }

        private void DebugButtonClick(Object aSender, CancelEventArgs aEventArgs)
        {
            // Cancelling the event stops the standard help mode, so the click only shows the class
            // name.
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
            // Focus entry shows the hint at the top left, while mouse entry uses the right-top
            // position.
            TooltipShow(aSender, ToolTipLocation.TopLeft);
        }

        private void ErrorField_MouseEnter(Object aSender, EventArgs aEventArgs)
        {
            TooltipShow(aSender, ToolTipLocation.RightTop);
        }

        private void FocusSetAndErrorShow(Control aControl)
        {
            // Focus and the hint are only applied to a focusable control, but the error color and
            // handlers are always set.
            if (aControl.CanFocus)
            {
                aControl.Focus();
                TooltipShow(aControl, ToolTipLocation.TopLeft);
            }

            ControlInvalidate(aControl, ErrorField_Enter, ErrorField_MouseEnter);
        }

        private void MandatoryControl_EnabledChanged(Object aSender, EventArgs aEventArgs)
        {
            Control rControl = (Control)aSender;

            // Keeps the asterisk color and the control background in step with the enabled state.
            // It is subscribed only in MandatoryControlsPrepare, so the control is always in the
            // map here.
            _mandatoryControls[rControl].ForeColor = (rControl.Enabled) ? AsteriskEnabledColor : AsteriskDisabledColor;
            rControl.BackColor = (rControl.Enabled) ? ControlEnabledColor : ControlDisabledColor;
        }

        private void MandatoryText_MouseEnter(Object aSender, EventArgs aEventArgs)
        {
            // Linear search for the control whose asterisk raised the event; the hint is shown
            // only while that control is enabled.
            foreach (Control rControl in _mandatoryControls.Keys)
                if (_mandatoryControls[rControl].Equals(aSender))
                {
                    if (rControl.Enabled) TooltipShow(aSender, _mandatoryText, ToolTipLocation.RightTop);
                    break;
                }
        }

        private void TextSet()
        {
            // A null ID leaves the caption untouched, and the custom flag chooses the custom
            // string lookup.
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
            // An explicit tooltip wins, then the message stored for the control, then the generic
            // mandatory text. An empty explicit string counts as none.
            string rTooltip = ((string.IsNullOrEmpty(aTooltip)) ? ((_messages.ContainsKey(cSender)) ? _messages[cSender] : _mandatoryField) : aTooltip);
            ToolTipController.DefaultController.ShowHint(rTooltip, cSender, aLocation);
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

        /// <summary>
        /// Reverses ControlInvalidate for one control, but leaves any _messages entry in place.
        /// </summary>
        protected void ControlErrorHide(Control aControl)
        {
            aControl.BackColor = ControlEnabledColor;
            aControl.Enter -= ErrorField_Enter;
            aControl.MouseEnter -= ErrorField_MouseEnter;
        }

        protected void ControlErrorShow(Control aControl, String aErrorMessage)
        {
            // The message is stored before showing the error so that TooltipShow picks it up.
            _messages[aControl] = aErrorMessage;
            FocusSetAndErrorShow(aControl);
        }

        protected void CursorRestore()
        {
            // Only a pending CursorSwitch is restored. With nested switches, the second one
            // overwrites the saved cursor: Default→Wait, then Wait→Wait, then restore leaves Wait.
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
                    // The holder exists only if BarManagerHolder was accessed, so it is disposed
                    // only in that case.
                    if (_BarManagerHolder != null) _BarManagerHolder.Dispose();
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

            foreach (Control rControl in _mandatoryControls.Keys)
            {
                // A CheckEdit takes its parent's background so it blends into its container; other
                // controls get the window color, or the disabled color when disabled.
                rControl.BackColor = (rControl.Enabled) ? ((rControl is CheckEdit) ? rControl.Parent.BackColor : ControlEnabledColor) : ControlDisabledColor;
                rControl.MouseEnter -= ErrorField_MouseEnter;
                rControl.Enter -= ErrorField_Enter;
                // Only mandatory controls lose their messages here; messages set for other
                // controls remain.
                _messages.Remove(rControl);
            }
        }

        /// <summary>
        ///     Actualiza os componentes de um formulário para a linguagem activa.
        /// </summary>
        protected virtual void LanguageUpdate()
        {
            // The bar manager is relabelled only if its holder was created.
            if (_BarManagerHolder != null)
                ((IMultiLanguage)_BarManagerHolder).LanguageUpdate();

            TextSet();
        }

        protected Boolean MandatoryControlsCheck()
        {
            Boolean rResult = true;
            if (_mandatoryControls != null)
            {
                // Every empty, enabled and visible mandatory control is flagged without stopping
                // at the first one, so the last empty focusable control ends up with focus.
                foreach (Control control in _mandatoryControls.Keys) if (control.Enabled && control.Visible && control.Text.Length == 0)
                {
                    FocusSetAndErrorShow(control);
                    rResult = false;
                }
            }

            return rResult;
        }

        protected Boolean MandatoryControlsCheck(Control[] aControls)
        {
            Boolean rResult = true;
            if (_mandatoryControls != null)
            {
                // Only the given controls that are also registered as mandatory are checked.
                foreach (Control rControl in aControls)
                    if ((_mandatoryControls.ContainsKey(rControl)) && (rControl.Enabled && rControl.Visible && rControl.Text.Length == 0))
                    {
                        FocusSetAndErrorShow(rControl);
                        rResult = false;
                    }
            }

            return rResult;
        }

        protected void MandatoryControlsClear()
        {
            ErrorsHide();
            if (_mandatoryControls != null)
            {
                foreach (KeyValuePair<Control, Control> rEntry in _mandatoryControls)
                {
                    // The asterisk is removed from its parent and then disposed by the using
                    // block.
                    using (rEntry.Value)
                    {
                        rEntry.Value.Parent.Controls.Remove(rEntry.Value);
                    }
                    rEntry.Key.EnabledChanged -= MandatoryControl_EnabledChanged;
                }
                // Cleared after the loop, because changing the dictionary while enumerating it
                // would throw.
                _mandatoryControls.Clear();
            }
        }

        protected void MandatoryControlsPrepare(params Control[] aControls)
        {
            // A null array is ignored. Each control must already have a Parent, and registering
            // the same control twice makes Dictionary.Add throw.
            if (aControls == null) return;
            AdvancedLabel rAsterisk;
            foreach (Control rControl in aControls)
            {
                rAsterisk = new AdvancedLabel();
                rAsterisk.Text = "*";
                rAsterisk.MouseEnter += MandatoryText_MouseEnter;
                rAsterisk.ForeColor = (rControl.Enabled) ? AsteriskEnabledColor : AsteriskDisabledColor;
                rAsterisk.TextAlign = ContentAlignment.MiddleLeft;
                rAsterisk.AutoSize = true;
                // Places the asterisk SPACER_BORDER_WIDTH pixels to the left of the control, at
                // the same top.
                rAsterisk.Location = rControl.Location - new Size(AdvancedStyles.SPACER_BORDER_WIDTH, 0);

                rControl.EnabledChanged += MandatoryControl_EnabledChanged;

                rControl.Parent.Controls.Add(rAsterisk);
                // Giving the asterisk the control's current child index puts it ahead of the
                // control in z-order, so it draws on top where they overlap.
                rControl.Parent.Controls.SetChildIndex(rAsterisk, rControl.Parent.Controls.IndexOf(rControl));

                _mandatoryControls.Add(rControl, rAsterisk);
            }

        }

        protected override void OnActivated(EventArgs aEventArgs)
        {
            base.OnActivated(aEventArgs);
            // Every activation replaces the static weak reference with this form.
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

                    // The panel covers the form while ControlsRefresh forces each control to
                    // redraw, and the finally block hides it again even if the refresh throws.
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

            // Recorded after every resize so the next call can see the previous state.
            _previousState = WindowState;
        }

        protected override void OnShown(EventArgs aEventArgs)
        {
            base.OnShown(aEventArgs);

            NativeUtils.WindowOpen(Handle);
            // The cover panel joins the form only after it is first shown.
            Controls.Add(_hidePanel);
        }

        /// <summary>
        /// These overloads all forward to the full version, defaulting the owner to this form and
        /// aAbortOnCancel to false.
        /// </summary>
        protected bool ThreadExecute(DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel)
        {
            Object rResult;
            return ThreadExecute(aInvoker, aArgument, aCanCancel, out rResult);
        }

        protected bool ThreadExecute(DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel, Boolean aAbortOnCancel)
        {
            Object rResult;
            return ThreadExecute(aInvoker, aArgument, aCanCancel, aAbortOnCancel, out rResult);
        }

        protected bool ThreadExecute(Control aOwner, DoWorkEventHandlerEx aInvoker, Object aArgument, Boolean aCanCancel)
        {
            Object rResult;
            return ThreadExecute(aOwner, aInvoker, aArgument, aCanCancel, false, out rResult);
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
            // The worker is started first, and the call waits up to AsyncWaitTime (one second by
            // default). If the work finishes within that time, no dialog appears at all; otherwise
            // a modal WorkingForm owned by aOwner waits on the worker's SyncRoot.
            aResult = null;

            CursorSwitch(Cursors.WaitCursor);

            BackgroundWorkerEx rWorker = new BackgroundWorkerEx(aInvoker, true, aArgument);
            // For example, a job taking 0.3 s completes inside this join and returns its result
            // with only a brief wait cursor.
            if (!rWorker.Join(AsyncWaitTime))
            {
                using (WorkingForm rWorkingForm = new WorkingForm())
                {
                    rWorkingForm.ShowOKCancel = rWorkingForm.CanCancel = aCanCancel;

                    if (rWorkingForm.ShowDialog(aOwner, rWorker.SyncRoot, true) == DialogResult.Cancel)
                    {
                        // On Cancel, the worker is either aborted or asked to cancel. The cursor
                        // is restored, any worker exception is rethrown on this thread, and false
                        // is returned.
                        if (aAbortOnCancel) rWorker.Abort();
                        else rWorker.Cancel();
                        CursorRestore();
                        rWorker.ExceptionThrowIfAny();

                        return false;
                    }
                }
            }

            CursorRestore();
            // Waits for the worker to finish completely before Result is read, since the dialog
            // may close before the worker ends.
            rWorker.Join();
            rWorker.ExceptionThrowIfAny();

            aResult = rWorker.Result;
            return true;
        }

        protected bool ThreadExecute(Control aOwner, DoWorkEventHandlerEx aInvoker, WorkingProgressChangedEventHandler aWorkingProgressChangedEventHandler, Object aArgument, Boolean aCanCancel, Boolean aAbortOnCancel, out Object aResult)
        {
            aResult = null;
            // The WorkingForm animates its progress by itself only when no progress handler is
            // supplied.
            Boolean rAutoProgress = true;

            CursorSwitch(Cursors.WaitCursor);

            BackgroundWorkerEx rWorker = new BackgroundWorkerEx(aInvoker, true, aArgument);
            WorkingForm rWorkingForm = null;

            if (aWorkingProgressChangedEventHandler != null)
            {
                // The caller's handler maps each progress event to a percentage and label, which
                // are then marshalled onto the WorkingForm thread with Invoke. rWorkingForm is
                // captured by the closure, so progress reported before the dialog exists is
                // dropped.
                rWorker.EventProgressChanged += delegate(BackgroundWorkerEx aSender, ProgressChangedEventArgs aEventArgs)
                {
                    WorkingProgressChangedResult rProgress = aWorkingProgressChangedEventHandler(aEventArgs);

                    if ((rWorkingForm != null) && rWorkingForm.CanInvoke)
                    {
                        rWorkingForm.Invoke((MethodInvoker)delegate
                        {
                            // When ForceRefresh is set, pending messages are pumped before the
                            // progress bar and label change.
                            if(rProgress.ForceRefresh)
					            Application.DoEvents();
                            rWorkingForm.ProgressReport(rProgress.ProgressPercentage);
                            rWorkingForm.LabelText = rProgress.Label;
                        });
                    }
                };
                rAutoProgress = false;
            }

            if (!rWorker.Join(AsyncWaitTime))
            {
                using (rWorkingForm = new WorkingForm())
                {
                    rWorkingForm.AutoProgress = rAutoProgress;
                    rWorkingForm.ShowOKCancel = rWorkingForm.CanCancel = aCanCancel;

                    if (rWorkingForm.ShowDialog(aOwner, rWorker.SyncRoot, true) == DialogResult.Cancel)
                    {
                        // Cancellation here behaves the same as in the overload without progress:
                        // abort or cancel, restore the cursor, rethrow, and return false.
                        if (aAbortOnCancel) rWorker.Abort();
                        else rWorker.Cancel();
                        CursorRestore();
                        rWorker.ExceptionThrowIfAny();

                        return false;
                    }
                }
            }

            CursorRestore();
            rWorker.Join();
            rWorker.ExceptionThrowIfAny();

            aResult = rWorker.Result;
            return true;
        }
        #endregion

        #region Interface IMultiLanguage implementation
        // ##########################################
        void IMultiLanguage.LanguageUpdate()
        {
            // Layout is suspended so relabelling does not re-layout after each text change, and
            // the finally block resumes it even if the update throws.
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

        /// <summary>
        /// Exposes the protected ResourceAssembly to callers that only hold the IMultiLanguage
        /// interface.
        /// </summary>
        Assembly IMultiLanguage.ResourceAssembly { get { return ResourceAssembly; } }
        #endregion
    }
    #endregion
}
