/*
 * Gives the library typed access to its localized text: each static property looks up one fixed
 * key in the embedded string table FrameworkBase.Strings through one shared ResourceManager. The
 * manager is created on first use and then cached. Every lookup passes the static Culture, which
 * stays null unless it is set, so by default the calling thread's UI culture picks the language.
 * The keys cover business-object validation messages, date labels, captions named after enum
 * members, and messages for web and XML provider errors.
 */
namespace FrameworkBase
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// DebuggerNonUserCode lets the debugger step over these accessors. The class is internal, so
    /// only code in this assembly reads the strings.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Strings
    {
        /// <summary>
        /// Cached manager shared by every property; it is null only until the first lookup.
        /// </summary>
        private static ResourceManager resourceMan;
        /// <summary>
        /// Null by default, which makes GetString use the CurrentUICulture of the calling thread at
        /// each lookup.
        /// </summary>
        private static CultureInfo resourceCulture;

        /// <summary>
        /// All members are static, so no instance is needed for any lookup.
        /// </summary>
        internal Strings()
        {
        }

        /// <summary>
        /// Advanced browsability hides the member from default IntelliSense lists but does not
        /// restrict access.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created lazily without a lock. Concurrent first reads may each build a manager
                // and the last store wins, but all of them read the same embedded resources.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the name of the embedded resource in this assembly.
                    // If it does not, the first GetString call throws
                    // MissingManifestResourceException; this constructor does not throw.
                    ResourceManager manager = new ResourceManager("FrameworkBase.Strings", typeof(Strings).Assembly);
                    resourceMan = manager;
                }
                // Returns the cached manager, which is never replaced once created because the
                // property has no setter.
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                // Returns the override as it was set, possibly null; no default culture is put in
                // its place here.
                return resourceCulture;
            }
            // The field is static, so a value set here applies to lookups on every thread, not
            // only the one that set it. Setting null goes back to each thread's own UI culture.
            set
            {
                resourceCulture = value;
            }
        }

        internal static string BusinessObject_ErrorMessage_ErrorSaving
        {
            get
            {
                // GetString falls back through the parent cultures to the neutral resources and
                // returns null when the key is in none of them, so callers can receive null.
                return ResourceManager.GetString("BusinessObject_ErrorMessage_ErrorSaving", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_MandatoryField
        {
            get
            {
                // No result is cached per key: each read of a property asks the ResourceManager
                // again, and the ResourceManager keeps its own resource set per culture.
                return ResourceManager.GetString("BusinessObject_ErrorMessage_MandatoryField", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_MandatoryField_ByName
        {
            get
            {
                // The _ByName keys are separate entries from their plain counterparts, so changing
                // one text leaves the other unchanged.
                return ResourceManager.GetString("BusinessObject_ErrorMessage_MandatoryField_ByName", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_UniqueConstraint
        {
            get
            {
                // A key literal must match the table entry exactly. GetString matches names
                // case-sensitively by default, so a typo gives null, not an exception.
                return ResourceManager.GetString("BusinessObject_ErrorMessage_UniqueConstraint", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_UniqueValidation
        {
            get
            {
                return ResourceManager.GetString("BusinessObject_ErrorMessage_UniqueValidation", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_WrongCheckNumber
        {
            get
            {
                return ResourceManager.GetString("BusinessObject_ErrorMessage_WrongCheckNumber", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_WrongCreditCardNumber
        {
            get
            {
                // Every accessor follows the same pattern. To add a text, add an entry to the
                // resource table and a property here whose string literal equals the entry name.
                return ResourceManager.GetString("BusinessObject_ErrorMessage_WrongCreditCardNumber", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_WrongCreditCardSecurityNumber
        {
            get
            {
                return ResourceManager.GetString("BusinessObject_ErrorMessage_WrongCreditCardSecurityNumber", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_WrongEMail
        {
            get
            {
                return ResourceManager.GetString("BusinessObject_ErrorMessage_WrongEMail", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_WrongLength
        {
            get
            {
                return ResourceManager.GetString("BusinessObject_ErrorMessage_WrongLength", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_WrongLength_ByName
        {
            get
            {
                return ResourceManager.GetString("BusinessObject_ErrorMessage_WrongLength_ByName", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_WrongPhone
        {
            get
            {
                return ResourceManager.GetString("BusinessObject_ErrorMessage_WrongPhone", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_WrongRange
        {
            get
            {
                // Example: when Culture is null and the thread's UI culture is fr-FR, the lookup
                // tries fr-FR, then fr, then the neutral table.
                return ResourceManager.GetString("BusinessObject_ErrorMessage_WrongRange", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_WrongRange_ByName
        {
            get
            {
                return ResourceManager.GetString("BusinessObject_ErrorMessage_WrongRange_ByName", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_WrongType
        {
            get
            {
                return ResourceManager.GetString("BusinessObject_ErrorMessage_WrongType", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_WrongType_ByName
        {
            get
            {
                return ResourceManager.GetString("BusinessObject_ErrorMessage_WrongType_ByName", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_WrongURL
        {
            get
            {
                return ResourceManager.GetString("BusinessObject_ErrorMessage_WrongURL", resourceCulture);
            }
        }

        internal static string BusinessObject_ErrorMessage_WrongValue
        {
            get
            {
                // WrongValue is a general message key, separate from the more specific WrongType,
                // WrongRange and WrongLength keys above.
                return ResourceManager.GetString("BusinessObject_ErrorMessage_WrongValue", resourceCulture);
            }
        }

        internal static string DateTimeUtils_Quarter_STR
        {
            get
            {
                // The culture is resolved at every read, so a string already returned keeps its
                // language even if the thread's UI culture changes later.
                return ResourceManager.GetString("DateTimeUtils_Quarter_STR", resourceCulture);
            }
        }

        internal static string DateTimeUtils_Short_Year_STR
        {
            get
            {
                return ResourceManager.GetString("DateTimeUtils_Short_Year_STR", resourceCulture);
            }
        }

        internal static string Enum_CompressionLevel_clBest
        {
            get
            {
                // Keys follow the pattern Enum_, type name, member name. Nothing in this class
                // builds these keys at run time, so a new name needs both a table entry and a
                // property here.
                return ResourceManager.GetString("Enum_CompressionLevel_clBest", resourceCulture);
            }
        }

        internal static string Enum_CompressionLevel_clFast
        {
            get
            {
                return ResourceManager.GetString("Enum_CompressionLevel_clFast", resourceCulture);
            }
        }

        internal static string Enum_CompressionLevel_clNone
        {
            get
            {
                return ResourceManager.GetString("Enum_CompressionLevel_clNone", resourceCulture);
            }
        }

        internal static string Enum_CompressionLevel_clNormal
        {
            get
            {
                return ResourceManager.GetString("Enum_CompressionLevel_clNormal", resourceCulture);
            }
        }

        internal static string Enum_CompressionLevel_clStore
        {
            get
            {
                return ResourceManager.GetString("Enum_CompressionLevel_clStore", resourceCulture);
            }
        }

        internal static string Enum_DayOfWeek_Friday
        {
            get
            {
                // The seven day keys carry the names of the System.DayOfWeek members, listed
                // alphabetically rather than in week order.
                return ResourceManager.GetString("Enum_DayOfWeek_Friday", resourceCulture);
            }
        }

        internal static string Enum_DayOfWeek_Monday
        {
            get
            {
                return ResourceManager.GetString("Enum_DayOfWeek_Monday", resourceCulture);
            }
        }

        internal static string Enum_DayOfWeek_Saturday
        {
            get
            {
                return ResourceManager.GetString("Enum_DayOfWeek_Saturday", resourceCulture);
            }
        }

        internal static string Enum_DayOfWeek_Sunday
        {
            get
            {
                return ResourceManager.GetString("Enum_DayOfWeek_Sunday", resourceCulture);
            }
        }

        internal static string Enum_DayOfWeek_Thursday
        {
            get
            {
                return ResourceManager.GetString("Enum_DayOfWeek_Thursday", resourceCulture);
            }
        }

        internal static string Enum_DayOfWeek_Tuesday
        {
            get
            {
                return ResourceManager.GetString("Enum_DayOfWeek_Tuesday", resourceCulture);
            }
        }

        internal static string Enum_DayOfWeek_Wednesday
        {
            get
            {
                return ResourceManager.GetString("Enum_DayOfWeek_Wednesday", resourceCulture);
            }
        }

        internal static string Enum_LogLevel_Debug
        {
            get
            {
                // Log level captions. These properties return text only and map to no values, so
                // ordering or severity is not expressed here.
                return ResourceManager.GetString("Enum_LogLevel_Debug", resourceCulture);
            }
        }

        internal static string Enum_LogLevel_Error
        {
            get
            {
                return ResourceManager.GetString("Enum_LogLevel_Error", resourceCulture);
            }
        }

        internal static string Enum_LogLevel_Fatal
        {
            get
            {
                return ResourceManager.GetString("Enum_LogLevel_Fatal", resourceCulture);
            }
        }

        internal static string Enum_LogLevel_Info
        {
            get
            {
                return ResourceManager.GetString("Enum_LogLevel_Info", resourceCulture);
            }
        }

        internal static string Enum_LogLevel_Warning
        {
            get
            {
                return ResourceManager.GetString("Enum_LogLevel_Warning", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_ConnectFailure
        {
            get
            {
                // Each WebExceptionStatus key is named after a member of
                // System.Net.WebExceptionStatus, giving a readable caption for that status.
                return ResourceManager.GetString("Enum_WebExceptionStatus_ConnectFailure", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_ConnectionClosed
        {
            get
            {
                return ResourceManager.GetString("Enum_WebExceptionStatus_ConnectionClosed", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_KeepAliveFailure
        {
            get
            {
                return ResourceManager.GetString("Enum_WebExceptionStatus_KeepAliveFailure", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_MessageLengthLimitExceeded
        {
            get
            {
                return ResourceManager.GetString("Enum_WebExceptionStatus_MessageLengthLimitExceeded", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_NameResolutionFailure
        {
            get
            {
                return ResourceManager.GetString("Enum_WebExceptionStatus_NameResolutionFailure", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_Pending
        {
            get
            {
                return ResourceManager.GetString("Enum_WebExceptionStatus_Pending", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_PipelineFailure
        {
            get
            {
                return ResourceManager.GetString("Enum_WebExceptionStatus_PipelineFailure", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_ProtocolError
        {
            get
            {
                // A missing entry returns null, so code that shows a caption should allow for
                // null.
                return ResourceManager.GetString("Enum_WebExceptionStatus_ProtocolError", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_ProxyNameResolutionFailure
        {
            get
            {
                return ResourceManager.GetString("Enum_WebExceptionStatus_ProxyNameResolutionFailure", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_ReceiveFailure
        {
            get
            {
                return ResourceManager.GetString("Enum_WebExceptionStatus_ReceiveFailure", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_RequestCanceled
        {
            get
            {
                return ResourceManager.GetString("Enum_WebExceptionStatus_RequestCanceled", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_SecureChannelFailure
        {
            get
            {
                // The order of the properties has no effect on lookups; each key is resolved on
                // its own.
                return ResourceManager.GetString("Enum_WebExceptionStatus_SecureChannelFailure", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_SendFailure
        {
            get
            {
                return ResourceManager.GetString("Enum_WebExceptionStatus_SendFailure", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_ServerProtocolViolation
        {
            get
            {
                return ResourceManager.GetString("Enum_WebExceptionStatus_ServerProtocolViolation", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_Success
        {
            get
            {
                // Success has its own caption, so a status text can be shown even when no failure
                // occurred.
                return ResourceManager.GetString("Enum_WebExceptionStatus_Success", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_Timeout
        {
            get
            {
                return ResourceManager.GetString("Enum_WebExceptionStatus_Timeout", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_TrustFailure
        {
            get
            {
                return ResourceManager.GetString("Enum_WebExceptionStatus_TrustFailure", resourceCulture);
            }
        }

        internal static string Enum_WebExceptionStatus_UnknownError
        {
            get
            {
                // UnknownError is a separate entry. This class does not fall back to it
                // automatically for statuses that have no key.
                return ResourceManager.GetString("Enum_WebExceptionStatus_UnknownError", resourceCulture);
            }
        }

        internal static string ExceptionUtils_OtherMessages
        {
            get
            {
                // The text is returned as stored; if it has placeholders, callers fill them, not
                // this class.
                return ResourceManager.GetString("ExceptionUtils_OtherMessages", resourceCulture);
            }
        }

        internal static string ExceptionXmlBusinessObject_ErrorNewerVersion
        {
            get
            {
                // The three ExceptionXmlBusinessObject keys and the four ExceptionXmlFileProvider
                // keys are separate texts. They are read through the same shared manager and
                // culture as all the others.
                return ResourceManager.GetString("ExceptionXmlBusinessObject_ErrorNewerVersion", resourceCulture);
            }
        }

        internal static string ExceptionXmlBusinessObject_ErrorUnknow
        {
            get
            {
                return ResourceManager.GetString("ExceptionXmlBusinessObject_ErrorUnknow", resourceCulture);
            }
        }

        internal static string ExceptionXmlBusinessObject_ErrorXml
        {
            get
            {
                return ResourceManager.GetString("ExceptionXmlBusinessObject_ErrorXml", resourceCulture);
            }
        }

        internal static string ExceptionXmlFileProvider_ErrorFilePath
        {
            get
            {
                return ResourceManager.GetString("ExceptionXmlFileProvider_ErrorFilePath", resourceCulture);
            }
        }

        internal static string ExceptionXmlFileProvider_ErrorIO
        {
            get
            {
                return ResourceManager.GetString("ExceptionXmlFileProvider_ErrorIO", resourceCulture);
            }
        }

        internal static string ExceptionXmlFileProvider_ErrorSecurity
        {
            get
            {
                return ResourceManager.GetString("ExceptionXmlFileProvider_ErrorSecurity", resourceCulture);
            }
        }

        internal static string ExceptionXmlFileProvider_ErrorXml
        {
            get
            {
                return ResourceManager.GetString("ExceptionXmlFileProvider_ErrorXml", resourceCulture);
            }
        }

        internal static string WebException_CannotConnect
        {
            get
            {
                // Text for a connection failure; like every property, it reflects Culture at the
                // moment of the read.
                return ResourceManager.GetString("WebException_CannotConnect", resourceCulture);
            }
        }

        internal static string WebException_ErrorOccured
        {
            get
            {
                // The literal must stay identical to the table entry name, spelling included, or
                // the lookup returns null.
                return ResourceManager.GetString("WebException_ErrorOccured", resourceCulture);
            }
        }
    }
}
