/*
 * Loads every setting from the program's own .config in the constructor, so each new instance
 * reflects what is on disk. The wizard pages edit the properties. Validate reports the first bad
 * address or port against the SMTP step, and Save rewrites the same keys and section in Modified
 * mode. Authentication is not stored itself: on load it is derived from a non-empty user name, and
 * on save it decides whether the login and password are written or blanked.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Configuration;
using System.Reflection;
using FormsFramework.Windows.Forms.Wizards;
using FrameworkBase;
using FrameworkBase.Utils;

namespace SmtpConfigurator
{
	/// <summary>
	/// The SMTP settings the wizard edits: read from the program's .config when created, written back on Finish.
	/// Server, sender, recipients and the support and log options are appSettings; port and credentials go to
	/// system.net/mailSettings/smtp, where SmtpClient reads them.
	/// </summary>
	public class WizardState : WizardStateBO
	{
		#region Constants

		public const string APPSETTINGS_SEND_LOG = "SendLog";
		private const string SECTION_SMTP = "system.net/mailSettings/smtp";

		#endregion

		#region Fields

		private string _SmtpServer;
		private string _Port;
		private string _From;
		private List<string> _To = new List<string>();
		private bool _Authentication;
		private string _Login;
		private string _Password;
		private bool _IncludeSupportTeam;
		private bool _SendLog;

		#endregion

		#region Constructor

		public WizardState()
		{
			Configuration configuration = ConfigurationOpen();
			KeyValueConfigurationCollection settings = configuration.AppSettings.Settings;
			_SmtpServer = ValueGet(settings, FrameworkBaseDefs.APPSETTINGS_SMTP_SERVER);
			_From = ValueGet(settings, FrameworkBaseDefs.APPSETTINGS_EMAIL_NOTIFICATION_FROM);
			// Recipients are stored as one ';'-joined value, and empty parts are dropped, so
			// "a;;b" gives two entries.
			_To.AddRange(ValueGet(settings, FrameworkBaseDefs.APPSETTINGS_EMAIL_NOTIFICATION_TO).Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries));
			// A missing or unparsable value leaves the flag false, because TryParse outputs false
			// on failure.
			bool.TryParse(ValueGet(settings, FrameworkBaseDefs.APPSETTINGS_EMAIL_NOTIFICATION_SUPPORT), out _IncludeSupportTeam);
			bool.TryParse(ValueGet(settings, APPSETTINGS_SEND_LOG), out _SendLog);

			// SmtpSection supplies defaults when the section is absent, so an empty .config yields
			// port 25 and no credentials.
			SmtpNetworkElement network = ((SmtpSection)configuration.GetSection(SECTION_SMTP)).Network;
			_Port = network.Port.ToString();
			_Login = network.UserName ?? string.Empty;
			_Password = network.Password ?? string.Empty;
			// An empty user name loads as no authentication.
			_Authentication = _Login.Length > 0;
		}
		#endregion

		#region Properties

		protected override Assembly ResourceAssembly
		{
			get { return typeof(WizardState).Assembly; }
		}

		public string SmtpServer { get { return _SmtpServer; } set { _SmtpServer = value; } }

		public string Port { get { return _Port; } set { _Port = value; } }

		public string From { get { return _From; } set { _From = value; } }

		public List<string> To { get { return _To; } }

		public bool Authentication { get { return _Authentication; } set { _Authentication = value; } }

		public string Login { get { return _Login; } set { _Login = value; } }

		public string Password { get { return _Password; } set { _Password = value; } }

		public bool IncludeSupportTeam { get { return _IncludeSupportTeam; } set { _IncludeSupportTeam = value; } }

		public bool SendLog { get { return _SendLog; } set { _SendLog = value; } }

		#endregion

		#region Methods

		/// <summary>
		/// Opens the .config of this program (SmtpConfigurator.exe.config beside the exe).
		/// </summary>
		private static Configuration ConfigurationOpen()
		{
			return ConfigurationManager.OpenExeConfiguration(typeof(WizardState).Assembly.Location);
		}

		private static string ValueGet(KeyValueConfigurationCollection aSettings, string aKey)
		{
			KeyValueConfigurationElement element = aSettings[aKey];
			// Missing keys read as empty strings, never null.
			return element == null ? string.Empty : element.Value;
		}

		private static void ValueSet(KeyValueConfigurationCollection aSettings, string aKey, string aValue)
		{
			// Remove then Add replaces any existing value under the key.
			aSettings.Remove(aKey);
			aSettings.Add(aKey, aValue);
		}

		/// <summary>
		/// The sender and every recipient must be e-mail addresses, the port a number in 1..65535.
		/// </summary>
		public override void Validate()
		{
			// Errors are filed under the SMTP step's name.
			string key = WizardStep.StepSmtp.ToString();
			string wrong = StringUtils.EmailValidate(_From) ? _To.Find(aTo => !StringUtils.EmailValidate(aTo)) : _From ?? string.Empty;
			int port;
			// Only one error is added: the port is checked only when every address is valid.
			if (wrong != null)
				ErrorAdd(key, "Error_Email", wrong);
			else if (!int.TryParse(_Port, out port) || port < 1 || port > IPEndPoint.MaxPort)
				ErrorAdd(key, "Error_Port", _Port);
		}

		public override void Save()
		{
			Configuration configuration = ConfigurationOpen();
			KeyValueConfigurationCollection settings = configuration.AppSettings.Settings;
			ValueSet(settings, FrameworkBaseDefs.APPSETTINGS_SMTP_SERVER, _SmtpServer);
			ValueSet(settings, FrameworkBaseDefs.APPSETTINGS_EMAIL_NOTIFICATION_FROM, _From);
			ValueSet(settings, FrameworkBaseDefs.APPSETTINGS_EMAIL_NOTIFICATION_TO, string.Join(";", _To));
			ValueSet(settings, FrameworkBaseDefs.APPSETTINGS_EMAIL_NOTIFICATION_SUPPORT, _IncludeSupportTeam.ToString());
			ValueSet(settings, APPSETTINGS_SEND_LOG, _SendLog.ToString());

			SmtpNetworkElement network = ((SmtpSection)configuration.GetSection(SECTION_SMTP)).Network;
			// int.Parse needs a numeric port and throws on anything else.
			network.Port = int.Parse(_Port);
			// Without authentication, the credentials are blanked in the file even if Login still
			// holds text.
			network.UserName = _Authentication ? _Login : string.Empty;
			network.Password = _Authentication ? _Password : string.Empty;
			// Modified mode writes back only the settings that changed.
			configuration.Save(ConfigurationSaveMode.Modified);
		}
		#endregion
	}
}
