/*
 * Holds the framework's shared constants and a few static helpers. The constants cover setting
 * keys, stored-procedure parameter names, resource keys, SQL error numbers, sentinel values for
 * unset properties, date input masks with matching SQL search templates, and cached Type objects
 * for built-in, exception and attribute types. The three number-type checks compare a given Type
 * against those cached Type fields. Process-wide mutable state is held in the two culture
 * properties and the web application path, which every thread shares. The remoting group name is
 * also shared; it is resolved on first read and then cached.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Web.Services.Protocols;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using FrameworkBase.Log.Attributes;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Net.Sockets;
using System.Management;
using System.ServiceProcess;
using System.Web.Services;

namespace FrameworkBase
{
	/// <summary>
	/// Has only static and constant members. A const value is copied into every assembly that uses
	/// it at compile time, so changing one means rebuilding those assemblies. A static readonly
	/// field is instead read at run time.
	/// </summary>
	public class FrameworkBaseDefs
	{
		public const string ASSEMBLY_COMPANY = "ZalneRix";
		public const string ASSEMBLY_VERSION = "3.9.0.0";
		public const string AUTHENTICATION_TYPE_FORMS = "Forms";
		/// <summary>
		/// A page size of -1 can never be a real row count, which lets it stand apart from any real
		/// page size.
		/// </summary>
		public const int PAGESIZE_ALL_RECORDS_PER_PAGE = -1;
		/// <summary>
		/// SQL Server raises 547 when a statement conflicts with a constraint, for example when
		/// deleting a row that a foreign key still references. These numbers are compared with
		/// SqlException.Number.
		/// </summary>
		public const int SQL_REFERENCED_DELETION_EXCEPTION_NUMBER = 547;
		/// <summary>
		/// RAISERROR with a message string and no message id reports number 50000.
		/// </summary>
		public const int SQL_USER_EXCEPTION_NUMBER = 50000;
		/// <summary>
		/// SQL Server raises 2627 when an insert or update violates a PRIMARY KEY or UNIQUE
		/// constraint.
		/// </summary>
		public const int SQL_UNIQUE_CONSTRAINT_EXCEPTION_NUMBER = 2627;
		public const string SQL_UNIQUE_FIELDS_EXCEPTION_MESSAGE = "#@$ FIELDS ARE NOT UNIQUE $@#:";

		public const string PROP_KEY = "Key";
		public const string PROP_VALUE = "Value";

		public const string TRACE_COMMENT_ERROR = "Exception occured";
		public const string TRACE_COMMENT_ENTER_METHOD = "Entering method";
		public const string TRACE_COMMENT_EXIT_METHOD = "Exiting method";
		public const string TRACESWITCH_DEFAULT_NAME = "Default";
		public const string TRACESWITCH_DEFAULT_DESC = "Default trace switch";
		
		public const int WEEKS_IN_YEAR = 52;

		public const string EMAIL_PARAM_APPLICATION_ERROR = "APPLICATION_ERROR";
		public const string EMAIL_SUBJECT_APPLICATION_ERROR = "SE: Application error";
		
		public const string APPSETTINGS_EMAIL_TEMPLATE_PATH = "EmailTemplatePath";

		/// <summary>
		/// Each resource key's text is identical to its constant name. The lookup string is
		/// therefore the same as the identifier in the RESOURCE_FILE_GENERAL or
		/// RESOURCE_FILE_CUSTOM files.
		/// </summary>
		public const string BusinessObject_ErrorMessage_ErrorSaving = "BusinessObject_ErrorMessage_ErrorSaving";
		public const string BusinessObject_ErrorMessage_MandatoryField = "BusinessObject_ErrorMessage_MandatoryField";
		public const string BusinessObject_ErrorMessage_MandatoryField_ByName = "BusinessObject_ErrorMessage_MandatoryField_ByName";
		public const string BusinessObject_ErrorMessage_UniqueConstraint = "BusinessObject_ErrorMessage_UniqueConstraint";
		public const string BusinessObject_ErrorMessage_UniqueValidation = "BusinessObject_ErrorMessage_UniqueValidation";
		public const string BusinessObject_ErrorMessage_WrongCheckNumber = "BusinessObject_ErrorMessage_WrongCheckNumber";
		public const string BusinessObject_ErrorMessage_WrongCreditCardNumber = "BusinessObject_ErrorMessage_WrongCreditCardNumber";
		public const string BusinessObject_ErrorMessage_WrongCreditCardSecurityNumber = "BusinessObject_ErrorMessage_WrongCreditCardSecurityNumber";
		public const string BusinessObject_ErrorMessage_WrongEMail = "BusinessObject_ErrorMessage_WrongEMail";
		public const string BusinessObject_ErrorMessage_WrongLength = "BusinessObject_ErrorMessage_WrongLength";
		public const string BusinessObject_ErrorMessage_WrongLength_ByName = "BusinessObject_ErrorMessage_WrongLength_ByName";
		public const string BusinessObject_ErrorMessage_WrongPhone = "BusinessObject_ErrorMessage_WrongPhone";
		public const string BusinessObject_ErrorMessage_WrongRange = "BusinessObject_ErrorMessage_WrongRange";
		public const string BusinessObject_ErrorMessage_WrongRange_ByName = "BusinessObject_ErrorMessage_WrongRange_ByName";
		public const string BusinessObject_ErrorMessage_WrongType = "BusinessObject_ErrorMessage_WrongType";
		public const string BusinessObject_ErrorMessage_WrongType_ByName = "BusinessObject_ErrorMessage_WrongType_ByName";
		public const string BusinessObject_ErrorMessage_WrongURL = "BusinessObject_ErrorMessage_WrongURL";
		public const string BusinessObject_ErrorMessage_WrongValue = "BusinessObject_ErrorMessage_WrongValue";
		public const string DateTimeUtils_Quarter_STR = "DateTimeUtils_Quarter_STR";
		public const string DateTimeUtils_Short_Year_STR = "DateTimeUtils_Short_Year_STR";

		public const string RESOURCE_FILE_CUSTOM = "StringsCustom";
		public const string RESOURCE_FILE_GENERAL = "Strings";

		/// <summary>
		/// The names carry the leading @ that SqlClient parameters use, so they must match the
		/// parameter names declared by the stored procedures exactly.
		/// </summary>
		public const string BC_PARAM_ORDER_BY = "@OrderBy";
		public const string BC_PARAM_PAGE_SIZE = "@PageSize";
		public const string BC_PARAM_PAGE_NUMBER = "@PageNumber";
		public const string BC_PARAM_TOTAL_REC_COUNT = "@TotalRecCount";
		public const string BC_PARAM_WHERE = "@Where";
		public const string BC_PARAM_FOREIGN_KEY_ID = "@ForeignKeyId";

		/// <summary>
		/// Decimal, DateTime and Guid have no compile-time constant form for these values, so they
		/// are static readonly rather than const. Each value marks a non-nullable property as
		/// having no value, and a real value equal to one of them cannot be told apart from unset.
		/// </summary>
		public static readonly decimal BC_DECIMAL_PROPERTY_VALUE_NULL = decimal.MinValue;
		public static readonly DateTime BC_DATETIME_PROPERTY_VALUE_NULL = DateTime.MinValue;
		public static readonly Guid BC_GUID_PROPERTY_VALUE_NULL = Guid.Empty;
		/// <summary>
		/// For byte the marker is 0, which is also an ordinary byte value.
		/// </summary>
		public const byte BC_BYTE_PROPERTY_VALUE_NULL = 0;
		/// <summary>
		/// The float and double markers are computed from MinValue at compile time and sit at the
		/// bottom of each type's range.
		/// </summary>
		public const double BC_DOUBLE_PROPERTY_VALUE_NULL = double.MinValue + 12345;
		public const float BC_FLOAT_PROPERTY_VALUE_NULL = float.MinValue + 12345;
		public const int BC_INT_PROPERTY_VALUE_NULL = int.MinValue;
		/// <summary>
		/// Integer division truncates: 9223372036854775807 / 10000 = 922337203685477. This matches
		/// the largest whole amount SQL Server money can hold, since money is an 8-byte integer
		/// scaled by 10000.
		/// </summary>
		public const long MONEY_MAX_VALUE = long.MaxValue / 10000;

		/// <summary>
		/// New objects get negative ids so they never collide with positive database ids.
		/// </summary>
		public const int BO_NEW_ITEM_ID = -1;
		/// <summary>
		/// Worked: -1 - 9 = -10, leaving -2 through -9 between the single new-item id and the start
		/// of the range; -2 is BO_EMPTY_ITEM_ID.
		/// </summary>
		public const int BO_NEW_ITEMS_START_ID = BO_NEW_ITEM_ID - 9;
		public const int BO_EMPTY_ITEM_ID = -2;
		public const string BO_PARAM_ID = "@ID";
		public const string BO_PARAM_INITIALIZATOR_ID = "@InitID";
		public const string BO_PARAM_MESSAGE = "@Caption";
		public const string BO_PROP_ID = "ID";

		public const string SIGN_REQ_FIELD = "*";

		public static readonly System.Version XML_FILE_PROVIDER_VERSION = new Version(1, 0, 0, 0);
		public const string XML_BO_PROP_VERSION = "ObjectVersion";
		public const int XML_BO_VERSION_ZERO = 0;

		public const string APPSETTINGS_CLIENT_FILES_VERSION = "ClientFilesVersion";
		public const string APPSETTINGS_COMPRESSION_LEVEL = "CompressionLevel";
		public const string APPSETTINGS_CONNECTION_STRING = "ProjectDatabaseConnectionString";
		public const string APPSETTINGS_CONNECTION_AUDIT_STRING = "AuditDatabaseConnectionString";
		public const string APPSETTINGS_CSL_DEF_COUNTRY_ID = "CSLDefaultCountryID";
		public const string APPSETTINGS_DATAPORTALREMOTE_URL = "DataPortalRemoteURL";
		public const string APPSETTINGS_RENVAREL_DEF_HEIGHT = "RENVARELDefaultHeight";
		public const string APPSETTINGS_RENVAREL_DEF_MAX_ALLOWED_TEXT_LENGTH = "RENVARELDefaultMaxAllowedTextLength";
		public const string APPSETTINGS_RENVAREL_DEF_WIDTH = "RENVARELDefaultWidth";
		public const string APPSETTINGS_EMAIL_NOTIFICATION_FROM = "EmailNotificationFrom";
		public const string APPSETTINGS_EMAIL_NOTIFICATION_SUPPORT = "EmailSupport";
		public const string APPSETTINGS_EMAIL_NOTIFICATION_TO = "EmailNotificationTo";
		public const string APPSETTINGS_JITTER = "Jitter";
		public const string APPSETTINGS_LIMITATIONS = "Limitations";
		public const string APPSETTINGS_LOGFILE_PATH = "LogFilePath";
		public const string APPSETTINGS_NEW_LINE_DELIMITER = "NewLineDelimiter";
		public const string APPSETTINGS_PROJECT_NAME = "ProjectName";
		public const string APPSETTINGS_SERVER = "Server";
		public const string APPSETTINGS_SESSION_STANDARD = "UseStandardSession";
		public const string APPSETTINGS_SMTP_SERVER = "SmtpServer";
		public const string APPSETTINGS_SUPPORTED_LANGUAGES = "SupportedLanguages";
		public const string APPSETTINGS_TRUSTED_URLS = "TrustedUrls";
		public const string APPSETTINGS_WEBSITE_PHYSICAL_PATH = "WebSitePhysicalPath";

		public const string FORMAT_DECIMAL = "d";

		/// <summary>
		/// The mask and the empty template have the same width: both date forms are 10 characters,
		/// matching DATE_PART_DATE_MAX_LENGTH.
		/// </summary>
		public const string DATE_PART_DATE_EMPTY_TEMPLATE = "  /  /    ";
		public const string DATE_PART_DATE_MASK = "99/99/9999";
		public const int DATE_PART_DATE_MAX_LENGTH = 10;
		public const string DATE_PART_DATE_SQL_TEMPLATE = "yyyyMMdd";
		/// <summary>
		/// {0} is the column, {1} the comparison operator and {2} a date formatted with
		/// DATE_PART_DATE_SQL_TEMPLATE. Casting a datetime to float and flooring it drops the time
		/// of day, so a value of 14:30 on a given day compares equal to that day.
		/// </summary>
		public const string DATE_PART_DATE_SQL_SEARCH_TEMPLATE = "cast(floor(cast({0} as float)) as datetime) {1} '{2}'";
		public const string DATE_PART_TIME_EMPTY_TEMPLATE = "  :   AM";
		public const string DATE_PART_TIME_MASK = "99:99 [AP]M";
		public const int DATE_PART_TIME_MAX_LENGTH = 8;
		/// <summary>
		/// In a .NET DateTime format string, characters that are not format specifiers are copied
		/// as they are. 14:30 formats to the text 14*60+30, which SQL evaluates as 870 minutes past
		/// midnight.
		/// </summary>
		public const string DATE_PART_TIME_SQL_TEMPLATE = "HH*60+mm";
		/// <summary>
		/// Builds the same minutes-past-midnight number from the column, so times compare
		/// regardless of the date part. For example, 2:30 PM gives 14 * 60 + 30 = 870.
		/// </summary>
		public const string DATE_PART_TIME_SQL_SEARCH_TEMPLATE = "datepart(hh, {0}) * 60 + datepart(mi, {0}) {1} {2}";
		public const string DATE_PART_DATETIME_EMPTY_TEMPLATE = "  /  /      :   AM";
		public const string DATE_PART_DATETIME_MASK = "99/99/9999 99:99 [AP]M";
		/// <summary>
		/// 19 is the 10-character date, one space and the 8-character time, as in "12/31/2024 11:59
		/// PM".
		/// </summary>
		public const int DATE_PART_DATETIME_MAX_LENGTH = 19;
		public const string DATE_PART_DATETIME_SQL_TEMPLATE = "yyyyMMdd HH:mm";
		/// <summary>
		/// Compares the full column value directly with a value formatted as yyyyMMdd HH:mm, with
		/// no truncation.
		/// </summary>
		public const string DATE_PART_DATETIME_SQL_SEARCH_TEMPLATE = "{0} {1} '{2}'";

		public const string PR_SID = "SID";

		/// <summary>
		/// A Type object is unique per type within a runtime. Equality tests such as those in
		/// IsNumberType therefore match only the exact type, never a subclass or a Nullable
		/// wrapper.
		/// </summary>
		public static readonly Type TYPE_BOOL = typeof(bool);
		public static readonly Type TYPE_BUSINESS_COLLECTION = typeof(DataPortableBusinessCollection);
		public static readonly Type TYPE_CHAR = typeof(char);
		public static readonly Type TYPE_COMMAND_TYPE = typeof(CommandType);
		public static readonly Type TYPE_ENUM = typeof(System.Enum);
		public static readonly Type TYPE_DATA_PORTAL_DB_TYPE = typeof(DataPortalDbType);
		public static readonly Type TYPE_DATETIME = typeof(DateTime);
		public static readonly Type TYPE_DECIMAL = typeof(decimal);
		public static readonly Type TYPE_INT = typeof(int);
		public static readonly Type TYPE_SHORT = typeof(short);
		public static readonly Type TYPE_LONG = typeof(long);
		public static readonly Type TYPE_FLOAT = typeof(float);
		public static readonly Type TYPE_DOUBLE = typeof(double);
		public static readonly Type TYPE_BYTE = typeof(byte);
		public static readonly Type TYPE_BYTEARRAY = typeof(byte[]);
		public static readonly Type TYPE_GUID = typeof(Guid);
		public static readonly Type TYPE_OBJECT = typeof(System.Object);
		public static readonly Type TYPE_SBYTE = typeof(sbyte);
		public static readonly Type TYPE_STRING = typeof(string);
		public static readonly Type TYPE_STRING_ARRAY = typeof(string[]);
		public static readonly Type TYPE_THREESTATE = typeof(ThreeState);
		public static readonly Type TYPE_ZIPSTRING = typeof(ZipString);

		public static readonly Type TYPE_LogDataPortalAttribute = typeof(LogDataPortalAttribute);
		public static readonly Type TYPE_LogLevel = typeof(LogLevel);

		public static readonly Type TYPE_COMException = typeof(System.Runtime.InteropServices.COMException);
		public static readonly Type TYPE_ConfigurationErrorsException = typeof(ConfigurationErrorsException);
		public static readonly Type TYPE_ExceptionActiveDirectory = typeof(ExceptionActiveDirectory);
		public static readonly Type TYPE_ExceptionConfig = typeof(ExceptionConfig);
		public static readonly Type TYPE_ExceptionWin32 = typeof(ExceptionWin32);
		public static readonly Type TYPE_ExceptionSqlExecuter = typeof(ExceptionSQLExecuter);
		public static readonly Type TYPE_RemotingException = typeof(RemotingException);
		public static readonly Type TYPE_SoapException = typeof(SoapException);
		public static readonly Type TYPE_SocketException = typeof(SocketException);
		public static readonly Type TYPE_SmtpException = typeof(SmtpException);
		public static readonly Type TYPE_SqlException = typeof(SqlException);
		public static readonly Type TYPE_ThreadAbortException = typeof(ThreadAbortException);
		public static readonly Type TYPE_WebException = typeof(WebException);

		public static readonly Type TYPE_ALIAS_ATTRIBUTE = typeof(AliasAttribute);
		public static readonly Type TYPE_ALLOW_NULL_ATTRIBUTE = typeof(AllowNullAttribute);
		public static readonly Type TYPE_AUTO_GENERATED_ATTRIBUTE = typeof(AutoGeneratedAttribute);
		public static readonly Type TYPE_CAPTION_ATTRIBUTE = typeof(CaptionAttribute);
		public static readonly Type TYPE_CAPTION_RESOURCEID_ATTRIBUTE = typeof(CaptionResourceIDAttribute);
		public static readonly Type TYPE_CHILD_COLLECTION_ATTRIBUTE = typeof(ChildCollectionAttribute);
		public static readonly Type TYPE_COMPOSITE_FIELD_ATTRIBUTE = typeof(CompositeFieldAttribute);
		public static readonly Type TYPE_DATA_PORTAL_ATTRIBUTE = typeof(DataPortalAttribute);
		public static readonly Type TYPE_DB_FIELD_ATTRIBUTE = typeof(DBFieldAttribute);
		public static readonly Type TYPE_DB_FIELD_TYPE_ATTRIBUTE = typeof(DBFieldTypeAttribute);
		public static readonly Type TYPE_DB_FOREIGN_KEY_FIELD_ATTRIBUTE = typeof(DBForeignKeyFieldAttribute);
		public static readonly Type TYPE_DB_TABLE_ATTRIBUTE = typeof(DBTableAttribute);
		public static readonly Type TYPE_DEFAULT_NAMESPACE_ATTRIBUTE = typeof(DefaultNamespaceAttribute);
		public static readonly Type TYPE_DEFAULT_VALUE_ATTRIBUTE = typeof(DefaultValueAttribute);
		public static readonly Type TYPE_ENUM_REPRESENTATION_ATTRIBUTE = typeof(EnumRepresentationAttribute);
		public static readonly Type TYPE_JOB_MANAGER_ATTRIBUTE = typeof(JobManagerAttribute);
		public static readonly Type TYPE_JOB_PORTAL_ATTRIBUTE = typeof(JobPortalAttribute);
		public static readonly Type TYPE_NUMBER_RANGE_ATTRIBUTE = typeof(NumberRangeAttribute);
		public static readonly Type TYPE_MAX_LENGTH_ATTRIBUTE = typeof(MaxLengthAttribute);
		public static readonly Type TYPE_REFERENCED_OBJECT_FIELD_ATTRIBUTE = typeof(ReferencedObjectFieldAttribute);
		public static readonly Type TYPE_SERIALIZABLE_ATTRIBUTE = typeof(SerializableAttribute);
		public static readonly Type TYPE_UPDATABLE_ATTRIBUTE = typeof(UpdatableAttribute);
		public static readonly Type TYPE_VALIDATION_INFO_ATTRIBUTE = typeof(ValidationInfoAttribute);
		public static readonly Type TYPE_COUNTRY_STATE_ATTRIBUTE = typeof(CountryStateAttribute);
		public static readonly Type TYPE_XLSCAPTION_ATTRIBUTE = typeof(XlsCaptionAttribute);

		/// <summary>
		/// Both cultures start as InvariantCulture and are independent of the thread's own culture
		/// settings. Whatever one thread assigns is seen by all others.
		/// </summary>
		private static System.Globalization.CultureInfo _CurrentCulture = CultureInfo.InvariantCulture;
		private static System.Globalization.CultureInfo _CurrentUICulture = CultureInfo.InvariantCulture;

		/// <summary>
		/// Checks if specified type is a "number-type" (among kind of system ones)
		/// </summary>
		/// <param name="aType">type to check</param>
		/// <returns>true if specified type is a "number-type"</returns>
		public static bool IsNumberType(Type aType)
		{
			// Matches only the exact types int, byte, short, long, decimal, float and double.
			// sbyte, ushort, uint, ulong, enums and nullable forms such as int? all return false.
			// The result equals IsIntegerNumberType or IsFloatNumberType.
			return
				(aType == TYPE_INT)
				|| (aType == TYPE_BYTE)
				|| (aType == TYPE_SHORT)
				|| (aType == TYPE_LONG)
				|| (aType == TYPE_DECIMAL)
				|| (aType == TYPE_FLOAT)
				|| (aType == TYPE_DOUBLE);
		}

		/// <summary>
		/// Checks if specified type is an "integer-number-type" (among kind of system ones)
		/// </summary>
		/// <param name="aType">type to check</param>
		/// <returns>true if specified type is an "integer-number-type"</returns>
		public static bool IsIntegerNumberType(Type aType)
		{
			// Same exact-match rule as IsNumberType. Unsigned and sbyte types return false even
			// though they hold whole numbers.
			return
				(aType == TYPE_INT)
				|| (aType == TYPE_BYTE)
				|| (aType == TYPE_SHORT)
				|| (aType == TYPE_LONG);
		}

		/// <summary>
		/// Checks if specified type is a "float-number-type" (among kind of system ones)
		/// </summary>
		/// <param name="aType">type to check</param>
		/// <returns>true if specified type is a "float-number-type"</returns>
		public static bool IsFloatNumberType(Type aType)
		{
			// decimal counts as a float-number type here, although it is not a binary
			// floating-point type.
			return
				(aType == TYPE_DECIMAL)
				|| (aType == TYPE_FLOAT)
				|| (aType == TYPE_DOUBLE);
		}

		/// <summary>
		/// The setter does no check, so null can be assigned and is then returned to every caller.
		/// </summary>
		public static System.Globalization.CultureInfo CurrentCulture
		{
			get { return _CurrentCulture; }
			set { _CurrentCulture = value; }
		}

		public static System.Globalization.CultureInfo CurrentUICulture
		{
			get { return _CurrentUICulture; }
			set { _CurrentUICulture = value; }
		}

		private static string _REMOTING_AUTHORIZED_GROUP = null;
		/// <summary>
		/// The WorldSid account name depends on the Windows language, so it is translated at run
		/// time instead of being written as a literal. Translate throws IdentityNotMappedException
		/// when the SID cannot be mapped. In that case the field stays null and the next read tries
		/// again.
		/// </summary>
		public static string REMOTING_AUTHORIZED_GROUP
		{
			get
			{
				if (_REMOTING_AUTHORIZED_GROUP == null)
				{
					SecurityIdentifier lIdentifier = new SecurityIdentifier(
						WellKnownSidType.WorldSid, null);
					_REMOTING_AUTHORIZED_GROUP = lIdentifier.Translate(
						typeof(NTAccount)).ToString();
				}
				return _REMOTING_AUTHORIZED_GROUP;
			}
		}

		/// <summary>
		/// "Full" is the name of the TypeFilterLevel value that lets remoting deserialize all
		/// types.
		/// </summary>
		public const string REMOTING_FILTER_LEVEL = "Full";
		public const string REMOTING_OBJECT_URI = "RemotingServer";
		/// <summary>
		/// A kernel object name starting with Global\ is created in the global namespace, where
		/// processes in every Windows session can see it.
		/// </summary>
		public const string REMOTING_MUTEX_PREFIX = @"Global\";
		public const string REMOTING_NAME = "ipc";

		/// <summary>
		/// 9 is the neutral English language id and 1033 is English (United States).
		/// </summary>
		public const int LCID_EN = 9;
		public const int LCID_EN_US = 1033;

		private static string _WebAppPhysicalPath = null;
		public static string WebAppPhysicalPath
		{
			get { return _WebAppPhysicalPath; }
			// A null or empty value is stored unchanged. Otherwise trailing backslashes are
			// removed and the text is lowercased: "C:\Sites\App\" becomes "c:\sites\app". This
			// keeps comparisons and the bin path consistent.
			set
			{
				_WebAppPhysicalPath = value;
				if (!string.IsNullOrEmpty(_WebAppPhysicalPath))
					_WebAppPhysicalPath = _WebAppPhysicalPath.TrimEnd('\\').ToLower();
			}
		}

		/// <summary>
		/// Returns null until a non-empty path is set. Otherwise it returns the stored path joined
		/// with "bin", for example "c:\sites\app\bin".
		/// </summary>
		public static string WebAppBinPath
		{
			get
			{
				if (string.IsNullOrEmpty(_WebAppPhysicalPath))
					return null;
				else
					return Path.Combine(_WebAppPhysicalPath, "bin");
			}
		}

		public const string AUDIT_ACTION_INSERT = "Insert";
		public const string AUDIT_ACTION_EDIT = "Edit";
		public const string AUDIT_ACTION_DELETE = "Delete";

		/// <summary>
		/// The text stops inside the quoted content type, so it can only match as a fragment within
		/// a longer message.
		/// </summary>
		public const string WEBEXCEPTION_HTML_MESSAGE = "Client found response content type of 'text/html";

	}
}
