using System.Configuration;
using FrameworkBase.Config;

namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// Data portal config file
	/// </summary>
	[ConfigurationCollection(typeof(DataPortalDescription))]
	public class DataPortalConfigCollection : ConfigCollectionBase
	{
		/// <summary>
		/// Create New element
		/// </summary>
		/// <returns>New data portal description</returns>
		protected override ConfigurationElement CreateNewElement()
		{
			return new DataPortalDescription();
		}

		/// <summary>
		/// Retrieve element key
		/// </summary>
		/// <param name="aElement">Element to get key from</param>
		/// <returns>element key</returns>
		protected override object GetElementKey(ConfigurationElement aElement)
		{
			// ID is the key the collection uses to find, replace and remove descriptions, so each
			// description needs its own ID.
			return ((DataPortalDescription)aElement).ID;
		}
	}
}
