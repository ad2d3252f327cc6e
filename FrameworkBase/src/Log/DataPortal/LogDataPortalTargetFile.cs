/*
 * Appends batches of log records as XML to one file per day, in a folder under the executable's
 * directory. Write builds today's path, creates the folder if it is missing, opens the file in
 * append mode and lets each record serialize itself through a single XmlTextWriter.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;
using FrameworkBase.Utils;

namespace FrameworkBase.Log.DataPortal
{
	/// <summary>
	/// Log data portal target for file storage
	/// </summary>
	public class LogDataPortalTargetFile : LogDataPortalTargetBase
	{
		readonly string _logDirectory;

		string CurrentLogFileGet()
		{
			// The file name is today's date in invariant yyyy-MM-dd form, so it does not change
			// with the user's culture. The subfolder comes from the target description.
			return PathEx.Combine(System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), _logDirectory, DateTime.Today.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture.DateTimeFormat) + ".log");
		}

		private static void DirectoryExistsEnsure(string aFileFullName)
		{
			string path = Path.GetDirectoryName(aFileFullName);
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);
		}

		internal override void Write(ArrayList aLogRecords)
		{
			string resultFile = CurrentLogFileGet();
			DirectoryExistsEnsure(resultFile);

			using (FileStream fs = new FileStream(resultFile, FileMode.Append))
			{
				XmlTextWriter xw = new XmlTextWriter(fs, Encoding.Unicode);

				foreach (LogRecord item in aLogRecords)
					item.XmlWrite(xw);

				// Closing the writer flushes the buffered records before the using block disposes
				// the stream.
				xw.Close();
			}
		}

		/// <summary>
		/// Log data portal target for file storage
		/// </summary>
		public LogDataPortalTargetFile(LogDataPortalTargetDescription aDescription)
			: base(aDescription)
		{
			_logDirectory = aDescription.LogDirectory;
		}
	}
}
