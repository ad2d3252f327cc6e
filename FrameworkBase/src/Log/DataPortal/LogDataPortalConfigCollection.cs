/*
 * Configuration collection of log portal descriptions; the configuration system builds each
 * element empty and then finds it by its ID.
 */
using System.Configuration;
using FrameworkBase.Config;

namespace FrameworkBase.Log.DataPortal
{
	/// <summary>
	/// Configuration object which stores the log targets
	/// </summary>
	[ConfigurationCollection(typeof(LogDataPortalDescription))]
	public class LogDataPortalConfigCollection : ConfigCollectionBase
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new LogDataPortalDescription();
		}

		protected override object GetElementKey(ConfigurationElement aElement)
		{
			// The ID is the key the base collection uses to look up, add and remove elements.
			return ((LogDataPortalDescription)aElement).ID;
		}
	}
}
