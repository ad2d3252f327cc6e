/*
 * Holds a workbook in memory as a list of styles and worksheets and writes it out as an XML
 * spreadsheet. Each of the three writers emits the same sequence: declaration line, workbook
 * header, document properties, workbook protection, styles, worksheets and closing </Workbook>.
 * Each writer then closes the writer it used. The two Create methods turn a DataTable or DataSet
 * into a new, separate SpreadSheet and save it to a file, leaving the instance they are called on
 * untouched. That new sheet has one worksheet per table, a bold "Header" style for the optional
 * column-name row, and every value written as text.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Web.UI;
using FrameworkBase.Utils.XMLSS;
namespace FrameworkBase.Utils.XMLSS
{
    public class SpreadSheet
    {
        // Variables
        private Styles mStyles;
        private Worksheets mWorkSheets;


        /// <summary>
        /// Both flags start false in the constructor and are passed by reference to
        /// ModDocCreate.ExcelWorkBook when writing.
        /// </summary>
        private bool bProtectStructure;
        private bool bProtectWindows;

        // Creates a spreadsheet
        public SpreadSheet()
        {
            mStyles = new Styles();
            mWorkSheets = new Worksheets();
            bProtectWindows = false;
            bProtectStructure = false;
        }

        // Properties
        public Styles Styles
        {
            get
            {
                return mStyles;
            }
        }

        public Worksheets Worksheets
        {
            get
            {
                return mWorkSheets;
            }
        }

        /// <summary>
        /// If IncludeHeaders is omitted, it takes its default of false and no header row is
        /// written.
        /// </summary>
        public void CreateSpreadFromDataTable(DataTable temptbl, string FilePath, [Optional]bool IncludeHeaders)
        {

            var count = 0;
            var defaultstyle = new Style
            {
                ID = "Header",
                Name = "Header",
                Font_Bold = true
            };

            var tempxmlss = new SpreadSheet();
            tempxmlss.Styles.Add(defaultstyle);
            var tempwsheet = new Worksheet();
            // The compare is ordinal, with null treated as empty. count is never incremented in
            // this method, so an unnamed table always gives a sheet named "0".
            if (StringComparator.Compare(temptbl.TableName, "", false) != 0)
            {
                tempwsheet.Name = temptbl.TableName;
            }
            else
            {
                tempwsheet.Name = count.ToString();
            }
            var temptable = new Table();

            if (IncludeHeaders)
            {
                Row tempRow = new Row();
                foreach (DataColumn col in temptbl.Columns)
                {
                    Cell tempCell = new Cell();
                    tempCell.Data = col.ColumnName;
                    // This must match the ID of the style added above, or the header row is not
                    // shown bold.
                    tempCell.StyleID = "Header";
                    tempRow.Cells.Add(tempCell);
                }
                temptable.Rows.Add(tempRow);
            }

            foreach (DataRow dr in temptbl.Rows)
            {
                Row tempRow = new Row();
                foreach (DataColumn col in temptbl.Columns)
                {
                    Cell tempCell = new Cell();
                    // nlString falls through to the last branch of GetValue, so a DBNull cell is
                    // written as an empty string.
                    tempCell.Data = GetValue(dr, col.ColumnName, nlDataType.nlString);

                    tempRow.Cells.Add(tempCell);
                }
                temptable.Rows.Add(tempRow);
            }

            tempwsheet.Tables.Add(temptable);
            tempxmlss.Worksheets.Add(tempwsheet);
            tempxmlss.WriteXMLSS(ref FilePath);

        }

        public void CreateSpreadFromDS(DataSet tempDS, string FilePath, [Optional]bool IncludeHeaders)
        {
            int count = 0;
            var defaultstyle = new Style
            {
                ID = "Header",
                Name = "Header",
                Font_Bold = true
            };

            var tempxmlss = new SpreadSheet();
            tempxmlss.Styles.Add(defaultstyle);

            foreach (DataTable temptbl in tempDS.Tables)
            {
                // Incremented before naming, so the number is the table's 1-based position; for
                // example, an unnamed third table becomes sheet "3".
                count++;
                Worksheet tempwsheet = new Worksheet();
                if (StringComparator.Compare(temptbl.TableName, "", false) != 0)
                {
                    tempwsheet.Name = temptbl.TableName;
                }
                else
                {
                    tempwsheet.Name = count.ToString();
                }
                Table temptable = new Table();

                if (IncludeHeaders)
                {
                    Row tempRow = new Row();
                    foreach (DataColumn col in temptbl.Columns)
                    {
                        Cell tempCell = new Cell();
                        tempCell.Data = col.ColumnName;
                        tempCell.StyleID = "Header";
                        tempRow.Cells.Add(tempCell);
                    }
                    temptable.Rows.Add(tempRow);
                }

                foreach (DataRow dr in temptbl.Rows)
                {
                    Row tempRow = new Row();
                    foreach (DataColumn col in temptbl.Columns)
                    {
                        Cell tempCell = new Cell();
                        tempCell.Data = GetValue(dr, col.ColumnName, nlDataType.nlString);
                        tempRow.Cells.Add(tempCell);
                    }
                    temptable.Rows.Add(tempRow);
                }

                tempwsheet.Tables.Add(temptable);
                tempxmlss.Worksheets.Add(tempwsheet);

            }
            // An empty DataSet still produces a workbook that contains the header style and no
            // worksheets.
            tempxmlss.WriteXMLSS(ref FilePath);
        }


        public delegate void ErrorOccurredEventHandler(ref int ErrorNum, ref string ErrorMessage);

        /// <summary>
        /// Returns the column's ToString() text, or for DBNull a default chosen by FieldType. The
        /// defaults are today's date in the current culture's short format for nlDate, "false" for
        /// nlBoolean, "0" for nlCurrency and nlInteger, and "" otherwise. A column name that is not
        /// in the row throws ArgumentException from the DataRow indexer.
        /// </summary>
        private string GetValue(DataRow DR, string Fieldname, [Optional]nlDataType FieldType)
        {
            if (DR[Fieldname] == System.DBNull.Value)
            {
                if (FieldType == nlDataType.nlDate)
                {
                    return DateTime.Now.ToShortDateString();
                }
                else if (FieldType == nlDataType.nlBoolean)
                {
                    return "false";
                }
                else if (FieldType == nlDataType.nlCurrency)
                {
                    return "0";
                }
                else if (FieldType == nlDataType.nlInteger)
                {
                    return "0";
                }
                else return "";
            }
            else
            {
                return DR[Fieldname].ToString();
            }
        }

        public void WriteXMLSS(ref string Path)
        {
            // Creates the file, or overwrites an existing one, as UTF-8 text.
            StreamWriter writer = File.CreateText(Path);
            writer.WriteLine(ModDocCreate.FirstLine());
            writer.Write(ModDocCreate.WorkBookHeader());
            writer.Write(ModDocCreate.DocumentProperties());
            writer.Write(ModDocCreate.ExcelWorkBook(ref bProtectStructure, ref bProtectWindows));
            modStyles.WriteStyles(ref writer, ref mStyles);
            modWorksheet.WriteWorkSheets(ref writer, ref mWorkSheets);
            // The root element is closed last, after styles and worksheets, so the steps above
            // must stay in this order.
            writer.WriteLine("</Workbook>");
            writer.Close();
        }

        public void Write(HtmlTextWriter writer)
        {
            writer.WriteLine(ModDocCreate.FirstLine());
            writer.Write(ModDocCreate.WorkBookHeader());
            writer.Write(ModDocCreate.DocumentProperties());
            writer.Write(ModDocCreate.ExcelWorkBook(ref bProtectStructure, ref bProtectWindows));
            modStyles.WriteStylesHtml(ref writer, ref mStyles);
            modWorksheet.WriteWorkSheetsHtml(ref writer, ref mWorkSheets);
            writer.WriteLine("</Workbook>");
            // This closes the caller's HtmlTextWriter, so nothing more can be written to it
            // afterwards.
            writer.Close();
        }

        public void WriteToStream(StreamWriter writer)
        {
            writer.WriteLine(ModDocCreate.FirstLine());
            writer.Write(ModDocCreate.WorkBookHeader());
            writer.Write(ModDocCreate.DocumentProperties());
            writer.Write(ModDocCreate.ExcelWorkBook(ref bProtectStructure, ref bProtectWindows));
            modStyles.WriteStyles(ref writer, ref mStyles);
            modWorksheet.WriteWorkSheets(ref writer, ref mWorkSheets);
            writer.WriteLine("</Workbook>");
            // Closing the StreamWriter also closes its underlying stream. A caller writing into a
            // MemoryStream can no longer read or seek it afterwards, though ToArray still works.
            writer.Close();
        }
    }
}
