/*
 * Base user control that lets derived controls read localized strings from a resource assembly,
 * builds a bar-manager holder on first use, and records the visibility last requested for it. Its
 * main service runs work on a background worker while the UI shows a wait cursor and, if the work
 * is still running after a short wait, a modal working dialog. Every ThreadExecute overload ends
 * in the six-argument form, which brackets the worker with CursorSwitch and CursorRestore.
 * ModalHandle and ValidModalHandleGet call each other to climb the parent chain until a usable
 * owner window is found. Language updates go from IMultiLanguage through the virtual
 * LanguageUpdate to the holder, if one was built.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraBars;

using FormsFramework.Common;
using FrameworkBase.Utils;


namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// Summary description for AdvancedUserControl.
	/// </summary>
    [ToolboxItem(false)]
    [System.Reflection.Obfuscation(Exclude = true)]
    public class AdvancedUserControl : XtraUserControl, IMultiLanguage
    {
        #region Instance Variables
        //---------------------------------------------------------------------
        private static readonly TimeSpan TIMEOUT_ASYNC_OPERATION = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Built on the first read of BarManagerHolder and disposed with the control; while it is
        /// null, LanguageUpdate and Dispose skip it.
        /// </summary>
        BarManagerHolder _BarManagerHolder = null;
        /// <summary>
        /// Cursor saved by CursorSwitch; it holds a single level, so a second switch before a
        /// restore overwrites the cursor saved first.
        /// </summary>
        private Cursor _previousCursor = null;
        private Assembly _ResourceAssembly;
        private BarManager _BarManager;
        /// <summary>
        /// Last value passed to SetVisibleCore; unlike Visible, it does not read false just because
        /// a parent is hidden.
        /// </summary>
        private bool _VisibleInternal;
        #endregion

        #region Constructors
        //---------------------------------------------------------------------
        public AdvancedUserControl()
        {
            // Scaling is turned off here, and the hiding AutoScaleMode property below discards
            // assignments, so designer code in derived controls that sets Font leaves the base at
            // None.
            base.AutoScaleMode = AutoScaleMode.None;

            // GetType returns the most-derived type, so a derived control in another assembly
            // looks up strings in its own assembly unless it overrides ResourceAssembly.
            ResourceAssembly = this.GetType().Assembly;

            // Starts from the current Visible value so that VisibleInternal has a value before
            // SetVisibleCore is first called.
            _VisibleInternal = Visible;
        }
        #endregion

        #region Properties
        //---------------------------------------------------------------------
        public virtual TimeSpan AsyncWaitTime
        {
            // One second; derived controls can override this to change how long ThreadExecute
            // waits before it shows the working dialog.
            get { return TIMEOUT_ASYNC_OPERATION; }
        }
        //---------------------------------------------------------------------
        public new AutoScaleMode AutoScaleMode
        {
            get { return base.AutoScaleMode; }
            // Assignments are discarded so that the None set in the constructor stays in force.
            set { }
        }
        protected BarManagerHolder BarManagerHolder
        {
            get
            {
                if (_BarManagerHolder == null)
                {
                    // The holder is created once, with the BarManager and ResourceAssembly current
                    // at this moment; later changes to either are not passed on to the existing
                    // holder.
                    _BarManagerHolder = new BarManagerHolder(BarManager, ResourceAssembly);
                }
                return _BarManagerHolder; 
            }
        }
        //---------------------------------------------------------------------
        [Browsable(false)]
        public virtual BarManager BarManager
        {
            get { return _BarManager; }
            set { _BarManager = value; }
        }
        //---------------------------------------------------------------------
        public virtual IWin32Window ModalHandle
        {
            // The climb starts at the parent, so the control itself is returned only when nothing
            // above it yields a valid Form or nested modal handle.
            get { return ValidModalHandleGet(this, /*aSkipToParent*/ true); }
        }
        //---------------------------------------------------------------------
        protected virtual Assembly ResourceAssembly
        {
            get { return _ResourceAssembly; }
            set { _ResourceAssembly = value; }
        }
        //---------------------------------------------------------------------
        public bool VisibleInternal
        {
            get { return _VisibleInternal; }
        }
        #endregion
        
        #region Public methods
        //---------------------------------------------------------------------
        public bool ThreadExecute(DoWorkEventHandlerEx aInvoker, object aArgument, bool aCanCancel)
        {
            // Each shorter overload supplies a null text, a discarded result or aAbortOnCancel set
            // to false, and ends in the six-argument overload.
            return ThreadExecute(null, aInvoker, aArgument, aCanCancel);
        }
        //---------------------------------------------------------------------
        public bool ThreadExecute(string aText, DoWorkEventHandlerEx aInvoker, object aArgument, bool aCanCancel)
        {
            object rResult;
            return ThreadExecute(aText, aInvoker, aArgument, aCanCancel, out rResult);
        }
        //---------------------------------------------------------------------
        public bool ThreadExecute(DoWorkEventHandlerEx aInvoker, object aArgument, bool aCanCancel, out object aResult)
        {
            return ThreadExecute(null, aInvoker, aArgument, aCanCancel, out aResult);
        }
        //---------------------------------------------------------------------
        public bool ThreadExecute(string aText, DoWorkEventHandlerEx aInvoker, object aArgument, bool aCanCancel, out object aResult)
        {
            return ThreadExecute(aText, aInvoker, aArgument, aCanCancel, false, out aResult);
        }
        //---------------------------------------------------------------------
        public bool ThreadExecute(DoWorkEventHandlerEx aInvoker, object aArgument, bool aCanCancel, bool aAbortOnCancel, out object aResult)
        {
            return ThreadExecute(null, aInvoker, aArgument, aCanCancel, aAbortOnCancel, out aResult);
        }
        //---------------------------------------------------------------------
        public bool ThreadExecute(string aText, DoWorkEventHandlerEx aInvoker, object aArgument, bool aCanCancel, bool aAbortOnCancel, out object aResult)
        {
            // The result stays null whenever the method returns false.
            aResult = null;

            CursorSwitch(Cursors.WaitCursor);

            // The worker gets aInvoker and aArgument; all later waiting goes through its Join
            // calls and its SyncRoot.
            BackgroundWorkerEx rWorker = new BackgroundWorkerEx(aInvoker, /*aFireAndForget*/ true, aArgument);

            // The modal WorkingForm is shown only when Join(AsyncWaitTime) returns false, so with
            // the default wait the dialog appears after one second at the earliest.
            if (!rWorker.Join(AsyncWaitTime))
            {
                using (WorkingForm rWorkingForm = new WorkingForm())
                {
                    // OK and Cancel buttons are offered only when the caller allows cancelling.
                    rWorkingForm.ShowOKCancel = rWorkingForm.CanCancel = aCanCancel;
                    // A null or empty text selects the ShowDialog overload that takes no text.
                    DialogResult rDialogResult = (aText == null || aText == String.Empty)
                            ? rWorkingForm.ShowDialog(this, rWorker.SyncRoot)
                            : rWorkingForm.ShowDialog(this, rWorker.SyncRoot, aText);

                    // Cancel ends the call early: the worker is aborted or asked to cancel, the
                    // cursor is restored, any exception the worker recorded is rethrown, and false
                    // is returned with no further Join.
                    if (rDialogResult == DialogResult.Cancel)
                    {
                        if (aAbortOnCancel)
                            rWorker.Abort();
                        else
                            rWorker.Cancel();
                        CursorRestore();
                        rWorker.ExceptionThrowIfAny();
                        return false;
                    }
                }
            }

            // This point is reached when the first Join succeeded or the dialog closed with any
            // result other than Cancel.
            CursorRestore();

            // The unbounded Join ensures that Result is complete before it is read, however the
            // dialog was closed.
            rWorker.Join();
            // Failures in the work surface here as exceptions on the calling thread, not as a
            // false return value.
            rWorker.ExceptionThrowIfAny();
            aResult = rWorker.Result;

            return true;
        }
        //---------------------------------------------------------------------
        public static bool IsValidModalHandle(Control aControl)
        {
            // A control can serve as dialog owner only once its handle exists and while it is
            // neither being disposed nor already disposed; null gives false.
            return aControl != null && aControl.IsHandleCreated && !aControl.Disposing && !aControl.IsDisposed;
        }
        //---------------------------------------------------------------------
        public static IWin32Window ValidModalHandleGet(IWin32Window aModalHandle, bool aSkipToParent)
        {
            // Windows that are not Controls, including null, are returned unchanged.
            Control rControl = aModalHandle as Control;
            if (rControl == null)
                return aModalHandle;

            IWin32Window rModalHandle = null;

            // A valid Form ends the climb. An AdvancedUserControl is asked for its own
            // ModalHandle, which repeats the climb from its parent. A null answer from it, or an
            // invalid Form, lets the loop move on upward.
            for (Control dp = (aSkipToParent ? rControl.Parent : rControl); 
                            rModalHandle == null && dp != null; 
                            dp = dp.Parent)
            {
                if (dp is Form && IsValidModalHandle(dp))
                {
                    rModalHandle = dp;
                }
                else if (dp is AdvancedUserControl)
                {
                    rModalHandle = ((AdvancedUserControl)dp).ModalHandle;
                }
            }

            // Example: for a control whose Form has no handle yet, nothing above qualifies, so the
            // control is returned if its own handle exists and null otherwise.
            return rModalHandle == null && IsValidModalHandle(rControl)
                    ? rControl
                    : rModalHandle;
        }
        #endregion
        
        #region Overrides
        //---------------------------------------------------------------------
        protected override void SetVisibleCore(bool aValue)
        {
            // The value is recorded before the base call, so VisibleInternal already reflects the
            // request while the base updates visibility.
            _VisibleInternal = aValue;
            base.SetVisibleCore(aValue);
        }
        //---------------------------------------------------------------------
        protected override void Dispose(bool aDisposing)
        {
            try
            {
                if(aDisposing)
                {
                    if (_BarManagerHolder != null)
                        _BarManagerHolder.Dispose();

                    _previousCursor = null;
                }
            }
            finally
            {
                // This runs in finally, so the base control is released even if the holder's
                // Dispose throws.
                base.Dispose(aDisposing);
            }
        }
        #endregion

        #region Resources
        //---------------------------------------------------------------------
        protected string StringGet(string aResourceID)
        {//NOSONAR
            // All four string helpers read from ResourceAssembly, so a derived control that
            // overrides it gets its strings from that assembly.
            return ResourceUtils.StringGet(aResourceID, this.ResourceAssembly);
        }
        //---------------------------------------------------------------------
        protected string StringGet(string aResourceID, params object[] aParams)
        {//NOSONAR
            return ResourceUtils.StringFormat(this.ResourceAssembly, aResourceID, aParams);
        }
        //---------------------------------------------------------------------
        protected string CustomStringGet(string aResourceID)
        {//NOSONAR
            return ResourceUtils.CustomStringGet(aResourceID, this.ResourceAssembly);
        }
        //---------------------------------------------------------------------
        protected string CustomStringGet(string aResourceID, params object[] aParams)
        {//NOSONAR
            return ResourceUtils.CustomStringFormat(this.ResourceAssembly, aResourceID, aParams);
        }
        #endregion
        
        #region Language
        //---------------------------------------------------------------------
        protected virtual void LanguageUpdate()
        {
            // The base version refreshes only the bar items, through the holder; an override that
            // does not call it leaves those items untouched.
            if (_BarManagerHolder != null) ((IMultiLanguage)_BarManagerHolder).LanguageUpdate();
        }
        //---------------------------------------------------------------------
        #region IMultiLanguage Members

        void IMultiLanguage.LanguageUpdate()
        {
            // Layout is suspended around the virtual update so that many caption changes trigger
            // no intermediate layouts, and ResumeLayout(false) resumes without forcing an
            // immediate layout pass.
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
        //---------------------------------------------------------------------
        Assembly IMultiLanguage.ResourceAssembly
        {
            get { return ResourceAssembly; }
        }
        //---------------------------------------------------------------------
        #endregion
        #endregion

        #region Cursor 
        //---------------------------------------------------------------------
        /// <summary>
        /// Switch the cursor
        /// </summary>
        /// <param name="aToCursor">The cursor to show</param>
        protected void CursorSwitch(Cursor aToCursor)
        {
            _previousCursor = Cursor.Current;
            Cursor.Current = aToCursor;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Restore the previous cursor
        /// </summary>
        protected void CursorRestore()
        {
            // When no cursor is saved this does nothing, so a second call, or a call without a
            // prior switch, changes nothing.
            if( _previousCursor != null)
            {
                Cursor.Current = _previousCursor;
                _previousCursor = null;
            }
        }
        //---------------------------------------------------------------------
        #endregion
    }
}
