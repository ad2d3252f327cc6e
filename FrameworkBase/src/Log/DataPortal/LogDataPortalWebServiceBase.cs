/*
 * Exposes a logging web method that runs a write through a data portal chosen by the service's
 * runtime type and returns any failure in an ExceptionRemote out parameter instead of throwing.
 * Failures go to a thread-pool callback that subclasses override to record them on the server.
 */
using System;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using FrameworkBase;
using FrameworkBase.Exceptions;
using FrameworkBase.Log.Attributes;
using FrameworkBase.Log.DataPortal;
using FrameworkBase.Service;
using FrameworkBase.Utils;
using System.Web.Services;

namespace FrameworkBase.Log.DataPortal
{
  [WebService(Namespace = "LogDataPortalRemote")]
  [LogDataPortal("Default")]
  public abstract class LogDataPortalWebServiceBase : WebServiceBase
  {
    private void ServerLogWriteSafe(string aWebMethod, ExceptionRemote aException)
    {
      // The Windows identity is captured here, on the request thread, because the queued callback
      // runs later on a pool thread.
      ThreadPool.QueueUserWorkItem(this.ServerLogWriteInternal, new Object[] { aWebMethod, aException.Exception, WindowsIdentity.GetCurrent() });
    }

    protected virtual void ServerLogWriteInternal(Object aArray)
    {
    }

    protected virtual bool IsLogConfigured
    {
      get
      {
        return false;
      }
    }

    #region Web Methods

    [WebMethod]
    public virtual void Write(LogDataPortalParameter aParameter, out ExceptionRemote aException)
    {
      aException = null;
      try
      {
        // With the default IsLogConfigured of false, every call validates the request.
        if (!IsLogConfigured)
          this.RequestValidate();
        LogDataPortalBase dataPortal = LogDataPortalFactory.LogDataPortalCreate(this.GetType());
        dataPortal.Executer.Write(aParameter, dataPortal, out aException);
      }
      catch (Exception ex)
      {
        aException = new ExceptionRemote(ex);
      }
      finally
      {
        // Runs for both failures reported by the portal and exceptions caught above.
        if (aException != null)
          this.ServerLogWriteSafe(SystemUtils.MethodFullNameGet(MethodBase.GetCurrentMethod()), aException);
      }
    }

    #endregion WebMethods
  }
}
