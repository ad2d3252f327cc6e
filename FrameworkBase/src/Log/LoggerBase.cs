using System;
using System.Text;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Diagnostics;

using FrameworkBase.Utils;
using FrameworkBase.Exceptions;
using FrameworkBase.Log.Attributes;
using FrameworkBase.Log.DataPortal;

namespace FrameworkBase.Log
{
	/// <summary>
	/// Base logger
	/// </summary>
	[Serializable()]
    [System.Reflection.Obfuscation(Exclude = true)]
	[LogDataPortalAttribute("Default")]
	public abstract class LoggerBase
	{
		//========================================================================
		#region Public methods

		/// <summary>
		/// Writes LogRecords to the local file. LogFile depends on logging target implementation (local/remote/db).
		/// If target is local or database - local log file will be used.
		/// If target REMOTE - remote log file will be used.
		/// </summary>
		/// <param name="aRecords">List of log records to write to the local log</param>
		public void LocalWrite(params LogRecord[] aRecords)
		{
			Tracer.EnterMethod("LoggerBase.LocalWrite");
			string lFileName = null;

			try
			{
				// Hooks run before the file is opened, so an exception from a hook is also wrapped
				// as ExceptionLoggerFailure.
				OnBeforeLocalWrite(aRecords);
				lFileName = CurrentLogFileGet();
				DirectoryExistsEnsure(lFileName);

				// Append creates the file when it is missing. The file holds record elements with
				// no root element, and Flush wraps them in <log> before reading.
				using (FileStream fileStream = new FileStream(lFileName, FileMode.Append))
				{
					XmlTextWriter xtw = new XmlTextWriter(fileStream, Encoding.Unicode);

					foreach (LogRecord record in aRecords)
					{
						record.XmlWrite(xtw, true);
					}

					xtw.Close();
				}
				// Runs only after the writer is closed, so the records are on disk when the hook
				// sees them.
				OnLocalWritten(aRecords);
			}
			catch (Exception ex)
			{
				Tracer.WriteError("LoggerBase.LocalWrite - Error writing log record to the log file", ex);
				// lFileName is still null here if CurrentLogFileGet failed.
				throw new ExceptionLoggerFailure("Error writing log record to the log file " + lFileName, aRecords, ex);
			}
			Tracer.ExitMethod("LoggerBase.LocalWrite");
		}

		public void Flush()
		{
			Tracer.EnterMethod("LoggerBase.Flush");

			// A null list means there is nothing to flush.
			IEnumerable files = LogFilesListGet();

			if (files != null)
			{
				Tracer.Write(TraceLevel.Info, "LoggerBase.Flush.1", "found files");
				string tempFileName;
				foreach (string file in files)
				{
					Tracer.Write(TraceLevel.Info, "LoggerBase.Flush.2", "start working with file " + file);
					tempFileName = null;
					try
					{
						// The records are read from a wrapped copy, and the original file stays
						// untouched until the portal write succeeds.
						tempFileName = TempValidLogFileCreate(file);
						Tracer.Write(TraceLevel.Info, "LoggerBase.Flush.3", "created tempfile " + tempFileName);

						LogDataPortalParameter param = new LogDataPortalParameter();
						using (FileStream fileStream = new FileStream(tempFileName, FileMode.Open))
						{
							Tracer.Write(TraceLevel.Info, "LoggerBase.Flush.4", "opened stream on file " + tempFileName);

							XmlTextReader textReader = new XmlTextReader(fileStream);
							// No external resources are resolved while a log file is read.
							textReader.XmlResolver = null;

							textReader.MoveToContent();
							textReader.ReadStartElement(); // <log>
							textReader.MoveToContent();

							Tracer.Write(TraceLevel.Info, "LoggerBase.Flush.5", "read headers");
							// Reads records until the closing </log>. MoveToContent skips the
							// whitespace between records.
							while (textReader.NodeType == XmlNodeType.Element)
							{
								LogRecord lr = new LogRecord();
								((IXmlSerializable)lr).ReadXml(textReader);
								param.LogRecords.Add(lr);
								textReader.MoveToContent();
								Tracer.Write(TraceLevel.Info, "LoggerBase.Flush.6", "added logrecord");
							}
							textReader.ReadEndElement(); // </log>
							Tracer.Write(TraceLevel.Info, "LoggerBase.Flush.7", "before DataPortal.Write");
							this.DataPortal.Write(param);
							Tracer.Write(TraceLevel.Info, "LoggerBase.Flush.8", "after DataPortal.Write");
						}
						// Deleted only after the portal accepted all its records, so a failed file
						// stays for the next Flush.
						File.Delete(file);
						Tracer.Write(TraceLevel.Info, "LoggerBase.Flush.9", "deleted file " + file);
					}
					catch(Exception ex)
					{
						Tracer.Write(TraceLevel.Error, "LoggerBase.Flush.10", ex);
						// Flushing for further file aren't done because it can flood an ExceptionLogFile
						// and cannot be handled this exception any way. This logger continues to work none remote.
						LocalWrite(new LogRecord(this, LogLevel.Error, "Cannot flush log " + file + " to server. Attempts to flush another log files are stopped.", ex));
						break;
					}
					finally
					{
						// Runs after the break too, so the temp copy is removed on success and on
						// failure.
						if (tempFileName != null)
						{
							File.Delete(tempFileName);
							Tracer.Write(TraceLevel.Info, "LoggerBase.Flush.11", "deleted tempfile " + tempFileName);
						}
					}
				}
			}
			Tracer.ExitMethod("LoggerBase.Flush");
		}

