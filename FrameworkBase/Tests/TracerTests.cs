/*
 * Tests Tracer and BATJitter by capturing what reaches System.Diagnostics.Trace. Traced adds a
 * TextWriterTraceListener and calls the predicate with the captured text until it returns true or
 * time runs out, then removes the listener; anything the predicate writes is captured too.
 * FailingListener throws on every write, to prove that Tracer swallows listener errors.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using NUnit.Framework;

namespace FrameworkBase.Tests
{
	[TestFixture]
	public class TracerTests
	{
		private class FailingListener : TraceListener
		{
			public override void Write(string aMessage) { throw new InvalidOperationException("listener broken"); }
			public override void WriteLine(string aMessage) { throw new InvalidOperationException("listener broken"); }
		}

		private static string Traced(Func<string, bool> aUntil)
		{
			StringWriter writer = new StringWriter();
			TextWriterTraceListener listener = new TextWriterTraceListener(writer);
			Trace.Listeners.Add(listener);
			try
			{
				// The predicate runs before each sleep, so one that returns true at once costs no
				// wait. Otherwise it gets at most 300 polls 100 ms apart, about 30 seconds.
				for (int i = 0; i < 300 && !aUntil(writer.ToString()); i++)
					Thread.Sleep(100);
			}
			finally
			{
				Trace.Listeners.Remove(listener);
			}
			return writer.ToString();
		}

		[Test]
		public void Write_ReachesTraceListeners_FilteredBySwitch()
		{
			string text = Traced(t =>
			{
				Tracer.Write(TraceLevel.Info, "Source", "message");
				Tracer.WriteError("Failing", new InvalidOperationException("bad"));
				Tracer.EnterMethod("Verbose.Method"); // App.config sets the Default switch to Info
				return true;
			});
			StringAssert.Contains("[Info] Source: message", text);
			// WriteError puts the fixed error comment after the source and the exception text on
			// the next line.
			StringAssert.Contains("[Error] Failing: Exception occured" + Environment.NewLine + "System.InvalidOperationException: bad", text);
			StringAssert.DoesNotContain("Verbose.Method", text);
		}

		[Test]
		public void Write_NeverThrows()
		{
			FailingListener listener = new FailingListener();
			Trace.Listeners.Add(listener);
			try
			{
				Assert.DoesNotThrow(() => Tracer.Write(TraceLevel.Error, "broken listener"));
			}
			finally
			{
				Trace.Listeners.Remove(listener);
			}
		}

		[Test]
		public void BATJitter_JitsTheConfiguredAssembliesInBackground()
		{
			string text = Traced(t =>
			{
				// Jitting starts only on the first poll, while nothing has been captured. Later
				// polls just wait for the line saying FrameworkBase was jitted, because the work
				// runs in the background.
				if (t.Length == 0)
					BATJitter.AssemliesJit(); // App.config: Jitter = Level2, FrameworkBase.dll among them
				return t.Contains("Jitted assembly:FrameworkBase,");
			});
			StringAssert.Contains("Fully loaded assemblies:", text);
			StringAssert.Contains("Loading assembly:FrameworkBase.dll", text);
			StringAssert.Contains("Jitted assembly:FrameworkBase,", text);
		}
	}
}
