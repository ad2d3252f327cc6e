namespace FrameworkBase.Business.DataPortal
{
    using System;
    using System.Reflection;
    using System.Security.Principal;
    using System.Threading;
    using System.Web.Services;

    using FrameworkBase.Business.Attributes;
    using FrameworkBase.Exceptions;
    using FrameworkBase.Service;
    using FrameworkBase.Utils;

    /// <summary>
    /// Descendentní classa reprezenutující webovou serverovou classu pro načítání a ukládání objektů.
    /// </summary>
    [WebService(Namespace = "DataPortalRemote")]
    [DataPortal("Default")]
    public abstract class DataPortalWebServiceBase : WebServiceBase
    {
        private void ServerLogWriteSafe(string aWebMethod, ExceptionRemote aException)
        {
            // The log write is queued to the thread pool so the web method returns without waiting
            // for it. The identity is read here on the request thread, because the queued work
            // runs on a pool thread. The array order must match what ServerLogWriteInternal
            // expects: method name, exception, identity.
            ThreadPool.QueueUserWorkItem(new WaitCallback(ServerLogWriteInternal), new object[] {
                aWebMethod,
                aException.Exception,
                WindowsIdentity.GetCurrent()
            });
        }
        /// <summary>
        /// Virtuální metoda pro testování, zda vyjímka je potlačena.
        /// </summary>
        protected virtual bool IsExceptionSuppressedCheck(Exception aException)
        {
            // By default nothing is suppressed, so every failure is logged.
            return false;
        }
        /// <summary>
        /// Virtuální metoda pro zápis serverového logu.
        /// </summary>
        /// <remarks>
        /// Parametr aArray je pole objektů, kde index <i>0</i> je typ <b>String</b> a obsahuje jméno metody,
        /// index <i>1</i> je typ <b>Exception</b> a obsahuje vznikající vyjímku a index <i>2</i> je typ <b>WindowsIdentity</b>
        /// a obsahuje identitu, pod kterou se nedeklamace provádí.
        /// </remarks>
        protected virtual void ServerLogWriteInternal(object aArray)
        {
        }

        [WebMethod]
        public virtual DataPortalResultConnectionTest ConnectionTest(ref DataPortalTicket aTicket, DataPortalParameterConnectionTest aConntectionTestParameter, out ExceptionRemote aException)
        {
            // Cleared first so that the finally block sees null unless something actually failed.
            aException = null;

            try
            {
                RequestValidate();
                // The concrete service type is passed, not this base class, so each descendant can
                // select its own portal.
                DataPortalBase dataPortal = DataPortalFactory.DataPortalCreate(this.GetType());

                return dataPortal.Executer.ConnectionTest(ref aTicket, aConntectionTestParameter, dataPortal, out aException);
            }
            catch (Exception ex)
            {
                // Failures go back to the client through the out parameter instead of being
                // thrown, and the result is then null.
                aException = new ExceptionRemote(ex);

                return null;
            }
            finally
            {
                // Covers errors reported by the executer through aException as well as those
                // caught above. A suppressed exception is still returned to the client; it is only
                // left out of the log.
                if ((aException != null) && !this.IsExceptionSuppressedCheck(aException.Exception))
                    ServerLogWriteSafe(SystemUtils.MethodFullNameGet(MethodBase.GetCurrentMethod()), aException);
            }
        }

        [WebMethod]
        public virtual DataPortalResult[] Execute(ref DataPortalTicket aTicket, DataPortalParameter[] aDataPortalParameters, ref DataPortalExternalParameter aParameter, out ExceptionRemote aException)
        {
            // Cleared first so that the finally block logs only real failures.
            aException = null;

            try
            {
                RequestValidate();
            
                // The portal is resolved per request from the concrete service type.
                DataPortalBase dataPortal = DataPortalFactory.DataPortalCreate(this.GetType());

                return dataPortal.Executer.Execute(ref aTicket, aDataPortalParameters, dataPortal,
                    ref aParameter, out aException);
            }
            catch (Exception ex)
            {
                aException = new ExceptionRemote(ex);

                return null;
            }
            finally
            {
                // Same logging rule as ConnectionTest: executer-reported and caught errors are
                // both logged unless suppressed.
                if ((aException != null) && !this.IsExceptionSuppressedCheck(aException.Exception))
                    ServerLogWriteSafe(SystemUtils.MethodFullNameGet(MethodBase.GetCurrentMethod()), aException);
            }
        }
    }
}
