/*
 * Tests reading configuration. TestConfigMap reads a section of the test's configuration file
 * through ConfigMapBase. TestAppSettings reads typed values with defaults through AppSettingsBase
 * from TestSettingsProvider, which serves values from a static NameValueCollection and stores them
 * back there. The settings test also checks the helpers that build the private settings file path
 * and the shared registry key from company, group, version and product.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using FrameworkBase.AppSettings;
using FrameworkBase.AppSettings.Providers;
using FrameworkBase.Config;
using FrameworkBase.Exceptions;
using NUnit.Framework;

namespace FrameworkBase.Tests
{
	public class TestConfigMap : ConfigMapBase
	{
		[ConfigurationProperty("server")]
		public string Server { get { return (string)this["server"]; } }

		/// <summary>
		/// The default 25 is overridden: the test expects 587, which the configured section
		/// supplies.
		/// </summary>
		[ConfigurationProperty("port", DefaultValue = 25)]
		public int Port { get { return (int)this["port"]; } }

		/// <summary>
		/// InstanceGet hands back the same instance on repeated calls with the same name, as
		/// ConfigMapBase_ReadsSection checks with AreSame.
		/// </summary>
		public static TestConfigMap Get(string aSectionName)
		{
			return (TestConfigMap)InstanceGet(aSectionName);
		}
	}

	public class TestSettingsProvider : AppSettingsProviderBase
	{
		/// <summary>
		/// Holds serialized strings. It is static, so it outlives each settings instance and can be
		/// inspected after Save. Flag holds a value that is not a boolean, so BoolGet falls back to
		/// its default true.
		/// </summary>
		public static readonly NameValueCollection Stored = new NameValueCollection { { "Count", "7" }, { "Mode", "Friday" }, { "Flag", "maybe" } };

		public override string AssemblyCompany { get { return "Company"; } }
		public override string ProductGroupName { get { return "Group"; } }
		public override string ProductShortName { get { return "Product"; } }
		public override string ProductVersion { get { return "1.0"; } }

		public override void Initialize(string aName, NameValueCollection aConfig)
		{
			// A null name becomes the type name.
			base.Initialize(aName ?? GetType().Name, aConfig);
		}

		public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext aContext, SettingsPropertyCollection aProperties)
		{
			SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
			foreach (SettingsProperty property in aProperties)
				values.Add(new SettingsPropertyValue(property) { SerializedValue = Stored[property.Name] });
			return values;
		}

		public override void SetPropertyValues(SettingsContext aContext, SettingsPropertyValueCollection aValues)
		{
			foreach (SettingsPropertyValue value in aValues)
				if (IsUserScopedSetting(value.Property))
					Stored[value.Name] = (string)value.SerializedValue;
		}
	}

	[SettingsProvider(typeof(TestSettingsProvider))]
	public class TestAppSettings : AppSettingsBase
	{
		[UserScopedSetting]
		public string Count { get { return (string)this["Count"]; } set { this["Count"] = value; } }
		/// <summary>
		/// The stored "7" parses to 7; -1 would be used if it did not.
		/// </summary>
		public int CountValue { get { return IntGet("Count", -1); } }

		[ApplicationScopedSetting]
		public string Mode { get { return (string)this["Mode"]; } set { this["Mode"] = value; } }
		/// <summary>
		/// The stored "Friday" parses as DayOfWeek.Friday; Monday is the fallback.
		/// </summary>
		public DayOfWeek ModeValue { get { return (DayOfWeek)EnumGet("Mode", typeof(DayOfWeek), DayOfWeek.Monday); } }

		[UserScopedSetting]
		public string Flag { get { return (string)this["Flag"]; } }
		public bool FlagValue { get { return BoolGet("Flag", true); } }

		[UserScopedSetting]
		public string Title { get { return StringGet("Title", "untitled"); } }

		[UserScopedSetting]
		public StringCollection List { get { return (StringCollection)PropertyInitializedEnsure("List", typeof(StringCollection)); } }
	}

	[TestFixture]
	public class ConfigTests
	{
		[Test]
		public void ConfigMapBase_ReadsSection()
		{
			TestConfigMap map = TestConfigMap.Get("testMap");
			Assert.AreEqual("smtp.example.com", map.Server);
			Assert.AreEqual(587, map.Port);
			Assert.AreSame(map, TestConfigMap.Get("testMap"));
			// ModifiedXmlGet returns the section's XML, server attribute included.
			StringAssert.Contains("server=\"smtp.example.com\"", map.ModifiedXmlGet("testMap"));
		}

		[Test]
		public void ConfigMapBase_BadNameOrSection_Throws()
		{
			// An empty section name is refused with ExceptionFramework.
			Assert.Throws<ExceptionFramework>(() => TestConfigMap.Get(""));
			ExceptionFramework e = Assert.Throws<ExceptionFramework>(() => TestConfigMap.Get("badMap"));
			// A section that fails to load is wrapped, with the ConfigurationErrorsException kept
			// as the inner exception.
			Assert.IsInstanceOf<ConfigurationErrorsException>(e.InnerException);
		}

		[Test]
		public void AppSettings_ReadTypedValuesWithDefaults_SaveUserScoped()
		{
			TestAppSettings settings = new TestAppSettings();
			Assert.AreEqual(7, settings.CountValue);
			Assert.AreEqual(DayOfWeek.Friday, settings.ModeValue);
			Assert.IsTrue(settings.FlagValue);
			Assert.AreEqual("untitled", settings.Title);
			Assert.AreSame(settings.List, settings.List);
			// ApplicationName is built from the group, "v." with the version, and then the
			// product.
			Assert.AreEqual("Group v.1.0 Product", new TestSettingsProvider().ApplicationName);

			settings.Count = "8";
			settings.Mode = "Sunday";
			settings.Save();
			Assert.AreEqual("8", TestSettingsProvider.Stored["Count"]);
			// Mode was set to Sunday but is application scoped, so the store still holds Friday
			// while Count became "8".
			Assert.AreEqual("Friday", TestSettingsProvider.Stored["Mode"]);

			string path = AppSettingsUtils.FilePathPrivateGet("Company", "Group", "1.0", "Product");
			Assert.AreEqual(Path.Combine("Company", "Group", "1.0", "Product", "settings.xml"), path);
			Assert.AreEqual(@"Software\Company\Group\1.0\Settings", AppSettingsUtils.RegKeySharedPathGet("Company", "Group", "1.0"));
		}
	}
}
