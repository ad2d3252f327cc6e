namespace FrameworkBase.Business.Settings
{
  internal partial class SettingsObjectProperty<TPropertyType>
  {
    /// <summary>
    ///   Tells whether the value is the NULL stand in of the property type.
    /// </summary>
    private static bool IsNull(TPropertyType aValue)
    {
      return Equals(aValue, NullValueGet());
    }
  }
}
