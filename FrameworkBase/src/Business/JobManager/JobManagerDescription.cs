/*
 * Configuration element that describes a job manager: a required id, an isLocal flag that defaults
 * to true, and three non-negative integer intervals. Each property reads and writes the element's
 * indexer by attribute name, so that key must match the name in its ConfigurationProperty
 * attribute.
 */
#region Using Directives

using System.ComponentModel;
using System.Configuration;
using FrameworkBase.Config;
using System.Reflection;

#endregion

namespace FrameworkBase.Business.JobManager
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class JobManagerDescription : ConfigElementBase
	{
		#region Properties

		[IntegerValidator(MinValue = 0), ConfigurationProperty("cleanseInterval", DefaultValue = 60)]
		public int CleanseInterval
		{
			get
			{
				return (int)this["cleanseInterval"];
			}
			set
			{
				this["cleanseInterval"] = value;
			}
		}

		[IntegerValidator(MinValue = 0), ConfigurationProperty("forcedAbortInterval", DefaultValue = 10)]
		public int ForcedAbortInterval
		{
			get
			{
				return (int)this["forcedAbortInterval"];
			}
			set
			{
				this["forcedAbortInterval"] = value;
			}
		}

		[ConfigurationProperty("id", IsRequired = true)]
		public string ID
		{
			get
			{
				return (string)this["id"];
			}
			set
			{
				this["id"] = value;
			}
		}

		[ConfigurationProperty("isLocal", DefaultValue = true)]
		public bool IsLocal
		{
			get
			{
				return (bool)this["isLocal"];
			}
			set
			{
				this["isLocal"] = value;
			}
		}

		/// <summary>
		/// The property name differs from its configuration attribute, jobLeaseTime, and config
		/// files must use the attribute name.
		/// </summary>
		[IntegerValidator(MinValue = 0), ConfigurationProperty("jobLeaseTime", DefaultValue = 20)]
		public int SelfAbortableJobLeaseTime
		{
			get
			{
				return (int)this["jobLeaseTime"];
			}
			set
			{
				this["jobLeaseTime"] = value;
			}
		}

		#endregion Properties
	}
}
