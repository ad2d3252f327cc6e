/*
 * Serializes a LogRecord as XML inside a "root" element, either into a string or into an in-memory
 * zip archive. The zip path first writes the XML to a temporary file. It then copies that file
 * into a single "Log.xml" entry of a MemoryStream, which stays open for the caller.
 */
#region Using Directives

using System;
using System.IO;
using System.Text;
using System.Xml;

using ICSharpCode.SharpZipLib.Zip;

using FrameworkBase.Log;

#endregion

namespace FrameworkBase.Utils
{
    public static class LogUtils
    {
        public static string LogRecordToStringWrite(LogRecord aLogRecord)
        {
            MemoryStream ms = new MemoryStream();
            using (XmlTextWriter xtw = new XmlTextWriter(ms, Encoding.UTF8))
            {
                xtw.WriteStartDocument();

                xtw.WriteStartElement("root");
                aLogRecord.WriteXml(xtw);
                xtw.WriteEndElement();

                xtw.WriteEndDocument();
                xtw.Flush();

                if (ms.Length > 0)
                {
                    // Rewinds the stream, because the writer left its position at the end and the
                    // reader would otherwise return an empty string.
                    ms.Position = 0;
                }

                return new StreamReader(ms).ReadToEnd();
            }
        }

        public static Stream LogRecordToZipWrite(LogRecord aLogRecord)
        {
            if(aLogRecord == null)
            {
                return null;
            }

            // The XML goes to a temporary path from FileTemp.Get with ".xml" appended, and is read
            // back for zipping below.
            String myXmlFileName = FileTemp.Get() + ".xml";

            using (XmlTextWriter xtw = new XmlTextWriter(myXmlFileName, Encoding.UTF8))
            {
                xtw.WriteStartDocument();

                xtw.WriteStartElement("root");
                aLogRecord.WriteXml(xtw);
                xtw.WriteEndElement();

                xtw.WriteEndDocument();
            }

            MemoryStream ms = new MemoryStream();
            using (ZipOutputStream zos = new ZipOutputStream(ms))
            {
                // Leaves ms open when the zip stream is disposed, so the finished archive can
                // still be returned.
                zos.IsStreamOwner = false;
                using (FileStream sourceStream = new FileStream(myXmlFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    ZipEntry entry = new ZipEntry("Log.xml");
                    entry.DateTime = DateTime.Now;
                    zos.PutNextEntry(entry);

                    SystemUtils.StreamCopy(sourceStream, zos);
                }
            }

            if (ms.Length > 0)
            {
                // Rewinds so the caller reads the archive from its first byte.
                ms.Position = 0;
            }

            return ms;
        }
    }
}
