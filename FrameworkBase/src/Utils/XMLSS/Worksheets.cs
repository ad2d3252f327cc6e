/*
 * Holds worksheets in an ArrayList-backed collection, kept in the order added and fetched or
 * removed either by reference or by index.
 */
using System.Collections;

namespace FrameworkBase.Utils.XMLSS
{
  public class Worksheets : CollectionBase
  {
    public Worksheet Add(Worksheet Value)
    {
      InnerList.Add(Value);
      return Value;
    }

    public Worksheet Item(Worksheet cWorksheet)
    {
      // IndexOf gives -1 for a sheet not in the list, so the indexer then throws
      // ArgumentOutOfRangeException.
      int Index = InnerList.IndexOf(cWorksheet);
      return (Worksheet)InnerList[Index];
    }

    public Worksheet Item(int Index)
    {
      return (Worksheet)InnerList[Index];
    }

    public void Remove(Worksheet cWorksheet)
    {
      InnerList.Remove(cWorksheet);
    }

    public void Remove(int Index)
    {
      Worksheet cWorksheet = (Worksheet)InnerList[Index];
      // A null entry at Index stays in the list.
      if (cWorksheet != null)
      {
        InnerList.Remove(cWorksheet);
      }
    }
  }
}
