using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Protocols;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using NUnit.Framework;

namespace FrameworkBase.Tests
{
	[TestFixture]
	public class SoapHttpClientProtocolExTests
	{
		// Mono: the first SOAP client of a test AppDomain switches ConfigurationManager to the web configuration,
		// which reads the host's .config instead of this dll's; the other tests get theirs back
		private static readonly FieldInfo _ConfigSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
		private object _SavedConfigSystem;

		[OneTimeSetUp]
		public void ConfigSave()
		{
			Assert.IsNotNull(ConfigurationManager.AppSettings);
			// AppSettings is read first so the configuration system is loaded before its field
			// value is captured.
			_SavedConfigSystem = _ConfigSystem?.GetValue(null);
		}

		[OneTimeTearDown]
		public void ConfigRestore()
		{
			_ConfigSystem?.SetValue(null, _SavedConfigSystem);
		}

		[WebServiceBinding(Name = "Calc", Namespace = "http://tempuri.org/")]
		public class CalcProxy : SoapHttpClientProtocolEx
		{
			[SoapDocumentMethod("http://tempuri.org/Add")]
			public int Add(int a, int b)
			{
				// Invoke returns the response values in order; element 0 is the AddResult from the
				// reply body.
				return (int)Invoke("Add", new object[] { a, b })[0];
			}
		}

		private static int FreePort()
		{
			// Binding to port 0 lets the operating system choose a free port. Its number is read
			// and the listener stopped so HttpListener can take the port.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>Answers one request on 127.0.0.1 with the given content; returns the request body.</summary>
		private static string CallServed(CalcProxy aProxy, string aContentType, string aResponse, Action aCall)
		{
			string url = "http://127.0.0.1:" + FreePort() + "/calc/";
			aProxy.Url = url;
			string request = null;
			using (HttpListener listener = new HttpListener())
			{
				listener.Prefixes.Add(url);
				listener.Start();
				// The thread answers exactly one request. It writes request, and the test reads it
				// only after Join, so the thread's write is seen.
				Thread server = new Thread(() =>
				{
					HttpListenerContext context = listener.GetContext();
					// The header comes before the body in the returned text, which is why the
					// tests check the action with StartsWith.
					request = context.Request.Headers["SOAPAction"] + new StreamReader(context.Request.InputStream).ReadToEnd();
					byte[] body = Encoding.UTF8.GetBytes(aResponse);
					context.Response.ContentType = aContentType;
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}) { IsBackground = true };
				server.Start();
				aCall();
				// If the call never reached the listener, the thread stays blocked in GetContext
				// and this five-second Join fails the test. IsBackground keeps that thread from
				// holding the process open.
				Assert.IsTrue(server.Join(5000));
			}
			return request;
		}

		[Test]
		public void Invoke_CallsTheWebMethod()
		{
			CalcProxy proxy = new CalcProxy { UseDirectConnection = true };
			int sum = 0;
			string request = CallServed(proxy, "text/xml; charset=utf-8",
				"<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><AddResponse xmlns=\"http://tempuri.org/\"><AddResult>5</AddResult></AddResponse></soap:Body></soap:Envelope>",
				() => sum = proxy.Add(2, 3));
			Assert.AreEqual(5, sum);
			// The SOAPAction value is sent in quotes, and the arguments travel as elements named a
			// and b.
			StringAssert.StartsWith("\"http://tempuri.org/Add\"", request);
			StringAssert.Contains("<a>2</a><b>3</b>", request);
		}

		[Test]
		public void Invoke_HtmlAnswerAndRefusedConnection_AreWrapped()
		{
			CalcProxy proxy = new CalcProxy { UseDirectConnection = true };
			WebException html = null;
			CallServed(proxy, "text/html", "<html><head><title>Service down</title></head><body>sorry</body></html>",
				() => html = Assert.Throws<WebException>(() => proxy.Add(1, 1)));
			// A text/html reply comes back as a WebException with status ReceiveFailure whose
			// message starts with the page title.
			StringAssert.StartsWith("Service down", html.Message);
			Assert.AreEqual(WebExceptionStatus.ReceiveFailure, html.Status);

			// A new free port with nothing listening gives a refused connection. It arrives as an
			// ExceptionFramework of kind ekSystem that wraps the WebException.
			proxy.Url = "http://127.0.0.1:" + FreePort() + "/calc/";
			ExceptionFramework refused = Assert.Throws<ExceptionFramework>(() => proxy.Add(1, 1));
			Assert.AreEqual(ExceptionKind.ekSystem, refused.Kind);
			Assert.IsInstanceOf<WebException>(refused.InnerException);
		}
	}
}
