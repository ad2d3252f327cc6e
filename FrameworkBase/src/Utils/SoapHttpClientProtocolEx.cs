using System;
using System.Collections;
using System.Net;
using System.Net.Cache;
using System.Net.Sockets;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// Base class for web services client proxies. Should be used to automatically
	/// handle nuisances with persistent connections.
	/// </summary>
	[WebServiceBinding]
	public class SoapHttpClientProtocolEx : SoapHttpClientProtocol
	{
		/// <summary>
		/// The credential to be used by all SoapHttpClientProtocol derivatives
		/// </summary>
		public static NetworkCredential Credential
		{
			// Static, so one credential is shared by every proxy in the process. Null means the
			// default network credentials are sent.
			get { return _Credential; }
			set { _Credential = value; }
		}

		/// <summary>
		/// Gets the request for the specfied URI using the HtppWebRequest class.
		/// </summary>
		/// <param name="aUri"></param>
		/// <returns></returns>
		protected override WebRequest GetWebRequest(Uri aUri)
		{
			WebRequest request = base.GetWebRequest(aUri);
			HttpWebRequest httpRequest = request as HttpWebRequest;
			if(httpRequest != null)
			{
				httpRequest.Credentials = _Credential ?? CredentialCache.DefaultNetworkCredentials;
				httpRequest.CachePolicy = _cache;
				httpRequest.PreAuthenticate = true;
				// KeepAlive comes from a static flag that Invoke clears after a dropped
				// connection. Nothing here sets it back.
				httpRequest.KeepAlive = _keepAlive;
				httpRequest.ProtocolVersion = HttpVersion.Version11;
				// This is set on the ServicePoint, so it applies to every request to the same
				// endpoint, not only this one.
				httpRequest.ServicePoint.Expect100Continue = false;
				if(UseDirectConnection)
					httpRequest.Proxy = null;
				// Hashtable.Add throws on an existing key, so a stale entry for this thread is
				// removed first. The entry lets a thread abort cancel the pending request.
				if(_requests.Contains(Thread.CurrentThread))
					_requests.Remove(Thread.CurrentThread);
				_requests.Add(Thread.CurrentThread, request);
			}
			return request;
		}

		private static string HeadersToString(WebRequest aRequest, WebResponse aResponse)
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			if((aRequest != null) && (aRequest.Headers != null))
			{
				result.AppendLine("Request Headers:");
				foreach(string key in aRequest.Headers.Keys)
					result.AppendLine(String.Format("{0}:{1}", key, aRequest.Headers[key]));
				result.AppendLine(String.Format("Request Uri: {0}", aRequest.RequestUri));
			}
			if((aResponse != null) && (aResponse.Headers != null))
			{
				result.AppendLine("Response Headers:");
				foreach(string key in aResponse.Headers.Keys)
					result.AppendLine(String.Format("{0}:{1}", key, aResponse.Headers[key]));
			}
			return result.ToString();
		}

		/// <summary>
		/// Invokes a WebMethod of a remote WebService
		/// </summary>
		/// <param name="aMethodName"></param>
		/// <param name="aParamters"></param>
		/// <returns></returns>
		protected new object[] Invoke(string aMethodName, object[] aParamters)
		{
			// Retries once if the socket was reset or aborted, if the keep-alive failed, or if the
			// request was cancelled. Success sets retryCount to 0, which ends the loop.
			Tracer.Write(System.Diagnostics.TraceLevel.Info, "SoapHttpClientProtocolEx.Invoke.label.1", $"Invoking WebMethod '{aMethodName}'");
			int retryCount = 0;
			object[] result = null;
			do
			{
				try
				{
					result = base.Invoke(aMethodName, aParamters);
					retryCount = 0;
				}
				catch(System.Threading.ThreadAbortException)
				{
					// The finally clause runs after this catch, so the request is still registered
					// here. A missing key yields null.
					HttpWebRequest request = _requests[Thread.CurrentThread] as HttpWebRequest;
					request?.Abort();
					throw;
				}
				catch(WebException webException)
				{
					SocketException socketException = ExceptionUtils.InnerSocketExceptionFind(webException);
					bool retryDueToPersistentConnection = (socketException != null)
						&& ((socketException.SocketErrorCode == SocketError.ConnectionReset)
							|| (socketException.SocketErrorCode == SocketError.ConnectionAborted));
					bool retryDueToAbortedRequest = (webException.Status == WebExceptionStatus.KeepAliveFailure) || (webException.Status == WebExceptionStatus.RequestCanceled);
					if((retryCount < MAX_RETRIES) && (retryDueToPersistentConnection || retryDueToAbortedRequest))
					{
						// The continue jumps to the loop condition, which is now non-zero, so the
						// call repeats. Keep-alive stays off for all later requests of every
						// proxy.
						retryCount++;
						_keepAlive = false;
						continue;
					}
					// Read before the finally removes this thread's request.
					string requestAndResponseInfo = HeadersToString(_requests[Thread.CurrentThread] as WebRequest, webException.Response);
					throw new ExceptionFramework(String.Format("A web exception is rethrown{0}{1}", Environment.NewLine, requestAndResponseInfo), webException, ExceptionKind.ekSystem);
				}
				catch(System.InvalidOperationException exception)
				{
					Tracer.WriteError("SoapHttpClientProtocolEx.Invoke.catch.1", exception);
					string requestAndResponseInfo = HeadersToString(_requests[Thread.CurrentThread] as WebRequest, null);

					// WebException derives from InvalidOperationException, hence the explicit
					// exclusion. An HTML body means the server answered with a page instead of
					// SOAP, and the page title becomes the message.
					if(!(exception is WebException)
						&& !String.IsNullOrEmpty(exception.Message)
						&& (exception.Message.Contains(@"Client found response content type of 'text/html")
							|| exception.Message.Contains("<html"))) // Mono leaves the content types out of the message, the page is in it
					{
						string message = StringUtils.HtmlTitleGet(exception.Message) + Environment.NewLine + requestAndResponseInfo;
						//Convert it a WebException, since we could have a tagged retry.
						throw new WebException(message, exception, WebExceptionStatus.ReceiveFailure, null);
					}
					throw new ExceptionFramework(String.Format("An error occured while invoking a webmethod{0}{1}", Environment.NewLine, requestAndResponseInfo), new WebException(exception.Message, exception, WebExceptionStatus.ReceiveFailure, null));
				}
				finally
				{
					_requests.Remove(Thread.CurrentThread);
				}
			} while(retryCount != 0);
			return result;
		}

		public bool UseDirectConnection
		{
			get => _useDirectConnection;
			set => _useDirectConnection = value;
		}

		/// <summary>
		/// Default cache strategy is to have no caching at all
		/// </summary>
		private readonly HttpRequestCachePolicy _cache = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);

		/// <summary>
		/// One retry means at most two attempts per call.
		/// </summary>
		private const int MAX_RETRIES = 1;

		/// <summary>
		/// Static and shared by all instances. Once cleared, it stays false for the rest of the
		/// process.
		/// </summary>
		private static bool _keepAlive = true;

		/// <summary>
		/// Indicates the Network Credentilas to be used to perform WebRequests.
		/// By default this is the Default Network Credentials.
		/// </summary>
		private static NetworkCredential _Credential;

		/// <summary>
		/// Keeps track of the requests for each thread (required to abort pending requests)
		/// </summary>
		private readonly Hashtable _requests = Hashtable.Synchronized(new Hashtable());

		/// <summary>
		/// If set to true, bypass proxy setting and use direct connection
		/// </summary>
		private bool _useDirectConnection;
	}
}
