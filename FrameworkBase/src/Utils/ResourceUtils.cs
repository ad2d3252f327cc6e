/*
 * Reads localized strings from ResourceManager resources embedded in assemblies and can format
 * them. Every lookup goes through StringGetPrivate, which caches one ResourceManager per assembly
 * and resource-file pair under a lock. While WarningsAppend is on, it replaces a missing or empty
 * value with a prefixed marker that holds the resource ID. StringGet overloads read the "Strings"
 * file or a named file. CustomStringGet overloads read "StringsCustom" or a named file, then pass
 * the text to any EventCustomStringFormat handler. Format overloads append the arguments when the
 * text is a marker or String.Format fails. Enum values map to IDs of the form Enum_TypeName_Value.
 */
using System;
using System.Runtime.Remoting;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Reflection;
using System.Security.Cryptography;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.Drawing;

using FrameworkBase.Exceptions;

namespace FrameworkBase.Utils
{
    public class ResourceUtils
    {
        /// <summary>
        /// A missing ID "Title" comes back as "null:Title" and an empty value as "empty:Title".
        /// "nt:" is only tested for here, never produced, and "wf:" is prepended when String.Format
        /// throws.
        /// </summary>
        private const string notFoundString = "null:";
        private const string notFoundEmptyString = "empty:";
        private const string notTranslatedString = "nt:";
        private const string formatWarningString = "wf:";

        /// <summary>
        /// Pairing the assembly with the resource-file name gives the same file name in two
        /// assemblies separate managers; the dictionary is accessed only under _syncRoot.
        /// </summary>
        static Dictionary<KeyValuePair<Assembly, string>, ResourceManager> _resourceManagers = new Dictionary<KeyValuePair<Assembly, string>, ResourceManager>();

        /// <summary>
        /// With warnings off, null and empty values count as not found. With warnings on, only the
        /// marker prefixes count, because StringGetPrivate then replaces null and empty values with
        /// markers.
        /// </summary>
        public static bool NotFound(string aValue)
        {
            if (!WarningsAppend) return (string.IsNullOrEmpty(aValue) || aValue.StartsWith(notFoundString) || aValue.StartsWith(notFoundEmptyString));
            else return (aValue.StartsWith(notFoundString) || aValue.StartsWith(notFoundEmptyString));

        }

        static object _syncRoot = new object();
        /// <summary>
        /// The null-assembly check runs before the try, so it throws ExceptionFrameworkArgument
        /// itself. Any failure inside the try, including a missing resource file, is wrapped in
        /// ExceptionFramework, which names the resource ID and the assembly.
        /// </summary>
        private static string StringGetPrivate(string aResourceFile, string aResourceID, Assembly aAssembly, CultureInfo aCultureInfo)
        {
            lock (_syncRoot)
            {
                ResourceManager rm;

                if (aAssembly == null) throw new ExceptionFrameworkArgument("Assembly can not be null", ExceptionKind.ekDeveloper);
                try
                {
                    KeyValuePair<Assembly, string> wKey = new KeyValuePair<Assembly, string>(aAssembly, aResourceFile);

                    if (_resourceManagers.ContainsKey(wKey)) rm = _resourceManagers[wKey];
                    else
                    {
                        // The base name is the suffix taken from the assembly's default-namespace
                        // attribute, followed by the file name. The manager is created once per
                        // key and reused on later calls.
                        rm = new ResourceManager(SystemUtils.DefaultNamespaceAttributeGet(aAssembly).DefaultNamespaceSufix + aResourceFile, aAssembly);
                        _resourceManagers.Add(wKey, rm);
                    }

                    // GetString returns null when the ID is absent from the culture and its
                    // fallbacks; that null becomes the "null:" marker below.
                    String wResult = rm.GetString(aResourceID, aCultureInfo);
                    if (WarningsAppend)
                    {
                        if (wResult == null) return notFoundString + aResourceID;
                        if (wResult == string.Empty) return notFoundEmptyString + aResourceID;
                    }

                    return wResult;
                }
                catch (Exception e)
                {
                    throw new ExceptionFramework("No resource: '" + aResourceID + "' in Assembly: '" + aAssembly.FullName + "'", e, ExceptionKind.ekDeveloper);
                }

            }
        }

