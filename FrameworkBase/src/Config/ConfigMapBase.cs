using System;
using System.Configuration;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
namespace FrameworkBase.Config
{
	public class ConfigMapBase : ConfigurationSection
	{
		public ConfigMapBase()
		{
		}

		/// <summary>
		/// Loads a section once and caches it under the hash code of its name. The check and the
		/// add run under one lock, so concurrent callers share a single instance.
		/// </summary>
		protected static ConfigMapBase InstanceGet(string aSectionName)
		{
			lock(_syncRoot)
			{
				if(String.IsNullOrEmpty(aSectionName))
					throw new ExceptionFramework("Invalid 'aSectionName' parameter value.", ExceptionKind.ekDeveloper);
				try
				{
					int key = aSectionName.GetHashCode();
					if(_maps.Contains(key) == true)
						return (ConfigMapBase) _maps[key];
					ConfigMapBase result = (ConfigMapBase) ConfigurationManager.GetSection(aSectionName);
					_maps.Add(key, result);
					return result;
				}
				catch(ConfigurationErrorsException exception)
				{
					throw new ExceptionFramework(ExceptionUtils.ConfigExceptionFormat(exception), exception);
				}
			}
		}
		/// <summary>
		/// Clears the cache, then loads the sections from the mapped file. A null or empty list
		/// returns null and leaves the cache untouched. With SuppressSectionErrors set, the first
		/// failing section stops the loading and later sections stay uncached.
		/// </summary>
		public static Configuration MappedSectionsCreatedEnsure(ExeConfigurationFileMap aFileMap, params string[] aSections)
		{
			if((aSections == null) || aSections.Length <= 0)
				return null;
			lock(_syncRoot)
			{
				_maps.Clear();
				Configuration result = ConfigurationManager.OpenMappedExeConfiguration(aFileMap, ConfigurationUserLevel.None);
				foreach(string sectionName in aSections)
				{
					int key = sectionName.GetHashCode();
					if(_maps.Contains(key) == false)
						try
						{
							_maps.Add(key, result.GetSection(sectionName));
						}
						catch
						{
							if(!_SuppressSectionErrors)
								throw;
							return result;
						}
				}
				return result;
			}
		}

		/// <summary>
		/// Clears the cache and reloads the named sections. Null does nothing, and an empty array
		/// only clears the cache. Section errors are not caught here.
		/// </summary>
		public static void SectionsCreatedEnsure(params string[] aSections)
		{
			if(aSections != null)
				lock(_syncRoot)
				{
					_maps.Clear();
					foreach(string key in aSections)
					{
						int hashCodeKey = key.GetHashCode();
						if(_maps.Contains(hashCodeKey) == false)
							_maps.Add(hashCodeKey, ConfigurationManager.GetSection(key));
					}
				}
		}

		public string ModifiedXmlGet(string aSectionName)
		{
			// Full mode writes every property, not only the modified ones.
			return SerializeSection(null, aSectionName, ConfigurationSaveMode.Full);
		}

		/// <summary>
		/// Indicates if config values are cached and the same instance is reused.
		/// Defaul value is to not use cached.
		/// </summary>
		public static bool AllowCachedInstance
		{
			get => _AllowCachedInstance;
			set => _AllowCachedInstance = value;
		}

		/// <summary>
		/// Set to false to avoid one "validation" cycle on systems where custom code
		/// execution is not allowed (SqlCLR)
		/// </summary>
		public static bool AllowPostDeserializeActions
		{
			get => _AllowPostDeserializeActions;
			set => _AllowPostDeserializeActions = value;
		}
		///  <summary>
		/// Indicates if top level sections and property errors are suppressed on deserialization.
		/// </summary>
		public static bool SuppressSectionErrors
		{
			get => _SuppressSectionErrors;
			set => _SuppressSectionErrors = value;
		}

		private static bool _AllowCachedInstance = false;

		private static bool _AllowPostDeserializeActions = true;

		/// <summary>
		/// Maps section names to their config sections
		/// </summary>
		private static KeyValueCollectionEx _maps = new KeyValueCollectionEx();

		private static bool _SuppressSectionErrors = false;
		/// <summary>
		/// Object used as syncronizer for static synchronizations
		/// </summary>
		private static readonly object _syncRoot = new object();
	}
}
