/*
 * Ordered list of Cell objects that can be added, looked up and removed either by object or by
 * index.
 */
using System.Collections;

namespace FrameworkBase.Utils.XMLSS
{
  public class Cells : CollectionBase
  {
    #region Function
    public Cell Add(Cell Value)
    {
      InnerList.Add(Value);

      return Value;
    }

    public Cell Item(Cell cCell)
    {
      // If cCell is not in the list, IndexOf returns -1 and the indexer then throws
      // ArgumentOutOfRangeException.
      int nIndex = InnerList.IndexOf(cCell);
      return (Cell)InnerList[nIndex];
    }

    public Cell Item(int Index)
    {
      return (Cell)InnerList[Index];
    }

    public void Remove(Cell cCell)
    {
      InnerList.Remove(cCell);
    }

    public void Remove(int Index)
    {
      Cell cCell = (Cell)InnerList[Index];

      if (cCell != null)
      {
        InnerList.Remove(cCell);
      }
    }
    #endregion
  }
}