        public static string CustomStringFormat(Assembly aAssembly, string aResourceID, params object[] aArgs)
        {
            return CustomStringFormat(aAssembly, aResourceID, Thread.CurrentThread.CurrentUICulture, aArgs);
        }
        /// <summary>
        /// The text has already been through any EventCustomStringFormat handler, so the handler's
        /// output is what gets tested. Example: the text "null:Greet" with args (5, "x") gives
        /// "null:Greet {0}=5 {1}=x". The text "Total {0} of {1}" with the single arg 5 makes
        /// String.Format throw, which gives "wf:Total {0} of {1} {0}=5".
        /// </summary>
        public static string CustomStringFormat(Assembly aAssembly, string aResourceID, CultureInfo aCulture, params object[] aArgs)
        {
            string wStringTypeFormat = CustomStringGet(aResourceID, aAssembly, aCulture);
            if (NotFound(wStringTypeFormat) || wStringTypeFormat.StartsWith(notTranslatedString))
            {
                for (int i = 0; i < aArgs.Length; i++) wStringTypeFormat = wStringTypeFormat + " {" + i + "}=" + aArgs[i];
                return wStringTypeFormat;
            }

            try
            {
                return String.Format(wStringTypeFormat, aArgs);
            }
            catch
            {
                for (int i = 0; i < aArgs.Length; i++) wStringTypeFormat = wStringTypeFormat + " {" + i + "}=" + aArgs[i];
                return formatWarningString + wStringTypeFormat;
            }
        }
        /// <summary>
        /// Builds the ID from the enum type name and value, so State.Open becomes
        /// "Enum_State_Open". It looks the ID up in the assembly that declares the enum.
        /// </summary>
        public static string CustomStringGet(ValueType aValue)
        {
            Type t = aValue.GetType();
            return CustomStringGet("Enum_" + t.Name + "_" + aValue.ToString(), t.Assembly);
        }
        public static string CustomStringGet(ValueType aValue, Assembly aResourceAssembly)
        {
            return CustomStringGet("Enum_" + aValue.GetType().Name + "_" + aValue.ToString(), aResourceAssembly);
        }
        public static string CustomStringGet(string aResourceID, Assembly aAssembly)
        {
            return CustomStringGet(aResourceID, aAssembly, Thread.CurrentThread.CurrentUICulture);
        }


        /// <summary>
        /// Invokes the handlers as a multicast delegate, so with several subscribers only the last
        /// handler's return value is kept.
        /// </summary>
        public static string CustomStringGet(string aResourceID, Assembly aAssembly, CultureInfo aCultureInfo)
        {
            string wS = StringGetPrivate("StringsCustom", aResourceID, aAssembly, aCultureInfo);
            if (_customStringFormat != null) return _customStringFormat(wS);
            return wS;
        }
        static EventCustomStringFormat _customStringFormat;
        public static event EventCustomStringFormat EventCustomStringFormat
        {
            // The CompareExchange loop retries when another thread changes the field between the
            // read and the swap, so concurrent adds and removes are not lost without needing a
            // lock.
            add
            {
                EventCustomStringFormat mNew, mCurrent;
                do
                {
                    mCurrent = _customStringFormat;
                    mNew = (EventCustomStringFormat)Delegate.Combine(mCurrent, value);
                } while (System.Threading.Interlocked.CompareExchange(ref _customStringFormat, mNew, mCurrent) != mCurrent);
            }
            remove
            {
                EventCustomStringFormat mNew, mCurrent;
                do
                {
                    mCurrent = _customStringFormat;
                    mNew = (EventCustomStringFormat)Delegate.Remove(mCurrent, value);
                } while (System.Threading.Interlocked.CompareExchange(ref _customStringFormat, mNew, mCurrent) != mCurrent);
            }
        }


