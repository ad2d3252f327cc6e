/*
 * Attribute that marks any kind of target, at most once per target, with a job manager ID string
 * that is given to the constructor and read back through ID.
 */
using System;

using FrameworkBase.Collections;
using FrameworkBase.Config;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Business.Attributes
{
  /// <summary>
  /// Identifies a job manager by its ID.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
  public class JobManagerAttribute : Attribute
  {
    private string _ID;

    public JobManagerAttribute(string aID)
    {
      _ID = aID;
    }

    public string ID
    {
      get { return _ID; }
    }

  }
}
