/*
 * Builds a new one-column table holding each distinct value of one field by sorting the source
 * rows on that field and keeping a value only when it differs from the last kept one.
 */
using System;
using System.Data;

namespace FrameworkBase.Utils.ADO_NET
{
  public static class DataSetHelper
  {
    /// <summary>
    /// Two DBNull values count as equal, so DBNull is kept once like any other value.
    /// </summary>
    private static Boolean ColumnEqual(object aCol1, object aCol2)
    {
      // Compare two DataTable columns, handling null values properly
      if (aCol1 == DBNull.Value && aCol2 == DBNull.Value)
        return true;
      // Not both DBNull.value, so 
      if (aCol1 == DBNull.Value || aCol2 == DBNull.Value)
        return false;
      // Return true if they are equal
      return aCol1.Equals(aCol2);
    }

    public static DataTable DistinctSelect(DataTable aSourceTable, String aFieldName)
    {
      var uniqueFieldValues = new DataTable();
      uniqueFieldValues.Columns.Add(aFieldName, aSourceTable.Columns[aFieldName].DataType);
      object lastrecord = null;
      foreach (DataRow myRow in aSourceTable.Select("", aFieldName))
      {
        // Sorting makes duplicates adjacent: values 3, 1, 3 sort to 1, 3, 3 and yield rows 1 and
        // 3.
        if ((lastrecord == null) || (!(ColumnEqual(lastrecord, myRow[aFieldName]))))
        {
          lastrecord = myRow[aFieldName];
          uniqueFieldValues.Rows.Add(new object[] {lastrecord});
        }
      }
      return uniqueFieldValues;
    }
  }
}
