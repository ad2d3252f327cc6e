using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Replacement for <see cref="System.ComponentModel.BackgroundWorker"/> class.
  /// </summary>
  /// <remarks>
  /// <para>
  /// This class has multiple advantages over <i>System.ComponentModel.BackgroundWorker</i> class:
  /// <list type="number">
  /// <item>
  /// <i>System.ComponentModel.BackgroundWorkerEx</i> has a slightly different behavior in communicating between worker and UI thread. 
  /// Specifically <i>BackgroundWorkerEx</i> perionally waits for response from the UI thread while <i>BackgroundWorker</i>
  /// postes messages into the messages queue and asynchronousely returns.
  /// This <i>BackgroundWorkerEx</i> feature solves the problem when method
  /// <see cref="ProgressReport(int,object,bool)"/> is called on background thread 
  /// too many times resulting in high CPU utilization and decreased performance.
  /// </item>
  /// <item>
  /// <i>System.ComponentModel.BackgroundWorkerEx</i> acts as wrapper and can be configured to use underneath the worker, 
  /// which is not necessarily <i>System.ComponentModel.BackgroundWorker</i> but any thread based operation, 
  /// for example <i>FrameworkBase.CompacFramework.Utils.BackgroundWorkerEx</i>.
  /// </item>
  /// <item>
  /// <i>System.ComponentModel.BackgroundWorkerEx</i> propagates exceptions thrown on background thread on main UI thread.
  /// </item>
  /// <item>
  /// <i>System.ComponentModel.BackgroundWorkerEx</i> has <see cref="SyncRoot"/> property 
  /// which synchronizes access to some internal BackgroundWorkerEx members 
  /// in addition to these ones that have public access.
  /// It allows user code to introduce additional synchronizations that need for the code to be thread safe.
  /// </item>
  /// <item>
  /// <i>System.ComponentModel.BackgroundWorkerEx</i> allows to start background worker immediatelly at 
  /// <see cref="BackgroundWorkerEx(DoWorkEventHandlerEx,bool,Object)"/> constructor.
  /// </item>
  /// </list>
  /// </para>
  /// </remarks>
  public class BackgroundWorkerEx
  {
    /// <summary>
    /// Callback delegate.
    /// </summary>
    /// <param name="argument">Argument to pass.</param>
    private delegate void EventHandlerWorkerThreadStart(object argument);

    private readonly SendOrPostCallback _handlerAsyncOperationCompleted;

    private readonly SendOrPostCallback _handlerProgressReportPrivate;

    private readonly EventHandlerWorkerThreadStart _handlerWorkerThreadStart;

    private AsyncOperation _asyncOperation;

    private Thread _backgroundThread;

    private bool _CompleteOnBackgroundThread = false;

    private Exception _Exception;

    private bool _HasWarnings = false;

    private bool _IsCancelling = false;

    private bool _IsWorkActivated = false;

    private bool _isWorkSuspended = false;

    private object _Result;

    private object _syncRootSuspendedState = new object();

    private object _SyncRootThreadFinished = new object();

    private AutoResetEvent _whSyncRootCaptured = new AutoResetEvent(false);

    private void AsyncOperationCompleted(object aArgument)
    {
      // The flags are reset before the completed event, so its handlers may call Work again.
      this._IsWorkActivated = false;
      this._IsCancelling = false;
      this.OnWorkCompleted((RunWorkerCompletedEventArgs)aArgument);
    }

    private void ProgressReportPrivate(object aArgument)
    {
      this.OnProgressChanged((ProgressChangedEventArgs)aArgument);
    }

    private void WorkerThreadStart(object aArgument)
    {
      this._backgroundThread = Thread.CurrentThread;
      this._backgroundThread.CurrentCulture = this._backgroundThread.CurrentUICulture = FrameworkBaseDefs.CurrentCulture;
      Exception exClient = null;
      bool aquired = false;
      DoWorkEventArgs e = new DoWorkEventArgs(aArgument);
      try
      {
        // The worker takes this lock before signalling Work, and keeps it for the whole run. Join
        // waits on the same lock, so a Join made right after Work cannot return before the run has
        // started.
        Monitor.Enter(this._SyncRootThreadFinished);
        this._whSyncRootCaptured.Set();
        aquired = true;
        this.OnDoWork(e);
      }
      catch (Exception x)
      {
        // An abort from Abort is not recorded as an error. Thread.ResetAbort lets the pool thread
        // survive, and the run is reported as cancelled because Abort sets _IsCancelling first.
        ThreadAbortException ex = ExceptionUtils.InnerThreadAbortExceptionFind(x);
        if (ex == null)
        {
          Tracer.Write(TraceLevel.Verbose, "BackgroundWorkerEx.WorkerThreadStart.catch.1", "Exception occured in background thread", x);
          this._Exception = exClient = x;
        }
        else
        {
          Tracer.Write(TraceLevel.Verbose, "BackgroundWorkerEx.WorkerThreadStart.catch.2", "ThreadAbortException found", x);
          Thread.ResetAbort();
        }
      }
      finally
      {
        this._backgroundThread = null; // the pool thread is no longer the worker's
        // Cancellation comes either from the handler setting e.Cancel or from Cancel/Abort. On
        // cancel, _Result keeps the value from the previous run.
        bool cancelled = e.Cancel || this._IsCancelling;
        if (!cancelled)
          this._Result = e.Result;

        RunWorkerCompletedEventArgs args = new RunWorkerCompletedEventArgs(this._Result, exClient, cancelled);
        if (this._CompleteOnBackgroundThread)
          this._handlerAsyncOperationCompleted(args);
        else
          this._asyncOperation.PostOperationCompleted(this._handlerAsyncOperationCompleted, args);

        // The lock is released only after completion has run or been posted. A Join that returns
        // therefore sees Result and Exception already set. With CompleteOnBackgroundThread, the
        // completed handlers have also already run.
        Monitor.Exit(this._SyncRootThreadFinished);
        // If the try block failed before signalling, Work is still blocked on the event; setting
        // it here releases Work.
        if (!aquired)
          this._whSyncRootCaptured.Set();
      }
    }

    protected virtual void OnDoWork(DoWorkEventArgs aEventArgs)
    {
      if (this.EventDoWork != null)
        this.EventDoWork(this, aEventArgs);
    }

    protected virtual void OnProgressChanged(ProgressChangedEventArgs aEventArgs)
    {
      // Runs on whichever thread ProgressReport chose, so the culture is set on that thread.
      Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = FrameworkBaseDefs.CurrentCulture;
      if (this.EventProgressChanged != null)
        this.EventProgressChanged(this, aEventArgs);
    }

    protected virtual void OnWorkCompleted(RunWorkerCompletedEventArgs aEventArgs)
    {
      Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = FrameworkBaseDefs.CurrentCulture;
      if (this.EventWorkCompleted != null)
        this.EventWorkCompleted(this, aEventArgs);
    }

    /// <summary>
    /// Constructor #1.
    /// </summary>
    public BackgroundWorkerEx() : this(null, false)
    {
    }

    public BackgroundWorkerEx(DoWorkEventHandlerEx aHandlerDoWork, bool aStartImmediatelly) : this(aHandlerDoWork, aStartImmediatelly, null)
    {
    }

    /// <summary>
    /// Constructor #2
    /// </summary>
    /// <param name="aHandlerDoWork"><see cref="DoWorkEventHandlerEx"/> delegate</param>
    /// <param name="aStartImmediatelly">If <i>true</i> background worker is started immediatelly, 
    /// otherwise only after call to <see cref="Work()"/>method.</param>
    /// <param name="aArgument">Argument to pass to the background method</param>
    public BackgroundWorkerEx(DoWorkEventHandlerEx aHandlerDoWork, bool aStartImmediatelly, Object aArgument)
    {
      this._handlerWorkerThreadStart = new EventHandlerWorkerThreadStart(this.WorkerThreadStart);
      this._handlerAsyncOperationCompleted = new SendOrPostCallback(this.AsyncOperationCompleted);
      this._handlerProgressReportPrivate = new SendOrPostCallback(this.ProgressReportPrivate);

      if (aHandlerDoWork != null)
        this.EventDoWork += aHandlerDoWork;
      if (aStartImmediatelly)
        this.Work(aArgument);
    }

    ~BackgroundWorkerEx()
    {
      this._whSyncRootCaptured.Close();
    }

    /// <summary>
    /// Aborts wokrer.
    /// </summary>
    public void Abort()
    {
      // The flag is set before the abort so the worker's finally block reports the run as
      // cancelled.
      this._IsCancelling = true;
      if (this._backgroundThread != null)
        this._backgroundThread.Abort();
    }

    /// <summary>
    /// Cancels worker - called on UI thread.
    /// </summary>
    public void Cancel()
    {
      // Does nothing unless a run is active. Cancellation is cooperative: the worker must poll
      // IsCancelling. Releasing a pending suspend lets a blocked worker reach that check.
      if (this._IsWorkActivated)
      {
        this._IsWorkActivated = false;
        if (this._isWorkSuspended)
        {
          this._isWorkSuspended = false;
          // Monitor ownership is per thread, so this Exit succeeds only on the thread that called
          // Suspend. Suspend, Resume and Cancel must all be called from that one thread.
          Monitor.Exit(this._syncRootSuspendedState);
        }
        this._IsCancelling = true;
      }
    }

    /// <summary>
    /// Suspends execution of the worker if it is suspended.
    /// Called on worker thread.
    /// This method must be called periodically in background thread method.
    /// </summary>
    public void CurrentThreadSuspendIfWorkSuspended()
    {
      if (this._isWorkSuspended)
      {
        try
        {
          // Blocks while the Suspend caller holds the lock, then releases it at once; the lock
          // acts as a gate, not as a held lock.
          Monitor.Enter(this._syncRootSuspendedState);
        }
        finally
        {
          Monitor.Exit(this._syncRootSuspendedState);
        }
      }
    }

    public void ExceptionThrowIfAny()
    {
      if (this._Exception != null)
        throw new ExceptionFramework("Exception occured on background thread", this._Exception);
    }

    /// <summary>
    /// Blocks the calling thread until the worker work completes - called on UI thread.
    /// </summary>
    /// <returns><b>False</b> if worker wasn't completed.</returns>
    public bool Join()
    {
      return this.Join(null, false);
    }

    /// <summary>
    /// Blocks the calling thread until the worker work completes - called on UI thread.
    /// </summary>
    /// <param name="aMilliSecondsTimeout">Number of milliseconds to wait for worker completion</param>
    /// <returns><b>False</b> if worker wasn't completed.</returns>
    public bool Join(int aMilliSecondsTimeout)
    {
      // -1 ms waits indefinitely, as with Monitor.TryEnter.
      return Join(TimeSpan.FromMilliseconds(aMilliSecondsTimeout), false);
    }

    public bool Join(TimeSpan? aTimeSpan)
    {
      return this.Join(aTimeSpan, false);
    }

    public bool Join(TimeSpan? aTimeSpan, bool aSuppressException)
    {
      bool lockTaken = false;
      try
      {
        // A null timeout waits indefinitely. Before any Work the lock is free, so Join returns
        // true at once; on the worker thread itself Monitor re-entry also returns true at once.
        lockTaken = aTimeSpan.HasValue ? Monitor.TryEnter(this._SyncRootThreadFinished, aTimeSpan.Value) : Monitor.TryEnter(this._SyncRootThreadFinished, Timeout.Infinite);
      }
      finally
      {
        if (lockTaken)
          Monitor.Exit(this._SyncRootThreadFinished);
        // Runs in finally, so a stored worker exception is rethrown even on timeout. It is
        // rethrown on every Join until the next Work clears it.
        if (!aSuppressException)
          this.ExceptionThrowIfAny();
      }
      return lockTaken;
    }


    /// <summary>
    /// Reports progress to the owning thread based on percentage of completion - called on both worker and UI threads.
    /// </summary>
    /// <param name="aPercents">Percents complete</param>
    public void ProgressReport(int aPercents)
    {
      this.ProgressReport(aPercents, null, false);
    }

    /// <summary>
    /// Reports progress to the owning thread based on percentage of completion - called on both worker and UI threads.
    /// </summary>
    /// <param name="aPercents">Percents complete</param>
    /// <param name="aUserState">User state</param>
    public void ProgressReport(int aPercents, object aUserState)
    {
      this.ProgressReport(aPercents, aUserState, false);
    }

    /// <summary>
    /// Reports progress to the owning thread based on percentage of completion - called on both worker and UI threads.
    /// </summary>
    /// <param name="aPercents">Percents complete</param>
    /// <param name="aUserState">Userstate</param>
    /// <param name="aUseBackgroundThread">If <b>true</b> processing will occur on backround thread otherwise - on main thread</param>
    public void ProgressReport(int aPercents, object aUserState, bool aUseBackgroundThread)
    {
      ProgressChangedEventArgs ea = new ProgressChangedEventArgs(aPercents, aUserState);
      // Before the first Work, or when aUseBackgroundThread is set, the handlers run synchronously
      // on the calling thread.
      if (this._asyncOperation != null && !aUseBackgroundThread)
        this._asyncOperation.Post(this._handlerProgressReportPrivate, ea);
      else
        this._handlerProgressReportPrivate(ea);
    }

    /// <summary>
    /// Starts worker - called on UI thread.
    /// </summary>
    /// <remarks>
    /// No other methods of this class can be called before the worker stops.
    /// </remarks>
    public void Work()
    {
      this.Work(null);
    }

    /// <summary>
    /// Starts worker - called on UI thread.
    /// </summary>
    /// <param name="aArgument">Parameter to pass to the worker thred method</param>
    /// <remarks>
    /// No other methods of this class can be called before the worker stops.
    /// </remarks>
    public void Work(object aArgument)
    {
      // Only one run at a time; the flags below reset per run, but Result is not cleared.
      if (this._IsWorkActivated)
        throw new ExceptionFramework("This method cannot be called while worker is running", ExceptionKind.ekDeveloper);
      this._IsWorkActivated = true;
      this._IsCancelling = false;
      this._Exception = null;
      this._isWorkSuspended = false;
      // Binds progress and completion callbacks to the calling thread, which needs a running
      // Windows Forms message loop for posted callbacks to execute.
      AsyncOperationManager.SynchronizationContext = new System.Windows.Forms.WindowsFormsSynchronizationContext();
      this._asyncOperation = AsyncOperationManager.CreateOperation(null);
      // Delegate BeginInvoke runs WorkerThreadStart on a thread pool thread.
      this._handlerWorkerThreadStart.BeginInvoke(aArgument, null, null);
      // Work blocks until the worker holds _SyncRootThreadFinished; see WorkerThreadStart.
      this._whSyncRootCaptured.WaitOne();
    }

    /// <summary>
    /// Resumes the execution of the suspended background worker.
    /// </summary>
    public void Resume()
    {
      if (this._isWorkSuspended)
      {
        Monitor.Exit(this._syncRootSuspendedState);
        this._isWorkSuspended = false;
      }
    }

    /// <summary>
    /// Suspends the execution of the background worker.
    /// Can be called during execution of the background worker
    /// when the background worker is polling <see cref="CurrentThreadSuspendIfWorkSuspended"/> method. 
    /// </summary>
    public void Suspend()
    {
      if (!this._isWorkSuspended)
      {
        // The flag is set before the lock is taken. The calling thread owns the lock until Resume
        // or Cancel, and a second Suspend is a no-op.
        this._isWorkSuspended = true;
        Monitor.Enter(this._syncRootSuspendedState);
      }
    }

    /// <summary>
    /// Definse whether it is necessary to run <see cref="EventWorkCompleted"/> event handlers on background thread.
    /// Can be called on background and UI threads.
    /// Default value is <i>false</i>
    /// </summary>
    public bool CompleteOnBackgroundThread
    {
      get
      {
        return this._CompleteOnBackgroundThread;
      }
      set
      {
        this._CompleteOnBackgroundThread = value;
      }
    }

    /// <summary>
    /// Exception thrown from the background method or <b>null</b> - called on UI thread.
    /// </summary>
    public Exception Exception
    {
      get
      {
        return this._Exception;
      }
    }

    /// <summary>
    /// If <b>true</b> indicates that the execution of background will result in warnings - called on both background and UI threads.
    /// Initial value is <b>false</b>.
    /// </summary>
    public bool HasWarnings
    {
      get
      {
        return this._HasWarnings;
      }
      set
      {
        this._HasWarnings = value;
      }
    }

    /// <summary>
    /// Returns true if Work execution is being interrupted - called on both background and UI threads.
    /// </summary>
    public bool IsCancelling
    {
      get
      {
        return this._IsCancelling;
      }
    }

    /// <summary>
    /// Returns true if Work is the middle of execution - called on both background and UI threads.
    /// </summary>
    /// <remarks>This property reflects the state of the background worker from the UI thred perspective and has a sligtmost delay
    /// in reflecting the actual state from the background thread perspective</remarks>
    public bool IsWorkActivated
    {
      get
      {
        return this._IsWorkActivated;
      }
    }

    /// <summary>
    /// Result after execution is completed.
    /// </summary>
    public object Result
    {
      get
      {
        return this._Result;
      }
    }

    /// <summary>
    /// Root for multithreading synchronization purpose.
    /// </summary>
    /// <remarks>
    /// It is held by the background thread while the worker runs.
    /// </remarks>
    public object SyncRoot
    {
      get
      {
        // Taking this lock on another thread while a run is active blocks until the worker
        // finishes.
        return this._SyncRootThreadFinished;
      }
    }

    /// <summary>
    /// Event to run in background thread.
    /// </summary>
    public event DoWorkEventHandlerEx EventDoWork;

    public event ProgressChangedEventHandlerEx EventProgressChanged;

    public event RunWorkerCompletedEventHandlerEx EventWorkCompleted;
  }
}
