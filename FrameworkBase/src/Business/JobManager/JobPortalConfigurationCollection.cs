/*
 * Holds JobPortalDescription entries read from configuration, keyed by their ID. The configuration
 * system calls CreateNewElement for each entry and GetElementKey to index it, and Add appends one
 * from code.
 */
using System;
using System.Configuration;

namespace FrameworkBase.Business.JobManager
{
    [ConfigurationCollection(typeof (JobPortalDescription))]
    public class JobPortalConfigurationCollection : FrameworkBase.Config.ConfigCollectionBase
    {
        // Constructor
        public JobPortalConfigurationCollection()
        {
        }

        // Methods
        protected override ConfigurationElement CreateNewElement()
        {
            return new JobPortalDescription();
        }

        protected override Object GetElementKey(ConfigurationElement element)
        {
            // This cast means any element that is not a JobPortalDescription throws
            // InvalidCastException.
            return ((JobPortalDescription)element).ID;
        }

        public void Add(JobPortalDescription aDescription)
        {
            BaseAdd(aDescription);
        }
    }
}
