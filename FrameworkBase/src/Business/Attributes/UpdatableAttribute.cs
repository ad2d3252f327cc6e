/*
 * Attribute for properties only, at most once per property, that stores an UpdateType chosen at
 * construction and exposes it read-only.
 */
using System;

namespace FrameworkBase.Business.Attributes
{
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
  public class UpdatableAttribute : Attribute
  {
    private UpdateType _UpdateType;

    public UpdatableAttribute(UpdateType aUpdateType)
    {
      _UpdateType = aUpdateType;
    }

    public UpdateType UpdateType
    {
      get { return _UpdateType; }
    }
  }
}
