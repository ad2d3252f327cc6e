/*
 * Defines an abstract job manager that keeps three interval settings, and a remote version that
 * forwards job calls to a job portal created on first use. JobManagerRemote keeps local state per
 * job in three dictionaries keyed by job ID. JobCreate registers the job, TaskAdd serializes each
 * task to Base64 and stores its status parameters, and JobExecute sends all the stored tasks to
 * the portal in one call. So for each job, JobCreate must run before TaskAdd and JobExecute. Most
 * failures are rethrown as ExceptionJobManager, which wraps the original exception and names the
 * method.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

using FrameworkBase.Business.Attributes;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

#endregion

namespace FrameworkBase.Business.JobManager
{
	#region Class JobManagerBase

	/// <summary>
	/// Base JobManager.
	/// </summary>
	public abstract class JobManagerBase
	{
		#region

		private int _CleanseInterval;
		private int _ForcedAbortInterval;
		private int _SelfAbortableJobLeaseTime;

		#endregion

		#region Constructors

		/// <summary>
		/// Copies the three settings once, so later changes to the description do not reach this
		/// manager.
		/// </summary>
		protected JobManagerBase(JobManagerDescription aJobManagerDescription)
		{
			// Set Attributes
			_CleanseInterval = aJobManagerDescription.CleanseInterval;
			_ForcedAbortInterval = aJobManagerDescription.ForcedAbortInterval;
			_SelfAbortableJobLeaseTime = aJobManagerDescription.SelfAbortableJobLeaseTime;
		}

		#endregion Constructors

		#region Methods

		public abstract JobStatusToken JobCancel(JobStatusToken aJobToken);

		public abstract JobStatusToken JobCreate(JobLifetimePolicy aLifetimePolicy, NameValueCollectionEx aJobParameters);

		public abstract JobStatusToken JobExecute(JobStatusToken aJobToken);

		public abstract JobResult ResultGet(JobStatusToken aJobToken);

		public abstract JobStatusToken StatusGet(JobStatusToken aJobToken);

		public abstract JobStatusToken TaskAdd(JobStatusToken aJobToken, TaskBase aTaskBase, TaskStatusParameterCollection aTaskStatusParameters);

		#endregion Methods

		#region Properties

		public int CleanseInterval
		{
			get{return _CleanseInterval;}
		}

		public int ForcedAbortInterval
		{
			get{return _ForcedAbortInterval;}
		}

		/// <summary>
		/// Each subclass supplies the portal that its job operations are sent to.
		/// </summary>
		protected internal abstract JobPortalBase JobPortal
		{
			get;

		}

		public int SelfAbortableJobLeaseTime
		{
			get{return _SelfAbortableJobLeaseTime;}
		}

		#endregion
	}

	#endregion Class JobManagerBase

	#region Class JobManagerRemote

	/// <summary>
	/// Remote JobManager.
	/// </summary>
	[JobPortal("Default")]
	public class JobManagerRemote : JobManagerBase
	{
		#region Instance fields

		/// <summary>
		/// One shared static formatter is used by every instance to serialize tasks.
		/// </summary>
		private static readonly BinaryFormatter _binaryFormatter = new BinaryFormatter();

		private JobPortalBase _JobPortal;

		/// <summary>
		/// All three dictionaries are keyed by job ID and filled together in JobCreate. A job that
		/// was not created through this instance has no entries, and lookups for it throw
		/// KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<Guid, JobStatusToken> _jobs = new Dictionary<Guid, JobStatusToken>();
		/// <summary>
		/// Maps each task ID to the Base64 form of that task, for one job.
		/// </summary>
		private readonly Dictionary<Guid, Dictionary<string, string>> _jobTasks = new Dictionary<Guid, Dictionary<string, string>>();
		/// <summary>
		/// Maps each task ID to its status parameters, for one job. The keys are the same as in
		/// _jobTasks, so the two counts stay equal.
		/// </summary>
		private readonly Dictionary<Guid, Dictionary<string, TaskStatusParameterCollection>> _jobTasksStatusParameters = new Dictionary<Guid, Dictionary<string, TaskStatusParameterCollection>>();

		#endregion

		#region Constructors

		public JobManagerRemote(JobManagerDescription aJobManagerDescription)
			: base(aJobManagerDescription) { }

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Cancel, ResultGet and StatusGet go straight to the portal and do not touch the local
		/// dictionaries.
		/// </summary>
		public override JobStatusToken JobCancel(JobStatusToken aJobToken)
		{
			try
			{
				return JobPortal.Cancel(aJobToken);
			}
			catch (Exception lEx)
			{
				throw ExceptionJobManagerCreate(MethodBase.GetCurrentMethod(), lEx);
			}
		}

		public override JobStatusToken JobCreate(JobLifetimePolicy aLifetimePolicy, NameValueCollectionEx aJobParameters)
		{
			try
			{
				JobStatusToken lJobToken = JobPortal.Create(aLifetimePolicy, aJobParameters);

				// Dictionary.Add throws if the portal returns a job ID that is already registered,
				// and that error is wrapped like any other.
				_jobs.Add(lJobToken.JobID, lJobToken);
				_jobTasks.Add(lJobToken.JobID, new Dictionary<string, string>());
				_jobTasksStatusParameters.Add(lJobToken.JobID, new Dictionary<string, TaskStatusParameterCollection>());

				return lJobToken;
			}
			catch (Exception lEx)
			{
				throw ExceptionJobManagerCreate(MethodBase.GetCurrentMethod(), lEx);
			}
		}

		public override JobStatusToken JobExecute(JobStatusToken aJobToken)
		{
			try
			{
				// Starts from the token saved at creation, not from the caller's token, so only
				// the job ID of the argument is used.
				JobStatusToken lJobToken = _jobs[aJobToken.JobID];

				// Builds two arrays that line up by index, filled through the same task-ID key.
				// With tasks A and B, lTasks[0] holds serialized A and lTasksStatusParameters[0]
				// holds A's parameters.
				string[] lTasks = new string[_jobTasks[lJobToken.JobID].Count];
				TaskStatusParameterCollection[] lTasksStatusParameters = new TaskStatusParameterCollection[_jobTasksStatusParameters[lJobToken.JobID].Count];
				int i = 0;
				foreach(string lTaskID in _jobTasks[lJobToken.JobID].Keys)
				{
					lTasks[i] = _jobTasks[lJobToken.JobID][lTaskID];
					lTasksStatusParameters[i] = _jobTasksStatusParameters[lJobToken.JobID][lTaskID];
					i++;
				}

				// The portal's returned token replaces the local variable and goes to the caller.
				// The token stored in _jobs stays the one from creation.
				lJobToken = JobPortal.TasksAttach(lJobToken, lTasks, lTasksStatusParameters, true);

				return lJobToken;
			}
			catch (Exception lEx)
			{
				throw ExceptionJobManagerCreate(MethodBase.GetCurrentMethod(), lEx);
			}
		}

		public override JobResult ResultGet(JobStatusToken aJobToken)
		{
			try
			{
				return JobPortal.ResultGet(aJobToken);
			}
			catch (Exception lEx)
			{
				throw ExceptionJobManagerCreate(MethodBase.GetCurrentMethod(), lEx);
			}
		}

		public override JobStatusToken StatusGet(JobStatusToken aJobToken)
		{
			try
			{
				return JobPortal.StatusGet(aJobToken);
			}
			catch (Exception lEx)
			{
				throw ExceptionJobManagerCreate(MethodBase.GetCurrentMethod(), lEx);
			}
		}

		/// <summary>
		/// Adding a task ID that the job already has makes Dictionary.Add throw, and the error
		/// comes back as ExceptionJobManager.
		/// </summary>
		public override JobStatusToken TaskAdd(JobStatusToken aJobToken, TaskBase aTaskBase, TaskStatusParameterCollection aTaskStatusParameters)
		{
			// Builds a new token from the caller's fields, so the returned token carries the
			// updated TotalTasks while aJobToken keeps its own value.
			JobStatusToken lJobToken = new JobStatusToken(aJobToken.JobID, aJobToken.Status, aJobToken.TotalTasks, aJobToken.ExecutingTaskID, aJobToken.CompletedTasks, aJobToken.PercentCompleted, aJobToken.FailedTasks, aJobToken.TasksStatusParameters);

			try
			{
				string lSerializedTask = TaskSerialize(aTaskBase);

				_jobTasks[aJobToken.JobID].Add(aTaskBase.ID, lSerializedTask);
				_jobTasksStatusParameters[aJobToken.JobID].Add(aTaskBase.ID, aTaskStatusParameters);

				// Increment Task counter.
				lJobToken.TotalTasks = _jobTasks[aJobToken.JobID].Count;
				// The task's parameters are also added to the returned token's collection under
				// the task ID.
				lJobToken.TasksStatusParameters.Add(aTaskBase.ID, aTaskStatusParameters);
			}
			catch (Exception lEx)
			{
				throw ExceptionJobManagerCreate(MethodBase.GetCurrentMethod(), lEx);
			}

			return lJobToken;
		}

		/// <summary>
		/// The message is "Failed to launch" plus the method's full name, whichever operation
		/// failed. The original exception is kept as the inner exception.
		/// </summary>
		private static ExceptionJobManager ExceptionJobManagerCreate(MethodBase aMethodInfo, Exception aInnerException)
		{
			return new ExceptionJobManager("Failed to launch " + SystemUtils.MethodFullNameGet(aMethodInfo), aInnerException);
		}

		/// <summary>
		/// Binary-serializes the task and returns the bytes as a Base64 string, so the task can be
		/// sent to the portal as text.
		/// </summary>
		private static string TaskSerialize(TaskBase aTask)
		{
			// Serialize into MemoryStream
			using (MemoryStream lMemoryStream = new MemoryStream())
			{
				_binaryFormatter.Serialize(lMemoryStream, aTask);

				// Convert MemoryStream to Base64 String and pass that instead of Task object property.
				return Convert.ToBase64String(lMemoryStream.ToArray());
			}
		}

		#endregion Methods

		#region Properties

		protected internal override JobPortalBase JobPortal
		{
			// Creates the portal on first access from this object's runtime type, so a subclass
			// passes its own type. The portal is then cached for this instance.
			get { return _JobPortal ?? (_JobPortal = JobPortalFactory.JobPortalCreate(GetType())); }
		}

		#endregion
	}

	#endregion Class JobManagerRemote
}
