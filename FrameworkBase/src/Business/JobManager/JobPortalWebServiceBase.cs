using System;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Web.Services;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Service;
using FrameworkBase.Utils;

namespace FrameworkBase.Business.JobManager
{
	/// <summary>
	/// Base web service exposing a job portal.
	/// </summary>
	[System.Web.Services.WebService(Namespace="JobPortalRemote")]
	[JobPortal("Default")]
	public abstract class JobPortalWebServiceBase : WebServiceBase
	{
		/// <summary>
		/// Wrapper for the server log that use thread pool for prevents the wait of 
		/// user request by a log
		/// </summary>
		/// <param name="aWebMethod">Web method name that generates the error</param>
		/// <param name="aException">Exception generated</param>
		private void ServerLogWriteSafe(string aWebMethod, ExceptionRemote aException)
		{
			// Logging is queued on a pool thread so the request does not wait for it. The caller's
			// Windows identity is captured here, on the request thread, because the pool thread
			// may run under a different one. ServerLogWriteInternal receives the array in this
			// order: method name, inner exception, identity.
			ThreadPool.QueueUserWorkItem( new WaitCallback(ServerLogWriteInternal), new Object[] {aWebMethod, aException.Exception, WindowsIdentity.GetCurrent() });
		}

		/// <summary>
		/// Process a log without any lifetime policy.
		/// NOTE the log happens after the remote object has been used
		/// </summary>
		/// <param name="aArray">Array with web method name, exception to save in log and identity for NT credentials</param>
		protected virtual void ServerLogWriteInternal(object aArray)
		{
			//Nothing to implement
		}

		/// <summary>
		/// Cancel job.
		/// NOTE the job does not cease inmediatly but when the running task finish
		/// </summary>
		/// <param name="aTicket">Security ticket</param>
		/// <param name="aJobToken">Current status</param>
		/// <param name="aExceptionRemote">exception</param>
		/// <returns>Job status</returns>
		[WebMethod]
		public JobStatusToken Cancel(ref DataPortalTicket aTicket, JobStatusToken aJobToken, out ExceptionRemote aExceptionRemote)
		{
			// Assigned before the try so the finally block can test it even when RequestValidate
			// throws.
			aExceptionRemote = null;
			try
			{
				RequestValidate();
				// A portal is created per call from the concrete service type, so the subclass
				// decides which portal runs.
				JobPortalBase lPortalBase = JobPortalFactory.JobPortalCreate(this.GetType());
				// aTicket is passed by ref so the executor can hand an updated ticket back to the
				// caller. The executor can also report a failure through aExceptionRemote without
				// throwing.
				return	lPortalBase.Executor.Cancel( ref aTicket, aJobToken, lPortalBase, out aExceptionRemote  );
			}
			catch(Exception e)
			{
				// Failures never reach the caller as exceptions; a null result with
				// aExceptionRemote set is the error signal.
				aExceptionRemote = new ExceptionRemote(e);
				return null;
			}
			finally
			{
				// Logs both exceptions caught here and errors the executor returned through the
				// out parameter.
				if ( aExceptionRemote != null )
					ServerLogWriteSafe( SystemUtils.MethodFullNameGet(MethodInfo.GetCurrentMethod()), aExceptionRemote );
			}
		}

		/// <summary>
		/// Create a new job
		/// </summary>
		/// <param name="aTicket">Security ticket</param>
		/// <param name="aLifetimePolicy">Policy which determine if the retrieve of results will echo a cancel job command</param>
		/// <param name="aJobParameters">parameters for initialize the job</param>
		/// <param name="aExceptionRemote">exception</param>
		/// <returns>Job status</returns>
		[WebMethod]
		public virtual JobStatusToken Create(ref DataPortalTicket aTicket, JobLifetimePolicy aLifetimePolicy, NameValueCollectionEx aJobParameters, out ExceptionRemote aExceptionRemote)
		{
			aExceptionRemote = null;
			try
			{
				RequestValidate();
				JobPortalBase lPortalBase = JobPortalFactory.JobPortalCreate(this.GetType());
				return lPortalBase.Executor.Create( ref aTicket, aLifetimePolicy, aJobParameters, lPortalBase, out aExceptionRemote );
			}
			catch(Exception e)
			{
				aExceptionRemote = new ExceptionRemote(e);
				return null;
			}
			finally
			{
				if ( aExceptionRemote != null )
					ServerLogWriteSafe( SystemUtils.MethodFullNameGet(MethodInfo.GetCurrentMethod()), aExceptionRemote );
			}
		}

