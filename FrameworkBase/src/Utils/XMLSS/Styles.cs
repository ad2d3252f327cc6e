/*
 * A typed list of Style objects on CollectionBase, added, looked up and removed either by
 * reference or by index.
 */
using System;
using System.Collections;

namespace FrameworkBase.Utils.XMLSS
{
  public class Styles : CollectionBase
  {
    public Style Add(Style Value)
    {
      InnerList.Add(Value);
      return Value;
    }

    /// <summary>
    /// A style that is not in the list gives index -1, and reading InnerList at -1 throws.
    /// </summary>
    public Style Item(Style cStyle)
    {
      int tmpIndex = InnerList.IndexOf(cStyle);
      return (Style)InnerList[tmpIndex];
    }

    public Style Item(int Index)
    {
      return (Style)InnerList[Index];
    }

    public void Remove(Style cStyle)
    {
      InnerList.Remove(cStyle);
    }

    public void Remove(int Index)
    {
      Style tmpStyle = (Style)InnerList[Index];
      if (tmpStyle != null)
      {
        InnerList.Remove(tmpStyle);
      }
    }
  }
}
