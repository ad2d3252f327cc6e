/*
 * Forwards job operations (create, cancel, status, result and task attachment) to an executor
 * supplied by a subclass, and turns every failure into an ExceptionJobPortal. Settings are copied
 * once from a JobPortalDescription at construction. The executor reads them through internal
 * properties, because the portal passes itself into each call. All five operations share _Ticket
 * by reference, so a ticket the executor sets or replaces in one call is reused by the next.
 */
using System;
using System.Reflection;

using FrameworkBase.Business.DataPortal;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Security;
using FrameworkBase.Utils;

namespace FrameworkBase.Business.JobManager
{
    public abstract class JobPortalBase
    {
        /// <summary>
        /// Starts null until the executor or the Ticket setter assigns it. It is passed by ref, so
        /// any operation may create or swap it.
        /// </summary>
        private DataPortalTicket	_Ticket;
        private string				_TicketKey;
        private int					_TicketTimeout;
        private bool				_TicketUse;
        private int					_Timeout;
        private string				_URL;

        /// <summary>
        /// Each subclass supplies this, and it is read again on every call. The portal itself only
        /// forwards the arguments and wraps errors.
        /// </summary>
        protected internal abstract IJobPortalExecutor Executor { get; }

        #region Private Utilities

        /// <summary>
        /// Builds the wrapper thrown by every public method. Its message is "Failed to launch "
        /// followed by SystemUtils.MethodFullNameGet of that method, and the original exception is
        /// kept as the inner exception.
        /// </summary>
        private ExceptionJobPortal ExceptionJobPortalCreate(MethodBase aMethodInfo, Exception aInnerException)
        {
            return new ExceptionJobPortal("Failed to launch " + SystemUtils.MethodFullNameGet(aMethodInfo), aInnerException);
        }

        #endregion

        #region JIT-Accessible Properties
        
        /// <summary>
        /// The executor reads these through the this argument each call receives; TicketKey is
        /// exposed publicly instead.
        /// </summary>
        internal bool					TicketUse		{ get { return _TicketUse; } }
        internal int					TicketTimeout	{ get { return _TicketTimeout; } }
        internal int					Timeout			{ get { return _Timeout; } }
        internal string					URL				{ get { return _URL; } }
    
        #endregion

        #region Construction

        /// <summary>
        /// Copies the five settings once, so later changes to the description are not seen. A null
        /// description throws here.
        /// </summary>
        protected JobPortalBase(JobPortalDescription aJobPortalDescription)
        {
            _TicketKey		= aJobPortalDescription.TicketKey;
            _TicketUse		= aJobPortalDescription.TicketUse;
            _TicketTimeout	= aJobPortalDescription.TicketTimeout;
            _Timeout		= aJobPortalDescription.Timeout;
            _URL			= aJobPortalDescription.URL;
        }
        #endregion

        #region Public Methods

        public JobStatusToken 
            Cancel(JobStatusToken aJobToken)
        {
            ExceptionRemote remoteException;
            JobStatusToken result;
            // If the executor throws, the remoteException check below is skipped, so one wrapper
            // is thrown either way. GetCurrentMethod runs inside Cancel, so the message names
            // Cancel.
            try
            {
                result = Executor.Cancel(
                    ref _Ticket,
                    aJobToken,
                    this,
                    out remoteException);
            }
            catch (Exception e)
            {
                throw ExceptionJobPortalCreate(MethodInfo.GetCurrentMethod(), e);
            }
            // A remote failure comes back as a normal return with remoteException set. Only its
            // inner Exception is kept, and the returned result is discarded.
            if (remoteException != null)
                throw ExceptionJobPortalCreate(MethodInfo.GetCurrentMethod(), remoteException.Exception);
            return result;
        }

        /// <summary>
        /// Uses the same call-and-wrap pattern as Cancel. The returned token is what the other
        /// methods take as aJobToken.
        /// </summary>
        public JobStatusToken 
            Create(JobLifetimePolicy aLifetimePolicy, 
            NameValueCollectionEx aJobParameters)
        {
            ExceptionRemote remoteException;
            JobStatusToken result;
            try
            {
                result = Executor.Create(
                    ref _Ticket,                
                    aLifetimePolicy,
                    aJobParameters,
                    this,
                    out remoteException);
            }
            catch (Exception e)
            {
                throw ExceptionJobPortalCreate(MethodInfo.GetCurrentMethod(), e);
            }
            if (remoteException != null)
                throw ExceptionJobPortalCreate(MethodInfo.GetCurrentMethod(), remoteException.Exception);
            return result;
        }


        public JobResult 
            ResultGet(JobStatusToken aJobToken)
        {
            ExceptionRemote remoteException;
            JobResult result;
            try
            {
                result = Executor.ResultGet(
                    ref _Ticket,
                    aJobToken, 
                    this,
                    out remoteException);
            }
            catch (Exception e)
            {
                throw ExceptionJobPortalCreate(MethodInfo.GetCurrentMethod(), e);
            }
            if (remoteException != null)
                throw ExceptionJobPortalCreate(MethodInfo.GetCurrentMethod(), remoteException.Exception);
            return result;
        }

        public JobStatusToken   
            StatusGet(JobStatusToken aJobToken)
        {
            ExceptionRemote remoteException;
            JobStatusToken result;
            try
            {
                result = Executor.StatusGet(
                    ref _Ticket,
                    aJobToken,
                    this,
                    out remoteException);
            }
            catch (Exception e)
            {
                throw ExceptionJobPortalCreate(MethodInfo.GetCurrentMethod(), e);
            }
            if (remoteException != null)
                throw ExceptionJobPortalCreate(MethodInfo.GetCurrentMethod(), remoteException.Exception);
            return result;
        }

        /// <summary>
        /// Task names and status parameter arrays go to the executor unchanged; this method checks
        /// neither their lengths nor nulls.
        /// </summary>
        public JobStatusToken	
            TasksAttach(JobStatusToken aJobToken, 
                        string[]	aTasks,
                        TaskStatusParameterCollection[] aTaskStatusParameters,
                        bool		aExecuteImmediatly)
        {
            ExceptionRemote remoteException;
            JobStatusToken result;
            try
            {
                result = Executor.TasksAttach(
                    ref _Ticket,
                    aJobToken,
                    aTasks,
                    aTaskStatusParameters,
                    aExecuteImmediatly,
                    this,
                    out remoteException);
            }
            catch (Exception e)
            {
                throw ExceptionJobPortalCreate(MethodInfo.GetCurrentMethod(), e);
            }
            if (remoteException != null)
                throw ExceptionJobPortalCreate(MethodInfo.GetCurrentMethod(), remoteException.Exception);
            return result;
        }
        #endregion

        /// <summary>
        /// The public setter lets a caller seed or clear the ticket. The next operation hands
        /// whatever is stored here to the executor.
        /// </summary>
        public DataPortalTicket Ticket
        {
            get { return _Ticket; }
            set { _Ticket = value; }
        }

        /// <summary>
        /// Set only by the constructor, with no setter.
        /// </summary>
        public string TicketKey
        {
            get { return _TicketKey; }
        }
    }
}