		/// <summary>
		/// Writes LogRecords. This method encapsulates all available logging destinations. 
		/// Supports: remote loggers and all types of local loggers.
		/// </summary>
		/// <param name="aRecords">List of log records to write to the log</param>
		public void Write(params LogRecord[] aRecords)
		{
			Tracer.EnterMethod("LoggerBase.Write");
			try
			{
				OnBeforeWrite(aRecords);
				LogDataPortalParameter param = new LogDataPortalParameter();
				param.LogRecords.AddRange(aRecords);
				this.DataPortal.Write(param);
				OnWritten(aRecords);
			}
			catch(Exception ex)
			{
				// When the portal fails, the records go to the local file followed by a warning
				// record. A failure of LocalWrite itself reaches the caller as
				// ExceptionLoggerFailure.
				Tracer.WriteError("LoggerBase.Write failed", ex);
				LocalWrite(aRecords);
				LocalWrite(new LogRecord(this, LogLevel.Warning, "Error writing log record to the dataportal", ex));
			}
			Tracer.ExitMethod("LoggerBase.Write");
		}

		#endregion // Public methods
		//========================================================================

		#region Control

		#region Virtual and abstract
		/// <summary>
		/// Calls before local write
		/// </summary>
		/// <param name="aLogRecords"></param>
		protected virtual void OnBeforeLocalWrite(params LogRecord[] aLogRecords)
		{}
		/// <summary>
		/// Calls before write
		/// </summary>
		/// <param name="aLogRecords"></param>
		protected virtual void OnBeforeWrite(params LogRecord[] aLogRecords)
		{}
		/// <summary>
		/// Calls after local write
		/// </summary>
		/// <param name="aLogRecords"></param>
		protected virtual void OnLocalWritten(params LogRecord[] aLogRecords)
		{}
		/// <summary>
		/// Calls after write
		/// </summary>
		/// <param name="aLogRecords"></param>
		protected virtual void OnWritten(params LogRecord[] aLogRecords)
		{}
		/// <summary>
		/// Path of the file LocalWrite appends to.
		/// </summary>
		protected abstract string CurrentLogFileGet();
		/// <summary>
		/// Files that Flush sends to the data portal and then deletes. Null means none.
		/// </summary>
		protected abstract IEnumerable LogFilesListGet();

		#endregion // Virtual and abstract
		//========================================================================

		#region Fields
		[NonSerialized()] private LogDataPortalBase _DataPortal = null;
		#endregion // Fields

		#region Functions

		/// <summary>
		/// Creates the parent directory of the log file when it is missing.
		/// </summary>
		private static void DirectoryExistsEnsure(string aFileFullName)
		{
			string dir = Path.GetDirectoryName(aFileFullName);
			if (!Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}
		}

		/// <summary>
		/// Copies a root-less log file into a temp file, inserting &lt;log&gt; before the first
		/// 0x3c byte and appending &lt;/log&gt;, so the result is one well-formed document. Bytes
		/// ahead of that position stay in front of the header.
		/// </summary>
		private static string TempValidLogFileCreate(string aSourceLogFile)
		{
			string result = FileTemp.Get();

			using (FileStream fsw = new FileStream(result, FileMode.Create))
			{
				// UTF-16, to match the Encoding.Unicode that LocalWrite writes with.
				byte[] header = Encoding.Unicode.GetBytes("<log>");
				byte[] footer = Encoding.Unicode.GetBytes("</log>");
				byte[] buffer = new byte[1024 * 64];
				int cnt = 0;
				using (FileStream fsr = new FileStream(aSourceLogFile, FileMode.Open))
				{
					// insert the root element before the first record
					bool headerWritten = false;
					while ((cnt = fsr.Read(buffer, 0, buffer.Length)) > 0)
					{
						if (headerWritten)
							fsw.Write(buffer, 0, cnt);
						else
						{
							headerWritten = true;
							int i = 0;
							while (buffer[i] != 0x3c)
								++i;
							fsw.Write(buffer, 0, i);
							fsw.Write(header, 0, header.Length);
							fsw.Write(buffer, i, cnt - i);
						}
					}
					// An empty source file yields just <log></log>.
					if (!headerWritten)
						fsw.Write(header, 0, header.Length);
				}
				fsw.Write(footer, 0, footer.Length);
			}
			return result;
		}

		/// <summary>
		/// Created on first use from the runtime type. The field is not serialized, so a
		/// deserialized logger builds a new portal.
		/// </summary>
		private LogDataPortalBase DataPortal
		{
			get {return _DataPortal ?? (_DataPortal = LogDataPortalFactory.LogDataPortalCreate(this.GetType()));}
		}

		#endregion // Functions

		#endregion // Control
	}
}
