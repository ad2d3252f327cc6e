using FrameworkBase.Config;

namespace FrameworkBase.Log.DataPortal
{
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  public class LogDataPortalMap : ConfigMapBase
  {
    /// <summary>
    /// Indicates the logDataPortal elements collection
    /// </summary>
    public const string P_logDataPortals = "logDataPortals";
    /// <summary>
    /// Used as section name for getting instances of this type
    /// </summary>
    public const string SECTION_NAME = "logDataPortalSection";

    /// <summary>
    /// Gets/sets the logDataPortals element
    /// </summary>
    [System.Configuration.ConfigurationProperty(LogDataPortalMap.P_logDataPortals)]
    public LogDataPortalConfigCollection ConfigDataPortals
    {
      get { return (LogDataPortalConfigCollection) this[P_logDataPortals]; }
      set { this[P_logDataPortals] = value; }
    }

    /// <summary>
    /// Gets the singleton instance of this configuration section's type
    /// </summary>
    private static LogDataPortalMap Instance
    {
      get
      {
        // When cached instances are not allowed, the section is re-read on every access, so config
        // changes are picked up.
        if((_Instance == null) || !FrameworkBase.Config.ConfigMapBase.AllowCachedInstance)
          _Instance = (LogDataPortalMap)FrameworkBase.Config.ConfigMapBase.InstanceGet(SECTION_NAME);
        return _Instance;
      }
    }

    /// <summary>
    /// Clears the cached singleton instance
    /// </summary>
    public void Clear()
    {
      // The field is static, so calling this on any instance drops the cache for all callers; the
      // next access reloads the section.
      _Instance = null;
    }

    /// <summary>
    /// Gets/sets the logDataPortals collection
    /// </summary>
    public static LogDataPortalConfigCollection DataPortals
    {
      // Both accessors go through Instance, which may reload the section first.
      get { return Instance.ConfigDataPortals; }
      set { Instance.ConfigDataPortals = value; }
    }

    private static LogDataPortalMap _Instance;
  }
}
