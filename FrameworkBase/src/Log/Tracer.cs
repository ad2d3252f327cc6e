/*
 * Builds one trace line from a timestamp, the level, an optional source and the message, adds any
 * exception text, and hands it to Trace.WriteLine. Every overload ends in the four-argument Write,
 * which is the only place that filters against the shared static switch and swallows errors.
 */
using System;
using System.Diagnostics;

namespace FrameworkBase.Log
{
	/// <summary>
	/// Writes trace messages through System.Diagnostics.Trace, filtered by the default trace switch. Never throws.
	/// </summary>
	public static class Tracer
	{
		#region Fields

		/// <summary>
		/// The switch takes its level from configuration under the default name; Write compares
		/// against it on each call.
		/// </summary>
		private static readonly TraceSwitch _Switch = new TraceSwitch(FrameworkBaseDefs.TRACESWITCH_DEFAULT_NAME, FrameworkBaseDefs.TRACESWITCH_DEFAULT_DESC);

		#endregion

		#region Methods

		public static void EnterMethod(string aMethodName)
		{
			// Method entry and exit are Verbose, so they appear only when the switch is set to
			// Verbose.
			Write(TraceLevel.Verbose, aMethodName, FrameworkBaseDefs.TRACE_COMMENT_ENTER_METHOD);
		}

		public static void ExitMethod(string aMethodName)
		{
			Write(TraceLevel.Verbose, aMethodName, FrameworkBaseDefs.TRACE_COMMENT_EXIT_METHOD);
		}

		public static void Write(TraceLevel aLevel, string aMessage)
		{
			Write(aLevel, null, aMessage, null);
		}

		public static void Write(TraceLevel aLevel, string aSource, string aMessage)
		{
			Write(aLevel, aSource, aMessage, null);
		}

		public static void WriteError(string aSource, Exception aException)
		{
			Write(TraceLevel.Error, aSource, FrameworkBaseDefs.TRACE_COMMENT_ERROR, aException);
		}

		public static void Write(TraceLevel aLevel, string aSource, string aMessage, Exception aException)
		{
			try
			{
				// TraceLevel values grow from Off through Error, Warning and Info to Verbose. A
				// message passes when its level is not above the switch; with the switch at Info,
				// Verbose is dropped. Off messages are never written.
				if (aLevel == TraceLevel.Off || _Switch.Level < aLevel)
					return;
				// The source and ": " appear only when a source is given, giving "[Info] Source:
				// message" or "[Info] message".
				string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, aLevel,
					string.IsNullOrEmpty(aSource) ? string.Empty : aSource + ": ", aMessage);
				if (aException != null)
					line += Environment.NewLine + aException;
				Trace.WriteLine(line);
			}
			catch
			{
				// tracing never breaks the caller
			}
		}

		#endregion
	}
}
