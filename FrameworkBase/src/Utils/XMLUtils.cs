/*
 * Static helpers that read typed attribute values from XmlNode objects and XPathNodeIterator
 * positions, set attributes, find and count child nodes, copy XmlReader nodes to an XmlWriter, and
 * indent an XML string. The XmlNode getters return the default only when the attribute is missing
 * and let parse errors propagate. The XPathNodeIterator getters for bool and int catch parse
 * errors and keep the default. Numeric parsing uses the invariant culture, so results do not
 * depend on the thread's culture.
 */
namespace FrameworkBase.Utils
{
	using System ;
	using System.Xml ;
	using System.Xml.XPath;
	using System.Text ;
	using System.Linq;

	/// <summary>
	/// Helper functions for reading and writing XML nodes and attributes.
	/// </summary>
	public class XmlUtils
	{
		#region Node manipulation functions
		/// <summary>
		/// A missing attribute yields aDefault. Text that bool.Parse rejects throws FormatException
		/// instead of falling back to the default.
		/// </summary>
		public static bool AttributeBoolGet(XmlNode aNode, string aAttributeName, bool aDefault)
		{
			XmlAttribute attribute = aNode.Attributes[aAttributeName] ;

			return (attribute != null ? bool.Parse(attribute.Value) : aDefault) ;
		}

		/// <summary>
		/// Same as the overload below with no prefix added.
		/// </summary>
		public static object AttributeEnumGet(XmlNode aNode, string aAttributeName, Type aType, object aDefault)
		{
			return (AttributeEnumGet(aNode, aAttributeName, false, aType, aDefault)) ;
		}

		/// <summary>
		/// Gets the value of an enum-type value from a node attribute
		/// </summary>
		/// <param name="aNode">The node to retrieve the attribute from</param>
		/// <param name="aAttributeName">The name of the attribute to retrieve the value from</param>
		/// <param name="aAddPrefix">Adds a prefix to the value retrieved as enums in pascal-case are stored in the xml as all lower-case. May be deprecated.</param>
		/// <param name="aType">The enum-type</param>
		/// <param name="aDefault">A default value to be retrieved when the attribute does not exist or is empty</param>
		/// <returns>The value of the enum attribute. If an attribute does not exist the default is returned</returns>
		public static object AttributeEnumGet(XmlNode aNode, string aAttributeName, bool aAddPrefix, Type aType, object aDefault)
		{
			XmlAttribute attribute = aNode.Attributes[aAttributeName] ;

			// Only a missing attribute yields aDefault. A present value, with the prefix from
			// StringUtils.EnumPrefixGet in front when aAddPrefix is set, goes to Enum.Parse
			// ignoring case, so "red" matches a member Red. Text that matches no member throws.
			return (attribute != null ? Enum.Parse(aType, (aAddPrefix ? StringUtils.EnumPrefixGet(aType) : string.Empty) + attribute.Value, true) : aDefault) ;
		}

		public static decimal AttributeDecimalGet(XmlNode aNode, string aAttributeName, decimal aDefault)
		{
			XmlAttribute attribute = aNode.Attributes[aAttributeName] ;

			// With the invariant culture, "1.5" always parses as one and a half.
			return (attribute != null ? decimal.Parse(attribute.Value, System.Globalization.CultureInfo.InvariantCulture) : aDefault) ;
		}

		public static double AttributeDoubleGet(XmlNode aNode, string aAttributeName, double aDefault)
		{
			XmlAttribute attribute = aNode.Attributes[aAttributeName] ;

			return (attribute != null ? double.Parse(attribute.Value, System.Globalization.CultureInfo.InvariantCulture) : aDefault) ;
		}

		public static int AttributeIntGet(XmlNode aNode, string aAttributeName, int aDefault)
		{
			XmlAttribute attribute = aNode.Attributes[aAttributeName] ;

			return (attribute != null ? int.Parse(attribute.Value, System.Globalization.CultureInfo.InvariantCulture) : aDefault) ;
		}

		public static string AttributeStringGet(XmlNode aNode, string aAttributeName, string aDefault)
		{
			XmlAttribute attribute = aNode.Attributes[aAttributeName] ;

			return (attribute != null ? attribute.Value : aDefault) ;
		}

