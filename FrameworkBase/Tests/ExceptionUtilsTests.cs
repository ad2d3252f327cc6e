/*
 * Tests the ExceptionUtils text dumps of ExceptionFramework. It covers the full text, with the
 * nested inner exception, the listed inner exceptions and system info, and the short forms. It
 * also covers collecting zip attachments through a wrapping exception, binary serialization, and
 * the dump of an HTTP form post. The HTTP test builds a POST request in a separate application
 * domain and passes the text back through domain data.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Xml;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using ICSharpCode.SharpZipLib.Zip;
using NUnit.Framework;

namespace FrameworkBase.Tests
{
	[TestFixture]
	public class ExceptionUtilsTests
	{
		/// <summary>
		/// A hosted request whose body is preloaded form data, so reading the form parses the given
		/// string.
		/// </summary>
		private class FormPostRequest : SimpleWorkerRequest
		{
			private readonly byte[] _Body;

			public FormPostRequest(string aBody) : base("/", Path.GetTempPath(), "login", "", TextWriter.Null)
			{
				_Body = Encoding.ASCII.GetBytes(aBody);
			}

			public override string GetHttpVerbName() { return "POST"; }
			/// <summary>
			/// The content type and length are needed for the body to be parsed as a form.
			/// </summary>
			public override string GetKnownRequestHeader(int aIndex) { return aIndex == HeaderContentType ? "application/x-www-form-urlencoded" : aIndex == HeaderContentLength ? _Body.Length.ToString() : base.GetKnownRequestHeader(aIndex); }
			public override byte[] GetPreloadedEntityBody() { return _Body; }
			public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		}

		/// <summary>
		/// Throws and catches, so the exception carries a stack trace that contains Nested. It then
		/// adds a second inner exception through InnerExceptionList.
		/// </summary>
		private static ExceptionFramework Nested()
		{
			try
			{
				throw new ExceptionFramework("outer", new InvalidOperationException("inner"), ExceptionKind.ekUser);
			}
			catch (ExceptionFramework e)
			{
				e.InnerExceptionList.Add(new ArgumentException("extra"));
				return e;
			}
		}

		[Test]
		public void ToString_DumpsNestedExceptionFramework()
		{
			ExceptionFramework e = Nested();
			string text = ExceptionUtils.ToString(e);
			StringAssert.Contains("[e] Message: outer", text);
			StringAssert.Contains("Type: FrameworkBase.Exceptions.ExceptionFramework", text);
			StringAssert.Contains("Kind=ekUser", text);
			StringAssert.Contains("Id=" + e.Id, text);
			StringAssert.Contains("Process Id: " + Process.GetCurrentProcess().Id, text);
			// The direct inner exception is numbered e.0 and the listed one e.1.
			StringAssert.Contains("[e.0] Message: inner", text);
			StringAssert.Contains("[e.1] Message: extra", text);
			StringAssert.Contains("Nested", text);
		}

		[Test]
		public void ShortForms_Attachments_AndSerialization()
		{
			ExceptionFramework e = Nested();
			string nl = Environment.NewLine;
			// The short form lists the messages from the innermost to the outermost.
			Assert.AreEqual("Exceptions:" + nl + "inner" + nl + "outer" + nl, ExceptionUtils.ToStringShort(e));
			// Starts with the outer message, then lists the other messages numbered from 1.
			Assert.AreEqual("outer" + nl + nl + "Other messages:" + nl + "1) inner", ExceptionUtils.ToStringInternalMessages(e));
			Assert.IsNull(ExceptionUtils.ToString(null));

			e.ZipAttachments.AddFromByteArray("log.txt", new byte[] { 1, 2, 3 });
			// Attachments are found even when the ExceptionFramework is wrapped in a plain
			// Exception.
			ZipAttachments attachments = ExceptionUtils.AttachmentsGet(new Exception("wrapper", e));
			Assert.AreEqual(1, attachments.Count);
			Assert.AreEqual("log.txt", attachments.Cast<ZipAttachment>().Single().Name);

			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			formatter.Serialize(stream, e);
			stream.Position = 0;
			ExceptionFramework copy = (ExceptionFramework)formatter.Deserialize(stream);
			Assert.AreEqual(ExceptionKind.ekUser, copy.Kind);
			Assert.AreEqual(e.Id, copy.Id);
			Assert.AreEqual("extra", copy.InnerExceptionList[0].Message);
			// The inner exception list, the attachments and the system info survive the binary
			// round trip.
			Assert.AreEqual(1, copy.ZipAttachments.Count);
			Assert.AreEqual(e.SystemInfo.ProcessId, copy.SystemInfo.ProcessId);

			// an exception from another process brings its system info as an XML attachment
			typeof(SystemInfo).GetField("_ProcessId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(e.SystemInfo, "0");
			// The system info attachment is named "SI-" plus the exception Id plus ".xml", and
			// holds a zipped XML document.
			ZipAttachment info = ExceptionUtils.AttachmentsGet(e).Cast<ZipAttachment>().Single(a => a.Name == "SI-" + e.Id + ".xml");
			using (ZipInputStream zip = new ZipInputStream(new MemoryStream(info.Data)))
			{
				zip.GetNextEntry();
				XmlDocument document = new XmlDocument();
				document.Load(zip);
				Assert.AreEqual("0", document.SelectSingleNode("/SystemInfo/ProcessId").InnerText);
			}
		}

		private static void FormPostDump()
		{
			// This sets HttpContext.Current only inside the separate domain.
			HttpContext.Current = new HttpContext(new FormPostRequest("user=anna&password=secret"));
			// The dump is handed back through domain data, because the domain is unloaded
			// afterwards.
			AppDomain.CurrentDomain.SetData("text", ExceptionUtils.ToStringWithHttpContext(new Exception("boom")));
		}

		[Test]
		public void ToStringWithHttpContext_DumpsFormWithoutPasswords()
		{
			// a request that reads its form takes over the configuration of its domain: it runs in a domain of its own
			AppDomain domain = AppDomain.CreateDomain("HttpContext", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				domain.DoCallBack(FormPostDump);
				string text = (string)domain.GetData("text");
				StringAssert.Contains("user: anna", text);
				// Form fields are dumped, but the password value is left out.
				StringAssert.DoesNotContain("secret", text);
			}
			finally
			{
				AppDomain.Unload(domain);
			}
		}
	}
}
