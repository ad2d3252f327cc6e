/*
 * A configuration collection of HelpLanguageDescription elements keyed by their LanguageID, edited
 * through add, remove and clear entries.
 */
using System.Configuration;

using FrameworkBase.Config;

namespace FrameworkBase.Help {
	[ConfigurationCollection(typeof(HelpLanguageConfigurationCollection), AddItemName="add", ClearItemsName="clear", RemoveItemName="remove")]		
	public class HelpLanguageConfigurationCollection : ConfigCollectionBase {
		/// <summary>
		/// Passes false so that adding an element whose key is already present raises no error.
		/// </summary>
		protected override void BaseAdd(ConfigurationElement element) {
			BaseAdd(element, false);
		}
		
		protected override ConfigurationElement CreateNewElement() {
			return new HelpLanguageDescription();
		}
		
		protected override object GetElementKey(ConfigurationElement element) {
			return ((HelpLanguageDescription)element).LanguageID;
		}

        public override ConfigurationElementCollectionType CollectionType
		{
			get
			{
				return ConfigurationElementCollectionType.AddRemoveClearMap;
			}
		}
		
	}
}