		public static bool AttributeBoolGet(XPathNodeIterator aIterator, string aName, bool aDefault)
		{
			// XPathNavigator.GetAttribute returns an empty string for a missing attribute. That
			// string fails to parse and the error is caught, so missing and malformed values both
			// leave aDefault.
			string value = aIterator.Current.GetAttribute(aName, string.Empty);
			bool result = aDefault;

			if (value != null)
			{
				try
				{
					result = Boolean.Parse(value);
				}
				catch { }
			}
	
			return result;

		}

		public static int AttributeIntGet(XPathNodeIterator aIterator, string aName, int aDefault)
		{
			// Same fallback as the bool version: a missing or unparsable value keeps aDefault.
			string value = aIterator.Current.GetAttribute(aName, string.Empty);
			int result = aDefault;

			if (value != null)
			{
				try
				{
					result = Int32.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
				}
				catch { }
			}
	
			return result;

		}

		/// <summary>
		///Gets the value of specified attribute from 'aNode'. Returns aDefault value if not found.
		/// </summary>
		public static string AttributeStringGet(XPathNodeIterator aIterator, string aName, string aDefault)
		{
			// Works on a clone so that moving to the attribute does not shift the iterator's
			// current position.
			XPathNavigator navigator = aIterator.Current.Clone();

			return navigator.MoveToAttribute(aName, string.Empty) ? navigator.Value : aDefault;
		}

		public static void AttributeValueSet(XmlNode aNode, string aName, bool aValue)
		{
			AttributeValueSet(aNode, aName, aValue.ToString(System.Globalization.CultureInfo.InvariantCulture)) ;
		}

		public static void AttributeValueSet(XmlNode aNode, string aName, ValueType aValue)
		{
			AttributeValueSet(aNode, aName, StringUtils.ToStringInvariant(aValue)) ;
		}

		public static void AttributeValueSet(XmlNode aNode, string aName, object aValue)
		{
			AttributeValueSet(aNode, aName, StringUtils.ToStringInvariant(aValue)) ;
		}

		public static void AttributeValueSet(XmlNode aNode, string aName, string aValue)
		{
			// Creates the attribute with no namespace. SetNamedItem replaces any existing
			// attribute of the same name instead of adding a duplicate.
			XmlNode newAttrNode = aNode.OwnerDocument.CreateNode(XmlNodeType.Attribute, aName, null) ;

			newAttrNode.Value = aValue ;
			aNode.Attributes.SetNamedItem(newAttrNode) ;
		}

		public static void AttributeValueSet(XPathNodeIterator aIterator, string aName, ValueType aValue)
		{
			// Edits Current directly, which requires an editable navigator such as one over an
			// XmlDocument. A missing attribute is created empty and then entered. MoveToParent
			// afterwards returns the iterator to the element.
			XPathNavigator nav = aIterator.Current;
			if (!nav.MoveToAttribute(aName, string.Empty))
			{
				nav.CreateAttribute(string.Empty, aName, string.Empty, string.Empty);
				nav.MoveToAttribute(aName, string.Empty);
			}
			nav.SetValue(StringUtils.ToStringInvariant(aValue));
			nav.MoveToParent();

		}

		public static void AttributeValueSet(XPathNodeIterator aIterator, string aName, string aValue)
		{
			XPathNavigator nav = aIterator.Current;
			if (!nav.MoveToAttribute(aName, string.Empty))
			{
				nav.CreateAttribute(string.Empty, aName, string.Empty, string.Empty);
				nav.MoveToAttribute(aName, string.Empty);
			}
			// Null is stored as an empty string.
			nav.SetValue(aValue == null ? string.Empty : aValue);
			nav.MoveToParent();

		}

		public static XmlNode ChildNodeAdd(XmlNode aParentNode, string aName)
		{
			// The element is created in the parent's owner document and then appended; the
			// appended node is returned.
			return aParentNode.AppendChild(ChildNodeCreate(aParentNode, aName)) ;
		}

		public static XmlNode ChildNodeCreate(XmlNode aParentNode, string aName)
		{
			return aParentNode.OwnerDocument.CreateElement(aName) ;
		}

		public static XmlElement ChildElementFind(XmlNode aNode, string aName)
		{
			return ChildNodeFind(aNode, aName) as XmlElement ;
		}
		
