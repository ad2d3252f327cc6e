/*
 * Stores an XML business object as a file at its XmlFilePath. Save writes a document root with a
 * version attribute and lets the object write its own content inside it. Fetch reads the same
 * wrapper back and lets the object read its content, and Delete removes the file. Failures other
 * than ExceptionXmlBusinessObject are wrapped by ExceptionXmlFileProvider.Create. IsReadOnly is
 * set when the file can only be opened for reading and cleared after a successful save.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Business.Provider
{
	internal class XmlFileProvider : IXmlFileProvider
	{
		private const string XML_ATTRIBUTE_VERSION = "version";
		private const string XML_ELEMENT_DOCUMENT = "document";

		private static void DirectoryEnsure(string aDirectory)
		{
			if (!Directory.Exists(aDirectory))
				Directory.CreateDirectory(aDirectory);
		}

		#region IProvider Members

		void IXmlFileProvider.Delete(XmlBusinessObjectBase aXmlObject)
		{
			try
			{
				File.Delete(aXmlObject.XmlFilePath);
			}
			catch (Exception e)
			{
				throw ExceptionXmlFileProvider.Create(e);
			}
		}

		void IXmlFileProvider.Fetch(XmlBusinessObjectBase aXmlObject)
		{
			XmlTextReader reader = null;
			try
			{
				try
				{
          try
          {
            // Read-write is tried first, with only reads shared, so that an access-denied result
            // can fall back to read-only access and mark the object.
            reader = new XmlTextReader(new FileStream(aXmlObject.XmlFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read));
          }
          catch (Exception e)
          {
            if (e is System.Security.SecurityException || e is UnauthorizedAccessException)
            {
							reader = new XmlTextReader(new FileStream(aXmlObject.XmlFilePath, FileMode.Open, FileAccess.Read, FileShare.Read));
              aXmlObject.IsReadOnly = true;
            }
            else
              throw;
          }

				  // External resources referenced by the file are not resolved while it is read.
				  reader.XmlResolver = null;
				  // The object's ReadXml sees only the content inside the document element,
				  // matching what Save writes.
				  reader.ReadStartElement(XML_ELEMENT_DOCUMENT);
				  ((IXmlSerializable)aXmlObject).ReadXml(reader);
				  reader.ReadEndElement();
				}
				catch (Exception e)
				{
					// Object-level exceptions pass through unchanged; anything else, such as a
					// missing file or malformed XML, is wrapped.
					if (e is ExceptionXmlBusinessObject)
						throw;
					throw ExceptionXmlFileProvider.Create(e);
				}
			}
			finally
			{
				if (reader != null)
					reader.Close();
			}
		}

		void IXmlFileProvider.Save(XmlBusinessObjectBase aXmlObject)
		{
			string fileName = aXmlObject.XmlFilePath;
			// The target folder is created first so the writer can create the file inside it.
			DirectoryEnsure(Path.GetDirectoryName(fileName));
			XmlTextWriter writer = null;
			try
			{
				try
				{
					writer = new XmlTextWriter(fileName, Encoding.UTF8);
					writer.WriteStartDocument();
					writer.WriteStartElement(XML_ELEMENT_DOCUMENT);
					writer.WriteStartAttribute(XML_ATTRIBUTE_VERSION);
					writer.WriteString(FrameworkBaseDefs.XML_FILE_PROVIDER_VERSION.ToString());
					writer.WriteEndAttribute();
					((IXmlSerializable)aXmlObject).WriteXml(writer);
					writer.WriteEndElement();
					writer.WriteEndDocument();

          aXmlObject.IsReadOnly = false;
				}
				catch (Exception e)
				{
					if (e is ExceptionXmlBusinessObject)
						throw;
					throw ExceptionXmlFileProvider.Create(e);
				}
			}
			finally
			{
				if (writer != null)
					writer.Close();
			}
		}

		#endregion
	}
}
