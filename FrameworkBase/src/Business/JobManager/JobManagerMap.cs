using System.Configuration;
using System.Reflection;

namespace FrameworkBase.Business.JobManager
{
  /// <summary>
  /// Get the job portals that must be exposed as Web services and/or actives for call Http Remoting = Tcp
  /// </summary>
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  public class JobManagerMap : FrameworkBase.Config.ConfigMapBase
  {
    private const string P_jobManagers = "jobManagers";

    /// <summary>
    /// Config section name
    /// </summary>
    public const string SECTION_NAME = "jobManagerSection";

    private static JobManagerMap _Instance;

    #region Static Constructors

    /// <summary>
    /// Clear cached config
    /// </summary>
    public static void Clear()
    {
      // The next access to Instance reloads the section from configuration.
      _Instance = null;
    }

    #endregion


    #region Propiedades

    /// <summary>
		/// Set Job managers
		/// </summary>
		/// <param name="aJobManagers">Jobs</param>
    public void JobManagersSet(JobManagerConfigurationCollection aJobManagers)
    {
      // Writes the same configuration key that ConfigJobManagers reads.
      this[P_jobManagers] = aJobManagers;
    }

    #region PublicStaticMembers

    /// <summary>
		/// JobManagers
    /// </summary>
    [ConfigurationProperty(P_jobManagers)]
    private JobManagerConfigurationCollection ConfigJobManagers
    {
      set { this[P_jobManagers] = value; }
      get { return (JobManagerConfigurationCollection)this[P_jobManagers]; }
    }

    /// <summary>
		/// Instance obtaine from config file
    /// </summary>
    private static JobManagerMap Instance
    {
      get
      {
        // The cached instance is reused only while AllowCachedInstance is true; otherwise the
        // section is fetched again on every access.
        if (_Instance == null || !AllowCachedInstance)
          _Instance = (JobManagerMap)InstanceGet(SECTION_NAME);

        return _Instance;
      }
    }


    /// <summary>
		/// JobManagers
    /// </summary>
		public static JobManagerConfigurationCollection JobManagers
    {
      set { Instance.ConfigJobManagers = value; }
      get { return Instance.ConfigJobManagers; }
    }
    #endregion

    #endregion
  }
}
