/*
 * Tests SettingsObjectBase through MailSettings, whose properties are named values with
 * DefaultValue attributes. It covers defaults, dirty tracking, Save and Load through XML text,
 * XmlSerializer round trips both as root and as a member, and lenient loading. LoginSettings shows
 * that an internal property of a subclass still gets its default. MailHolder places a field after
 * the settings to check that it still reads back once the settings element has been consumed.
 */
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using FrameworkBase.Business.Settings;
using NUnit.Framework;

namespace FrameworkBase.Tests
{
	[TestFixture]
	public class SettingsObjectTests
	{
		public class MailSettings : SettingsObjectBase
		{
			/// <summary>
			/// Each accessor reads and writes under the same name as its PropertyName attribute.
			/// DefaultValue supplies what the getter returns before any value is set.
			/// </summary>
			[PropertyName("Server"), DefaultValue("localhost")]
			public string Server { get { return PropertyValueGet<string>("Server"); } set { PropertyValueSet("Server", value); } }

			[PropertyName("Port"), DefaultValue(25)]
			public int Port { get { return PropertyValueGet<int>("Port"); } set { PropertyValueSet("Port", value); } }

			[PropertyName("Ssl"), DefaultValue(false)]
			public bool Ssl { get { return PropertyValueGet<bool>("Ssl"); } set { PropertyValueSet("Ssl", value); } }
		}

		public class LoginSettings : MailSettings
		{
			[PropertyName("Login"), DefaultValue("anonymous")]
			internal string Login { get { return PropertyValueGet<string>("Login"); } set { PropertyValueSet("Login", value); } }
		}

		public class MailHolder
		{
			public MailSettings Mail;
			public string Name;
		}

		[Test]
		public void Defaults_Dirty_SaveAndLoad()
		{
			MailSettings settings = new MailSettings();
			Assert.AreEqual("localhost", settings.Server);
			Assert.AreEqual(25, settings.Port);
			// A fresh object whose values all come from defaults does not count as changed.
			Assert.IsFalse(settings.IsDirty);
			Assert.AreEqual("anonymous", new LoginSettings().Login);

			settings.Port = 587;
			settings.Ssl = true;
			Assert.IsTrue(settings.IsDirty);
			// Save returns the XML and makes the current values the saved state, which clears
			// IsDirty without changing any value.
			string xml = settings.Save();
			Assert.IsFalse(settings.IsDirty);
			Assert.AreEqual(587, settings.Port);

			MailSettings loaded = new MailSettings();
			loaded.Load(xml);
			Assert.AreEqual(587, loaded.Port);
			Assert.IsTrue(loaded.Ssl);
			Assert.AreEqual("localhost", loaded.Server);
			Assert.IsFalse(loaded.IsDirty);
			// Loading and then saving gives identical XML, so Load marks nothing dirty and the
			// unset Server keeps its default.
			Assert.AreEqual(xml, loaded.Save());

			// After null is saved as Server's value, assigning a real value must still count as a
			// change and read back unchanged.
			loaded.Server = null;
			loaded.Save();
			loaded.Server = "smtp.example.com";
			Assert.IsTrue(loaded.IsDirty);
			Assert.AreEqual("smtp.example.com", loaded.Server);
		}

		[Test]
		public void XmlSerializer_RoundTripsAsRootAndMember()
		{
			MailSettings settings = new MailSettings();
			settings.Port = 587;
			StringWriter writer = new StringWriter();
			new XmlSerializer(typeof(MailSettings)).Serialize(writer, settings);
			MailSettings loaded = (MailSettings)new XmlSerializer(typeof(MailSettings)).Deserialize(new StringReader(writer.ToString()));
			Assert.AreEqual(587, loaded.Port);

			MailHolder holder = new MailHolder { Mail = new MailSettings(), Name = "after" };
			holder.Mail.Ssl = true;
			writer = new StringWriter();
			new XmlSerializer(typeof(MailHolder)).Serialize(writer, holder);
			MailHolder loadedHolder = (MailHolder)new XmlSerializer(typeof(MailHolder)).Deserialize(new StringReader(writer.ToString()));
			Assert.IsTrue(loadedHolder.Mail.Ssl);
			Assert.AreEqual("after", loadedHolder.Name);
		}

		[Test]
		public void Load_SkipsUnknownElements_EmptyElementClears_SameValueIsNotDirty()
		{
			MailSettings settings = new MailSettings();
			// Load skips unknown elements, even ones with attributes and children or after the
			// known ones. An empty Server element sets an empty string, not the default.
			settings.Load("<Settings Version=\"1\"><Unknown a=\"1\"><Child/></Unknown><Port>2525</Port><Server/><Other/></Settings>");
			Assert.AreEqual(2525, settings.Port);
			Assert.AreEqual("", settings.Server);

			// Assigning the value already held leaves IsDirty false; only a different value such
			// as 26 sets it.
			settings.Port = 2525;
			Assert.IsFalse(settings.IsDirty);
			settings.Port = 26;
			Assert.IsTrue(settings.IsDirty);
		}
	}
}
