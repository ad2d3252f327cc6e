/*
 * Sends each log record as its own email. Write first drops null entries and applies the base
 * filter. It then serializes each record to XML under a root element to form the body, attaching
 * screenshots as PNG, system info as zipped XML, and the record's ready-made zip attachments.
 * Bodies over MAX_SIZE characters are shortened, and the full XML is attached zipped. Attachments
 * are disposed after each send, whether or not it succeeded.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Collections.Generic;
using System.Net.Mail;

using FrameworkBase.Utils;
using FrameworkBase.Utils.Archivers;
using FrameworkBase.Mail;

namespace FrameworkBase.Log.DataPortal
{
	internal class LogDataPortalTargetEmail : LogDataPortalTargetBase
	{
		private const int MAX_SIZE = 8000;
		private readonly string _emailFrom, _emailTo;

		/// <summary>
		/// For a 10000-character body it returns chars 0–3999, two newlines, 100 asterisks, two
		/// newlines, then chars 6000–9999, and yields true; at 8000 or less the body is returned
		/// whole with false.
		/// </summary>
		private static bool MailBodyGet(StringBuilder aBody, out string aMailBody)
		{
			if (aBody.Length > MAX_SIZE)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(aBody.ToString(0, MAX_SIZE / 2));
				sb.Append(Environment.NewLine);
				sb.Append(Environment.NewLine);
				sb.Append(new String('*', 100));
				sb.Append(Environment.NewLine);
				sb.Append(Environment.NewLine);
				sb.Append(aBody.ToString(aBody.Length - MAX_SIZE / 2, MAX_SIZE / 2));

				aMailBody = sb.ToString();
				return true;
			}
			else
			{
				aMailBody = aBody.ToString();
				return false;
			}
		}
		
		/// <summary>
		/// Nulls are removed from the caller's list in place, walking backwards so RemoveAt never
		/// shifts an index still to be visited.
		/// </summary>
		internal override void Write(ArrayList aLogRecords)
		{
			//
			// Filtruje null hodnoty
			//
			for (int i = aLogRecords.Count - 1; i >= 0; i--)
				if (aLogRecords[i] == null)
					aLogRecords.RemoveAt(i);
			
			ArrayList filteredRows = FilteredRecordListGet(aLogRecords);

			// A record set filtered down to nothing sends no mail.
			if (filteredRows == null || filteredRows.Count == 0)
				return;

			foreach (LogRecord lr in filteredRows)
			{
				bool bodyTruncated = false;
				List<Attachment> attachments = new List<Attachment>();

				try
				{
					//
					// Vytvori log screenshot
					//
					StringWriter stringWriter = new StringWriter();
					XmlTextWriter writer = new XmlTextWriter(stringWriter);
					// The writer is closed even if building an attachment throws; the closing tags
					// are written only on success.
					try
					{
						writer.WriteStartDocument();
						writer.WriteStartElement("root");

						lr.XmlWrite(writer, false);

						if (lr.ScreenShots != null && lr.ScreenShots.List.Count > 0)
						{
							// Numbering starts at 1, giving names such as ScreenShot-1.png.
							int i = 0;
							foreach (ScreenShot scrshot in lr.ScreenShots.List)
							{
								MemoryStream stream = new MemoryStream();
								scrshot.Image.Save(stream, ImageFormat.Png);
								// Rewinds the stream, because Save leaves the position at the end
								// and the attachment would read nothing.
								stream.Position = 0;

								Attachment attachment = new Attachment(stream, String.Format("{0}-{1}.png", "ScreenShot", ++i));
								attachments.Add(attachment);
							}
						}

						if (lr.SystemInfo != null)
						{
							using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(lr.SystemInfo.ToStringXml())))
							{
								attachments.Add(new Attachment(ZipUtils.StreamCompress(stream, "SystemInfo.xml"), "SystemInfo.xml.zip"));
							}
						}

						if (lr.ZipAttachments != null && lr.ZipAttachments.Count > 0)
						{
							int i = 0;
							foreach (ZipAttachment zipAttach in lr.ZipAttachments)
							{
								MemoryStream stream = new MemoryStream(zipAttach.Data);
								// The counter goes first, as in 1-name.zip, which keeps names
								// distinct even when two attachments share a name.
								Attachment attachment = new Attachment(stream, string.Format("{0}-{1}.zip", ++i, zipAttach.Name));
								attachments.Add(attachment);
							}
						}

						// The attachments are never written into the XML, so the body holds only
						// the record.
						writer.WriteEndElement();
						writer.WriteEndDocument();
					}
					finally
					{
						writer.Close();
					}

					string mailBody;
					if (MailBodyGet(stringWriter.GetStringBuilder(), out mailBody))
						bodyTruncated = true;


					if (bodyTruncated)
					{
						// The attached copy is the complete XML from the string writer, not the
						// shortened body.
						using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(stringWriter.ToString())))
						{
							attachments.Add(new Attachment(ZipUtils.StreamCompress(stream, "Log.xml"), "Log.xml.zip"));
						}
					}

					EmailNotificationBase.Send(_emailFrom, _emailTo, LogRecord.LogLevelToString(lr.Level), mailBody, attachments.ToArray(), false, null);
				}
				finally
				{
					// Runs for every record even when sending throws, so streams are released
					// before the exception leaves Write.
					if (attachments.Count > 0)
					{
						foreach (Attachment attachment in attachments)
							attachment.Dispose();
					}
				}
			}
		}

		public LogDataPortalTargetEmail(LogDataPortalTargetDescription aDescription) : base(aDescription)
		{
			_emailFrom = aDescription.EmailFrom;
			_emailTo = aDescription.EmailTo;
		}
	}
}
