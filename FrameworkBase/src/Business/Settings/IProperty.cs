using System;

namespace FrameworkBase.Business.Settings
{
  /// <summary>
  /// Untyped view of a settings object property.
  /// </summary>
  internal interface IProperty
  {
    void Clear();
    void Revert();
    void Save();
    object Default { get; set; }
    bool IsDirty { get; }
    bool IsSet { get; }
    Type PropertyType { get; }
    object Value { get; set; }
    /// <summary>
    /// Set by SettingsObjectBase when loading XML, with null for an empty element.
    /// </summary>
    object InitialValue { get; set; }
  }
}
