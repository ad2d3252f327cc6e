/*
 * Holds one column's settings read from attributes of an XML node: width, filter expression,
 * filter text, a FixedCommand and a DevExpress sort order. All of them are exposed read-only. Load
 * extends the base loading and passes 0, empty strings, FixedCommand.Unknown and
 * ColumnSortOrder.None to XmlUtils as the defaults.
 */
using System;
using System.Xml;
using DevExpress.Data;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms.RENVAREL.Configuration.Description
{
  [Serializable]
  public sealed class BCColumnDescription : ColumnDescriptionBase
  {
    #region Methods

    protected override void Load(XmlNode aXmlNode)
    {
      base.Load(aXmlNode);
      _Width = XmlUtils.AttributeIntGet(aXmlNode, "Width", 0);
      _Filter = XmlUtils.AttributeStringGet(aXmlNode, "Filter", string.Empty);
      _FilterText = XmlUtils.AttributeStringGet(aXmlNode, "FilterText", string.Empty);
      _Command = (FixedCommand)XmlUtils.AttributeEnumGet(aXmlNode, "Command", typeof(FixedCommand), FixedCommand.Unknown);
      _SortOrder = (ColumnSortOrder)XmlUtils.AttributeEnumGet(aXmlNode, "SortOrder", typeof(ColumnSortOrder), ColumnSortOrder.None);
    }
    #endregion

    #region Fields
    FixedCommand _Command;
    string _Filter;
    string _FilterText;
    ColumnSortOrder _SortOrder;
    int _Width;
    #endregion

    #region Properties
    public FixedCommand Command
    {
      get { return _Command; }
    }

    public string Filter
    {
      get { return _Filter; }
    }

    public string FilterText
    {
      get { return _FilterText; }
    }

    public ColumnSortOrder SortOrder
    {
      get { return _SortOrder; }
    }
    public int Width
    {
      get { return _Width; }

    }
    #endregion

    #region Constructor
    public BCColumnDescription(XmlNode aXmlNode)
      : base(aXmlNode)
    { }
    #endregion
  }
}
