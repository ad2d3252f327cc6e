/*
 * Marks a class with one string identifier, which the constructor sets and ID reads or replaces
 * later.
 */
using System;

namespace FrameworkBase.Business.Attributes
{
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public class DataPortalAttribute : Attribute
  {
    private string _ID;

    public DataPortalAttribute(string aID)
    {
      _ID = aID;
    }

    public string ID
    {
      get { return _ID; }
     set { _ID = value; }
    }
  }
}
