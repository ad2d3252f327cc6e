/*
 * Base class for business objects stored as XML through a file provider. Save, Fetch and Delete
 * each raise an event first, and the provider runs only if the event args' UseFile is true after
 * the handlers. The IXmlSerializable methods write ID and ObjectVersion, then every property
 * marked XmlField. Properties marked UseEncryption go through CryptUtils with EncryptionKey.
 * Reading refuses data whose version is newer than CurrentVersion.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using FrameworkBase.Business.Attributes;
using FrameworkBase.Business.EventArgs;
using FrameworkBase.Business.Provider;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

#endregion

namespace FrameworkBase.Business
{
	#region Class XmlBusinessObjectBase

	/// <summary>
	/// XmlBusinessObjectBase.
	/// </summary>
	[Serializable]
	public abstract class XmlBusinessObjectBase : BusinessObjectBase, IXmlSerializable
	{
		#region Constants

		/// <summary>
		/// The lookup by interface name in ReadXml and WriteXml ignores case, so any interface with
		/// this name matches, not only System.Xml.Serialization's.
		/// </summary>
		private const string INTERFACE_NAME_IXMLSERIALIZABLE = "IXmlSerializable";
		/// <summary>
		/// Includes non-public instance properties, so private properties marked XmlField are
		/// serialized too.
		/// </summary>
		private static readonly BindingFlags _bfInstance = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		#endregion

		#region Instance fields

		#region Non-Serialzied Fields

		/// <summary>
		/// The four fields below are skipped by binary and XML serialization. After binary
		/// deserialization they hold default values: the provider is null and is recreated when
		/// next used, the path is null and the version is 0.
		/// </summary>
		[NonSerialized]
		[XmlIgnore]
		private bool _IsReadOnly;

		[NonSerialized]
		[XmlIgnore]
		private IXmlFileProvider _Provider;

		[NonSerialized]
		[XmlIgnore]
		private int _Version;

		[NonSerialized]
		[XmlIgnore]
		private string _XmlFilePath;

		#endregion Non-Serialzied Fields

		#region Event Fields

		public event EventHandlerDelete EventDelete;
		public event EventHandlerFetch EventFetch;
		public event EventHandlerSave EventSave;

		/// <summary>
		/// All handlers share one args object, so the last handler to set UseFile decides. The
		/// result is whatever UseFile holds after the handlers, or its default when no handler is
		/// attached.
		/// </summary>
		private bool EventDeleteRaise()
		{
			var lArgs = new XmlBusinessObjectEventArgs();

			if (EventDelete != null)
				EventDelete(this, lArgs);

			return lArgs.UseFile;
		}

		private bool EventFetchRaise()
		{
			var lArgs = new XmlBusinessObjectEventArgs();

			if (EventFetch != null)
				EventFetch(this, lArgs);

			return lArgs.UseFile;
		}

		private bool EventSaveRaise()
		{
			var lArgs = new XmlBusinessObjectEventArgs();

			if (EventSave != null)
				EventSave(this, lArgs);

			return lArgs.UseFile;
		}

		#endregion Event Fields

		#endregion Instance fields

		#region Constructors

		/// <summary>
		/// XmlBusinessObjectBase constructor.
		/// </summary>
		public XmlBusinessObjectBase(string aXmlFilePath)
			: this()
		{
			_XmlFilePath = aXmlFilePath;
		}

		/// <summary>
		/// XmlBusinessObjectBase constructor.
		/// </summary>
		public XmlBusinessObjectBase(int aID, string aXmlFilePath)
			: this(aID)
		{
			_XmlFilePath = aXmlFilePath;
		}

		/// <summary>
		/// XmlBusinessObjectBase constructor.
		/// </summary>
		public XmlBusinessObjectBase(int aID)
			: base(aID)
		{
			// A new object takes the current format version, and ObjectVersion writes it back out.
			// CurrentVersion is virtual, so a subclass override runs here before the subclass
			// constructor body.
			_Version = CurrentVersion;

			DirtyMark();
		}

		/// <summary>
		/// XmlBusinessObjectBase constructor.
		/// </summary>
		public XmlBusinessObjectBase()
			: this(FrameworkBaseDefs.BO_NEW_ITEM_ID) { }

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Delete.
		/// </summary>
		public override void Delete()
		{
			// Delete skips OldMark, but Fetch and Save still call it when a handler cancels the
			// file access.
			if (EventDeleteRaise())
				Provider.Delete(this);
		}

		/// <summary>
		/// Fetch.
		/// </summary>
		public override void Fetch()
		{
			if (EventFetchRaise())
				Provider.Fetch(this);

			// Marks the object as not new even when the provider was skipped.
			OldMark();
		}

		/// <summary>
		/// OnAfterFetch.
		/// </summary>
		protected virtual void OnAfterFetch() { }

		/// <summary>
		/// OnAfterSave.
		/// </summary>
		protected virtual void OnAfterSave() { }

		/// <summary>
		/// OnBeforeFetch.
		/// </summary>
		protected virtual void OnBeforeFetch() { }

		/// <summary>
		/// OnBeforeSave.
		/// </summary>
		protected virtual void OnBeforeSave() { }

		/// <summary>
		/// Save.
		/// </summary>
		public override void Save()
		{
			if (EventSaveRaise())
				Provider.Save(this);

			OldMark();
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// EncryptionKey.
		/// </summary>
		[XmlIgnore]
		protected virtual string EncryptionKey
		{
			// A fixed default key that subclasses override to use their own key.
			get { return "XmlBusinessObject"; }
		}

		/// <summary>
		/// IsReadOnly.
		/// </summary>
		[XmlIgnore]
		public bool IsReadOnly
		{
			get { return _IsReadOnly; }
			set { _IsReadOnly = value; }
		}

		private IXmlFileProvider Provider
		{
			// The provider is created on first use from FileProviderType through its public
			// parameterless constructor and cached. A subclass changes the storage by overriding
			// FileProviderType.
			get { return _Provider ?? (_Provider = (IXmlFileProvider)Activator.CreateInstance(FileProviderType)); }
		}

		/// <summary>
		/// Version.
		/// </summary>
		protected int Version
		{
			get { return _Version; }
		}

		/// <summary>
		/// XmlFilePath.
		/// </summary>
		[XmlIgnore]
		public string XmlFilePath
		{
			get { return _XmlFilePath; }
			set { _XmlFilePath = value; }
		}

		#region Virtual properties

		/// <summary>
		/// Type for selected file provider.
		/// </summary>
		protected virtual Type FileProviderType
		{
			get { return typeof(XmlFileProvider); }
		}

		/// <summary>
		/// CurrentVersion.
		/// </summary>
		protected virtual int CurrentVersion
		{
			// Subclasses raise this number when their format changes. ReadXml rejects stored data
			// whose version is higher.
			get { return FrameworkBaseDefs.XML_BO_VERSION_ZERO; }
		}

		#endregion

		#endregion Properties

		#region IXmlSerializable Delegates

		XmlSchema IXmlSerializable.GetSchema()
		{
			// Returns null because no schema is provided for this type.
			return null;
		}

		void IXmlSerializable.ReadXml(XmlReader aReader)
		{
			try
			{
				OnBeforeFetch();

				// ID and ObjectVersion must come first and in this order, because the field loop
				// below only reads the elements that follow them.
				ID = int.Parse(XmlUtils.ReaderElementContentGet(aReader, "ID"), CultureInfo.InvariantCulture);
				_Version = int.Parse(XmlUtils.ReaderElementContentGet(aReader, "ObjectVersion"), CultureInfo.InvariantCulture);
				// For example, with CurrentVersion 1, stored version 2 throws and stored version 0
				// is accepted. The thrown error is caught below and wrapped again as ErrorXml.
				if (CurrentVersion < _Version)
					throw ExceptionXmlBusinessObject.Create(null, ExceptionXmlBusinessObjectType.ErrorNewerVersion);

				// Maps element names to properties. Two properties with the same XmlField name
				// make Add throw.
				var lXmlFields = new Dictionary<string, PropertyInfo>();
				foreach (PropertyInfo lPropertyInfo in GetType().GetProperties(_bfInstance))
				{
					object[] lAttributes = lPropertyInfo.GetCustomAttributes(typeof(XmlFieldAttribute), true);
					if ((lAttributes != null) && (lAttributes.Length == 1))
						lXmlFields.Add(((XmlFieldAttribute)lAttributes[0]).Name, lPropertyInfo);
				}

				// Reads the sibling elements one at a time until the parent's end tag.
				while (aReader.IsStartElement())
				{
					// An empty element is stepped over and its name stays in the map, so its
					// property keeps its current value.
					if (aReader.IsEmptyElement)
						// Read up to end element.
						aReader.Read();
					else
					{
						string lLocalElementName = aReader.Name;

						// Moves past the start tag, so the reader sits on the element's content
						// for the readers below.
						aReader.ReadStartElement();

						if (lXmlFields.ContainsKey(lLocalElementName))
						{
							PropertyInfo lPropertyInfo = lXmlFields[lLocalElementName];

							object[] lUseEncryptionAttributes = lPropertyInfo.GetCustomAttributes(typeof(UseEncryptionAttribute), true);
							bool lUseEncryption = lUseEncryptionAttributes != null && lUseEncryptionAttributes.Length == 1;

							// A nested IXmlSerializable property gets a fresh instance from its
							// parameterless constructor. A type without one fails here, and the
							// error is wrapped as ErrorXml.
							Type lIXmlSerializableType = lPropertyInfo.PropertyType.GetInterface(INTERFACE_NAME_IXMLSERIALIZABLE, true);
							if (lIXmlSerializableType != null)
							{
								var lXmlSerializable = (IXmlSerializable)lPropertyInfo.PropertyType.GetConstructor(new Type[0]).Invoke(null);

								// When encrypted, the element's text is decrypted and parsed as
								// XML with a separate reader. Otherwise the nested object reads
								// straight from this reader.
								if (lUseEncryption)
									using (var lStringReader = new StringReader(CryptUtils.DecryptString(aReader.ReadString(), EncryptionKey)))
									using (var lXmlReader = new XmlTextReader(lStringReader))
										lXmlSerializable.ReadXml(lXmlReader);
								else
									lXmlSerializable.ReadXml(aReader);

								// A nested business object loaded from XML is marked clean, so it
								// does not count as changed.
								if (lPropertyInfo.PropertyType.IsSubclassOf(typeof(XmlBusinessObjectBase)))
									((XmlBusinessObjectBase)lXmlSerializable).CleanMark();

								lPropertyInfo.SetValue(this, lXmlSerializable, null);
							}
							else
							{
								TypeConverter lTypeConverter = TypeDescriptor.GetConverter(lPropertyInfo.PropertyType);

								// A value is set only when the content is text and the converter
								// accepts strings. Otherwise the property keeps its value.
								if (aReader.NodeType == XmlNodeType.Text &&
								    lTypeConverter.CanConvertFrom(typeof(string)))
								{
									string lValue = lUseEncryption ? CryptUtils.DecryptString(aReader.ReadString(), EncryptionKey) : aReader.ReadString();

									// Enums are stored as their integer value, parsed with the
									// invariant culture, to match the integer form WriteXml
									// writes.
									if (lPropertyInfo.PropertyType.IsEnum)
										lPropertyInfo.SetValue(this, int.Parse(lValue, CultureInfo.InvariantCulture), null);
									else
										lPropertyInfo.SetValue(this, lTypeConverter.ConvertFrom(null, CultureInfo.InvariantCulture, lValue), null);
								}
							}

							// Removing the name means a later element with the same name is no
							// longer treated as a field.
							lXmlFields.Remove(lLocalElementName);
						}

						// Closes the current element so the loop can reach the next sibling.
						aReader.ReadEndElement();
					}
				}

				OnAfterFetch();
			}
			catch (Exception lEx)
			{
				throw ExceptionXmlBusinessObject.Create(lEx, ExceptionXmlBusinessObjectType.ErrorXml);
			}
		}

		void IXmlSerializable.WriteXml(XmlWriter aWriter)
		{
			try
			{
				OnBeforeSave();

				// Both headers use the invariant culture so ReadXml can parse them back whatever
				// the machine's culture.
				aWriter.WriteStartElement("ID");
				aWriter.WriteString(ID.ToString(CultureInfo.InvariantCulture));
				aWriter.WriteEndElement();

				aWriter.WriteStartElement("ObjectVersion");
				aWriter.WriteString(_Version.ToString(CultureInfo.InvariantCulture));
				aWriter.WriteEndElement();

				// Properties are written in reflection order. ReadXml matches them by element
				// name, so their order in the file does not matter.
				foreach (PropertyInfo lPropertyInfo in GetType().GetProperties(_bfInstance))
				{
					object[] lAttributes = lPropertyInfo.GetCustomAttributes(typeof(XmlFieldAttribute), true);
					if ((lAttributes != null) && (lAttributes.Length == 1))
					{
						object lValue = lPropertyInfo.GetValue(this, null);
						object[] lUseEncryptionAttributes = lPropertyInfo.GetCustomAttributes(typeof(UseEncryptionAttribute), true);
						bool lUseEncryption = lUseEncryptionAttributes != null && lUseEncryptionAttributes.Length == 1;

						// Null properties write no element, so on reading they keep the value
						// their constructor gave them.
						if (lValue != null)
						{
							string lLocalElementName = ((XmlFieldAttribute)lAttributes[0]).Name;

							Type lIXmlSerializableType = lPropertyInfo.PropertyType.GetInterface(INTERFACE_NAME_IXMLSERIALIZABLE, true);
							if (lIXmlSerializableType != null)
							{
								aWriter.WriteStartElement(lLocalElementName);

								if (lUseEncryption)
									using (StringWriter lStringWriter = new StringWriter())
									using (XmlTextWriter lXmlWriter = new XmlTextWriter(lStringWriter))
									{
										((IXmlSerializable)lValue).WriteXml(lXmlWriter);
										// Flushes so all of the nested output reaches the
										// StringWriter before it is copied out as text.
										lXmlWriter.Flush();

										aWriter.WriteString(lStringWriter.GetStringBuilder().ToString());
									}
								else
									((IXmlSerializable)lValue).WriteXml(aWriter);

								aWriter.WriteEndElement();
							}
							else
							{
								TypeConverter lTypeConverter = TypeDescriptor.GetConverter(lPropertyInfo.PropertyType);

								// A property whose converter cannot turn strings into the type and
								// back is left out without notice.
								if (lTypeConverter.CanConvertFrom(typeof(string)) && lTypeConverter.CanConvertTo(typeof(string)))
								{
									aWriter.WriteStartElement(lLocalElementName);

									// Enums are written as their integer value, which ReadXml
									// parses back. Other types use the converter with the
									// invariant culture.
									var lStringValue = lPropertyInfo.PropertyType.IsEnum
										? ((int)lValue).ToString(CultureInfo.InvariantCulture)
										: (string)lTypeConverter.ConvertTo(null, CultureInfo.InvariantCulture, lValue, typeof(string));

									aWriter.WriteString(
										lUseEncryption ? CryptUtils.EncryptString(lStringValue, EncryptionKey) : lStringValue);

									aWriter.WriteEndElement();
								}
							}
						}
					}
				}

				OnAfterSave();
			}
			catch (Exception lEx)
			{
				// Every failure, including one from a hook or a nested object, comes back as
				// ErrorXml wrapping the original exception.
				throw ExceptionXmlBusinessObject.Create(lEx, ExceptionXmlBusinessObjectType.ErrorXml);
			}
		}

		#endregion IXmlSerializable Delegates
	}

	#endregion Class XmlBusinessObjectBase
}
