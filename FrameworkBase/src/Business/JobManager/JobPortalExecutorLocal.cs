/*
 * Runs job portal requests in the current process. Each IJobPortalExecutor call first checks the
 * caller's ticket when the portal demands one. It then forwards to a JobManagerBase that
 * JobManagerFactory creates for this type on first use. The ticket is renewed in a finally block
 * whether or not the job manager throws. TasksAttach turns Base64 strings back into TaskBase
 * objects with the shared BinaryFormatter, adds them to the job, and then runs it.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Business.JobManager
{
    [FrameworkBase.Business.Attributes.JobManager("Default")]
    public class JobPortalExecutorLocal : IJobPortalExecutor
    {
        // Variables
        private JobManagerBase _JobManager;

        // Constructor
        public JobPortalExecutorLocal() {}

        // Constants and Read-only variables
        private static readonly BinaryFormatter _binaryFormatter = new BinaryFormatter();
        /// <summary>
        /// Created once when the type loads. The public constructor still allows other instances,
        /// and each of those keeps its own cached job manager.
        /// </summary>
        private static readonly JobPortalExecutorLocal _Instance = new JobPortalExecutorLocal();

        // Properties
        public static JobPortalExecutorLocal Instance
        {
            get { return _Instance; }
        }

        public JobManagerBase JobManager
        {
            // Created on first read and cached afterwards. GetType() passes the runtime type, so a
            // subclass gets whatever job manager the factory picks for that subclass.
            get { return _JobManager ?? (_JobManager = JobManagerFactory.JobManagerCreate(GetType())); }
        }

        // Methods
        static TaskBase TaskDeserialize(string aTask)
        {
            // Invalid Base64 throws FormatException, and a payload that deserializes to something
            // other than a TaskBase throws InvalidCastException.
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(aTask)))
            {
                return (TaskBase)_binaryFormatter.Deserialize(ms);
            }
        }

        // Methods (IJobPortalExecutor)
        JobStatusToken IJobPortalExecutor.Cancel(ref DataPortalTicket aTicket, JobStatusToken aJobToken, JobPortalBase aJobPortal, out ExceptionRemote aExceptionRemote)
        {
            // Never set to anything else in these methods; failures leave as exceptions instead.
            aExceptionRemote = null;

            // A missing or invalid ticket throws before the try, so the job manager is not called
            // and the ticket is not renewed. When TicketUse is off, a null ticket is accepted.
            if (aJobPortal.TicketUse && (aTicket == null || !aTicket.ValidCheck(aJobPortal.TicketTimeout, aJobPortal.TicketKey))) throw new ExceptionAuthenticateRequest();

            try
            {
                return JobManager.JobCancel(aJobToken);
            }
            finally
            {
                // Runs even when JobCancel throws. aTicket cannot be null here because the check
                // above passed.
                if (aJobPortal.TicketUse)
                    aTicket.Renew(aJobPortal.TicketKey);
            }
        }

        JobStatusToken IJobPortalExecutor.Create(ref DataPortalTicket aTicket, JobLifetimePolicy aLifetimePolicy, FrameworkBase.Collections.NameValueCollectionEx aJobParameters, JobPortalBase aJobPortal, out ExceptionRemote aExceptionRemote)
        {
            aExceptionRemote = null;

            if (aJobPortal.TicketUse && (aTicket == null || !aTicket.ValidCheck(aJobPortal.TicketTimeout, aJobPortal.TicketKey))) throw new ExceptionAuthenticateRequest();

            try
            {
                return JobManager.JobCreate(aLifetimePolicy, aJobParameters);
            }
            finally
            {
                if (aJobPortal.TicketUse)
                {
                    aTicket.Renew(aJobPortal.TicketKey);
                }
            }
        }

        JobResult IJobPortalExecutor.ResultGet(ref DataPortalTicket aTicket, JobStatusToken aJobToken, JobPortalBase aJobPortal, out ExceptionRemote aExceptionRemote)
        {
            aExceptionRemote = null;

            if (aJobPortal.TicketUse && (aTicket == null || !aTicket.ValidCheck(aJobPortal.TicketTimeout, aJobPortal.TicketKey))) throw new ExceptionAuthenticateRequest();

            try
            {
                return JobManager.ResultGet(aJobToken);
            }
            finally
            {
                if (aJobPortal.TicketUse)
                {
                    aTicket.Renew(aJobPortal.TicketKey);
                }
            }
        }

        JobStatusToken IJobPortalExecutor.StatusGet(ref DataPortalTicket aTicket, JobStatusToken aJobToken, JobPortalBase aJobPortal, out ExceptionRemote aExceptionRemote)
        {
            aExceptionRemote = null;

            if (aJobPortal.TicketUse && (aTicket == null || !aTicket.ValidCheck(aJobPortal.TicketTimeout, aJobPortal.TicketKey))) throw new ExceptionAuthenticateRequest();

            try
            {
                return JobManager.StatusGet(aJobToken);
            }
            finally
            {
                if (aJobPortal.TicketUse)
                {
                    aTicket.Renew(aJobPortal.TicketKey);
                }
            }
        }

        JobStatusToken IJobPortalExecutor.TasksAttach(ref DataPortalTicket aTicket, JobStatusToken aJobToken, string[] aTasks, TaskStatusParameterCollection[] aTaskStatusParameters, bool aExecuteImmediatly, JobPortalBase aJobPortal, out ExceptionRemote aExceptionRemote)
        {
            aExceptionRemote = null;

            if (aJobPortal.TicketUse && (aTicket == null || !aTicket.ValidCheck(aJobPortal.TicketTimeout, aJobPortal.TicketKey))) throw new ExceptionAuthenticateRequest();

            try
            {
                // aTaskStatusParameters is read at the same index, so it needs at least
                // aTasks.Length entries. Tasks are added in array order; if one fails, the earlier
                // ones stay attached and JobExecute is never reached.
                for (int i = 0; i < aTasks.Length;i++)
                    JobManager.TaskAdd(aJobToken, TaskDeserialize(aTasks[i]), aTaskStatusParameters[i]);

                return JobManager.JobExecute(aJobToken);
            }
            finally
            {
                if (aJobPortal.TicketUse)
                {
                    aTicket.Renew(aJobPortal.TicketKey);
                }
            }
        }
    }
}
