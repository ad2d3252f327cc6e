/*
 * Runs jobs in-process. Each job is a descriptor holding a queue of tasks, stored in a static
 * dictionary that every instance of the manager shares, keyed by a fresh Guid. Callers create a
 * job, add tasks, then execute it, which queues the descriptor's Execute on the thread pool.
 * Status, cancel and result calls look the job up by the token's JobID. A per-descriptor mutex is
 * held for the whole run, so ResultGet and JobCancelInternal learn that execution has ended by
 * acquiring it. Self-abortable jobs are also kept in a second dictionary and registered with a
 * lazily created JobMonitor.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Collections;
using FrameworkBase.Log;

namespace FrameworkBase.Business.JobManager
{
  [JobPortal(@"Default")]
  public class JobManagerLocal : JobManagerBase
  {

    public JobManagerLocal(JobManagerDescription aJobManagerDescription) : base(aJobManagerDescription)
    {
    }

    /// <summary>
    /// A local manager has no portal, so this is always null.
    /// </summary>
    protected internal override JobPortalBase JobPortal => null;

    public override JobStatusToken JobCancel(JobStatusToken aJobToken)
    {
      JobDescriptor jobDescriptor;
      lock(_jobs)
        jobDescriptor = _jobs[aJobToken.JobID];
      // The cancel runs before removal from the monitor, and the returned token shows the status
      // after cancellation, for example jlfCanceled or jlfAborted.
      JobCancelInternal(aJobToken);
      Monitor.Remove(aJobToken);
      return jobDescriptor.StatusTokenGet();
    }

    public void JobCancelInternal(JobStatusToken aJobToken)
    {
      JobDescriptor jobDescriptor;
      lock(_jobs)
        jobDescriptor = _jobs[aJobToken.JobID];
      // Only an executing job is touched; a job that is still waiting or already finished is left
      // as it is.
      if(jobDescriptor.Status == JobLifeStatus.jlfExecuting)
      {
        // The run loop reads this flag only between tasks, so the task that is currently running
        // always finishes first.
        jobDescriptor.ActionRequest = JobActionRequest.jarCancel;
        // Getting the mutex means Execute has left its loop. If it is not obtained within
        // ForcedAbortInterval, the worker thread is aborted. If it is obtained, it is released at
        // once on this same thread, which owns it.
        if(jobDescriptor.CompletionHandle.WaitOne(ForcedAbortInterval, false) == false)
        {
          jobDescriptor.ExecutionThread.Abort();
          jobDescriptor.Status = JobLifeStatus.jlfAborted;
        }
        else
          ((Mutex)jobDescriptor.CompletionHandle).ReleaseMutex();
      }
    }

    public override JobStatusToken JobCreate(JobLifetimePolicy aLifetimePolicy, NameValueCollectionEx aJobParameters)
    {
      Guid jobKey;
      JobDescriptor jobDescriptor;
      lock(_jobs)
      {
        // The check and the add run under the same lock, so no other caller can insert the same
        // key in between.
        do
          jobKey = Guid.NewGuid();
        while(_jobs.ContainsKey(jobKey));
        jobDescriptor = new JobDescriptor(jobKey, aLifetimePolicy, aJobParameters, Monitor);
        _jobs.Add(jobDescriptor.ID, jobDescriptor);
      }
      if(aLifetimePolicy == JobLifetimePolicy.jlpSelfAbortable)
      {
        lock(_selfAbortableJobs)
          _selfAbortableJobs.Add(jobDescriptor.ID, jobDescriptor);
        // Only self-abortable jobs are registered with the monitor.
        Monitor.Add(jobDescriptor.StatusTokenGet());
      }
      return jobDescriptor.StatusTokenGet();
    }

    public override JobStatusToken JobExecute(JobStatusToken aJobToken)
    {
      JobDescriptor jobDescriptor;
      lock(_jobs)
        jobDescriptor = _jobs[aJobToken.JobID];
      // The status stays jlfWaiting until a pool thread acquires the completion mutex inside
      // Execute.
      jobDescriptor.Status = JobLifeStatus.jlfWaiting;
      ThreadPool.QueueUserWorkItem(jobDescriptor.Execute);
      return jobDescriptor.StatusTokenGet();
    }

    public void ResultClean(JobStatusToken aJobToken)
    {
      JobDescriptor jobDescriptor;
      // Removal from the monitor happens before the lookup, and an unknown or already removed
      // JobID just returns, so calling this twice is harmless.
      Monitor.Remove(aJobToken);
      lock(_jobs)
      {
        if(!_jobs.TryGetValue(aJobToken.JobID, out jobDescriptor))
          return;
        _jobs.Remove(aJobToken.JobID);
      }
      if(jobDescriptor.LifetimePolicy == JobLifetimePolicy.jlpSelfAbortable)
        lock(_selfAbortableJobs)
          _selfAbortableJobs.Remove(aJobToken.JobID);
    }

    public override JobResult ResultGet(JobStatusToken aJobToken)
    {
      JobDescriptor jobDescriptor;
      // The job leaves both dictionaries before its result is awaited, so after this call the same
      // token can no longer be used.
      Monitor.Remove(aJobToken);
      lock(_jobs)
      {
        jobDescriptor = _jobs[aJobToken.JobID];
        _jobs.Remove(jobDescriptor.ID);
        if(jobDescriptor.LifetimePolicy == JobLifetimePolicy.jlpSelfAbortable)
        {
          lock(_selfAbortableJobs)
            _selfAbortableJobs.Remove(jobDescriptor.ID);
        }
      }
      // This blocks until the job has started and then finished; called before JobExecute, it
      // waits until execution begins.
      return jobDescriptor.ResultGet();
    }

    public override JobStatusToken StatusGet(JobStatusToken aJobToken)
    {
      JobDescriptor jobDescriptor;
      lock(_jobs)
        jobDescriptor = _jobs[aJobToken.JobID];
      if(jobDescriptor.LifetimePolicy == JobLifetimePolicy.jlpSelfAbortable)
        Monitor.Ping(jobDescriptor.StatusTokenGet());
      return jobDescriptor.StatusTokenGet();
    }

    public override JobStatusToken TaskAdd(JobStatusToken aJobToken, TaskBase aTaskBase, TaskStatusParameterCollection aTaskStatusParameters)
    {
      JobDescriptor jobDescriptor;
      lock(_jobs)
        jobDescriptor = _jobs[aJobToken.JobID];
      // Tasks can be added while the job runs, because the loop re-checks the queue count, but
      // _totalTasks then grows and the percentage drops.
      jobDescriptor.TaskAdd(aTaskBase, aTaskStatusParameters);
      return jobDescriptor.StatusTokenGet();
    }

    #region Priv Fields

    /// <summary>
    /// Static, so jobs are shared across all JobManagerLocal instances, while each instance has its
    /// own monitor.
    /// </summary>
    private static readonly Dictionary<Guid, JobDescriptor> _jobs = new Dictionary<Guid, JobDescriptor>();
    private JobMonitor _Monitor = null;
    private static object _lock = new object();
    private static readonly Dictionary<Guid, JobDescriptor> _selfAbortableJobs = new Dictionary<Guid, JobDescriptor>();

    private JobMonitor Monitor
    {
      get
      {
        // The null test is repeated inside the lock so that concurrent first callers end up
        // sharing one JobMonitor.
        if(null == _Monitor)
          lock(_lock)
            if(null == _Monitor)
              lock(_lock)
              {
                _Monitor = new JobMonitor(this);
              }

        return _Monitor;
      }
    }

    #endregion



    protected class JobDescriptor
    {
      public JobDescriptor(Guid aID, JobLifetimePolicy aLifetimePolicy, NameValueCollectionEx aJobParameters, JobMonitor aMonitor)
      {
        _ID = aID;
        _LifetimePolicy = aLifetimePolicy;
        _jobParameters = aJobParameters;
        _monitor = aMonitor;
      }
      public JobActionRequest ActionRequest
      {
        get => _ActionRequest;
				set => _ActionRequest = value;
			}
      public WaitHandle CompletionHandle => _CompletionHandle;
      public Thread ExecutionThread => _ExecutionThread;
      /// <summary>
      /// Acquiring the mutex before marking _started means that once ResultGet sees the job as
      /// started, its own WaitOne blocks until this run releases the mutex.
      /// </summary>
      public void Execute(object aState)
      {
        _ExecutionThread = Thread.CurrentThread;
        _CompletionHandle.WaitOne();
        Interlocked.Exchange(ref _started, JOB_STARTED);
        try
        {
          // With no tasks queued, the loop is skipped and the job ends as jlfComplete.
          while(_pendingTasks.Count > 0)
          {
            _Status = JobLifeStatus.jlfExecuting;
            switch(ActionRequest)
            {
              case JobActionRequest.jarContinue:
                TaskResult taskResult = new TaskResult();
                TaskBase taskBase = _pendingTasks.Dequeue();
                try
                {
                  _executingTaskID = taskBase.ID;
                  // The status parameters registered for this task ID in TaskAdd are passed to the
                  // task.
                  taskResult = taskBase.Execute(_jobParameters, _taskStatusParameters[taskBase.ID]);
                  _completedTasks++;
                  // This is integer division before the conversion to decimal, so finishing 1 task
                  // of 3 gives 100 / 3 = 33, not 33.33.
                  _percentCompleted = (_completedTasks + _failedTasks) * 100 / _totalTasks;
                }
                catch(Exception exception)
                {
                  taskResult = new TaskResult();
                  taskResult.IsFailed = true;
                  // A failing task does not stop the job; it is counted, and its wrapped exception
                  // is stored as that task's result.
                  taskResult.InnerException = new Exceptions.ExceptionJobManager($"Exception while executing task: {taskBase.ID}", exception);
                  _failedTasks++;
                }
                finally
                {
                  // Every dequeued task gets one entry keyed by its ID, whether it succeeded or
                  // failed.
                  _taskResults.Add(taskBase.ID, taskResult);
                }
                break;
              case JobActionRequest.jarCancel:
                _pendingTasks.Clear();
                _Status = JobLifeStatus.jlfCanceled;
                break;

            }
          }
          if(_Status != JobLifeStatus.jlfCanceled)
            _Status = JobLifeStatus.jlfComplete;
        }
        finally
        {
          _CompletionHandle.ReleaseMutex();
        }
        // Registration for cleaning happens after the mutex is released, so a waiting ResultGet
        // can proceed meanwhile.
        _monitor.ForCleaningRegister(StatusTokenGet());
      }
      public Guid ID => _ID;
      public JobLifetimePolicy LifetimePolicy => _LifetimePolicy;
      public void TaskAdd(TaskBase aTaskBase, TaskStatusParameterCollection aStatusParameters)
      {
        _pendingTasks.Enqueue(aTaskBase);
        // Dictionary.Add throws on a duplicate task ID, so task IDs must be unique within a job.
        _taskStatusParameters.Add(aTaskBase.ID, aStatusParameters);
        _totalTasks++;
      }
      public JobStatusToken StatusTokenGet()
      {
        return new JobStatusToken(_ID, _Status, _totalTasks, _executingTaskID,
          _completedTasks, _percentCompleted, _failedTasks, _taskStatusParameters);
      }
      public JobLifeStatus Status
      {
        get => _Status;
				set => _Status = value;
			}
      public JobResult ResultGet()
      {
        do
        {
        }
        while(Interlocked.CompareExchange(ref _started, JOB_STARTED, JOB_STARTED) == JOB_IDLE);
        _CompletionHandle.WaitOne();
        JobResult result = new JobResult(StatusTokenGet(), _taskResults);
        _CompletionHandle.ReleaseMutex();
        return result;
      }

      /// <summary>
      /// JOB_IDLE and JOB_STARTED are the two distinct values _started can hold.
      /// </summary>
      private const int JOB_IDLE = 0X7FFFFFFF;

      private const int JOB_STARTED = unchecked((int) 0X80000000);

      #region "Privates"

      private JobActionRequest _ActionRequest = JobActionRequest.jarContinue;
      private System.Threading.Mutex _CompletionHandle = new Mutex();
      private Thread _ExecutionThread;
      private readonly Guid _ID;
      private readonly NameValueCollectionEx _jobParameters;
      private readonly JobLifetimePolicy _LifetimePolicy;
      private readonly JobMonitor _monitor;
      private readonly System.Collections.Generic.Queue<TaskBase> _pendingTasks = new System.Collections.Generic.Queue<TaskBase>();
      private JobLifeStatus _Status = JobLifeStatus.jlfUnderConstruction;
      private readonly Dictionary<string, TaskResult> _taskResults = new Dictionary<string, TaskResult>();
      private readonly Dictionary<string, TaskStatusParameterCollection> _taskStatusParameters = new Dictionary<string, TaskStatusParameterCollection>();
      private int _started = JOB_IDLE;

      private int _completedTasks = 0;
      private string _executingTaskID = String.Empty;
      private int _failedTasks = 0;
      private decimal _percentCompleted = 0M;
      private int _totalTasks = 0;

      #endregion
    }

  }

}
