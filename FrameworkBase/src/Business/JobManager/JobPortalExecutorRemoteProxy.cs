/*
 * Client proxy that sends job portal calls (cancel, create, fetch result, query status, attach
 * tasks) to a remote SOAP service and exposes them through IJobPortalExecutor. Each interface
 * method calls the matching public web method, which sends the request through Invoke and unpacks
 * the reply into a return value, a refreshed ticket and a remote exception. The interface methods
 * repeat a call while the server answers with an authentication request and the
 * EventAuthenticateRequest handler returns true. The ticket is passed by ref throughout, so each
 * attempt sends the ticket returned by the previous reply.
 */
#pragma warning disable 1591

namespace FrameworkBase.Business.JobManager
{
    using System;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using FrameworkBase.Exceptions;
    using FrameworkBase.Objects;
    using FrameworkBase.Utils;
    using FrameworkBase.Business.DataPortal;
    using FrameworkBase.Collections;

    /// <summary>
    /// The binding name and namespace here, together with the "JobPortalRemote/..." SOAP actions on
    /// the web methods, have to match the service's contract, or the server will not match the
    /// requests to its operations.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name = "JobPortalServiceSoap", Namespace = "JobPortalRemote")]
    public class JobPortalExecutorRemoteProxy : SoapHttpClientProtocolEx, IJobPortalExecutor
    {
        #region Events

        /// <summary>
        /// Handlers return true to ask for the rejected call to be sent again, for example after
        /// fresh credentials have been set up; with no handler attached, no call is repeated.
        /// </summary>
        public event EventHandlerAuthenticateRequest EventAuthenticateRequest;

        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aURL">URL</param>
        /// <param name="aTimeout">Timeout in seconds</param>
        public JobPortalExecutorRemoteProxy(string aURL, int aTimeout)
        {
            // The caller gives seconds, but the SOAP client Timeout is in milliseconds, so 30
            // becomes 30000.
            Timeout = aTimeout * 1000;

            Url = aURL;
        }

        #endregion

        #region Interface IJobPortalExecutor

        /// <summary>
        /// The aJobPortal argument is not forwarded to the web method. After each attempt the reply
        /// decides whether to loop; the final attempt's result and exception are what the caller
        /// receives.
        /// </summary>
        JobStatusToken IJobPortalExecutor.Cancel(ref DataPortalTicket aTicket, JobStatusToken aJobToken, JobPortalBase aJobPortal, out ExceptionRemote aExceptionRemote)
        {
            JobStatusToken result;
            bool repeat;

            do
            {
                result = this.Cancel(ref aTicket, aJobToken, out aExceptionRemote);

                // A retry needs all three conditions: a remote exception came back, it is an
                // authentication request, and a handler agreed to retry. The handler runs only
                // when the first two hold, because && stops early. If the handler keeps returning
                // true and the server keeps asking, the loop keeps going.
                repeat = (aExceptionRemote != null) && (aExceptionRemote.Exception is ExceptionAuthenticateRequest) && EventAuthenticateRequestRaise();
            }
            while (repeat);

            return result;
        }

        /// <summary>
        /// Same retry pattern as Cancel. Because aTicket is by ref, a retried Create sends the
        /// ticket returned by the previous attempt.
        /// </summary>
        JobStatusToken IJobPortalExecutor.Create(ref DataPortalTicket aTicket, JobLifetimePolicy aLifetimePolicy, NameValueCollectionEx aJobParameters, JobPortalBase aJobPortal, out ExceptionRemote aExceptionRemote)
        {
            JobStatusToken result;
            bool repeat;

            do
            {
                result = this.Create(ref aTicket, aLifetimePolicy, aJobParameters, out aExceptionRemote);

                repeat = (aExceptionRemote != null) && (aExceptionRemote.Exception is ExceptionAuthenticateRequest) && EventAuthenticateRequestRaise();
            }
            while (repeat);

            return result;
        }

        /// <summary>
        /// Same retry pattern, returning the job's result instead of a status token.
        /// </summary>
        JobResult IJobPortalExecutor.ResultGet(ref DataPortalTicket aTicket, JobStatusToken aJobToken, JobPortalBase aJobPortal, out ExceptionRemote aExceptionRemote)
        {
            JobResult result;
            bool repeat;

            do
            {
                result = this.ResultGet(ref aTicket, aJobToken, out aExceptionRemote);

                repeat = (aExceptionRemote != null) && (aExceptionRemote.Exception is ExceptionAuthenticateRequest) && EventAuthenticateRequestRaise();
            }
            while (repeat);

            return result;
        }

