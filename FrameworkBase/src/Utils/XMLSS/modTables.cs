/*
 * Writes a worksheet table as XML text lines with ss: attributes. The output is the opening Table
 * tag with its optional attributes, one Column tag per column, each row wrapped in Row tags with
 * its cells written by CellsUtil, and then the closing tag. Two parallel methods give the same
 * output to a plain StreamWriter and to an ASP.NET HtmlTextWriter.
 */
using System;
using System.IO;
using System.Web.UI;

namespace FrameworkBase.Utils.XMLSS
{
  internal sealed class modTables
  {
    /// <summary>
    /// Each attribute is added only when set: true flags, a non-empty caption or style ID, and a
    /// positive index or width. For example, a hidden column 80 wide yields ss:Hidden="1"
    /// ss:Width="80" inside a self-closed Column tag.
    /// </summary>
    private static string GetColumn(ref Column cCol)
    {
      string Result = string.Empty;
      if (cCol.AutoFitWidth)
      {
        Result += " ss:AutoFitWidth=\"1\"";
      }
      if (StringComparator.Compare(cCol.Caption, "", false) != 0)
      {
        Result = Result + " ss:Caption=\"" + System.Security.SecurityElement.Escape(cCol.Caption) + "\"";
      }
      if (cCol.Hidden)
      {
        Result += " ss:Hidden=\"1\"";
      }
      if (cCol.Index > 0)
      {
        Result = Result + " ss:Index=\"" + cCol.Index + "\"";
      }
      if (StringComparator.Compare(cCol.StyleID, "", false) != 0)
      {
        Result = Result + " ss:StyleID=\"" + cCol.StyleID + "\"";
      }
      if (cCol.Width > 0)
      {
        Result = Result + " ss:Width=\"" + cCol.Width + "\"";
      }
      return "        <Column " + Result + "/>";
    }

    /// <summary>
    /// Numeric table attributes appear only when above zero, and the style ID only when non-empty.
    /// The tag is left open for the columns and rows written after it.
    /// </summary>
    private static string GetTable(ref Table tbl)
    {
      string Result = string.Empty;
      if (tbl.DefaultRowHeight > 0)
      {
        Result = Result + " ss:DefaultRowHeight=\"" + tbl.DefaultRowHeight + "\"";
      }
      if (tbl.DefaultColumnWidth > 0)
      {
        Result = Result + " ss:DefaultColumnWidth=\"" + tbl.DefaultColumnWidth + "\"";
      }
      if (tbl.ExpandedColumnCount > 0)
      {
        Result = Result + " ss:ExpandedColumnCount=\"" + tbl.ExpandedColumnCount + "\"";
      }
      if (tbl.ExpandedRowCount > 0)
      {
        Result = Result + " ss:ExpandedRowCount=\"" + tbl.ExpandedRowCount + "\"";
      }
      if (tbl.LeftCell > 0)
      {
        Result = Result + " ss:LeftCell=\"" + tbl.LeftCell + "\"";
      }
      if (StringComparator.Compare(tbl.StyleID, "", false) != 0)
      {
        Result = Result + " ss:StyleID=\"" + tbl.StyleID + "\"";
      }
      return "       <Table " + Result + ">";
    }

    public static void WriteTables(ref StreamWriter TxtStream, ref Table tbl)
    {
      TxtStream.WriteLine(GetTable(ref tbl));
      foreach (Column Col in tbl.Columns)
      {
        // A local copy is needed because a foreach iteration variable cannot be passed by ref.
        Column column = Col;
        TxtStream.WriteLine(GetColumn(ref column));
      }
      foreach (Row rw in tbl.Rows)
      {
        Row row = rw;
        TxtStream.WriteLine("        <Row>");
        CellsUtil.WriteCell(ref TxtStream, ref row);
        TxtStream.WriteLine("        </Row>");
      }
      TxtStream.WriteLine("       </Table>");
    }

    /// <summary>
    /// Mirrors WriteTables line for line for an HtmlTextWriter and differs only in the cell writer
    /// it calls.
    /// </summary>
    public static void WriteTablesHtml(ref HtmlTextWriter TxtStream, ref Table tbl)
    {
      TxtStream.WriteLine(GetTable(ref tbl));
      foreach (Column Col in tbl.Columns)
      {
        Column column = Col;
        TxtStream.WriteLine(GetColumn(ref column));
      }
      foreach (Row rw in tbl.Rows)
      {
        Row row = rw;
        TxtStream.WriteLine("        <Row>");
        CellsUtil.WriteCellHtml(ref TxtStream, ref row);
        TxtStream.WriteLine("        </Row>");
      }
      TxtStream.WriteLine("       </Table>");
    }
  }
}
