/*
 * Reads typed values from the application settings indexer, each getter falling back to the
 * caller's default when the stored value is null or does not parse. PropertyInitializedEnsure
 * instead creates a missing value with the type's parameterless constructor and stores it, so
 * later reads get the same instance.
 */
using System;
using System.Configuration;
using FrameworkBase.Utils.Attributes;

namespace FrameworkBase.AppSettings
{
  /// <summary>
  /// Base class for user settings implementations.
  /// </summary>
  [DoNotObfuscate]
  public abstract class AppSettingsBase : System.Configuration.ApplicationSettingsBase
  {
    protected bool BoolGet(string aName, bool aDefault)
    {
      object value = this[aName];
      if(value == null)
        return aDefault;
      // Parsing the ToString form accepts both a stored string and a boxed bool; text such as
      // "yes" fails to parse and yields aDefault.
      if(Boolean.TryParse(value.ToString(), out bool bValue) == false)
        bValue = aDefault;
      return bValue;
    }
    protected object EnumGet(string aName, Type aEnumType, object aDefault)
    {
      object value = this[aName];
      if(value == null)
        return aDefault;
      try
      {
        // Enum.Parse is case-sensitive here, and any failure, including a name that is not
        // defined, returns aDefault instead of throwing.
        return Enum.Parse(aEnumType, value.ToString());
      }
      catch
      {
        return aDefault;
      }
    }
    protected int IntGet(string aName, int aDefault)
    {
      object value = this[aName];
      if(value == null)
        return aDefault;
      // Any text that is not a valid Int32, including one that overflows such as "3000000000",
      // falls back to aDefault.
      if(Int32.TryParse(value.ToString(), out int iValue) == false)
        iValue = aDefault;
      return iValue;
    }
    protected object PropertyInitializedEnsure(string aName, Type aObjectType)
    {
      object result = this[aName];
      if(result == null)
      {
        result = Activator.CreateInstance(aObjectType);
        this[aName] = result;
      }
      return result;
    }
    protected string StringGet(string aName, string aDefault)
    {
      string value = this[aName] as string;
      return value == null ? aDefault : value;
    }
  }
}
