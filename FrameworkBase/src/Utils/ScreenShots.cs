using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using FrameworkBase.Utils.PersistData;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// The ScreenShots contains a list of ScreenShot objects.
  /// </summary>
  /// <remarks>
  /// It is XML serializable.
  /// </remarks>
  [Serializable]
  [Obfuscation(Exclude = true)]
  public class ScreenShots : System.Xml.Serialization.IXmlSerializable
  {
    public const string XML_ROOT = "ScreenShots";
    private readonly List<ScreenShot> _List = new List<ScreenShot>();

    #region Function
    /// <summary>
    /// Adds a screenshot for each given bitmap.
    /// </summary>
    /// <param name="aBitmaps">The bitmaps to add</param>
    public void Add(params System.Drawing.Bitmap[] aBitmaps)
    {
      // A null array adds nothing. Null entries inside the array are passed on to ScreenShot as
      // they are.
      if (aBitmaps != null)
      {
        foreach (System.Drawing.Bitmap bitmap in aBitmaps)
          _List.Add(new ScreenShot(bitmap));
      }
    }

    /// <summary>
    /// The welformated XML file type.
    /// </summary>
    /// <returns>The generated XML string</returns>
    public override string ToString()
    {
      var sb = new StringBuilder();
      using (System.IO.StringWriter sw = new System.IO.StringWriter(sb))
      {
        using (System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(sw))
        {
          ((System.Xml.Serialization.IXmlSerializable)this).WriteXml(writer);
          // Flushes before the builder is read, so no buffered output is lost. No XML declaration
          // is written.
          writer.Flush();
        }
      }
      return sb.ToString();
    }
    #endregion

    #region Propriety
    /// <summary>
    /// The associated list of screenshots
    /// </summary>
    public List<ScreenShot> List
    {
      get
      {
        return _List;
      }
    }
    #endregion

    #region IXmlSerializable Membres

    /// <summary>
    /// For future - always returns null
    /// </summary>
    /// <returns></returns>
    System.Xml.Schema.XmlSchema System.Xml.Serialization.IXmlSerializable.GetSchema()
    {
      return null;
    }

    /// <summary>
    /// Reads the xml representation
    /// </summary>
    /// <param name="aReader">xml reader</param>
    void System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader aReader)
    {
      // Skips the declaration, comments and whitespace, so the checks below see the root element.
      aReader.MoveToContent();
      // An empty root has no end tag, so ReadStartElement/ReadEndElement would fail on it. Skip
      // consumes it whole.
      if (!aReader.IsEmptyElement)
      {
        aReader.ReadStartElement(XML_ROOT);
        // Each ScreenShot must consume its whole element, or this loop never advances. Items are
        // appended, and the existing list is never cleared.
        while (aReader.IsStartElement())
        {
          ScreenShot bitmap = new ScreenShot();
          ((System.Xml.Serialization.IXmlSerializable)bitmap).ReadXml(aReader);

          _List.Add(bitmap);
        }
        aReader.ReadEndElement();
      }
      else aReader.Skip();
    }

    /// <summary>
    /// Writes the xml representation
    /// </summary>
    /// <param name="aWriter">xml writer</param>
    void System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter aWriter)
    {
      aWriter.WriteStartElement(XML_ROOT);
      foreach (var item in _List)
      {
        ((System.Xml.Serialization.IXmlSerializable)item).WriteXml(aWriter);
      }
      aWriter.WriteEndElement();
    }

    #endregion
  }
}
