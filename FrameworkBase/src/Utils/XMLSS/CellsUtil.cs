/*
 * Turns the Cell objects of a Row into SpreadsheetML Cell elements and writes each one as a line
 * to a StreamWriter or an HtmlTextWriter. GetCell builds the attribute list. It adds each optional
 * attribute only when its string is non-empty or its number is above zero, and it escapes string
 * values with SecurityElement.Escape. When the cell has Data, GetData supplies the nested Data
 * element with the escaped text wrapped in formatting tags, then an optional Comment element that
 * repeats the same type and formatting for the comment text. A cell without Data becomes a
 * self-closing element.
 */
using System;
using System.IO;
using System.Security;
using System.Text;
using System.Web.UI;//used for writing HTML code

namespace FrameworkBase.Utils.XMLSS
{
	/// <summary>
	/// Writes the XML markup of spreadsheet cells.
	/// </summary>
	internal sealed class CellsUtil
	{
		/// <summary>
		/// Attribute order is fixed here. For example, Index 3, StyleID "s21" and Data "x" give an
		/// opening tag `&lt;Cell ss:Index="3" ss:StyleID="s21"&gt;`, the Data line, then
		/// `&lt;/Cell&gt;`, each indented by eight spaces.
		/// </summary>
		private static string GetCell(ref Cell ccell)
		{
			StringBuilder strData = new StringBuilder();
			// Each string attribute is appended only when Compare reports that the value differs
			// from the empty string; every fragment starts with its own leading space.
			if(StringComparator.Compare(ccell.Formula,"",false) != 0)
			{
				strData.Append(" ss:Formula=\"" + SecurityElement.Escape(ccell.Formula) + "\"");
			}
			if(StringComparator.Compare(ccell.ArrayRange,"",false) != 0)
			{
				strData.Append(" ss:ArrayRange=\"" + SecurityElement.Escape(ccell.ArrayRange) + "\"");
			}
			if(StringComparator.Compare(ccell.Href,"",false) != 0)
			{
				strData.Append(" ss:HRef=\"" + SecurityElement.Escape(ccell.Href) + "\"");
			}
			// Zero or negative Index, MergeAcross and MergeDown values leave their attributes out
			// entirely.
			if(ccell.Index > 0)
			{
				strData.Append(" ss:Index=\"" + ccell.Index.ToString() + "\"");
			}
			if(ccell.MergeAcross > 0)
			{
				strData.Append(" ss:MergeAcross=\"" + ccell.MergeAcross.ToString() + "\"");
			}
			if(ccell.MergeDown > 0)
			{
				strData.Append(" ss:MergeDown=\"" + ccell.MergeDown.ToString() + "\"");
			}
			if(StringComparator.Compare(ccell.StyleID,"",false) != 0)
			{
				strData.Append(" ss:StyleID=\"" + SecurityElement.Escape(ccell.StyleID) + "\"");
			}
			if(StringComparator.Compare(ccell.HrefScreenTip,"",false) != 0)
			{
				strData.Append(" x:HrefScreenTip=\"" + SecurityElement.Escape(ccell.HrefScreenTip) + "\"");
			}
			// GetData is only reached from here, so a cell with empty Data loses its Comment as
			// well as its content.
			if(StringComparator.Compare(ccell.Data,"",false) != 0)
			{
				string sReturnA = "        <Cell" + strData.ToString() + ">\r\n";
				sReturnA = sReturnA + GetData(ref ccell);
				return (sReturnA + "        </Cell>");
			}
			else
			{
				// A space follows "<Cell" and each attribute also starts with a space, so a cell
				// with no attributes becomes "<Cell />".
				return "        <Cell " + strData.ToString() + "/>";
			}
		}
		private static string GetData(ref Cell ccell)
		{
			
			StringBuilder strData = new StringBuilder();
			strData.Append("         <Data ");

			// The Ticked attribute is written only when the flag is true, using bool.ToString,
			// which gives "True".
			if(ccell.CellTicked)
			{
				strData.Append(" x:Ticked=\"" + ccell.CellTicked.ToString() + "\"");
			}

			// Any CellType not listed here falls back to the String type.
			switch(ccell.CellType)
			{
				case DataType.nlString:
					strData.Append(" ss:Type=\"String\"");
					break;
				case DataType.nlDateTime:
					strData.Append(" ss:Type=\"DateTime\"");
					break;
				case DataType.nlBoolean:
					strData.Append(" ss:Type=\"Boolean\"");
					break;
				case DataType.nlNumber:
					strData.Append(" ss:Type=\"Number\"");
					break;
				case DataType.nlError:
					strData.Append(" ss:Type=\"Error\"");
					break;
				default:
					strData.Append(" ss:Type=\"String\"");
					break;
			}
			// The formatting tags open in the order I, B, U, Sub, Sup, S, and after the text they
			// close in exactly the reverse order, so they nest correctly.
			strData.Append(">");
			//Casting to HTML
			if(ccell.Italic)
			{//check for Italic
				strData.Append("<I>");
			}
			if(ccell.Bold)
			{//check for Bold
				strData.Append("<B>");
			}
			if(ccell.Underline)
			{//check for Underline
				strData.Append("<U>");
			}
			if(ccell.SubScript)
			{//check for SubScript
				strData.Append("<Sub>");
			}
			if(ccell.SuperScript)
			{//check for SuperScript
				strData.Append("<Sup>");
			}
			if(ccell.Strikethrough)
			{//check for Strikethrough
				strData.Append("<S>");
			}
			// Only the cell text is escaped, so markup characters in Data become entities while
			// the formatting tags above stay literal.
			strData.Append(SecurityElement.Escape(ccell.Data));
			//Closing HTML
			if(ccell.Strikethrough)
			{//check for Strikethrough
				strData.Append("</S>");
			}
			if(ccell.SuperScript)
			{//check for SuperScript
				strData.Append("</Sup>");
			}
			if(ccell.SubScript)
			{//check for SubScript
				strData.Append("</Sub>");
			}
			if(ccell.Underline)
			{//check for Underline
				strData.Append("</U>");
			}
			if(ccell.Bold)
			{//check for Bold
				strData.Append("</B>");
			}
			if(ccell.Italic)
			{//check for Italic
				strData.Append("</I>");
			}
			strData.Append("</Data>\r\n");

			// The comment reuses the cell's Ticked flag, CellType and formatting flags rather than
			// having its own.
			if(StringComparator.Compare(ccell.Comment,"",false) != 0)
			{
				strData.Append("         <Comment>");
				strData.Append("        <Data ");
				if(ccell.CellTicked)
				{
					strData.Append(" x:Ticked=\"" + ccell.CellTicked.ToString() + "\"");
				}
		        
				switch(ccell.CellType)
				{
					case DataType.nlString:
						strData.Append(" ss:Type=\"String\"");
						break;
					case DataType.nlDateTime:
						strData.Append(" ss:Type=\"DateTime\"");
						break;
					case DataType.nlBoolean:
						strData.Append(" ss:Type=\"Boolean\"");
						break;
					case DataType.nlNumber:
						strData.Append(" ss:Type=\"Number\"");
						break;
					case DataType.nlError:
						strData.Append(" ss:Type=\"Error\"");
						break;
					default:
						strData.Append(" ss:Type=\"String\"");
						break;
				}
				strData.Append(">");
				//Casting to HTML
				if(ccell.Italic)
				{//check for Italic
					strData.Append("<I>");
				}
				if(ccell.Bold)
				{//check for Bold
					strData.Append("<B>");
				}
				if(ccell.Underline)
				{//check for Underline
					strData.Append("<U>");
				}
				if(ccell.SubScript)
				{//check for SubScript
					strData.Append("<Sub>");
				}
				if(ccell.SuperScript)
				{//check for SuperScript
					strData.Append("<Sup>");
				}
				if(ccell.Strikethrough)
				{//check for Strikethrough
					strData.Append("<S>");
				}
				// The comment text is escaped the same way as the cell data.
				strData.Append(SecurityElement.Escape(ccell.Comment));
				//Closing HTML
				if(ccell.Strikethrough)
				{//check for Strikethrough
					strData.Append("</S>");
				}
				if(ccell.SuperScript)
				{//check for SuperScript
					strData.Append("</Sup>");
				}
				if(ccell.SubScript)
				{//check for SubScript
					strData.Append("</Sub>");
				}
				if(ccell.Underline)
				{//check for Underline
					strData.Append("</U>");
				}
				if(ccell.Bold)
				{//check for Bold
					strData.Append("</B>");
				}
				if(ccell.Italic)
				{//check for Italic
					strData.Append("</I>");
				}
				strData.Append("</Data>\r\n");

				strData.Append("\r\n       </Comment>\r\n");
				}
			return strData.ToString();
		}
		/// <summary>
		/// A null row writes nothing. Each cell is copied to a local because a foreach iteration
		/// variable cannot be passed by ref.
		/// </summary>
		public static void WriteCell(ref StreamWriter TxtStream, ref Row cRow)
		{
			if(cRow != null)
			{
				foreach (Cell cCell in cRow.Cells)
				{
					Cell cell = cCell;
					TxtStream.WriteLine(CellsUtil.GetCell(ref cell));
				}
			}
		}
		/// <summary>
		/// Produces the same text as WriteCell, one cell per line, but sends it to an
		/// HtmlTextWriter.
		/// </summary>
		public static void WriteCellHtml(ref HtmlTextWriter TxtStream, ref Row cRow)
		{//writes cell to HtmlText
			if(cRow != null)
			{
				foreach (Cell cCell in cRow.Cells)
				{
					Cell cell = cCell;
					TxtStream.WriteLine(CellsUtil.GetCell(ref cell));
				}
			}		
		}
	}
}