        /// <summary>
        /// A process-wide switch, on by default, that changes both what StringGetPrivate returns
        /// and how NotFound judges it.
        /// </summary>
        static bool _WarningsAppend = true;
        public static bool WarningsAppend
        {
            get { return ResourceUtils._WarningsAppend; }
            set { ResourceUtils._WarningsAppend = value; }
        }
        public static string CustomStringFormat(string aResourceFile, Assembly aAssembly, string aResourceID, params object[] aArgs)
        {
            return CustomStringFormat(aResourceFile, aAssembly, aResourceID, Thread.CurrentThread.CurrentUICulture, aArgs);
        }
        /// <summary>
        /// Works like the assembly-only overload but reads from the named resource file instead of
        /// "StringsCustom".
        /// </summary>
        public static string CustomStringFormat(string aResourceFile, Assembly aAssembly, string aResourceID, CultureInfo aCulture, params object[] aArgs)
        {
            string wStringTypeFormat = CustomStringGet(aResourceFile, aResourceID, aAssembly, aCulture);
            if (NotFound(wStringTypeFormat) || wStringTypeFormat.StartsWith(notTranslatedString))
            {
                for (int i = 0; i < aArgs.Length; i++) wStringTypeFormat = wStringTypeFormat + " {" + i + "}=" + aArgs[i];
                return wStringTypeFormat;
            }

            try
            {
                return String.Format(wStringTypeFormat, aArgs);
            }
            catch
            {
                for (int i = 0; i < aArgs.Length; i++) wStringTypeFormat = wStringTypeFormat + " {" + i + "}=" + aArgs[i];
                return formatWarningString + wStringTypeFormat;
            }
        }
        /// <summary>
        /// Uses the same Enum_TypeName_Value ID, read from the named file in the enum's own
        /// assembly.
        /// </summary>
        public static string CustomStringGet(string aResourceFile, ValueType aValue)
        {
            Type t = aValue.GetType();
            return CustomStringGet(aResourceFile, "Enum_" + t.Name + "_" + aValue.ToString(), t.Assembly);
        }
        public static string CustomStringGet(string aResourceFile, ValueType aValue, Assembly aResourceAssembly)
        {
            return CustomStringGet(aResourceFile, "Enum_" + aValue.GetType().Name + "_" + aValue.ToString(), aResourceAssembly);
        }
        public static string CustomStringGet(string aResourceFile, string aResourceID, Assembly aAssembly)
        {
            return CustomStringGet(aResourceFile, aResourceID, aAssembly, Thread.CurrentThread.CurrentUICulture);
        }
        /// <summary>
        /// Named-file version of the handler step: the lookup goes through StringGetPrivate, then
        /// through any EventCustomStringFormat handler.
        /// </summary>
        public static string CustomStringGet(string aResourceFile, string aResourceID, Assembly aAssembly, CultureInfo aCultureInfo)
        {
            string wS = StringGetPrivate(aResourceFile, aResourceID, aAssembly, aCultureInfo);
            if (_customStringFormat != null) return _customStringFormat(wS);
            return wS;
        }
        public static string StringFormat(Assembly aAssembly, string aResourceID, params object[] aArgs)
        {
            return StringFormat(aAssembly, aResourceID, Thread.CurrentThread.CurrentUICulture, aArgs);
        }
        /// <summary>
        /// Same fallback as CustomStringFormat but reads from "Strings", and no custom handler is
        /// applied to the text.
        /// </summary>
        public static string StringFormat(Assembly aAssembly, string aResourceID, CultureInfo aCulture, params object[] aArgs)
        {
            string wStringTypeFormat = StringGet(aResourceID, aAssembly, aCulture);
            if (NotFound(wStringTypeFormat) || wStringTypeFormat.StartsWith(notTranslatedString))
            {
                for (int i = 0; i < aArgs.Length; i++) wStringTypeFormat = wStringTypeFormat + " {" + i + "}=" + aArgs[i];
                return wStringTypeFormat;
            }

            try
            {
                return String.Format(wStringTypeFormat, aArgs);
            }
            catch
            {
                for (int i = 0; i < aArgs.Length; i++) wStringTypeFormat = wStringTypeFormat + " {" + i + "}=" + aArgs[i];
                return formatWarningString + wStringTypeFormat;
            }
        }
        public static string StringFormat(Assembly aAssembly, ValueType aValue, params object[] aArgs)
        {
            return StringFormat(aAssembly, aValue, Thread.CurrentThread.CurrentUICulture, aArgs);
        }
        /// <summary>
        /// Unlike the ID-based overload, this applies String.Format directly: a FormatException
        /// reaches the caller, and a marker such as "null:Enum_..." is formatted as it is.
        /// </summary>
        public static string StringFormat(Assembly aAssembly, ValueType aValue, CultureInfo aCulture, params object[] aArgs)
        {
            return String.Format(StringGet(aValue, aAssembly, aCulture), aArgs);
        }

        /// <summary>
        /// Looks the enum's ID up in the assembly that declares the enum type, using the current UI
        /// culture.
        /// </summary>
        public static string StringGet(ValueType aValue)
        {
            Type t = aValue.GetType();
            return StringGet("Enum_" + t.Name + "_" + aValue.ToString(), t.Assembly);
        }
        public static string StringGet(ValueType aValue, Assembly aResourceAssembly)
        {
            return StringGet(aValue, aResourceAssembly, Thread.CurrentThread.CurrentUICulture);
        }
        public static string StringGet(ValueType aValue, Assembly aResourceAssembly, CultureInfo aCulture)
        {
            return StringGet("Enum_" + aValue.GetType().Name + "_" + aValue.ToString(), aResourceAssembly, aCulture);
        }
        public static string StringGet(string aResourceID, Assembly aAssembly)
        {
            return StringGet(aResourceID, aAssembly, Thread.CurrentThread.CurrentUICulture);
        }
        /// <summary>
        /// Goes straight to StringGetPrivate with the named file, so no EventCustomStringFormat
        /// handler is applied.
        /// </summary>
        public static string StringGet(string aResourceFile, string aResourceID, Assembly aAssembly)
        {
            return StringGetPrivate(aResourceFile, aResourceID, aAssembly, Thread.CurrentThread.CurrentUICulture);
        }
        /// <summary>
        /// Reads from the default "Strings" file; unlike CustomStringGet, this does not call the
        /// custom handler.
        /// </summary>
        public static string StringGet(string aResourceID, Assembly aAssembly, CultureInfo aCultureInfo)
        {
            return StringGetPrivate("Strings", aResourceID, aAssembly, aCultureInfo);
        }
    }
}
