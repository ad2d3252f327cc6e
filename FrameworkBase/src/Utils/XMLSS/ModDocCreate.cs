/*
 * Produces the fixed fragments of a SpreadsheetML workbook as strings and writes them to a file.
 * WriteXMLDoc creates or overwrites the file and writes, in order: the XML declaration, the
 * Workbook start tag with its namespace declarations, a document-properties block with empty
 * fields, and a workbook protection block with both flags false. It then closes Workbook, so no
 * worksheets appear in the output. Every fragment except the declaration ends with CRLF; the
 * declaration gets its line break from WriteLine.
 */
using System;
using System.Text;
using System.IO;
namespace FrameworkBase.Utils.XMLSS
{
	/// <summary>
	/// Builds the fixed parts of an XML spreadsheet document.
	/// </summary>
	internal sealed class ModDocCreate
	{
		public static string DocumentProperties()
		{
			StringBuilder strData = new StringBuilder();
			strData.Append(" <DocumentProperties xmlns=\"urn:schemas-microsoft-com:office:office\">\r\n");
			strData.Append("  <Author></Author>\r\n");
			strData.Append("  <LastAuthor></LastAuthor>\r\n");
			strData.Append("  <Created></Created>\r\n");
			strData.Append("  <Company></Company>\r\n");
			strData.Append("  <Version>10.3501</Version>\r\n");
			strData.Append(" </DocumentProperties>\r\n");
 
			return strData.ToString();
		}
		/// <summary>
		/// The ref flags are only read. They are written with bool.ToString, so the elements
		/// contain "True" or "False".
		/// </summary>
		public static string ExcelWorkBook(ref bool ProtectStructure, ref bool ProtectWindows)
		{
			StringBuilder strData = new StringBuilder();
			strData.Append(" <ExcelWorkbook xmlns=\"urn:schemas-microsoft-com:office:excel\">\r\n");
			strData.Append("  <ProtectStructure>" + ProtectStructure.ToString() + "</ProtectStructure>\r\n");
			strData.Append("  <ProtectWindows>" + ProtectWindows.ToString() + "</ProtectWindows>\r\n");
			strData.Append(" </ExcelWorkbook>\r\n");
            
			return strData.ToString();
		}
		public static string FirstLine()
		{
			StringBuilder strData = new StringBuilder();
			// Gives `<?xml version="1.0" ?>` with no encoding attribute.
			strData.Append("<?xml version=");
			strData.Append("\"");
			strData.Append("1.0");
			strData.Append("\"");
			strData.Append(" ?>");
			return strData.ToString();
		}
		public static string WorkBookHeader()
		{
			StringBuilder strData = new StringBuilder();
			strData.Append("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\"\r\n");
			strData.Append(" xmlns:o = \"urn:schemas-microsoft-com:office:office\"\r\n");
			strData.Append(" xmlns:x = \"urn:schemas-microsoft-com:office:excel\"\r\n");
			strData.Append(" xmlns:ss = \"urn:schemas-microsoft-com:office:spreadsheet\"\r\n");
			strData.Append(" xmlns:html=\"http://www.w3.org/TR/REC-html40\">\r\n");
			return strData.ToString();
		}
		public static void WriteXMLDoc(ref string Filepath)
		{//Writes XML Doc to filepath given.
			// File.CreateText replaces any existing file at the path, and the using block flushes
			// and closes the writer.
			using(StreamWriter sw = File.CreateText(Filepath))
			{
				sw.WriteLine(FirstLine());
				sw.Write(WorkBookHeader());
				sw.Write(DocumentProperties());
				// These locals exist because ExcelWorkBook takes its flags by ref, and a literal
				// cannot be passed by ref.
				bool bTemp = false;
				bool bTemp2 = false;
				sw.Write(ExcelWorkBook(ref bTemp, ref bTemp2));
				sw.WriteLine("</Workbook>");
			}
			
		}
	}
}
