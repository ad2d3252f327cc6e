/*
 * Client proxy that sends a log data-portal parameter to a remote SOAP web service's Write method
 * and hands back the remote exception the service returns. Calls go through the base class Invoke,
 * which retries once after a reset or aborted connection.
 */
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

namespace FrameworkBase.Log.DataPortal
{
	[WebServiceBinding(Name = "LogDataPortalServiceSoap", Namespace = "LogDataPortalRemote")]
	public class LogDataPortalExecuterRemoteProxy : SoapHttpClientProtocolEx, ILogDataPortalExecuter
	{
		/// <summary>
		/// Proxy for Web Service "LogDataPortalExecuter"
		/// </summary>
		/// <param name="aURL">The URL of the web service</param>
		/// <param name="aTimeout">The timeout for web service invocation</param>
		public LogDataPortalExecuterRemoteProxy(string aURL, int aTimeout)
		{
			// The timeout is given in seconds and converted to milliseconds, so 30 becomes 30000.
			Timeout = aTimeout * 1000;
			Url = aURL;
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("LogDataPortalRemote/Write", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void Write(LogDataPortalParameter aParameter, out ExceptionRemote aException)
		{
			object[] results = this.Invoke("Write", new object[] {
																																aParameter });
			// The first element of the reply holds the service's returned exception.
			aException = ((ExceptionRemote) (results[0]));
		}

		void ILogDataPortalExecuter.Write(LogDataPortalParameter aParameter, LogDataPortalBase aDataPortal, out ExceptionRemote aExceptionRemote)
		{
			// The data portal argument is not used; only the parameter is sent to the remote
			// service.
			Write(aParameter, out aExceptionRemote);
		}
	}
}
