using System.Collections.Generic;
using System.Threading;

namespace FrameworkBase.Business.JobManager
{
  /// <summary>
  /// Monitors the jobs run by a <see cref="JobManagerLocal"/>.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Jobs that have not been pinged are cancelled periodically, based on the
  /// self abortable job lease time of the job manager.
  /// </para>
  /// <para>
  /// Jobs registered for cleaning have their results cleaned once the cleanse
  /// interval of the job manager has elapsed.
  /// </para>
  /// </remarks>
  public class JobMonitor
  {
    #region Var
    // Keep track of jobs based on their job ID

    private readonly JobManagerLocal _jobManager;
    /// <summary>
    /// Both dictionaries are keyed by job ID and change together under _syncRoot. The bool in
    /// _pingedJobs says whether the job was pinged in the current lease period.
    /// </summary>
    private Dictionary<System.Guid, JobStatusToken> _jobs
                          = new Dictionary<System.Guid, JobStatusToken>();
    private readonly Queue<JobStatusToken> _jobsToCleaning
                          = new Queue<JobStatusToken>();
    /// <summary>
    /// Static, so it is shared by every monitor instance.
    /// </summary>
    private readonly static object _syncRoot = new object();
    private readonly Dictionary<System.Guid, bool> _pingedJobs = new Dictionary<System.Guid, bool>();

    #endregion

    #region Construct

    /// <summary>
    /// Each wait is one-shot on an event that is never set, so the callback fires on timeout and
    /// then registers itself again. Intervals are seconds: a lease of 30 waits 30000 ms.
    /// </summary>
    public JobMonitor(JobManagerLocal aJobManager)
    {
      _jobManager = aJobManager;
      WaitHandle waitHandlePing = new ManualResetEvent(false);
      ThreadPool.RegisterWaitForSingleObject(waitHandlePing,
          PingMonitor,
          null, _jobManager.SelfAbortableJobLeaseTime * 1000, true);

      WaitHandle waitHandleClean = new ManualResetEvent(false);
      ThreadPool.RegisterWaitForSingleObject(waitHandleClean,
          CleanMonitor,
          null, _jobManager.CleanseInterval * 1000, true);
    }
    #endregion

    #region Function
    /// <summary>
    /// Adds a new <see cref="JobManagerLocal"/> monitor reference
    /// </summary>
    /// <param name="aJobToken">the job token to add</param>
    public void Add(JobStatusToken aJobToken)
    {
      lock (_syncRoot)
      {
        _jobs.Add(aJobToken.JobID, aJobToken);
        // Marked as pinged so a new job survives the first check. A duplicate ID throws.
        _pingedJobs.Add(aJobToken.JobID, true);
      }
    }

    public void ForCleaningRegister(JobStatusToken aJobToken)
    {
      lock (_jobsToCleaning)
      {
        _jobsToCleaning.Enqueue(aJobToken);
      }
    }

    /// <summary>
    /// Removes a <see cref="JobManagerLocal"/> 
    /// monitor reference
    /// </summary>
    /// <param name="aJobToken">the job token to remove</param>
    public void Remove(JobStatusToken aJobToken)
    {
      lock (_syncRoot)
      {
        _jobs.Remove(aJobToken.JobID);
        _pingedJobs.Remove(aJobToken.JobID);
      }
    }

    public void Ping(JobStatusToken aJobToken)
    {
      lock (_syncRoot)
        if (_pingedJobs.ContainsKey(aJobToken.JobID))
          _pingedJobs[aJobToken.JobID] = true;
    }


    private void PingMonitor(object aState, bool aTimedOut)
    {
      lock (_syncRoot)
      {
        var toAbort = new Queue<System.Guid>();
        // Keys are copied because values change inside the loop. A job is cancelled only after a
        // whole period without a ping, so it lives one to two lease times unpinged.
        foreach (System.Guid jobID in new List<System.Guid>(_pingedJobs.Keys))
        {
          if (!_pingedJobs[jobID])
            toAbort.Enqueue(jobID);
          _pingedJobs[jobID] = false;
        }
        while (toAbort.Count > 0)
        {
          // Each cancel can wait up to ForcedAbortInterval while _syncRoot is held, so Add, Ping
          // and Remove block meanwhile.
          _jobManager.JobCancelInternal(_jobs[toAbort.Dequeue()]);
        }

        WaitHandle waitHandlePing = new ManualResetEvent(false);
        ThreadPool.RegisterWaitForSingleObject(waitHandlePing,
           PingMonitor,
          null, _jobManager.SelfAbortableJobLeaseTime * 1000, true);

      }

    }
    private void CleanMonitor(object aState, bool aTimedOut)
    {
      // Same lock object as ForCleaningRegister.
      lock (_jobsToCleaning)
      {
        while (_jobsToCleaning.Count > 0)
        {
          // ResultClean ignores jobs that were already collected.
          _jobManager.ResultClean(_jobsToCleaning.Dequeue());
        }

        WaitHandle waitHandleClean = new ManualResetEvent(false);
        ThreadPool.RegisterWaitForSingleObject(waitHandleClean,
          CleanMonitor,
          null, _jobManager.CleanseInterval * 1000, true);
      }
    }

    #endregion
  }
}
