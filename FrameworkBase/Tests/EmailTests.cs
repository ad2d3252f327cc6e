/*
 * Tests sending mail through EmailNotificationBase and SystemUtils.EmailSend against a minimal
 * SMTP listener. The listener runs on the loopback port named by the configuration's mailSettings.
 * A background thread accepts one connection at a time and records the sender, recipients and
 * message data into _Received; each test then waits for the count it expects. Mail is sent
 * directly, queued, or filled from a template file. Failures must come back through the return
 * value, the out parameter or the callback, except a missing template, which throws.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Configuration;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Mail;
using FrameworkBase.Utils;
using NUnit.Framework;

namespace FrameworkBase.Tests
{
	[TestFixture]
	public class EmailTests
	{
		/// <summary>A mail as the test SMTP listener received it.</summary>
		private class Mail
		{
			public string From;
			public List<string> To = new List<string>();
			public string Data;
		}

		private TcpListener _Listener;
		/// <summary>
		/// Filled by the listener thread and read by the tests; Clear and the listener take its
		/// lock when changing it.
		/// </summary>
		private readonly List<Mail> _Received = new List<Mail>();
		private int _Port;

		[OneTimeSetUp]
		public void Start()
		{
			// the listener is where App.config's mailSettings point, so that the configured fallbacks reach it
			_Port = ((SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp")).Network.Port;
			_Listener = new TcpListener(IPAddress.Loopback, _Port);
			_Listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true); // a run just before may leave the port in TIME_WAIT
			_Listener.Start();
			// Runs as a background thread, so a blocked accept cannot keep the test process alive.
			new Thread(Listen) { IsBackground = true }.Start();
		}

		[OneTimeTearDown]
		public void Stop()
		{
			// Stopping the listener makes the blocked AcceptTcpClient throw SocketException, which
			// ends Listen.
			_Listener.Stop();
		}

		[SetUp]
		public void Clear()
		{
			// Every test starts with no received mail, so Received(n) counts only that test's
			// mail.
			lock (_Received)
				_Received.Clear();
		}

		private void Listen()
		{
			try
			{
				// Handles one client at a time: a session runs until QUIT or end of stream before
				// the next accept.
				while (true)
					using (TcpClient client = _Listener.AcceptTcpClient())
					using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII))
					using (StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
					{
						Mail mail = new Mail();
						// The client waits for the 220 greeting before it sends any command.
						writer.WriteLine("220 test");
						for (string line = reader.ReadLine(); line != null && !line.StartsWith("QUIT"); line = reader.ReadLine())
						{
							if (line.StartsWith("MAIL FROM:"))
								mail.From = line.Substring(10).Trim('<', '>');
							else if (line.StartsWith("RCPT TO:"))
								mail.To.Add(line.Substring(8).Trim('<', '>'));
							else if (line == "DATA")
							{
								writer.WriteLine("354 go on");
								StringBuilder data = new StringBuilder();
								// Reads until the lone dot that ends SMTP data; the dot line
								// itself is not stored.
								for (line = reader.ReadLine(); line != "."; line = reader.ReadLine())
									data.AppendLine(line);
								mail.Data = data.ToString();
								lock (_Received)
									_Received.Add(mail);
							}
							// DATA has already been answered with 354. Every other command gets
							// 250, including the end of data, where line is ".".
							if (line != "DATA")
								writer.WriteLine("250 ok");
						}
						writer.WriteLine("221 bye");
					}
			}
			catch (SocketException)
			{
				// the listener was stopped
			}
		}

		/// <summary>
		/// Waits up to 500 × 10 ms, that is 5 seconds, for aCount mails, then asserts the exact
		/// count and returns the latest one.
		/// </summary>
		private Mail Received(int aCount)
		{
			for (int i = 0; i < 500 && _Received.Count < aCount; i++)
				Thread.Sleep(10);
			lock (_Received)
			{
				Assert.AreEqual(aCount, _Received.Count);
				return _Received.Last();
			}
		}

		[Test]
		public void Send_Synchronous_ToSeveralWithAttachment()
		{
			Attachment attachment = new Attachment(new MemoryStream(Encoding.ASCII.GetBytes("report")), "report.txt");
			bool? success = null;
			EmailNotificationBase.Send(null, "one@example.com; two@example.com", "Subject 1", "Body 1", "127.0.0.1", _Port, null, null,
				new[] { attachment }, false, (ok, ex, to, att) => { success = ok; Assert.AreSame(attachment, att[0]); });
			Assert.AreEqual(true, success);
			Mail mail = Received(1);
			Assert.AreEqual("notify@example.com", mail.From);
			Assert.AreEqual(new[] { "one@example.com", "two@example.com" }, mail.To);
			StringAssert.Contains("Subject: Subject 1", mail.Data);
			StringAssert.Contains("filename=report.txt", mail.Data);
			// Send must leave the caller's attachment stream open.
			Assert.IsTrue(attachment.ContentStream.CanRead, "the caller's attachment was disposed");
			attachment.Dispose();
		}

		[Test]
		public void Send_Queued_ThroughMailController()
		{
			ManualResetEvent sent = new ManualResetEvent(false);
			Exception error = null;
			// Passing true queues the mail; the callback runs later, so the test waits for the
			// event for up to 10 seconds.
			EmailNotificationBase.Send("from@example.com", "queue@example.com", "Queued", "Body 2", "127.0.0.1", _Port, null, null, null, true,
				(ok, ex, to, att) => { error = ok ? null : ex ?? new Exception("failed"); sent.Set(); });
			Assert.IsTrue(sent.WaitOne(10000));
			Assert.IsNull(error);
			StringAssert.Contains("Subject: Queued", Received(1).Data);
		}

		[Test]
		public void Send_TemplateFileFilled_ThroughConfiguredServer()
		{
			string template = ConfigurationManager.AppSettings["EmailTemplatePath"];
			// The template path comes from appSettings. The bracketed names in the text are
			// replaced by the constants of the same name.
			File.WriteAllText(template, "Dear [Name], code [Code].");
			try
			{
				NameValueCollectionEx constants = new NameValueCollectionEx();
				constants.Add("Name", "Ann");
				constants.Add("Code", 42);
				// No host or port is passed here, so the configured server is used, which points
				// to the listener.
				EmailNotificationBase.Send("from@example.com", "ann@example.com", "Template", constants, false);
			}
			finally
			{
				File.Delete(template);
			}
			StringAssert.Contains("Dear Ann, code 42.", Received(1).Data);
		}

		[Test]
		public void Send_Failures_AreReportedNotThrown_MissingTemplateThrows()
		{
			// Binding to port 0 gets a free port; stopping the listener leaves that port closed,
			// so the send cannot connect.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			Attachment attachment = new Attachment(new MemoryStream(new byte[] { 1 }), "a.bin");
			Exception error;
			// EmailSend returns false and hands back the SmtpException through the out parameter
			// instead of throwing.
			Assert.IsFalse(SystemUtils.EmailSend("from@example.com", "to@example.com", "s", "b", "127.0.0.1", closedPort, "user", "pw", null, null, new[] { attachment }, out error));
			Assert.IsInstanceOf<SmtpException>(error);
			Assert.IsTrue(attachment.ContentStream.CanRead);
			// A malformed sender address is reported as a FormatException.
			Assert.IsFalse(SystemUtils.EmailSend("not an address", "to@example.com", "s", "b", "127.0.0.1", _Port, null, null, null, null, null, out error));
			Assert.IsInstanceOf<FormatException>(error);

			NameValueCollectionEx constants = new NameValueCollectionEx();
			// No template file exists at this point, so this overload throws instead of reporting
			// the failure.
			Assert.Throws<ExceptionFramework>(() => EmailNotificationBase.Send("from@example.com", "to@example.com", "s", constants, false));
			// None of the failed sends reached the listener.
			Assert.AreEqual(0, _Received.Count);
		}
	}
}