		/// <summary>
		/// Returns the first direct child whose qualified Name, prefix included, equals aName.
		/// Returns null when the node is null or has no match.
		/// </summary>
		public static XmlNode ChildNodeFind(XmlNode aNode, string aName)
		{
			if (aNode != null && aNode.HasChildNodes)
			{
				foreach (XmlNode child in aNode.ChildNodes)
				{
					if (child.Name == aName)
					{
						return child ;
					}
				}
			}			

			return null ;
		}

		public static string ChildNodeTextGet(XmlNode aNode, string aName)
		{
			XmlNode node = ChildNodeFind(aNode, aName) ;

			// A missing child gives an empty string, not null.
			return (node != null ? node.InnerText : string.Empty) ;
		}

		/// <summary>
		/// Counts the child nodes of <paramref name="aNode"/>, ignoring comments and whitespace.
		/// </summary>
		public static int ChildrenNodeCount(XmlNode aNode)
		{
			if (aNode == null)
			{
				// A null node throws the framework's argument exception, labelled with the current
				// method's name.
				throw new FrameworkBase.Exceptions.ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodBase.GetCurrentMethod())) ;
			}

			int count = 0 ;

			foreach (XmlNode child in aNode.ChildNodes)
			{
				// Only comments and insignificant whitespace are skipped. Text, CDATA, significant
				// whitespace and processing instructions are all counted.
				if (! (child is XmlComment) && ! (child is XmlWhitespace))
				{
					count++ ;
				}
			}

