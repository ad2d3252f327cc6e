using System;
using System.Globalization;
using System.IO;
using System.Configuration;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

namespace FrameworkBase.Data {
	/// <summary>
	///   <para>
	///     Base class for transfer object remoting as Xml.
	///   </para>
	/// </summary>
	[Serializable]
	public abstract class XmlSerializableBase : IByteArrayPortableObject, IXmlSerializable {
		private static readonly BinaryFormatter _binaryFormatter;
		private static readonly int _compressionLevel;

		static XmlSerializableBase() {
			_binaryFormatter = new BinaryFormatter();
			// A missing setting gives -1, which turns compression off. A non-integer value throws
			// while the type initializes.
			string sValue = ConfigurationManager.AppSettings["CompressionLevel"];
			_compressionLevel = sValue == null ? -1 : int.Parse(sValue, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The output is a zip archive with one entry, followed by the flag byte 1.
		/// </summary>
		private static byte[] Compress(MemoryStream aStream, int aLevel) {
			aStream.Position = 0;
			using (MemoryStream ms = new MemoryStream()) {
				using (ZipOutputStream zipOutStream = new ZipOutputStream(ms)) {
					//disable dispose;
					zipOutStream.IsStreamOwner = false;
					Crc32 crc32 = new Crc32();
					zipOutStream.SetLevel(aLevel);
					//add stream to zip
					byte[] buffer = aStream.ToArray();
					// CRC and size are set on the entry before PutNextEntry, so its header carries
					// them.
					crc32.Reset();
					crc32.Update(buffer);
					ZipEntry entry = new ZipEntry("Data");
					entry.DateTime = DateTime.Now;
					entry.Size = aStream.Length;
					entry.Crc = crc32.Value;
					zipOutStream.PutNextEntry(entry);
					zipOutStream.Write(buffer, 0, buffer.Length);
					//close zipping stream
				}
				//mark as compressed
				ms.WriteByte(1);
				//return compressed data
				ms.Position = 0;
				return ms.ToArray();
			}
		}

		/// <summary>
		/// aCount excludes the trailing flag byte. Only the first entry is read, whatever its name.
		/// </summary>
		private static MemoryStream Decompress(byte[] aData, int aIndex, int aCount) {
			//read zip bytes to memory
			MemoryStream outStream;
			using (MemoryStream inStream = new MemoryStream(aData, aIndex, aCount, false)) {
				using (ZipInputStream zipInStream = new ZipInputStream(inStream)) {
					//disable dispose                   
					zipInStream.IsStreamOwner = false;
					//get the file and the file stream
					ZipEntry entry = zipInStream.GetNextEntry();
					//set a reasonable buffer size
					outStream = new MemoryStream((int) entry.Size);
					//take the file bytes
					int size;
					byte[] buffer = new byte[4096];
					//unzip the data
					while ((size = zipInStream.Read(buffer, 0, buffer.Length)) > 0) {
						outStream.Write(buffer, 0, size);
					}
				}
			}
			//return unzipped data
			outStream.Position = 0;
			return outStream;
		}

		/// <summary>
		/// A negative value stores the data uncompressed. Level 0 still yields a zip archive and
		/// flag 1.
		/// </summary>
		protected virtual int CompressionLevel {
			get {
				return _compressionLevel;
			}
		}

		/// <summary>
		/// Deserializes into a separate object and copies its fields onto this instance, since a
		/// method cannot replace the object it runs on. The payload must come from an object of
		/// this same type.
		/// </summary>
		void IByteArrayPortableObject.ByteArrayLoad(byte[] aArray) {
			Object innerObject;
			// The last byte is the flag: 0 means raw, anything else means zipped. The array must
			// hold at least that byte.
			using (MemoryStream ms = aArray[aArray.Length - 1] > 0 
				? Decompress(aArray, 0, aArray.Length - 1) 
				: new MemoryStream(aArray, 0, aArray.Length - 1, false)) {
				//unserialize bytes 
				innerObject = _binaryFormatter.Deserialize(ms);
			}
			//copy field values
			Type innerObjectType = GetType();
			// Walks up to object because GetFields returns only the private fields declared on the
			// current type, not those of its base classes.
			while (innerObjectType != FrameworkBaseDefs.TYPE_OBJECT) {
				FieldInfo[] fields = innerObjectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				for (int i = 0; i < fields.Length; i++) {
					FieldInfo field = fields[i];
					// Only direct fields and the fields of their values are redirected to this.
					// References nested deeper keep pointing to the deserialized copy.
					object value = innerObjectType.GetField(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(innerObject);
					//references of the unserialized object to itself, also those of its views (Keys, Values), are to this object
					if (value == innerObject)
						value = this;
					else if (value != null)
						foreach (FieldInfo viewField in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
							if (viewField.GetValue(value) == innerObject)
								viewField.SetValue(value, this);
					field.SetValue(this, value);
				}
				innerObjectType = innerObjectType.BaseType;
			}
		}

		/// <summary>
		/// Layout is the BinaryFormatter bytes followed by flag 0, or the zip archive from
		/// Compress, which already ends with flag 1.
		/// </summary>
		byte[] IByteArrayPortableObject.ByteArraySave() {
			byte[] buffer;
			using (MemoryStream ms = new MemoryStream()) {
				//serialize in memory stream
				_binaryFormatter.Serialize(ms, this);
				//compress or not
				if(CompressionLevel < 0) {
					//mark as unzipped
					ms.WriteByte(0);
					//copy buffer
					buffer = ms.ToArray();
				} else {
					//compress stream
					buffer = Compress(ms, CompressionLevel);
				}
			}
			return buffer;
		}

		/// <summary>
		/// Null is the value IXmlSerializable expects from GetSchema.
		/// </summary>
		XmlSchema IXmlSerializable.GetSchema() {
			return null;
		}

		/// <summary>
		/// Mirrors WriteXml: steps into the wrapper element, then reads the base64 text of
		/// &lt;data&gt;.
		/// </summary>
		void IXmlSerializable.ReadXml(XmlReader aReader) {
			aReader.ReadStartElement();
			aReader.ReadStartElement("data");
			((IByteArrayPortableObject) this).ByteArrayLoad(Convert.FromBase64String(aReader.ReadString()));
			aReader.ReadEndElement();
			aReader.ReadEndElement();
		}

		void IXmlSerializable.WriteXml(XmlWriter aWriter) {
			aWriter.WriteStartElement("data");
			aWriter.WriteString(Convert.ToBase64String(((IByteArrayPortableObject) this).ByteArraySave()));
			aWriter.WriteEndElement();
		}
	}
}