		/// <summary>
		/// Get the results for a job
		/// </summary>
		/// <param name="aTicket">Security ticket</param>
		/// <param name="aJobToken">Job status</param>
		/// <param name="aExceptionRemote">exception</param>
		/// <returns>Job results</returns>
		[WebMethod]
		public JobResult ResultGet(ref DataPortalTicket aTicket, JobStatusToken aJobToken, out ExceptionRemote aExceptionRemote)
		{
			aExceptionRemote = null;
			try
			{
				RequestValidate();
				JobPortalBase lPortalBase = JobPortalFactory.JobPortalCreate(this.GetType());
				return lPortalBase.Executor.ResultGet( ref aTicket, aJobToken, lPortalBase, out aExceptionRemote  );
			}
			catch(Exception e)
			{
				aExceptionRemote = new ExceptionRemote(e);
				return null;
			}
			finally
			{
				if ( aExceptionRemote != null )
					ServerLogWriteSafe( SystemUtils.MethodFullNameGet(MethodInfo.GetCurrentMethod()), aExceptionRemote );
			}
		}

		/// <summary>
		/// Get the status for a job
		/// </summary>
		/// <param name="aTicket">Security ticket</param>
		/// <param name="aJobToken">Job status</param>
		/// <param name="aExceptionRemote">exception</param>
		/// <returns>Job status</returns>
		[WebMethod]
		public JobStatusToken StatusGet(ref DataPortalTicket aTicket, JobStatusToken aJobToken, out ExceptionRemote aExceptionRemote)
		{
			aExceptionRemote = null;
			try
			{
				RequestValidate();
				JobPortalBase lPortalBase = JobPortalFactory.JobPortalCreate(this.GetType());
				return lPortalBase.Executor.StatusGet( ref aTicket, aJobToken, lPortalBase, out aExceptionRemote  );
			}
			catch(Exception e)
			{
				aExceptionRemote = new ExceptionRemote(e);
				return null;
			}
			finally
			{
				if ( aExceptionRemote != null )
					ServerLogWriteSafe( SystemUtils.MethodFullNameGet(MethodInfo.GetCurrentMethod()), aExceptionRemote );
			}
		}

		/// <summary>
		/// Attach a task to an existing job
		/// </summary>
		/// <param name="aTicket">Security ticket</param>
		/// <param name="aJobToken">Job status</param>
		/// <param name="aTasks">Tasks to attach</param>
		/// <param name="aTaskStatusParameters">Paramaeters for task</param>
		/// <param name="aExecuteImmediatly">True is the task must be executed immediatly</param>
		/// <param name="aExceptionRemote">exception</param>
		/// <returns>Job status</returns>
		[WebMethod]
		public JobStatusToken TasksAttach(ref DataPortalTicket aTicket, JobStatusToken aJobToken, string[] aTasks, TaskStatusParameterCollection[] aTaskStatusParameters, bool aExecuteImmediatly, out ExceptionRemote aExceptionRemote)
		{
			aExceptionRemote = null;
			try
			{
				RequestValidate();
				JobPortalBase lPortalBase = JobPortalFactory.JobPortalCreate(this.GetType());
				return lPortalBase.Executor.TasksAttach( ref aTicket, aJobToken, aTasks, aTaskStatusParameters, aExecuteImmediatly, lPortalBase, out aExceptionRemote  );
			}
			catch(Exception e)
			{
				aExceptionRemote = new ExceptionRemote(e);
				return null;
			}
			finally
			{
				if ( aExceptionRemote != null )
					ServerLogWriteSafe(SystemUtils.MethodFullNameGet(MethodInfo.GetCurrentMethod()), aExceptionRemote);
			}
		}

	}
}