			return count ;
		}

		/// <summary>
		/// Counts the child nodes of <paramref name="aNode"/> named <paramref name="aName"/>.
		/// </summary>
		public static int ChildrenNodeWithNameCount(XmlNode aNode, string aName)
		{
			if (aNode == null)
			{
				throw new FrameworkBase.Exceptions.ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(System.Reflection.MethodBase.GetCurrentMethod())) ;
			}

			int count = 0 ;

			foreach (XmlNode child in aNode.ChildNodes)
			{
				if (child.Name == aName)
				{
					count++ ;
				}
			}

			return count ;
		}

		/// <summary>
		/// Compares two XmlNodes. If they are identical, the same object instance
		/// or if both correspond to the same XML fragment, this function returns true.
		/// </summary>
		public static bool NodeCompare(XmlNode aNode1, XmlNode aNode2)
		{
			// Two nulls or the same instance compare equal. Otherwise the serialized text must
			// match exactly, so differences in attribute order or whitespace make nodes unequal.
			return (aNode1 == aNode2 || (aNode1 != null && aNode2 != null && aNode1.OuterXml == aNode2.OuterXml)) ;
		}

		#endregion Node manipulation functions

		#region Others

		public static string AllAttributesOfElementToString(XmlReader aReader, string aSeparator)
		{
			// A null or empty separator becomes "\n".
			if (string.IsNullOrEmpty(aSeparator))
			{
				aSeparator = "\n" ;
			}

			StringBuilder sb = new StringBuilder() ;
			// Attributes with empty values are skipped, and the separator follows every entry,
			// including the last. For a="1" b="" c="2" with ", " the result is "a: 1, c: 2, ". The
			// reader is left on the last attribute.
			bool isAttribute = aReader.MoveToFirstAttribute() ;

			if (isAttribute)
			{
				do
				{
					if (! string.IsNullOrEmpty(aReader.Value))
					{
						sb.Append(aReader.Name) ;
						sb.Append(": ") ;
						sb.Append(aReader.Value) ;
						sb.Append(aSeparator) ;
					}

					isAttribute = aReader.MoveToNextAttribute() ;
				} while (isAttribute) ;
			}

			return (sb.ToString()) ;
		}
		
		/// <summary>
		/// Gets the value of the <paramref name="aElementName">aElementName</paramref> element from the reader received.
		/// </summary>
		public static string ReaderElementContentGet(XmlReader aReader, string aElementName)
		{
			aReader.MoveToContent() ;
			// ReadStartElement throws XmlException if the element name differs. Text content is
			// returned and its end tag consumed. Any other content returns null and leaves the
			// reader just after the start tag.
			aReader.ReadStartElement(aElementName) ;
			if (aReader.NodeType == XmlNodeType.Text)
			{
				string s = aReader.ReadString() ;
				aReader.ReadEndElement() ;

				return (s) ;
			}

			return (null) ;
		}

		/// <summary>
		/// Writes the contents of the reader to the XmlWriter received.
		/// </summary>
		public static void ReaderToWriter(XmlReader aReader, XmlWriter aWriter)
		{
			// Copies only the reader's current node and never calls Read, so the caller drives the
			// loop. A non-empty element's start tag stays open until its EndElement node arrives.
			// The XML declaration is written as a processing instruction named "xml". Unlisted
			// node types write nothing.
			switch(aReader.NodeType)
			{
				case XmlNodeType.Element :
					aWriter.WriteStartElement(aReader.Prefix, aReader.LocalName, aReader.NamespaceURI) ;
					aWriter.WriteAttributes(aReader, true) ;
					if (aReader.IsEmptyElement)
					{
						aWriter.WriteEndElement() ;
					}
					break;
				case XmlNodeType.Text:
					aWriter.WriteString(aReader.Value) ;
					break;
				case XmlNodeType.Whitespace:
				case XmlNodeType.SignificantWhitespace:
					aWriter.WriteWhitespace(aReader.Value) ;
					break;
				case XmlNodeType.CDATA:
					aWriter.WriteCData(aReader.Value) ;
					break;
				case XmlNodeType.EntityReference:
					aWriter.WriteEntityRef(aReader.Name) ;
					break;
				case XmlNodeType.ProcessingInstruction:
				case XmlNodeType.XmlDeclaration:
					aWriter.WriteProcessingInstruction(aReader.Name, aReader.Value) ;
					break;
				case XmlNodeType.DocumentType:
					aWriter.WriteDocType(aReader.Name, aReader.GetAttribute("PUBLIC"), aReader.GetAttribute("SYSTEM"), aReader.Value) ;
					break;
				case XmlNodeType.Comment:
					aWriter.WriteComment(aReader.Value) ;
					break;
				case XmlNodeType.EndElement:
					aWriter.WriteFullEndElement();
					break;
			}
		}

		#endregion Others

		/// <summary>
		/// Adds a newline after every '&gt;' and indents two spaces per nesting level. For example,
		/// "&lt;a&gt;&lt;b/&gt;&lt;/a&gt;" becomes "&lt;a&gt;", "  &lt;b/&gt;", "&lt;/a&gt;" on
		/// separate lines, and "&lt;a&gt;t&lt;/a&gt;" puts "  t" on its own line. Only "&lt;/" and
		/// "/&gt;" lower the level, so a "&lt;?...?&gt;" or "&lt;!--...--&gt;" leaves it raised for
		/// what follows.
		/// </summary>
		public static string Format(string aXML)
		{
			int size = aXML.Length;
			StringBuilder formattedXml = new StringBuilder(size);
			int indent = 0;
			bool newline = false;
			bool afterNewline = false;

			for (int i = 0; i < size; i++)
			{
				switch(aXML[i])
				{
					case '/':
						// Math.Min keeps the look-ahead inside the string. A "/>" ends a
						// self-closing tag, so the level opened by its '<' is undone.
						if (aXML[Math.Min(i + 1, size - 1)] == '>')
						{
							indent--;
						}
						break;
					case '<':
						if (afterNewline)
						{
							formattedXml.Append(Environment.NewLine);
							afterNewline = false;
						}
						// A closing tag first lowers the level and indents at that new level; an
						// opening tag indents at the current level and then raises it. Math.Max
						// clamps a negative level to no indent, and the shift doubles the level
						// into a space count.
						formattedXml.Append(' ', (Math.Max(
							aXML[Math.Min(i + 1, size - 1)] == '/' ? --indent : indent++, 0) << 1));
						break;
					case '>':
						// The '>' is appended here together with the newline, so continue skips
						// the shared append below and keeps the newline flag set for the next
						// character.
						formattedXml.Append(aXML[i] + Environment.NewLine);
						newline = true;
						continue;
					default:
						if (newline)
						{
							// Text that starts right after a '>' is indented at the current level.
							// It also marks that a newline must go before the next tag.
							formattedXml.Append(' ', indent << 1);	//' ', (indent * 2)
							afterNewline = true;
						}
						break;
				}
				newline = false;

				formattedXml.Append(aXML[i]);
			}

			return formattedXml.ToString();
		}

	}

}