        /// <summary>
        /// Same retry pattern for querying a job's current status.
        /// </summary>
        JobStatusToken IJobPortalExecutor.StatusGet(ref DataPortalTicket aTicket, JobStatusToken aJobToken, JobPortalBase aJobPortal, out ExceptionRemote aExceptionRemote)
        {
            JobStatusToken result;
            bool repeat;

            do
            {
                result = this.StatusGet(ref aTicket, aJobToken, out aExceptionRemote);

                repeat = (aExceptionRemote != null) && (aExceptionRemote.Exception is ExceptionAuthenticateRequest) && EventAuthenticateRequestRaise();
            }
            while (repeat);

            return result;
        }

        /// <summary>
        /// Same retry pattern. The task names, their per-task parameter collections and the
        /// immediate-execution flag are sent unchanged on every attempt.
        /// </summary>
        JobStatusToken IJobPortalExecutor.TasksAttach(ref DataPortalTicket aTicket, JobStatusToken aJobToken, string[] aTasks, TaskStatusParameterCollection[] aTaskStatusParameters, bool aExecuteImmediatly, JobPortalBase aJobPortal, out ExceptionRemote aExceptionRemote)
        {
            JobStatusToken result;
            bool repeat;

            do
            {
                result = this.TasksAttach(ref aTicket, aJobToken, aTasks, aTaskStatusParameters, aExecuteImmediatly, out aExceptionRemote);

                repeat = (aExceptionRemote != null) && (aExceptionRemote.Exception is ExceptionAuthenticateRequest) && EventAuthenticateRequestRaise();
            }
            while (repeat);

            return result;
        }

        #endregion

        #region Events

        /// <summary>
        /// Returns the handler's decision, or false when no handler is attached, which ends the
        /// retry loop in the interface methods.
        /// </summary>
        private bool EventAuthenticateRequestRaise()
        {
            if (EventAuthenticateRequest != null)
            {
                return EventAuthenticateRequest();
            }

            return false;
        }

        #endregion

        #region Web Service Methods Calling

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("JobPortalRemote/Cancel", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JobStatusToken Cancel(ref DataPortalTicket aTicket, JobStatusToken aJobToken, out ExceptionRemote aExceptionRemote)
        {
            // The argument order must match the service operation's parameter order, because the
            // wrapped literal style serializes them by position.
            object[] results = this.Invoke("Cancel", new object[] { aTicket, aJobToken });

            // For this SOAP style, Invoke returns the method's return value first, then the ref
            // and out parameters in declaration order: index 1 is the ticket and index 2 is the
            // remote exception.
            aExceptionRemote = (ExceptionRemote)results[2];
            aTicket = (DataPortalTicket)results[1];

            // A null element in the reply stays null after the cast, so callers can get a null
            // token together with a non-null exception.
            return ((JobStatusToken)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("JobPortalRemote/Create", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JobStatusToken Create(ref DataPortalTicket aTicket, JobLifetimePolicy aLifetimePolicy, NameValueCollectionEx aJobParameters, out ExceptionRemote aException)
        {
            // Create sends the lifetime policy and the job parameters instead of an existing job
            // token; the reply layout is the same as Cancel's.
            object[] results = this.Invoke("Create", new object[] { aTicket, aLifetimePolicy, aJobParameters });

            aException = (ExceptionRemote)results[2];
            aTicket = (DataPortalTicket)results[1];

            return ((JobStatusToken)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("JobPortalRemote/ResultGet", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JobResult ResultGet(ref DataPortalTicket aTicket, JobStatusToken aJobToken, out ExceptionRemote aExceptionRemote)
        {
            object[] results = this.Invoke("ResultGet", new object[] { aTicket, aJobToken });

            aExceptionRemote = (ExceptionRemote)results[2];
            aTicket = (DataPortalTicket)results[1];

            return ((JobResult)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("JobPortalRemote/StatusGet", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JobStatusToken StatusGet(ref DataPortalTicket aTicket, JobStatusToken aJobToken, out ExceptionRemote aExceptionRemote)
        {
            object[] results = this.Invoke("StatusGet", new object[] { aTicket, aJobToken });

            aExceptionRemote = (ExceptionRemote)results[2];
            aTicket = (DataPortalTicket)results[1];

            return ((JobStatusToken)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("JobPortalRemote/TasksAttach", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JobStatusToken TasksAttach(ref DataPortalTicket aTicket, JobStatusToken aJobToken, string[] aTasks, TaskStatusParameterCollection[] aTaskStatusParameters, bool aExecuteImmediatly, out ExceptionRemote aExceptionRemote)
        {
            // Sends the attach request. The reply is unpacked the same way: the token is at index
            // 0, the ticket at index 1 and the exception at index 2.
            object[] results = this.Invoke("TasksAttach", new object[] { aTicket, aJobToken, aTasks, aTaskStatusParameters, aExecuteImmediatly });

            aExceptionRemote = (ExceptionRemote)results[2];
            aTicket = (DataPortalTicket)results[1];

            return ((JobStatusToken)(results[0]));
        }

        #endregion
    }
}

#pragma warning restore 1591
