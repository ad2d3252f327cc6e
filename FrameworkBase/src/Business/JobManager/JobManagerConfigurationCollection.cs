/*
 * Configuration collection of job manager descriptions. The configuration system creates each
 * element as a JobManagerDescription and keys it by ID, and Add inserts a description through the
 * base collection.
 */
using System.Configuration;
using FrameworkBase.Config;

namespace FrameworkBase.Business.JobManager
{
  /// <summary>
  /// Represent a collection of <see cref="JobManagerDescription"/>
  /// </summary>
  [ConfigurationCollection(typeof(JobManagerDescription))]
  public class JobManagerConfigurationCollection : ConfigCollectionBase
  {
    #region Construct

    protected override ConfigurationElement CreateNewElement()
    {
      return new JobManagerDescription();
    }
    protected override object GetElementKey(ConfigurationElement element)
    {
      return ((JobManagerDescription)element).ID;
    }
    public void Add(JobManagerDescription aJobManager)
    {
      BaseAdd(aJobManager);
    }

    #endregion
  }
}
