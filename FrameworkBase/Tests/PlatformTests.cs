/*
 * Exercises platform helpers in a run outside Windows: what EnvironmentEx reports, a call through
 * an IPC remoting channel, and two Windows-only jobs that must fail with their underlying cause.
 * Echo is the remoted server object. The remoting test registers a channel, marshals an Echo,
 * calls it through a proxy and unregisters the channel in finally, so a later registration of the
 * same channel does not clash.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using FrameworkBase.Exceptions;
using FrameworkBase.Mail.MAPI;
using FrameworkBase.Utils;
using FrameworkBase.Utils.WindowsService;
using NUnit.Framework;

namespace FrameworkBase.Tests
{
	[TestFixture]
	public class PlatformTests
	{
		/// <summary>
		/// Deriving from MarshalByRefObject gives clients a transparent proxy, so Say runs on the
		/// server side. The empty-text throw lets the test see a framework exception cross the
		/// channel.
		/// </summary>
		public class Echo : MarshalByRefObject
		{
			public string Say(string aText)
			{
				if (aText.Length == 0)
					throw new ExceptionFrameworkArgument("Nothing to say");
				return "echo " + aText;
			}
		}

		[Test]
		public void EnvironmentEx_AnswersOffWindows()
		{
			// IsWin32 must match a 4-byte pointer size, that is, a 32-bit process.
			Assert.AreEqual(IntPtr.Size == 4, EnvironmentEx.IsWin32);
			Assert.AreEqual(OSVersionEx.Unknown, EnvironmentEx.OSVersion);
			Assert.IsFalse(EnvironmentEx.IsServerOS);
		}

		[Test]
		public void RemotingUtils_IpcChannelCarriesCalls()
		{
			IChannel channel = RemotingUtils.ChannelGet(7001, 1, "FrameworkBaseTest");
			ChannelServices.RegisterChannel(channel, false);
			try
			{
				RemotingServices.Marshal(new Echo(), "echo");
				// The object part "echo" must match the URI given to Marshal, and the host part
				// must name the port the channel from ChannelGet listens on.
				Echo proxy = (Echo)Activator.GetObject(typeof(Echo), "ipc://FrameworkBaseTest7001:1/echo");
				Assert.IsTrue(RemotingServices.IsTransparentProxy(proxy));
				Assert.AreEqual("echo hi", proxy.Say("hi"));
				Assert.AreEqual("Nothing to say", Assert.Throws<ExceptionFrameworkArgument>(() => proxy.Say("")).Message, "the server's exception reaches the client");
			}
			finally
			{
				ChannelServices.UnregisterChannel(channel);
			}
		}

		[Test]
		public void WindowsOnlyJobs_FailWithTheirCause()
		{
			MAPI32MailSender sender = new MAPI32MailSender();
			sender.RecipientToAdd("someone@example.com");
			// Assert.Throws needs this exact type, so the missing native MAPI library must surface
			// as DllNotFoundException, not wrapped in a framework exception.
			Assert.Throws<DllNotFoundException>(() => sender.MailSendDirect("subject", "body"));
			// WinServiceUtils fails inside its type initializer, so the real cause is only visible
			// as the InnerException.
			TypeInitializationException e = Assert.Throws<TypeInitializationException>(() => WinServiceUtils.ServiceStatusGet("sshd"));
			Assert.IsInstanceOf<NotImplementedException>(e.InnerException); // Mono has no service list off Windows
		}
	}
}
